/// <summary>
/// Why troops sent to a place were turned back (the troop capacity report's detail_reason):
/// TERRITORY_SLOT when the alliance territory had no free slot for them.
/// </summary>
public enum PushViewObstructReason
{
    TERRITORY_SLOT = 1,
}
