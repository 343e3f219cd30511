/*
 * Holds a single canvas reachable through the singleton and, on start, sets the main camera as
 * that canvas's world camera.
 */
using ZALVETIX.Common.GameObjects;
using ZALVETIX.Common.Scripting;
using UnityEngine;
using UnityEngine.UI;

namespace Assets._Project.Scripts.Common.UI
{
    public class ScriptCanvas : Singleton<ScriptCanvas>
    {
        public Canvas ScreenSpaceCanvas { get; set; }

        void Start()
        {
            ScreenSpaceCanvas = GetComponent<Canvas>();
            ScreenSpaceCanvas.worldCamera = Camera.main;
        }
    }
}
