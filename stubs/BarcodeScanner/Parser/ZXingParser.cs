// Stand-in for the BarcodeScanner asset (kefniark): ZXingParser (decodes a frame's pixels with ZXing.Net).
using UnityEngine;
using ZXing;

namespace BarcodeScanner.Parser
{
    public class ZXingParser : IParser
    {
        private readonly BarcodeReaderGeneric reader;

        public ZXingParser(ScannerSettings settings)
        {
            reader = new BarcodeReaderGeneric { AutoRotate = settings.ParserAutoRotate };
            reader.Options.TryInverted = settings.ParserTryInverted;
            reader.Options.TryHarder = settings.ParserTryHarder;
        }

        public ParserResult Decode(Color32[] colors, int width, int height)
        {
            if (colors == null || width <= 0 || height <= 0 || colors.Length < width * height)
                return null;
            var bytes = new byte[width * height * 3];
            for (var y = 0; y < height; y++)
            {
                var row = (height - 1 - y) * width;
                for (var x = 0; x < width; x++)
                {
                    var c = colors[row + x];
                    var i = (y * width + x) * 3;
                    bytes[i] = c.r;
                    bytes[i + 1] = c.g;
                    bytes[i + 2] = c.b;
                }
            }
            var result = reader.Decode(new RGBLuminanceSource(bytes, width, height, RGBLuminanceSource.BitmapFormat.RGB24));
            return result == null ? null : new ParserResult(result.BarcodeFormat.ToString(), result.Text);
        }
    }
}
