/*
 * Routes platform input: on injection it registers as the input's listener, turns drag callbacks
 * into start, update and stop events, and dispatches clicks. A click is first tested against
 * screen-space UI, and a UI hit ends handling there. Otherwise an empty click goes to every
 * listener, while a click on an object goes down the listener list in registration order until one
 * returns true, falling back to the single script-manager listener. Down, hold and up follow the
 * same first-true chain.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using System;
using Assets._Project.Scripts.Common.Scripting.API.Physics;
using ZALVETIX.Common.Input.Utility;
using Zenject;

namespace ZALVETIX.Common.Input.Utility
{
    public class GestureManager : MonoBehaviour, IPlatformDependentInputListener
    {
        /// <summary>
        /// Zeroed on drag start, stop and cancel; updates set it to the input's cumulative delta.
        /// </summary>
        public Vector3 ManipulationDelta { get; private set; } = Vector3.zero;
        public bool IsManipulating { get; private set; }

        public event EventHandler<ManipulationDeltaEventArgs> DragStartedEvent;
        public event EventHandler<ManipulationDeltaEventArgs> DragUpdatedEvent;
        public event EventHandler<ManipulationDeltaEventArgs> DragStoppedEvent;

        /// <summary>
        /// Registration order is dispatch priority; duplicates are allowed and each copy is called.
        /// </summary>
        private List<IGameObjectClickListener> ObjectClickListeners { get; set; } = new List<IGameObjectClickListener>();
        private IGameObjectClickListener scriptManagerClickListener;

        GraphicRaycaster graphicRaycaster;

        public IPlatformDependentInput Input { get; private set; }

        [Inject]
        public void Init(IPlatformDependentInput input)
        {
            Input = input;
            Input.AddListener(this);
        }

        private void Start()
        {
            // Looked up once; when no raycaster exists, the UI check is skipped for every click.
            graphicRaycaster = FindObjectOfType<GraphicRaycaster>();
        }

        public void AddGameObjectClickListener(IGameObjectClickListener listener)
        {
            ObjectClickListeners.Add(listener);
        }

        /// <summary>
        /// Ends the drag as a stop does, so DragStoppedEvent subscribers let go of what they hold.
        /// </summary>
        public void OnDragCancelled(Vector3 eventDataCumulativeDelta)
        {
            IsManipulating = false;
            ManipulationDelta = Vector3.zero;
            DragStoppedEvent?.Invoke(this, new ManipulationDeltaEventArgs(eventDataCumulativeDelta));
        }

        public void OnDragStarted(Vector3 eventDataCumulativeDelta)
        {
            IsManipulating = true;
            ManipulationDelta = Vector3.zero;

            DragStartedEvent?.Invoke(this, new ManipulationDeltaEventArgs(eventDataCumulativeDelta));
        }

        public void OnDragStopped(Vector3 eventDataCumulativeDelta)
        {
            IsManipulating = false;
            ManipulationDelta = Vector3.zero;

            DragStoppedEvent?.Invoke(this, new ManipulationDeltaEventArgs(eventDataCumulativeDelta));
        }

        public void OnDragUpdated(Vector3 eventDataCumulativeDelta)
        {
            ManipulationDelta = eventDataCumulativeDelta;

            DragUpdatedEvent?.Invoke(this, new ManipulationDeltaEventArgs(eventDataCumulativeDelta));
        }

        public void OnInputClick(HitInfo hit)
        {
            if (graphicRaycaster != null)
            {
                // Create a list of raycast results
                List<RaycastResult> raycastResults = new List<RaycastResult>();

                // Create a pointer event
                PointerEventData pointerEventData = new PointerEventData(EventSystem.current);

                // Set the position of the event to the position of the hit point
                pointerEventData.position = Camera.main.WorldToScreenPoint(hit.Origin + Camera.main.nearClipPlane * Camera.main.transform.forward);

                // Raycast using the Graphics Raycaster and the hit position
                graphicRaycaster.Raycast(pointerEventData, raycastResults);

                // Prefers the first result carrying a Button; when none has one, FirstOrDefault
                // returns the default struct, which the comparison below detects before falling
                // back to the first result.
                if (raycastResults.Count != 0)
                {
                    Debug.Log(pointerEventData.position);

                    // for now just pick an arbitrarily selected UI element, the first button if possible
                    var resultElement = raycastResults.FirstOrDefault(a => a.gameObject.GetComponent<Button>() != null);
                    if (resultElement.Equals(default(RaycastResult)))
                    {
                        resultElement = raycastResults[0];
                    }

                    Debug.Log("UI Object name: " + resultElement.gameObject.name);
                    // A UI hit only logs and returns, so no object or empty-click listener sees
                    // this click.
                    return;
                }
            }

            // An empty click goes to every listener regardless of return values, then to the
            // script manager.
            if (!hit.didHitObject)
            {
                foreach (IGameObjectClickListener ohl in ObjectClickListeners)
                {
                    ohl.OnEmptyClick(hit);
                }
                scriptManagerClickListener?.OnEmptyClick(hit);

                return;
            }

            var result = false;
            for (var i = 0; i < ObjectClickListeners.Count; i++)
            {
                var ohl = ObjectClickListeners[i];
                // A throwing listener is logged and the next one is tried; result stays false, so
                // the script-manager fallback still runs if no later listener accepts.
                try
                {
                    result = ohl.OnGameObjectClicked(hit);
                    if (!result) continue;
                    break;
                }
                catch (Exception e)
                {
                    Debug.Log(e.Message + "\n" + e.StackTrace);
                }
            }
            
            if (result == false)
            {
                scriptManagerClickListener?.OnGameObjectClicked(hit);
            }
        }

        public void OnInputDown(HitInfo hit)
        {
            var result = false;
            // Unlike clicks, there is no catch here, so a throwing listener stops dispatch and the
            // exception leaves this method.
            foreach (IGameObjectClickListener ohl in ObjectClickListeners)
            {
                result = ohl.OnGameObjectClickDown(hit);
                if (!result) continue;
                break;
            }

            if (result == false)
            {
                scriptManagerClickListener?.OnGameObjectClickDown(hit);
            }
        }

        public void OnInputHold(HitInfo hit)
        {
            var result = false;
            foreach (IGameObjectClickListener ohl in ObjectClickListeners)
            {
                result = ohl.OnGameObjectClickHold(hit);
                if (!result) continue;
                break;
            }

            if (result == false)
            {
                scriptManagerClickListener?.OnGameObjectClickHold(hit);
            }
        }

        public void OnInputUp(HitInfo hit)
        {
            var result = false;
            foreach (IGameObjectClickListener ohl in ObjectClickListeners)
            {
                result = ohl.OnGameObjectClickUp(hit);
                if (!result) continue;
                break;
            }

            if (result == false)
            {
                scriptManagerClickListener?.OnGameObjectClickUp(hit);
            }
        }

        public GameObject GetCurrentHitObject()
        {
            return Input.GetCurrentHitObject();
        }

        public void AddScriptManagerClickListener(IGameObjectClickListener scriptManager)
        {
            // One slot: a new script manager replaces the previous one. It sits outside the list,
            // so it is only the fallback.
            scriptManagerClickListener = scriptManager;
        }

        public void RemoveGameObjectClickListener(IGameObjectClickListener listener)
        {
            // List.Remove drops only the first matching entry, so a listener added twice stays
            // registered once.
            ObjectClickListeners.Remove(listener);
        }

        public Vector3 GetLastLocalInteractionPosition()
        {
            return Vector3.zero;
        }
    }
}
