/// <summary>
/// Where a building stands; every building of the player's city is in the city.
/// </summary>
public enum LocationType
{
    City = 0,
}
