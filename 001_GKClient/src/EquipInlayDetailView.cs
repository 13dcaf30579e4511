using SELSAVIO;
using SELSAVIO.MVC;
using GKClient;

/// <summary>
/// An equipment's gem sockets ("equip_inlay_detail_content", opened on EquipInlayData from the
/// worn equipment's list or the storage box): its name and icon with the sockets (the EquipInlay
/// beside the icon, which EquipProxy.setEquipInlay fills). An open empty socket opens the choice of
/// the gems of its shape (GEM_SELECT_DIALOG on equipment id, shape and socket, counted from 1 as
/// the server's h_1..h_4).
/// </summary>
[Register(typeof(EquipInlayDetailViewMediator))]
[ContentID("equip_inlay_detail_content")]
[UnityEngine.RequireComponent(typeof(__RegisterMediator))]
public class EquipInlayDetailView : GKContent
{
	public UILabel lblName;
	public UITexture texIcon;

	public EquipVO equip { get; private set; }

	public void InitUI(EquipVO equip)
	{
		this.equip = equip;
		lblName.text = equip.Name;
		EquipProxy.Instance.setEquipInlay(EquipMainTypeConstants.PLAYER, equip, texIcon, () => {
			EquipInlay inlay = texIcon.transform.parent.GetComponentInChildren<EquipInlay>();
			for (int i = 0; i < inlay.hole.Length; i++) {
				int pos = i;
				UIEventListener.Get(inlay.hole[i].gameObject).onClick = go => OnClickHole(inlay, pos);
			}
		});
	}

	private void OnClickHole(EquipInlay inlay, int pos)
	{
		// A locked socket (100) or one that holds a gem has no gem to choose.
		if (inlay.holes[pos] != 100 && inlay.gems[pos] <= 0) {
			GKFrameManager.Instance.Show(WindowID.GEM_SELECT_DIALOG, "gem_select_content", new long[] { equip.PlayerEquipID, inlay.holes[pos], pos + 1 }, "popwindow");
		}
	}
}
