// Stands in for the Unity engine: WWW and WWWForm make real HTTP requests. UNITY_HOSTS
// ("host=http://127.0.0.1:PORT", comma separated) points a host named in the code at this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<(string name, byte[] value, string fileName, string mimeType)> fields = new List<(string, byte[], string, string)>();
		readonly string boundary = "----UnityStandInBoundary" + Guid.NewGuid().ToString("N");
		bool multipart;

		public void AddField(string fieldName, string value)
		{
			fields.Add((fieldName, Encoding.UTF8.GetBytes(value ?? ""), null, null));
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
		{
			multipart = true;
			fields.Add((fieldName, contents, fileName ?? "file.dat", mimeType ?? "application/octet-stream"));
		}

		public Dictionary<string, string> headers
		{
			get
			{
				return new Dictionary<string, string> { { "Content-Type", multipart ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded" } };
			}
		}

		public byte[] data
		{
			get
			{
				var ms = new MemoryStream();
				if (!multipart)
				{
					var parts = new List<string>();
					foreach (var f in fields) parts.Add(Uri.EscapeDataString(f.name) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(f.value)));
					return Encoding.UTF8.GetBytes(string.Join("&", parts));
				}
				foreach (var f in fields)
				{
					var head = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"" +
						(f.fileName != null ? "; filename=\"" + f.fileName + "\"\r\nContent-Type: " + f.mimeType : "") + "\r\n\r\n";
					ms.Write(Encoding.UTF8.GetBytes(head));
					ms.Write(f.value);
					ms.Write(Encoding.UTF8.GetBytes("\r\n"));
				}
				ms.Write(Encoding.UTF8.GetBytes("--" + boundary + "--\r\n"));
				return ms.ToArray();
			}
		}
	}

	/// <summary>A request that is answered before the constructor returns; as in Unity, `yield return www` goes on only in a later frame.</summary>
	public class WWW : CustomYieldInstruction
	{
		/// <summary>
		/// Send blocks the calling thread until the answer comes or 30 seconds pass, so a slow
		/// server stalls the whole frame loop here, where Unity's WWW downloads in the background.
		/// </summary>
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly int frame = Time.frameCount;

		public string url { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
		/// <summary>
		/// The request is already over when keepWaiting is first read, so this only holds `yield
		/// return www` until frameCount passes the frame it was made in.
		/// </summary>
		public override bool keepWaiting { get { return Time.frameCount <= frame; } }

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, MapHost(url));
			string contentType = null;
			if (headers != null)
				foreach (var h in headers)
				{
					if (h.Key == "Content-Type") contentType = h.Value;
					else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
			}
			try
			{
				var response = client.Send(request);
				bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.InnerException != null ? e.InnerException.Message : e.Message;
				bytes = new byte[0];
			}
		}

		/// <summary>
		/// The URL's host is matched against each UNITY_HOSTS entry, and the first entry whose name
		/// equals it supplies the base, with any trailing slash trimmed. The URL's path and query
		/// are appended to that base, dropping the URL's own scheme and port. With no match, the
		/// URL is used as given.
		/// </summary>
		static string MapHost(string url)
		{
			var uri = new Uri(url);
			var hosts = Environment.GetEnvironmentVariable("UNITY_HOSTS") ?? "";
			foreach (var entry in hosts.Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = entry.IndexOf('=');
				if (eq > 0 && entry.Substring(0, eq).Trim() == uri.Host)
					return entry.Substring(eq + 1).Trim().TrimEnd('/') + uri.PathAndQuery;
			}
			return url;
		}

		public void LoadImageIntoTexture(Texture2D texture) { texture.LoadImage(bytes); }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }
	}

	public static class JsonUtility
	{
		static readonly System.Text.Json.JsonSerializerOptions options = MakeOptions();

		/// <summary>As Unity: the public and [SerializeField] fields, not properties.</summary>
		static System.Text.Json.JsonSerializerOptions MakeOptions()
		{
			var resolver = new System.Text.Json.Serialization.Metadata.DefaultJsonTypeInfoResolver();
			resolver.Modifiers.Add(info =>
			{
				if (info.Kind != System.Text.Json.Serialization.Metadata.JsonTypeInfoKind.Object) return;
				for (int i = info.Properties.Count - 1; i >= 0; i--)
					if (!(info.Properties[i].AttributeProvider is System.Reflection.FieldInfo)) info.Properties.RemoveAt(i);
			});
			return new System.Text.Json.JsonSerializerOptions { IncludeFields = true, TypeInfoResolver = resolver };
		}

		public static T FromJson<T>(string json) { return string.IsNullOrEmpty(json) ? default(T) : System.Text.Json.JsonSerializer.Deserialize<T>(json, options); }
		public static string ToJson(object obj) { return System.Text.Json.JsonSerializer.Serialize(obj, obj.GetType(), options); }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		/// <summary>
		/// A Scene holds no state here, so every Scene value, including the one GetActiveScene
		/// returns, gives the same roots: all GameObjects without a parent.
		/// </summary>
		public GameObject[] GetRootGameObjects()
		{
			return GameObject.all.FindAll(g => g.transform.parent == null).ToArray();
		}
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene(); }
	}
}

namespace UnityEngine.Networking
{
	/// <summary>Holds the namespace, which src/ names in a using line.</summary>
	internal static class NamespaceMarker { }
}
