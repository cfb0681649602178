/*
 * Rescales a texture's pixels to a new size by bilinear sampling and replaces its contents.
 */
using UnityEngine;

public static class TextureScale
{
	// Resizes the texture in place, each new pixel blending the four old pixels around it.
	public static void Bilinear(Texture2D texture, int newWidth, int newHeight)
	{
		Color[] colors = new Color[newWidth * newHeight];
		// End pixel maps to end pixel: 5 to 9 wide gives 0.5, so x 3 reads 1.5 and mixes columns 1
		// and 2 equally; a new width of 1 reads column 0 only.
		float ratioX = newWidth > 1 ? (texture.width - 1f) / (newWidth - 1f) : 0f;
		float ratioY = newHeight > 1 ? (texture.height - 1f) / (newHeight - 1f) : 0f;
		for (int y = 0; y < newHeight; y++)
		{
			float sourceY = y * ratioY;
			int y0 = (int)sourceY;
			for (int x = 0; x < newWidth; x++)
			{
				float sourceX = x * ratioX;
				int x0 = (int)sourceX;
				Color bottom = Color.Lerp(texture.GetPixel(x0, y0), texture.GetPixel(x0 + 1, y0), sourceX - x0);
				Color top = Color.Lerp(texture.GetPixel(x0, y0 + 1), texture.GetPixel(x0 + 1, y0 + 1), sourceX - x0);
				colors[y * newWidth + x] = Color.Lerp(bottom, top, sourceY - y0);
			}
		}
		// Colours are sampled first because Resize leaves the texture's old pixels undefined.
		texture.Resize(newWidth, newHeight);
		texture.SetPixels(0, 0, newWidth, newHeight, colors);
		texture.Apply();
	}
}
