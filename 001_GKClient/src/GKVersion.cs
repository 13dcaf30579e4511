/*
 * Holds fixed version and build identifiers. IsProdEnv is true only when IsDev is false and
 * NetAPI.IsProd is true; with IsDev fixed at false, it follows NetAPI.IsProd.
 */
using UnityEngine;

public class GKVersion
{
    public static string GAME_VERSION
    {
        get
        {
            return "3.0.1";
        }
    }

    public const string GAME_BUILD = "342";
    public const int BUNDLE_BUILD = 2;
    public const string BUNDLE_VERSION = "v1.0";

    public static string BUILD_VERSION
    {
        get
        {
            return "170";
        }
    }

	public static bool IsDev {get{return false;}}

    public static bool IsProdEnv
    {
        get
        {
            return !IsDev && NetAPI.IsProd;
        }
    }
}
