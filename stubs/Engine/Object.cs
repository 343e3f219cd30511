// Stand-in for the Unity engine: Object (names, destroyed objects equal null, Destroy, Find, Instantiate), ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool isDestroyed;
        internal bool destroyQueued;

        public string name
        {
            get => this is Component c && c.go is not null ? c.go.name : objectName;
            set
            {
                if (this is Component c && c.go is not null)
                {
                    c.go.name = value;
                }
                else
                {
                    objectName = value;
                }
            }
        }

        internal static bool IsNull(Object o) => o is null || o.isDestroyed;

        public static implicit operator bool(Object o) => !IsNull(o);

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other is null && isDestroyed;

        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public override string ToString() => $"{name} ({GetType().FullName})";

        internal virtual void DestroyNow()
        {
            isDestroyed = true;
        }

        public static void Destroy(Object obj)
        {
            if (IsNull(obj) || obj.destroyQueued)
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            obj.destroyQueued = true;
            PlayerLoop.QueueDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            obj.DestroyNow();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.go;
            if (IsNull(go))
            {
                return;
            }
            if (go.transform.parentT is not null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (T found in FindAll<T>())
            {
                return found;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => new List<T>(FindAll<T>()).ToArray();

        private static IEnumerable<T> FindAll<T>() where T : Object
        {
            var objects = PlayerLoop.objects;
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject go = objects[i];
                if (go.isDestroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                // Only entries of each GameObject's component list are matched, so GameObjects
                // themselves and ScriptableObjects are not returned here, whereas Unity's search
                // also returns active loaded GameObjects.
                for (int j = 0; j < go.components.Count; j++)
                {
                    if (go.components[j] is T found && !found.isDestroyed)
                    {
                        yield return found;
                    }
                }
            }
        }

        public static GameObject Instantiate(GameObject original)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            return Cloning.CloneHierarchy(original);
        }
    }

    public class ScriptableObject : Object
    {
    }

    internal static class Cloning
    {
        private static readonly HashSet<Type> EngineBases = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform)
        };

        internal static GameObject CloneHierarchy(GameObject original)
        {
            var map = new Dictionary<object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            PlayerLoop.HoldAwake();
            try
            {
                GameObject root = CloneNode(original, null, map, pairs);
                root.name = original.name + "(Clone)";
                root.transform.localPosition = original.transform.position;
                root.transform.localRotation = original.transform.rotation;
                foreach (var (from, to) in pairs)
                {
                    CopyFields(from, to, map);
                }
                foreach (var (from, to) in pairs)
                {
                    to.OnCloned(from);
                }
                return root;
            }
            finally
            {
                PlayerLoop.ReleaseAwake();
            }
        }

        private static GameObject CloneNode(GameObject original, Transform parent, Dictionary<object, Object> map,
            List<(Component, Component)> pairs)
        {
            var clone = new GameObject(original.name);
            clone.active = original.active;
            clone.tag = original.tag;
            map[original] = clone;
            Transform fromT = original.transform;
            Transform toT = fromT.GetType() == typeof(Transform) ? clone.transform : (Transform)clone.AddComponent(fromT.GetType());
            if (parent is not null)
            {
                toT.parentT = parent;
                parent.children.Add(toT);
            }
            toT.localPosition = fromT.localPosition;
            toT.localRotation = fromT.localRotation;
            toT.localScale = fromT.localScale;
            map[fromT] = toT;
            pairs.Add((fromT, toT));
            foreach (Component c in original.components.ToArray())
            {
                if (c is Transform || c.isDestroyed)
                {
                    continue;
                }
                Component copy = clone.AddComponent(c.GetType());
                if (copy is null)
                {
                    continue;
                }
                if (c is Behaviour b)
                {
                    ((Behaviour)copy).enabledState = b.enabledState;
                }
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in fromT.children.ToArray())
            {
                if (!child.go.isDestroyed)
                {
                    CloneNode(child.go, toT, map, pairs);
                }
            }
            return clone;
        }

        private static void CopyFields(Component from, Component to, Dictionary<object, Object> map)
        {
            // Every instance field declared below the engine base types is copied, public or
            // private, serialized or not, whereas Unity's Instantiate copies only serialized
            // fields and leaves the others at the values the clone's own initialization gives
            // them.
            for (Type t = from.GetType(); t is not null && !EngineBases.Contains(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case UnityEventBase events:
                    var listeners = (UnityEventBase)Activator.CreateInstance(events.GetType());
                    listeners.m_Listeners.AddRange(events.m_Listeners);
                    return listeners;
                case Array array:
                    var copy = (Array)array.Clone();
                    if (!array.GetType().GetElementType().IsValueType)
                    {
                        for (int i = 0; i < copy.Length; i++)
                        {
                            copy.SetValue(Remap(copy.GetValue(i), map), i);
                        }
                    }
                    return copy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.Namespace == "System.Collections.Generic")
            {
                Type def = type.GetGenericTypeDefinition();
                if (def == typeof(List<>))
                {
                    var list = (IList)Activator.CreateInstance(type);
                    foreach (object item in (IList)value)
                    {
                        list.Add(item is Object ? Remap(item, map) : item);
                    }
                    return list;
                }
                if (def == typeof(Dictionary<,>) || def == typeof(HashSet<>))
                {
                    string copier = def == typeof(HashSet<>) ? nameof(CopySet) : nameof(CopyDictionary);
                    return typeof(Cloning).GetMethod(copier, BindingFlags.NonPublic | BindingFlags.Static)
                        .MakeGenericMethod(type.GetGenericArguments()).Invoke(null, new[] { value });
                }
            }
            // Values that are not engine objects, events, arrays, lists, dictionaries or hash sets
            // end up shared by reference between original and clone, whereas Unity gives the clone
            // its own copy of serializable class fields.
            return value;
        }

        private static HashSet<T> CopySet<T>(HashSet<T> set) => new HashSet<T>(set, set.Comparer);

        private static Dictionary<K, V> CopyDictionary<K, V>(Dictionary<K, V> dictionary) => new Dictionary<K, V>(dictionary, dictionary.Comparer);
    }
}
