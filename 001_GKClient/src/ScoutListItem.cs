/*
 * Builds one scout report entry by stacking sections vertically under the player header. SetData
 * hides every optional section. If the scout succeeded, ShowContentByWatchTowerLevel turns
 * sections on according to the watch tower level, places each one below the previous one using its
 * bottom, and adds its height to itemHeight. The summed height then sizes the BoxCollider and is
 * reported through OnHeightChange after a short delay. Share asks for confirmation, then either
 * posts a link to this report in alliance chat or opens the alliance tutorial for a player without
 * an alliance.
 */
using UnityEngine;
using GKClient;
using SELSAVIO.I18N;
using SELSAVIO.APP_VERSION;
using System.Collections.Generic;

public class ScoutListItem : ViewListItem {
	public static string TypeName="ScoutListItem";
	public override string Type
	{
		get
		{
			return TypeName;
		}
	}

	public ScoutPlayer player;
	public ScoutResource resource;
	public ScoutDefenseCity city;
	public ScoutDefenseTroop troop;
	public ScoutReinforce reinforce;
	public ScoutTrap trap;
	public BonusReport bonus;
	public ScoutDefenseCity lastlogout;
	public ScoutWounded wounded;
	public ScoutWounded rallying;
	public ScoutWounded rallied; 

	private ScoutContent content;
	public UIButton shardBtn;
	public void Awake()
	{
		shardBtn.gameObject.SetActive (true);
	}
	private float itemHeight;
    public event System.Action<int> OnHeightChange;
	public void SetData(ScoutContent content){
		this.content = content;
		this.player.SetData(content);
		// The running height starts from the header. Every section turned on later adds to it.
		this.itemHeight += player.height;

		// All sections start hidden. This means the activeInHierarchy checks further down count
		// only the sections turned on in this call.
		this.resource.gameObject.SetActive (false);
		this.city.gameObject.SetActive(false);
		this.troop.gameObject.SetActive(false);
		this.reinforce.gameObject.SetActive(false);
		this.trap.gameObject.SetActive(false);
		this.bonus.gameObject.SetActive(false);
		this.lastlogout.gameObject.SetActive(false);
        this.wounded.gameObject.SetActive(false);
        this.rallying.gameObject.SetActive(false);
        this.rallied.gameObject.SetActive(false);

		if (content.scoutSuccess) {
			ShowContentByWatchTowerLevel();
		}

		// The collider covers all content plus 100 units, and its center sits half that distance
		// downward because sections grow toward negative y. For example, itemHeight 400 gives size
		// 500 and center y -250.
		BoxCollider collider = this.GetComponent(typeof(BoxCollider)) as BoxCollider;
		collider.center = new Vector3(collider.center.x ,-(itemHeight + 100)/2);
		collider.size = new Vector3(collider.size.x,itemHeight + 100);

		// The height is reported 0.2 seconds later through Invoke, and updateheight cancels any
		// other pending call to itself.
		Invoke ("updateheight",0.2f);
	}

	private void updateheight()
	{
		if (OnHeightChange != null)
		{
			OnHeightChange.Invoke((int)itemHeight);
		}
		CancelInvoke ("updateheight");
	}


	/// <summary>
	/// 根据 瞭望台 等级展示不同的内容。
	/// </summary>
	private void ShowContentByWatchTowerLevel () {
		// Troops, reinforcements, traps and wounded each go through three levels: first only a
		// header, then SetData with true, then SetData with false. For example, troops show a
		// header from 4, SetData(true) from 10 and SetData(false) from 18.
		int watchTowerLevel = this.content.watchTowerLevel;
		// A city target can show every section. Any other target shows only troops, plus
		// reinforcements for thrones and alliance buildings.
		if (content.isCity) {
			if (watchTowerLevel >= 2) {
				resource.gameObject.SetActive(true);
				resource.SetData(content);
				//添加高度后面的几类显示在后面
				resource.transform.localPosition = new Vector3(0, -this.itemHeight,0);
				this.itemHeight += resource.height + 5;

				city.gameObject.SetActive(true);
				city.SetData(content);
				// Each section is placed at the previous section's bottom minus a 5 unit gap. Y
				// values are negative and go down the entry.
				city.transform.localPosition = new Vector3(0,resource.bottom - 5,0);
				this.itemHeight += (this.city.height + 5);
			}
			if (watchTowerLevel >= 4) {
				troop.gameObject.SetActive(true);
				troop.ShowHeader(content,true);
				troop.transform.localPosition = new Vector3(0,city.bottom - 5,0);
			}

			if (watchTowerLevel >= 18) {
				troop.gameObject.SetActive(true);
				troop.SetData(content,false);
			}else if (watchTowerLevel >= 10){
				troop.gameObject.SetActive(true);
				troop.SetData(content,true);
			}
			// The troop height is added once, after both level branches, and only if some level
			// turned the section on.
			if (this.troop.gameObject.activeInHierarchy) {
				this.itemHeight += this.troop.height;
			}

            if (watchTowerLevel >= 8)
            {
                this.reinforce.gameObject.SetActive(true);
                reinforce.ShowHeader(content, true);//所有记录信息
                // Reinforcements are placed under troops even when the troop section is hidden at
                // these levels.
                reinforce.transform.localPosition = new Vector3(0, troop.bottom - 5, 0);
            }
            if (watchTowerLevel >= 22)
            {
                this.reinforce.gameObject.SetActive(true);
                reinforce.SetData(content, false);
            }
            else if (watchTowerLevel >= 16)
            {
                this.reinforce.gameObject.SetActive(true);
                reinforce.SetData(content, true);
            }
            else if (watchTowerLevel >= 14)//添加成员信息
            {
                this.reinforce.gameObject.SetActive(true);
                reinforce.SetData(content, true);
            }
            // Levels 14 and 16 both pass true. Only 22 and above switch reinforcements to the
            // false form.
            if (this.reinforce.gameObject.activeInHierarchy)
            {
                this.itemHeight += this.reinforce.height;
            }


			if (watchTowerLevel >= 6) {
				this.trap.gameObject.SetActive(true);
				trap.ShowHeader(content,true);
				// Traps go under reinforcements when those are shown, and directly under troops
				// otherwise.
				if(reinforce.gameObject.activeInHierarchy)
				{
					trap.transform.localPosition = new Vector3(0,reinforce.bottom - 5,0);
				}else
				{
					trap.transform.localPosition = new Vector3(0,troop.bottom - 5,0);
				}
					
			}
			
			if (watchTowerLevel >= 20) {
				this.trap.gameObject.SetActive(true);
				trap.SetData(content,false);
			}else if (watchTowerLevel >= 12) {
				this.trap.gameObject.SetActive(true);
				trap.SetData(content,true);
			}
			
			if (this.trap.gameObject.activeInHierarchy) {
				this.itemHeight += this.trap.height;
			}

			if (watchTowerLevel >= 33) {
				this.wounded.gameObject.SetActive(true);
				wounded.SetData(content,false,0);
			}else if (watchTowerLevel >= 32) {
				this.wounded.gameObject.SetActive(true);
				wounded.SetData(content,true,0);
			}else if (watchTowerLevel >= 31) {
				this.wounded.gameObject.SetActive(true);
				wounded.ShowHeader(content,true,0);
			}
            // The bonus section is re-anchored under the lowest visible wounded block. Each later
            // block (rallying from 35, rallied from 37) moves it again, so it always ends up below
            // the last one shown.
            if (watchTowerLevel >= 31)
            {
				this.wounded.transform.localPosition = new Vector3(0,trap.bottom - 5,0);//王座重伤(都是负值)
				this.bonus.transform.localPosition = new Vector3(0,wounded.bottom - 5,0);
			}
			
			if (this.wounded.gameObject.activeInHierarchy) {
				this.itemHeight += this.wounded.height;
			}
            //增援的伤兵
			if (watchTowerLevel >= 36) {
				this.rallying.gameObject.SetActive(true);
				rallying.SetData(content,false,1);
			}else if (watchTowerLevel >= 35) {
				this.rallying.gameObject.SetActive(true);
				rallying.ShowHeader (content,false,1);
			}
			if (watchTowerLevel >= 35) {
				this.rallying.transform.localPosition = new Vector3(0,wounded.bottom - 5,0);//王座重伤
				this.bonus.transform.localPosition = new Vector3(0,rallying.bottom - 5,0);
			}
			
			if (this.rallying.gameObject.activeInHierarchy) {
				this.itemHeight += this.rallying.height;
			}

			if (watchTowerLevel >= 38) {
				this.rallied.gameObject.SetActive(true);
				rallied.SetData(content,false,2);
			}else if (watchTowerLevel >= 37) {
				this.rallied.gameObject.SetActive(true);
				rallied.ShowHeader (content,false,2);
			}
			
			
			
			
			if (watchTowerLevel >= 37)
			{
				this.rallied.transform.localPosition = new Vector3(0,rallying.bottom - 5,0);//王座重伤
				this.bonus.transform.localPosition = new Vector3(0,rallied.bottom - 5,0);
			}
			
			if (this.rallied.gameObject.activeInHierarchy) {
				itemHeight += rallied.height;
			}


			// Levels 28 to 30 place the bonus under traps. From 31 on, the wounded blocks above
			// have already moved it lower.
			if (watchTowerLevel >= 28) {
				this.bonus.gameObject.SetActive(true);
				this.bonus.SetData(content);
				if (watchTowerLevel <= 30) {
					this.bonus.transform.localPosition = new Vector3(0,trap.bottom - 5,0);
				}
				this.itemHeight += this.bonus.height;
			}
			
			if (watchTowerLevel >= 30) {
				this.lastlogout.gameObject.SetActive(true);
				this.lastlogout.SetData(I18n.T("dialogs.scout.lastonline.title"),content.lastonline);
				// At level 30 and above the bonus section has always been turned on (its threshold
				// is 28), so the last-online row can chain off its bottom.
				this.lastlogout.transform.localPosition = new Vector3(0,bonus.bottom - 5,0);
				this.itemHeight += this.lastlogout.height;
			}

		} else {
			if (watchTowerLevel >= 4) {
				troop.gameObject.SetActive(true);
				troop.ShowHeader(content,true);
			}
			
			if (watchTowerLevel >= 18) {
				troop.gameObject.SetActive(true);
				troop.SetData(content,false);
			}else if (watchTowerLevel >= 10){
				troop.gameObject.SetActive(true);
				troop.SetData(content,true);
			}
			// Outside cities, troops sit directly under the header. The position is set even when
			// the section stays hidden, and a shown section adds a 5 unit gap.
			this.troop.transform.localPosition = new Vector3(0,-itemHeight,0);
			if (this.troop.gameObject.activeInHierarchy) {
				this.itemHeight += this.troop.height + 5;
			}
			
			// Thrones and alliance buildings use the same reinforcement thresholds as cities, with
			// a 5 unit gap added to the height.
			if(content.isThrone || content.isAllianceBuilding)
			{
				if (watchTowerLevel >= 8) {
					this.reinforce.gameObject.SetActive(true);
					this.reinforce.ShowHeader(content,true);//所有记录信息
					this.reinforce.transform.localPosition = new Vector3(0,troop.bottom - 5,0);
				}
				if (watchTowerLevel >= 22)
				{
					this.reinforce.gameObject.SetActive(true);
					this.reinforce.SetData(content,false);
				}
				else if (watchTowerLevel >= 16)
				{
					this.reinforce.gameObject.SetActive(true);
					this.reinforce.SetData(content,true);
				}
				else if (watchTowerLevel >= 14)
				{
					this.reinforce.gameObject.SetActive(true);
					this.reinforce.SetData(content,true);
				}
				if (this.reinforce.gameObject.activeInHierarchy) {
					this.itemHeight += this.reinforce.height + 5;
				}
			}
		}

	}


	/// <summary>
	/// Opens only a confirm dialog. ConfirmShare runs when the player confirms.
	/// </summary>
	public void Share()
	{
		GKAlert.Show (I18n.T("alert.notice.share.confirm"),I18n.T("common.notice"),ALERT_LEVEL.NOTICE,6,I18n.T("common.confirm"),ConfirmShare,null,I18n.T("common.cancel"),NGUIText.Alignment.Center);
	}

	private void ConfirmShare()
	{
        // A player with allianceID 0 or below is sent to the alliance tutorial instead, and the
        // message dialog is closed.
        if (PlayerProxy.Instance.playerVO.allianceID <= 0)
		{
			GKFrameManager.Instance.Show("alliance_tutorial_dialog","alliance_tutorial_content",null,"popalliancewindow");
			GKFrameManager.Instance.Hide("messagedialog");
		}
		else
		{
			// player1 fills the name placeholder in the share text. The Arabic build uses the name
			// without the alliance tag.
			Dictionary<string,object> dict = new Dictionary<string, object>();
			if (AppVersion.IS_ARABIC_VERSION)
				dict.Add("player1",content.playerNameNoAllianceTag);
			else
				dict.Add("player1",content.playerName);
			ToasterProxy.Instance.ShowToaster(I18n.T("toaster.share.battlefield"),"common_tanhao");
			// The chat text carries a url tag holding the report id and type joined by an
			// asterisk. In the Arabic build the tag follows the text and is left unclosed.
			// Otherwise the tag wraps the text.
			if (AppVersion.IS_ARABIC_VERSION)
				NetProxy.Instance.OnSendChatMessage(NetAPI.SendAPI.CHAT_ALLIANCE,I18n.T("share.information.name",dict) + " [url=" + content.id + "*" + content.type + "][u][9d1e0c] " ,null,null);
			else
				NetProxy.Instance.OnSendChatMessage(NetAPI.SendAPI.CHAT_ALLIANCE,"[url="+content.id + "*" + content.type + "][u][9d1e0c]" + I18n.T("share.information.name",dict) + "[-][/u][/url]",null,null);
		}
	}
}
