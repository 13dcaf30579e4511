/// <summary>
/// Outcome codes of a scout (the report's succ): 1 a success.
/// </summary>
public enum SCOUT_TACTIC
{
    SUCCESS = 1,
    ATTACK_MONSTER = 2,
}
