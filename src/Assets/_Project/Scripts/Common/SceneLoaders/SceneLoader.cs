/*
 * Registers builders for two scenes under their names and creates each scene's objects in code
 * when the builder runs. Both builders start with BuildCommon. It makes the SceneContext and its
 * installer (filled by Prefabs.Fill), the shared manager objects, and a canvas holding the log,
 * then returns that canvas for the scene's own UI. Boot adds the script loader, a start-up object
 * set from the static fields, and an API-key input field with a Load button. Game_Desktop adds the
 * prefab utility and a custom menu of hidden buttons. The internal helpers are shared with Prefabs
 * through its static import.
 */
using System.Reflection;
using Assets._Project.Scripts.Common.Scripting.ErrorHandling;
using Assets._Project.Scripts.Common.UI;
using Assets._Project.Scripts.Desktop.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZALVETIX.Common.AssetLoading;
using ZALVETIX.Common.Controllers;
using ZALVETIX.Common.GameObjects.Utility;
using ZALVETIX.Common.Scripting;
using ZALVETIX.Common.Scripting.Desktop;

namespace Assets._Project.Scripts.Common.SceneLoaders
{
    /// <summary>
    /// Builds the scenes in code, as Unity would load them from the scene files: "Boot" (build
    /// index 0) and "Game_Desktop". The static fields are the Boot scene's DesktopStartInit
    /// inspector values.
    /// </summary>
    public static class SceneLoader
    {
        /// <summary>
        /// These values are copied into DesktopStartInit only when BuildBoot runs. Setting them
        /// afterwards does not change a Boot scene that is already built.
        /// </summary>
        public static string AutoRunScriptID;
        public static bool RequestMixId;
        public static bool RequestMiniDevsMixId;

        public static void RegisterScenes()
        {
            SceneManager.AddScene("Boot", BuildBoot);
            SceneManager.AddScene("Game_Desktop", BuildGame);
        }

        private static void BuildBoot()
        {
            Transform canvas = BuildCommon();
            new GameObject("ScriptLoader").AddComponent<ScriptLoader>();
            var init = new GameObject("DesktopStartInit").AddComponent<DesktopStartInit>();
            init.autoRunScriptID = AutoRunScriptID;
            init.requestMixId = RequestMixId;
            init.requestMiniDevsMixId = RequestMiniDevsMixId;

            var apiKey = Child("ApiKey", canvas);
            var input = apiKey.AddComponent<InputField>();
            apiKey.AddComponent<APIKeyLoader>();
            var apiKeyInput = apiKey.AddComponent<ApiKeyInput>();
            // The key component gets the InputField on its own object, and the Load button below
            // calls its Load method when clicked.
            apiKeyInput.input = input;
            MakeButton("LoadButton", canvas, "Load").onClick.AddListener(apiKeyInput.Load);
        }

        private static void BuildGame()
        {
            Transform canvas = BuildCommon();
            new GameObject("PrefabUtility").AddComponent<PrefabUtility>();

            var menu = Child("DesktopCustomMenu", canvas).AddComponent<DesktopCustomMenu>();
            menu.CustomMenu = Child("CustomMenu", menu.transform);
            menu.CustomizablePanels = new RectTransform[2];
            for (int p = 0; p < 2; p++)
            {
                var panel = Child("Panel" + p, menu.CustomMenu.transform);
                // Adding a RectTransform replaces the plain Transform of the new object, so the
                // panel can be stored in the RectTransform array.
                menu.CustomizablePanels[p] = panel.AddComponent<RectTransform>();
                // The result is two panels of four buttons each, eight in all. Each button has
                // empty text and a RawImage child, and all start inactive. Only the panels are
                // stored; the buttons are reached as the panels' children.
                for (int b = 0; b < 4; b++)
                {
                    var button = MakeButton("Button" + b, panel.transform, "");
                    Child("Image", button.transform).AddComponent<RawImage>();
                    button.gameObject.SetActive(false);
                }
            }
        }

        // The parts both scenes share; the SceneContext comes first so that its installers run
        // before any other Awake.
        private static Transform BuildCommon()
        {
            var context = new GameObject("SceneContext");
            context.AddComponent<Zenject.SceneContext>();
            Prefabs.Fill(context.AddComponent<DependencyInstaller>());

            // A PersistentSettings object is created only when none exists, so building a scene
            // while one is present does not add a second.
            if (Object.FindObjectOfType<PersistentSettings>() == null)
            {
                new GameObject("PersistentSettings").AddComponent<PersistentSettings>();
            }
            new GameObject("ScriptManager").AddComponent<ScriptManager>();
            new GameObject("ScriptErrorHandler").AddComponent<ScriptErrorHandler>();
            new GameObject("AssetLoader").AddComponent<AssetLoader>();
            new GameObject("EventSystem").AddComponent<EventSystem>();

            var canvas = new GameObject("Canvas");
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<GraphicRaycaster>();
            canvas.AddComponent<ScriptCanvas>();

            var log = Child("DesktopLog", canvas.transform);
            var scroll = Child("Log", log.transform);
            Child("Text", scroll.transform).AddComponent<Text>();
            var desktopLog = log.AddComponent<DesktopLog>();
            // The log text sits under the Log object, whose ScrollRect becomes DesktopLog's log.
            desktopLog.log = scroll.AddComponent<ScrollRect>();
            return canvas.transform;
        }

        internal static GameObject Child(string name, Transform parent, Vector3 position = default)
        {
            var go = new GameObject(name);
            // With worldPositionStays false the object keeps its local values, so the position
            // given below is relative to the parent. The default position is the parent's origin.
            go.transform.SetParent(parent, false);
            go.transform.localPosition = position;
            return go;
        }

        internal static TextMeshPro Label(string name, Transform parent, Vector3 position)
        {
            return Child(name, parent, position).AddComponent<TextMeshPro>();
        }

        internal static GameObject Primitive(PrimitiveType type, string name, Transform parent, Vector3 position, float scale, bool collider)
        {
            // CreatePrimitive adds a mesh, a renderer and a matching collider.
            var go = GameObject.CreatePrimitive(type);
            go.name = name;
            go.transform.SetParent(parent, false);
            go.transform.localPosition = position;
            go.transform.localScale = Vector3.one * scale;
            if (!collider)
            {
                // DestroyImmediate removes the collider at once. Destroy would leave it in place
                // until the end of the frame.
                Object.DestroyImmediate(go.GetComponent<Collider>());
            }
            return go;
        }

        // Sets a private [SerializeField] field, as the inspector does.
        internal static void Set(object target, string field, object value)
        {
            // The lookup covers public and non-public instance fields of the target's runtime
            // type. Static fields are not searched.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }

        private static Button MakeButton(string name, Transform parent, string text)
        {
            var go = Child(name, parent);
            go.AddComponent<Image>();
            // The label is a child Text, so a button made with an empty string shows no caption.
            Child("Text", go.transform).AddComponent<Text>().text = text;
            return go.AddComponent<Button>();
        }
    }
}
