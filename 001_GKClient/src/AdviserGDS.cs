/// <summary>
/// Adviser tip row (GDS_adviser): the text key of a tip, the kind of task it is about
/// (TaskType), the building and levels it applies to, its priority and how many seconds it
/// shows. HelperTip also makes rows of its own for idle queues (HELPER_VO_TYPE).
/// </summary>
public class AdviserGDS
{
	public	int		ID	;
	public	int		TYPE	;
	public	int		BUILDING_TYPE	;
	public	int		LEVEL_BEGIN	;
	public	int		LEVEL_OVER	;
	public	string	KEY	;
	public	int		PRIORITY	;
	public	int		TIME	;
	public	int		HELPER_VO_TYPE	;
}
