/*
 * Shows what is needed to hatch a dragon egg: a level on another dragon and a count of one item.
 * Each requirement gets an icon, a current/required number in green or red, and ok/bad markers.
 * setData reads the condition from DragonProxy and enables the hatch button only when both are
 * met. OnClickHatch starts the egg stored by setData, so setData must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using GKClient;
using I18N = SELSAVIO.I18N;

[ContentIDAttribute("dragon_condition")]
[RegisterAttribute(typeof(DragonConditionMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class DragonCondition : GKContent
{
	public UITexture dragonLevelIcon;
	public UILabel dragonLevelName;
	public UILabel dragonLevelNum;
	public GameObject dragonLevelOk;
	public GameObject dragonLevelBad;

	public UITexture itemIcon;
	public UILabel itemName;
	public UILabel itemNum;
	public GameObject itemOk;
	public GameObject itemBad;

	public UILabel lblDesc;
	public UIButton btnHatch;
    public UILabel lblHatch;

    private DragonVO dragon;
    
    public void Awake()
	{
        lblHatch.text = I18N.I18n.T("common.hatch");
    }

	public void setData(DragonVO dragon)
	{
		this.dragon = dragon;

        //desc
        var descInfo = new Dictionary<string, object>();
        descInfo["typename"] = dragon.name;
        lblDesc.text = I18N.I18n.T("common.openalliancecity.tip", descInfo);

		int dragonType = dragon.DragonType;

		var dragonPro = DragonProxy.Instance;

		// As read here, row 0 holds {required dragon type, required level} and row 1 holds {item
		// id, item count}. A null result hides both requirement rows and disables hatching.
		int[][] info = dragonPro.getDragonUnlockCondition(dragonType);
		if(info == null)
		{
            //no unlock condition
			dragonLevelIcon.transform.parent.gameObject.SetActive(false);
			itemIcon.transform.parent.gameObject.SetActive(false);

            Utils.disabledButton(btnHatch);
        }
		else
		{
			//level
			int rDragonType = info[0][0];
			int rLevel = info[0][1];

			DragonVO dragonRequire = dragonPro.getDragonVOByType(rDragonType);

			// Example: a required level of 10 with the dragon at 7 gives false and the label
			// "[E12E14]7[EBE9E5]/10", with the current value in red.
			bool isLevelOK = dragonRequire.level >= rLevel;

			dragonPro.loadDragonIconTexture2D(rDragonType, texture=>{
				dragonLevelIcon.mainTexture = texture;
			}, this.gameObject);

			dragonLevelName.text = dragonRequire.name + " " + I18N.I18n.T("common.level");
			dragonLevelNum.text = (isLevelOK ? "[66FF71]" : "[E12E14]") +  dragonRequire.level + "[EBE9E5]/" +rLevel;
			dragonLevelOk.SetActive(isLevelOK);
			dragonLevelBad.SetActive(!isLevelOK);

			//item
			int rItemId = info[1][0];
			int rItemNum = info[1][1];
			
			var itemPro = ItemProxy.Instance;
			// The item is looked up first among the player's items, then through getGdsItemVO.
			// Failing both, a new ItemVO with count 0 is used so the count check and labels still
			// have an object.
			ItemVO item = itemPro.getPlayerItemVO(rItemId);
			if(item == null) item = itemPro.getGdsItemVO(rItemId);
			if(item == null) item = new ItemVO(rItemId, 0);

			bool isItemOK = item.count >= rItemNum;

			itemPro.loadItemIconTexture2D(item.getIcoPath(), texture=>{
				itemIcon.mainTexture = texture;
			}, this.gameObject);
			itemName.text = item.name;
			itemNum.text = (isItemOK ? "[66FF71]" : "[E12E14]") + item.count + "[EBE9E5]/" + rItemNum;
			itemOk.SetActive(isItemOK);
			itemBad.SetActive(!isItemOK);

			//UI
			if(isLevelOK && isItemOK) {
                Utils.enabledButton(btnHatch);
            }else {
                Utils.disabledButton(btnHatch);
            }

        }
	}

	public void OnClickHatch()
	{
		DragonProxy.Instance.StartEgg(dragon);
        QuickWindow.instance.Hide();
    }
}
