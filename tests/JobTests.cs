using System.IO;
using System.Linq;
using System.Text.Json;
using TMPro;
using UnityEngine;
using Xunit;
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
        }
    }
}
