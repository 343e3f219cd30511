// Stand-in for BestHTTP's bundled LitJson (BestHTTP.JSON.LitJson): thin subclasses of the NuGet LitJson package.
using System.Text;

namespace BestHTTP.JSON.LitJson
{
    public class JsonMapper : global::LitJson.JsonMapper
    {
    }

    public class JsonWriter : global::LitJson.JsonWriter
    {
        public JsonWriter(StringBuilder sb) : base(sb)
        {
        }
    }
}
