/*
 * Shows the items an equipment piece yields when broken down and sends the breakdown request on
 * confirm. The mediator passes an EquipVO to setData, which parses decompose rows from the piece's
 * buff data and fills one reward slot per row. OnEquipBreak uses the stored equipVO, so setData
 * must run first.
 */
using UnityEngine;


using SELSAVIO.MVC;
using SELSAVIO.I18N;
using GKClient;

[Register(typeof(EquipDisassembleViewMediator)), RequireComponent(typeof(__RegisterMediator)), ContentID("equip_disassemble_content")]
public class EquipDisassembleView : GKContent {

	public UILabel lblRewardsTitle;
	public UIGrid grdRewards;
	public RewardListItem[] rewards;

	public UIButton btnConfirm;
	public UILabel lblConfirm;

	private EquipVO equipVO;

	public void Awake()
	{
		lblRewardsTitle.text = I18n.T("alert.warning.break.unequipitem");
		lblConfirm.text = I18n.T("common.breakitem");
	}

	public void setData(EquipVO equipVO)
	{
		this.equipVO = equipVO;
		int[][] decompose;
		equipVO.equipmentBuffGDS.ParseDecompose(out decompose);
		for(int i = 0; i < rewards.Length; i++)
		{
			// In each row index 1 is the item id and index 2 the count; slots past the parsed rows
			// or with an id of 0 or below are hidden, so two rows and four slots leave slots 2 and
			// 3 hidden.
			if(i < decompose.Length && decompose[i][1] > 0)
			{
				rewards[i].gameObject.SetActive(true);
				ItemVO item = ItemProxy.Instance.getGdsItemVO(decompose[i][1]);
				rewards[i].SetData(new RewardVO(){
					item_ico=item.getIcoPath(),
					itemCount = decompose[i][2], 
					item = item,
					itemName = item.name,
					itemDesc = item.desc
				});
			}
			else
			{
				rewards[i].gameObject.SetActive(false);
			}
		}
		// The grid lays out again after slot visibility changes.
		grdRewards.repositionNow = true;
	}

	public void OnEquipBreak()
	{
		// The confirm button is the indicator trigger; the window hides right after sending,
		// without waiting for the reply.
		NetProxy.Instance.OnEquipmentDecompose(equipVO.PlayerEquipID, 
		                 new NetIndicatorVO(){trigger = btnConfirm.gameObject, POS=INDICATOR_POS.BUTTON});
		GKFrameManager.Instance.Hide(this.window.id);	
	}

}
