/// <summary>
/// Which equipment list a view shows: the forge's craftable list, the player's own equipment, an
/// activity's equipment or a set's pieces.
/// </summary>
public enum EquipMainTypeConstants
{
    NORMAL = 0,
    PLAYER = 1,
    ACTIVITY = 2,
    SUIT = 3,
}
