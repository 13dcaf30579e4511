using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SELSAVIO.AssetBundles
{
    /// <summary>
    /// Keeps downloaded bundles on disk, one file a bundle named after the bundle and its hash, so
    /// that a bundle whose hash changes in a new version list is downloaded again.
    /// </summary>
    public class CacheManager : Singleton<CacheManager>
    {
        private string CacheDir
        {
            get { return Path.Combine(Application.persistentDataPath, "bundles"); }
        }

        /// <summary>
        /// Deletes the cached files that no bundle of the new version list names any more.
        /// </summary>
        public void Init(BundleVO bundleVO)
        {
            if (bundleVO == null || !Directory.Exists(CacheDir))
                return;

            HashSet<string> current = new HashSet<string>();
            foreach (BundleVO.Bundle bundle in bundleVO.bundles)
            {
                current.Add(FileName(bundle.name, bundle.hash));
            }
            foreach (string file in Directory.GetFiles(CacheDir))
            {
                if (!current.Contains(Path.GetFileName(file)))
                {
                    File.Delete(file);
                }
            }
        }

        public bool IsCached(string url)
        {
            return File.Exists(FilePath(url));
        }

        public byte[] Read(string url)
        {
            return File.ReadAllBytes(FilePath(url));
        }

        public void Save(string url, byte[] bytes)
        {
            Directory.CreateDirectory(CacheDir);
            File.WriteAllBytes(FilePath(url), bytes);
        }

        public void CleanCache()
        {
            if (Directory.Exists(CacheDir))
            {
                Directory.Delete(CacheDir, true);
            }
        }

        /// <summary>
        /// url is a bundle's CDN URL, the key of VersionManager's bundle lookups.
        /// </summary>
        private string FilePath(string url)
        {
            string name = url.StartsWith(BundleConfig.BUNDLE_CDN_PATH) ? url.Substring(BundleConfig.BUNDLE_CDN_PATH.Length) : url;
            return Path.Combine(CacheDir, FileName(name, VersionManager.Instance.GetHash(url)));
        }

        private static string FileName(string bundleName, string hash)
        {
            return bundleName.Replace('/', '_').Replace('\\', '_') + "_" + hash;
        }
    }
}
