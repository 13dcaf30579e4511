/// <summary>
/// Periods of the alliance donation ranking.
/// </summary>
public enum RankListType
{
    Day = 1,
    Week = 2,
    Before = 3,
}
