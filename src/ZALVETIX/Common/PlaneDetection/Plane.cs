/*
 * Holds a detected plane's position, rotation, size and forward vectors, plus a scripting object.
 * It caches an anchor transform once through Init, and anchor reparents scripting objects under it
 * so they follow that anchor.
 */
using ZALVETIX.Common.Scripting.API.Objects;
using UnityEngine;

namespace ZALVETIX.Common.PlaneDetection
{
    public class Plane : MonoBehaviour
    {
        private Transform anchorTransform;
        public Vector position { get; internal set; }
        public Vector rotation { get; internal set; }
        public Vector size { get; internal set; }
        public Vector forward { get; internal set; }

        public FenvotecObject planeObject { get; internal set; }

        public Plane Init(System.Func<Transform> GetAnchorTransform)
        {
            // The delegate is called only here, so later changes to what it would return are not
            // seen; anchor must not run before Init.
            anchorTransform = GetAnchorTransform();

            return this;
        }

        public void anchor(FenvotecObject obj)
        {
            obj.transform.parent = anchorTransform;
        }
    }
}
