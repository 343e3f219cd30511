// Stand-in for the Unity engine: PlayerPrefs (kept in <persistentDataPath>/PlayerPrefs.json).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly object Gate = new object();
        private static Dictionary<string, string> values;
        private static string loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, string> Values()
        {
            string file = FilePath;
            if (values == null || loadedFrom != file)
            {
                values = File.Exists(file)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) ?? new Dictionary<string, string>()
                    : new Dictionary<string, string>();
                loadedFrom = file;
            }
            return values;
        }

        public static bool HasKey(string key)
        {
            lock (Gate)
            {
                return Values().ContainsKey(key);
            }
        }

        public static string GetString(string key)
        {
            lock (Gate)
            {
                return Values().TryGetValue(key, out string value) ? value : "";
            }
        }

        public static void SetString(string key, string value)
        {
            lock (Gate)
            {
                Values()[key] = value;
                // Every SetString rewrites the JSON file at once, whereas Unity keeps changes in
                // memory until Save or application quit.
                Write();
            }
        }

        public static void Save()
        {
            lock (Gate)
            {
                Values();
                Write();
            }
        }

        private static void Write()
        {
            File.WriteAllText(loadedFrom, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
