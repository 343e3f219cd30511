// Stand-in for the BarcodeScanner asset (kefniark): ScannerSettings (parser options).
namespace BarcodeScanner
{
    public class ScannerSettings
    {
        public bool ParserAutoRotate = true;
        public bool ParserTryInverted = true;
        public bool ParserTryHarder = false;
    }
}
