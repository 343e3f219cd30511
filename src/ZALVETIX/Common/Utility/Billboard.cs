/*
 * Turns an object each frame to face a target transform, the main camera by default, either freely
 * or only around the vertical axis.
 */
using UnityEngine;

namespace ZALVETIX.Common.Utility
{
    public class Billboard : MonoBehaviour
    {
        [Tooltip("Specifies the axis about which the object will rotate.")]
        public PivotAxis PivotAxis;
        [Tooltip("Specifies the target we will orient to. If no Target is specified the main camera will be used.")]
        public Transform TargetTransform;

        private void OnEnable()
        {
            if (TargetTransform == null)
            {
                TargetTransform = Camera.main.transform;
            }

            // Runs at once so the object faces the target before its first Update.
            Update();
        }

        private void Update()
        {
            if (TargetTransform == null)
            {
                return;
            }

            Vector3 targetForward = TargetTransform.position - transform.position;

            switch (PivotAxis)
            {
                case PivotAxis.Free:
                    break;
                case PivotAxis.Y:
                    // Dropping the height difference limits turning to yaw. Values other than Free
                    // and Y leave the direction unchanged.
                    targetForward.y = 0.0f;
                    break;
            }

            // Skips near-zero directions, such as a target under about 0.03 units away or, with Y,
            // straight overhead, because they give LookRotation no direction.
            if (targetForward.sqrMagnitude < 0.001f)
            {
                return;
            }

            // Forward points away from the target, so the object's local -Z side faces it.
            transform.rotation = Quaternion.LookRotation(-targetForward);
        }
    }
}
