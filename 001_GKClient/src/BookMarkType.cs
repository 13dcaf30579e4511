public enum BookMarkType{
	/// <summary>
	/// ALL is -1, kept below the concrete kinds, which run 0 to 2.
	/// </summary>
	ALL = -1,	// 全部
	FAVORITE = 0,	// 普通
	FRIEND = 1,    // 好友,
	ENEMIES = 2,    //仇敌
}
