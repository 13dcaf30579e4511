/// <summary>
/// Static client-wide values: BundleCacheId joins bundle_version_cachebreaker and GAME_VERSION with
/// an underscore ("1_" plus the version by default), and write_kid gives City.from_world_id when
/// isCrossKVK is true, else kid.
/// </summary>
public class GKGameVO
{
	public static int kid = 1;
	public static int global_chat_wait_time = 0;
	public static int bundle_version_cachebreaker = 1;

	public static int write_kid{
		get{
			if(CityProxy.Instance.isCrossKVK()){
				return CityProxy.Instance.City.from_world_id;
			}
			return GKGameVO.kid;
		}
	}
	

    public static string BundleCacheId
    {
		get{ return (GKGameVO.bundle_version_cachebreaker).ToString () + "_"+GKVersion.GAME_VERSION	;}
	}
	public static int CurrentKid = 1;

	public static string global_chat_history = null;
}
