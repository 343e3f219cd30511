/*
 * Loads a local audio file into an AudioClip and builds a 3D sound GameObject from it. Load runs
 * LoadCoroutine, which picks a decoder by file extension and reads the file with a Unity web
 * request. Instantiate then copies the clip onto a new AudioSource, so it needs a finished load.
 */
using ZALVETIX.Common.AssetLoading;
using ZALVETIX.Common.Persistence;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace ZALVETIX.AssetLoader.IAssets
{
    public class SoundAsset : IAsset, IDisposable
    {
        public string Name { get; set; }
        public AudioClip AudioClip { get; private set; }

        public void Dispose()
        {
        }

        public IEnumerator Load(byte[] bytes, Action<IAsset> callback)
        {
            yield break;
        }

        public IEnumerator Load(string path, CacheManager manager, Action<IAsset> callback, string url = null)
        {
            yield return LoadCoroutine(path);
            // Delivered only with its clip; a failed request is only logged.
            if (AudioClip != null)
            {
                callback(this);
            }
        }

        public IEnumerator Load(string[] paths, CacheManager manager, Action<IAsset> callback)
        {
            yield break;
        }

        public IEnumerator LoadCoroutine(string path)
        {
            var type = AudioType.UNKNOWN;
            // The extension keeps its dot and is matched case-sensitively, so ".OGG" stays
            // UNKNOWN. The path must contain a dot, or Substring gets -1 and throws.
            var ext = path.Substring(path.LastIndexOf('.'));
            switch (ext)
            {
                case (".ogg"):
                    type = AudioType.OGGVORBIS;
                    break;
                case (".wav"):
                    type = AudioType.WAV;
                    break;
                case (".mp3"):
                    type = AudioType.MPEG;
                    break;
            }

            // Prefixing the path makes a file URL, so the clip is read from local disk.
            using (var uwr = UnityWebRequestMultimedia.GetAudioClip("file:///" + path, type))
            {
                yield return uwr.SendWebRequest();

                if (uwr.result == UnityWebRequest.Result.ConnectionError ||
                    uwr.result == UnityWebRequest.Result.ProtocolError)
                {
                    Debug.LogError(uwr.error);
                    yield break;
                }

                // On success AudioClip is set and named after the full path; on error it is left
                // unchanged.
                AudioClip = DownloadHandlerAudioClip.GetContent(uwr);
                AudioClip.name = path;
            }
        }

        public GameObject Instantiate(string name)
        {
            var prefab = new GameObject
            {
                name = name
            };

            var source = prefab.AddComponent<AudioSource>();
            // Priority 128 is mid-range on Unity's 0–256 scale. A spatialBlend of 1 makes the
            // sound fully 3D, attenuating between 1 and 3 units.
            source.priority = 128;
            source.volume = 0.47f;
            source.pitch = 1;
            source.spatialBlend = 1;
            source.dopplerLevel = 1;
            source.minDistance = 1;
            source.maxDistance = 3;
            source.clip = AudioClip;
            return prefab;
        }
    }
}
