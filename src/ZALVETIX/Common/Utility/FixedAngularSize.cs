/*
 * Rescales an object with its distance from the main camera, relative to the distance and scale
 * recorded at Start.
 */
using UnityEngine;

namespace ZALVETIX.Common.Utility
{
    public class FixedAngularSize : MonoBehaviour
    {
        [Tooltip("Off sets the scale ratio so that text does not scale down too much. (Set to zero for linear scaling)")]
        public float SizeRatio;
        
        float startingDistance;
        Vector3 startingScale;

        private void Start()
        {
            startingDistance = Vector3.Distance(Camera.main.transform.position, transform.position);
            startingScale = transform.localScale;
            SetSizeRatio(SizeRatio);
        }

        public void SetSizeRatio(float ratio)
        {
            // A ratio of 0 becomes 1/startingDistance, which zeroes the offset in Update and makes
            // scale proportional to distance. A zero starting distance disables the component
            // instead.
            if (ratio == 0)
            {
                if (startingDistance > 0)
                {
                    SizeRatio = 1.0f / startingDistance;
                }
                else
                {
                    enabled = false;
                }
                return;
            }

            SizeRatio = ratio;
        }

        private void Update()
        {
            var distanceFromCamera = Vector3.Distance(Camera.main.transform.position, transform.position);
            var offSet = 1 - (startingDistance * SizeRatio);
            // The factor is 1 at the starting distance. For example, starting at 2 with ratio 0.25
            // gives an offset of 0.5, and at 4 units the scale is 1.5 times the start.
            transform.localScale = startingScale * (distanceFromCamera * SizeRatio + offSet);
        }
    }
}
