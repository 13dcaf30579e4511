/*
 * One march card in the watchtower list. Assigning Data runs SetData, which colors the card by
 * march type, picks the target picture, shows the arrival text from watchtower level 5 and starts
 * a once-per-second progress update. Clicking the card raises OnClickItemHandler with the stored
 * record.
 */
using System;
using UnityEngine;
using SELSAVIO;

using SELSAVIO.I18N;
public class WatchtowerItem : ViewListItem {
	public static string TypeName = "WatchtowerItem";

	public UITexture lordIco;
	public UILabel	 lblLordName;
	public UILabel   lblMarchType;
	public UITexture resIco;
	public UITexture towerpart;
	public UILabel	 lblResType;
	public UILabel   lblArrive;
	public UISlider  marchProgress;
	public UISprite	 progressbg;

	public NGUICastleSlot slot;
	public UISprite      throneIco;

	private GKView.WatchTowerVO vo;

	public override string Type  {
		get {
			return  TypeName;
		}
	}

	public event Action<GKView.WatchTowerVO> OnClickItemHandler;
	/// <summary>
	/// The list view sets Data when binding a row, so every reuse of the card redraws it for the
	/// new record.
	/// </summary>
	public override object Data {
		get { return base.Data; }
		set { 
			base.Data = value;
			this.SetData(value as GKView.WatchTowerVO);
		}
	}

	private void SetData(GKView.WatchTowerVO vo)
	{
		this.vo = vo;

		PlayerProxy.Instance.loadIconTexture(vo.attacker_avatar, delegate(Texture2D obj)
			{
				lordIco.mainTexture = obj;
			});

		lblLordName.text = vo.lorder_name;
		// Starts with the attack color and sprite, so a type outside the branches below is drawn
		// like an attack.
		Color fontColor = NGUIText.ParseColor("ff6815");
		string spName = "hongtiao";
		if(vo.march_type == MarchSubType.ATTACK ||
			vo.march_type == MarchSubType.RALLY_ATTACK_MASTER)
		{
				fontColor = NGUIText.ParseColor("ff6815");
				spName = "hongtiao";
		}
		else if(vo.march_type == MarchSubType.RESOURCEHELP)
		{
				fontColor = NGUIText.ParseColor("66ff71");
				spName = "lvtiao";
		}
		else if(vo.march_type == MarchSubType.REINFORCE ||
			vo.march_type == MarchSubType.RALLY_JOIN)
		{
				fontColor = NGUIText.ParseColor("52a4ff");
				spName = "lantiao";
		}
		else if(vo.march_type == MarchSubType.SPY)
		{
				fontColor = NGUIText.ParseColor("cc45e6");
				spName = "zitiao";
		}
		lblMarchType.color = fontColor;
		lblArrive.color = fontColor;
		lblMarchType.text = I18n.T("common." + vo.march_type.ToString().ToLower());
		progressbg.spriteName = spName;
		lblResType.gameObject.SetActive(false);
		towerpart.gameObject.SetActive(false);
		throneIco.gameObject.SetActive(false);

		// Same target picture rules as the detail panel, with a city target showing the local
		// castle level.
		if(vo.target_objtype != (int)MapTypeConstants.CITY)
		{
			resIco.gameObject.SetActive(true);
			if(vo.target_objtype == (int)MapTypeConstants.ALLIANCE_BUILDING)
			{
				resIco.mainTexture = Resources.Load<Texture2D>(AllianceTerritoryProxy.Instance.GetBuildingIco(vo.target_objtypeid));
				if(vo.target_objtypeid == (int)AllianceBuildingType.TOWER)
				{
					towerpart.gameObject.SetActive(true);
				}
			}
			else if(vo.target_objtype == (int)MapTypeConstants.THRONE)
			{
				resIco.gameObject.SetActive(false);
				throneIco.gameObject.SetActive(true);
			}
			else
			{
				MapProxy.Instance.setMapResMaterial(resIco,vo.target_objtype);
			}
			slot.gameObject.SetActive(false);
		}
		else
		{
			resIco.gameObject.SetActive(false);
			slot.gameObject.SetActive(true);
			slot.ShowLevel(CityProxy.Instance.City.getCastleBuilding().level);
		}

		// Arrival text appears only from watchtower level 5; the bar itself is always updated.
		if(WatcherTowerProxy.Instapnce.watchtowerLevel >= 5)
		{
			lblArrive.gameObject.SetActive(true);
		}
		else
		{
			lblArrive.gameObject.SetActive(false);
		}
		updateProgress();
		// A reused card may still be ticking for its previous record, so the old repeat is
		// cancelled before a new one starts; these strings must match the method name
		// updateProgress.
		if(IsInvoking("updateProgress"))
		{
			CancelInvoke("updateProgress");
		}
		InvokeRepeating("updateProgress", 0f, 1f);
	}

	private void updateProgress()
	{
		// Fills the bar from arrive_progress while time remains; at zero it shows the arrived
		// text, fills the bar and stops repeating.
		if(vo.arrive_lefttime > 0)
		{
			if(lblArrive.gameObject.activeInHierarchy)
			{
				lblArrive.text = I18n.T("dialog.watchtower.arrivein") + ": " + Formatter.FormatTime(vo.arrive_lefttime, false);
			}
			marchProgress.value = vo.arrive_progress;
		}
		else
		{
			if(lblArrive.gameObject.activeInHierarchy)
			{
				lblArrive.text = I18n.T("dialog.watchtower.havearrive");
			}
			marchProgress.value = 1;
			CancelInvoke("updateProgress");
		}
    }

	public void OnClickItem()
	{
		Debug.Log("onClickitem");
		if(OnClickItemHandler != null)
		{
			OnClickItemHandler(vo);
		}
	}
    
}
