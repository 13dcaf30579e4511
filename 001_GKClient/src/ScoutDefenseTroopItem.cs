/*
 * Fills one troop cell with its icon loaded from Resources, its name, its comma-formatted count
 * and its level text; rough reports put "~" before the count.
 */
using UnityEngine;
using GKClient;
using SELSAVIO;

public class ScoutDefenseTroopItem : MonoBehaviour {
	public UITexture ico_troop;

    public UILabel lblDesc;
	public UILabel lblTroopNumber;
	public UILabel lblLevel;



	public void SetData(TroopVO troopVO,bool isRough)
	{
        ico_troop.mainTexture = Resources.Load<Texture2D>(troopVO.getTroopIcoPath());
        
        lblDesc.text = troopVO.name;
        lblTroopNumber.text = (isRough == true ? "~" : string.Empty) + troopVO.count.FormatWithComma();
        lblLevel.text = Utils.getTroopLevel(troopVO.Level);
    }


}
