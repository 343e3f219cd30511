// Stand-in for the Unity engine: Color32 (RGBA bytes) and ColorUtility (html colour strings).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>
        /// Only this direction exists here; Unity also converts Color to Color32 implicitly.
        /// </summary>
        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }
    }

    public static class ColorUtility
    {
        private static readonly Dictionary<string, uint> Named = new Dictionary<string, uint>
        {
            ["red"] = 0xFF0000FF, ["cyan"] = 0x00FFFFFF, ["blue"] = 0x0000FFFF, ["darkblue"] = 0x0000A0FF,
            ["lightblue"] = 0xADD8E6FF, ["purple"] = 0x800080FF, ["yellow"] = 0xFFFF00FF, ["lime"] = 0x00FF00FF,
            ["fuchsia"] = 0xFF00FFFF, ["white"] = 0xFFFFFFFF, ["silver"] = 0xC0C0C0FF, ["grey"] = 0x808080FF,
            ["black"] = 0x000000FF, ["orange"] = 0xFFA500FF, ["brown"] = 0xA52A2AFF, ["maroon"] = 0x800000FF,
            ["green"] = 0x008000FF, ["olive"] = 0x808000FF, ["navy"] = 0x000080FF, ["teal"] = 0x008080FF,
            ["aqua"] = 0x00FFFFFF, ["magenta"] = 0xFF00FFFF,
        };

        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color();
            if (string.IsNullOrEmpty(htmlString))
            {
                return false;
            }
            uint rgba;
            if (htmlString[0] != '#')
            {
                if (!Named.TryGetValue(htmlString.ToLowerInvariant(), out rgba))
                {
                    return false;
                }
            }
            else
            {
                string hex = htmlString.Substring(1);
                if (hex.Length != 3 && hex.Length != 4 && hex.Length != 6 && hex.Length != 8)
                {
                    return false;
                }
                if (!uint.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out uint value))
                {
                    return false;
                }
                if (hex.Length <= 4)
                {
                    uint wide = 0;
                    for (int i = 0; i < hex.Length; i++)
                    {
                        uint nibble = (value >> (4 * (hex.Length - 1 - i))) & 0xF;
                        wide = (wide << 8) | (nibble * 0x11);
                    }
                    value = wide;
                }
                rgba = hex.Length == 3 || hex.Length == 6 ? (value << 8) | 0xFF : value;
            }
            color = new Color32((byte)(rgba >> 24), (byte)(rgba >> 16), (byte)(rgba >> 8), (byte)rgba);
            return true;
        }
    }
}
