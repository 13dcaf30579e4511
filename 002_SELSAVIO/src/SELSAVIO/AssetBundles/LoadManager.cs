using System;
using System.Collections.Generic;
using UnityEngine;

namespace SELSAVIO.AssetBundles
{
    /// <summary>
    /// Fetches the bundles that assets live in, with the bundles of their dependencies: from the
    /// disk cache, else from the CDN, else from the bundle server. A Load hands the asset (or null)
    /// to its callback once its bundles are in; a Cache only puts the bundles in the disk cache.
    /// OnUpdate, run every frame once initialized, moves the downloads on.
    /// </summary>
    public class LoadManager : Singleton<LoadManager>
    {
        public enum LoadType
        {
            Load,
            Cache,
        }

        private const int MAX_DOWNLOADS = 4;

        public bool initialized = false;

        private class Job
        {
            public string assetName;
            public Type type;
            public Action<UnityEngine.Object> callback;
            public LoadType loadType;
            public List<string> urls = new List<string>();
        }

        private class Download
        {
            public string url;
            public string serverUrl;
            public WWW www;
            public bool fromServer;
        }

        private readonly Dictionary<string, AssetBundle> loaded = new Dictionary<string, AssetBundle>();
        private readonly HashSet<string> failed = new HashSet<string>();
        private readonly Dictionary<string, string> queued = new Dictionary<string, string>();      // cdn url to server url, waiting
        private readonly List<string> queueOrder = new List<string>();
        private readonly List<Download> downloads = new List<Download>();
        private readonly List<Job> jobs = new List<Job>();

        /// <summary>
        /// An asset the version list doesn't hold is answered with null at once.
        /// </summary>
        public void Load(string assetName, Type type, Action<UnityEngine.Object> callback, LoadType loadType)
        {
            VersionManager version = VersionManager.Instance;
            if (!version.IsInVersion(assetName))
            {
                if (callback != null)
                    callback(null);
                return;
            }

            Job job = new Job() { assetName = assetName, type = type, callback = callback, loadType = loadType };
            AddUrl(job, version.GetCdnURL(assetName), version.GetServerURL(assetName));
            string[] deps = version.GetDepAssets(assetName);
            if (deps != null)
            {
                foreach (string dep in deps)
                {
                    if (version.IsInVersion(dep))
                        AddUrl(job, version.GetCdnURL(dep), version.GetServerURL(dep));
                }
            }
            jobs.Add(job);
        }

        private void AddUrl(Job job, string url, string serverUrl)
        {
            if (job.urls.Contains(url))
                return;

            job.urls.Add(url);
            failed.Remove(url);
            if (loaded.ContainsKey(url) || queued.ContainsKey(url) || downloads.Exists(d => d.url == url))
                return;

            if (CacheManager.Instance.IsCached(url))
            {
                // A cached bundle is read when a Load needs it; a Cache has nothing left to do.
                if (job.loadType == LoadType.Load)
                    loaded[url] = AssetBundle.LoadFromMemory(CacheManager.Instance.Read(url));
                return;
            }

            queued[url] = serverUrl;
            // Bundles that something waits to show go before the background ones.
            if (job.loadType == LoadType.Load)
                queueOrder.Insert(0, url);
            else
                queueOrder.Add(url);
        }

        public void OnUpdate()
        {
            for (int i = downloads.Count - 1; i >= 0; i--)
            {
                Download download = downloads[i];
                if (!download.www.isDone)
                    continue;

                if (download.www.error == null)
                {
                    downloads.RemoveAt(i);
                    CacheManager.Instance.Save(download.url, download.www.bytes);
                    if (jobs.Exists(job => job.loadType == LoadType.Load && job.urls.Contains(download.url)))
                        loaded[download.url] = download.www.assetBundle;
                }
                else if (!download.fromServer && !string.IsNullOrEmpty(download.serverUrl))
                {
                    Debug.LogError("[Bundle download failed] " + download.url + " " + download.www.error);
                    download.www.Dispose();
                    download.fromServer = true;
                    download.www = new WWW(download.serverUrl);
                }
                else
                {
                    Debug.LogError("[Bundle download failed] " + download.serverUrl + " " + download.www.error);
                    downloads.RemoveAt(i);
                    download.www.Dispose();
                    failed.Add(download.url);
                }
            }

            while (downloads.Count < MAX_DOWNLOADS && queueOrder.Count > 0)
            {
                string url = queueOrder[0];
                queueOrder.RemoveAt(0);
                downloads.Add(new Download() { url = url, serverUrl = queued[url], www = new WWW(url) });
                queued.Remove(url);
            }

            for (int i = 0; i < jobs.Count; i++)
            {
                Job job = jobs[i];
                if (!job.urls.TrueForAll(url => failed.Contains(url) || IsReady(url, job.loadType)))
                    continue;

                jobs.RemoveAt(i--);
                if (job.loadType == LoadType.Load)
                {
                    UnityEngine.Object asset = null;
                    AssetBundle bundle;
                    if (loaded.TryGetValue(job.urls[0], out bundle))
                        asset = bundle.LoadAsset(job.assetName, job.type);
                    if (job.callback != null)
                        job.callback(asset);
                }
                else if (job.callback != null)
                {
                    job.callback(null);
                }
            }
        }

        private bool IsReady(string url, LoadType loadType)
        {
            if (loaded.ContainsKey(url))
                return true;
            if (loadType == LoadType.Cache)
                return !queued.ContainsKey(url) && !downloads.Exists(d => d.url == url);
            return false;
        }

        /// <summary>
        /// Frees a bundle read into memory; unloadAllLoadedObjects also frees the assets taken from it.
        /// </summary>
        public void UnloadBundle(string assetName, bool unloadAllLoadedObjects)
        {
            string url = VersionManager.Instance.GetCdnURL(assetName);
            AssetBundle bundle;
            if (loaded.TryGetValue(url, out bundle))
            {
                loaded.Remove(url);
                bundle.Unload(unloadAllLoadedObjects);
            }
        }
    }
}
