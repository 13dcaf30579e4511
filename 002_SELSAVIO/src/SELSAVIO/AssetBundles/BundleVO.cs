using System.Collections.Generic;

namespace SELSAVIO.AssetBundles
{
    /// <summary>
    /// The version list of the asset bundles (version.json): every bundle with its size, hash and
    /// variant flag, and the assets it holds with their type and the assets they depend on.
    /// </summary>
    public class BundleVO
    {
        public List<Bundle> bundles = new List<Bundle>();

        public class Bundle
        {
            public string name;
            public long size;
            public string hash;
            public bool isVariant;
            public Dictionary<string, Asset> content = new Dictionary<string, Asset>();
        }

        public class Asset
        {
            public string type;
            public string[] deps;
        }
    }
}
