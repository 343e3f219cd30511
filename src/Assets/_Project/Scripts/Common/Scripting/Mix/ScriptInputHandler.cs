/*
 * Routes pointer input on scene objects to the running script. Each handler returns early unless
 * input has been enabled. Most handlers then call a global JavaScript function by name (onClick,
 * onClickDown, onClickHold or onClickUp) if the script defines one, then a callback registered for
 * the hit object, and finally broadcast an underscore-prefixed event through the ScriptManager's
 * ScriptEventHandler. Per-object callbacks are kept in four dictionaries keyed by FenvotecObject
 * and are found by comparing each key's gameObject with the hit's. Script calls run inside
 * Debugging.ExecuteAndCatch with the ScriptErrorHandler singleton.
 */
using System.Collections.Generic;
using System.Linq;
using ZALVETIX.Common.Scripting.API.Objects;
using Assets._Project.Scripts.Common.Scripting.API.Physics;
using Assets._Project.Scripts.Common.Scripting.ErrorHandling;
using ZALVETIX.Common.GameObjects;
using Jint.Native;
using JetBrains.Annotations;
using ZALVETIX.Common;
using ZALVETIX.Common.Input;
using ZALVETIX.Common.Scripting;
using ZALVETIX.Common.Scripting.API.Assets;
using UnityEngine;

namespace Assets._Project.Scripts.Common.Scripting.Mix
{
    public class ScriptInputHandler : IGameObjectClickListener
    {
        /// <summary>
        /// False by default, so every handler ignores input until EnableInput(true) is called.
        /// </summary>
        private bool isInputEnabled;
        /// <summary>
        /// Keyed by GameObject name and mapping to a global function name; OnGameObjectClicked
        /// reads it together with the argument array stored under the same name in the next
        /// dictionary.
        /// </summary>
        private Dictionary<string, string> OnGameObjectClickEvents { get; set; } = new Dictionary<string, string>();
        private Dictionary<string, object[]> OnGameObjectClickArgs { get; set; } = new Dictionary<string, object[]>();

        /// <summary>
        /// One callback per object for each of click, down, hold and release; registering again for
        /// the same object replaces the earlier callback.
        /// </summary>
        private Dictionary<FenvotecObject, JsValue> OnGameObjectClickJsEvents { get; set; } =
            new Dictionary<FenvotecObject, JsValue>();

        private Dictionary<FenvotecObject, JsValue> OnGameObjectDownJsEvents { get; set; } =
            new Dictionary<FenvotecObject, JsValue>();

        private Dictionary<FenvotecObject, JsValue> OnGameObjectHoldJsEvents { get; set; } =
            new Dictionary<FenvotecObject, JsValue>();

        private Dictionary<FenvotecObject, JsValue> OnGameObjectReleaseJsEvents { get; set; } =
            new Dictionary<FenvotecObject, JsValue>();

        /// <summary>
        /// Collects function names passed to AddOnClick(string); cleared when input is disabled.
        /// </summary>
        private List<string> ClickCallbacks { get; set; } = new List<string>();

        /// <summary>
        /// Clears only the four per-object dictionaries; the name-keyed click maps are left as they
        /// are.
        /// </summary>
        internal void RemoveAllListeners(FenvotecObject fenvotecObject)
        {
            OnGameObjectDownJsEvents.Remove(fenvotecObject);
            OnGameObjectHoldJsEvents.Remove(fenvotecObject);
            OnGameObjectClickJsEvents.Remove(fenvotecObject);
            OnGameObjectReleaseJsEvents.Remove(fenvotecObject);
        }

        /// <summary>
        /// Disabling clears the name-keyed click maps and the string callbacks but keeps the
        /// per-object callbacks, so those fire again once input is re-enabled.
        /// </summary>
        public void EnableInput(bool shouldEnableInput)
        {
            isInputEnabled = shouldEnableInput;
            if (!isInputEnabled)
            {
                OnGameObjectClickEvents?.Clear();
                OnGameObjectClickArgs?.Clear();
                ClickCallbacks?.Clear();
            }
        }

        public void AddOnClick(string callback)
        {
            ClickCallbacks.Add(callback);
        }

        /// <summary>
        /// Add-or-replace: a second registration for the same object overwrites the first instead
        /// of throwing on a duplicate key. The other AddOn methods follow the same rule.
        /// </summary>
        public void AddOnClick(FenvotecObject obj, JsValue callback)
        {
            if (!OnGameObjectClickJsEvents.ContainsKey(obj))
            {
                OnGameObjectClickJsEvents.Add(obj, callback);
            }
            else
            {
                OnGameObjectClickJsEvents[obj] = callback;
            }
        }
        
        public void AddOnDown(FenvotecObject obj, JsValue callback)
        {
            if (!OnGameObjectDownJsEvents.ContainsKey(obj))
            {
                OnGameObjectDownJsEvents.Add(obj, callback);
            }
            else
            {
                OnGameObjectDownJsEvents[obj] = callback;
            }
        }

        public void AddOnHold(FenvotecObject obj, JsValue callback)
        {
            if (!OnGameObjectHoldJsEvents.ContainsKey(obj))
            {
                OnGameObjectHoldJsEvents.Add(obj, callback);
            }
            else
            {
                OnGameObjectHoldJsEvents[obj] = callback;
            }
        }

        public void AddOnRelease(FenvotecObject obj, JsValue callback)
        {
            if (!OnGameObjectReleaseJsEvents.ContainsKey(obj))
            {
                OnGameObjectReleaseJsEvents.Add(obj, callback);
            }
            else
            {
                OnGameObjectReleaseJsEvents[obj] = callback;
            }
        }

        /// <summary>
        /// Returns true only when a name-keyed function ran; firing a per-object callback still
        /// returns false.
        /// </summary>
        public bool OnGameObjectClicked(HitInfo hit)
        {

            if (!isInputEnabled)
            {
                Debug.Log("ScriptInputHandler: OnGameObjectClicked:  Input is disabled.");
                return false;
            }

            // Runs first for every object click, so the global onClick and the _onClick broadcast
            // happen even when a name-keyed handler then takes over.
            OnClick(hit);

            // Matching is by GameObject name, so different objects that share a name share one
            // handler.
            if (OnGameObjectClickEvents.ContainsKey(hit.hitObject.gameObject.name))
            {
                string functionName = OnGameObjectClickEvents[hit.hitObject.gameObject.name];
                Debugging.ExecuteAndCatch(ScriptErrorHandler.Instance, () =>
                {
                    // The arguments are looked up under the same name, so an entry must exist in
                    // OnGameObjectClickArgs whenever one exists in OnGameObjectClickEvents.
                    Singleton<ScriptManager>.Instance.Engine.Invoke(functionName,
                        OnGameObjectClickArgs[hit.hitObject.gameObject.name]);
                });
                return true;
            }

            // FirstOrDefault on a dictionary returns a default pair whose Value is null when
            // nothing matches, which the null check below relies on.
            JsValue clickedObjectEvent = OnGameObjectClickJsEvents
                .FirstOrDefault(keyValuePair => keyValuePair.Key.gameObject == hit.hitObject?.gameObject).Value;
            if (clickedObjectEvent != null)
            {
                Debug.Log("ScriptInputHandler: OnGameObjectClicked:  Firing object clicked event.");
                Debugging.ExecuteAndCatch(ScriptErrorHandler.Instance, () =>
                    {
                        Singleton<ScriptManager>.Instance.Engine.Invoke(clickedObjectEvent, hit);
                    }
                );
            }

            return false;
        }

        /// <summary>
        /// Returns true whenever a script engine exists, whether or not any handler actually ran.
        /// </summary>
        public bool OnGameObjectClickDown(HitInfo hit)
        {

            if (!isInputEnabled)
            {
                return false;
            }

            // With no engine loaded nothing is invoked and the input is reported as unhandled.
            if (Singleton<ScriptManager>.Instance.Engine != null)
            {
                // All three steps share one ExecuteAndCatch block, so an exception in the global
                // function skips the per-object callback and the broadcast.
                Debugging.ExecuteAndCatch(ScriptErrorHandler.Instance, () =>
                {
                    var onClickDown = Singleton<ScriptManager>.Instance.Engine.GetValue("onClickDown");
                    // The global function is optional; checking for null and undefined lets
                    // scripts leave it out.
                    if (onClickDown != JsValue.Null && onClickDown != JsValue.Undefined && onClickDown != null)
                    {
                        Singleton<ScriptManager>.Instance.Engine.Invoke("onClickDown", hit);
                    }

                    JsValue clickedObjectEvent = OnGameObjectDownJsEvents
                        .FirstOrDefault(keyValuePair => keyValuePair.Key.gameObject == hit.hitObject?.gameObject).Value;
                    if (clickedObjectEvent != null)
                    {
                        Singleton<ScriptManager>.Instance.Engine.Invoke(clickedObjectEvent, hit);
                    }

                    // The broadcast wraps the hit with JsValue.FromObject, whereas the Invoke
                    // calls above pass it directly.
                    Singleton<ScriptManager>.Instance.ScriptEventHandler.Broadcast("_onClickDown",
                        JsValue.FromObject(Singleton<ScriptManager>.Instance.Engine, hit));
                });

                return true;
            }

            return false;
        }


        /// <summary>
        /// Same sequence as OnGameObjectClickDown, using onClickHold, the hold callbacks and the
        /// _onClickHold broadcast.
        /// </summary>
        public bool OnGameObjectClickHold(HitInfo hit)
        {

            if (!isInputEnabled)
            {
                return false;
            }

            if (Singleton<ScriptManager>.Instance.Engine != null)
            {

                Debugging.ExecuteAndCatch(ScriptErrorHandler.Instance, () =>
                {
                    var onClickHold = Singleton<ScriptManager>.Instance.Engine.GetValue("onClickHold");
                    if (onClickHold != JsValue.Null && onClickHold != JsValue.Undefined && onClickHold != null)
                    {
                        Singleton<ScriptManager>.Instance.Engine.Invoke("onClickHold", hit);
                    }

                    JsValue clickedObjectEvent = OnGameObjectHoldJsEvents
                        .FirstOrDefault(keyValuePair => keyValuePair.Key.gameObject == hit.hitObject?.gameObject).Value;
                    if (clickedObjectEvent != null)
                    {
                        Singleton<ScriptManager>.Instance.Engine.Invoke(clickedObjectEvent, hit);
                    }

                    Singleton<ScriptManager>.Instance.ScriptEventHandler.Broadcast("_onClickHold",
                        JsValue.FromObject(Singleton<ScriptManager>.Instance.Engine, hit));
                });

                return true;
            }

            return false;

        }

        /// <summary>
        /// Same sequence as OnGameObjectClickDown, using onClickUp, the release callbacks and the
        /// _onClickUp broadcast.
        /// </summary>
        public bool OnGameObjectClickUp(HitInfo hit)
        {

            if (!isInputEnabled)
            {
                return false;
            }

            if (Singleton<ScriptManager>.Instance.Engine != null)
            {
                Debugging.ExecuteAndCatch(ScriptErrorHandler.Instance, () =>
                {
                    var onClickUp = Singleton<ScriptManager>.Instance.Engine.GetValue("onClickUp");
                    if (onClickUp != JsValue.Null && onClickUp != JsValue.Undefined && onClickUp != null)
                    {
                        Singleton<ScriptManager>.Instance.Engine.Invoke("onClickUp", hit);
                    }

                    JsValue clickedObjectEvent = OnGameObjectReleaseJsEvents
                        .FirstOrDefault(keyValuePair => keyValuePair.Key.gameObject == hit.hitObject?.gameObject).Value;
                    if (clickedObjectEvent != null)
                    {
                        Singleton<ScriptManager>.Instance.Engine.Invoke(clickedObjectEvent, hit);
                    }

                    Singleton<ScriptManager>.Instance.ScriptEventHandler.Broadcast("_onClickUp",
                        JsValue.FromObject(Singleton<ScriptManager>.Instance.Engine, hit));
                });

                return true;
            }

            return false;
        }

        /// <summary>
        /// Handles clicks that hit no object, so only the global onClick and the _onClick broadcast
        /// run; per-object and name-keyed handlers are not consulted.
        /// </summary>
        public void OnEmptyClick(HitInfo hit)
        {

            if (!isInputEnabled)
            {
                return;
            }

            OnClick(hit);
        }

        /// <summary>
        /// Unlike the down, hold and up handlers, the global call and the broadcast run in separate
        /// ExecuteAndCatch blocks, so a failing onClick still lets _onClick be broadcast.
        /// </summary>
        public bool OnClick([CanBeNull] HitInfo hit)
        {

            if (!isInputEnabled)
            {
                return false;
            }

            if (Singleton<ScriptManager>.Instance.Engine != null)
            {
                // This lookup runs outside ExecuteAndCatch.
                var onClick = Singleton<ScriptManager>.Instance.Engine.GetValue("onClick");
                if (onClick != JsValue.Null && onClick != JsValue.Undefined && onClick != null)
                {
                    Debugging.ExecuteAndCatch(ScriptErrorHandler.Instance, () =>
                    {
                        Singleton<ScriptManager>.Instance.Engine.Invoke("onClick", hit);
                    });
                }

                Debugging.ExecuteAndCatch(ScriptErrorHandler.Instance, () =>
                {
                    Singleton<ScriptManager>.Instance.ScriptEventHandler.Broadcast("_onClick",
                        JsValue.FromObject(Singleton<ScriptManager>.Instance.Engine, hit));
                });

                return true;
            }

            return false;
        }
    }
}
