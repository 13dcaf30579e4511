/// <summary>
/// Keys of GDS_gameconfig that the quests read: the action points of a quest refresh.
/// </summary>
public class GameConfigConstants
{
	public const int TASK_REFRESH_ACTION = 101010;
}
