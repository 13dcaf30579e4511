using System;
using System.Collections.Generic;
using SELSAVIO.MVC;

namespace SELSAVIO.AssetBundles
{
    /// <summary>
    /// Hands out the assets of the asset bundles and keeps count of who holds them. An owner is the
    /// view or object that shows the asset, or a proxy named by proxyName; a callback whose owner
    /// is gone by the time the asset arrives is dropped. An asset that no owner holds any more is
    /// let go; unloadBundle also frees its bundle.
    /// </summary>
    public class Bundles : Singleton<Bundles>
    {
        private class Entry
        {
            public string assetName;
            public UnityEngine.Object asset;
            public List<object> holders = new List<object>();
        }

        private readonly Dictionary<string, Entry> entries = new Dictionary<string, Entry>();

        private static string Key(string assetName, Type type)
        {
            return assetName + "|" + type.FullName;
        }

        /// <summary>
        /// The callback gets the asset, or null when the version list doesn't hold it or its
        /// bundle can't be fetched.
        /// </summary>
        public void LoadAsset(UnityEngine.Object obj, string assetName, Type type, Action<UnityEngine.Object> callBack, string proxyName = "", bool isProxy = false)
        {
            object holder = isProxy ? (object)proxyName : obj;
            string key = Key(assetName, type);
            Entry entry;
            if (entries.TryGetValue(key, out entry))
            {
                entry.holders.Add(holder);
                if (callBack != null)
                    callBack(entry.asset);
                return;
            }

            LoadManager.Instance.Load(assetName, type, asset =>
            {
                bool alive = isProxy ? Facade.Instance.RetrieveProxy(proxyName) != null : obj != null;
                if (!alive)
                    return;
                if (asset != null)
                {
                    if (!entries.TryGetValue(key, out entry))
                    {
                        entry = new Entry() { assetName = assetName, asset = asset };
                        entries.Add(key, entry);
                    }
                    entry.holders.Add(holder);
                }
                if (callBack != null)
                    callBack(asset);
            }, LoadManager.LoadType.Load);
        }

        public void UnloadAsset(string assetName, Type type, object owner, bool unloadBundle = false)
        {
            if (string.IsNullOrEmpty(assetName))
                return;

            Entry entry;
            if (!entries.TryGetValue(Key(assetName, type), out entry))
                return;

            entry.holders.Remove(owner);
            if (entry.holders.Count == 0)
            {
                Release(Key(assetName, type), entry, unloadBundle);
            }
        }

        /// <summary>
        /// Lets go of the holds of owners that have been destroyed.
        /// </summary>
        public void OnUpdate()
        {
            foreach (KeyValuePair<string, Entry> kv in new List<KeyValuePair<string, Entry>>(entries))
            {
                kv.Value.holders.RemoveAll(h => h is UnityEngine.Object && (UnityEngine.Object)h == null);
                if (kv.Value.holders.Count == 0)
                {
                    Release(kv.Key, kv.Value, false);
                }
            }
        }

        private void Release(string key, Entry entry, bool unloadBundle)
        {
            entries.Remove(key);
            if (unloadBundle)
            {
                string bundleName = VersionManager.Instance.GetBundleName(entry.assetName);
                foreach (Entry other in entries.Values)
                {
                    if (VersionManager.Instance.GetBundleName(other.assetName) == bundleName)
                        return;
                }
                LoadManager.Instance.UnloadBundle(entry.assetName, true);
            }
        }
    }
}
