using System.Collections.Generic;
using Assets._Project.Scripts.Common.Scripting.API.Physics;
using ZALVETIX.Common.Input;
using UnityEngine;

namespace ZALVETIX.Desktop.Input
{
    // The desktop's pointer is the left mouse button. Each frame a ray from the main camera through
    // the mouse position finds the object under the mouse; press, hold, release and click are sent
    // to the listeners with that hit, and moving the mouse while the button is held drags.
    public class DesktopInput : MonoBehaviour, IPlatformDependentInput
    {
        // Pixels the mouse must move away from where the button went down before a drag starts.
        private const float DragThreshold = 3f;

        // Created with the component, so listeners can be added before Awake.
        private readonly List<IPlatformDependentInputListener> listeners = new List<IPlatformDependentInputListener>();
        private bool pressed;
        private bool dragging;
        private Vector3 pressPosition;
        private Vector3 lastMousePosition;
        private GameObject pressedObject;

        // The object under the mouse; during a drag, the object the drag started on.
        public GameObject currentHitObject { get; private set; }

        private void Update()
        {
            if (Camera.main == null)
            {
                return;
            }

            Vector3 mousePosition = UnityEngine.Input.mousePosition;
            HitInfo hit = RaycastFromMouse(mousePosition, out GameObject hitObject);
            bool buttonHeld = UnityEngine.Input.GetMouseButton(0);

            if (buttonHeld && !pressed)
            {
                pressed = true;
                pressPosition = mousePosition;
                pressedObject = hitObject;
                currentHitObject = hitObject;
                OnInputDown(hit);
            }
            else if (buttonHeld)
            {
                if (!dragging && (mousePosition - pressPosition).magnitude > DragThreshold)
                {
                    // Drag handles look up the current hit object when the drag starts.
                    dragging = true;
                    currentHitObject = pressedObject;
                    OnDragStarted(Vector3.zero);
                }
                else if (dragging && (mousePosition - lastMousePosition).sqrMagnitude > 0)
                {
                    // The mouse movement since the last frame, in pixels (z is 0).
                    OnDragUpdated(mousePosition - lastMousePosition);
                }

                if (!dragging)
                {
                    currentHitObject = hitObject;
                }

                OnInputHold(hit);
            }
            else if (pressed)
            {
                // A release after a drag ends the drag; a release without one is a click. Up comes last.
                pressed = false;
                currentHitObject = hitObject;
                if (dragging)
                {
                    dragging = false;
                    OnDragStopped(Vector3.zero);
                }
                else
                {
                    OnInputClick(hit);
                }

                OnInputUp(hit);
            }
            else
            {
                currentHitObject = hitObject;
            }

            lastMousePosition = mousePosition;
        }

        private static HitInfo RaycastFromMouse(Vector3 mousePosition, out GameObject hitObject)
        {
            Ray ray = Camera.main.ScreenPointToRay(mousePosition);
            bool didHit = UnityEngine.Physics.Raycast(ray, out RaycastHit raycastHit);
            hitObject = didHit ? raycastHit.transform.gameObject : null;
            return new HitInfo(raycastHit, didHit, ray.origin, ray.direction);
        }

        public void AddListener(IPlatformDependentInputListener listener)
        {
            listeners.Add(listener);
        }

        public GameObject GetCurrentHitObject()
        {
            return currentHitObject;
        }

        // Listeners are called in the order they were added.
        public void OnInputDown(HitInfo hit) => listeners.ForEach(listener => listener.OnInputDown(hit));
        public void OnInputHold(HitInfo hit) => listeners.ForEach(listener => listener.OnInputHold(hit));
        public void OnInputUp(HitInfo hit) => listeners.ForEach(listener => listener.OnInputUp(hit));
        public void OnInputClick(HitInfo hit) => listeners.ForEach(listener => listener.OnInputClick(hit));
        public void OnDragStarted(Vector3 eventDataCumulativeDelta) => listeners.ForEach(listener => listener.OnDragStarted(eventDataCumulativeDelta));
        public void OnDragUpdated(Vector3 eventDataCumulativeDelta) => listeners.ForEach(listener => listener.OnDragUpdated(eventDataCumulativeDelta));
        public void OnDragStopped(Vector3 eventDataCumulativeDelta) => listeners.ForEach(listener => listener.OnDragStopped(eventDataCumulativeDelta));
        public void OnDragCancelled(Vector3 eventDataCumulativeDelta) => listeners.ForEach(listener => listener.OnDragCancelled(eventDataCumulativeDelta));
    }
}
