using UnityEngine;

namespace Dummiesman
{
    public static class ImageUtils
    {
        /// <summary>
        /// Converts a (in Unity, standard) normal map to an Unity-usable format
        /// </summary>
        /// <param name="tex">A Texture2D</param>
        /// <returns></returns>
        public static Texture2D ConvertToNormalMap(Texture2D tex)
        {
            //Note: for this to actually work "convert to normal map" needs to be checked on the texture sooo >.>
            Texture2D texCompressed = tex;
            // Sources other than RGBA32 or ARGB32 get a new RGBA32 target; otherwise the source
            // texture itself is overwritten.
            if (tex.format != TextureFormat.RGBA32 && tex.format != TextureFormat.ARGB32)
            {
                texCompressed = new Texture2D(tex.width, tex.height, TextureFormat.RGBA32, true);
            }

            Color[] pixels = tex.GetPixels();
            for (int i = 0; i < pixels.Length; i++)
            {
                Color pixel = pixels[i];
                // Packs into an alpha-and-green layout: red moves to alpha, green stays, and red
                // and blue are zeroed.
                pixel.a = pixels[i].r;
                pixel.r = 0f;
                pixel.g = pixels[i].g;
                pixel.b = 0f;
                pixels[i] = pixel;
            }
            
            texCompressed.SetPixels(pixels);
            texCompressed.Apply(true);
            return texCompressed;
        }
    }
}
