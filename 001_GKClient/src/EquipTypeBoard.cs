using SELSAVIO.I18N;
using UnityEngine;

/// <summary>
/// The forge's board, opened by the blacksmith's craft button and the storage box's craft button:
/// a button per equipment slot (btnTypes in the order of EquipTypeConstants, WEAPON first) opens
/// that slot's craft list, the event button the event equipment, the storage box button the
/// materials.
/// </summary>
[ContentID("equip_type_board_content")]
public class EquipTypeBoard : GKContent
{
	public GameObject[] btnTypes;

	public override void Show(object data, bool isBack)
	{
		base.Show(data, isBack);
		window.head.title = I18n.T("common.craft");
		for (int i = 0; i < btnTypes.Length; i++)
		{
			EquipTypeConstants type = (EquipTypeConstants)(i + 1);
			UIEventListener.Get(btnTypes[i]).onClick = go => window.ShowContent("equip_type_list_content", new EquipTypeListData(type, EquipMainTypeConstants.NORMAL));
		}
	}

	public void OnClickActivity()
	{
		window.ShowContent("equip_activity_board_content");
	}

	public void OnClickStorageBox()
	{
		GKFrameManager.Instance.Hide(window.id);
		EquipProxy.Instance.switchToMaterialWindow();
	}
}
