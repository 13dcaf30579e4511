/*
 * Widget for one alliance building entry, used for the city, the tower and each flag. SetData
 * picks the title and icon, then shows either a placement area or a requirement warning. In the
 * placement area, a placed building shows its coordinates, status and defense value, while an
 * unplaced one shows a place button tinted by whether the territory can place. City and tower
 * icons are drawn normal or gray to match. While the building's leftTime is positive,
 * updateDefendValue refreshes the defense label every second through Unity's Invoke scheduling.
 */
using UnityEngine;
using SELSAVIO;
using GKClient;

public class AllianceTerritoryGroup : MonoBehaviour {
	public UILabel lblTitle;
	public UITexture imgCity;
	public GameObject warning, place;
	public UILabel lblWarning;
	public UIButton btnInfo;
	public UILabel lblBuildingStatus, lblCityDefenseValue;
	public UILabel lblCoord;
	public UIButton btnPlace;
	public UILabel lblPlace;
	public GameObject havaPlace, noPlace;

	public UILabel lblViewFucntion;
	public UITexture towerSickle;
	public GameObject flags;

	private AllianceTerritoryVO territory;
	private AllianceBuildingVO building;

	public void Awake()
	{
		this.lblPlace.text = SELSAVIO.I18N.I18n.T ("common.placealliancecity");
		this.lblWarning.text = SELSAVIO.I18N.I18n.T ("common.require.alliancecity");

		// Some prefabs have no view-function label, so this label is optional.
		if(null != lblViewFucntion)
		{
			this.lblViewFucntion.text = SELSAVIO.I18N.I18n.T ("common.lookat");
		}
	}

	private void updateDefendValue()
	{
		// Stops its own repeating invoke once leftTime is no longer positive; the label then keeps
		// its last text.
		if (building.leftTime > 0) {
			lblCityDefenseValue.text = SELSAVIO.I18N.I18n.T ("common.citydefensevalue") + ": " + building.FormatValue(building.leftBuildValue);
		}
		else {
			this.CancelInvoke("updateDefendValue");
		}
	}
	
	public void SetData(AllianceTerritoryVO territory, AllianceBuildingVO building)
	{
		this.territory = territory;
		this.building = building;
		lblTitle.text = AllianceBuildingVO.GetBuildingNameByTypeId(building.typeid);
		imgCity.mainTexture = Resources.Load<Texture2D> (AllianceTerritoryProxy.Instance.GetBuildingIco (building.typeid, building.IsDamaged));

		if (flags != null) {
			// The flag area appears only for an undamaged city.
			flags.SetActive(building.IsCity && !building.IsDamaged);
		}

		// The placement area needs the building's required city to be built and its extra slot to
		// be unlocked. Otherwise the warning is shown instead.
		if(territory.HasBeenBuildCity(building.typeid) && building.isUnlockExtra)
		{
			this.warning.gameObject.SetActive(false);
			this.place.gameObject.SetActive(true);
			if(building.HavePlace)
			{
				this.noPlace.gameObject.SetActive(false);
				this.havaPlace.gameObject.SetActive(true);
				lblCoord.text = "X: " + building.x + " Y: " + building.y;
				this.lblBuildingStatus.text = building.statusDesc;
				// Cancels any earlier repeat first, so repeated SetData calls do not stack several
				// one-second updates.
				if(IsInvoking("updateDefendValue"))
				{
					this.CancelInvoke("updateDefendValue");
				}
				if(building.leftTime > 0)
				{
					lblCityDefenseValue.text = SELSAVIO.I18N.I18n.T("common.citydefensevalue") + ": " + building.FormatValue(building.leftBuildValue);
					// Starts at once (0 delay) and then repeats every second.
					this.InvokeRepeating("updateDefendValue", 0, 1.0f);
				}
				else {
					// With no time left the label shows current over total defense, e.g.
					// 1,200/5,000.
					lblCityDefenseValue.text = SELSAVIO.I18N.I18n.T("common.citydefensevalue") + ": " +building.CurrentDefenseValue.FormatWithComma() + "/" + building.TotalDefenseValue.FormatWithComma();
				}
			}
			else
			{
					this.noPlace.gameObject.SetActive(true);
					this.havaPlace.gameObject.SetActive(false);
					if(territory.CanPlace)
					{
						this.btnPlace.normalSprite = "greenbtn";
					}
					else
					{
						this.btnPlace.normalSprite = "graybtn";
					}
			}
		
			if(building.IsCity || building.IsTower)
			{
				ImageEffect.TurnNormal(imgCity);
				if(null != towerSickle)
				{
					ImageEffect.TurnNormal(towerSickle);
					AllianceTerritoryProxy.Instance.SetTowerSickle(towerSickle,building);
				}
			}
			
		} else {
			if(building.IsCity || building.IsTower)
			{
				ImageEffect.TurnGray(imgCity);
				if(null != towerSickle)
				{
					ImageEffect.TurnGray(towerSickle);
					AllianceTerritoryProxy.Instance.SetTowerSickle(towerSickle,building);
				}
			}

			this.place.gameObject.SetActive(false);
			this.warning.gameObject.SetActive(true);
		}
	}

	void HandleOnRenderCallback (Material mat)
	{
	}
}
