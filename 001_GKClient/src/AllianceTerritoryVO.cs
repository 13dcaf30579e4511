using System.Collections.Generic;
using GKClient;

/// <summary>
/// The alliance's territory buildings: the city, the tower, the flags and the resource sites,
/// and how many flags the alliance holds.
/// </summary>
public class AllianceTerritoryVO : GKClientVO
{
    public AllianceBuildingVO city;
    public AllianceBuildingVO tower;
    public List<AllianceBuildingVO> flags;
    public List<AllianceBuildingVO> resource_sites;
    public int flagNumber;

    /// <summary>
    /// Only R4 and R5 may place territory buildings.
    /// </summary>
    public bool CanPlace
    {
        get
        {
            var pos = (AlliancePosition)PlayerProxy.Instance.alliancePos;
            return pos == AlliancePosition.R4 || pos == AlliancePosition.R5;
        }
    }

    /// <summary>
    /// Whether what a building of this type needs is built: the city needs nothing, every other
    /// building needs the finished city.
    /// </summary>
    public bool HasBeenBuildCity(int typeid)
    {
        return typeid == 1 || (city != null && city.HaveDone);
    }

    /// <summary>
    /// Resource sites need the finished tower.
    /// </summary>
    public bool HaveBuildTower()
    {
        return tower != null && tower.HaveDone;
    }
}
