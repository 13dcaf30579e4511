/*
 * Builds lookup tables from a BundleVO manifest. They resolve an asset name to its bundle name,
 * CDN and server URLs, dependencies and detail record, and a CDN bundle URL to its size, hash and
 * variant flag. Init must run first; before that, every asset or URL lookup returns its empty
 * default (empty string, 0, null or false). BackgroundLoad walks the same manifest and asks
 * LoadManager to cache every listed asset, mapping each manifest type string to a Unity type
 * through typeExtension. Bundle data is keyed by the CDN URL, so GetHash, GetSize and
 * IsVariantBundle expect the string that GetCdnURL returns.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using SELSAVIO;
using SELSAVIO.AssetBundles;
using Ionic.Zlib;

namespace SELSAVIO.AssetBundles
{
    public class VersionManager : Singleton<VersionManager>
    {
        /// <summary>
        /// The key is BUNDLE_CDN_PATH + bundle name. A server URL passed to the URL lookups finds
        /// nothing.
        /// </summary>
        private Dictionary<string, AssetInfo> url2assetinfo;                //url to AssetInfo
        /// <summary>
        /// Init fills all five asset-keyed maps together, and each keeps the first bundle that
        /// lists an asset name.
        /// </summary>
        private Dictionary<string, string> asset2urlcdn;                    //asset name to bundle url(cdn)
        private Dictionary<string, string> asset2urlserver;                 //asset name to bundle url(server)
        private Dictionary<string, string> asset2bundle;                    //asset name to bundle name
        private Dictionary<string, string[]> asset2DepAssets;               //asset name to asset dependencies
        private Dictionary<string, BundleVO.Asset> asset2Detail;            //asset name to asset detail

        /// <summary>
        /// The controller entry is keyed by the editor class name but stores
        /// RuntimeAnimatorController, so manifest entries written with the editor name resolve to
        /// the runtime base type.
        /// </summary>
        public Dictionary<string, TypeExtension> typeExtension;             //type extension
        /// <summary>
        /// Stays null until Init receives a non-null manifest; while null, BackgroundLoad does
        /// nothing.
        /// </summary>
        private BundleVO bundleVO;

        public VersionManager()
        {
            url2assetinfo = new Dictionary<string, AssetInfo>();
            asset2urlcdn = new Dictionary<string, string>();
            asset2urlserver = new Dictionary<string, string>();
            asset2bundle = new Dictionary<string, string>();
            asset2DepAssets = new Dictionary<string, string[]>();
            asset2Detail = new Dictionary<string, BundleVO.Asset>();

            typeExtension = new Dictionary<string, TypeExtension>()
            {
                { "Texture2D", new TypeExtension(typeof(Texture2D), ".png") },
                { "AudioClip", new TypeExtension(typeof(AudioClip), ".wav") },
                { "AnimationClip", new TypeExtension(typeof(AnimationClip), ".anim") },
                { "GameObject", new TypeExtension(typeof(GameObject), ".prefab") },
                { "UnityEditor.Animations.AnimatorController", new TypeExtension(typeof(RuntimeAnimatorController), ".controller") },
                { "Material", new TypeExtension(typeof(Material), ".mat") },
            };
        }

        /// <summary>
        /// Size, hash and variant flag copied per bundle from BundleVO.Bundle.
        /// </summary>
        private class AssetInfo
        {
            public long size = 0;
            public string hash = string.Empty;
            public bool isVariant = false;

            public AssetInfo(long size, string hash, bool isVariant)
            {
                this.size = size;
                this.hash = hash;
                this.isVariant = isVariant;
            }
        }

        /// <summary>
        /// Pairs a Type with a file extension; only the type is read in this class.
        /// </summary>
        public class TypeExtension
        {
            public Type type;
            public string extension;

            public TypeExtension(Type type, string extension)
            {
                this.type = type;
                this.extension = extension;
            }
        }

        public void Init(BundleVO bundleVO)
        {
            // A null manifest leaves the previous tables and bundleVO as they were instead of
            // clearing them.
            if (bundleVO == null)
                return;

            this.bundleVO = bundleVO;
            // Clearing first means a second Init call rebuilds every table from the new manifest
            // rather than merging into the old one.
            url2assetinfo.Clear();
            asset2urlcdn.Clear();
            asset2urlserver.Clear();
            asset2bundle.Clear();
            asset2DepAssets.Clear();
            asset2Detail.Clear();

            foreach (BundleVO.Bundle bundle in this.bundleVO.bundles)
            {
                AssetInfo assetInfo = new AssetInfo(bundle.size, bundle.hash, bundle.isVariant);
                // Example: a bundle named "ui/main" maps to BUNDLE_CDN_PATH + "ui/main" here and
                // to BUNDLE_SERVER_PATH + "ui/main" on the next line.
                string urlcdn = BundleConfig.BUNDLE_CDN_PATH + bundle.name;
                string urlserver = BundleConfig.BUNDLE_SERVER_PATH + bundle.name;

                // Two bundles with the same name give the same CDN URL. The second one is logged
                // as a duplicate and none of its assets are indexed.
                if (!url2assetinfo.ContainsKey(urlcdn))
                {
                    url2assetinfo.Add(urlcdn, assetInfo);
                    foreach (KeyValuePair<string, BundleVO.Asset> item in bundle.content)
                    {
                        string assetName = item.Key;

                        // Dictionary.Add throws on an existing key, so each map is guarded. An
                        // asset listed in two bundles resolves to the earlier bundle in manifest
                        // order.
                        if (!asset2urlcdn.ContainsKey(assetName))
                        {
                            asset2urlcdn.Add(assetName, urlcdn);
                        }

                        if (!asset2urlserver.ContainsKey(assetName))
                        {
                            asset2urlserver.Add(assetName, urlserver);
                        }

                        if (!asset2bundle.ContainsKey(assetName))
                        {
                            asset2bundle.Add(assetName, bundle.name);
                        }

                        if (!asset2DepAssets.ContainsKey(assetName))
                        {
                            asset2DepAssets.Add(assetName, item.Value.deps);
                        }

                        if (!asset2Detail.ContainsKey(assetName))
                        {
                            asset2Detail.Add(assetName, item.Value);
                        }
                    }
                }
                else
                {
                    Debug.LogError("[Duplicate bundle key]" + urlcdn);
                }
            }
        }

        /// <summary>
        /// Requests every asset of every bundle with LoadType.Cache and no callback. It iterates
        /// bundleVO directly, so assets of duplicate bundles that Init skipped are requested as
        /// well.
        /// </summary>
        public void BackgroundLoad()
        {
            if (bundleVO == null)
                return;

            foreach (BundleVO.Bundle bundle in bundleVO.bundles)
            {
                foreach (KeyValuePair<string, BundleVO.Asset> item in bundle.content)
                {
                    string name = item.Key;

                    // A type string missing from typeExtension falls back to UnityEngine.Object,
                    // the same rule as GetType below.
                    Type type = typeof(UnityEngine.Object);
                    if (typeExtension.ContainsKey(item.Value.type))
                    {
                        type = typeExtension[item.Value.type].type;
                    }

                    LoadManager.Instance.Load(name, type, null, LoadManager.LoadType.Cache);
                }
            }
        }

        /// <summary>
        /// Null, empty or unknown names all give string.Empty, never null.
        /// </summary>
        public string GetBundleName(string assetName)
        {
            if (!string.IsNullOrEmpty(assetName))
            {
                if (asset2bundle.ContainsKey(assetName))
                {
                    return asset2bundle[assetName];
                }
            }

            return string.Empty;
        }

        public string GetCdnURL(string assetName)
        {
            if (!string.IsNullOrEmpty(assetName))
            {
                if (asset2urlcdn.ContainsKey(assetName))
                {
                    return asset2urlcdn[assetName];
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Expects the CDN URL form built in Init; any other string gives string.Empty.
        /// </summary>
        public string GetHash(string url)
        {
            if (!string.IsNullOrEmpty(url))
            {
                if (url2assetinfo.ContainsKey(url))
                {
                    return url2assetinfo[url].hash;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// An unknown URL gives 0, which cannot be told apart from a bundle whose recorded size is
        /// 0.
        /// </summary>
        public long GetSize(string url)
        {
            if (!string.IsNullOrEmpty(url))
            {
                if (url2assetinfo.ContainsKey(url))
                {
                    return url2assetinfo[url].size;
                }
            }

            return 0;
        }

        /// <summary>
        /// Unknown names give null, not an empty array. A known name returns the manifest's own
        /// deps array, so changing it changes the stored entry.
        /// </summary>
        public string[] GetDepAssets(string assetName)
        {
            if (!string.IsNullOrEmpty(assetName))
            {
                if (asset2DepAssets.ContainsKey(assetName))
                {
                    return asset2DepAssets[assetName];
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the manifest's own Asset object, or null when the name is unknown.
        /// </summary>
        public BundleVO.Asset GetAssetDetail(string assetName)
        {
            if (!string.IsNullOrEmpty(assetName))
            {
                if (asset2Detail.ContainsKey(assetName))
                {
                    return asset2Detail[assetName];
                }
            }

            return null;
        }

        public string GetServerURL(string assetName)
        {
            if (!string.IsNullOrEmpty(assetName))
            {
                if (asset2urlserver.ContainsKey(assetName))
                {
                    return asset2urlserver[assetName];
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Gives false both for non-variant bundles and for unknown URLs.
        /// </summary>
        public bool IsVariantBundle(string url)
        {
            if (!string.IsNullOrEmpty(url))
            {
                if (url2assetinfo.ContainsKey(url))
                {
                    return url2assetinfo[url].isVariant;
                }
            }

            return false;
        }

        /// <summary>
        /// Example: "GameObject" gives typeof(GameObject); "Sprite", which is not in the table,
        /// gives UnityEngine.Object.
        /// </summary>
        public Type GetType(string strType)
        {
            Type type = typeof(UnityEngine.Object);
            if (typeExtension.ContainsKey(strType))
            {
                type = typeExtension[strType].type;
            }

            return type;
        }

        /// <summary>
        /// Membership is tested on the CDN map, which holds every asset name Init indexed.
        /// </summary>
        public bool IsInVersion(string assetName)
        {
            if (!string.IsNullOrEmpty(assetName))
            {
                if (asset2urlcdn.ContainsKey(assetName))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
