/*
 * Contract for a detector that shows, hides and returns planes, including only the new ones, and
 * registers a script callback that takes and returns Jint values.
 */
using System;
using Jint.Native;
using ZALVETIX.Common.PlaneDetection;

namespace Assets._Project.Scripts.Common.PlaneDetection
{
    public interface IPlatformDependentPlaneDetector
    {
        void showPlanes();

        void hidePlanes();

        Plane[] getPlanes();

        Plane[] getNewPlanes();

        void onNewPlanes(Func<JsValue, JsValue[], JsValue> callback);
    }
}
