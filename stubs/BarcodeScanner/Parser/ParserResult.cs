// Stand-in for the BarcodeScanner asset (kefniark): ParserResult (format and text of a decoded code).
namespace BarcodeScanner.Parser
{
    public class ParserResult
    {
        public string Type { get; private set; }
        public string Value { get; private set; }

        public ParserResult(string type, string value)
        {
            Type = type;
            Value = value;
        }
    }
}
