/*
 * Contract to load an IAsset from a file path or from a named URL, delivering it through a
 * callback.
 */
using System;
using ZALVETIX.Common.Persistence;

namespace ZALVETIX.Common.AssetLoading
{
    public interface IPlatformDependentAssetLoader
    {
        void LoadAssetFromFile(string path, Action<IAsset> callback, string originalUrl = null);
        void LoadAssetFromUrl(string name, string url, Action<IAsset> callback);
    }
    
}
