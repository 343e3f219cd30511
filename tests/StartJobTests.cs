/*
 * Starts the program through TestHost and follows a user's jobs from the key field to a running
 * mix. These cover saving and reloading the API key, auto-run and requested mixes, and a project
 * with an include and launch parameters. They also cover a clicked menu item's lifecycle order,
 * script errors that stop the mix and are logged, shown and posted, and a moderation report.
 */
using System.IO;
using System.Text.Json.Nodes;
using Assets._Project.Scripts.Common.SceneLoaders;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZALVETIX.Desktop.UI;

namespace Tests
{
    /// <summary>Jobs J2-J6 (../shared/JOBS.md), through the program as it joins itself.</summary>
    public class StartJobTests
    {
        /// <summary>
        /// Looks the field up by its GameObject name on each call, since loading the scene again
        /// replaces it.
        /// </summary>
        private static InputField KeyField() => TestHost.Find("ApiKey").GetComponent<InputField>();

        [Fact]
        public void J2_TypedKeyIsSavedAndShownOnTheNextStart()
        {
            TestHost.Start(null);
            TestHost.Frames(3);
            // Ending the edit saves the text as typed, with no trailing newline, to api-key.txt.
            KeyField().onEndEdit.Invoke("demo-key");
            Assert.Equal("demo-key", File.ReadAllText(Path.Combine(TestHost.DataPath, "api-key.txt")));
            SceneManager.LoadScene(0);
            TestHost.RunUntil(() => Object.FindObjectsOfType<DesktopMixMenuItem>().Length == 5, "the saved key's menu");
            Assert.Equal("demo-key", KeyField().text);
            KeyField().text = "other-key";
            // With other-key the test expects the typed text kept and no menu items.
            TestHost.Find("LoadButton").GetComponent<Button>().onClick.Invoke();
            TestHost.Frames(3);
            Assert.Equal("other-key", KeyField().text);
            Assert.Empty(Object.FindObjectsOfType<DesktopMixMenuItem>());
        }

        [Fact]
        public void J3_AutoRunAndRequestedMixRunInTheGameScene()
        {
            TestHost.Start("demo-key", "shapes");
            TestHost.RunUntil(() => TestHost.Find("Cube") != null && TestHost.Find("DesktopCustomMenu") != null, "the auto-run mix");
            TestHost.Frames(30);
            // An auto-run start goes to the game scene, so no menu items appear even after 30
            // frames.
            Assert.Empty(Object.FindObjectsOfType<DesktopMixMenuItem>());
            TestHost.Start("demo-key");
            SceneLoader.RequestMiniDevsMixId = true;
            TestHost.RunUntil(() => TestHost.Find("Tile") != null, "the demo settings' mini devs mix");
            TestHost.Start(null);
            SceneLoader.RequestMixId = true;
            TestHost.RunUntil(() => TestHost.Find("Ball") != null, "the demo settings' mix");
        }

        [Fact]
        public void J4_ProjectRunsWithItsIncludeAndLaunchParameters()
        {
            // The include defines twice, which the mix calls, and color=red reaches setup through
            // its argument.
            TestHost.AddMix("j4-mix", "function setup(a) { debug('j4 ' + twice(21) + ' ' + a.launchParameters.color); }", "function twice(x) { return 2 * x; }");
            TestHost.Run("j4-mix?color=red");
            Assert.Contains("j4 42 red", TestHost.Log);
        }

        [Fact]
        public void J5_ClickedMenuItemRunsSetupStartAndUpdateWithArgs()
        {
            // whileLoading pushes load at most once in a row, so the logged list is setup, load,
            // start and the two updates that bring seen to five entries.
            TestHost.AddMix("j5-mix", @"let seen = [];
function setup(a) { Asset.load('__PLATFORM__/api/mixes/files/assets/tile.png', 't'); Fenvotec.whileLoading(() => { if (seen[seen.length - 1] != 'load') seen.push('load'); }); seen.push('setup'); }
function start(a) { seen.push('start'); }
function update(a) { seen.push('update'); if (seen.length == 5) debug(['j5', seen, a.mixId, a.deltaTime > 0, a.time > 0, a.player.position != null, a.features != null, a.launchParameters != null].join(' ')); }");
            var users = JsonNode.Parse(File.ReadAllText(Path.Combine(TestHost.PlatformData, "users.json")));
            users["j5-key"] = new JsonArray("j5-mix");
            File.WriteAllText(Path.Combine(TestHost.PlatformData, "users.json"), users.ToJsonString());
            TestHost.Start("j5-key");
            TestHost.RunUntil(() => Object.FindObjectsOfType<DesktopMixMenuItem>().Length == 1, "the menu item");
            TestHost.Frames(10);
            TestHost.Click(Object.FindObjectOfType<DesktopMixMenuItem>().ThumbnailObject.transform.position);
            TestHost.RunUntil(() => TestHost.Log.Contains("j5 setup"), "the mix's updates");
            Assert.Contains("j5 setup,load,start,update,update j5-mix true true true true true", TestHost.Log);
            Assert.NotNull(TestHost.Find("DesktopCustomMenu"));
        }

        [Fact]
        public void J6_ErrorsStopTheScriptAndAreLoggedShownAndPosted()
        {
            TestHost.AddMix("j6-throw", "function setup(a) {}\nfunction start(a) {}\nfunction update(a) {\n  debug('tick');\n  throw new Error('boom');\n}");
            TestHost.Run("j6-throw?debug=USER6");
            TestHost.Frames(10);
            // The first uncaught error stops the updates, so tick is logged once in 10 frames.
            Assert.Single(TestHost.Log.Split('\n'), l => l.Trim() == "tick");
            Assert.Contains("At line 5, column 8", TestHost.Find("Text").GetComponent<Text>().text);
            TestHost.RunUntil(() => TestHost.WasPosted("/api/debug", "USER6", "At line 5, column 8"), "the debug post");
            // Splitting on the response marker gives one more piece than there are responses, so 4
            // means three /api/debug responses.
            TestHost.RunUntil(() => TestHost.Log.Split("/api/debug RestSharp").Length == 4, "the debug responses");
            TestHost.Frames(2);
            Assets.Debugging.DebugFast("j6 one");
            Assets.Debugging.DebugFast("j6 two");
            // j6 two is expected to be posted after j6 one; j6 three, sent right after, is not
            // logged as posted yet, and three more responses follow.
            TestHost.RunUntil(() => TestHost.Log.Contains("message = j6 two }"), "the queued debug post");
            Assets.Debugging.DebugFast("j6 three");
            Assert.DoesNotContain("message = j6 three }", TestHost.Log);
            TestHost.RunUntil(() => TestHost.Log.Split("/api/debug RestSharp").Length == 7, "the chained debug responses");
            TestHost.Frames(2);
            TestHost.AddMix("j6-syntax", "function setup(a) {\n  let x = ;\n}");
            TestHost.Start(null, "j6-syntax");
            // The syntax error is reported at its line, 2.
            TestHost.RunUntil(() => TestHost.Log.Contains("At line 2, column"), "the syntax error line");
            // Report posts the mix id and the reason to the moderation endpoint.
            Assets.Debugging.Report("j6-syntax", "spam");
            TestHost.RunUntil(() => TestHost.WasPosted("/api/moderation", "j6-syntax", "spam"), "the report");
        }
    }
}
