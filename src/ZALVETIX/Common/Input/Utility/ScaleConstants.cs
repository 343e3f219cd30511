/*
 * Size defaults; FixedSizeOnScreen adds HandleDistanceScaleModifier per unit of camera distance.
 */
using UnityEngine;

namespace ZALVETIX.Common.Input.Utility
{
    public static class ScaleConstants
    {
        public static readonly float DefaultObjectSize = 0.4f;
        public static readonly float HandleDistanceScaleModifier = 0.01f;
    }
}
