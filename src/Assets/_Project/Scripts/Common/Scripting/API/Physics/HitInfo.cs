using UnityEngine;
using ZALVETIX.Common.Scripting.API.Objects;
using ZALVETIX.Common.Scripting.API.Utility;

namespace Assets._Project.Scripts.Common.Scripting.API.Physics
{
    /// <summary>
    /// What a ray from the pointer or from Physics.raycast hit. Click handlers and scripts get it.
    /// </summary>
    public class HitInfo
    {
        /// <summary>
        /// The GameObject hit, or null on a miss.
        /// </summary>
        public GameObject hitObject { get; }
        public bool didHitObject { get; }

        /// <summary>
        /// Where the ray hit, in world space (zero on a miss).
        /// </summary>
        public Vector point { get; }

        /// <summary>
        /// The hit object as a script object, or null on a miss.
        /// </summary>
        public FenvotecObject fenvotecObject => didHitObject ? hitObject.GetOrCreate<FenvotecObject>() : null;

        public Vector3 Origin { get; }
        public Vector3 Direction { get; }

        /// <summary>
        /// A hit whose transform is null (e.g. the default RaycastHit of a miss) hit nothing.
        /// </summary>
        public HitInfo(RaycastHit hit) : this(hit, true, Vector3.zero, Vector3.zero)
        {
        }

        public HitInfo(RaycastHit hit, bool didHit, Vector3 origin, Vector3 direction)
        {
            hitObject = hit.transform != null ? hit.transform.gameObject : null;
            didHitObject = didHit && hitObject != null;
            point = (Vector)hit.point;
            Origin = origin;
            Direction = direction;
        }
    }
}
