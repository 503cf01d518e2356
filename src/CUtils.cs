using System;
using System.Text;
using UnityEngine;

/// <summary>
/// Static helpers: game data loading, escaping of long text, Base64 and random numbers.
/// </summary>
public static class CUtils
{
	/// <summary>
	/// Text of the TextAsset at path under Resources (no extension), e.g. "World/countries".
	/// Returns null when there is no such resource.
	/// </summary>
	public static string LoadData(string path)
	{
		TextAsset asset = Resources.Load<TextAsset>(path);
		if (asset == null)
		{
			Debug.LogError("Failed to load data: " + path);
			return null;
		}
		return asset.text;
	}

	/// <summary>
	/// Escapes text so it fits in one "key:value" line of the data files and inside a quoted
	/// language string: a line break becomes \n (\r for a carriage return), a double quote \",
	/// a colon \c and a backslash \b. Not \\: the language file reader turns every \n into a
	/// line break before DesanitiseString, which would split an escaped backslash from an n.
	/// </summary>
	public static string SanitiseString(string s)
	{
		if (string.IsNullOrEmpty(s))
		{
			return s;
		}
		StringBuilder sb = new StringBuilder(s.Length);
		foreach (char c in s)
		{
			switch (c)
			{
				case '\\': sb.Append("\\b"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '"': sb.Append("\\\""); break;
				case ':': sb.Append("\\c"); break;
				default: sb.Append(c); break;
			}
		}
		return sb.ToString();
	}

	/// <summary>
	/// Undoes SanitiseString. A backslash before any other character is dropped and that
	/// character kept, so \\ and \" read as \ and ".
	/// </summary>
	public static string DesanitiseString(string s)
	{
		if (string.IsNullOrEmpty(s) || s.IndexOf('\\') < 0)
		{
			return s;
		}
		StringBuilder sb = new StringBuilder(s.Length);
		for (int i = 0; i < s.Length; i++)
		{
			char c = s[i];
			if (c != '\\' || i == s.Length - 1)
			{
				sb.Append(c);
				continue;
			}
			char next = s[++i];
			switch (next)
			{
				case 'n': sb.Append('\n'); break;
				case 'r': sb.Append('\r'); break;
				case 'c': sb.Append(':'); break;
				case 'b': sb.Append('\\'); break;
				default: sb.Append(next); break;
			}
		}
		return sb.ToString();
	}

	public static string Base64Encode(string plainText)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(plainText));
	}

	public static string Base64Decode(string base64Text)
	{
		return Encoding.UTF8.GetString(Convert.FromBase64String(base64Text));
	}

	/// <summary>
	/// Both ends included, as ModelUtils.IntRand.
	/// </summary>
	public static int IntRand(int min, int max)
	{
		return ModelUtils.IntRand(min, max);
	}
}
