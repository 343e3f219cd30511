using System;
using System.Collections;
using System.IO;
using Assets._Project.Scripts.Common.SceneControllers;
using Assets._Project.Scripts.Common.Scripting.Loader;
using BestHTTP.JSON.LitJson;
using ZALVETIX.Common.Scripting.Loader;
using ZALVETIX.Common.UI;
using UnityEngine;
using Zenject;
using System.Collections.Generic;
using System.Linq;

namespace ZALVETIX.Common.Scripting.Desktop
{
    /// <summary>
    /// Desktop start-up: picks a project to run, or fills the menu with the user's projects.
    /// </summary>
    public class DesktopStartInit : MonoBehaviour
    {
        [Inject] IPlatformDependentMixMenu mixMenu;

        public bool requestMixId = false;
        public bool requestMiniDevsMixId = false;
        public string autoRunScriptID;
        private string manifestUrl  = (Environment.GetEnvironmentVariable("PLATFORM_HOST") ?? "https://platform.example") + "/api/mixes/manifest/";

        //Attempts to load projects
        void Start()
        {
            StartCoroutine(StartDesktop());
        }

        IEnumerator StartDesktop()
        {

            //first check if we should autoRun a ScriptID
            if(requestMixId || requestMiniDevsMixId)
            {
                DemoSettings demoSettings;
                using (var www = new WWW(ZALVETIX.Common.Controllers.Config.BaseUrl + "/api/demo/settings"))
                {
                    yield return www;
                    demoSettings = JsonMapper.ToObject<DemoSettings>(www.text);
                }

                // When both flags are set, requestMixId decides and the vrMixId is used.
                string mixId = requestMixId ? demoSettings.vrMixId : demoSettings.vrMiniDevsMixId;

                Mix mix = new Mix
                {
                    mixId = mixId,
                    ScriptUrl = manifestUrl + mixId
                };
                Debug.Log("[DesktopStartInit] Requested MixId: " + mixId);
                // When mixId is null, the code falls through to the cases below.
                if (mixId != null)
                {
                    mixMenu.Clear();
                    // The scene changes only after the project has loaded, inside the callback.
                    ScriptLoader.Instance.LoadFromProjectUrl(mix.ScriptUrl, (script, launchParameters) => {
                        mix.LaunchParameters = launchParameters;
                        mix.Script = script;
                        ScriptManager.Instance.GameScene(mix);
                    });
                    yield break;
                }
            }

            // console autoRun scriptID - needed for tests
            if(!string.IsNullOrEmpty(autoRunScriptID))
            {
                mixMenu.Clear();
                Mix mix = new Mix
                {
                    mixId = autoRunScriptID,
                    ScriptUrl = manifestUrl + autoRunScriptID,
                };
                ScriptLoader.Instance.LoadFromProjectUrl(mix.ScriptUrl, (script, launchParameters) => {
                    mix.LaunchParameters = launchParameters;
                    mix.Script = script;
                    ScriptManager.Instance.GameScene(mix);
                });
                yield break;
            }
            

            //proceed to load the user scripts
            string apiUrl = ApiKeyProjectLoader.getAPIKeyUrl();
            string json = string.Empty;
            Debug.Log("[DesktopStartInit] Downloading users scripts.");

            using (var www = new WWW(apiUrl))
            {
                yield return www;
                json = www.text;
            }
            
            // If the request fails, the text is passed on as it is; LoadFromIndexFile just returns
            // when it finds no menuItems.
            this.LoadFromIndexFile(json);
        }
        
        /// <summary>
        /// Reads the projects listed in the given index json,
        /// loads each of them as a `Mix` and adds them to
        /// the project loading menu.
        /// </summary>
        public void LoadFromIndexFile(string json)
        {
            ScriptIndexObject scriptIndexObject = JsonUtility.FromJson<ScriptIndexObject>(json);
            MixModel[] mixObjects = scriptIndexObject?.menuItems;

            Debug.Log(String.Format("[DesktopStartInit] Found {0} scripts.", mixObjects?.Length));
            // The menu is filled once every entry that is loaded has called back (on a later frame,
            // after the loop has counted them all).
            List<Mix> mixes = new List<Mix>();
            int loadingCount = 0;
            if (mixObjects == null)
                return;

            //Next, iterate through all paths in the array and load them as `Mix`s
            foreach (MixModel scriptObject in mixObjects)
            {
                Debug.Log("[DesktopStartInit] filename: " + scriptObject.fileName);
                Debug.Log("[DesktopStartInit] description: " + scriptObject.description);

                // For any files in the local data directory
                if (scriptObject.fileName.StartsWith("local:"))
                {
                    var localFile = scriptObject.fileName.Replace("local:", "");
                    scriptObject.fileName = Path.Combine(Application.dataPath, localFile);
                }

                // An entry that is neither a URL nor an existing file is skipped, and not counted.
                if (scriptObject.fileName.Contains("http") || File.Exists(scriptObject.fileName))
                {
                    loadingCount++;
                    Mix mix = new Mix
                    {
                        mixId = scriptObject.id,
                        ScriptUrl = manifestUrl + scriptObject.id,
                    };

                    ScriptLoader.Instance.LoadFromProjectUrl(mix.ScriptUrl, (script, launchParameters) => {
                        mix.LaunchParameters = launchParameters;
                        mix.Script = script;
                        mixes.Add(mix);
                        // The callbacks may finish in any order; the last one to finish starts the
                        // thumbnail loading.
                        if (mixes.Count == loadingCount)
                        {
                            this.LoadScriptData(mixObjects.ToList(), mixes);
                        }
                    });
                }
            }
        }

        private void LoadScriptData(List<MixModel> scriptObjects, List<Mix> mixes)
        {
            int i = 0;
            int finishedCount = 0;

            if (mixes == null)
                return;

            // A mix whose script neither loaded nor was cached is left out. The list is sorted by
            // script name, so menu order does not follow index or load order.
            mixes = mixes.Where(x => x.Script != null).OrderBy(x => x.Script.Name).ToList();

            foreach (Mix mix in mixes)
            {
                Debug.Log("[DesktopStartInit.LoadFromManifestFile] Loading Thumbnail");
                // Falls back to the entry at the same position when no id matches, but after
                // sorting that entry can belong to a different project.
                MixModel scriptObject = scriptObjects.FirstOrDefault(s => s.id == mix.mixId) ?? scriptObjects[i];
                ThumbnailLoader.LoadThumbnail(mix.mixId, scriptObject.thumbnail, (Texture2D image) =>
                {
                    mix.Script.Thumbnail = image;
                    // Menu items are added only once every thumbnail callback has returned.
                    if (++finishedCount == mixes.Count)
                    {
                        this.Load(mixes);

                        Debug.Log("[DesktopStartInit.LoadFromManifestFile] Loading Thumbnail Done");
                    }
                });
                i++;
            }
        }

        public void Load(List<Mix> mixes)
        {
            foreach (Mix mix in mixes)
            {
                mixMenu.AddMix(mix);
            }
        }

        public class DemoSettings
        {
            public string vrMixId { get; set; }
            public string vrMiniDevsMixId { get; set; }
        }
    }
}
