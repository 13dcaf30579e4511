/// <summary>
/// Resource kinds as the game data numbers them: GDS_resources IDs 1 to 6 and the resource ids
/// in reward and cost arrays. ANY asks for whichever resource building exists.
/// </summary>
public enum ResourceConstants
{
    ANY = 0,
    FOOD = 1,
    WOOD = 2,
    STONE = 3,
    ORE = 4,
    SLIVER = 5,
    GOLD = 6,
}
