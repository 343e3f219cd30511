// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (lifecycle state, coroutines).
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;
        internal bool awakeQueued;
        internal long sequence;

        public GameObject gameObject => go;

        public Transform transform => go?.transform;

        public T GetComponent<T>() => go.GetComponent<T>();

        public T[] GetComponents<T>() => go.GetComponents<T>();

        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();

        internal virtual void OnComponentAdded()
        {
        }

        internal virtual void OnComponentRemoved()
        {
        }

        internal virtual void OnCloned(Component original)
        {
        }

        internal override void DestroyNow()
        {
            if (isDestroyed)
            {
                return;
            }
            Teardown(true);
            go.components.Remove(this);
        }

        internal void Teardown(bool sendDisable)
        {
            if (isDestroyed)
            {
                return;
            }
            if (this is MonoBehaviour mb && awoken)
            {
                MessageTable messages = MessageTable.Get(mb);
                if (sendDisable && mb.enabledState && go.activeInHierarchy)
                {
                    PlayerLoop.Send(mb, messages.OnDisable);
                }
                CoroutineRunner.StopAll(mb);
                PlayerLoop.Send(mb, messages.OnDestroy);
            }
            OnComponentRemoved();
            isDestroyed = true;
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledState = true;

        public bool enabled
        {
            get => enabledState;
            set
            {
                if (enabledState == value)
                {
                    return;
                }
                enabledState = value;
                if (this is MonoBehaviour mb && awoken && !isDestroyed && go.activeInHierarchy)
                {
                    MessageTable messages = MessageTable.Get(mb);
                    PlayerLoop.Send(mb, value ? messages.OnEnable : messages.OnDisable);
                }
            }
        }

        public bool isActiveAndEnabled => enabledState && awoken && !isDestroyed && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new System.NullReferenceException("routine is null");
            }
            if (!go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            return CoroutineRunner.Start(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = MessageTable.Find(GetType(), methodName, 0);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError($"Coroutine '{methodName}' couldn't be started!");
                return null;
            }
            return StartCoroutine((IEnumerator)method.Invoke(this, null));
        }
    }
}
