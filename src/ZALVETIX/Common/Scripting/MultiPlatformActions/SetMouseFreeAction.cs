using System;
using System.Collections.Generic;
using UnityEngine;
using ZALVETIX.Common.Input.Utility;
using ZALVETIX.Desktop.Input;

namespace ZALVETIX.Common.Scripting.MultiPlatformActions
{
    /// <summary>
    /// Frees or captures the mouse. Captured, the mouse is the DesktopCursor in the middle of the
    /// view, which follows hits, and FirstPersonControls steer the camera. Free, the cursor is
    /// hidden, the camera controls are off and any drag in progress ends. Platforms without these
    /// components are left as they are.
    /// </summary>
    public class SetMouseFreeAction
    {
        // parameters: "free" (bool) and "gestures" (the GestureManager).
        public Action GetAction(Dictionary<string, object> parameters)
        {
            var free = parameters.TryGetValue("free", out var f) && f is bool b && b;
            parameters.TryGetValue("gestures", out var g);
            var gestures = g as GestureManager;

            return () =>
            {
                if (free && gestures != null && gestures.IsManipulating)
                {
                    gestures.OnDragCancelled(gestures.ManipulationDelta);
                }

                foreach (var cursor in UnityEngine.Object.FindObjectsOfType<DesktopCursor>())
                {
                    cursor.enabled = !free;
                    foreach (var renderer in cursor.GetComponentsInChildren<Renderer>(true))
                    {
                        renderer.enabled = !free;
                    }
                }

                foreach (var controls in UnityEngine.Object.FindObjectsOfType<FirstPersonControls>())
                {
                    controls.enabled = !free;
                }
            };
        }
    }
}
