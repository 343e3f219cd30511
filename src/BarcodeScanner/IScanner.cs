/*
 * Contract for a scanner that pairs an IParser with an IWebcam and raises status and ready events.
 * Scan reports its results through a two-string callback.
 */
using System;
using BarcodeScanner.Scanner;

namespace BarcodeScanner
{
    public interface IScanner
    {
        event EventHandler StatusChanged;
        event EventHandler OnReady;

        ScannerStatus Status { get; }
        IParser Parser { get; }
        IWebcam Camera { get; }
        ScannerSettings Settings { get; }

        void Scan(Action<string, string> Callback);
        void Stop();
        void Update();
        void Destroy();
    }
}
