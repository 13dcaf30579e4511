/*
 * Shows the timer of a special equipment piece. setSpecialEquipTime hides it for null or
 * non-special pieces and otherwise picks one of three states: active pieces start a
 * once-per-second refresh of the time left, disabled pieces show a grey DISABLED label, and pieces
 * not yet active show their full effective time. Every state but the active one cancels the
 * repeating refresh.
 */
using GKClient;
using UnityEngine;
using GKClient;

public class SpecialEquipTimer : MonoBehaviour
{
	public UILabel lblSpecialEquipTime;

	private EquipVO equipVO;

	public void setSpecialEquipTime(EquipVO equipVO)
	{
		// equipVO keeps the last piece here, but no refresh remains to read it.
		if(equipVO == null)
		{
			if(this.IsInvoking("updateSpecialEquipTime"))
			{
				CancelInvoke("updateSpecialEquipTime");
			}
			this.gameObject.SetActive(false);
			return;
		}

		this.equipVO = equipVO;

		if(equipVO.isSpecialEquip)
		{
			this.gameObject.SetActive(true);
			if(equipVO.isSpecialEquipActived)
			{
				if(!this.IsInvoking("updateSpecialEquipTime"))
					this.InvokeRepeating("updateSpecialEquipTime", 0, 1u);
				this.lblSpecialEquipTime.color = new Color(1, 66 / 255.0f, 0);
				this.lblSpecialEquipTime.effectColor = new Color(39 / 255.0f, 16 / 255.0f, 16 / 255.0f);
			}
			else if(equipVO.isSpecialEquipDisabled)
			{
				if(this.IsInvoking("updateSpecialEquipTime"))
				{
					CancelInvoke("updateSpecialEquipTime");
				}
				this.lblSpecialEquipTime.color = new Color(0.5f, 0.5f, 0.5f);
				this.lblSpecialEquipTime.effectColor = new Color(0.2f, 0.2f, 0.2f);
				this.lblSpecialEquipTime.text = "DISABLED";
			}
			else
			{
				if(this.IsInvoking("updateSpecialEquipTime"))
				{
					CancelInvoke("updateSpecialEquipTime");
				}
				this.lblSpecialEquipTime.color = new Color(102 / 255.0f, 255 / 255.0f, 113 / 255.0f);
				this.lblSpecialEquipTime.effectColor = new Color(73 / 255.0f, 66 / 255.0f, 23 / 255.0f);
				// A piece not yet active shows its full EFFECTIVE_TIME rather than time left.
				this.lblSpecialEquipTime.text = Formatter.FormatTime(equipVO.equipmentGDS.EFFECTIVE_TIME, false);
			}
		}
		else
		{
			if(this.IsInvoking("updateSpecialEquipTime"))
			{
				CancelInvoke("updateSpecialEquipTime");
			}
			this.gameObject.SetActive(false);
		}
	}


	/// <summary>
	/// LeftTime is read anew on each tick.
	/// </summary>
	private void updateSpecialEquipTime()
	{
		if(equipVO != null)
			lblSpecialEquipTime.text = Formatter.FormatTime(equipVO.LeftTime, false);
	}

}
