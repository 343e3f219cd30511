/*
 * Swaps the red and blue channels of Color and Color32 values, keeping green and alpha.
 */
using UnityEngine;

namespace Dummiesman.Extensions
{
    public static class ColorExtensions
    {
        /// <summary>
        /// Returns a new value and leaves the receiver, a struct, unchanged.
        /// </summary>
        public static Color FlipRB(this Color color)
        {
            return new Color(color.b, color.g, color.r, color.a);
        }

        public static Color32 FlipRB(this Color32 color)
        {
            return new Color32(color.b, color.g, color.r, color.a);
        }
    }
}
