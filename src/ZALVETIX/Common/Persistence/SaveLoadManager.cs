using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using ZALVETIX.Common.Scripting;
using UnityEngine;

namespace ZALVETIX.Common.Persistence
{
    // Keeps every script that is run under <persistentDataPath>/Scripts/<id>/ (its javascript and
    // its details), so that ScriptLoader can run it again when the platform cannot be reached.
    public class SaveLoadManager
    {
        private const string ScriptsFolder = "Scripts";
        private const string JavascriptFile = "Script.js";
        private const string DetailsFile = "Script.json";

        // Plain object, not a component: it only reads and writes files, so it needs no scene.
        public static SaveLoadManager Instance { get; } = new SaveLoadManager();

        // Returns <root>/<folder>/<name>, creating the folders that are missing.
        public static string GetOrCreateDirectory(string root, string folder, string name)
        {
            var path = Path.Combine(root, folder, name);
            Directory.CreateDirectory(path);
            return path;
        }

        public void InitializeForScript(Script script)
        {
            if (script == null || string.IsNullOrEmpty(script.Id))
            {
                return;
            }

            try
            {
                var directory = GetOrCreateDirectory(Application.persistentDataPath, ScriptsFolder, script.Id);
                // The javascript is stored as run, with its includes already in front of it.
                File.WriteAllText(Path.Combine(directory, JavascriptFile), script.Javascript ?? string.Empty);
                var details = new ScriptDetails
                {
                    Name = script.Name,
                    Description = script.Description,
                    Author = script.Author,
                    Version = script.Version,
                    LineScriptStartsAt = script.LineScriptStartsAt,
                    LineEachFileStartsAt = script.LineEachFileStartsAt
                };
                File.WriteAllText(Path.Combine(directory, DetailsFile), JsonSerializer.Serialize(details));
            }
            catch (Exception e)
            {
                Debug.LogWarning("SaveLoadManager: could not cache script " + script.Id + ": " + e.Message);
            }
        }

        // Returns the script last run with this id, or null when none was kept.
        public Script GetCachedScript(string id)
        {
            // The id may come from a URL that still carries its query, e.g. "abc?debug=u1".
            id = id.Split('?')[0];
            var directory = Path.Combine(Application.persistentDataPath, ScriptsFolder, id);
            var javascriptPath = Path.Combine(directory, JavascriptFile);
            if (!File.Exists(javascriptPath))
            {
                Debug.Log("SaveLoadManager: no cached script for " + id);
                return null;
            }

            try
            {
                var details = JsonSerializer.Deserialize<ScriptDetails>(File.ReadAllText(Path.Combine(directory, DetailsFile)));

                Debug.Log("SaveLoadManager: using cached script " + id);
                return new Script
                {
                    Id = id,
                    Name = details.Name ?? id,
                    Description = details.Description,
                    Author = details.Author,
                    Version = details.Version,
                    Javascript = File.ReadAllText(javascriptPath),
                    LineScriptStartsAt = details.LineScriptStartsAt,
                    LineEachFileStartsAt = details.LineEachFileStartsAt
                };
            }
            catch (Exception e)
            {
                Debug.LogWarning("SaveLoadManager: could not read cached script " + id + ": " + e.Message);
                return null;
            }
        }

        private class ScriptDetails
        {
            public string Name { get; set; }
            public string Description { get; set; }
            public string Author { get; set; }
            public int Version { get; set; }
            public int LineScriptStartsAt { get; set; }
            public Dictionary<int, string> LineEachFileStartsAt { get; set; }
        }
    }
}
