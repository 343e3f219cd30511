using System;
using System.Collections.Generic;
using System.Linq;
using Assets._Project.Scripts.Common.PlaneDetection;
using Assets._Project.Scripts.Common.SceneControllers;
using Assets._Project.Scripts.Common.Scripting;
using Assets._Project.Scripts.Common.Scripting.API;
using Assets._Project.Scripts.Common.Scripting.Behaviours;
using Assets._Project.Scripts.Common.Scripting.ErrorHandling;
using Assets._Project.Scripts.Common.Scripting.Loader;
using Assets._Project.Scripts.Common.Scripting.Mix;
using Assets._Project.Scripts.Common.Scripting.PlatformFeatures;
using Jint;
using Jint.Native;
using ModestTree;
using ZALVETIX.Common.AssetLoading;
using ZALVETIX.Common.GameObjects;
using ZALVETIX.Common.GameObjects.Factories;
using ZALVETIX.Common.Input.Utility;
using ZALVETIX.Common.Persistence;
using ZALVETIX.Common.UI;
using UnityEngine;

namespace ZALVETIX.Common.Scripting
{
    /// <summary>
    /// Drives one user script at a time through setup, start and update, one stage per frame,
    /// inside a Jint engine built fresh by Run.
    /// </summary>
    public class ScriptManager :  Singleton<ScriptManager>
    {
        //A dependency injected [ProjectLoader]
        //that loads a scripts `.javascript` content and other assets
        public ZALVETIX.Common.Scripting.Loader.IProjectLoader ProjectLoader { get; set; }

        //A dependency injected [MenuManager].
        public MenuManager MenuManager { get; set; }

        //The custom in-scene menu found when a script is run.
        public ICustomMenu InScriptMenu { get; set; }

        //A dependency injected [LoadedAssets],
        //that holds asset data such as `AudioClip`s.
        public LoadedAssets LoadedAssets { get; set; }

        //A dependency injected [Features],
        //that handles the calling of platform dependent functionality.
        public Features Features { get; set; }

        //A dependency injected [GestureManager],
        //that holds the delegate values for each gesture.
        public GestureManager Gestures { get; set; }

        //A dependency injected [InScriptMenuFactory],
        //that creates new in-script menus and returns reference to that script.
        public InScriptMenuFactory InScriptMenuFactory { get; set; }

        //A dependency injected [PortableMenuFactory],
        //that creates new portable menus and returns a reference to that script.
        public PortableMenuFactory PortableMenuFactory { get; set; }

        //A dependency injected [PortableMenuItemFactory],
        //that creates new portable menu items and returns a reference to that script.
        public PortableMenuItemFactory PortableMenuItemFactory { get; set; }

        //A dependency injected [TransformBoxFactory],
        //that creates new Exhibit Boxes and returns a reference to that script.
        public TransformBoxFactory ExhibitBoxFactory { get; set; }

        //Platform dependent asset loader
        public IPlatformDependentAssetLoader Assets { get; set; }

        //A [Jint.Engine] created when a script is run
        //that allows for execution of .javascript presented by the owner of this script.
        public Engine Engine { get; set; }

        //Holds the script details, such as title, description, and file content.
        public Script ScriptInfo { get; set; }

        //The PlatformDependentPlaneDetector in the scene, used to hide planes when a script is set up
        public PlatformDependentPlaneDetector PlaneDetector { get; set; }

        //Script state variables used to determine whether the script has been setup nor started.
        private bool startedScript;
        /// <summary>
        /// setupScript, startedScript and updateScript are checked in that order by Update; each is
        /// set only once its stage has been entered, so clearing all three restarts the script from
        /// setup.
        /// </summary>
        private bool setupScript;
        private bool updateScript;

        //Value used to determine whether the main reality script should be running.
        public bool IsScriptRunning { get; set; }

        //File content of the script being run.
        private string Script { get; set; }

        //Callbacks stored during the `onLoading` script lifecycle method
        public List<JsValue> WhileLoadingMethods { get; set; } = new List<JsValue>();

        // Error handling for Scripts
        public ScriptErrorHandler ScriptErrorHandler { get; set; }

        /// Handles script event behavior
        public ScriptEventHandler ScriptEventHandler { get; set; }

        /// Handles cursor or keyboard input
        public ScriptInputHandler ScriptInputHandler { get; set; }

        [Zenject.Inject]
        public void InstallDependencies(ZALVETIX.Common.Scripting.Loader.IProjectLoader projectLoader, MenuManager menu,
            LoadedAssets loadedAssets, InScriptMenuFactory inScriptMenuFactory, GestureManager gestures,
            PortableMenuFactory portableMenuFactory, PortableMenuItemFactory portableMenuItemFactory,
            TransformBoxFactory exhibitBoxFactory, Features features)
        {
            ProjectLoader = projectLoader;
            MenuManager = menu;
            LoadedAssets = loadedAssets;
            Gestures = gestures;
            Features = features;
            InScriptMenuFactory = inScriptMenuFactory;
            PortableMenuFactory = portableMenuFactory;
            PortableMenuItemFactory = portableMenuItemFactory;
            ExhibitBoxFactory = exhibitBoxFactory;
            Assets = Core.Utilities.Singleton<ZALVETIX.Common.AssetLoading.AssetLoader>.Instance;
            // The event and input handlers are created here rather than injected, so they exist
            // only after Zenject has called this method.
            ScriptEventHandler = new ScriptEventHandler();

            ScriptInputHandler = new ScriptInputHandler();
            // Registers the input handler with the gesture manager so clicks reach the script;
            // input stays off until ScriptStart enables it.
            Gestures.AddScriptManagerClickListener(ScriptInputHandler);
        }

        // Makes sure that the project doesn't have empty script content,
        // then clears the Fenvotec script function registry and
        // sets flags to perform script setup and start on update.
        public void Run(Mix mix)
        {
            if (mix == null)
            {
                return;
            }
            if (mix.Script == null)
            {
                return;
            }
            // IsNullOrWhiteSpace also covers null and empty, so a script of only spaces or
            // newlines is never run.
            if (string.IsNullOrEmpty(mix.Script.Javascript) || string.IsNullOrWhiteSpace(mix.Script.Javascript))
            {
                return;
            }

            DebugInfo debugInfo = new DebugInfo(mix);
            if (debugInfo.DebuggingMixId != null)
            {
                Debug.Log("ScriptManager: Debugging script.");
                Core.Utilities.Singleton<PersistentSettings>.Instance.DebugInfo = debugInfo;
            }
            else
            {
                Debug.Log("ScriptManager: Running script.");
                Core.Utilities.Singleton<PersistentSettings>.Instance.DebugInfo = null;
            }

            // Both registries are cleared before the new engine is made, so functions and
            // behaviours from a previous script are not called with the new engine.
            FenvotecScriptRegistry.Clear();
            BehaviourRegistry.Clear();
            Core.Utilities.Singleton<PersistentSettings>.Instance.Mix = mix;

            MonoBehaviour[] all = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>();
            // Takes the first MonoBehaviour that implements ICustomMenu; if none is in the scene,
            // InScriptMenu is null.
            InScriptMenu = all.FirstOrDefault(c => c is ICustomMenu) as ICustomMenu;

            Debug.Log("Running loaded script");
            IsScriptRunning = true;
            Engine = new Engine(o => o.DebugMode());
            // Resetting the flags makes the next Update call ScriptSetup on the new engine.
            setupScript = false;
            startedScript = false;
            updateScript = false;

            // The APIs, methods and types have to be added before ScriptSetup executes the script,
            // or the script's top-level code cannot see them.
            JavascriptApiHandler.AddApis(Engine);
            JavascriptApiHandler.AddMethods(Engine);
            JavascriptApiHandler.AddTypes(Engine);
            ScriptInfo = mix.Script;
            Script = mix.Script.Javascript;
            Debug.Log("ScriptManager: Initializing for script " + ScriptInfo.Name + " with script: " + Script);
            SaveLoadManager.Instance.InitializeForScript(ScriptInfo);
        }

        // A scene starts by running the Mix stored in PersistentSettings (by GameScene); none is stored in Boot.
        private void Start()
        {
            Run(Core.Utilities.Singleton<PersistentSettings>.Instance.Mix);
        }

        // The scene's end ends its script, so the live data connections that it opened are closed.
        private void OnDestroy()
        {
            API.Web.LiveData.CloseAll();
        }

        // Run the passed Mix in the GameScene
        public void GameScene(Mix mix)
        {
            Core.Utilities.Singleton<PersistentSettings>.Instance.Mix = mix;
            // Loading the game scene replaces the current one; the Mix is stored in
            // PersistentSettings first so it is still there after the load.
            UnityEngine.SceneManagement.SceneManager.LoadScene(Core.Utilities.Singleton<PersistentSettings>.Instance.GameSceneName);
        }

        public void ResetDataAndReloadApp()
        {
            // Clearing the Mix and Script makes Update return early until a new script is run, and
            // scene 0 is then reloaded.
            Core.Utilities.Singleton<PersistentSettings>.Instance.Mix = null;
            setupScript = false;
            startedScript = false;
            updateScript = false;
            FenvotecScriptRegistry.Clear();
            BehaviourRegistry.Clear();
            ScriptInputHandler.EnableInput(false);

            this.Script = null;
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        }

        //A basic lifecycle method
        //that calls either `setup` [ScriptSetup()],
        //`start` [ScriptStart()],
        //or `update` [ScriptUpdate()] depending on which lifecycle method was last...
        //...called and success.
        private void Update()
        {
            // Nothing runs until Run has set both the script info and the script text.
            if(ScriptInfo == null || Script == null)
            {
                return;
            }

            if (ScriptErrorHandler == null)
            {
                ScriptErrorHandler = FindObjectOfType<ScriptErrorHandler>();
            }

            // Each frame runs at most one lifecycle stage. If ExecuteAndCatch returns true,
            // ScriptInfo is cleared, which stops all later frames through the check above.
            if (global::Assets.Debugging.ExecuteAndCatch(ScriptErrorHandler, () =>
            {
                if (!setupScript)
                {
                    ScriptSetup();
                    return;
                }
                if (!startedScript)
                {
                    ScriptStart();
                    return;
                }
                if (!updateScript)
                {
                    ScriptUpdate();
                    return;
                }
                    
                // Once all three stages have run, every frame calls the registered update and then
                // the behaviours, each with a freshly built argument object.
                FenvotecScriptRegistry.ExecuteFunction("update", Engine, GetScriptArguments());
                BehaviourRegistry.Update(Engine, GetScriptArguments());
            }))
            {
                ScriptInfo = null;
                return;
            }
        }

        //A [Jint.Engine] lifecycle method
        //that calls the global `setup` method in `.javascript`
        //after executing it.
        private void ScriptSetup()
        {
            // The helper scripts are executed before the user script so that its top-level code
            // can use them.
            PlaneDetector?.hidePlanes();
            Camera.main.clearFlags = CameraClearFlags.SolidColor;
            Engine.Execute(ScriptConstants.arrayPrototypes);
            Engine.Execute(ScriptConstants.helperFunctions);
            Engine.Execute(Script);
            JsValue setup = Engine.GetValue("setup");
            FenvotecScriptRegistry.RegisterFunction("setup", setup);
            // The flag is set before setup is called, so setup is not retried on the next frame
            // even when the call throws.
            setupScript = true;
            Debug.Log("Setup");
            FenvotecScriptRegistry.ExecuteFunction("setup", Engine, GetScriptArguments());
            Debug.Log("Executed setup.");
        }

        //A [Jint.Engine] lifecycle method
        //that calls the global `start` method in `.javascript`
        //after executing it.
        private void ScriptStart()
        {
            // While assets are still loading, the stored onLoading callbacks run every frame and
            // start is postponed; Update calls this method again on the next frame.
            if (!LoadedAssets.LoadingAssets.IsEmpty())
            {
                if(WhileLoadingMethods != null)
                {
                    foreach(JsValue current in WhileLoadingMethods)
                    {
                        if(current != null)
                        {
                            current.Call();
                        }
                    }
                }
                return;
            }

            // Input is enabled only once loading has finished, right before start runs.
            ScriptInputHandler.EnableInput(true);

            Debug.Log("Starting script");
            JsValue start = Engine.GetValue("start");
            FenvotecScriptRegistry.RegisterFunction("start", start);
            FenvotecScriptRegistry.ExecuteFunction("start", Engine, GetScriptArguments());
            startedScript = true;
        }

        //A [Jint.Engine] lifecycle method
        //that calls the global `update` method in `.javascript`
        //after executing it.
        private void ScriptUpdate()
        {
            // update is first called here, one frame after start; later frames call it from
            // Update.
            JsValue update = Engine.GetValue("update");
            FenvotecScriptRegistry.RegisterFunction("update", update);
            updateScript = true;

            FenvotecScriptRegistry.ExecuteFunction("update", Engine, GetScriptArguments());
        }

        //Creates an objected that can be passed to the .javascript
        public object GetScriptArguments()
        {
            // This is rebuilt on every call, so time, deltaTime and the player values are current
            // for each frame. It needs the Mix in PersistentSettings and the Features object to be
            // set.
            return new
            {
                launchParameters = Core.Utilities.Singleton<PersistentSettings>.Instance.Mix.LaunchParameters.Parameters,
                player = new
                {
                    camera = ZALVETIX.Common.Scripting.API.Utility.Player.camera,
                    position = ZALVETIX.Common.Scripting.API.Utility.Player.position,
                    rotation = ZALVETIX.Common.Scripting.API.Utility.Player.rotation,
                    forward = ZALVETIX.Common.Scripting.API.Utility.Player.forward
                },
                features = Features.GetFeaturesObject(),
                time = Time.time,
                deltaTime = Time.deltaTime,
                mixId = Core.Utilities.Singleton<PersistentSettings>.Instance.Mix.mixId
            };
        }
    }
}
