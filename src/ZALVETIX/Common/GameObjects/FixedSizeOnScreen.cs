/*
 * Keeps a handle readable at any distance by growing its reset scale with its distance from the
 * main camera.
 */
using ZALVETIX.Common.Input.Utility;
using UnityEngine;

namespace ZALVETIX.Common.GameObjects
{
    public class FixedSizeOnScreen : FixedScale
    {
        protected override void Update()
        {
            base.Update();

            // At 5 units from the camera, modifier is 0.05, so an unscaled handle ends at 1.05 per
            // axis.
            float modifier = (Camera.main.transform.position - this.transform.position).magnitude * ScaleConstants.HandleDistanceScaleModifier;
            transform.localScale += new Vector3(modifier, modifier, modifier);
            
        }
    }
}
