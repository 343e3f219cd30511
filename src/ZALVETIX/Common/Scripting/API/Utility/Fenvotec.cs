/*
 * Gives scripts frame timing, the platform name and the current mix id. It also lets them queue
 * functions on ScriptManager for the loading phase, toggle the skybox on the main camera and open
 * a URL, and holds GetOrCreate, an extension Player uses to attach a component only once.
 */
using Jint;
using Jint.Native;
using ZALVETIX.Common.GameObjects;
using UnityEngine;

namespace ZALVETIX.Common.Scripting.API.Utility
{
    public static class Fenvotec
    {
        public static float currentTime => Time.time;

        public static float deltaTime => Time.deltaTime;
        
        public static string platform => Application.platform.ToString();

        public static string mixId => Core.Utilities.Singleton<PersistentSettings>.Instance.Mix.mixId;

        public static void enableSpatialMesh(bool enable) { }

        public static bool isHololens() =>  false;

        public static void whileLoading(JsValue func)
        {
            Singleton<ScriptManager>.Instance.WhileLoadingMethods.Add(func);
        }

        public static void sky(bool enable)
        {
            if (enable)
            {
                // Enabling loads the Materials/Skybox material from Resources and makes the main
                // camera clear to it; disabling clears to the camera's solid background colour
                // instead.
                RenderSettings.skybox = Resources.Load<Material>("Materials/Skybox");
                Camera.main.clearFlags = CameraClearFlags.Skybox;
            }
            else
            {
                RenderSettings.skybox = null;
                Camera.main.clearFlags = CameraClearFlags.SolidColor;
            }
        }

        public static void openURL(string url)
        { 
            Application.OpenURL(url);
        }

        internal static T GetOrCreate<T>(this UnityEngine.GameObject obj) where T : Component
        {
            var t = obj.GetComponent<T>();
            if (t == null)
            {
                t = obj.AddComponent<T>();
            }

            return t;
        }    
    }
}
