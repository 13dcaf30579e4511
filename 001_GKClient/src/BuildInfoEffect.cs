/*
 * Fills the info panel for either a building or a map tower and returns the height it used. Each
 * SetData stores one source and clears the other, then ShowInfo hides the templates and fills
 * them: a tower takes three fixed rows of template0, a building gets rows chosen by its type. Row
 * helpers each activate their template and row and return 60, the troop view 173 or 0, and
 * ShowInfo sums these, so a farm's two rows give 120.
 */
using SELSAVIO;
using GKClient;
using System.Collections.Generic;
using GKView;
using UnityEngine;

public class BuildInfoEffect : MonoBehaviour {

	[SerializeField]
	public GameObject template0;

	[SerializeField]
	public GameObject template1;

	[SerializeField]
	public GameObject template2;

	[SerializeField]
	public GameObject[] template0Rows;
	[SerializeField]
	public UILabel[] template0Titles;
	[SerializeField]
	public UILabel[] template0Values;

	private BuildingVO buildVO;
	private MapTowerVO towerVO;

	public UILabel lblTitle;
	public UILabel lblTroopLevel;
	public UILabel lblTroopName;
	public UITexture troopico;
	public UILabel lblTitle2;

	public GameObject[] template2Rows;

	public UILabel[] template2Values;
	public UILabel[] template2Effects;
	
	public int SetData(BuildingVO buildVO)
	{
		this.buildVO = buildVO;
		this.towerVO = null;

		return ShowInfo();
	}

	public int SetData(MapTowerVO towerVO)
	{
		this.towerVO = towerVO;
		this.buildVO = null;

		return ShowInfo();
	}

	private int ShowInfo()
	{
		var offset = 0;

		HideEffectTemplate ();

		// The tower branch returns a fixed 108 for its three rows instead of summing 60 per row.
		if (towerVO != null) {
			template0.SetActive (true);
			template0Rows [0].SetActive (true);
			template0Rows [1].SetActive (true);
			template0Rows [2].SetActive (true);
			// Each tower row puts all its text in the title and blanks the value label.
			template0Titles [0].text = SELSAVIO.I18N.I18n.T ("common.viewpointlevel") + ": " + towerVO.towerRange;
			template0Values [0].text = string.Empty;
			template0Titles [1].text = SELSAVIO.I18N.I18n.T ("common.hp") + ": " + towerVO.hp;
			template0Values [1].text = string.Empty;
			template0Titles [2].text = SELSAVIO.I18N.I18n.T ("common.towerlifetime") + ": " + Formatter.FormatTime (towerVO.lifeTime, false);
			template0Values [2].text = string.Empty;
			return 108;
		}

		// The watchtower and types with no case show nothing and return 0.
		var type = (BuildingConstants)buildVO.type_id;
		switch(type)
		{
		//生产建筑
		case BuildingConstants.FARM:
			offset += ShowRow(PropertyConstants.FOOD_INCOME,0,"/h");
			offset += ShowRow(PropertyConstants.FOOD_CAPACITY,1);
			break;
		case BuildingConstants.LOGGINGCAMP:
			offset += ShowRow(PropertyConstants.WOOD_INCOME,0,"/h");
			offset += ShowRow(PropertyConstants.WOOD_CAPACITY,1);
			break;
		case BuildingConstants.QUARRY:
			offset += ShowRow(PropertyConstants.STONE_INCOME,0,"/h");
			offset += ShowRow(PropertyConstants.STONE_CAPACITY,1);
			break;
		case BuildingConstants.MINE:
			offset += ShowRow(PropertyConstants.ORE_INCOME,0,"/h");
			offset += ShowRow(PropertyConstants.ORE_CAPACITY,1);
			break;
		//军队建筑
		case BuildingConstants.BARRACKS:
		case BuildingConstants.STABLES:
		case BuildingConstants.RANGE:
		case BuildingConstants.CHARIOT:
			// Troop buildings show the unit view in template1 instead of template0 rows.
			offset += ShowTroopInfo();
			break;
		case BuildingConstants.MILITARYTENT:
			offset += ShowRowWitoutBuff(PropertyConstants.TRAINING_VOLUME,0);
			offset += ShowRowWithTotal(PropertyConstants.TRAINING_VOLUME,1);
			offset += ShowGDSValue(PropertyConstants.TRAINING_SPEED,2,"%");
			offset += ShowGDSValueWithTotal(PropertyConstants.TRAINING_SPEED, 3, "%");
			break;
		case BuildingConstants.MEDICALTENT:
			offset += ShowRowWitoutBuff(PropertyConstants.HOSPITAL_VOLUME,0);
			offset += ShowRowWithTotal(PropertyConstants.HOSPITAL_VOLUME,1);
			break;
		case BuildingConstants.DRILLGROUNDS:
			offset += ShowRow(PropertyConstants.MARCH_CAPACITY,0);
			offset += ShowRow(PropertyConstants.MARCH_SLOTS,1);
			break;
		case BuildingConstants.COLLEGE:
			offset += ShowGDSValueWithTotal(PropertyConstants.RESEARCH_SPEED,0,"%");
			break;
		//内政建筑
		case BuildingConstants.DEPOT:
			// The depot uses template2 with its own heading and one row per resource, so four rows
			// give 240.
			lblTitle2.text = SELSAVIO.I18N.I18n.T ("effect.resource_protection");
			offset += ShowTemplate2Row(PropertyConstants.WOOD_PROTECTION, ResourceConstants.WOOD, 0);
			offset += ShowTemplate2Row(PropertyConstants.FOOD_PROTECTION, ResourceConstants.FOOD, 1);
			offset += ShowTemplate2Row(PropertyConstants.STONE_PROTECTION, ResourceConstants.STONE, 2);
			offset += ShowTemplate2Row(PropertyConstants.ORE_PROTECTION, ResourceConstants.ORE, 3);
			break;
		case BuildingConstants.CASTLE:
			offset += ShowRow(PropertyConstants.ALLIANCE_HELP_COUNT,0);
			offset += ShowRow(PropertyConstants.ALLIANCE_HELP_TIME,1,"%");
			offset += ShowRow(PropertyConstants.FOG_CITY_VIEWRANGE,2);
			break;
		case BuildingConstants.WATCHTOWER:
			break;
		case BuildingConstants.HOSPITAL:
			offset += ShowRow(PropertyConstants.HOSPITAL_VOLUME,0);
			break;
		case BuildingConstants.WALLS:
			offset += ShowRow(PropertyConstants.CITY_DEFENSE,0);
			offset += ShowRow(PropertyConstants.TRAP_CAPACITY,1);
			break;
		case BuildingConstants.MARKET:
			offset += ShowRow(PropertyConstants.TRADE_TOTAL,0);
			offset += ShowRowPercentWithBuff(PropertyConstants.TRADE_TAX_RATE,1);
			break;
		case BuildingConstants.EMBASSY:
			offset += ShowRow(PropertyConstants.REINFORCE_TOTAL,0);
			break;
		case BuildingConstants.BLACKSMITH:
			offset += ShowGDSValueWithTotal(PropertyConstants.FORGING_SPEED, 0, "%");
			break;
		case BuildingConstants.HALLOFWAR:
			offset += ShowRow(PropertyConstants.ALLIANCE_RALLY_COUNT, 0);
			break;
		case BuildingConstants.MIRACLE:
			offset += ShowGDSValueWithTotal(PropertyConstants.RESOURCE_GETHERING_SPEED, 0, "%");
			break;
		default:
			break;
		}

		return offset;
	}

	/// <summary>
	/// Hides the three templates and every template0 row, so each helper re-shows only the row it
	/// fills.
	/// </summary>
	private void HideEffectTemplate()
	{
		template0.SetActive (false);
		template1.SetActive (false);
		template2.SetActive (false);
		foreach (var item in template0Rows) {
			item.SetActive (false);
		}
	}
	/// <summary>
	/// 显示单排属性
	/// </summary>
	/// <returns>The row.</returns>
	/// <param name="property">Property.</param>
	/// <param name="row">Row.</param>
	private int ShowRow(PropertyConstants property, int row, string suffix = "")
	{

		template0.SetActive (true);
		template0Rows [row].SetActive (true);

		// A property the building lacks shows as 0; the cast truncates before Mathf.Abs, so -12.8
		// shows as 12, followed by any suffix such as "/h" for income.
		var title = Utils.getPropertyName (property);
		var effectValue = 0f;
		if (buildVO.effects.ContainsKey (property)) {
			effectValue = buildVO.effects [property];
		}
		
		// The buff PropertyProxy gives for this base value fills the value label, which
		// ConnectLabel then joins to the title.
		var absPer = PropertyProxy.Instance.GetBuff(property, effectValue);
		template0Titles [row].text = string.Format ("{0}: {1}" + suffix, title, Mathf.Abs ((int)effectValue).FormatWithComma ());
		Utils.FormatBuffText (absPer, template0Values [row], string.Empty);
		Utils.ConnectLabel (template0Titles [row], template0Values [row], 11, false, 0);

		return 60;
	}//ShowRow

	/// <summary>
	/// 查找当前建筑加成属性
	/// </summary>
	private int ShowGDSValue(PropertyConstants property, int row, string suffix = "")
	{

		template0.SetActive (true);
		template0Rows [row].SetActive (true);

		var title = Utils.getPropertyName (property);
		var effectValue = 0f;
		// Takes the entry whose key is exactly the given property; a missing effect shows as 0.
		foreach (var item in buildVO.effects)
		{
			if (item.Key == property) 
			{
				effectValue = item.Value;
				break;
			}
		}
		// Unlike ShowRow, no buff is looked up; the value label is emptied and only given the
		// add-text colour.
		template0Titles [row].text = string.Format ("{0}: {1}" + suffix, title, Mathf.Abs ((int)effectValue).FormatWithComma ());
		template0Values [row].text = string.Empty;
		ItemProxy.Instance.setAddTextColor (template0Values [row]);

		return 60;
	}

	private int ShowGDSValueWithTotal(PropertyConstants property, int row, string suffix = "")
	{
		template0.SetActive (true);
		template0Rows [row].SetActive (true);
		var title = Utils.getPropertyName (property);
		// Training speed gets its own total-speed caption instead of the property name.
		if (property == PropertyConstants.TRAINING_SPEED) {
			title = SELSAVIO.I18N.I18n.T ("effect.totaltraning.speed");
		}
		// Splits the total between this building type and everything else: a total of 25 with 15
		// from this type shows 15 in the title and 10 with the suffix in the value.
		var effectValue = BuildingProxy.Instance.GetBuildingsEffects (buildVO.type_id, property);//当前建筑的值
		var othersBonus = PropertyProxy.Instance.getEffectTotalValue (property,0) - effectValue;
		template0Titles [row].text = string.Format ("{0}: {1}" + suffix, title, Mathf.Abs ((int)effectValue).FormatWithComma ());
		Utils.FormatBuffText (othersBonus, template0Values [row], suffix);
		Utils.ConnectLabel (template0Titles [row], template0Values [row], 11, false, 0);
		return 60;
	}

	private int ShowRowWitoutBuff(PropertyConstants property, int row, string suffix = "")
	{
		template0.SetActive (true);
		template0Rows [row].SetActive (true);

		var title = Utils.getPropertyName (property);
		// Indexes effects directly, so the building must have this property; the value is not cast
		// to int before Mathf.Abs.
		var effectValue = buildVO.effects[property];
		
		template0Titles [row].text = string.Format ("{0}: {1}" + suffix, title, Mathf.Abs (effectValue).FormatWithComma ());
		template0Values [row].text = string.Empty;

		return 60;
	}//ShowRowWitoutBuff

	private int ShowRowWitoutBase(PropertyConstants property, int row, string suffix = "")
	{
		template0.SetActive (true);
		template0Rows [row].SetActive (true);

		var title = Utils.getPropertyName (property);
		// Shows the buff alone, scaled by 100 and not rounded, e.g. 0.125 shows as 12.5, and
		// leaves the value label empty.
		var absPer = PropertyProxy.Instance.GetAbsBuff(property, 0f);
		
		template0Titles [row].text = string.Format ("{0}: {1}" + suffix, title, absPer * 100f);
		template0Values [row].text = string.Empty;
		
		return 60;
	}//ShowRowWitoutBase

	private int ShowRowWithTotal(PropertyConstants property, int row, string suffix = "")
	{
		template0.SetActive (true);
		template0Rows [row].SetActive (true);
		// The caption is the same total-training key for any property passed in; the title shows
		// this building type's total and the value label the buff from GetAbsBuff with 1.
		var title = SELSAVIO.I18N.I18n.T ("effect.totaltraining");

		var effectValue = BuildingProxy.Instance.GetBuildingsEffects (buildVO.type_id, property);//当前建筑的值
		var bonus = PropertyProxy.Instance.GetAbsBuff(property, 1f);//当前的加成


		template0Titles [row].text = string.Format ("{0}: {1}" + suffix, title, Mathf.Abs ((int)effectValue).FormatWithComma ());
		Utils.FormatBuffText (bonus, template0Values [row], string.Empty);
		Utils.ConnectLabel (template0Titles [row], template0Values [row], 11, false, 0);

		return 60;
	}

	private int ShowRowPercentWithBuff(PropertyConstants property, int row)
	{
		template0.SetActive (true);
		template0Rows [row].SetActive (true);

		var title = Utils.getPropertyName (property);
		// The raw effect is divided by 100 and then shown as a percent, which multiplies by 100
		// again: raw 500 gives 5 and "500%", raw 1500 gives 15 and "1500%" through the "00%"
		// format.
		var effectValue = Mathf.Abs (buildVO.effects [property] / 100f);
		var valueText = effectValue < 10.0f ? effectValue * 100.0f + "%" : (effectValue).ToString("00%");
		template0Titles [row].text = string.Format ("{0}: {1}", title, valueText);

		var bonus = PropertyProxy.Instance.GetAbsBuff (property, 1f);
		var buffStr = string.Empty;
		// Only a positive trade-tax bonus is shown, as a minus with the subtract colour; otherwise
		// the value label ends up empty.
		if (property == PropertyConstants.TRADE_TAX_RATE && bonus > 0) {
			buffStr = "-" + bonus + "%";
			ItemProxy.Instance.setSubTextColor (template0Values [row]);
			template0Values [row].text = buffStr;
		}
		template0Values [row].text = buffStr;
		Utils.ConnectLabel (template0Titles [row], template0Values [row], 11, false, 0);

		return 60;
	}//ShowRowPercentWithBuff

	private int ShowTemplate2Row(PropertyConstants property, ResourceConstants res, int row)
	{
		template2.SetActive (true);
		// The caption key is built from the lowercased resource name, e.g. WOOD gives
		// "common.wood.name".
		var title = SELSAVIO.I18N.I18n.T("common." + res.ToString().ToLower() + ".name");
		// effects is indexed directly, so the depot must carry all four protection properties.
		var effectValue = buildVO.effects [property];
		var absPer = PropertyProxy.Instance.GetAbsBuff(property, effectValue);

		template2Values[row].text = string.Format ("{0}: {1}", title, Mathf.Abs (effectValue).FormatWithComma ());
		Utils.FormatBuffText (absPer, template2Effects[row], string.Empty);
		Utils.ConnectLabel (template2Values [row], template2Effects [row], 11, false, 0);

		return 60;
	}


	/// <summary>
	/// 显示单个兵种信息
	/// </summary>
	private int ShowTroopInfo()
	{
		int offset = 0;
		// When no unit comes back, template1 stays hidden and the troop view adds 0 to the height.
		UnitsGDS units = BuildingProxy.Instance.GetUnLockTroops(buildVO);
		if (units != null)
		{
			template1.SetActive(true);
			Dictionary<string, object> para = new Dictionary<string, object>();
			para["buildname"] = SELSAVIO.I18N.I18n.T("building." + buildVO.type_name + ".name");
			// If the unit unlocks at the very next level the caption uses the next-level tip;
			// otherwise it names the required level through the level parameter.
			if (units.REQ_BUILDING_LV == (buildVO.level + 1))//升级后解锁
			{
				lblTitle.text = SELSAVIO.I18N.I18n.T ("dialogs.buildinfo.troopnexttip", para)+ ":";
			}
			else
			{
				para["level"] = units.REQ_BUILDING_LV;
				lblTitle.text = SELSAVIO.I18N.I18n.T ("dialogs.buildinfo.trooptip", para);
			}
			(troopico.mainTexture) = Resources.Load<Texture2D>( ResourceManager.getTroopIcoPath(units.ID));
			lblTroopName.text = SELSAVIO.I18N.I18n.T("troops." + units.ID + ".name");

			lblTroopLevel.text = Utils.getTroopLevel(units.LEVEL);

			offset = 173;
		}

		return offset;
	}
}
