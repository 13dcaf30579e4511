/// <summary>
/// Where an effect comes from. PropertyProxy keeps every effect per source; the lower-case name
/// is the folder of the source's property icons (Textures/Property/&lt;source&gt;/).
/// </summary>
public enum PropertySourceConstants
{
    BUILDING = 1,
    RESEARCH = 2,
    SKILL = 3,
    BUFF = 4,
    EQUITMENT = 5,
    EQUITMENT_SET = 6,
    GEM = 7,
    TITLE = 8,
    VIP = 9,
    ALLIANCE_RESEARCH = 10,
    ALLIANCE_CITY = 11,
    RUNE_SET = 12,
    DRAGON_LEVEL = 13,
    DRAGON_SKILL = 14,
    DRAGON_STEP = 15,
}
