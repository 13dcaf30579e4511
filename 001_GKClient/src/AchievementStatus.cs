/// <summary>
/// State of a castle level achievement reward: not yet reached, ready to claim, claimed.
/// </summary>
public enum AchievementStatus
{
    CAN_NOT_RECEIVE = 0,
    RECEIVABLE = 1,
    RECEIVED = 2,
}
