using System;
using Assets._Project.Scripts.Common.Scripting.Utility;
using Esprima;
using Jint.Native;
using Jint.Native.Array;
using Jint.Native.Error;
using Jint.Native.Number;
using Jint.Native.Object;
using Jint.Runtime;
using ZALVETIX.Common.GameObjects;
using UnityEngine;

namespace ZALVETIX.Common.Scripting.API.Objects
{
    /// <summary>
    /// Script-facing wrapper around a Unity Vector3. Vector3 is a struct, so every copy below is by
    /// value and instances never share state.
    /// </summary>
    public class Vector
    {
        // use different name private Vector3's so we can use the actual names for the getters and setters
        private Vector3 vector;

        /// <summary>
        /// Create a zero vector.
        /// </summary>
        public Vector()
        {
            this.vector = Vector3.zero;
        }

        /// <summary>
        /// Creates a Vector using float values. JavaScript doesn't support floats so this implementation
        /// converts those values to doubles (actually Numbers).
        /// </summary>
        /// <see cref="https://github.com/codemix/esprima-csharp"/>
        /// <see cref="https://github.com/sebastienros/jint"/>
        /// <param name="x">The x value of the vector</param>
        /// <param name="y">The y value of the vector</param>
        /// <param name="z">The z value of the vector</param>
        public Vector(float x, float y, float z)
        {
            this.vector = new Vector3(x, y, z);
        }

        /// <summary>
        /// Copy constructor. Takes in another vector and creates a new Vector with those values.
        /// </summary>
        /// <param name="vec">Another vector.</param>
        public Vector(Vector vec)
        {
            // Copies the struct, so later changes to vec do not affect this vector.
            this.vector = vec.vector;
        }

        /// <summary>
        /// Overriden constructor for function called with JsValue[] parameters. Note [params]
        /// </summary>
        /// <param name="jsParameters"></param>
        public Vector(params JsValue[] jsParameters)
        {
            // A call with no arguments gives the zero vector instead of an error.
            if (jsParameters == null || jsParameters.Length == 0)
            {
                this.vector = Vector3.zero;
                return;
            }
            
            OverloadMatcher overloadMatcher = new OverloadMatcher(jsParameters);

            // Three numbers are tried first; JavaScript numbers come in as doubles, hence the
            // double-to-float casts below.
            var parameters = overloadMatcher.Match<float, float, float>();
            if (parameters != null)
            {
                this.vector = new Vector3((float)(double)parameters[0], (float)(double)parameters[1], (float)(double)parameters[2]);
                return;
            }
            
            // A single Vector argument is copied through the Vector3 conversion.
            parameters = overloadMatcher.Match<Vector>();
            if (parameters != null)
            {
                this.vector = (Vector3)((Vector)parameters[0]);
                return;
            }

            // force a JS exception to inform the user we received invalid parameters
            throw new JavaScriptException(
                Singleton<ScriptManager>.Instance.Engine.Intrinsics.Error,
                "Invalid parameters: class Vector Constructor accepts a <float, float, float>"
            );
        }

        /// <summary>
        /// Convert's a Unity Vector3 to a Fenvotec Vector. We skip using the default <code>new JsConversion().From()</code> method,
        /// because it fails to create a proper, marshaled Vector class.
        /// </summary>
        /// <param name="vector">A Unity Vector3.</param>
        /// <returns>Return a Fenvotec Vector</returns>
        public static implicit operator Vector(Vector3 vector) => new Vector() { vector = vector };

        /// <summary>
        /// Converts a Fenvotec Vector to a Unity Vector3. This will enable passing a Fenvotec Vector to a Unity Vector3 function
        /// or variable as if it was actually a Vector3.
        /// </summary>
        /// <param name="vector">A Fenvotec Vector.</param>
        /// <returns>Returns a Vector3</returns>
        public static implicit operator Vector3(Vector vector) => vector.vector;

        /// <summary>
        /// Convert's a Unity Vector2 to a Fenvotec Vector. We skip using the default <code>new JsConversion().From()</code> method,
        /// because it fails to create a proper, marshaled Vector class.
        /// </summary>
        /// <param name="vector">A Unity Vector2.</param>
        /// <returns>Return a Fenvotec Vector</returns>
        public static explicit operator Vector(Vector2 vector) => new Vector() { vector = new Vector3(vector.x, vector.y, 0) };

        /// <summary>
        /// Converts a Fenvotec Vector to a Unity Vector2. This will enable passing a Fenvotec Vector to a Unity Vector2 function
        /// or variable as if it was actually a Vector2.
        /// </summary>
        /// <param name="vector">A Fenvotec Vector.</param>
        /// <returns>Returns a Vector2</returns>
        public static explicit operator Vector2(Vector vector) => new Vector2(vector.vector.x, vector.vector.y);

        /// <summary>
        /// Setters change only this wrapper's private struct and no scene object.
        /// </summary>
        public float x { get { return vector.x; } set { vector.x = value; } } 
        public float y { get { return vector.y; } set { vector.y = value; } }
        public float z { get { return vector.z; } set { vector.z = value; } }

        public float magnitude { get { return vector.magnitude; } }

        public float sqrMagnitude { get { return vector.sqrMagnitude; } }

        /// <summary>
        /// Unity returns the zero vector when the magnitude is too small to normalize.
        /// </summary>
        public Vector normalized { get { return (Vector)vector.normalized; } }

        /// <summary>
        /// Index 0, 1 and 2 map to x, y and z; any other index throws from Vector3.
        /// </summary>
        public float this[int index] { get { return vector[index]; } set { vector[index] = value; } }

        public string toString() { return vector.ToString(); }

        public string toString(string format) { return vector.ToString(format); }

        /// <summary>
        /// The static math helpers return new Vectors and never change their arguments.
        /// </summary>
        public static Vector add(Vector vectorA, Vector vectorB) { return (Vector)(vectorA.vector + vectorB.vector); }

        public static Vector subtract(Vector vectorA, Vector vectorB) { return (Vector)(vectorA.vector - vectorB.vector); }
        
        public static Vector multiply(Vector vector, float factor) { return (Vector)(vector.vector * factor); }

        /// <summary>
        /// A divisor of zero gives infinities or NaN, not an exception.
        /// </summary>
        public static Vector divide(Vector vector, float divisor) { return (Vector)(vector.vector / divisor); }
        public static Vector zero { get { return (Vector)Vector3.zero; } }

        public static Vector one { get { return (Vector)Vector3.one; } }

        public static Vector up { get { return (Vector)Vector3.up; } }

        public static Vector down { get { return (Vector)Vector3.down; } }

        public static Vector left { get { return (Vector)Vector3.left;  } }

        public static Vector right { get { return (Vector)Vector3.right; } }

        public static Vector back { get { return (Vector)Vector3.back; } }

        public static Vector forward { get { return (Vector)Vector3.forward; } }

        /// <summary>
        /// Exact float comparison, unlike Vector3 ==, which allows a small tolerance.
        /// </summary>
        public static bool equals(Vector vectorA, Vector vectorB) { return ((vectorA.x == vectorB.x) && (vectorA.y == vectorB.y) && (vectorA.z == vectorB.z)); }
        public static Vector scale(Vector a, Vector b) { return new Vector(a.x * b.x, a.y * b.y, a.z * b.z); }

        public static float dot(Vector a, Vector b) { return Vector3.Dot((Vector3)a, (Vector3)b); }

        public static Vector cross(Vector a, Vector b) { return (Vector)(Vector3.Cross((Vector3)a, (Vector3)b)); }

        public static float distance(Vector a, Vector b) { return Vector3.Distance((Vector3)a, (Vector3)b); }

        /// <summary>
        /// lerp clamps t to 0..1; lerpUnclamped extrapolates beyond that range.
        /// </summary>
        public static Vector lerp(Vector a, Vector b, float t) { return (Vector)Vector3.Lerp((Vector3)a, (Vector3)b, t);  }

        public static Vector lerpUnclamped(Vector a, Vector b, float t) { return (Vector)Vector3.LerpUnclamped((Vector3)a, (Vector3)b, t); }

        public static Vector slerp(Vector a, Vector b, float t) { return (Vector) Vector3.Slerp((Vector3)a, (Vector3)b, t); }

        public static Vector slerpUnclamped(Vector a, Vector b, float t) { return (Vector)Vector3.SlerpUnclamped((Vector3)a, (Vector3)b, t); }

        /// <summary>
        /// Result is in degrees, from 0 to 180.
        /// </summary>
        public static float angle(Vector from, Vector to) { return Vector3.Angle((Vector3)from, (Vector3)to); }

        public static float signedAngle(Vector from, Vector to, Vector axis) { return Vector3.SignedAngle((Vector3)from, (Vector3)to, (Vector3)axis); }

        public static Vector clampMagitude(Vector vector, float maxLength) { return (Vector)Vector3.ClampMagnitude((Vector3)vector, maxLength); }

        public static Vector max(Vector a, Vector b) { return (Vector)Vector3.Max((Vector3)a, (Vector3)b); }

        public static Vector min(Vector a, Vector b) { return (Vector)Vector3.Min((Vector3)a, (Vector3)b);  }

        public static Vector moveTowards(Vector current, Vector target, float maxDistanceTowards) { return (Vector)Vector3.MoveTowards((Vector3)current, (Vector3)target, maxDistanceTowards); }

        /// <summary>
        /// maxRadiansDelta is in radians, whereas angle and rotation work in degrees.
        /// </summary>
        public static Vector rotateTowards(Vector current, Vector target, float maxRadiansDelta, float maxMagnitudeDelta) { return (Vector)Vector3.RotateTowards((Vector3)current, (Vector3)target, maxRadiansDelta, maxMagnitudeDelta); }

        public static Vector normalize(Vector value) { return (Vector)Vector3.Normalize((Vector3)value); }

        public static Vector project(Vector vector, Vector onNormal) { return (Vector)Vector3.Project((Vector3)vector, (Vector3)onNormal); }

        public static Vector projectOnPlane(Vector vector, Vector planeNormal) { return (Vector)Vector3.ProjectOnPlane((Vector3)vector, (Vector3)planeNormal); }

        public static Vector reflect(Vector inDirection, Vector inNormal) { return (Vector)Vector3.Reflect((Vector3)inDirection, (Vector3)inNormal); }

        /// <summary>
        /// Returns Euler angles in degrees, each in the range 0 to 360, for a rotation facing the
        /// first vector with the second as up.
        /// </summary>
        public static Vector rotation(Vector desiredDirectionOfRotation, Vector desiredDirectionOfUp) { return (Vector)Quaternion.LookRotation((Vector3)desiredDirectionOfRotation, (Vector3)desiredDirectionOfUp).eulerAngles; }
    }
}
