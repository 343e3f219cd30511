/*
 * Holds pixel helpers for image loaders. VerifyFormat copies an ARGB32, RGBA32 or DXT5 texture
 * whose pixels are all opaque into a new RGB24 texture. FillPixelArray unpacks raw 3- or 4-byte
 * pixel data, in RGB or BGR order, into a Color32 array.
 */
using UnityEngine;

namespace Dummiesman
{
    public class ImageLoaderHelper
    {
        /// <summary>
        /// Returns a Texture2D as RGB24 if it has no alpha channel, returns as-is if it's got alpha or isn't uncompressed RGB
        /// </summary>
        /// <param name="tex">A Texture2D</param>
        /// <returns></returns>
        public static Texture2D VerifyFormat(Texture2D tex)
        {
            // Any other format is returned unchanged; only these three formats are scanned for
            // alpha.
            if(tex.format != TextureFormat.ARGB32 && tex.format != TextureFormat.RGBA32 && tex.format != TextureFormat.DXT5)
                return tex; //abort if compressed already or not normal RGB
            
            Color32[] pixels = tex.GetPixels32();
            bool hasAlpha = false;
            foreach (var pixel in pixels)
            {
                // Stops at the first pixel with alpha below 255, because one such pixel is enough
                // to keep the original texture.
                if (pixel.a < 255) 
                {
                    hasAlpha = true;
                    break;
                }
            }
            if(!hasAlpha) 
            {
                // Passes mipmapCount > 0 as the mipmap flag, and Apply(true) below also rebuilds
                // the mip levels from the copied pixels.
                Texture2D texCompressed = new Texture2D(tex.width, tex.height, TextureFormat.RGB24, tex.mipmapCount > 0);
                texCompressed.SetPixels32(pixels);
                texCompressed.Apply(true);
                return texCompressed;
            }
            // Returns the same instance when any alpha is found, so callers get either the
            // original texture or a new one.
            return tex;
        }

        /// <summary>
        /// Reads pixelData in order from index 0 and fills every entry of fillArray, so pixelData
        /// must hold at least fillArray.Length times the stride in bytes. A bytesPerPixel of 4 uses
        /// a stride of 4, and any other value is read with a stride of 3.
        /// </summary>
        public static void FillPixelArray(Color32[] fillArray, byte[] pixelData, int bytesPerPixel, bool bgra = false)
        {
            if (bgra)
            {
                if (bytesPerPixel == 4)
                {
                    for (int i = 0; i < fillArray.Length; i++)
                    {
                        var dataIndex = (i * bytesPerPixel);
                        // BGRA bytes sit at offset i*4 in the order B, G, R, A. For example, pixel
                        // 1 reads bytes 4 to 7, taking red from byte 6 and blue from byte 4.
                        fillArray[i] = new Color32(pixelData[dataIndex + 2], pixelData[dataIndex + 1], pixelData[dataIndex], pixelData[dataIndex + 3]);
                    }
                }
                else
                {
                    // 3-byte BGR data sets only r, g and b, so alpha keeps whatever fillArray
                    // already held.
                    for (int i = 0; i < fillArray.Length; i++)
                    {
                        fillArray[i].r = pixelData[(i * 3) + 2];
                        fillArray[i].g = pixelData[(i * 3) + 1];
                        fillArray[i].b = pixelData[(i * 3) + 0];
                    }
                }
            }
            else
            {
                if (bytesPerPixel == 4)
                {
                    for (int i = 0; i < fillArray.Length; i++)
                    {
                        // RGBA data is copied straight across, four bytes per pixel.
                        fillArray[i].r = pixelData[(i * 4) + 0];
                        fillArray[i].g = pixelData[(i * 4) + 1];
                        fillArray[i].b = pixelData[(i * 4) + 2];
                        fillArray[i].a = pixelData[(i * 4) + 3];
                    }
                }
                else
                {
                    // ctr advances by three per pixel, so pixel 2 reads bytes 6, 7 and 8, and
                    // alpha is set to fully opaque.
                    int ctr = 0;
                    for (int i = 0; i < fillArray.Length; i++)
                    {
                        fillArray[i].r = pixelData[ctr++];
                        fillArray[i].g = pixelData[ctr++];
                        fillArray[i].b = pixelData[ctr++];
                        fillArray[i].a = byte.MaxValue;
                    }
                }
            }
        }
    }
}
