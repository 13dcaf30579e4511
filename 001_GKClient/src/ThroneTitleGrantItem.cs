/*
 * One row of the title grant list, showing a title's icon, its buff lines and its duration, and
 * driving the grant button. SetData clears all buff labels, fills the shown ones and stacks them
 * downward, then places the duration row below the last filled buff. The button is disabled when
 * hasGrant finds the player or this title already holding an active grant, or while a grant
 * request is pending. Clicking it raises OnGrantHandler with the row's title.
 */
using UnityEngine;
using System;
using GKClient;

public class ThroneTitleGrantItem : ViewListItem
{
	public UILabel[] lblBuffTitles;
	public UILabel[] lblBuffValues;
	public UILabel lblLeftTime;
	public UILabel lblLeftTimeValue;
	public UILabel lblGrantTitle;
	public UIButton btnGrant;
	public ThroneTitleIco title;
	public static string TypeName = "ThroneTitleGrantItem";
	public override string Type {
		get {
			return TypeName;
		}
	}
	public event Action<ThroneTitleVO> OnGrantHandler;
	ThroneTitleVO vo;
	PlayerVO player;
	bool isRequesting=false;

	public void OnGrant()
	{
		if (OnGrantHandler != null) {
			OnGrantHandler(vo);
		}
	}

	public void SetData(ThroneTitleVO vo,PlayerVO player,bool isRequesting=false)
	{
		this.vo = vo;
		this.player = player;
		this.isRequesting =  isRequesting;
		title.SetThroneTitle(vo.titleType);

		for (int i=0;i< lblBuffTitles.Length;i++) 
		{
			lblBuffTitles[i].text = string.Empty;
			lblBuffValues[i].text = string.Empty;
		}

		int index = 0;
		Vector3 titlePos = Vector3.zero;
		Vector3 valuePos = Vector3.zero;
		int addIndex =0;
		foreach(var entry in vo.buff)
		{
			// TITLE_BONUS entries are skipped before index advances, so they take no label slot;
			// once every label slot is filled, later entries are ignored.
			if(index < lblBuffTitles.Length)
			{
				PropertyConstants p = PropertyProxy.Instance.GetProperyEnum(entry.Key);
				if(p == PropertyConstants.TITLE_BONUS)
				{
					continue;
				}
				string name = Utils.getPropertyName(p);
				string value = entry.Value >= 0 ? "+"+entry.Value+"%" : entry.Value+"%";
				lblBuffTitles[index].text = name;
				lblBuffValues[index].text = value;
				titlePos = lblBuffTitles[index].transform.localPosition;
				valuePos = lblBuffValues[index].transform.localPosition;
				lblBuffTitles[index].transform.localPosition = new Vector3(titlePos.x,-10-addIndex*40,titlePos.z);
				lblBuffValues[index].transform.localPosition = new Vector3(valuePos.x,-10-addIndex*40,valuePos.z);
				addIndex++;
			}
			index++;
		}

		lblLeftTime.text = SELSAVIO.I18N.I18n.T("common.duration") + ": ";
		lblLeftTimeValue.text = Formatter.FormatTime (this.vo.Duration,false);
		titlePos = lblLeftTime.transform.localPosition;
		valuePos = lblLeftTimeValue.transform.localPosition;	
		lblLeftTime.transform.localPosition = new Vector3 (titlePos.x, -10-addIndex*40, titlePos.z);
		lblLeftTimeValue.transform.localPosition = new Vector3 (valuePos.x, -10-addIndex*40, valuePos.z);

		// UpdateTime runs once now and then every second; a repeat still running from an earlier
		// SetData on this recycled row is cancelled first.
		UpdateTime ();
		if (IsInvoking ("UpdateTime")) {
			CancelInvoke ("UpdateTime");
		}	
		InvokeRepeating ("UpdateTime", 0f, 1f);
		if (hasGrant) {
			lblGrantTitle.text = SELSAVIO.I18N.I18n.T ("common.havegranttitle");
			Utils.disabledButton (btnGrant);
		} else {
			lblGrantTitle.text = SELSAVIO.I18N.I18n.T ("common.granttitle");
			UpdateButton();
		}
	}

	void UpdateButton()
	{
		if (isRequesting) 
		{
			Utils.disabledButton (btnGrant);
		} else {
			Utils.enabledButton (btnGrant);
		}
	}

	bool hasGrant {
		get{
			var currentKindom = ThroneBattleProxy.Instance.GetThroneInfoByKid(GKGameVO.kid);
			ThroneTitleVO currentTitle = currentKindom.titles.Find(t=>t.playerId == player.id && t.LeftTime >0);
		
			// Granting is blocked if the player holds any title, already has a title with time
			// left in the current kingdom's list, or this title is held by someone with time left.
			return player.HasTitle || currentTitle != null || (vo.playerId >0 && vo.LeftTime > 0);
		}

	}
	void UpdateTime()
	{
		// Nothing changes while the title still has time. Once it runs out, the repeat stops, the
		// label switches to the grant text and the button is evaluated again.
		if (vo.LeftTime > 0) {
			return;		
		}else {
			CancelInvoke("UpdateTime");
			lblGrantTitle.text = SELSAVIO.I18N.I18n.T ("common.granttitle");
			if(hasGrant)
			{
				Utils.disabledButton (btnGrant);
			}else{
				UpdateButton();
			}
		}
	}
}
