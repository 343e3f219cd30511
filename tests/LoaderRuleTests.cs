/*
 * Drives ScriptLoader against TestHost's server and checks how a manifest becomes a Script:
 * includes are joined ahead of the mix's code in their listed order, a leading header comment maps
 * lines to files, and query values become launch parameters. When a load fails or returns a page
 * with no script block, a cached copy is used. Error-line mapping, query parsing and DebugInfo are
 * checked too.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Assets._Project.Scripts.Common.SceneLoaders;
using Assets._Project.Scripts.Common.Scripting.Loader;
using UnityEngine.SceneManagement;
using Xunit;
using ZALVETIX.Common.Scripting;

namespace Tests
{
    /// <summary>The rules J4-J6 rest on: ScriptLoader, Debugging's line mapping, launch parameter parsing.</summary>
    public class LoaderRuleTests
    {
        /// <summary>
        /// Starts a load and pumps frames until the callback has set the launch parameters, then
        /// returns both values; the wait checks only the parameters.
        /// </summary>
        private static (Script, LaunchParameters) Load(string url)
        {
            (Script, LaunchParameters) got = default;
            ScriptLoader.Instance.LoadFromProjectUrl(url, (s, p) => got = (s, p));
            TestHost.RunUntil(() => got.Item2 != null, "the loader's callback");
            return got;
        }

        [Fact]
        public void ManifestFillsScriptIncludesComeFirstAndHeaderIsRead()
        {
            TestHost.AddMix("rule-inc", "//[{\"start\":1,\"path\":\"main.js\"},{\"start\":3,\"path\":\"two.js\"}]\nlet a;", "let i = 1;\nlet j;");
            TestHost.AddMix("rule-plain", "let a;\nlet b;");
            TestHost.Start(null);
            TestHost.Frames(2);
            var (script, launch) = Load(TestHost.Url + "/api/mixes/manifest/rule-inc?debug=u1&x=2");
            Assert.Equal(("rule-inc", "rule-inc", "tester", "test", 1), (script.Id, script.Name, script.Author, script.Description, script.Version));
            // The include's two lines come first, then the mix's own text with its header comment;
            // 21 characters cover exactly those two lines, the joining newline and //[.
            Assert.Equal("let i = 1;\nlet j;\n//[", script.Javascript.Substring(0, 21));
            // 2 is the include's line count, so the mix's own lines begin after it.
            Assert.Equal(2, script.LineScriptStartsAt);
            Assert.Equal(new Dictionary<int, string> { [1] = "main.js", [3] = "two.js" }, script.LineEachFileStartsAt);
            Assert.Equal(new Dictionary<string, string> { ["debug"] = "u1", ["x"] = "2" }, launch.Parameters);
            (script, launch) = Load(TestHost.Url + "/api/mixes/manifest/rule-plain");
            Assert.Equal(("let a;\nlet b;", 0), (script.Javascript, script.LineScriptStartsAt));
            Assert.Empty(script.LineEachFileStartsAt);
            Assert.Empty(launch.Parameters);
            // Includes join in the listed order when the first one arrives last.
            var slow = new TcpListener(IPAddress.Loopback, 0);
            slow.Start();
            Task.Run(() =>
            {
                using var client = slow.AcceptTcpClient();
                client.GetStream().Read(new byte[4096]);
                Thread.Sleep(500);
                client.GetStream().Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 9\r\nConnection: close\r\n\r\nlet slow;"));
                slow.Stop();
            });
            var mixJson = Path.Combine(TestHost.PlatformData, TestHost.AddMix("rule-order", "let m;", "let i;"), "mix.json");
            File.WriteAllText(mixJson, File.ReadAllText(mixJson).Replace("[\"inc.js\"]", $"[\"http://{slow.LocalEndpoint}/slow.js\",\"inc.js\"]"));
            Assert.Equal("let slow;\nlet i;\nlet m;", Load(TestHost.Url + "/api/mixes/manifest/rule-order").Item1.Javascript);
        }

        [Fact]
        public void OfflineTheCachedScriptIsUsed()
        {
            TestHost.AddMix("rule-cache", "function setup(a) { debug('cached ran'); }", "let k = 3;");
            TestHost.Run("rule-cache");
            SceneLoader.AutoRunScriptID = null;
            SceneManager.LoadScene(0);
            TestHost.Frames(2);
            // This load goes to loopback port 1 instead of the server, so the expected script is
            // the one the earlier run of rule-cache cached; p=q is still read from the URL.
            var (script, launch) = Load("http://127.0.0.1:1/api/mixes/manifest/rule-cache?p=q");
            Assert.Equal("let k = 3;\nfunction setup(a) { debug('cached ran'); }", script.Javascript);
            Assert.Equal("q", launch.Parameters["p"]);
            // A page without the mix's script block, e.g. an error page sent as success, also uses the cache.
            File.WriteAllText(Path.Combine(TestHost.PlatformData, "rule-cache", "rule-cache"), "<html><body>Server error</body></html>");
            Assert.Equal(script.Javascript, Load(TestHost.Url + "/api/mixes/files/rule-cache/rule-cache").Item1.Javascript);
        }

        [Fact]
        public void ErrorLineIsMappedIntoTheIncludedFile()
        {
            TestHost.AddMix("rule-map", "//[{\"start\":1,\"path\":\"a.js\"},{\"start\":4,\"path\":\"b.js\"}]\nfunction setup(x) {}\nfunction start(x) {}\n// b.js\nfunction update(x) {\n  throw new Error('in b');\n}", "let i = 1;\nlet j;");
            TestHost.Run("rule-map");
            TestHost.RunUntil(() => TestHost.Log.Contains("In File: b.js At line 2, column 8"), "the mapped error line");
        }

        [Fact]
        public void QueryParametersAndDebugInfo()
        {
            // Repeated keys join with a comma, and ; also separates pairs; k keeps the later = in
            // its value, e==v yields v, and a key with no = gets an empty value.
            Assert.Equal(new Dictionary<string, string> { ["a"] = "1,3", ["b"] = "2", ["k"] = "a=b", ["e"] = "v", ["n"] = "" },
                new Uri("http://h/p?a=1&b=2;a=3&k=a=b&e==v&n").DecodeQueryParameters());
            var info = new DebugInfo("http://h/api/mixes/manifest/abc?debug=u1&x=1");
            // The mix id is the path segment after manifest and the user id is the debug value; a
            // URL without them is not debugging.
            Assert.Equal((true, "abc", "u1"), (info.Debugging, info.DebuggingMixId, info.DebuggingUserId));
            Assert.False(new DebugInfo("http://h/abc?x=1").Debugging);
        }
    }
}
