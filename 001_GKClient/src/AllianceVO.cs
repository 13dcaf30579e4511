using SELSAVIO;

using SELSAVIO.I18N;

public enum AllianceBuildingType : int {
	/// <summary>
	/// The only negative value, so it stays apart from the positive building kinds.
	/// </summary>
	RESOOURCE_SITE  =   -1,
	CITY            =   1,
	FLAG            =   2,
	TOWER           =   3,
}

public enum AllianceHelpTypeConstants : int {		
	/// <summary>
	/// Help types start at 0, unlike the tip and task enums here, which start at 1.
	/// </summary>
	BUILDING        =   0,	// 领地建筑
	RESEARCH        =   1,	// 科技研发
	HOSPITAL        =   2,	// 伤兵医院
	CASTLE_FIRE     =   3,  // 城堡地火
}

/// <summary>
/// 内交互红点tip类型
/// </summary>
public enum AllianceTipConstants : int
{
	RALLY   = 1,	    // 集结
	HELP    = 2,	    // 协助
	MEMBER  = 3,	    // 成员
	GIFT    = 4,	    // 捐献
	COMMENTS = 5,       // 宣言
	BUILDING = 6,       // 领地建筑
}

/// <summary>
/// 联盟任务类型
/// </summary>
public enum AllianceTaskType : int 
{
	BASE_QUEST			=	1,	// 基础
	NORMAL_QUEST		=	2,	// 普通
	UNUSUAL_QUEST		=	3,	// 少见
	RARE_QUEST		    =	4,	// 罕见
	EXPERTS_QUEST		=	5,	// 专家
	MASTER_QUEST		=	6,	// 大师
	EPIC_QUEST			=	7,	// 史诗
}
