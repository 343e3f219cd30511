using System;
using System.Collections.Generic;
using System.Linq;
using Jint.Native;
using ZALVETIX.Common.GameObjects;
using ZALVETIX.Common.Scripting;
using UnityEngine;
using Plane = ZALVETIX.Common.PlaneDetection.Plane;

namespace Assets._Project.Scripts.Common.PlaneDetection
{
    // The planes in the scene (Plane components). The desktop detects none itself; planes that
    // appear are handed to the onNewPlanes callbacks.
    public class PlatformDependentPlaneDetector : MonoBehaviour, IPlatformDependentPlaneDetector
    {
        // Every plane seen so far, also the hidden ones, which FindObjectsOfType no longer finds.
        private readonly List<Plane> planes = new List<Plane>();
        private readonly HashSet<Plane> handedOut = new HashSet<Plane>();
        private readonly List<Func<JsValue, JsValue[], JsValue>> newPlaneCallbacks = new List<Func<JsValue, JsValue[], JsValue>>();

        public void showPlanes()
        {
            SetPlanesActive(true);
        }

        public void hidePlanes()
        {
            SetPlanesActive(false);
        }

        public Plane[] getPlanes()
        {
            planes.RemoveAll(plane => plane == null);
            planes.AddRange(FindObjectsOfType<Plane>().Where(plane => !planes.Contains(plane)).ToList());
            return planes.ToArray();
        }

        // The planes not returned by an earlier call.
        public Plane[] getNewPlanes()
        {
            return getPlanes().Where(plane => handedOut.Add(plane)).ToArray();
        }

        public void onNewPlanes(Func<JsValue, JsValue[], JsValue> callback)
        {
            newPlaneCallbacks.Add(callback);
        }

        private void Update()
        {
            if (newPlaneCallbacks.Count == 0)
            {
                return;
            }

            var newPlanes = getNewPlanes();
            if (newPlanes.Length == 0)
            {
                return;
            }

            var engine = Singleton<ScriptManager>.Instance.Engine;
            foreach (var callback in newPlaneCallbacks)
            {
                callback(JsValue.Undefined, new[] { JsValue.FromObject(engine, newPlanes) });
            }
        }

        private void SetPlanesActive(bool active)
        {
            foreach (var plane in getPlanes())
            {
                plane.gameObject.SetActive(active);
            }
        }
    }
}
