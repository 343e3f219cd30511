// Stand-in for the Unity engine: the player loop (frame order, lifecycle messages, destroy queue) and its hooks.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<Component> awakeQueue = new List<Component>();
        private static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        private static int holdDepth;
        private static long sequence;
        private static double fixedAccumulator;
        internal static int frame;

        private const float FrameTime = 1f / 60f;

        public static IReadOnlyList<GameObject> Objects => objects;

        public static void Post(Action a)
        {
            posted.Enqueue(a);
        }

        public static void RunFrame()
        {
            frame++;
            SceneManager.LoadPending();
            for (int n = posted.Count; n > 0 && posted.TryDequeue(out Action a); n--)
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            Input.NewFrame();
            // Each frame advances time by a fixed 1/60 second, whatever the real elapsed time,
            // whereas Unity measures the real time between frames.
            Time.Advance(FrameTime);

            fixedAccumulator += FrameTime;
            float step = Time.fixedDeltaTime;
            while (fixedAccumulator >= step - 1e-6)
            {
                fixedAccumulator -= step;
                Time.inFixedStep = true;
                foreach (MonoBehaviour b in behaviours.ToArray())
                {
                    if (b.started && b.isActiveAndEnabled)
                    {
                        Send(b, MessageTable.Get(b).FixedUpdate);
                    }
                }
                try
                {
                    Physics.Simulate(step);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                CoroutineRunner.Resume(CoroutineRunner.Phase.Fixed);
                Time.inFixedStep = false;
            }

            // Start runs here, after the fixed-step pass, so a behaviour enabled this frame gets
            // no FixedUpdate until the next frame; in Unity, Start comes before that behaviour's
            // first FixedUpdate.
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    if (Send(b, MessageTable.Get(b).Start) is IEnumerator routine)
                    {
                        b.StartCoroutine(routine);
                    }
                }
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && b.isActiveAndEnabled)
                {
                    Send(b, MessageTable.Get(b).Update);
                }
            }
            CoroutineRunner.Resume(CoroutineRunner.Phase.Frame);
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && b.isActiveAndEnabled)
                {
                    Send(b, MessageTable.Get(b).LateUpdate);
                }
            }
            CoroutineRunner.Resume(CoroutineRunner.Phase.EndOfFrame);

            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch)
                {
                    o.DestroyNow();
                }
            }
            behaviours.RemoveAll(b => b.isDestroyed);
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.isDestroyed && go.transform.parentT is null)
                {
                    go.DestroyNow();
                }
            }
            objects.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            awakeQueue.Clear();
            posted.Clear();
            holdDepth = 0;
            frame = 0;
            fixedAccumulator = 0;
            CoroutineRunner.Clear();
            SceneManager.Clear();
            Time.Clear();
            Input.Clear();
        }

        internal static void QueueDestroy(Object o)
        {
            destroyQueue.Add(o);
        }

        internal static void DestroyScene()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.isDestroyed && go.transform.parentT is null && !go.dontDestroyOnLoad)
                {
                    go.DestroyNow();
                }
            }
        }

        internal static void Register(Component c)
        {
            c.sequence = ++sequence;
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
            }
        }

        internal static void HoldAwake()
        {
            holdDepth++;
        }

        internal static void ReleaseAwake()
        {
            if (--holdDepth > 0)
            {
                return;
            }
            holdDepth = 0;
            while (awakeQueue.Count > 0)
            {
                awakeQueue.Sort((a, b) => a.sequence.CompareTo(b.sequence));
                Component[] batch = awakeQueue.ToArray();
                awakeQueue.Clear();
                foreach (Component c in batch)
                {
                    c.awakeQueued = false;
                    if (!c.isDestroyed && !c.awoken && c.go.activeInHierarchy)
                    {
                        Awaken(c);
                    }
                }
            }
        }

        internal static void Awaken(Component c)
        {
            if (holdDepth > 0)
            {
                if (!c.awakeQueued)
                {
                    c.awakeQueued = true;
                    awakeQueue.Add(c);
                }
                return;
            }
            c.awoken = true;
            if (c is MonoBehaviour mb)
            {
                MessageTable messages = MessageTable.Get(mb);
                Send(mb, messages.Awake);
                if (mb.enabledState && !mb.isDestroyed && mb.go.activeInHierarchy)
                {
                    Send(mb, messages.OnEnable);
                }
            }
        }

        internal static object Send(MonoBehaviour target, MethodInfo method, object arg = null)
        {
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }
    }

    internal sealed class MessageTable
    {
        private static readonly ConcurrentDictionary<Type, MessageTable> tables = new ConcurrentDictionary<Type, MessageTable>();
        private static readonly ConcurrentDictionary<(Type, string, int), MethodInfo> methods =
            new ConcurrentDictionary<(Type, string, int), MethodInfo>();

        internal MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy;

        internal static MessageTable Get(MonoBehaviour mb) => tables.GetOrAdd(mb.GetType(), t => new MessageTable
        {
            Awake = Find(t, "Awake", 0),
            OnEnable = Find(t, "OnEnable", 0),
            Start = Find(t, "Start", 0),
            Update = Find(t, "Update", 0),
            FixedUpdate = Find(t, "FixedUpdate", 0),
            LateUpdate = Find(t, "LateUpdate", 0),
            OnDisable = Find(t, "OnDisable", 0),
            OnDestroy = Find(t, "OnDestroy", 0),
        });

        internal static MethodInfo Find(Type type, string name, int maxParameters) =>
            methods.GetOrAdd((type, name, maxParameters), key =>
            {
                for (Type t = key.Item1; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == key.Item2 && !m.IsGenericMethodDefinition && m.GetParameters().Length <= key.Item3)
                        {
                            return m;
                        }
                    }
                }
                return null;
            });
    }
}
