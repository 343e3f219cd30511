// Stand-in for the Unity engine: textures (real pixels and PNG/JPEG decoding via StbImageSharp), sprites.
using System;
using StbImageSharp;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        DXT5 = 12
    }

    public enum TextureWrapMode
    {
        Repeat = 0
    }

    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;
        internal int m_MipmapCount = 1;

        public int width => m_Width;
        public int height => m_Height;
        public int mipmapCount => m_MipmapCount;
        public int anisoLevel { get; set; } = 1;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;

        internal static int MipCount(int w, int h)
        {
            int n = 1;
            int s = Math.Max(w, h);
            while (s > 1)
            {
                s >>= 1;
                n++;
            }
            return n;
        }
    }

    public class Texture2D : Texture
    {
        private TextureFormat m_Format;
        private bool m_Mips;
        private Color32[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Format = textureFormat;
            m_Mips = mipChain;
            Resize(width, height);
        }

        public TextureFormat format => m_Format;

        private void Resize(int w, int h)
        {
            m_Width = Math.Max(w, 0);
            m_Height = Math.Max(h, 0);
            m_MipmapCount = m_Mips ? MipCount(m_Width, m_Height) : 1;
            m_Pixels = new Color32[m_Width * m_Height];
        }

        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            ImageResult img;
            try
            {
                img = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            if (img == null || img.Data == null) return false;
            bool png = data.Length > 4 && data[0] == 0x89 && data[1] == (byte)'P';
            m_Format = png ? TextureFormat.RGBA32 : TextureFormat.RGB24;
            Resize(img.Width, img.Height);
            int w = img.Width, h = img.Height;
            for (int y = 0; y < h; y++)
            {
                int src = (h - 1 - y) * w * 4;
                int dst = y * w;
                for (int x = 0; x < w; x++, src += 4)
                {
                    m_Pixels[dst + x] = new Color32(img.Data[src], img.Data[src + 1], img.Data[src + 2], img.Data[src + 3]);
                }
            }
            return true;
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])m_Pixels.Clone();
        }

        public Color[] GetPixels()
        {
            var result = new Color[m_Pixels.Length];
            for (int i = 0; i < m_Pixels.Length; i++)
            {
                result[i] = m_Pixels[i];
            }
            return result;
        }

        public void SetPixels32(Color32[] colors)
        {
            CheckLength(colors?.Length ?? -1);
            for (int i = 0; i < colors.Length; i++) m_Pixels[i] = Store(colors[i]);
        }

        public void SetPixels(Color[] colors)
        {
            CheckLength(colors?.Length ?? -1);
            for (int i = 0; i < colors.Length; i++)
            {
                var c = colors[i];
                m_Pixels[i] = Store(new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a)));
            }
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            int w = (int)source.width, h = (int)source.height;
            for (int y = 0; y < h; y++)
            {
                int ty = destY + y;
                if (ty < 0 || ty >= m_Height) continue;
                for (int x = 0; x < w; x++)
                {
                    int tx = destX + x;
                    if (tx < 0 || tx >= m_Width) continue;
                    int sx = (int)source.x + x, sy = (int)source.y + y;
                    // Pixels come from Screen.m_Pixels, not from RenderTexture.active as in Unity,
                    // and any source pixel outside the screen buffer is written as opaque black.
                    bool shown = Screen.m_Pixels != null && sx < Screen.width && sy < Screen.height;
                    m_Pixels[ty * m_Width + tx] = shown ? Screen.m_Pixels[sy * Screen.width + sx] : new Color32(0, 0, 0, 255);
                }
            }
        }

        /// <summary>
        /// Does nothing in this stub, since pixel writes already land in m_Pixels; Unity's Apply
        /// uploads the changes to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }

        private void CheckLength(int n)
        {
            if (n != m_Pixels.Length)
            {
                throw new ArgumentException("Texture2D.SetPixels: array size " + n + " does not match texture size " + m_Pixels.Length);
            }
        }

        private Color32 Store(Color32 c)
        {
            if (m_Format == TextureFormat.RGB24) c.a = 255;
            return c;
        }

        private static byte ToByte(float v)
        {
            if (float.IsNaN(v)) return 0;
            return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f);
        }
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// The depth argument is ignored in this stub; Unity uses it as the depth buffer's bit
        /// count.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
            m_Width = width;
            m_Height = height;
        }

        public static RenderTexture active { get; set; }
    }

    public class Sprite : Object
    {
    }
}
