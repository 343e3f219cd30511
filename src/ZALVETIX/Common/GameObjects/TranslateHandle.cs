/*
 * Edit handle that moves a TransformBox by dragging. A drag starts only when no other manipulation
 * is active and the press hit this handle, one of its child colliders or something inside the box
 * container. The box is then parented to the main camera until the drag stops.
 */
using ZALVETIX.Common.Input.Utility;
using System.Linq;
using UnityEngine;

namespace ZALVETIX.Common.GameObjects
{
    public class TranslateHandle : EditHandle
    {
        protected TransformBox transformBox;
        protected override void Start()
        {
            base.Start();

            transformBox = mainBox.GetComponent<TransformBox>();
           
        }

        protected override void PerformManipulation(Transform mainBox, Vector3 handDelta)
        {
            // Turns the camera-space hand delta into a world direction and scales it before adding
            // it.
            mainBox.localPosition += Camera.main.transform.TransformDirection(handDelta) * AdjustmentConstants.TranslateHandleMultiplier;
        }

        protected override void OnDragStart(object sender, ManipulationDeltaEventArgs args)
        {
            if (transformBox.isManipulating)
                return;

            ManipulationDelta = args.ManipulationDelta;

            var pressedGO = Input.GetCurrentHitObject();
            if (pressedGO == null)
                return;

            bool hitsChildCollider = transform.GetComponentsInChildren<Collider>().Select(coll => coll.gameObject).Any(ob => ob == pressedGO);

            bool hitsContainedObject = pressedGO.transform.IsChildOf(transformBox.getContainer().transform);

            if (pressedGO == this.gameObject || hitsChildCollider || hitsContainedObject)
            {
                Debug.Log("[TranslateHandle] OnDragStart manipulation started: " + gameObject.name);
                transformBox.isManipulating = true;
                isManipulating = true;
                // Parenting keeps the current world pose, and the box then follows the camera
                // during the drag.
                mainBox.SetParent(Camera.main.transform);
            }
        }

        protected override void OnDragStop(object sender, ManipulationDeltaEventArgs args)
        {
            ManipulationDelta = args.ManipulationDelta;
            if (isManipulating)
            {
                // Moves the box back to the scene root while keeping its world pose.
                mainBox.SetParent(null);
            }

            EnableRendererAndCollider(true);
            // The shared lock is cleared even if this handle never started the drag.
            transformBox.isManipulating = false;
            isManipulating = false;
        }
    }
}
