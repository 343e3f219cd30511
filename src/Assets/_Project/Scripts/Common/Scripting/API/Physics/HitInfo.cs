using UnityEngine;

namespace Assets._Project.Scripts.Common.Scripting.API.Physics
{
    /// <summary>
    /// What a ray from the pointer or from Physics.raycast hit. Click handlers and scripts get it.
    /// </summary>
    public class HitInfo
    {
        // The GameObject hit, or null on a miss.
        public GameObject hitObject { get; }
        public bool didHitObject { get; }

        public Vector3 Origin { get; }

        // A hit without a transform (e.g. the default RaycastHit of a miss) hit nothing.
        public HitInfo(RaycastHit hit) : this(hit, true, Vector3.zero, Vector3.zero)
        {
        }

        public HitInfo(RaycastHit hit, bool didHit, Vector3 origin, Vector3 direction)
        {
            hitObject = hit.transform != null ? hit.transform.gameObject : null;
            didHitObject = didHit && hitObject != null;
            Origin = origin;
        }
    }
}
