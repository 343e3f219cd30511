/*
 * Wraps UnityEngine.Random for scripts, scaling unit shapes by a radius and converting the results
 * to the script Vector type.
 */
using ZALVETIX.Common.GameObjects;
using UnityEngine;
using Vector = ZALVETIX.Common.Scripting.API.Objects.Vector;

namespace ZALVETIX.Common.Scripting.API.Utility
{
    public static class Random
    {
        public static Vector insideCircle(float radius ) {
            // The 2D point is laid flat on the horizontal plane: with radius 2 and unit point
            // (0.5, -0.3), the result is (1, 0, -0.6).
            var circle = UnityEngine.Random.insideUnitCircle * radius;
            return new Vector(circle.x, 0, circle.y);
        }
        
        public static Vector insideSphere(float radius ) {
            return (Vector)(UnityEngine.Random.insideUnitSphere * radius);
        }

        public static Vector onSphere(float radius ) {
            return (Vector)(UnityEngine.Random.onUnitSphere * radius);
        }

        public static float range(float min, float max) {
            return UnityEngine.Random.Range(min, max);
        }

        public static Vector rotation() {
            // Euler angles of a uniformly random rotation, in degrees.
            return (Vector)(UnityEngine.Random.rotation.eulerAngles);
        }

        public static float value() {
            return UnityEngine.Random.value;
        }
    }  
}
