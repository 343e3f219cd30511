/*
 * Lets scripts load assets from URLs by name, count them and create instances of them. load marks
 * the name as loading in the script manager's shared asset registry, then asks the asset loader to
 * fetch the URL. The completion callback renames the asset, registers it under that name, clears
 * its loading mark and, in the second overload, calls the script's callback. loadingCount and
 * loadedCount read that same registry, and create looks up an asset there by name, so create can
 * only find an asset once its load callback has run.
 */
using Assets._Project.Scripts.Common.Scripting.Mix;
using Jint;
using Jint.Native;
using Jint.Runtime;
using ZALVETIX.Common.AssetLoading;
using ZALVETIX.Common.GameObjects;
using ZALVETIX.Common.Scripting.API.Objects;
using ZALVETIX.Common.Scripting.API.Utility;
using System;

namespace ZALVETIX.Common.Scripting.API.Assets
{

    public static class Asset
    {
        public static float loadingCount { get { return Singleton<ScriptManager>.Instance.LoadedAssets.NumberOfAssetsLoading(); } }

        public static float loadedCount { get { return Singleton<ScriptManager>.Instance.LoadedAssets.NumberOfAssetsLoaded(); } }

        public static void load(string url, string assetName)
        { 
            // The name is marked as loading before the request starts, so loadingCount includes it
            // while the download is still pending.
            Singleton<ScriptManager>.Instance.LoadedAssets.AddLoadingAsset(assetName);
            Core.Utilities.Singleton<ZALVETIX.Common.AssetLoading.AssetLoader>.Instance.LoadAssetFromUrl(assetName, url, (asset) =>
            {
                asset.Name = assetName; // user may override any name given to them by the fed in value
                // The asset is registered before its loading mark is cleared, so as soon as it
                // stops counting as loading, create can find it by name.
                Singleton<ScriptManager>.Instance.LoadedAssets.AddAsset(assetName, asset);
                Singleton<ScriptManager>.Instance.LoadedAssets.DoneLoadingAsset(assetName);
            });
        }

        public static void load(string url, string assetName, Func<JsValue, JsValue[], JsValue> onAssetLoaded)
        {
            Singleton<ScriptManager>.Instance.LoadedAssets.AddLoadingAsset(assetName);
            Core.Utilities.Singleton<ZALVETIX.Common.AssetLoading.AssetLoader>.Instance.LoadAssetFromUrl(assetName, url, (asset) =>
            {
                asset.Name = assetName; // user may override any name given to them by the fed in value
                Singleton<ScriptManager>.Instance.LoadedAssets.AddAsset(assetName, asset);
                Singleton<ScriptManager>.Instance.LoadedAssets.DoneLoadingAsset(assetName);
                // The script callback runs last, after registration, so it can call
                // Asset.create(assetName) right away. It receives undefined as this and (url,
                // assetName) as its arguments.
                onAssetLoaded(JsValue.Undefined, new JsValue[] { url, assetName });
            });
        }

        public static FenvotecObject create(params JsValue[] jsParameters)
        {
            // assetName is a required string and instanceName is an optional string; other
            // arguments fail validation here.
            ScriptUtility.ValidateJsParameters(
                jsParameters,
                        "Asset.create",
                        new ParameterDefinition("assetName", Types.String, true),
                        new ParameterDefinition("instanceName", Types.String, false)
            );

            var assetName = jsParameters[0].AsString();
            var instanceName = "";

            // Without a second argument the instance name stays empty.
            if (jsParameters.Length > 1)
            {
                instanceName = jsParameters[1].AsString();
            }

            // An unknown name, or one whose load has not finished, gives null here, and the ?.
            // then skips Instantiate.
            var loadedAsset = Singleton<ScriptManager>.Instance.LoadedAssets.GetAsset(assetName);

            return (loadedAsset?.Instantiate(instanceName)).GetOrCreate<FenvotecObject>();
        }
    }
}
