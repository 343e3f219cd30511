/*
 * A plain holder for a ray's origin, direction and length plus a RaycastHit.
 */
using UnityEngine;

namespace ZALVETIX.Common.Input.Utility
{
    public class RaycastInfo
    {
        public Vector3 Origin { get; set; }
        public Vector3 Direction { get; set; }
        public float Distance { get; set; }
        public RaycastHit Hit { get; set; }
    }
}
