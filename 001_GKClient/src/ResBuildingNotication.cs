/*
 * Carries resource-building events under a caller-chosen name, storing either an untyped object or
 * a BuildingVO.
 */
using UnityEngine;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class ResBuildingNotication: Notification
{
    public const string RES_BUILDING_CHANGE = "RES_BUILDING_CHANGE";
    public object obj;
    public BuildingVO build;
    public ResBuildingNotication(string notiName, object obj) : base(notiName)
    {
        this.obj = obj;
    }

    public const string RES_BUILDING_COLLECT = "RES_BUILDING_COLLECT";
    /// <summary>
    /// An argument whose static type is BuildingVO binds here rather than to the object overload.
    /// It lands in build, and obj stays null.
    /// </summary>
    public ResBuildingNotication(string notiName, BuildingVO obj) : base(notiName)
    {
        build = obj;
    }
}
