/*
 * Holds the BMP compression mode codes and the fields of the BMP file header.
 */
namespace B83.Image.BMP
{
    /// <summary>
    /// Values are the compression codes stored in a BMP info header; 7 to 10 have no member here.
    /// </summary>
    public enum BMPComressionMode
    {
        BI_RGB = 0,
        BI_RLE8 = 1,
        BI_RLE4 = 2,
        BI_BITFIELDS = 3,
        BI_JPEG = 4,
        BI_PNG = 5,
        BI_ALPHABITFIELDS = 6,
        BI_CMYK = 11,
        BI_CMYKRLE8 = 12,
        BI_CMYKRLE4 = 13
    }

    public struct BMPFileHeader
    {
        /// <summary>
        /// Holds the two-byte signature at the start of a BMP file.
        /// </summary>
        public ushort magic;
        public uint filesize;
        public uint reserved;
        public uint offset;
    }
}
