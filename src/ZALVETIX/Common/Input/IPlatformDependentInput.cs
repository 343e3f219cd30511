/*
 * Contract for input that registers IPlatformDependentInputListener instances and exposes the
 * currently hit GameObject. It receives pointer and drag events with the same signatures as that
 * listener interface.
 */
using Assets._Project.Scripts.Common.Scripting.API.Physics;
using UnityEngine;
using UnityEngine.Assertions;

namespace ZALVETIX.Common.Input
{
    public interface IPlatformDependentInput
    {
        void AddListener(IPlatformDependentInputListener listener);

        GameObject GetCurrentHitObject();

        void OnInputDown(HitInfo hit);

        void OnInputHold(HitInfo hit);

        void OnInputUp(HitInfo hit);

        void OnInputClick(HitInfo hit);

        /// <summary>
        /// Each drag method takes the cumulative delta of the drag as a vector.
        /// </summary>
        void OnDragStarted(Vector3 eventDataCumulativeDelta);

        void OnDragUpdated(Vector3 eventDataCumulativeDelta);

        void OnDragStopped(Vector3 eventDataCumulativeDelta);

        void OnDragCancelled(Vector3 eventDataCumulativeDelta);
    }
}
