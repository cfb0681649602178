/*
 * Fills two 160x560 single-channel textures, set to repeat and point filtering with no mipmaps,
 * from areaTexBytes read as interleaved pairs: the even byte of each pair goes to alphaTex and the
 * odd byte to luminTex.
 */
using UnityEngine;

public class AreaTexture
{
    public Texture2D alphaTex;
    public Texture2D luminTex;


    private static readonly byte[] areaTexBytes;

    public AreaTexture()
    {
        alphaTex = new Texture2D(160, 560, TextureFormat.Alpha8, false); //width, height, texture format, mip maps?
        alphaTex.wrapMode = TextureWrapMode.Repeat;
        alphaTex.anisoLevel = 0;
        alphaTex.filterMode = FilterMode.Point;

        luminTex = new Texture2D(160, 560, TextureFormat.Alpha8, false); //width, height, texture format, mip maps?
        luminTex.wrapMode = TextureWrapMode.Repeat;
        luminTex.anisoLevel = 0;
        luminTex.filterMode = FilterMode.Point;

        // Pixels are filled in row order, so for example i = 161 gives x = 1, y = 1 and reads
        // bytes 322 and 323.
        for (int i = 0; i < 160 * 560; ++i)
        {
            int x = i % 160;
            int y = i / 160;

            float color_alphaTex = areaTexBytes[i * 2     ] / 255.0f;
            float color_luminTex = areaTexBytes[i * 2 + 1 ] / 255.0f;

            alphaTex.SetPixel(x, y, new Color(0f, 0f, 0f, color_alphaTex));
            luminTex.SetPixel(x, y, new Color(0f, 0f, 0f, color_luminTex));
        }
        // Apply uploads the SetPixel changes to the GPU; without it the textures would not show
        // them.
        alphaTex.Apply();
        luminTex.Apply();
    }
}
