/*
 * init has an empty body and isInit always returns false.
 */
using UnityEngine;
public class GKACGames {

    //初始化
    public static void init()
    {
    }
    public static bool isInit()
    {
        return false;
    }
}
