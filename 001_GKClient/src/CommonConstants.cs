/*
 * Holds shared integer limits and counts as compile-time constants, which the C# compiler copies
 * into any code that uses them.
 */
using UnityEngine;

public class CommonConstants
{
    public const int NEW_CITY_LIMIT_LEVEL = 5;
    public const int RELOCATE_CITY_TIP = 6;
    public const int MAX_QUALITY = 6;
    public const int COMBINE_MATERIL_REQUIRED_COUNT = 4;
    public const int COMBINE_GEM_REQUIRED_COUNT = 2;
    public const int COMBINE_GEM_REQUIRED_MAX = 4;
	public const int FINISH_NEW_USER_PROTECT = 8;
    public CommonConstants()
    {
    }
}
