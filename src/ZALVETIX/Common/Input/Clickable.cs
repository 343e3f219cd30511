/*
 * A click listener that registers with the gesture manager on injection and unregisters on
 * destroy. Every handler returns false, so it never consumes a click and dispatch passes on to
 * later listeners and the script-manager fallback.
 */
using UnityEngine;
using Assets._Project.Scripts.Common.Scripting.API.Physics;
using ZALVETIX.Common.Input.Utility;
using ZALVETIX.Common.Input;
using Zenject;

namespace ZALVETIX.Common.Input
{
    public class Clickable : MonoBehaviour, IGameObjectClickListener
    {
        private IPlatformDependentInput Input { get; set; }
        private GestureManager Gestures { get; set; }

        [Inject]
        public void InstallDependencies(IPlatformDependentInput input, GestureManager gestures)
        {
            Input = input;
            Gestures = gestures;
            // With no gesture manager injected, nothing is registered, and the removal on destroy
            // is skipped too.
            Gestures?.AddGameObjectClickListener(this);
        }
        
        private void OnDestroy() {
            Gestures?.RemoveGameObjectClickListener(this);
        }
        
        public bool OnGameObjectClicked(HitInfo hit)
        {
            return false;
        }

        public bool OnGameObjectClickDown(HitInfo hit)
        {
            return false;
        }

        public bool OnGameObjectClickHold(HitInfo hit)
        {
            return false;
        }

        public bool OnGameObjectClickUp(HitInfo hit)
        {
            return false;
        }

        public void OnEmptyClick(HitInfo hit)
        {
        }
    }
}
