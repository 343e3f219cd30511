/*
 * Carries the drag delta that GestureManager sends to subscribers of drag start, update and stop.
 */
using System;
using UnityEngine;

namespace ZALVETIX.Common.Input.Utility
{
    public class ManipulationDeltaEventArgs : EventArgs
    {
        public Vector3 ManipulationDelta { get; set; }

        public ManipulationDeltaEventArgs(Vector3 manipulationDelta)
        {
            ManipulationDelta = manipulationDelta;
        }
    }
}
