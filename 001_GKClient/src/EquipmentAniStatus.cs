/// <summary>
/// State of the equip list's collection animation.
/// </summary>
public enum EquipmentAniStatus
{
    noAnimation = 0,
    hasCollectionAniInit = 1,
    isPlaying = 2,
}
