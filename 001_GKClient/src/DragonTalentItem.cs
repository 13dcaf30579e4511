/*
 * Shows one talent row: it fills the shared talent view and the Use label. Use is enabled only for
 * an unlocked talent that is neither active nor cooling down, and clicks are sent upward as
 * OnClickTalent with this row.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;

public class DragonTalentItem:MonoBehaviour {
	public DragonTalentViewItem item;
	public UIButton btnUse;
	public UILabel lblUse;

	public DragonTalentVO vo{
		get;set;
	}

	public void SetData(int stage,DragonTalentVO talent){
		vo = talent;
		item.SetData(talent);
		lblUse.text = I18n.T("common.use",null);
		if (vo.isLock || vo.IsActive || vo.IsCoolDown)
		{
			Utils.disabledButton(btnUse);
		}
		else {
			Utils.enabledButton(btnUse);
		}
	}

	public void OnClickItem(){
		SendMessageUpwards("OnClickTalent",this);
	}
}
