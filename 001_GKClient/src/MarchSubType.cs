/// <summary>
/// March types: a march job's sub_type. 1 is an attack and 2 a march going home (whose
/// last_march_type tells what it did); 7 a march that camps where it ends. Rallies are 10 and
/// above (their leader disbands them, others cancel). RESOURCE_HELP and BUILD_TOWER are other
/// names of RESOURCEHELP and BUILD_FOG_TOWER.
/// </summary>
public enum MarchSubType
{
    ATTACK = 1,
    BACK = 2,
    GATHER = 3,
    REINFORCE = 4,
    REINFORCE_RESIDE = 5,
    SPY = 6,
    RESIDE = 7,
    RESOURCEHELP = 8,
    BUILD_FOG_TOWER = 9,
    RALLY_STARTUP = 10,
    RALLY_JOIN = 11,
    RALLY_ATTACK_MASTER = 12,
    RALLY_ATTACK_SLAVE = 13,
    RALLY_ATTACK_DONE = 14,
    RALLY_RESIDE = 15,
    REBEL_RALLY = 16,
    BEAST_RALLY = 17,
    RESOURCE_RALLY = 18,
    KING_RALLY = 19,
    RESOURCE_HELP = RESOURCEHELP,
    BUILD_TOWER = BUILD_FOG_TOWER,
}
