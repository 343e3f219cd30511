/*
 * Drives single components and small scenes through a test host that steps frames. Each test
 * starts the app and adds or finds components. It then either advances a fixed number of frames or
 * runs until a condition holds, and checks positions, scales, activity flags, log output or
 * written files. Helpers make a named GameObject with one component and render a QR code both as a
 * TGA file and as screen pixels. Several tests change process-wide state (environment variables,
 * HOME, Screen.m_Pixels, simulated touches) and put part of it back before their asserts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets;
using Assets._Project.Scripts.Common.MobileInput;
using Assets._Project.Scripts.Common.SceneControllers;
using Assets._Project.Scripts.Common.Scripting.Loader;
using Assets._Project.Scripts.Common.UI;
using HoloToolkit.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZALVETIX.Common.Collections;
using ZALVETIX.Common.Controllers;
using ZALVETIX.Common.GameObjects;
using ZALVETIX.Common.GameObjects.Factories;
using ZALVETIX.Common.Input.Utility;
using ZALVETIX.Common.Scripting;
using ZALVETIX.Common.Scripting.Desktop;
using ZALVETIX.Common.Scripting.Loader;
using ZALVETIX.Common.UI;
using ZALVETIX.Common.UI.Effects;
using ZALVETIX.Common.UI.PortableMenu;
using ZALVETIX.Common.Utilities;
using ZALVETIX.Common.Utility;
using ZALVETIX.Desktop.UI;
using ZXing;
using ZXing.QrCode;
using Object = UnityEngine.Object;

namespace Tests
{
    public class ComponentJobTests
    {
        /// <summary>
        /// Makes a fresh GameObject called name at position (the origin when omitted) and returns
        /// the one T added to it, so each call yields a separate object.
        /// </summary>
        private static T Add<T>(string name, Vector3 position = default) where T : Component
        {
            var go = new GameObject(name);
            go.transform.position = position;
            return go.AddComponent<T>();
        }

        // A mix page with nothing to show, so the transition that opens it can be watched.
        private class Page : MonoBehaviour, IMixPage
        {
            public void RunMix() { }
            public void SetMix(Mix mix) { }
            public MonoBehaviour GetMonoBehaviour() => this;
            /// <summary>
            /// Ends on its first step, so a transition that waits on it completes at once.
            /// </summary>
            public IEnumerator PerformDisplayTransition(Vector3 startScale) { yield break; }
            public void SetBaseMixMenu(IPlatformDependentMixMenu menu) { }
        }

        /// <summary>
        /// Encodes text as a 300 by 300 QR code and returns it twice: as an uncompressed TGA byte
        /// array and as a full-screen Color32 buffer. In the buffer the code sits in the first 300
        /// rows and columns on a white background.
        /// </summary>
        private static (byte[] tga, Color32[] screen) Qr(string text)
        {
            var p = new BarcodeWriterPixelData { Format = BarcodeFormat.QR_CODE, Options = new QrCodeEncodingOptions { Width = 300, Height = 300 } }.Write(text);
            var tga = new List<byte> { 0, 0, 3, 0, 0, 0, 0, 0, 0, 0, 0, 0, 44, 1, 44, 1, 8, 0x20 };
            var screen = Enumerable.Repeat(new Color32(255, 255, 255, 255), Screen.width * Screen.height).ToArray();
            // Walks the code's pixels row by row from the top, appending each gray value after the
            // header and writing it with its row flipped into the screen buffer. Pixel i = 0 (the
            // code's top-left) lands at row 299, column 0, index 299 * Screen.width. The screen
            // must be at least 300 pixels wide and high for these indices to stay in their row and
            // in the array.
            for (int i = 0; i < 300 * 300; i++)
            {
                // Pixels holds four bytes per pixel, so i * 4 is the first byte of pixel i, kept
                // as the gray value.
                byte v = p.Pixels[i * 4];
                tga.Add(v);
                screen[(299 - i / 300) * Screen.width + i % 300] = new Color32(v, v, v, 255);
            }
            return (tga.ToArray(), screen);
        }

        /// <summary>
        /// Checks both QR loaders against the same callback. The webcam loader, pointed at the TGA
        /// through WEBCAM_IMAGE, hands its text over as the second argument and plays the scan
        /// sound. The screenshot loader hands the text from the screen buffer over as the first
        /// argument. A repeat scan with the buffer cleared reports nothing.
        /// </summary>
        [Fact]
        public void J16_ScannedQrCodesReachTheProjectCallback()
        {
            TestHost.Start(null);
            TestHost.Frames(1);
            string url = null, runUrl = null;
            // Records both arguments and returns an empty enumerator, so the loader gets a
            // coroutine with no steps to run.
            Func<string, string, IEnumerator> callback = (u, r) => { url = u; runUrl = r; return Enumerable.Empty<object>().GetEnumerator(); };
            var file = Path.Combine(TestHost.DataPath, "qr.tga");
            File.WriteAllBytes(file, Qr(TestHost.Url + "/api/mixes/manifest/shapes").tga);
            Environment.SetEnvironmentVariable("WEBCAM_IMAGE", file);
            var audio = Add<AudioSource>("Sounds");
            // Gives the player a clip to play on a confirmed scan, which the isPlaying assertion
            // below depends on.
            audio.gameObject.AddComponent<SoundEffectPlayer>().ScanConfirmed = new AudioClip();
            Add<QRCodeProjectLoader>("QR").LoadProject(callback);
            TestHost.RunUntil(() => runUrl != null, "the webcam code");
            // The webcam result arrives only as the run URL; the first argument stays null.
            Assert.Equal((null, TestHost.Url + "/api/mixes/manifest/shapes"), (url, runUrl));
            Assert.True(audio.isPlaying);
            runUrl = null;
            // The screen buffer is cleared right after this scan, so the repeat scan below finds
            // no code.
            Screen.m_Pixels = Qr("https://example.org/hello").screen;
            var shot = Add<ScreenshotQRCodeProjectLoader>("Shot");
            shot.LoadProject(callback);
            shot.StartScanning();
            TestHost.RunUntil(() => url != null, "the screen code");
            Screen.m_Pixels = null;
            Assert.Equal(("https://example.org/hello", null), (url, runUrl));
            url = null;
            shot.StartScanning();
            // 150 frames of scanning a screen without a code must leave url null.
            TestHost.Frames(150);
            Assert.Null(url);
        }

        /// <summary>
        /// Points HOME at a fresh temporary folder holding a Desktop directory, so the exported
        /// definitions file lands where the test can read it and not in the real home.
        /// </summary>
        [Fact]
        public void J17_TypeExporterWritesApiDefinitions()
        {
            var home = Environment.GetEnvironmentVariable("HOME");
            var desktop = Directory.CreateDirectory(Path.Combine(Directory.CreateTempSubdirectory("home").FullName, "Desktop"));
            Environment.SetEnvironmentVariable("HOME", desktop.Parent.FullName);
            TestHost.Start(null);
            TestHost.Frames(1);
            // The exporter is added after the first frame with export already set; the next frame
            // is when the file is expected.
            Add<TypeExporter>("Exporter").export = true;
            TestHost.Frames(1);
            // HOME is restored before any assertion, so a failed check leaves it unchanged.
            Environment.SetEnvironmentVariable("HOME", home);
            var dts = File.ReadAllText(Path.Combine(desktop.FullName, "ZALVETIX_TypeScriptDefinitions.d.ts"));
            Assert.All(new[] { "declare class FenvotecObject {", "declare class Vector {", "static find(name: string): FenvotecObject;", "    x: number;", "onReceiveData(callback: (arg1: string, arg2: any) => void): LiveDataConnection;" }, d => Assert.Contains(d, dts));
            // One signature per TypeScriptDefinitionProvidedBy attribute, as the ExampleClass fixture gives them.
            Assert.Contains("    wizz(arg1: string, arg2: number | null): boolean;\n    wizz(arg1: string): void;\n",
                ZALVETIX.Common.Scripting.TypeDefinitions.Generator.GenerateDefinitions(typeof(TypeExporter).Assembly, "ZALVETIX.Common.Scripting.TypeDefinitions.Test"));
        }

        /// <summary>
        /// Runs on one scene, in order: it boots with a key that yields five mix menu items, then
        /// checks the log toggle and the direction arrow, the minimize transition, the mix page's
        /// facing, and the restart back to the boot scene.
        /// </summary>
        [Fact]
        public void J18_StartMenuHelpers_LogDirectionArrowTransitionsRestart()
        {
            TestHost.Start("demo-key");
            TestHost.RunUntil(() => Object.FindObjectsOfType<DesktopMixMenuItem>().Length == 5, "five menu items");
            var log = Object.FindObjectOfType<DesktopLog>();
            // Toggle flips the active flag of this shown part each call: off after the first, on
            // after the second.
            var shown = log.log.gameObject;
            log.Toggle();
            Assert.False(shown.activeSelf);
            log.Toggle();
            Assert.True(shown.activeSelf);
            var arrow = new GameObject("Arrow");
            Add<ShowDirectionToMenu>("Direction").Arrow = arrow;
            // With the camera still at its start the arrow stays hidden.
            TestHost.Frames(2);
            Assert.False(arrow.activeSelf);
            // With the camera at z 300 the arrow turns on at z 301.5, 1.5 units ahead, and points
            // back along -z (forward.z below -0.9).
            Camera.main.transform.position = new Vector3(0, 0, 300);
            TestHost.Frames(1);
            Assert.True(arrow.activeSelf);
            Assert.Equal("(0.00, 0.00, 301.50)", arrow.transform.position.ToString());
            Assert.True(arrow.transform.forward.z < -0.9f);
            var items = Object.FindObjectsOfType<DesktopMixMenuItem>();
            var menu = Object.FindObjectOfType<DesktopMixMenu>();
            bool done = false;
            // Only the first item is kept; the callback sets done once the others are minimized.
            MenuTransitions.MinimizeOthersThenDisappear(menu, menu.GetComponent<ObjectCollection>(), items[0].gameObject, () => done = true);
            TestHost.RunUntil(() => done, "the others to minimize");
            // items.Select((i, k) => k == 0) gives true, false, false, false, false, the Display
            // state expected for each of the five items.
            Assert.Equal(items.Select((i, k) => k == 0), items.Select(i => i.Display.activeSelf));
            // The mix page opened from a tile away from the origin faces away from the camera, upright.
            menu.GetComponent<SphereBasedTagalong>().enabled = false;
            // With the tagalong off the menu stays where it is while the camera moves 3 units
            // left, 1 up and 2 back from item 0.
            Camera.main.transform.position = items[0].transform.position + new Vector3(-3, 1, -2);
            // Every page built from the prefab now carries Page, which the wait below looks for.
            Object.FindObjectOfType<DependencyInstaller>().DesktopScriptPagePrefab.AddComponent<Page>();
            MenuTransitions.TiledScriptsToSingleMixPage(menu, menu.GetComponent<ObjectCollection>(), items[0].gameObject,
                Object.FindObjectOfType<Zenject.SceneContext>().Container.Resolve<MixPageFactory>());
            TestHost.RunUntil(() => Object.FindObjectOfType<Page>() != null, "the mix page");
            var page = Object.FindObjectOfType<Page>().transform;
            var away = page.position - Camera.main.transform.position;
            // The page's forward must equal the horizontal part of the camera-to-page direction.
            // For a page at item 0, away is (3, -1, 2) and the target is (3, 0, 2) / 3.606 ≈
            // (0.832, 0, 0.555), which faces away from the camera with no tilt.
            Assert.True((page.forward - new Vector3(away.x, 0, away.z).normalized).magnitude < 1e-3f);
            // The restart must destroy the menu and bring up the boot scene's DesktopStartInit.
            log.Restart();
            TestHost.RunUntil(() => menu == null && Object.FindObjectOfType<DesktopStartInit>() != null, "the boot scene again");
        }

        /// <summary>
        /// Places each camera-relative helper at a known offset from the camera, runs one frame so
        /// they take their starting state, moves the angular one, runs another and checks the
        /// results.
        /// </summary>
        [Fact]
        public void J18_CameraRelativeHelpers_BillboardSizesCalibration()
        {
            TestHost.Start(null);
            TestHost.Frames(1);
            var c = Camera.main.transform.position;
            // Four units along +x from the camera, so the billboard's forward must end as +x,
            // pointing along the camera-to-billboard line.
            var bill = Add<Billboard>("Bill", c + new Vector3(4, 0, 0));
            var angular = Add<FixedAngularSize>("Angular", c + new Vector3(0, 0, 2));
            var parent = new GameObject("Parent").transform;
            parent.localScale = Vector3.one * 2;
            var scaled = Add<FixedScale>("Fixed");
            scaled.transform.SetParent(parent, false);
            // The parent doubles its scale, so FixedScale must cancel it: 1 / 2 gives the local
            // 0.5 checked below.
            scaled.parentToIgnore = parent;
            var onScreen = Add<FixedSizeOnScreen>("OnScreen", c + new Vector3(0, 0, 5));
            Add<CalibrationSpace>("Calibration", new Vector3(1, 2, 3));
            TestHost.Frames(1);
            // Moved from 2 to 4 units away, the object keeps its angular size, so its scale
            // doubles from the default 1 to 2.
            angular.transform.position = c + new Vector3(0, 0, 4);
            TestHost.Frames(1);
            Assert.True((bill.transform.forward - Vector3.right).magnitude < 1e-3f);
            Assert.Equal(2f, angular.transform.localScale.x, 3);
            Assert.Equal(0.5f, scaled.transform.localScale.y, 3);
            Assert.Equal(1.05f, onScreen.transform.localScale.z, 3);
            // The calibration matrix maps the origin to the CalibrationSpace object's position (1,
            // 2, 3).
            Assert.Equal(new Vector3(1, 2, 3), Shader.globalMatrices["CalibrationSpaceLocalToWorld"].MultiplyPoint(Vector3.zero));
        }

        /// <summary>
        /// Exercises several UI and touch helpers in one scene: the loading indicator, image
        /// fitting, mouse-over tracking, tab swiping, gestures with hit testing, and a particle
        /// effect that stops and then destroys itself.
        /// </summary>
        [Fact]
        public void J18_UiAndTouchHelpers_LoadingSwipeTouchEffects()
        {
            TestHost.Start(null);
            TestHost.Frames(1);
            var blur = Add<Image>("Blur");
            var loading = blur.gameObject.AddComponent<LoadingIndicator>();
            var spinner = loading.indicator = Add<Image>("Spinner");
            loading.indicatorTextures = new[] { new Sprite(), new Sprite() };
            var menu = new GameObject("Menu");
            loading.objectsToDisableWhileLoading = new[] { menu };
            // After 20 frames the listed menu must be off, the spinner must show a sprite and the
            // blur radius must be 10. Hide must undo all three in one frame.
            loading.Show();
            TestHost.Frames(20);
            Assert.True(!menu.activeSelf && spinner.sprite != null);
            Assert.Equal(10f, blur.material.GetFloat(Shader.PropertyToID("_Radius")));
            loading.Hide();
            TestHost.Frames(1);
            Assert.True(menu.activeSelf && !spinner.gameObject.activeSelf && !blur.enabled);
            var raw = Add<RawImage>("Raw");
            var frame = Add<RectTransform>("Frame");
            frame.sizeDelta = new Vector2(800, 600);
            raw.transform.SetParent(frame, false);
            raw.texture = new Texture2D(1920, 1080);
            // A 1920 by 1080 texture under an 800 by 600 frame must end at 480 by 270, keeping its
            // 16:9 aspect.
            raw.gameObject.AddComponent<ImageSizeToParent>();
            TestHost.Frames(1);
            Assert.True((raw.rectTransform.sizeDelta - new Vector2(480, 270)).magnitude < 0.01f);
            var over = Add<IsMouseOver>("Over");
            // Null event data is passed; isOver must follow enter and exit.
            over.OnPointerEnter(null);
            Assert.True(over.isOver);
            over.OnPointerExit(null);
            Assert.False(over.isOver);
            var fx = Add<SpecialEffect>("Fx");
            var particles = fx.gameObject.AddComponent<ParticleSystem>();
            int clicked = -1;
            var swipe = Add<TabSwipeManager>("Swipe");
            // Three tab buttons with only the first tab's object active. The leftward swipe below
            // must end with tab 1's button clicked.
            swipe.tabs = Enumerable.Range(0, 3).Select(i => Add<Button>("Tab" + i)).ToArray();
            swipe.tabs[1].onClick.AddListener(() => clicked = 1);
            swipe.tabObjectsToCheck = Enumerable.Range(0, 3).Select(i => { var g = new GameObject(); g.SetActive(i == 0); return g; }).ToArray();
            var cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
            var c = Camera.main.transform;
            // The cube sits 3 units ahead of the camera, so the touch at (640, 360) is expected to
            // hit it.
            cube.transform.position = c.position + c.forward * 3;
            var touch = Add<MobileInput>("Touch");
            var gestures = Add<GestureManager>("Gestures");
            gestures.Init(touch);
            TestHost.Frames(1);
            // One touch per frame: Began at x 640, then Moved to 900 and to 500, each move with a
            // delta of -10.
            foreach (var (x, phase) in new[] { (640, TouchPhase.Began), (900, TouchPhase.Moved), (500, TouchPhase.Moved) })
            {
                Input.SetTouches(new Touch { position = new Vector2(x, 360), deltaPosition = new Vector2(phase == TouchPhase.Began ? 0 : -10, 0), phase = phase });
                TestHost.Frames(1);
                // On Began the cube is the hit object and no manipulation runs. On each Moved,
                // manipulation runs and the hit object is no longer the cube.
                Assert.Equal((phase == TouchPhase.Moved, phase == TouchPhase.Began), (gestures.IsManipulating, touch.currentHitObject == cube));
            }
            Assert.Equal(1, clicked);
            Input.SetTouches(new Touch { position = new Vector2(500, 360), phase = TouchPhase.Ended });
            TestHost.Frames(1);
            // With no touches given, later frames see no touch at all.
            Input.SetTouches();
            // Right after the release, gestures stop but the particles still play; they must stop
            // within 35 frames and the effect object must be gone within 180 more.
            Assert.False(gestures.IsManipulating || particles.isStopped);
            TestHost.Frames(35);
            Assert.True(particles.isStopped && fx != null);
            TestHost.Frames(180);
            Assert.True(fx == null);
        }

        /// <summary>
        /// Builds a portable menu and an in-script menu through the scene container's factories and
        /// checks how they place their items. It also checks that an item's action fires once and
        /// that a destroyed item ignores clicks.
        /// </summary>
        [Fact]
        public void J18_PortableAndInScriptMenusLayOutTheirItems()
        {
            TestHost.Start(null);
            TestHost.Frames(1);
            var container = Object.FindObjectOfType<Zenject.SceneContext>().Container;
            var menu = container.Resolve<PortableMenuFactory>().Create().GetComponent<PortableMenu>();
            var items = Enumerable.Range(0, 3).Select(i => menu.InstantiateMenuItem(new Texture2D(2, 2), "Item" + i)).ToList();
            items.ForEach(menu.AddMenuItem);
            // Added items stay inactive until the menu is maximized.
            Assert.All(items, i => Assert.False(i.gameObject.activeSelf));
            menu.MaximizeMenu();
            // Three items are spread 0.1 apart around 0: -0.1, 0, 0.1.
            Assert.Equal(new[] { -0.1f, 0f, 0.1f }, items.Select(i => MathF.Round(i.transform.localPosition.x, 3)));
            menu.Remove(items[1]);
            TestHost.Frames(1);
            Assert.False(items[1].gameObject.activeSelf);
            // With the middle item gone the two left re-centre at -0.05 and 0.05.
            Assert.Equal(0.05f, items[2].transform.localPosition.x, 3);
            // GetAction raises the item's action; a destroyed item takes no more clicks.
            menu.transform.position = new Vector3(0, 0, 2);
            int fired = 0;
            items[0].ActionPerformed += (s, e) => fired++;
            items[0].GetAction()();
            var first = items[0].gameObject;
            // Only the item component is destroyed; its GameObject, kept in first, stays so the
            // click below lands on it and must not raise the action again.
            Object.Destroy(items[0]);
            TestHost.Frames(1);
            TestHost.Click(first.transform.position);
            Assert.Equal(1, fired);
            var inScript = container.Resolve<InScriptMenuFactory>().Create().GetComponent<DesktopInScriptMenu>();
            Enumerable.Range(0, 4).ToList().ForEach(i => inScript.AddTextMenuItem("T" + i, () => { }));
            // Four text items give six children under Objects, two more than the items themselves.
            Assert.Equal(6, inScript.transform.Find("Objects").childCount);
            Assert.Equal(0.3f, inScript.TopBar.transform.localPosition.y, 3);
            Assert.Equal(0.65f, inScript.Background.transform.localScale.y, 3);
        }

        /// <summary>
        /// Calls library helpers directly with fixed inputs and compares exact or rounded results.
        /// </summary>
        [Fact]
        public void J19_LibraryCallsGiveTheirDocumentedResults()
        {
            // With the same ends, a third argument of 1 gives the midpoint 7.5, and 0 gives the
            // target 10 exactly.
            Assert.Equal(7.5f, InterpolationUtilities.ExpDecay(5f, 10f, 1f, 1f), 4);
            Assert.Equal(10f, InterpolationUtilities.ExpDecay(5f, 10f, 0f, 1f));
            // Builds a Func from int.Parse(string) by reflection; "42" parses to 42.
            Assert.Equal(42, ((Func<string, int>)typeof(int).GetMethod("Parse", new[] { typeof(string) }).CreateDelegate())("42"));
            Assert.Equal(new[] { 1, 2 }, IEnumerableExtension.ToList(new[] { 1, 2 }));
            Assert.Equal("a b", Dummiesman.StringExtensions.Clean(" a\t  b "));
            var pixels = new Color32[1];
            // With four bytes per pixel and the flag true, the first and third bytes swap: 1, 2,
            // 3, 4 becomes (3, 2, 1, 4).
            Dummiesman.ImageLoaderHelper.FillPixelArray(pixels, new byte[] { 1, 2, 3, 4 }, 4, true);
            Assert.Equal(new Color32(3, 2, 1, 4), pixels[0]);
            var opaque = new Texture2D(2, 2);
            opaque.SetPixels32(Enumerable.Repeat(new Color32(1, 2, 3, 255), 4).ToArray());
            // A texture whose pixels all have alpha 255 comes back as RGB24.
            var rgb = Dummiesman.ImageLoaderHelper.VerifyFormat(opaque);
            Assert.Equal(TextureFormat.RGB24, rgb.format);
            Assert.Equal(new Color32(0, 2, 0, 1), Dummiesman.ImageUtils.ConvertToNormalMap(rgb).GetPixels32()[0]);
        }

        /// <summary>
        /// Runs a mix with empty hooks next to a one-triangle OBJ file, then checks the camera's
        /// view test and downloads the model through ObjFromStream.
        /// </summary>
        [Fact]
        public void J19_EngineLibraryCalls_CameraFovAndObjModel()
        {
            TestHost.AddMix("j19-lib", "function setup() {} function start() {} function update() {}");
            File.WriteAllText(Path.Combine(TestHost.PlatformData, "j19-lib", "tri.obj"), "o Tri\nv 0 0 0\nv 1 0 0\nv 0 1 0\nf 1 2 3\n");
            TestHost.Run("j19-lib");
            var camera = Camera.main;
            camera.transform.position = Vector3.zero;
            camera.transform.rotation = Quaternion.identity;
            // The camera sits at the origin facing +z, so every probe point is 5 units ahead.
            Func<float, float, bool> fov = (x, y) => camera.IsInFOV(new(x, y, 5));
            // At 5 units ahead, x 4 is inside the view while y 4 is not, so the horizontal reach
            // is wider than the vertical. x 7 and any point behind the camera are outside.
            Assert.Equal((true, true, false, false, false), (fov(0, 0), fov(4, 0), fov(0, 4), fov(7, 0), camera.IsInFOV(new(0, 0, -5))));
            Add<ObjFromStream>("Obj").url = TestHost.Url + "/api/mixes/files/j19-lib/tri.obj";
            TestHost.Frames(1);
            Assert.Null(TestHost.Find("Tri")); // the frame ends while the file downloads
            TestHost.RunUntil(() => TestHost.Find("Tri") != null, "the OBJ model");
            // The model is found by the name on its o line and holds the file's three vertices.
            Assert.Equal(3, TestHost.Find("Tri").GetComponent<MeshFilter>().sharedMesh.vertices.Length);
        }
    }
}
