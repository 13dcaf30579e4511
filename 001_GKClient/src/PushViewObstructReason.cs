/// <summary>
/// Why troops sent to an alliance building were turned back (a troop capacity report's
/// detail_reason): TERRITORY_SLOT, the building has no room left for them.
/// </summary>
public enum PushViewObstructReason
{
    TERRITORY_SLOT = 1,
}
