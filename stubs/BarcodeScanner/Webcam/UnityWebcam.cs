// Stand-in for the BarcodeScanner asset (kefniark): UnityWebcam; frames come from the image file named by env WEBCAM_IMAGE.
using System;
using System.IO;
using UnityEngine;

namespace BarcodeScanner.Webcam
{
    public class UnityWebcam : IWebcam
    {
        private Texture2D frame;
        private string framePath;
        private DateTime frameTime;
        private bool playing;
        private bool warned;

        public Texture Texture
        {
            get { return Frame(); }
        }

        public int Width
        {
            get { return Frame()?.width ?? 0; }
        }

        public int Height
        {
            get { return Frame()?.height ?? 0; }
        }

        public void SetSize()
        {
        }

        public bool IsReady()
        {
            return playing && Frame() != null;
        }

        public bool IsPlaying()
        {
            return playing;
        }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }

        public void Destroy()
        {
            playing = false;
            frame = null;
            framePath = null;
        }

        public Color32[] GetPixels(Color32[] data)
        {
            var texture = Frame();
            if (texture == null)
                return data;
            var pixels = texture.GetPixels32();
            if (data == null || data.Length != pixels.Length)
                return pixels;
            Array.Copy(pixels, data, pixels.Length);
            return data;
        }

        /// <summary>
        /// This stub fixes rotation, mirroring, angles and scale; the asset's UnityWebcam derives
        /// them from its WebCamTexture.
        /// </summary>
        public float GetRotation()
        {
            return 0f;
        }

        public bool IsVerticalyMirrored()
        {
            return false;
        }

        public Vector3 GetEulerAngles()
        {
            return Vector3.zero;
        }

        public Vector3 GetScale()
        {
            return Vector3.one;
        }

        public int GetChecksum()
        {
            var texture = Frame();
            return texture == null ? 0 : HashCode.Combine(framePath, frameTime, texture.width, texture.height);
        }

        /// <summary>
        /// The asset's UnityWebcam reads a WebCamTexture; here the file is decoded again only when
        /// its path or last write time changes.
        /// </summary>
        private Texture2D Frame()
        {
            var path = Environment.GetEnvironmentVariable("WEBCAM_IMAGE");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                if (playing && !warned)
                    Debug.LogWarning("UnityWebcam: no camera image (set WEBCAM_IMAGE to an image file)");
                warned = true;
                return null;
            }
            var time = File.GetLastWriteTimeUtc(path);
            if (frame == null || path != framePath || time != frameTime)
            {
                var texture = new Texture2D(2, 2);
                if (!texture.LoadImage(File.ReadAllBytes(path)))
                    return null;
                frame = texture;
                framePath = path;
                frameTime = time;
            }
            return frame;
        }
    }
}
