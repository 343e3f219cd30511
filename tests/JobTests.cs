using System.IO;
using System.Linq;
using System.Text.Json;
using TMPro;
using UnityEngine;
using Xunit;
using ZALVETIX.Common.Scripting.Desktop;
using ZALVETIX.Common.Scripting.Loader;
using ZALVETIX.Desktop.UI;

namespace Tests
{
    /// <summary>One test a job (../shared/JOBS.md), through the program as it joins itself.</summary>
    public class JobTests
    {
        [Fact]
        public void J1_DesktopStartShowsTheUsersMixesAsMenuItems()
        {
            TestHost.Start("demo-key");
            TestHost.RunUntil(() => Object.FindObjectsOfType<DesktopMixMenuItem>().Length == 5, "five menu items");
            // The platform stand-in's mixes for the key: name, author (nickname), version (revision), description.
            var users = JsonDocument.Parse(File.ReadAllText(Path.Combine(TestHost.PlatformData, "users.json"))).RootElement;
            var expected = users.GetProperty("demo-key").EnumerateArray().Select(id =>
            {
                var mix = JsonDocument.Parse(File.ReadAllText(Path.Combine(TestHost.PlatformData, id.GetString(), "mix.json"))).RootElement;
                return string.Join("|", mix.GetProperty("name"), mix.GetProperty("nickname"), mix.GetProperty("revision"), mix.GetProperty("description"));
            });
            var shown = Object.FindObjectsOfType<DesktopMixMenuItem>().Select(item => string.Join("|",
                new[] { "Name", "Author", "Version", "Description" }.Select(field =>
                    item.DisplayObjects.transform.Find("TextFields/" + field).GetComponent<TextMeshPro>().text.Trim())));
            Assert.Equal(expected.OrderBy(s => s), shown.OrderBy(s => s));
            // A card that showed a blocked mix, reused for an unblocked one, shows its info again.
            var card = Object.FindObjectOfType<DesktopMixMenuItem>();
            card.GetMix().Script.Blocked = true;
            card.SetMix(card.GetMix());
            card.GetMix().Script.Blocked = false;
            card.SetMix(card.GetMix());
            Assert.True(card.DisplayObjects.activeSelf && !card.BlockedOverlay.activeSelf);
            // A key file saved with a trailing newline, and a launch file holding the menu URL, give that URL.
            string menuUrl = TestHost.Url + "/api/mixes/menu?api-key=demo-key", loaded = null;
            File.WriteAllText(Path.Combine(TestHost.DataPath, "api-key.txt"), "demo-key\n");
            Object.FindObjectOfType<ApiKeyProjectLoader>().LoadProject((u, r) => { loaded = u; return Enumerable.Empty<object>().GetEnumerator(); });
            Assert.Equal((menuUrl, menuUrl), (loaded, ApiKeyProjectLoader.getAPIKeyUrl()));
            File.WriteAllText(Path.Combine(TestHost.DataPath, "launch-file.txt"), menuUrl);
            Assert.Equal(menuUrl, ApiKeyProjectLoader.getAPIKeyUrl());
            // An index entry that is no URL nor file is skipped, one whose manifest is missing is left out.
            TestHost.Start(null);
            TestHost.Frames(2);
            Object.FindObjectOfType<DesktopStartInit>().LoadFromIndexFile("{\"menuItems\":[{\"id\":\"shapes\",\"fileName\":\"http:shapes.js\",\"thumbnail\":\"" +
                TestHost.Url + "/api/mixes/files/shapes/thumb.png\"},{\"id\":\"web-live\",\"fileName\":\"local:none.js\"},{\"id\":\"none\",\"fileName\":\"http:none.js\"}]}");
            TestHost.RunUntil(() => Object.FindObjectsOfType<DesktopMixMenuItem>().Length == 1, "the one loadable index entry");
        }
    }
}
