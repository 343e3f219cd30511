/*
 * Fetches a mix's manifest page and reads the JSON embedded in its plain-text script tag into a
 * Script. It then downloads the mix's JavaScript and any include files, prepends the includes in
 * listed order, and records line offsets. Every download runs as a coroutine on this singleton, so
 * results come back through callbacks, never through return values. If the manifest page lacks the
 * script block, the script is taken from SaveLoadManager's cache instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using Assets._Project.Scripts.Common.Entities;
using Assets._Project.Scripts.Common.Scripting.Loader;
using ZALVETIX.Common.GameObjects;
using ZALVETIX.Common.GameObjects.Factories;
using ZALVETIX.Common.Persistence;
using ZALVETIX.Common.Scripting.Loader;
using ZALVETIX.Common.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Zenject;


namespace ZALVETIX.Common.Scripting
{
    public class ScriptLoader : Singleton<ScriptLoader>
    {
        #region injectedFields

        [Inject]
        public IPlatformDependentMixMenu scriptMenu;

        [Inject]
        public InScriptMenuFactory menuFactory;

        [Inject]
        public CacheManager CacheManager { get; set; }

        [Inject]
        public IProjectLoader ProjectLoader { get; set; }

        #endregion

        private string path;

        private string preloadedBaseUrl;

        private string preloadedAutoRunUrl;

        /// <summary>
        /// A null url returns at once without calling the callback. The LaunchParameters are built
        /// from the same url and handed back together with the loaded script.
        /// </summary>
        public void LoadFromProjectUrl(string url, Action<Script, LaunchParameters> callback)
        {
            if (url == null)
            {
                return;
            }

            var launchParams = new LaunchParameters(url);

            GetScriptFromManifestUrl(url, (script) => { callback(script, launchParams); });
        }

        /* =================================================
         * Loading scripts from url requests
         * =================================================
         */

        public void GetScriptFromManifestUrl(string url, Action<Script> callback)
        {
            string manifestHtml = string.Empty;
            Debug.Log("ScriptLoader: Downloading script manifest.");
            // Returns at once; the lambda runs only after the download finishes, so callers must
            // rely on the callback.
            StartCoroutine(GetTextFromUrl(url, (text) =>
            {
                manifestHtml = text;
                // A page without the mix's script block (e.g. an error page) falls back to the cache.
                if (!string.IsNullOrEmpty(manifestHtml) && manifestHtml.Contains("<script type=\"text/plain\">"))
                {
                    DownloadFromManifestFile(manifestHtml, callback);
                }
                else
                {
                    // The cache key is the text after the last '/', so ".../mix/abc123" gives
                    // "abc123". A url without a slash yields the whole url, since -1 + 1 is 0. A
                    // trailing slash yields an empty id.
                    string mixId = url.Substring(url.LastIndexOf("/", StringComparison.OrdinalIgnoreCase) + 1);
                    Script cachedScript = SaveLoadManager.Instance.GetCachedScript(mixId);
                    callback(cachedScript);
                }
            }));
        }

        //Get string from URL using UnityWebRequest.

        public IEnumerator GetTextFromUrl(string url, Action<string> callback)
        {
            UnityWebRequest uwr = UnityWebRequest.Get(url);
            yield return uwr.SendWebRequest();

            // Connection and protocol errors pass null to the callback; any other result passes
            // the response text.
            if (uwr.result == UnityWebRequest.Result.ConnectionError ||
                uwr.result == UnityWebRequest.Result.ProtocolError)
            {
                callback(null);
            }
            else
            {
                callback(uwr.downloadHandler.text);
            }
            uwr.Dispose();
        }

        /*
         * Reads the mix meta-data embedded in the manifest HTML inside a plain text script tag,
         * deserializes it with Unity JsonUtility into our Script object and then downloads its javascript.
         */
        public void DownloadFromManifestFile(string html, Action<Script> callback)
        {
            if (string.IsNullOrEmpty(html))
            {
                return;
            }

            // Takes the text between the first opening plain-text script tag and the next closing
            // tag. The html must contain the opening tag, or indexing [1] throws.
            string mixSpecifications =
                html.Split(new string[]
                {
                    "<script type=\"text/plain\">"
                }, StringSplitOptions.None)[1].Split(new string[]
                {
                    "</script>"
                }, StringSplitOptions.None)[0];

            // JsonUtility fills MixModel fields whose names match the JSON keys.
            var mix = JsonUtility.FromJson<MixModel>(mixSpecifications);

            // Name goes through the file-safe setter. Javascript stays null until the download
            // below completes.
            var script = new Script
            {
                Id = mix.id,
                Name = mix.name,
                Author = mix.nickname,
                Description = mix.description,
                Version = mix.revision,
                ScriptUrl = mix.fileName,
                Javascript = null,
                Includes = mix.includes,
                ManifestUrl = mix.manifestUrl,
                Blocked = mix.blocked,
                LineEachFileStartsAt = mix.lineEachFileStartsAt,
                LineScriptStartsAt = mix.lineScriptStartsAt
            };

            //Start a request for the script asynchronously.
            StartCoroutine(GetTextFromUrl(mix.fileName, (text) =>
            {
                // A failed download leaves Javascript null. SetupIncludes still runs, and the line
                // metadata then ends up empty.
                script.Javascript = text;
                SetupIncludes(script, callback);
            }));
        }

        private void SetupIncludes(Script script, Action<Script> callback)
        {
            // Saves the mix's own text before includes are prepended, so line metadata is read
            // from its first line and not from an include's.
            string javascript = script.Javascript;

            if (script.Includes != null && script.Includes.Length > 0)
            {
                getIncludedJavaScript(script, (includeBuilder) =>
                {
                    var libLineCount = includeBuilder.ToString().Count((c) => c == '\n');
                    script.LineScriptStartsAt = libLineCount;

                    script.Javascript = includeBuilder + script.Javascript;
                    SetupLineCounts(script, javascript);
                    callback(script);
                });
            }
            else
            {
                // With no includes, LineScriptStartsAt keeps the value read from the manifest.
                SetupLineCounts(script, javascript);
                callback(script);
            }
        }

        private void getIncludedJavaScript(Script script, Action<StringBuilder> callback)
        {
            // Receives the joined text of the includes once every download has reported back.
            var includeBuilder = new StringBuilder();
            // Each text is kept at its include's position, so they join in the listed order
            // whatever order the downloads finish in.
            var includedJavaScripts = new string[script.Includes.Length];

            // Coroutine callbacks run one at a time on Unity's main thread, so a plain counter
            // tracks completions.
            var finishedCount = 0;
            var position = 0;
            foreach (var includeFile in script.Includes)
            {
                // Copies the slot number so each lambda writes to its own element instead of the
                // shared, changing counter.
                var index = position++;

                StartCoroutine(GetTextFromUrl(includeFile, (text) =>
                {
                    includedJavaScripts[index] = text;
                    finishedCount++;

                    // Fires the callback once, when the last download reports. If any download
                    // never completes, the callback never fires.
                    if (finishedCount == script.Includes.Length)
                    {
                        foreach (var includedJavaScript in includedJavaScripts)
                        {
                            // Failed (null), empty and whitespace-only includes are skipped and
                            // add no lines.
                            if (!string.IsNullOrEmpty(includedJavaScript) && !string.IsNullOrWhiteSpace(includedJavaScript))
                            {
                                includeBuilder.AppendLine(includedJavaScript);
                            }
                        }
                        callback(includeBuilder);
                    }
                }));
            }
        }

        /// <summary>
        /// Treats the script's first line as a commented JSON array. For example,
        /// //[{"start":0,"path":"a.js"}] becomes {"scripts":[{"start":0,"path":"a.js"}]}, mapping
        /// start line to path. The line is cut at Environment.NewLine, so text using other line
        /// endings yields an empty map.
        /// </summary>
        private void SetupLineCounts(Script script, String javascript)
        {
            var urlLineDictionary = new Dictionary<int, string>();

            try
            {
                if (javascript.IndexOf(Environment.NewLine) > -1)
                {
                    var scriptLineInfoDataRoot =
                        JsonUtility.FromJson<ScriptLineInfoDataRoot>("{\"scripts\":" +
                                                                     javascript.Substring(0,
                                                                             javascript.IndexOf(Environment.NewLine))
                                                                         .Replace("//", "") + "}");
                    if (scriptLineInfoDataRoot != null && scriptLineInfoDataRoot.scripts.Length > 0)
                    {
                        foreach (var scriptLine in scriptLineInfoDataRoot.scripts)
                        {
                            // Add throws on a repeated start line. Entries added before the repeat
                            // remain in the map.
                            urlLineDictionary.Add(scriptLine.start, scriptLine.path);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Null text, malformed JSON and duplicate keys all land here and are only logged.
                Debug.Log("Failed JSON Script meta-data deserialization: " + e.StackTrace);
            }

            // Always replaces the manifest's map, even when the new one is empty.
            script.LineEachFileStartsAt = urlLineDictionary;
        }
    }
}
