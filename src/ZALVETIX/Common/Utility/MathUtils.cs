using UnityEngine;

namespace ZALVETIX.Common.Utility
{
    public static class MathUtils
    {
        // Turns a direction given in from's space into to's space; a null transform means world space.
        public static Vector3 TransformDirectionFromTo(Transform from, Transform to, Vector3 inDir)
        {
            var worldDir = from == null ? inDir : from.TransformDirection(inDir);
            return to == null ? worldDir : to.InverseTransformDirection(worldDir);
        }
    }
}
