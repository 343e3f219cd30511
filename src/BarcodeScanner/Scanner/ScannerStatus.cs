/*
 * Lists three scanner states reported through IScanner.Status: Initialize, Running and Paused.
 */
namespace BarcodeScanner.Scanner
{
    public enum ScannerStatus
    {
        Initialize,
        Running,
        Paused
    }
}
