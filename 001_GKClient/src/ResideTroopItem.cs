/*
 * Shows one troop in a residence list: its icon, loaded synchronously from Resources by the
 * troop's icon path, plus its count, its name and a level text formatted by Utils.getTroopLevel.
 */
using UnityEngine;
using SELSAVIO.I18N;
using GKClient;

public class ResideTroopItem : ViewListItem {
	public static string TypeName="ResideTroopItem";
	public UITexture ico_troop;
	public UILabel lblTroopNumber;
	public UILabel lblTroopName;
	public UILabel lblLevel;
	public override string Type
	{
		get
		{
			return TypeName;
		}
	}

	public void SetData(TroopVO troop){
		this.ico_troop.mainTexture = Resources.Load<Texture2D>(troop.getTroopIcoPath());
		this.lblTroopNumber.text = troop.count.ToString();
		this.lblTroopName.text = troop.name;
		this.lblLevel.text = Utils.getTroopLevel(troop.Level);
	}
}
