/*
 * Gains that the handles multiply drag deltas by; rotation passes deltas through unscaled.
 */
using UnityEngine;

namespace ZALVETIX.Common.Input.Utility
{
    public static class AdjustmentConstants
    {
        public static readonly float RotateHandleMultiplier = 1.0f;
        public static readonly float TranslateHandleMultiplier = 0.001f;
        public static readonly float ScaleHandleMultiplier = 0.0001f;
    }
}
