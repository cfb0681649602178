// Stand-in for the Unity engine: textures keep their size, settings and pixels (nothing is drawn; a movie has no frames, sound or length).
namespace UnityEngine
{
    public enum FilterMode { Point, Bilinear, Trilinear }

    public enum TextureWrapMode { Repeat, Clamp }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, BGRA32 = 14, RGHalf = 17 }

    public enum RenderTextureFormat { ARGB32 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        // Made on first use, since Resources may hand out a texture that no constructor has run on.
        Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// The mipmap argument is ignored, so no mip levels are kept, unlike Unity.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            this.format = format;
        }

        public TextureFormat format { get; private set; }

        Color[] Pixels
        {
            get { return pixels ?? (pixels = new Color[width * height]); }
        }

        /// <summary>
        /// Coordinates out of range are always clamped here, while Unity repeats them when wrapMode
        /// is Repeat.
        /// </summary>
        public Color GetPixel(int x, int y)
        {
            if (Pixels.Length == 0) return default(Color);
            return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) Pixels[y * width + x] = color;
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }

        // The pixels after a resize are blank.
        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = null;
            return true;
        }

        public void Apply() { }

        // Nothing is rendered, so the copied block stays as it is.
        public void ReadPixels(Rect source, int destX, int destY) { }

        public byte[] EncodeToPNG()
        {
            var colors = new Color32[Pixels.Length];
            for (int i = 0; i < colors.Length; i++) colors[i] = pixels[i];
            return Png.Encode(width, height, colors);
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.ARGB32)
        {
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            this.format = format;
        }

        public RenderTextureFormat format { get; private set; }
    }

    public class Cubemap : Texture
    {
    }

    public class MovieTexture : Texture
    {
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        public float duration { get; }
        public AudioClip audioClip { get; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
