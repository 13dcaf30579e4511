/// <summary>
/// Whether a building was last reported as upgradable (BuildingVO.currentCheckStatus 1) or not
/// (0).
/// </summary>
public class BuildingStatus
{
	public const int CAN_NOT_UPGRADE = 0;
	public const int CAN_UPGRADE = 1;
}
