/*
 * Contract for a camera source exposing its texture, size, play state, rotation, mirroring, euler
 * angles and scale. GetPixels takes a Color32 buffer and returns pixel data, and GetChecksum
 * returns an int.
 */
using UnityEngine;

namespace BarcodeScanner
{
    public interface IWebcam
    {
        Texture Texture { get; }
        int Width { get; }
        int Height { get; }

        void SetSize();
        bool IsReady();
        bool IsPlaying();
        void Play();
        void Stop();
        void Destroy();

        Color32[] GetPixels(Color32[] data);
        float GetRotation();
        bool IsVerticalyMirrored();
        Vector3 GetEulerAngles();
        Vector3 GetScale();
        int GetChecksum();
    }
}
