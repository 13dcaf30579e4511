/// <summary>
/// A march worker's sub_type (ApiJobVO.sub_type), named as the march job replies test it; the
/// numbers are MarchSubType's. A direct march is a rally's march on its target: the leader's
/// (ATTACK) and the members' that go with it (ALLIANCE).
/// </summary>
public static class WorkerSubType
{
    public const int MARCH_ATTACK = (int)MarchSubType.ATTACK;
    public const int MARCH_GATHER = (int)MarchSubType.GATHER;
    public const int MARCH_ATTACK_DIRECT = (int)MarchSubType.RALLY_ATTACK_MASTER;
    public const int MARCH_ALLIANCE_DIRECT = (int)MarchSubType.RALLY_ATTACK_SLAVE;
}
