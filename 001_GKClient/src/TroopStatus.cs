/// <summary>
/// States of the troops listed in a scout report.
/// </summary>
public enum TroopStatus
{
    WOUNDED = 1,
    RALLYING = 2,
}
