/*
 * A rotate handle that turns mainBox in proportion to the drag, with vertical movement driving the
 * X and Z axes and horizontal movement driving Y.
 */
using UnityEngine;
using ZALVETIX.Common.Input.Utility;

namespace ZALVETIX.Common.GameObjects
{
    public class RotateHandle : EditHandle
    {
        public Vector3 axis;

        protected override void PerformManipulation(Transform mainBox, Vector3 handDelta)
        {

            // axis masks the affected angles: axis (1,0,0) with delta (0.2, 0.5, 0) yields (-0.5,
            // 0, 0) degrees at the unit multiplier.
            Vector3 rotation = Vector3.Scale(axis, new Vector3(-handDelta.y, -handDelta.x, -handDelta.y)) * AdjustmentConstants.RotateHandleMultiplier;
            mainBox.Rotate(rotation);
        }
    }
}
