/// <summary>
/// Activity scopes 1 to 4, with OBSOLETE_PRE set apart at 1000.
/// </summary>
public enum ACTIVITY_TYPE
{
	SOLO = 1,
	ALLIANCE = 2,
	KINGDOM = 3,
    PRE = 4, //推荐活动类型
    OBSOLETE_PRE = 1000
};
