/*
 * March timing values: two fixed defaults, and properties that read a gameconfigGDS entry through
 * GDSManager.Instance on every access, convert it with Convert.ToInt32, and fall back to a
 * built-in number when the key is absent. A present entry that Convert.ToInt32 can't convert
 * throws instead of falling back.
 */
using UnityEngine;

public class MarchConstants 
{
    public const int DEFAULT_SPEED = 10;
    public const int DEFAULT_LOAD = 1;
    /// <summary>
    /// Fallbacks are 24 here and for scouting, 120 base seconds per tile, 5 for the throne
    /// multiplier and 20 for resource help.
    /// </summary>
    public static int BUILD_FOG_TOWER_SPEED
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(GameConfigGDS.OUTPOST_MARCH_SPEED_MULTIPLER))
                    return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[GameConfigGDS.OUTPOST_MARCH_SPEED_MULTIPLER]) ;
            else
                    return 24;
        }
    }

    public static int SECONDS_BASE_PER_TILE
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(GameConfigGDS.BASE_MARCH_SPEED))
                    return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[GameConfigGDS.BASE_MARCH_SPEED]);
            else
                return 120;
        }
    }

	/// <summary>
	/// Multiplies rather than replaces: with no THRONE_MARCH_SPEED entry a basetile of 120 gives
	/// 600; with an entry of 3 it gives 360.
	/// </summary>
	public static int GET_THRONE_BASE_PER_TILE(int basetile)
	{
			if (GDSManager.Instance.gameconfigGDS.ContainsKey(GameConfigGDS.THRONE_MARCH_SPEED))
					return basetile * System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[GameConfigGDS.THRONE_MARCH_SPEED]);
			else
					return basetile * 5;
	}

    public static int SECONDS_PER_TILE_TO_SCOUT_MULTIPLER
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(GameConfigGDS.SPY_MARCH_SPEED_MULTIPLER))
                    return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[GameConfigGDS.SPY_MARCH_SPEED_MULTIPLER]) ;
            else
                return 24;
        }
    }


    public static int RESOURCE_HELP_SPEED
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(GameConfigGDS.RESOURCEHELP_MARCH_SPEED_MULTIPLIER))
                    return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[GameConfigGDS.RESOURCEHELP_MARCH_SPEED_MULTIPLIER]);
            else
                return 20;

        }
    }

}
