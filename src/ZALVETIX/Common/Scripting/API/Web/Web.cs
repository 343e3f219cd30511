/*
 * Starting point for scripts to build an HTTP request, with or without a base URL.
 */
using ZALVETIX.Common.Scripting.Web;

namespace ZALVETIX.Common.Scripting.API.Web
{
    public static class Web
    {
        public static WebRequestBuilder request(string baseUrl) => new WebRequestBuilder(baseUrl);

        public static WebRequestBuilder request() => new WebRequestBuilder();
    }
}
