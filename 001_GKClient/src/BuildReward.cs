/*
 * Shows the XP and power gained by upgrading a building, then lays icons and labels out in one
 * line from their widths. Awake sets the captions; SetData fills the numbers, blanks a caption and
 * number whose reward is missing, and returns reward count times offset, e.g. 2 rewards at 20 give
 * 40.
 */
using SELSAVIO;
using GKClient;
using UnityEngine;

public class BuildReward : MonoBehaviour {

	public UILabel lblExp;
	public UILabel lblExpNumber;
	public UILabel lblPower;
	public UILabel lblPowerNumer;
    public UISprite icoExp;
    public UISprite icoPower;     
    public int offset = 20;

	public void Awake()
	{
		lblExp.text = SELSAVIO.I18N.I18n.T("common.xp") + ": ";
		lblPower.text = SELSAVIO.I18N.I18n.T("common.power") + ": ";
	}

	public int SetData(BuildingVO curr_build,BuildingVO next_build)
	{
		var reward = next_build.reward;//下一等级
		var curreward = curr_build.reward;//当前

		var expType = RewardConstatns.REWARD_XP;
		var powerType = RewardConstatns.REWARD_POWER;

		if (reward.ContainsKey (expType)) {
			var exp = reward[expType];
			lblExpNumber.text = "+" + exp.FormatWithComma();
		} else {
			lblExp.text = string.Empty;
			lblExpNumber.text = string.Empty;
		}
		if (reward.ContainsKey (powerType)) {
			// XP shows the next level's full reward, power only the gain: 160 next over 100
			// current shows +60; at level 0 the current reward is ignored.
			var power = reward [powerType] - (curr_build.level > 0 ? curreward[powerType] : 0);
		    lblPowerNumer.text = "+" + power.FormatWithComma();
		} else {
			lblPower.text = string.Empty;
			lblPowerNumer.text = string.Empty;
		}

		//修改布局间距
		var pos = lblExp.transform.localPosition;
		// Addition binds tighter than >>, so each element sits half the two widths past the
		// previous one: icon width 30 and label 50 put the label 40 to the right.
		pos.x = icoExp.transform.localPosition.x + (icoExp.width + lblExp.width >> 1);
		lblExp.transform.localPosition = pos;

		pos = lblExpNumber.transform.localPosition;
		pos.x = lblExp.transform.localPosition.x + (lblExp.width + lblExpNumber.width >> 1);
		lblExpNumber.transform.localPosition = pos;


		pos = icoPower.transform.localPosition;
		// The power icon gets 8 extra pixels to separate the two groups.
		pos.x = lblExpNumber.transform.localPosition.x + (lblExpNumber.width + icoPower.width >> 1) + 8;
		icoPower.transform.localPosition = pos;

		pos = lblPower.transform.localPosition;
		pos.x = icoPower.transform.localPosition.x + (icoPower.width + lblPower.width >> 1);
		lblPower.transform.localPosition = pos;
		
		pos = lblPowerNumer.transform.localPosition;
		pos.x = lblPower.transform.localPosition.x + (lblPower.width + lblPowerNumer.width >> 1);
		lblPowerNumer.transform.localPosition = pos;
		return reward.Count * offset;
	}

}
