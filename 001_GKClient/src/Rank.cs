/// <summary>
/// Rankings. RANK_CLASS is a ranking's type as RankView requests it; the alliance rankings come
/// from ALLIANCE_POWER (5) on.
/// </summary>
public class Rank
{
    public enum RANK_CLASS
    {
        ALLIANCE_POWER = 5,
    }
}
