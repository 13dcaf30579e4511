/// <summary>
/// What the gem inlay detail ("equip_inlay_detail_content") opens on: the equipment, and whether
/// it was picked in the storage box rather than among the worn equipment.
/// </summary>
public class EquipInlayData
{
    public GKClient.EquipVO equip;
    public bool fromStorage;

    public EquipInlayData(GKClient.EquipVO equip, bool fromStorage = false)
    {
        this.equip = equip;
        this.fromStorage = fromStorage;
    }
}
