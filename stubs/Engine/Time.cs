// Stand-in for the Unity engine: Time (simulated frame time, real clock since start).
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static float frameDelta;
        internal static bool inFixedStep;

        public static float time { get; private set; }

        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;

        /// <summary>
        /// Fixed at 0.02 and read-only here; Unity lets fixedDeltaTime be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;

        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;

        internal static void Advance(float delta)
        {
            frameDelta = delta;
            time += delta;
        }

        internal static void Clear()
        {
            time = 0;
            frameDelta = 0;
            inFixedStep = false;
        }
    }
}
