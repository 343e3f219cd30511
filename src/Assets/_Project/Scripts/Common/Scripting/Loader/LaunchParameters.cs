/*
 * Holds launch query parameters, either parsed from a URL's query string or copied from a given
 * dictionary, in which case Url stays null.
 */
using System.Collections.Generic;

namespace Assets._Project.Scripts.Common.Scripting.Loader
{
    public class LaunchParameters
    {
        public LaunchParameters(string url)
        {
            Url = url;
            Parameters = GetUrlParameters(url);
        }

        public LaunchParameters(Dictionary<string, string> parameters)
        {
            Url = null;
            // Copied so that later edits, such as DebugInfo removing "debug", change only this
            // object and not the caller's dictionary.
            Parameters = new Dictionary<string, string>(parameters);
        }

        private Dictionary<string, string> GetUrlParameters(string url)
        {
            // A null, empty or whitespace URL yields an empty dictionary rather than a Uri
            // constructor exception.
            if (string.IsNullOrWhiteSpace(url))
            {
                return new Dictionary<string, string>();
            }

            return UriHelper.DecodeQueryParameters(new System.Uri(url));
        }

        public string Url { get; set; }
        public Dictionary<string, string> Parameters { get; set; }
    }
}
