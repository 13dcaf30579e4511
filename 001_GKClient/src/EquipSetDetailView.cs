using GKClient;

/// <summary>
/// An equipment set ("equip_set_detail_content", opened on its EquipSetVO from an item's detail,
/// the forge's list or the worn equipment's list): its name, description and the bonuses of
/// wearing two, four or six of its pieces.
/// </summary>
[ContentID("equip_set_detail_content")]
public class EquipSetDetailView : GKContent
{
	public UILabel lblName;
	public UILabel lblDesc;
	public UILabel lblBuffs;

	public override void Awake()
	{
		OnCreate += InitUI;
		OnBack += InitUI;
	}

	private void InitUI(object data)
	{
		EquipSetVO set = (EquipSetVO)data;
		lblName.text = set.SetName;
		lblDesc.text = set.SetDesc;
		lblBuffs.text = set.getEquipBuffsString(set.gdsList[0]);
	}
}
