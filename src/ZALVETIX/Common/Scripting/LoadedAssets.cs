/*
 * Keeps registries keyed by name for loaded assets and asset bundles, plus a list of names still
 * loading. Add methods replace any entry with the same name, lookups return null for unknown
 * names, and the counters return collection sizes as floats.
 */
using System;
using System.Collections.Generic;
using ZALVETIX.Common.Persistence;
using UnityEngine;
using Zenject;

namespace ZALVETIX.Common.Scripting
{
	public class LoadedAssets : MonoBehaviour
	{
		public List<string> LoadingAssets { get; private set; } = new List<string>();

		private Dictionary<string, AssetBundle> AssetBundles { get; set; } = new Dictionary<string, AssetBundle>();

		private Dictionary<string, AssetLoading.IAsset> Assets { get; set; } = new Dictionary<string, AssetLoading.IAsset>();

		private CacheManager CacheManager { get; set; }

		private SaveLoadManager SaveLoadManager { get; set; }

		/// <summary>
		/// Zenject calls this injection method to supply the CacheManager.
		/// </summary>
		[Inject]
		public void InstallDependencies(CacheManager cacheManager)
		{
			CacheManager = cacheManager;
		}

		public float NumberOfAssetsLoaded()
		{
			return Assets.Count;
		}

		public float NumberOfAssetsLoading()
		{
			return LoadingAssets.Count;
		}

		public void AddLoadingAsset(string name)
		{
			// Removing before adding moves a repeated name to the end, so the list holds each name
			// once.
			if (LoadingAssets.Contains(name))
			{
				LoadingAssets.Remove(name);
			}

			LoadingAssets.Add(name);
		}

		public void DoneLoadingAsset(string name)
		{
			if (LoadingAssets.Contains(name))
			{
				LoadingAssets.Remove(name);
			}
		}

		/// <summary>
		/// Empties only Assets; the bundles and the loading list are kept.
		/// </summary>
		public void Clear()
		{
			Assets.Clear();
		}

		public void AddAsset(string name, AssetLoading.IAsset asset)
		{
			if (Assets.ContainsKey(name))
			{
				Assets[name] = asset;
				return;
			}

			Assets.Add(name, asset);
		}

		public void AddAssetBundle(string name, AssetBundle ab)
		{
			if (AssetBundles.ContainsKey(name))
			{
				AssetBundles.Remove(name);
			}

			AssetBundles.Add(name, ab);
		}

		public AssetBundle GetAssetBundle(string name)
		{
			if (!AssetBundles.ContainsKey(name))
			{
				return null;
			}

			return AssetBundles[name];
		}
		
		public AssetLoading.IAsset GetAsset(string name)
		{
			if (!Assets.ContainsKey(name))
			{
				return null;
			}

			return Assets[name];
		}
	}
}
