/*
 * Works out where a project should load from by checking three sources in order: a launch-file.txt
 * in Application.dataPath, then an api-key.txt there, then a stored api-key player preference.
 * LoadProject passes the result to the caller's coroutine callback. A launch URL goes in the
 * second argument, and a menu URL built from the key goes in the first, with the other argument
 * null. getAPIKeyUrl runs the same checks but returns the URL string instead.
 */
namespace ZALVETIX.Common.Scripting.Loader {
    using ZALVETIX.Common.Controllers;
    using System;
    using System.Collections;
    using System.IO;
    using UnityEngine;

    public class ApiKeyProjectLoader : MonoBehaviour, IProjectLoader {
        /// <summary>
        /// Built once, when the class is first used. The key is appended straight after api-key=,
        /// so a key of abc gives BaseUrl + /api/mixes/menu?api-key=abc.
        /// </summary>
        private static string baseUrl = Config.BaseUrl + "/api/mixes/menu?api-key=";
        public void LoadProject(Func<string, string, IEnumerator> projectUrlCallback) {
            string launchFilePath = Path.Combine(Application.dataPath, "launch-file.txt");
            if (File.Exists(launchFilePath)) {
                var launchUrl = File.ReadAllText(launchFilePath);
                // The launch file takes priority over any key. Its text is passed untrimmed as the
                // second argument.
                StartCoroutine(projectUrlCallback(null, launchUrl));
                return;
            }

            Debug.Log("Application.dataPath: " + Application.dataPath);
            string apiKeyPath = Path.Combine(Application.dataPath, "api-key.txt");
            Debug.Log("apiKeyPath: " + apiKeyPath);
            if (File.Exists(apiKeyPath)) {
                var apiKey = File.ReadAllText(apiKeyPath).Trim();
                // Trimmed, so a trailing newline that an editor saves stays out of the URL.
                StartCoroutine(projectUrlCallback(baseUrl + apiKey, null));
                return;
            }
            else if (PlayerPrefs.HasKey("api-key")) {
                var apiKey = PlayerPrefs.GetString("api-key");
                StartCoroutine(projectUrlCallback(baseUrl + apiKey, null));
            }
        }

        /// <summary>
        /// The returned string does not show whether it came from the launch file or was built from
        /// a key.
        /// </summary>
        public static string getAPIKeyUrl() {
            string launchFilePath = Path.Combine(Application.dataPath, "launch-file.txt");
            if (File.Exists(launchFilePath)) {
                var launchUrl = File.ReadAllText(launchFilePath);
                return launchUrl;
            }

            Debug.Log("Application.dataPath: " + Application.dataPath);
            string apiKeyPath = Path.Combine(Application.dataPath, "api-key.txt");
            Debug.Log("apiKeyPath: " + apiKeyPath);
            if (File.Exists(apiKeyPath)) {
                var apiKey = File.ReadAllText(apiKeyPath).Trim();
                return baseUrl + apiKey;
            }
            else if (PlayerPrefs.HasKey("api-key")) {
                var apiKey = PlayerPrefs.GetString("api-key");
                return baseUrl + apiKey;
            }

            // An empty string, not null, means that no source was found.
            return string.Empty;
        }
    }
}
