// Stand-in for the Unity engine: GameObject (active state, tag, components, Find, message dispatch).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool dontDestroyOnLoad;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            PlayerLoop.objects.Add(this);
            Attach(new Transform());
        }

        public Transform transform { get; private set; }

        public GameObject gameObject => this;

        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when the tag is not defined in
        /// the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf => active;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t is not null; t = t.parentT)
                {
                    if (!t.go.active)
                    {
                        return false;
                    }
                }
                return !isDestroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value || isDestroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
            {
                PropagateActive(!was);
            }
        }

        internal void PropagateActive(bool nowActive, bool destroying = false)
        {
            foreach (Component c in components.ToArray())
            {
                if (c.isDestroyed || (!destroying && activeInHierarchy != nowActive))
                {
                    continue;
                }
                if (nowActive)
                {
                    if (!c.awoken)
                    {
                        PlayerLoop.Awaken(c);
                    }
                    else if (c is MonoBehaviour mb && mb.enabledState)
                    {
                        PlayerLoop.Send(mb, MessageTable.Get(mb).OnEnable);
                    }
                }
                else if (c is MonoBehaviour mb && c.awoken)
                {
                    if (mb.enabledState)
                    {
                        PlayerLoop.Send(mb, MessageTable.Get(mb).OnDisable);
                    }
                    CoroutineRunner.StopAll(mb);
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.go.active && !child.go.isDestroyed)
                {
                    child.go.PropagateActive(nowActive, destroying);
                }
            }
        }

        private void Attach(Component c)
        {
            c.go = this;
            if (c is Transform t)
            {
                transform = t;
            }
            components.Add(c);
            PlayerLoop.Register(c);
            c.OnComponentAdded();
            if (activeInHierarchy)
            {
                PlayerLoop.Awaken(c);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (isDestroyed)
            {
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return ReplaceTransform(componentType);
            }
            if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError($"AddComponent: '{componentType}' is not a non-abstract Component type.");
                return null;
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            return c;
        }

        private Transform ReplaceTransform(Type type)
        {
            Transform old = transform;
            if (type.IsInstanceOfType(old))
            {
                return old;
            }
            var t = (Transform)Activator.CreateInstance(type, true);
            t.localPosition = old.localPosition;
            t.localRotation = old.localRotation;
            t.localScale = old.localScale;
            t.parentT = old.parentT;
            if (old.parentT is not null)
            {
                old.parentT.children[old.parentT.children.IndexOf(old)] = t;
            }
            foreach (Transform child in old.children)
            {
                child.parentT = t;
                t.children.Add(child);
            }
            old.children.Clear();
            old.parentT = null;
            old.isDestroyed = true;
            components.Remove(old);
            t.go = this;
            transform = t;
            components.Insert(0, t);
            PlayerLoop.Register(t);
            t.OnComponentAdded();
            t.awoken = old.awoken;
            return t;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found && !c.isDestroyed)
                {
                    return found;
                }
            }
            return default;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components.ToArray())
            {
                if (c is T t && !c.isDestroyed)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (Component c in Tree(includeInactive))
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public Component GetComponentInChildren(Type type)
        {
            foreach (Component c in Tree(false))
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            foreach (Component c in Tree(includeInactive))
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t is not null; t = t.parentT)
            {
                if (t.go.activeInHierarchy && t.go.GetComponent<T>() is T found)
                {
                    return found;
                }
            }
            return default;
        }

        private IEnumerable<Component> Tree(bool includeInactive)
        {
            if (isDestroyed || (!includeInactive && !activeInHierarchy))
            {
                yield break;
            }
            foreach (Component c in components.ToArray())
            {
                if (!c.isDestroyed)
                {
                    yield return c;
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                foreach (Component c in child.go.Tree(includeInactive))
                {
                    yield return c;
                }
            }
        }

        public static GameObject Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            bool rooted = name.StartsWith("/");
            string[] path = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (path.Length == 0)
            {
                return null;
            }
            foreach (GameObject go in PlayerLoop.objects)
            {
                if (go.isDestroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                Transform t = go.transform;
                int i = path.Length - 1;
                while (i >= 0 && t is not null && t.go.name == path[i])
                {
                    t = t.parentT;
                    i--;
                }
                if (i < 0 && (!rooted || t is null))
                {
                    return go;
                }
            }
            return null;
        }

        internal void Dispatch(string message, object arg)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.isDestroyed && mb.enabledState && mb.awoken)
                {
                    PlayerLoop.Send(mb, MessageTable.Find(mb.GetType(), message, 1), arg);
                }
            }
        }

        internal override void DestroyNow()
        {
            if (isDestroyed)
            {
                return;
            }
            if (activeInHierarchy)
            {
                PropagateActive(false, true);
            }
            Teardown();
            Transform parent = transform.parentT;
            if (parent is not null)
            {
                parent.children.Remove(transform);
                transform.parentT = null;
            }
        }

        private void Teardown()
        {
            foreach (Component c in components.ToArray())
            {
                c.Teardown(false);
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.go.Teardown();
            }
            isDestroyed = true;
            PlayerLoop.objects.Remove(this);
        }
    }
}
