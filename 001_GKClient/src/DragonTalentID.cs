/// <summary>
/// Dragon talents by DragonTalentGDS.DRAGON_TALENT_ID.
/// </summary>
public enum DragonTalentID
{
    /// <summary>
    /// Values run from 1 to 15 with no gap and must equal the table's talent ids, so renumbering
    /// one remaps that talent.
    /// </summary>
    HARVEST = 1,
    GATHERING = 2,
    DEPOT_PROTECT = 3,
    BATTLE_FURY = 4,
    INFANTRY_OVERKILL = 5,
    ATTACK_RESCUE = 6,
    MUD_MARCH = 7,
    CAVALRY_OVERKILL = 8,
    MASSACRE = 9,
    SECRET_SCOUT = 10,
    ARCHER_OVERKILL = 11,
    DOUBLE_HOSPITAL = 12,
    IMMORTAL_GATHERING = 13,
    VEHICLE_OVERKILL = 14,
    MASS_RALLY = 15,
}
