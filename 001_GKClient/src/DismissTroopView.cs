using System;
using UnityEngine;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKClient;

/// <summary>
/// Name: dismisstroop_content
/// Desc: dismissing troops or traps of the city: the quick window that CityTroopInfoView and
/// CityTrapInfoView open with the row's TroopVO.
/// </summary>
[ContentID("dismisstroop_content")]
[Register(typeof(DismissTroopViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class DismissTroopView : GKContent
{
	public UILabel lblName;
	public UIInput txtNum;
	public UIButton btnDismiss;

	/// <summary>Raised with the pair NetProxy.OnDismissTroopInCity reads: type, count.</summary>
	public event Action<int[]> DismissHandler;

	private TroopVO troopVO;

	public void SetData(TroopVO troopVO)
	{
		this.troopVO = troopVO;
		lblName.text = troopVO.name;
		txtNum.value = troopVO.count.ToString();
		btnDismiss.GetComponentInChildren<UILabel>().text = I18n.T("common.dismiss");
	}

	/// <summary>
	/// Keeps the count typed between 1 and the number owned.
	/// </summary>
	public void OnSubmit()
	{
		int count = 0;
		int.TryParse(txtNum.value, out count);
		txtNum.value = Mathf.Clamp(count, 1, troopVO.count).ToString();
	}

	public void OnClickDismiss()
	{
		OnSubmit();
		if (DismissHandler != null)
		{
			DismissHandler(new int[] { troopVO.type_id, int.Parse(txtNum.value) });
		}
	}
}
