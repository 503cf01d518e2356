// Stands in for the TextureScale script (the outside TextureScale.cs of the Unity project): a
// bilinear resize of a texture's pixels.
using UnityEngine;

public class TextureScale
{
	/// <summary>
	/// Resizes tex in place to newWidth x newHeight, each new pixel blended from the four source
	/// pixels around its position; corner pixels keep their colours.
	/// </summary>
	public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
	{
		Color[] texColors = tex.GetPixels();
		int width = tex.width;
		int height = tex.height;
		Color[] newColors = new Color[newWidth * newHeight];

		float ratioX = newWidth > 1 ? (width - 1) / (float)(newWidth - 1) : 0f;
		float ratioY = newHeight > 1 ? (height - 1) / (float)(newHeight - 1) : 0f;

		for (int y = 0; y < newHeight; y++)
		{
			float srcY = y * ratioY;
			int y0 = (int)srcY;
			int y1 = System.Math.Min(y0 + 1, height - 1);
			float yLerp = srcY - y0;

			for (int x = 0; x < newWidth; x++)
			{
				float srcX = x * ratioX;
				int x0 = (int)srcX;
				int x1 = System.Math.Min(x0 + 1, width - 1);
				float xLerp = srcX - x0;

				Color bottom = Color.Lerp(texColors[y0 * width + x0], texColors[y0 * width + x1], xLerp);
				Color top = Color.Lerp(texColors[y1 * width + x0], texColors[y1 * width + x1], xLerp);
				newColors[y * newWidth + x] = Color.Lerp(bottom, top, yLerp);
			}
		}

		tex.Reinitialize(newWidth, newHeight);
		tex.SetPixels(newColors);
		tex.Apply();
	}
}
