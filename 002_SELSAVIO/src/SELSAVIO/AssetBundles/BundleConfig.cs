namespace SELSAVIO.AssetBundles
{
	/// <summary>
	/// Where asset bundles are downloaded from: the CDN first, the bundle server otherwise. The
	/// game sets both once it knows its servers.
	/// </summary>
	public class BundleConfig
	{
		public static string BUNDLE_SERVER_PATH = string.Empty;
		public static string BUNDLE_CDN_PATH = string.Empty;
	}
}
