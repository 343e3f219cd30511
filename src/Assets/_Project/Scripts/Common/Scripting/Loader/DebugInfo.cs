/*
 * Works out whether a script run was launched in debug mode, either from a launch URL or from a
 * Mix's stored launch parameters. When a "debug" query parameter is present, the script id becomes
 * DebuggingMixId, the parameter's value becomes DebuggingUserId and Debugging is set. Without that
 * parameter all three properties keep their defaults of false and null.
 */
using System.Collections.Generic;
using Assets._Project.Scripts.Common.SceneControllers;

namespace Assets._Project.Scripts.Common.Scripting.Loader
{
    public class DebugInfo
    {
        public DebugInfo(string url)
        {
            var urlParameters = GetUrlParameters(url);
            if (urlParameters.ContainsKey("debug"))
            {
                var startIndex = url.LastIndexOf('/') + 1;
                // The script id is the last path segment before the query: for a URL ending in
                // /abc?debug=u1, startIndex points just past the last slash and the substring
                // stops at '?', giving "abc".
                var scriptId = url.Substring(startIndex, url.IndexOf('?') - startIndex);
                var userId = urlParameters["debug"];
                DebuggingMixId = scriptId;
                DebuggingUserId = userId;
                Debugging = true;
                // This dictionary was built locally from the URL, so removing the key here affects
                // nothing outside this constructor.
                urlParameters.Remove("debug");
            }
        }

        public DebugInfo(SceneControllers.Mix mix)
        {
            // This is the Mix's own dictionary rather than a copy, so the Remove below also
            // deletes "debug" from mix.LaunchParameters for every later reader.
            var urlParameters = mix.LaunchParameters.Parameters;
            if (urlParameters.ContainsKey("debug"))
            {
                var scriptId = mix.Script.Id;
                var userId = urlParameters["debug"];
                DebuggingMixId = scriptId;
                DebuggingUserId = userId;
                Debugging = true;
                urlParameters.Remove("debug");
            }
        }

        private Dictionary<string, string> GetUrlParameters(string url)
        {
            // A null, empty or whitespace URL yields an empty dictionary instead of a Uri
            // constructor exception, so no debug mode is detected.
            if (string.IsNullOrWhiteSpace(url))
            {
                return new Dictionary<string, string>();
            }

            return UriHelper.DecodeQueryParameters(new System.Uri(url));
        }

        public bool Debugging { get; set; }
        public string DebuggingMixId { get; set; }
        public string DebuggingUserId { get; set; }
    }
}
