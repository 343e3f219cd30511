using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

namespace ZALVETIX.Common.Persistence
{
    // Downloads files into the local cache.
    public class CacheManager : MonoBehaviour
    {
        // Callbacks waiting for the download to each path that is under way.
        private readonly Dictionary<string, Action> downloads = new Dictionary<string, Action>();

        // Downloads url to path, then calls done. done is also called when the download failed; the
        // file is then missing. A second request for a path being downloaded waits for the first.
        public void Download(string url, string path, Action done)
        {
            if (downloads.ContainsKey(path))
            {
                downloads[path] += done;
                return;
            }

            downloads[path] = done;
            StartCoroutine(DownloadToFile(url, path));
        }

        private IEnumerator DownloadToFile(string url, string path)
        {
            using (var request = UnityWebRequest.Get(url))
            {
                yield return request.SendWebRequest();

                if (request.result == UnityWebRequest.Result.ConnectionError ||
                    request.result == UnityWebRequest.Result.ProtocolError)
                {
                    Debug.LogWarning("CacheManager: download of " + url + " failed: " + request.error);
                }
                else
                {
                    try
                    {
                        WriteToDisk(path, request.downloadHandler.data);
                    }
                    catch (Exception e)
                    {
                        Debug.LogWarning("CacheManager: could not write " + path + ": " + e.Message);
                    }
                }
            }

            var done = downloads[path];
            downloads.Remove(path);
            done?.Invoke();
        }

        // Writes the bytes to path, creating its folder; a file of that name is replaced.
        public static void WriteToDisk(string path, byte[] bytes)
        {
            var directory = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }

            File.WriteAllBytes(path, bytes);
        }
    }
}
