/// <summary>
/// The ranking boards. RANK_CLASS is a board's type id, as RankView requests them: 1 lord level,
/// 2 city level, 3 kingdom power, 4 kingdom kill, 5 alliance power, 6 alliance kill; from
/// ALLIANCE_POWER on the boards rank alliances.
/// </summary>
public class Rank
{
    public enum RANK_CLASS
    {
        ALLIANCE_POWER = 5,
    }
}
