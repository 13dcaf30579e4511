namespace GKClient
{
    /// <summary>
    /// State of an alliance building as AllianceBuildingVO.CurrentStatus works it out.
    /// </summary>
    public enum AllianceBuildingStatus
    {
        NOT_FINISH = 0,
        BUILDING = 1,
        BE_ATTACK = 2,
        REPAIRING = 3,
        DAMAGED = 4,
        TROOP_RESIDE = 5,
        NO_TROOP_RESIDE = 6,
    }
}
