/*
 * Loads a project by scanning a QR code with the device camera. LoadProject starts the camera and
 * stores the callback; when the scanner reports ready, RestartTime is set to the current time, and
 * the next Update starts a scan and resets RestartTime to 0. RestartTime therefore acts as a
 * one-shot timer, with 0 meaning no scan pending. A scanned value is handed to the callback as a
 * coroutine in one of its two arguments, and the scanner is then destroyed.
 */
using System;
using System.Collections;
using BarcodeScanner;
using BarcodeScanner.Scanner;
using JetBrains.Annotations;
using ZALVETIX.Common.Scripting.Loader;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets._Project.Scripts.Common.Scripting.Loader
{    
    public class QRCodeProjectLoader : MonoBehaviour, IProjectLoader
    {
        private IScanner BarcodeScanner;
        private float RestartTime;

        [CanBeNull]
        private Func<string, string, IEnumerator> ProjectUrlCallback { get; set; }

        public void LoadProject(Func<string, string, IEnumerator> projectUrlCallback)
        {
            BeginScanning();
            // The callback is stored after BeginScanning, but it is only read inside a scan
            // result, which cannot occur until a later Update has started the scanner.
            ProjectUrlCallback = projectUrlCallback;
        }

        private void BeginScanning()
        {
            // Create a basic scanner
            BarcodeScanner = new Scanner();
            BarcodeScanner.Camera.Play();

            BarcodeScanner.OnReady += (sender, arg) =>
            {
                // Arms the timer so the scan starts on the next Update rather than inside the
                // scanner's own ready event.
                RestartTime = Time.realtimeSinceStartup;
            };
        }

        private void StartScanner()
        {
            BarcodeScanner.Scan((barCodeType, barCodeValue) =>
            {
                Debug.Log("Code scanned: " + barCodeValue);
                // The scanner is stopped before handling the value so the same code is not
                // reported again while the callback runs.
                BarcodeScanner.Stop();
                if (IsCorrectQRCode(barCodeValue))
                {
                    SoundEffectPlayer.PlayScanConfirmed();
                    var scriptRunQRCode = IsScriptRunQRCode(barCodeValue);
                    // Script-run codes, those containing "mixes/mixscript" or "mixes/manifest", go
                    // in the second argument and all other codes in the first; the unused argument
                    // is null.
                    StartCoroutine(ProjectUrlCallback(scriptRunQRCode ? null : barCodeValue, scriptRunQRCode ? barCodeValue : null));
                    StartCoroutine(StopCamera(() =>
                    {
                    }));
                }
                else
                {
                    RestartTime = Time.realtimeSinceStartup + 1f;
                }
            });
        }


        private bool IsScriptRunQRCode(string barCodeValue)
        {
            return barCodeValue.Contains("mixes/mixscript") || barCodeValue.Contains("mixes/manifest");
        }

        private bool IsCorrectQRCode(string barCodeValue)
        {
            return true;
        }

        private void Update()
        {
            BarcodeScanner?.Update();
            
            // 0 means idle; any other value is the real time after which a scan should begin.
            if (RestartTime != 0 && RestartTime < Time.realtimeSinceStartup)
            {
                StartScanner();
                RestartTime = 0;
            }
        }

        public void ClickBack()
        {
            StartCoroutine(StopCamera(() =>
            {
                // The scene change waits until StopCamera has destroyed the scanner and paused
                // briefly.
                SceneManager.LoadScene("Boot");
            }));
        }

        public IEnumerator StopCamera(Action callback)
        {
            // Stop Scanning
            BarcodeScanner?.Destroy();
            // Cleared so that Update's null-conditional call stops driving the destroyed scanner.
            BarcodeScanner = null;
            yield return new WaitForSeconds(0.1f);
            callback();
        }
    }
}
