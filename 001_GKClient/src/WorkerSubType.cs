/// <summary>
/// March job sub types (ApiJobVO.sub_type) as ints: a plain attack or gathering march, and the
/// rally marches that go straight to the target, the leader's and a member's.
/// </summary>
public static class WorkerSubType
{
    public const int MARCH_ATTACK = (int)MarchSubType.ATTACK;
    public const int MARCH_GATHER = (int)MarchSubType.GATHER;
    public const int MARCH_ATTACK_DIRECT = (int)MarchSubType.RALLY_ATTACK_MASTER;
    public const int MARCH_ALLIANCE_DIRECT = (int)MarchSubType.RALLY_ATTACK_SLAVE;
}
