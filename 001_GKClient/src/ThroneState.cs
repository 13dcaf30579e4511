/// <summary>
/// The throne's state (ApiThroneDetailsVO.state): NONE is a throne not open yet, the -1 that
/// ThroneBattleProxy.IsNotOpen tests.
/// </summary>
public enum ThroneState
{
    NONE = -1,
}
