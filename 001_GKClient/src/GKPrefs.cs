using UnityEngine;

/// <summary>
/// The game's own flags kept in PlayerPrefs across runs.
/// </summary>
public class GKPrefs
{
	public const string NEW_GAME_FLAG = "new_game_flag";
	public const string WATCH_TOWER_GLOW = "watch_tower_glow";
	public const string OPEN_BOOK_MARK_FLAG = "open_book_mark_flag";

	/// <summary>
	/// 1 after the account was reset for a new game, 0 once the line server logged the player in;
	/// the login sends it as is_new_game.
	/// </summary>
	public static void SetNewGameFlag(int flag)
	{
		PlayerPrefs.SetInt(NEW_GAME_FLAG, flag);
	}

	public static int GetNewGameFlag()
	{
		return PlayerPrefs.GetInt(NEW_GAME_FLAG);
	}

	public static void SetIsWatchTowerGlow(bool glow)
	{
		PlayerPrefs.SetInt(WATCH_TOWER_GLOW, glow ? 1 : 0);
	}

	public static bool IsWatchTowerGlow()
	{
		return PlayerPrefs.GetInt(WATCH_TOWER_GLOW) == 1;
	}

	public static void SetOpenBookMarkFlag(bool open)
	{
		PlayerPrefs.SetInt(OPEN_BOOK_MARK_FLAG, open ? 1 : 0);
	}
}
