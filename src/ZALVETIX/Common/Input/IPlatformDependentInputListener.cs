/*
 * Contract for a listener of pointer down, hold, up and click events carrying a HitInfo, and of
 * drag start, update, stop and cancel events carrying a cumulative delta.
 */
using Assets._Project.Scripts.Common.Scripting.API.Physics;
using UnityEngine;

namespace ZALVETIX.Common.Input
{
    public interface IPlatformDependentInputListener
    {
        void OnInputDown(HitInfo hit);
        void OnInputHold(HitInfo hit);
        void OnInputUp(HitInfo hit);
        void OnInputClick(HitInfo hit);

        void OnDragStarted(Vector3 eventDataCumulativeDelta);

        void OnDragUpdated(Vector3 eventDataCumulativeDelta);

        void OnDragStopped(Vector3 eventDataCumulativeDelta);

        void OnDragCancelled(Vector3 eventDataCumulativeDelta);
    }
}
