// Stand-in for the Unity engine: SceneManager (scenes registered by the program's own scene loaders).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Build indices here follow the order of AddScene calls rather than Unity's build settings
        /// list.
        /// </summary>
        private static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        private static int pending = -1;

        public static void AddScene(string name, Action build)
        {
            scenes.Add((name, build));
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= scenes.Count)
            {
                Debug.LogError($"Scene with build index {sceneBuildIndex} couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pending = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            int index = scenes.FindIndex(s => s.name == sceneName || sceneName.EndsWith("/" + s.name));
            if (index < 0)
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pending = index;
        }

        internal static void LoadPending()
        {
            if (pending < 0)
            {
                return;
            }
            Action build = scenes[pending].build;
            pending = -1;
            PlayerLoop.DestroyScene();
            PlayerLoop.HoldAwake();
            try
            {
                build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                PlayerLoop.ReleaseAwake();
            }
        }

        internal static void Clear()
        {
            scenes.Clear();
            pending = -1;
        }
    }
}
