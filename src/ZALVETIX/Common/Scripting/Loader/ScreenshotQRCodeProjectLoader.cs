/*
 * Scans the rendered screen for a QR code about once per second and hands the decoded text to a
 * stored callback. LoadProject only saves the callback, and StartScanning clears the last value
 * and turns scanning on, so LoadProject must be called first or a successful scan calls a null
 * callback. Update starts RecordFrame, which waits for the end of the frame, copies the screen
 * into a texture and decodes it with ZXingParser. A decoded script or manifest link goes to the
 * callback as its second argument, and any other text goes as its first. Either way, scanning then
 * stops.
 */
namespace ZALVETIX.Common.Scripting.Loader {
    using BarcodeScanner.Parser;
    using System;
    using System.Collections;
    using UnityEngine;

    [Serializable]
    internal class FileGuidRef {
        public string FileDirectory;
        public System.Collections.Generic.List<string> ScriptIdsThatReference;
    }

    public class ScreenshotQRCodeProjectLoader : MonoBehaviour, IProjectLoader {
        private float InvokeInterval { get; set; } = 1.0f;

        /// <summary>
        /// Stays true for the whole of RecordFrame, including the wait until end of frame, so
        /// Update never starts a second scan while one is pending.
        /// </summary>
        private bool InProgress;
        private bool Running { get; set; }
        private Func<string, string, IEnumerator> Callback { get; set; }
        private float LastInvoke { get; set; }
        private Texture2D Image { get; set; }
        private ZXingParser Parser { get; set; }
        private string Value { get; set; }

        private void Start() {
            Debug.Log("ScreenshotQRCodeProjectLoader: Started screenshot project loader");
            // Sized to the screen at Start; ScanScreen sizes it again when the screen changes.
            Image = new Texture2D(Screen.width, Screen.height);
            Parser = new ZXingParser(new BarcodeScanner.ScannerSettings());
        }

        private void Update() {
            if (!Running)
                return;

            if (InProgress)
                return;

            // The comparison is strict, so a scan starts only once more than InvokeInterval
            // seconds have passed. For example, after a scan at 3.0 s the next one starts on the
            // first frame after 4.0 s.
            if (Time.time - LastInvoke <= InvokeInterval)
                return;

            LastInvoke = Time.time;
            // The coroutine is started by its name as a string, so renaming RecordFrame requires
            // changing this string too.
            StartCoroutine("RecordFrame");
        }

        private IEnumerator RecordFrame() {
            InProgress = true;
            // ReadPixels must run after the frame has finished rendering, so the capture waits for
            // end of frame.
            yield return new WaitForEndOfFrame();

            ScanScreen();

            // Value stays null until some scan since the last StartScanning has decoded text.
            if (Value != null) {
                if (IsScriptRunQRCode(Value)) {
                    Debug.Log("ScreenshotQRCodeProjectLoader: Found script run QR code: " + Value);
                    this.Running = false;
                    StartCoroutine(Callback(null, Value));
                    InProgress = false;
                    yield break;
                }

                // Any decoded text that is not a script or manifest link is passed as the first
                // argument.
                this.Running = false;
                StartCoroutine(Callback(Value, null));
                InProgress = false;
                yield break;
            }

            InProgress = false;
        }

        private void ScanScreen() {
            // ReadPixels copies a screen-sized rectangle, so the texture is rebuilt whenever the
            // resolution changes. The old texture is destroyed to release it.
            if (Image.width != Screen.width || Image.height != Screen.height) {
                Destroy(Image);
                Image = new Texture2D(Screen.width, Screen.height);
            }
            Image.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
            Image.Apply();

            var result = ScanImage(Image);
            // Failed decodes leave Value unchanged; StartScanning clears it for each run.
            if (result?.Value != null)
                Value = result.Value;
        }

        private ParserResult ScanImage(Texture2D image) {
            return Parser.Decode(image.GetPixels32(), image.width, image.height);
        }

        /// <summary>
        /// Renders Camera.main at a quarter of the display resolution into a temporary render
        /// texture and reads it back, so 1920x1080 gives 480x270. The camera target and the active
        /// render texture are reset afterwards so normal rendering resumes, and the caller owns the
        /// returned texture.
        /// </summary>
        private Texture2D CaptureScreenshot() {
            var width = (int)(Screen.currentResolution.width / 4.0f);
            var height = (int)(Screen.currentResolution.height / 4.0f);

            var screenRenderTexture = new RenderTexture(width, height, 24);
            Camera.main.targetTexture = screenRenderTexture;
            Texture2D screenShot = new Texture2D(width, height, TextureFormat.RGB24, false);

            Camera.main.Render();

            RenderTexture.active = screenRenderTexture;
            screenShot.ReadPixels(new Rect(0, 0, width, height), 0, 0);

            Camera.main.targetTexture = null;
            RenderTexture.active = null;

            Destroy(screenRenderTexture);

            return screenShot;
        }

        private Boolean IsScriptRunQRCode(String barCodeValue) {
            // Matches either substring anywhere in the text.
            return barCodeValue.Contains("mixes/mixscript") || barCodeValue.Contains("mixes/manifest");
        }

        public void LoadProject(Func<string, string, IEnumerator> projectUrlCallback) {
            Callback = projectUrlCallback;
        }
        public void StartScanning() {
            // Cleared so that a result from an earlier run is not delivered again.
            Value = null;
            Running = true;
        }

        /// <summary>
        /// Only stops new scans from starting in Update. A RecordFrame already waiting for end of
        /// frame can still decode and invoke the callback.
        /// </summary>
        public void StopScanning() {
            Running = false;
        }
    }
}
