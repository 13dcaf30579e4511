/// <summary>
/// Holds a type code with an optional equipment or item value.
/// </summary>
public class EquipmentDetailData
{
	public int type;
	public GKClient.EquipVO equipVO;
	public GKClient.ItemVO itemVO;
}
