// Stands in for the Unity engine: assets (textures, sprites, text, audio clips, fonts, materials)
// and Resources.Load, which reads the data files beside the build and makes window prefabs.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public enum TextureFormat { RGBA32 = 4, DXT5 = 12 }

	public class Texture2D : Texture
	{
		Color32[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height, format, mipChain, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear)
		{
			this.width = width;
			this.height = height;
			pixels = new Color32[width * height];
		}

		public Color[] GetPixels() { return pixels.Select(p => (Color)p).ToArray(); }
		public void SetPixels(Color[] colors) { pixels = colors.Select(c => (Color32)c).ToArray(); }
		/// <summary>
		/// Does nothing here, since the pixels live only in this array; Unity's Apply uploads
		/// pending pixel changes to the GPU.
		/// </summary>
		public void Apply() { }

		public bool Reinitialize(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color32[width * height];
			return true;
		}

		/// <summary>Reads a PNG into the texture, which takes the image's size; false when the bytes are no image.</summary>
		public bool LoadImage(byte[] data) { return LoadImage(data, false); }

		/// <summary>
		/// Only PNG bytes load here, because any exception from the PNG decoder gives false, while
		/// Unity's LoadImage also reads JPG. markNonReadable is ignored, where Unity would drop the
		/// texture's readable pixel copy.
		/// </summary>
		public bool LoadImage(byte[] data, bool markNonReadable)
		{
			BigGustave.Png png;
			try { png = BigGustave.Png.Open(data); }
			catch (Exception) { return false; }
			width = png.Width;
			height = png.Height;
			pixels = new Color32[width * height];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					var p = png.GetPixel(x, height - 1 - y);
					pixels[y * width + x] = new Color32(p.R, p.G, p.B, p.A);
				}
			return true;
		}

		public byte[] EncodeToPNG()
		{
			var builder = BigGustave.PngBuilder.Create(width, height, true);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					var p = pixels[y * width + x];
					builder.SetPixel(new BigGustave.Pixel(p.r, p.g, p.b, p.a, false), x, height - 1 - y);
				}
			using (var ms = new MemoryStream())
			{
				builder.Save(ms);
				return ms.ToArray();
			}
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, name = texture.name };
		}

		/// <summary>A blank sprite: missing art.</summary>
		public static Sprite Blank(string name)
		{
			var s = Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
			s.name = name;
			return s;
		}
	}

	public class Material : Object { }

	public class Font : Object
	{
		public Material material { get; set; }
	}

	public class TextAsset : Object
	{
		readonly string content;
		public TextAsset(string text) { content = text; }
		public string text { get { return content; } }
	}

	public class AudioClip : Object
	{
		/// <summary>Seconds; the start gives its music clips a track's length.</summary>
		public float length { get; set; } = 1f;
	}

	public static class Resources
	{
		/// <summary>The folder of data files: Resources/ beside the build.</summary>
		public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path)
		{
			return (Object)LoadText(path) ?? Prefabs.Load(path);
		}

		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(TextAsset)) return LoadText(path) as T;
			// Unity's Load<T> looks for an asset of type T, but this takes whatever Load finds
			// first. A data file under the same path therefore hides a prefab of that name, and
			// the cast gives null.
			return Load(path) as T;
		}

		static TextAsset LoadText(string path)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Folder, path));
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault();
			if (file == null) return null;
			return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
		}
	}
}
