/// <summary>
/// Holds one broadcast's text and optional map coordinates, which stay -1 when not given, and reads
/// its display seconds from game config, defaulting to 3.
/// </summary>
public class BroadCastVO
{
	public string content;
	public int x = -1;
	public int y = -1;

	public BroadCastVO(){}
	public BroadCastVO(string content, int x, int y)
	{
		this.content = content;
		this.x = x;
		this.y = y;
	}
	
	public int loopTime
	{
		get{
			if(GDSManager.Instance.gameconfigGDS.ContainsKey(GameConfigGDS.SHOW_BROAD_CAST_SECOND))
			{
				return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[GameConfigGDS.SHOW_BROAD_CAST_SECOND]);
			}
			return 3;
		}
	}
}
