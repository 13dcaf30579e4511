/*
 * Loads the bundle version manifest and starts the asset bundle managers. LoadAssetBundle sets the
 * server and CDN paths, picks a manifest source, and hands the JSON to InitBundleData.
 * InitBundleData parses it into a BundleVO, initializes VersionManager and CacheManager, sets
 * LoadManager.initialized, and then runs the stored callback. UpdateBundle ticks the bundle
 * managers and does nothing until that flag is set.
 */
using SELSAVIO;
using SELSAVIO.AssetBundles;
using SELSAVIO.MVC;
using System;
using System.IO;
using UnityEngine;


public class AssetBundleProxy : Proxy
{
	public static AssetBundleProxy Instance { get { return Facade.Instance.RetrieveProxy(NAME) as AssetBundleProxy; } }

    public const string VERSION_PATH = "assets/v1.0/ios/version.json";
    public const string BUNDLE_PATH = "assets/v1.0/ios/bundle/";

	public const string VERSION_PATH_ANDROID = "assets/v1.0/android/version.json";

	public const string BUNDLE_PATH_ANDROID = "assets/v1.0/android/bundle/";

    public const string VERSION_PATH_UWP = "assets/v1.0/uwp/version.json";

	public const string BUNDLE_PATH_UWP = "assets/v1.0/uwp/bundle/";

	public const string LOCAl_PATH_VERSION_PATH = "Json/android/version";

	public const string NAME = "AssetBundleProxy";
	private string versionUrl = string.Empty;
	private Action callBack;
	public AssetBundleProxy() : base(NAME) { }


	private void InitServerAddress() {
		// The version and bundle URLs are built from the Android paths. Bundles come from the
		// version server path and from the CDN path built on NetAPI.BUNDLE_SERVER.
		versionUrl = NetAPI.VERSION_SERVER+VERSION_PATH_ANDROID;
		BundleConfig.BUNDLE_SERVER_PATH = NetAPI.VERSION_SERVER+BUNDLE_PATH_ANDROID;
		BundleConfig.BUNDLE_CDN_PATH = NetAPI.BUNDLE_SERVER + BUNDLE_PATH_ANDROID;
	}


	public void LoadAssetBundle(Action callBack) {
		this.callBack = callBack;
		this.InitServerAddress();

		var path = FileSystem.CacheFilePath("bundle_version", GKGameVO.BundleCacheId);

		// Three manifest sources, in order: a cache breaker at or below 2 uses the manifest in
		// Resources; otherwise a cached file keyed by BundleCacheId; otherwise a download whose
		// tick-count query string avoids cached responses, and whose result is then written to
		// that cache file.
		if (GKGameVO.bundle_version_cachebreaker <= 2) {
			this.InitBundleData(Resources.Load<TextAsset>(LOCAl_PATH_VERSION_PATH).text);
		} else if (FileSystem.IsFileExists(path)) {
			this.InitBundleData(File.ReadAllText(path));
		} else {
			CoroutineSystem.Instance.SyncDownload(versionUrl + "?r=" + System.DateTime.Now.Ticks, (resp) =>
			{
				// Only a nonzero result counts as success. On failure InitBundleData is not
				// called, so the callback passed to LoadAssetBundle never runs.
				if (resp.result != 0)
				{
					var json = resp.data as string;
					this.InitBundleData(json);
					File.WriteAllText(path, json);
				}
			}, new DownLoadRequest() { Type = DownLoadType.TXT },false);
        }

	}

	private void InitBundleData(string json) {
		var bundleVO = JsonUtil.ToObject<BundleVO>(json);
		Singleton<VersionManager>.Instance.Init(bundleVO);
		Singleton<CacheManager>.Instance.Init(bundleVO);

		// Set after both managers are initialized, so UpdateBundle cannot tick them before their
		// data exists.
		Singleton<LoadManager>.Instance.initialized = true;

		if (this.callBack != null) {
			this.callBack();
		}

	}


	public void UpdateBundle() {
		if (Singleton<LoadManager>.Instance.initialized) {
			// Bundles is updated before LoadManager on every call.
			Singleton<Bundles>.Instance.OnUpdate();
			Singleton<LoadManager>.Instance.OnUpdate();
		}
	}

	public override void OnRegister()
	{
	}

	public override void OnRemove()
	{
	}
}
