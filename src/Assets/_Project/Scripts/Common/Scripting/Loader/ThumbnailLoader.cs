/*
 * Supplies a script's thumbnail as a Texture2D, caching it on disk as Thumbnail.png in a
 * per-script folder under Scripts in the persistent data path. A cached file is loaded directly.
 * Otherwise a string containing "http" that is not a data URI is downloaded to the cache path and
 * then loaded, and anything else is treated as a base64 data URI, decoded and written to that path
 * first. The callback runs only when the loaded asset yields a non-null Image. Exceptions thrown
 * during the synchronous part are logged and swallowed, and in that case the callback is not
 * called.
 */
using Core.Utilities;
using ZALVETIX.Common.AssetLoading;
using ZALVETIX.Common.Persistence;
using System;
using System.IO;
using UnityEngine;

namespace Assets._Project.Scripts.Common.Scripting.Loader
{
    public static class ThumbnailLoader
    {
        public static void LoadThumbnail(string scriptId, string thumbnail, Action<Texture2D> callback)
        {
            try
            {
                var cachedScriptPath =
                    SaveLoadManager.GetOrCreateDirectory(Application.persistentDataPath, "Scripts", scriptId);
                // Once this file exists, later calls for the same scriptId reuse it and ignore the
                // thumbnail argument entirely.
                var thumbnailPath = Path.Combine(cachedScriptPath, "Thumbnail.png");

                /* Only load the thumbnail if its not already cached */
                if (!File.Exists(thumbnailPath))
                {
                    Debug.Log("Fetching " + thumbnail);

                    /* Check is the thumbnail is a url or a base64 string */
                    if (thumbnail.Contains("http") && !thumbnail.StartsWith("data:image"))
                    {
                        // Download completes asynchronously, and the file is loaded only in its
                        // completion callback, once it has been written to thumbnailPath.
                        ZALVETIX.Common.GameObjects.Singleton<CacheManager>.Instance.Download(thumbnail, thumbnailPath, () =>
                        {
                            Singleton<AssetLoader>.Instance.LoadAssetFromFile(thumbnailPath, asset =>
                            {
                                // The null-conditional guards against a null asset, so a failed
                                // load leaves the callback uncalled rather than passing null.
                                if (((ImageAsset)asset)?.Image != null)
                                {
                                    callback(((ImageAsset)asset).Image);
                                }
                            }, null);
                        });
                    }
                    else
                    {
                        /* Decode base64 image */
                        var base64 = thumbnail.Split(',')[1];
                        // Split(',')[1] takes the text between the first and second comma, which
                        // for a data URI such as "data:image/png;base64,<payload>" is the payload;
                        // a string with no comma throws and ends in the catch below.
                        byte[] bytes = Convert.FromBase64String(base64);
                        CacheManager.WriteToDisk(thumbnailPath, bytes);
                        Singleton<AssetLoader>.Instance.LoadAssetFromFile(thumbnailPath, asset =>
                        {
                            if (((ImageAsset)asset)?.Image != null)
                            {
                                callback(((ImageAsset)asset).Image);
                            }
                        }, null);
                    }
                }
                else
                {
                    Singleton<AssetLoader>.Instance.LoadAssetFromFile(thumbnailPath, asset =>
                    {
                        if (((ImageAsset)asset)?.Image != null)
                        {
                            callback(((ImageAsset)asset).Image);
                        }
                    }, null);
                }
            }
            catch (Exception e)
            {
                Debug.Log($"ThumbnailLoader.LoadThumbnail exception: {e}");
            }
        }
    }
}
