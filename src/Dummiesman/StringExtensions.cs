/*
 * Clean turns tabs into spaces, collapses runs of spaces to one and trims both ends.
 */
namespace Dummiesman
{
    public static class StringExtensions
    {
        public static string Clean(this string str)
        {
            var prev = str.Replace('\t', ' ');
            // For example, "a", two tabs, a space and "b" become "a b".
            while (prev.Contains("  "))
                prev = prev.Replace("  ", " ");
            return prev.Trim();
        }
    }
}
