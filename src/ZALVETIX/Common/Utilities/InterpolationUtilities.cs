/*
 * Moves a float, vector, rotation or colour toward a target by a time-based fraction, with each
 * overload passing ExpCoefficient into Lerp or Slerp.
 */
using UnityEngine;

namespace ZALVETIX.Common.Utilities
{
    public static class InterpolationUtilities
    {
        public static float ExpDecay(float from, float to, float hLife, float dTime)
        {
            return Mathf.Lerp(from, to, ExpCoefficient(hLife, dTime));
        }
        public static Vector2 ExpDecay(Vector2 from, Vector2 to, float hLife, float dTime)
        {
            return Vector2.Lerp(from, to, ExpCoefficient(hLife, dTime));
        }
        public static Vector3 ExpDecay(Vector3 from, Vector3 to, float hLife, float dTime)
        {
            return Vector3.Lerp(from, to, ExpCoefficient(hLife, dTime));
        }
        public static Quaternion ExpDecay(Quaternion from, Quaternion to, float hLife, float dTime)
        {
            return Quaternion.Slerp(from, to, ExpCoefficient(hLife, dTime));
        }
        public static Color ExpDecay(Color from, Color to, float hLife, float dTime)
        {
            return Color.Lerp(from, to, ExpCoefficient(hLife, dTime));
        }

        /// <summary>
        /// The fraction closed is 1 - 0.5^(dTime/hLife). With hLife 0.5, dTime 0.5 gives 0.5 and
        /// dTime 1 gives 0.75, so two half-second steps equal one one-second step. hLife 0 snaps to
        /// the target.
        /// </summary>
        public static float ExpCoefficient(float hLife, float dTime)
        {
            return hLife == 0 ? 1.0f : (1.0f - Mathf.Pow(0.5f, dTime / hLife));
        }
    }
}
