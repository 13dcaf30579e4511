/// <summary>
/// Kinds of adviser tips (AdviserGDS.TYPE). HelperTip makes the idle-queue tips (24) and the skill
/// point tip (25) itself.
/// </summary>
public enum TaskType
{
    BUILDING = 1,
    JOIN_ALLIANCE = 2,
    ACTIVE_VIP = 3,
    FREE_QUEUE = 24,
    SKILL_POINT = 25,
}
