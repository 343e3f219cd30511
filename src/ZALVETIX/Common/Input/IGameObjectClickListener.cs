/*
 * Contract for a listener of click, down, hold and up events on a hit object, each returning a
 * bool, plus a void callback for empty clicks.
 */
using Assets._Project.Scripts.Common.Scripting.API.Physics;

namespace ZALVETIX.Common.Input
{
    public interface IGameObjectClickListener
    {
        bool OnGameObjectClicked(HitInfo hit);
        bool OnGameObjectClickDown(HitInfo hit);
        bool OnGameObjectClickHold(HitInfo hit);
        bool OnGameObjectClickUp(HitInfo hit);
        void OnEmptyClick (HitInfo hit);
    }
}
