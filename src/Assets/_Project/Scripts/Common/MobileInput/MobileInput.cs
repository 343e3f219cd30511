/*
 * Turns screen touches into pointer and drag events for registered listeners. Each frame, Update
 * reads every active touch and chooses events by its phase. Touches that need a hit cast a ray
 * from the main camera through the touch point, wrap the result in a HitInfo, store the hit object
 * in currentHitObject, and pass the HitInfo to each listener through the On* methods. All touches
 * share one dragging flag and one currentHitObject. So with several fingers down, the last touch
 * handled in a frame decides both values.
 */
using System.Collections.Generic;
using Assets._Project.Scripts.Common.Scripting.API.Physics;
using ZALVETIX.Common;
using ZALVETIX.Common.Input;
using ZALVETIX.Common.Input.Utility;
using UnityEngine;

namespace Assets._Project.Scripts.Common.MobileInput
{
    public class MobileInput : MonoBehaviour, IPlatformDependentInput
    {
        /// <summary>
        /// Created in Awake, so AddListener must not run before Awake. Listeners are notified in
        /// the order they were added.
        /// </summary>
        private List<IPlatformDependentInputListener> listeners;
        /// <summary>
        /// Tracks whether a drag has started. A drag starts on the first Moved phase and ends on
        /// Ended or Canceled.
        /// </summary>
        private bool dragging;
        /// <summary>
        /// Holds the object hit by the latest ray, or null when that ray hit nothing. Began, Moved,
        /// Stationary and Ended all overwrite it.
        /// </summary>
        public GameObject currentHitObject { get; private set; }

        private void Awake()
        {
            listeners = new List<IPlatformDependentInputListener>();
        }

        private void Start()
        {

        }

        // Update is called once per frame
        private void Update()
        {
            // With no touches the method returns at once, so currentHitObject keeps the value from
            // the last touch.
            if (UnityEngine.Input.touchCount == 0)
            {
                return;
            }
            for (int i = 0; i < UnityEngine.Input.touchCount; i++)
            {
                Touch touch = UnityEngine.Input.GetTouch(i);

                switch (touch.phase)
                {
                    // A cancelled touch cancels a drag in progress; it raises no click or up and
                    // leaves currentHitObject as it is.
                    case TouchPhase.Canceled:
                        if (dragging)
                        {
                            dragging = false;
                            OnDragCancelled(Vector3.zero);
                        }
                        continue;
                    case TouchPhase.Began:
                        RaycastInfo raycastInfo = Raycast(touch);
                        // The second argument is true only when the ray struck a collider. A miss
                        // leaves Hit as a default RaycastHit with a null transform.
                        var hitInfo = new HitInfo(raycastInfo.Hit, raycastInfo.Hit.transform?.gameObject != null,
                            raycastInfo.Origin, raycastInfo.Direction);
                        currentHitObject = raycastInfo.Hit.transform?.gameObject == null
                            ? null
                            : raycastInfo.Hit.transform?.gameObject;
                        OnInputDown(hitInfo);
                        break;
                    case TouchPhase.Moved:
                        // The first Moved frame only starts the drag, with a zero vector. Its own
                        // deltaPosition is not sent. Later Moved frames send touch.deltaPosition,
                        // which is widened to a Vector3 with z = 0.
                        if (!dragging)
                        {
                            dragging = true;
                            OnDragStarted(Vector3.zero);
                        }
                        else
                        {
                            OnDragUpdated(touch.deltaPosition);
                        }
                        raycastInfo = Raycast(touch);
                        hitInfo = new HitInfo(raycastInfo.Hit, raycastInfo.Hit.transform?.gameObject != null,
                            raycastInfo.Origin, raycastInfo.Direction);
                        currentHitObject = raycastInfo.Hit.transform?.gameObject == null
                            ? null
                            : raycastInfo.Hit.transform?.gameObject;
                        // A moving touch also counts as a hold. Listeners get OnInputHold every
                        // Moved frame, as well as the drag event above.
                        OnInputHold(hitInfo);
                        break;
                    case TouchPhase.Stationary:
                        raycastInfo = Raycast(touch);
                        hitInfo = new HitInfo(raycastInfo.Hit, raycastInfo.Hit.transform?.gameObject != null,
                            raycastInfo.Origin, raycastInfo.Direction);
                        currentHitObject = raycastInfo.Hit.transform?.gameObject == null
                            ? null
                            : raycastInfo.Hit.transform?.gameObject;
                        OnInputHold(hitInfo);
                        break;
                    case TouchPhase.Ended:
                        // The drag is stopped before the click and up events. Listeners therefore
                        // see OnDragStopped, then OnInputClick, then OnInputUp.
                        if (dragging)
                        {
                            dragging = false;
                            OnDragStopped(Vector3.zero);
                        }

                        raycastInfo = Raycast(touch);
                        hitInfo = new HitInfo(raycastInfo.Hit, raycastInfo.Hit.transform?.gameObject != null,
                            raycastInfo.Origin, raycastInfo.Direction);
                        currentHitObject = raycastInfo.Hit.transform?.gameObject;

                        // A click is raised on every Ended touch, including one that ended a drag.
                        // Listeners that must ignore clicks after a drag have to track the drag
                        // themselves.
                        OnInputClick(hitInfo);
                        OnInputUp(hitInfo);
                        break;
                }
            }
        }

        /// <summary>
        /// Casts the ray from Camera.main through the touch position. If nothing is hit, Hit stays
        /// default and its transform is null.
        /// </summary>
        private RaycastInfo Raycast(Touch touch)
        {
            Ray ray = Camera.main.ScreenPointToRay(touch.position);
            Physics.Raycast(ray, out var raycastHit);
            return new RaycastInfo()
            {
                Origin = ray.origin,
                Direction = ray.direction,
                Distance = 100,
                Hit = raycastHit
            };
        }

        /// <summary>
        /// Screen-position variant. It limits the cast to 100 units and returns only the
        /// RaycastHit, which is default when nothing is within range.
        /// </summary>
        private static RaycastHit Raycast(Vector3 inputPosition)
        {
            Ray ray = Camera.main.ScreenPointToRay(inputPosition);
            Physics.Raycast(ray, out var hitInfo, 100);
            return hitInfo;
        }

        /// <summary>
        /// A listener to listen to the events triggered by the PlatformDependentInput.
        /// </summary>
        public void AddListener(IPlatformDependentInputListener listener)
        {
            // There is no check for duplicates. A listener added twice receives every event twice.
            listeners.Add(listener);
        }

        public GameObject GetCurrentHitObject()
        {
            return currentHitObject;
        }

        public void OnInputDown(HitInfo hit)
        {
            // This loop is used by all the dispatch methods below. Changing the listener list from
            // inside a callback makes List enumeration throw InvalidOperationException.
            foreach (var listener in listeners)
            {
                listener.OnInputDown(hit);
            }
        }

        public void OnInputHold(HitInfo hit)
        {
            foreach (var listener in listeners)
            {
                listener.OnInputHold(hit);
            }
        }

        public void OnInputUp(HitInfo hit)
        {
            foreach (var listener in listeners)
            {
                listener.OnInputUp(hit);
            }
        }

        public void OnInputClick(HitInfo hit)
        {
            foreach (var listener in listeners)
            {
                listener.OnInputClick(hit);
            }
        }

        /// <summary>
        /// Update always passes Vector3.zero here, so listeners get no position or delta when a
        /// drag starts.
        /// </summary>
        public void OnDragStarted(Vector3 eventDataCumulativeDelta)
        {
            foreach (var listener in listeners)
            {
                listener.OnDragStarted(eventDataCumulativeDelta);
            }
        }

        /// <summary>
        /// Receives the per-frame touch delta in screen pixels, not a running total.
        /// </summary>
        public void OnDragUpdated(Vector3 eventDataCumulativeDelta)
        {
            foreach (var listener in listeners)
            {
                listener.OnDragUpdated(eventDataCumulativeDelta);
            }
        }

        public void OnDragStopped(Vector3 eventDataCumulativeDelta)
        {
            foreach (var listener in listeners)
            {
                listener.OnDragStopped(eventDataCumulativeDelta);
            }
        }

        /// <summary>
        /// Called only when a touch is Canceled during a drag. No click or up event follows it.
        /// </summary>
        public void OnDragCancelled(Vector3 eventDataCumulativeDelta)
        {
            foreach (var listener in listeners)
            {
                listener.OnDragCancelled(eventDataCumulativeDelta);
            }
        }
    }
}
