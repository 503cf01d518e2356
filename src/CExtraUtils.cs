using System;
using System.Collections.Generic;
using UnityEngine;

// --- extensions for some built in types

/// <summary>
/// String extensions and helpers.
/// </summary>
public static class CExtraUtils
{

	/// <summary>
	/// Converts line-ending char ENTERs to nothing. i.e removees ALL enters.
	/// </summary>
	public static string RemoveLineEndings(this string value)
	{
		// Null and empty input come back unchanged.
		if (String.IsNullOrEmpty(value))
		{
			return value;
		}
		string lineSeparator = ((char)0x2028).ToString();
		string paragraphSeparator = ((char)0x2029).ToString();

		// "\r\n" is removed first, before single "\n" and "\r". Unicode line and paragraph
		// separators are also removed.
		return value.Replace("\r\n", string.Empty).Replace("\n", string.Empty).Replace("\r", string.Empty).Replace(lineSeparator, string.Empty).Replace(paragraphSeparator, string.Empty);
	}

	/// <summary>
	/// Uppercases the first character of the string
	/// </summary>
	public static string ToUppercaseFirst(this string s)
	{
		if (string.IsNullOrEmpty(s))
		{
			// Null gives an empty string, not null.
			return string.Empty;
		}
		return char.ToUpper(s[0]) + s.Substring(1);
	}

	/// <summary>
	/// Replaces all spaces with underscores
	/// </summary>
	public static string ToUnderscores(this string s)
	{
		if (string.IsNullOrEmpty(s))
		{
			return string.Empty;
		}
		return s.Replace(' ', '_');
	}

	//---------------------------------------------------------------------------------------//
	public static IEnumerable<string> GetLines(string text)
	{
		int icount = text.Length;
		int lineStart = 0;
		for (int i = 0; i < icount; i++)
		{
			char character = text[i];
			if (text[i] == '\n' || text[i] == '\r')
			{
				string res;
				if (i < icount - 1 && text[i] == '\r' && text[i + 1] == '\n')
				{
					i++;
					// i already points at the second break character, hence the extra -1. In
					// "ab\r\ncd", i is 3, giving Substring(0, 2), which is "ab".
					res = text.Substring(lineStart, i - lineStart - 1);
				}
				else if (i < icount - 1 && text[i] == '\n' && text[i + 1] == '\r')
				{
					i++;
					res = text.Substring(lineStart, i - lineStart - 1);
				}
				else
				{
					res = text.Substring(lineStart, i - lineStart);
				}

				lineStart = i + 1;
				yield return res;
			}
		}
		int remnant = icount - lineStart;
		if (remnant > 0)
		{
			string res = text.Substring(lineStart, remnant);
			yield return res;
		}
	}
}
