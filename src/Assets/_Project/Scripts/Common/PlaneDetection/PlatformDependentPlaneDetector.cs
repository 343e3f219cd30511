/*
 * Keeps a list of the scene's Plane components for scripts, and shows or hides their objects.
 * getPlanes is the single path to the list: it drops destroyed entries, appends active planes
 * found that are not yet listed, and returns a copy. showPlanes, hidePlanes, getNewPlanes and
 * onNewPlanes all read the planes through it, so a plane hidden earlier can still be shown again.
 */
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
    // The planes in the scene (Plane components). The desktop detects none itself.
    public class PlatformDependentPlaneDetector : MonoBehaviour, IPlatformDependentPlaneDetector
    {
        // Every plane seen so far, also the hidden ones, which FindObjectsOfType no longer finds.
        private readonly List<Plane> planes = new List<Plane>();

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
            // Destroyed planes compare equal to null under Unity's operator, so this removes them
            // before the list is copied.
            planes.RemoveAll(plane => plane == null);
            // Except leaves out planes already in the list, so a plane found again on a later call
            // is not added twice.
            planes.AddRange(FindObjectsOfType<Plane>().Except(planes).ToList());
            return planes.ToArray();
        }

        public Plane[] getNewPlanes()
        {
            // Returns every known plane, not only those found since the last call.
            return getPlanes();
        }

        public void onNewPlanes(Func<JsValue, JsValue[], JsValue> callback)
        {
            // Runs the callback once, right away, with undefined as 'this' and the current planes
            // wrapped for the script engine as its only argument; the callback is not kept for
            // planes found later.
            callback(JsValue.Undefined, new[] { JsValue.FromObject(Singleton<ScriptManager>.Instance.Engine, getPlanes()) });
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
