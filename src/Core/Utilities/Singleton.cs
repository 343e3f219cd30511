using UnityEngine;

namespace Core.Utilities
{
    // One instance of T per scene: the one registered in Awake, else the first found in the scene.
    // Instance is null when there is none.
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                // A destroyed instance compares equal to null, so the next scene's one is found.
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }

                return instance;
            }
        }

        protected virtual void Awake()
        {
            // A live instance (e.g. one kept with DontDestroyOnLoad) stays registered; a later copy
            // does not replace it.
            if (instance == null)
            {
                instance = this as T;
            }
        }
    }
}
