// Stand-in for the Unity engine: Input (keys, mouse, axes and touches, set by the player through the Set* hooks).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly object gate = new object();
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> pressedSinceFrame = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> downThisFrame = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static Vector3 mouse;
        private static Touch[] touches = new Touch[0];

        public static Vector3 mousePosition
        {
            get
            {
                lock (gate)
                {
                    return mouse;
                }
            }
        }

        public static int touchCount
        {
            get
            {
                lock (gate)
                {
                    return touches.Length;
                }
            }
        }

        public static Touch GetTouch(int index)
        {
            lock (gate)
            {
                return touches[index];
            }
        }

        public static bool GetKey(KeyCode key)
        {
            lock (gate)
            {
                return held.Contains(key);
            }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            lock (gate)
            {
                return downThisFrame.Contains(key);
            }
        }

        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);

        public static float GetAxis(string axisName)
        {
            lock (gate)
            {
                if (axes.TryGetValue(axisName, out float value))
                {
                    return value;
                }
                switch (axisName)
                {
                    case "Horizontal":
                        // Keyboard axes here jump straight to -1, 0 or 1 from the held keys, while
                        // Unity's GetAxis eases toward those values over several frames; with D
                        // and A both held the result is 0.
                        return KeyAxis(KeyCode.D, KeyCode.RightArrow) - KeyAxis(KeyCode.A, KeyCode.LeftArrow);
                    case "Vertical":
                        return KeyAxis(KeyCode.W, KeyCode.UpArrow) - KeyAxis(KeyCode.S, KeyCode.DownArrow);
                    // Any other name not set through SetAxis gives 0 here, whereas Unity reads its
                    // configured axes, such as mouse movement, and throws for a name that is not
                    // set up.
                    default:
                        return 0f;
                }
            }
        }

        private static float KeyAxis(KeyCode a, KeyCode b) => held.Contains(a) || held.Contains(b) ? 1f : 0f;

        public static void SetMousePosition(Vector3 position)
        {
            lock (gate)
            {
                mouse = position;
            }
        }

        public static void SetMouseButton(int button, bool down)
        {
            SetKey(KeyCode.Mouse0 + button, down);
        }

        public static void SetKey(KeyCode key, bool down)
        {
            lock (gate)
            {
                if (down && held.Add(key))
                {
                    pressedSinceFrame.Add(key);
                }
                else if (!down)
                {
                    held.Remove(key);
                }
            }
        }

        public static void SetAxis(string axisName, float value)
        {
            lock (gate)
            {
                axes[axisName] = value;
            }
        }

        public static void SetTouches(params Touch[] current)
        {
            lock (gate)
            {
                touches = (Touch[])(current ?? new Touch[0]).Clone();
            }
        }

        internal static void NewFrame()
        {
            lock (gate)
            {
                downThisFrame.Clear();
                downThisFrame.UnionWith(pressedSinceFrame);
                pressedSinceFrame.Clear();
            }
        }

        internal static void Clear()
        {
            lock (gate)
            {
                held.Clear();
                pressedSinceFrame.Clear();
                downThisFrame.Clear();
                axes.Clear();
                mouse = Vector3.zero;
                touches = new Touch[0];
            }
        }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }

        public Vector2 deltaPosition { get; set; }

        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }
}
