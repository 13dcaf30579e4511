/// <summary>
/// Equipment slots: EquipClassGDS.EQUIP_TYPE, 1 to 8, the last two being the special slots that
/// open at higher lord levels. WEAPONS stands for no single slot, as in the activity lists that
/// bring their own equipment.
/// </summary>
public enum EquipTypeConstants
{
    WEAPONS = 0,
    WEAPON = 1,
    HELMET = 2,
    ARMOR = 3,
    ARMOR_SET = 4,
    FOOT_ARMOR = 5,
    ACCESSORIES = 6,
    SPECIAL_1 = 7,
    SPECIAL_2 = 8,
}
