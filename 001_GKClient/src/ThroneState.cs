/// <summary>
/// State of the throne (ApiThroneDetailsVO.state): NONE, -1, is a throne not yet open, as the map
/// shows it until the kingdom's server has started it.
/// </summary>
public enum ThroneState
{
    NONE = -1,
}
