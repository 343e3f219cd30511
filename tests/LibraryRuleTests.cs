/*
 * Checks two library helpers on fixed inputs: the edit distance and closest match of
 * StringProcessing, and the grid ObjectCollection lays out from its children, first on a plane,
 * then on a cylinder.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using ZALVETIX.Common.Collections;
using ZALVETIX.Scripts.Common.Utility;

namespace Tests
{
    /// <summary>Rules of StringProcessing and ObjectCollection layout.</summary>
    public class LibraryRuleTests
    {
        [Fact]
        public void StringProcessingCountsEditsAndPicksTheClosest()
        {
            // kitten to sitting takes two substitutions (k to s, e to i) and one inserted g, so 3.
            Assert.Equal(3, StringProcessing.LevenshteinDistance("kitten", "sitting"));
            // A null string is measured as empty, so reaching abcd takes four inserts.
            Assert.Equal(4, StringProcessing.LevenshteinDistance(null, "abcd"));
            // cat and hat are both one edit from bat, and the test expects the earlier of the tie.
            Assert.Equal("cat", StringProcessing.FindClosestString("bat", new[] { "dog", "cat", "hat" }));
        }

        [Fact]
        public void ObjectCollectionLaysOutSortedRowsOnPlaneAndCylinder()
        {
            TestHost.Start(null);
            TestHost.Frames(1);
            var collection = new GameObject("Grid").AddComponent<ObjectCollection>();
            foreach (var name in new[] { "c", "a", "d", "b" })
            {
                new GameObject(name).transform.SetParent(collection.transform, false);
            }
            // With four children in 2 rows there are two per row; sorted by name, a and b fill the
            // top row at x -0.25 and 0.25, half a unit apart around the centre.
            collection.Rows = 2;
            collection.SortType = SortTypeEnum.Alphabetical;
            collection.UpdateCollection();
            Assert.Equal("abcd", string.Concat(collection.NodeList.Select(n => n.Name)));
            Assert.Equal(new Vector3(-0.25f, 0.25f, 0), collection.NodeList[0].transform.localPosition);
            Assert.Equal(new Vector3(0.25f, 0.25f, 0), collection.NodeList[1].transform.localPosition);
            collection.SurfaceType = SurfaceTypeEnum.Cylinder;
            collection.UpdateCollection();
            var p = collection.NodeList[0].transform.localPosition;
            Assert.Equal(2f, new Vector2(p.x, p.z).magnitude, 3);
            Assert.True(Vector3.Dot(collection.NodeList[0].transform.forward, new Vector3(p.x, 0, p.z).normalized) > 0.999f);
        }
    }
}
