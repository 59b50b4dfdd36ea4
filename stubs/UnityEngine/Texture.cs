// Stand-in for the Unity engine API: Texture, Texture2D (CPU-side RGBA pixels, row 0 at the bottom), TextureFormat and Sprite.
using System;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        byte[] rgba;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
        }
        public TextureFormat format { get; }
        byte[] Pixels => rgba ??= new byte[width * height * 4];
        int Bpp => format == TextureFormat.RGB24 ? 3 : 4;

        public Color GetPixel(int x, int y)
        {
            int i = (Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)) * 4;
            return new Color(Pixels[i] / 255f, Pixels[i + 1] / 255f, Pixels[i + 2] / 255f, Pixels[i + 3] / 255f);
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            int i = (y * width + x) * 4;
            Pixels[i] = To8(color.r); Pixels[i + 1] = To8(color.g); Pixels[i + 2] = To8(color.b);
            Pixels[i + 3] = Bpp == 3 ? (byte)255 : To8(color.a);
        }

        static byte To8(float v) => (byte)MathF.Round(Mathf.Clamp01(v) * 255f);

        public Color[] GetPixels()
        {
            var colors = new Color[width * height];
            for (int i = 0; i < colors.Length; i++) colors[i] = GetPixel(i % width, i / width);
            return colors;
        }

        public void SetPixels(Color[] colors)
        {
            for (int i = 0; i < width * height; i++) SetPixel(i % width, i / width, colors[i]);
        }

        public void LoadRawTextureData(byte[] data)
        {
            int bpp = Bpp, n = width * height;
            for (int p = 0; p < n; p++)
                for (int c = 0; c < 4; c++) Pixels[p * 4 + c] = c < bpp ? data[p * bpp + c] : (byte)255;
        }

        // Copies from the screen, which holds no rendered image here: the read area comes back opaque black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    if (source.x + x < Screen.width && source.y + y < Screen.height) SetPixel(destX + x, destY + y, Color.black);
        }

        public void Apply() { }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = "" };
    }
}
