/*
 * A scale handle that grows or shrinks mainBox about the origin transform in proportion to the
 * drag along the handle's direction from that origin.
 */
using UnityEngine;
using ZALVETIX.Common.Input.Utility;

namespace ZALVETIX.Common.GameObjects
{
    public class ScaleHandle : EditHandle
    {
        public Transform origin;

        /// <summary>
        /// Forwards to EditHandle.Start so the material, collider and renderer are still looked up.
        /// </summary>
        private void Start()
        {
            base.Start();
        }
        protected override void PerformManipulation(Transform mainBox, Vector3 handDelta)
        {
            Vector3 pre = origin.transform.localScale;

            // The handle's offset from origin in camera space, so it can be compared with a
            // screen-relative drag delta.
            Vector3 handleDirection = Camera.main.transform.InverseTransformDirection(transform.position - origin.position);

            // Offset (0.5,0,0) against delta (200,0,0) gives a dot of 100, scaled here to 0.01.
            float distDelta = Vector3.Dot(handleDirection, handDelta) * AdjustmentConstants.ScaleHandleMultiplier;

            var oldOriginParent = origin.parent;
            origin.SetParent(null);
            var oldMainBoxParent = mainBox.parent;
            mainBox.SetParent(origin);
            // Scaling origin with mainBox as a child scales mainBox about origin's position; with
            // origin at scale 1 and distDelta 0.01, each axis grows by about 0.0058.
            origin.localScale = origin.localScale + origin.localScale * (distDelta / (origin.localScale).magnitude);
            mainBox.SetParent(oldMainBoxParent);
            origin.SetParent(oldOriginParent);
            // mainBox is detached first and keeps its new world scale, so resetting origin
            // afterwards undoes only origin's own change.
            origin.localScale = pre;
        }
    }
}
