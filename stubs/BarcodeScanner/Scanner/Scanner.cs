// Stand-in for the BarcodeScanner asset (kefniark): Scanner (webcam frames decoded each Update until a code is found).
using System;
using BarcodeScanner.Parser;
using BarcodeScanner.Webcam;

namespace BarcodeScanner.Scanner
{
    public class Scanner : IScanner
    {
        public event EventHandler StatusChanged;
        public event EventHandler OnReady;

        private ScannerStatus status = ScannerStatus.Initialize;
        private Action<string, string> callback;
        private UnityEngine.Color32[] pixels;

        public Scanner()
        {
            Settings = new ScannerSettings();
            Parser = new ZXingParser(Settings);
            Camera = new UnityWebcam();
        }

        public ScannerStatus Status
        {
            get { return status; }
            private set
            {
                if (status == value)
                    return;
                status = value;
                StatusChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public IParser Parser { get; private set; }
        public IWebcam Camera { get; private set; }
        public ScannerSettings Settings { get; private set; }

        public void Scan(Action<string, string> Callback)
        {
            if (Status == ScannerStatus.Initialize)
                throw new InvalidOperationException("Scanner: the camera is not ready yet (wait for OnReady)");
            callback = Callback;
            Status = ScannerStatus.Running;
        }

        public void Stop()
        {
            callback = null;
            if (Status == ScannerStatus.Running)
                Status = ScannerStatus.Paused;
        }

        /// <summary>
        /// In this stub, decoding happens on each Update while the scanner is running and the
        /// camera plays. The asset's Scanner can instead decode on a background thread, at an
        /// interval set in ScannerSettings.
        /// </summary>
        public void Update()
        {
            if (Status == ScannerStatus.Initialize)
            {
                if (Camera.IsReady())
                {
                    Status = ScannerStatus.Paused;
                    OnReady?.Invoke(this, EventArgs.Empty);
                }
                return;
            }
            if (Status != ScannerStatus.Running || !Camera.IsPlaying())
                return;
            pixels = Camera.GetPixels(pixels);
            var result = Parser.Decode(pixels, Camera.Width, Camera.Height);
            if (result == null)
                return;
            var found = callback;
            Stop();
            found?.Invoke(result.Type, result.Value);
        }

        public void Destroy()
        {
            Stop();
            Camera.Destroy();
        }
    }
}
