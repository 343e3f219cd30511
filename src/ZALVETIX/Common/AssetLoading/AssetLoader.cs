using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Core.Utilities;
using ZALVETIX.AssetLoader.IAssets;
using ZALVETIX.Common.Persistence;
using UnityEngine;

namespace ZALVETIX.Common.AssetLoading
{
    // Loads images, sounds and videos. A URL is downloaded once into <persistentDataPath>/Cache and
    // read from there afterwards.
    public class AssetLoader : Singleton<AssetLoader>, IPlatformDependentAssetLoader
    {
        private static readonly string[] ImageTypes = { ".png", ".jpg", ".jpeg" };
        private static readonly string[] SoundTypes = { ".wav", ".ogg", ".mp3" };
        private static readonly string[] VideoTypes = { ".mp4", ".m4v", ".mov", ".webm", ".avi" };

        // Delivers the asset named name; one that could not be downloaded or loaded is only logged
        // and never delivered.
        public void LoadAssetFromUrl(string name, string url, Action<IAsset> callback)
        {
            var path = GetCachePath(url);
            Action<IAsset> named = asset =>
            {
                asset.Name = name;
                callback(asset);
            };

            if (File.Exists(path))
            {
                LoadAssetFromFile(path, named, url);
                return;
            }

            Singleton<CacheManager>.Instance.Download(url, path,
                () => LoadAssetFromFile(path, named, url));
        }

        // Picks the asset by the file's type and runs its Load; a missing file or one of another type
        // is only logged.
        public void LoadAssetFromFile(string path, Action<IAsset> callback, string originalUrl = null)
        {
            if (!File.Exists(path))
            {
                Debug.LogWarning("AssetLoader: no file " + path);
                return;
            }

            IAsset asset;
            var type = Path.GetExtension(path).ToLowerInvariant();
            if (ImageTypes.Contains(type))
            {
                asset = new ImageAsset();
            }
            else if (SoundTypes.Contains(type))
            {
                asset = new SoundAsset();
            }
            else if (VideoTypes.Contains(type))
            {
                // VideoAsset is a component; its object only holds it.
                asset = new GameObject("VideoAsset").AddComponent<VideoAsset>();
            }
            else
            {
                Debug.LogWarning("AssetLoader: unsupported file type of " + (originalUrl ?? path));
                return;
            }

            asset.Name = Path.GetFileNameWithoutExtension(path);
            StartCoroutine(asset.Load(path, Singleton<CacheManager>.Instance, callback, originalUrl));
        }

        // One file per URL, named by a hash of it and keeping its extension.
        private static string GetCachePath(string url)
        {
            var hash = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(url))).Substring(0, 32);
            var extension = "";
            try
            {
                extension = Path.GetExtension(new Uri(url).AbsolutePath).ToLowerInvariant();
            }
            catch (UriFormatException)
            {
            }

            return Path.Combine(Application.persistentDataPath, "Cache", hash + extension);
        }
    }
}
