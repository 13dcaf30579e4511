/*
 * Always posts RELOCATE_CITY with one isJump flag; RELOCATE_CITY is a static field, not a
 * constant.
 */
using UnityEngine;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class RelocateCityNotication:Notification
{   
    public static string RELOCATE_CITY = "RelocateCityNotication";
    public RelocateCityNotication(bool isJump) :base(RELOCATE_CITY)
    {
        this.isJump = isJump;
    }

    public bool isJump;
    
}
