/// <summary>
/// Login chests (chest_type): the three daily chests bronze, silver and gold, and the metal and
/// super chests. The name keys the chest's texts.
/// </summary>
public enum LoginChestType
{
    bronze = 1,
    silver = 2,
    gold = 3,
    METALCHEST = 4,
    SUPERCHEST = 5,
}
