/*
 * Contract that decodes the pixel colors of an image of the given width and height into a
 * ParserResult.
 */
using UnityEngine;
using BarcodeScanner.Parser;

namespace BarcodeScanner
{
    public interface IParser
    {
        ParserResult Decode(Color32[] colors, int width, int height);
    }
}
