/*
 * Server data listing bundles, each with name, size, hash, variant flag and string-keyed assets
 * that carry a type and dependencies.
 */
using System.Collections.Generic;

public class BundleVO : GKServerVO
{
    public List<Bundle> bundles;

    public class Bundle
    {
        public string name;
        public long size;
        public string hash;
        public bool isVariant;
        public Dictionary<string, Asset> content;
    }

    public class Asset
    {
        public string type;
        public string[] deps;
    }
}
