/*
 * Contract for a disposable asset with coroutine loaders that read from bytes, from one path or
 * from several paths through a CacheManager. Each loader reports the loaded IAsset to a callback,
 * and the asset can be instantiated as a named GameObject.
 */
using ZALVETIX.Common.Persistence;
using System;
using System.Collections;
using UnityEngine;

namespace ZALVETIX.Common.AssetLoading
{
    public interface IAsset: IDisposable
    {
        IEnumerator Load(byte[] bytes, Action<IAsset> callback);
        
        IEnumerator Load(String path, CacheManager manager, Action<IAsset> callback, String originalUrl = null);

        IEnumerator Load(String[] paths, CacheManager manager, Action<IAsset> callback);

        GameObject Instantiate(string name);
        
        String Name
        {
            get; set;
        }
    }
}
