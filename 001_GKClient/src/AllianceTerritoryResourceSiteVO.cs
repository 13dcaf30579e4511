/*
 * Handed to the site window: the building record, and the callback that receives the count to
 * apply.
 */
using System;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKClient;
using UnityEngine;

public class AllianceTerritoryResourceSiteVO {
    public AllianceBuildingVO buildingvo;
    public Action<int> callback;
}
