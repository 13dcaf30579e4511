/// <summary>
/// March types: a march job's sub_type. 1 is an attack and 2 a march going home (whose
/// last_march_type tells what it did).
/// </summary>
public enum MarchSubType
{
    ATTACK = 1,
    BACK = 2,
    GATHER = 3,
    REINFORCE = 4,
    REINFORCE_RESIDE = 5,
    RESIDE = 6,
    SPY = 7,
    RESOURCEHELP = 8,
    BUILD_FOG_TOWER = 9,
    RALLY_STARTUP = 10,
    RALLY_JOIN = 11,
    RALLY_ATTACK_MASTER = 12,
    RALLY_ATTACK_SLAVE = 13,
    RALLY_ATTACK_DONE = 14,
    RALLY_RESIDE = 15,
    RESOURCE_HELP = 16,
    BUILD_TOWER = 17,
    REBEL_RALLY = 18,
    BEAST_RALLY = 19,
    RESOURCE_RALLY = 20,
    KING_RALLY = 21,
}
