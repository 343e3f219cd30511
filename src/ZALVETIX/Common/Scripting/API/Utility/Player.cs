/*
 * Reports the main camera to scripts as the player's view: its position, its Euler rotation and
 * six direction vectors, where back, down and left are the negated forward, up and right.
 */
using ZALVETIX.Common.GameObjects;
using ZALVETIX.Common.Scripting.API.Objects;
using UnityEngine;
using Vector = ZALVETIX.Common.Scripting.API.Objects.Vector;

namespace ZALVETIX.Common.Scripting.API.Utility
{
    public static class Player
    {
        /// <summary>
        /// Adds a FenvotecObject to the main camera on first access.
        /// </summary>
        public static FenvotecObject camera => Fenvotec.GetOrCreate<FenvotecObject>(Camera.main.gameObject);

        /// <summary>
        /// Position and rotation are local values, so they are relative to the camera's parent
        /// rather than world space whenever the camera has a parent.
        /// </summary>
        public static Vector position => Camera.main.transform.localPosition;
        public static Vector rotation => Camera.main.transform.localEulerAngles;

        public static Vector forward => (Vector)Camera.main.transform.forward;
        public static Vector back => (Vector)(-Camera.main.transform.forward);

        public static Vector up => (Vector) Camera.main.transform.up;
        public static Vector down => (Vector) (-Camera.main.transform.up);

        public static Vector right => (Vector) Camera.main.transform.right;
        public static Vector left => (Vector) (-Camera.main.transform.right);
    }  
}
