/// <summary>
/// Outcome of a battle report as the client reads it from the report's success and winner
/// fields.
/// </summary>
public enum PvPReportTypeConstants
{
    ATTACK_SUCCEED = 1,
    ATTACK_FAILED = 2,
    ATTACK_FAILED_COMPLETELY = 3,
    DEFENSE_SUCCEED = 4,
    DEFENSE_FAILED = 5,
    PROTECTION_FAILED = 6,
    CAMPSITE_DISAPPEAR = 7,
}
