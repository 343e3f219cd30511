/*
 * Picks the candidate string with the smallest Levenshtein edit distance to a given text. The
 * distance comes from a full dynamic-programming table where each insertion, deletion or
 * substitution costs one.
 */
using System;
using System.Linq;

namespace ZALVETIX.Scripts.Common.Utility
{
    public class StringProcessing
    {
        /// <summary>
        /// Finds the closest string supplied to the text given
        /// </summary>
        public static string FindClosestString(string text, string[] strings)
        {
            // OrderBy keeps input order for equal distances, so ties go to the earliest candidate;
            // an empty array makes First throw.
            return strings.OrderBy(str => LevenshteinDistance(text, str)).First();
        }

        public static int LevenshteinDistance(string a, string b)
        {
            // Null and empty strings both count as zero length, so the distance is just the other
            // string's length.
            if (string.IsNullOrEmpty(a))
            {
                return string.IsNullOrEmpty(b) ? 0 : b.Length;
            }
            if (string.IsNullOrEmpty(b))
            {
                return a.Length;
            }

            var lenA = a.Length;
            var lenB = b.Length;
            var distance = new int[lenA + 1, lenB + 1];
            for (var i = 0; i <= lenA;) distance[i, 0] = i++;
            for (var j = 0; j <= lenB;) distance[0, j] = j++;

            for (var i = 1; i <= lenA; i++)
                for (var j = 1; j <= lenB; j++)
                {
                    var cost = b[j - 1] == a[i - 1] ? 0 : 1;
                    // Each cell takes the cheapest of a deletion, an insertion, or a match or
                    // substitution from the diagonal; "kitten" to "sitting" ends at 3.
                    distance[i, j] = Math.Min(Math.Min(distance[i - 1, j] + 1, distance[i, j - 1] + 1), distance[i - 1, j - 1] + cost);
                }
            return distance[lenA, lenB];
        }
    }
}
