using System.IO;
using System.Linq;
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
            var texts = Object.FindObjectsOfType<TextMeshPro>().Select(t => t.text).ToList();
            Assert.Contains("Shapes", texts);
            Assert.Contains("Include Demo", texts);
            Assert.True(Directory.GetFiles(TestHost.DataPath, "*", SearchOption.AllDirectories).Length > 5);
        }
    }
}
