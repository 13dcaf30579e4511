/*
 * Shows one side of a battle report. SetData fills name, icon, coordinates, power and troop counts
 * from a ReportContent for either the attacker or the defender, and collects boost and dragon
 * talent textures into icoDic. After a 0.2 second Invoke, delayLoadItem copies those textures into
 * datas and reloads the GKListView, whose row callbacks were bound in Awake. For an
 * ATTACK_FAILED_COMPLETELY report against a non-campsite defender, most defender figures and all
 * defender boosts are replaced by "???".
 */
using UnityEngine;  using System.Collections;  using GKClient;  using SELSAVIO;  using SELSAVIO.I18N;  using System.Collections.Generic; 
public class PlayerInfoReport : MonoBehaviour {  
	public UILabel lblTitle;  	public UITexture playerIco;  
	public AllianceBadge badge;  	public UILabel lblName;  
	public LinkButton linkCoord;  	public UILabel lblPower;  
	public UILabel lblTroops;  	public UILabel lblTroopsNumber;  
	public UILabel lblWounded;  	public UILabel lblWoundedNumber;  
	public UILabel lblKilled;  	public UILabel lblKilledNumber;  
	public UILabel lblSurvived;  	public UILabel lblSurvivedNumber;  
	public UILabel lblTroopsLost;  	public UILabel lblTroopsLostNumber;  
	public UILabel lblTrap;  	public UILabel lblTrapNumber;  
	public UILabel lblTroopBoost;  	public UILabel lblNone;  		public ThroneTitleIco throneico;  	public DragonReportItem dragon; 
	private ReportContent report; 
	private bool isAttacker; 
	public GKListView listView;  
	public ViewListItem listItem;  
	private string nodisplayStr; 
	/// <summary>
	/// Row source for the list view, filled only by delayLoadItem from icoDic's values.
	/// </summary>
	private List<Texture2D> datas = new List<Texture2D>();  
	/// <summary>
	/// Keyed by boost name, so each kind appears at most once and a repeated key replaces the
	/// earlier texture.
	/// </summary>
	private Dictionary<string,Texture2D> icoDic = new Dictionary<string, Texture2D>();  

	public void Awake ()	 {  
		lblTroops.text = I18n.T("dialogs.report.troops.title");  		lblKilled.text = I18n.T("dialogs.report.killed.title");  
		lblWounded.text = I18n.T("dialogs.report.wounded.title");  		lblSurvived.text = I18n.T("dialogs.report.survived.title");  
		lblTrap.text = I18n.T("dialogs.report.trap.title");  		lblTroopBoost.text = I18n.T("dialogs.report.boost.title");  
		lblTroopsLost.text = I18n.T("dialogs.report.trooplost.title");  
		SetBadge (false);  
		// The list view pulls row count and rows through these delegates, so they must be set
		// before any ReloadData.
		listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;  		listView.numOfRows = GetTotalNum;  
	} 
	public ViewListItem ItemForRowAtIndexPath (GKListView listView, int index)  	{  
		ViewListItem item = listView.DequeueReusableItem (listItem.Type) as ViewListItem;  
		// The row is cast to ReportBoostItem, so the listItem prefab must carry that component.
		if (item == null) {  			item = listView.CreateNewItem (listItem) as ViewListItem;  			item.initUI ();  		}  		(item as ReportBoostItem).SetData (datas [index]);  
		return item;  	} 
	protected virtual int GetTotalNum(GKListView listView)  	{  
		return datas == null ? 0 : datas.Count;  	} 
	/// <summary>
	/// Only a six-character icon string is applied to the badge; an empty or other-length icon just
	/// shows the badge as it was.
	/// </summary>
	private void SetBadge(bool visible, string icon = null) {  		if(badge != null) {  			if(visible) {  				badge.gameObject.SetActive(visible);  				if (!string.IsNullOrEmpty (icon) && icon.Length==6)  					badge.SetBadge (new AllianceBadgeVO(icon));  			}  else  				badge.gameObject.SetActive(false);  		}  	} 
	public void SetData(ReportContent report, bool isAttacker, PvPReportTypeConstants type)  	{  
		this.report = report;  		this.isAttacker = isAttacker;  		int throneType = 0;  
		// Both collections are cleared, and nodisplayStr is reset, so a reused panel shows nothing
		// from the previous report and the attacker side is never masked.
		if (datas.Count > 0)  			datas.Clear();  		if (icoDic.Count > 0)  			icoDic.Clear();  		const string nodisplay = "???"; 		nodisplayStr = null; 		if(isAttacker)  		{  			lblTitle.text = I18n.T("dialgos.report.attacker.title");  
			PlayerProxy.Instance.loadIconTexture(report.attackerico, (Texture2D obj) =>  				playerIco.mainTexture = obj);  			lblName.text = report.attackername;  			linkCoord.SetLinkText(report.aCityX, report.aCityY);  
			linkCoord.OnLinkHandler += LinkHandler;  
			lblPower.text = I18n.T("common.power") + ": " + report.aLostPower.FormatWithComma();  
			lblTroopsNumber.text = report.totalATroops.FormatWithComma();  
			lblWoundedNumber.text = report.woundedATroops.FormatWithComma();  
			lblKilledNumber.text = report.killedATroops.FormatWithComma();  			lblSurvivedNumber.text = report.survivedATroops.FormatWithComma();  
			lblTrapNumber.text = report.lostATraps.FormatWithComma();  			lblTroopsLostNumber.text = report.lostATroops.FormatWithComma();  
			// A boost is listed only when its texture is present.
			if(report.troopAttackBoostA != null)  			{  				icoDic["troopAttackBoostA"] = report.troopAttackBoostA;  			}  
			if(report.troopDefenseBoostA != null)  			{  				icoDic["troopDefenseBoostA"] = report.troopDefenseBoostA;  			}  
			//show dragon talents stuff
			report.dragonAttackTalents(icoDic);  
			// Unity's Invoke looks the method up by name, so renaming delayLoadItem would stop the
			// list from loading without a compile error.
			this.Invoke("delayLoadItem", 0.2f);  
			//show throne title  
			throneType = report.attack_throne_title_type;  		}  
		else  
		{  			lblTitle.text = I18n.T("dialogs.report.defender.title");  			SetBadge(false);  			playerIco.gameObject.SetActive (true);  			if(report.IsCampsite || report.IsAllianceCampsite)  			{  				lblName.text = Utils.GetCampsiteName(report.campsite_level); 				playerIco.mainTexture = report.IsCampsite ? MapProxy.Instance.MapCampsiteIco : MapProxy.Instance.MapAllianceCampsiteIco;  				linkCoord.SetLinkText(report.x, report.y);  			}  			else  			{  				lblName.text = report.defendername;  				PlayerProxy.Instance.loadIconTexture(report.defenderico, (Texture2D obj) =>  					playerIco.mainTexture = obj);  				linkCoord.SetLinkText(report.dCityX, report.dCityY);  			}  			linkCoord.OnLinkHandler += LinkHandler;  
			// Trace: with ATTACK_FAILED_COMPLETELY against an ordinary city, troops, wounded,
			// killed, survived and traps show "???", while power and troops lost still show
			// numbers. Against a campsite, every number is shown.
			nodisplayStr = ( type == PvPReportTypeConstants.ATTACK_FAILED_COMPLETELY && !(report.IsCampsite || report.IsAllianceCampsite)) ? nodisplay : null; 			lblPower.text = I18n.T("common.power") + ": " + report.dLostPower.FormatWithComma();  			lblTroopsNumber.text = nodisplayStr ?? report.totalDTroops.FormatWithComma();  			lblWoundedNumber.text = nodisplayStr ?? report.woundedDTroops.FormatWithComma();  			lblKilledNumber.text = nodisplayStr ?? report.killedDTroops.FormatWithComma();  			lblSurvivedNumber.text = nodisplayStr ?? report.survivedDTroops.FormatWithComma();  			lblTrapNumber.text = nodisplayStr ?? report.lostDTraps.FormatWithComma();  			lblTroopsLostNumber.text = report.lostDTroops.FormatWithComma();  
			// Defender boosts and dragon talents are collected only when figures are unmasked.
			// Otherwise icoDic stays empty and delayLoadItem shows the mask text instead.
			if (nodisplayStr == null) { 				if(report.troopAttackBoostD != null)  				{  					icoDic["troopAttackBoostD"] = report.troopAttackBoostD;  				}  				if(report.troopDefenseBoostD != null)  				{  					icoDic["troopDefenseBoostD"] = report.troopDefenseBoostD;  				}
				//show dragon talents stuff
				report.dragonDefenseTalents(icoDic);  			} 			this.Invoke("delayLoadItem", 0.2f);  
			//show throne title  
			throneType = report.defence_throne_title_type;  		}  
		// A title type of 0 means no throne title, so the icon is hidden.
		if (throneType != 0) {  			throneico.gameObject.SetActive (true);  			throneico.SetThroneTitle ((ThroneTitleType)throneType);  		} 		else  			throneico.gameObject.SetActive(false);  
		// A negative dragon type hides the dragon widget; 0 or higher shows it with that type and
		// level.
		if (isAttacker) {  			if (report.aDragonType >= 0) {  				dragon.gameObject.SetActive (true);  				dragon.SetData (report.aDragonType, report.aDragonLevel);  			}  else  				dragon.gameObject.SetActive (false); 		} 		else if (report.dDragonType >= 0) {  			dragon.gameObject.SetActive (true);  			dragon.SetData (report.dDragonType, report.dDragonLevel);  		}  else  			dragon.gameObject.SetActive (false);  
	}  
	private void delayLoadItem() 	{  
		// The mask text takes priority, then "none" for an empty dictionary. Otherwise the
		// textures are appended to datas in dictionary enumeration order.
		if (nodisplayStr != null) 
			lblNone.text = nodisplayStr; 		else if (icoDic.Count == 0) { 			lblNone.text = I18n.T ("common.none");  		} 		else { 			lblNone.text = string.Empty; 			foreach (KeyValuePair<string, Texture2D> pair in icoDic) { 				datas.Add (pair.Value);  			}  		} 		listView.ResetPosition (); 		listView.ReloadData ();  	}  
	void LinkHandler (int x, int y, int kingdomID)  	{  		MapProxy.Instance.SafeGoToMap (x, y);   	}  
	/// <summary>
	/// The message is sent to this object and its parents for a ShowThroneBuf method. It reads the
	/// stored report and side, so it is meaningful only after SetData.
	/// </summary>
	public void ClickThroneIcon() {  		this.SendMessageUpwards("ShowThroneBuf", 			new ThroneTitleVO(){titleType = (ThroneTitleType)(isAttacker?report.attack_throne_title_type:report.defence_throne_title_type),  			playerName = isAttacker?report.attackername:report.defendername});  	}  }  
