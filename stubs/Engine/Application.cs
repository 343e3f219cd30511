// Stand-in for the Unity engine: Application (paths from settings, platform, OpenURL) and RuntimePlatform.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        LinuxPlayer = 13,
    }

    public static class Application
    {
        public static string dataPath => Folder(Environment.GetEnvironmentVariable("PLAYER_DATA_PATH"),
            () => Path.Combine(Directory.GetCurrentDirectory(), "Data"));

        public static string persistentDataPath => Folder(Environment.GetEnvironmentVariable("PLAYER_PERSISTENT_PATH"),
            () => dataPath + "/Persistent");

        public static RuntimePlatform platform
        {
            get
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    return RuntimePlatform.WindowsPlayer;
                }
                return RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
            }
        }

        /// <summary>
        /// Only writes the address to standard output; Unity opens it with the system's browser or
        /// handler.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("OpenURL " + url);
        }

        private static string Folder(string setting, Func<string> fallback)
        {
            string path = string.IsNullOrEmpty(setting) ? fallback() : Path.GetFullPath(setting);
            Directory.CreateDirectory(path);
            return Path.DirectorySeparatorChar == '\\' ? path.Replace('\\', '/') : path;
        }
    }
}
