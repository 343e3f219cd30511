// Stand-in for the Unity engine: Debug (log lines on standard output).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message?.ToString() ?? "Null");
        }

        public static void LogWarning(object message)
        {
            Console.Out.WriteLine("[Warning] " + (message?.ToString() ?? "Null"));
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine("[Error] " + (message?.ToString() ?? "Null"));
        }

        /// <summary>
        /// This is internal here, while Unity's LogException is public.
        /// </summary>
        internal static void LogException(Exception e)
        {
            Console.Out.WriteLine("[Exception] " + e);
        }
    }
}
