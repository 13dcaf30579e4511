/*
 * Shows the city wall's defence against its capacity, the repair countdown and whether the wall is
 * burning. Button clicks only raise events (repair, instant repair, extinguish) for the mediator,
 * which later calls back into Init, RefreshFireState, addDefense, onTime and delayUpdateDefense. A
 * repair is shown at once by lerping the label and slider toward the expected value. The real
 * defence is read again one second after the server answers or the fire state changes.
 */
using UnityEngine;
using SELSAVIO.I18N;

/// <summary>
/// Name: wall_defense
/// Desc: 城墙防御的界面
/// </summary>
[ContentID("wall_defense")]
[SELSAVIO.MVC.Register(typeof(WallDefenseViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class WallDefenseView : GKContent
{	
	public UILabel lblBuffTimeName;
	public UILabel lblBuffTime;
	
	public UILabel lblOutFire;
	public UILabel lblGold;
	public UIButton btnGold;

	public UILabel lblDefense;
	public UILabel lblRepairTime;
	public UISlider slider;
	
	public UIButton repairButton;

	public UILabel lblTips;
	
	public UILabel lblLossName;
	public UILabel lblRepairRaiseName;
	public UILabel lblLoss;
	public UILabel lblRepairRaise;
	
	public UIHelpContent helpContent;
	public UIButton lblHelp;

	public UILabel lblInstantRepair;
	public UIButton instantRepaireButton;

	private GKClient.BuildingVO buildingVO;
	
	public event System.Action<GKClient.BuildingVO> OnRepairHandler;
	public event System.Action OnInstantRepairHandler;
	public event System.Action OnOutFireHandler;
	
	private int defenseStart;
	private int defenseEnd;
	private float lerpTime;
	
	void Awake()
	{
		lblBuffTimeName.text = I18n.T("wall.burning.countdown") + ": ";
		lblOutFire.text = I18n.T("common.extinguish");
		lblTips.text = I18n.T("wall.intact.tips");
		
		lblLossName.text = I18n.T("wall.burning.speed") + ": ";
		lblRepairRaiseName.text = I18n.T("wall.repair.speed") + ": ";
		
		lblGold.text = GameConfigGDS.wall_out_fire_gold;
		
		// Each value label is placed 10 units to the right of the end of its name label, so it
		// follows the width of the translated text.
		lblLoss.transform.localPosition = new Vector3(lblLossName.width + lblLossName.transform.localPosition.x + 10, lblLoss.transform.localPosition.y, 1);
		lblRepairRaise.transform.localPosition = new Vector3(lblRepairRaiseName.width + lblRepairRaiseName.transform.localPosition.x + 10, lblRepairRaise.transform.localPosition.y, 1);

		lblInstantRepair.text = I18n.T("common.instant.repair");

		
		InitHelpContent();
	}
	
	void InitHelpContent()
	{
		// Replaces the prefab reference with an instance under this view. Its close callback shows
		// the help button again, which OnHelp hides.
		helpContent = Instantiate(helpContent) as UIHelpContent;
		helpContent.transform.parent = transform;
		helpContent.transform.Reset ();
		
		helpContent.transform.localPosition = new Vector3( 250, -165, 0 );
		helpContent.Hide();
		helpContent.SetAttr( I18n.T("common.defense"), I18n.T("trap.desc"), delegate()
		{
			lblHelp.gameObject.SetActive(true);
			helpContent.Hide();
		}, true );
	}

	public void Init()
	{
		lblDefense.text = string.Format(I18n.T("wall.defense.value"), ExtraMethods.FormatWithComma(CityProxy.Instance.City.defence), ExtraMethods.FormatWithComma((int)CityProxy.Instance.getTotalCityDefenseCapacity()));
		updateDefenceSlider();

		// While a repair is running, the button stays disabled and the label shows the time left.
		// Otherwise, button visibility depends on whether the wall is full.
		if (CityProxy.Instance.City.isRepairWall)
		{
			lblRepairTime.text = Formatter.FormatTime(CityProxy.Instance.City.getRepairWallLeftTime());
			Utils.disabledButton(repairButton);
		}
		else
		{
			lblRepairTime.text = I18n.T("wall.defense.repair");
			RefreshRepairState();
		}
	}
	
	public void OutFire()
	{
		if( OnOutFireHandler != null )
		{
			OnOutFireHandler();
		}
	}
	
	public void OnHelp()
	{
		lblHelp.gameObject.SetActive(false);
		helpContent.Show();
	}
	
	#region 修复城墙相关
	
	public void OnRepair()
	{
		if (OnRepairHandler != null)
		{
			OnRepairHandler(buildingVO);
		}
	}
	
	public void OnInstantRepair()
	{
		if (OnInstantRepairHandler != null)
		{
			OnInstantRepairHandler();
		}
	}
	
	void RefreshRepairState()
	{
		// Both repair buttons are shown and usable only while defence is below capacity.
		if (CityProxy.Instance.City.defence < CityProxy.Instance.getTotalCityDefenseCapacity())
		{
			repairButton.gameObject.SetActive(true);
			Utils.enabledButton(repairButton);

			instantRepaireButton.gameObject.SetActive(true);
			Utils.enabledButton(instantRepaireButton);
		}
		else
		{
			repairButton.gameObject.SetActive(false);
			Utils.disabledButton(repairButton);

			instantRepaireButton.gameObject.SetActive(false);
			Utils.disabledButton(instantRepaireButton);
		}
	}
	
	#endregion
	
	#region 城墙着火相关

	public GameObject firebody;
	public GameObject fireEffect;
	public UITexture txBg;
	public void RefreshFireState(bool isFire, GKClient.Worker fireWorker)
	{
		firebody.gameObject.SetActive(true);
		lblTips.gameObject.SetActive(false);
		lblLoss.text = string.Format("{0}/{1}", GameConfigGDS.wall_fire_time.ToString(), Formatter.FormatTime1(1, true));
		lblRepairRaise.text = string.Format("{0}/{1}", GameConfigGDS.wall_repair_raise, Formatter.FormatTime1(GameConfigGDS.wall_repair_time, false));

		// Repeats OnBurningTime every second to redraw the fire countdown from the worker's
		// remaining time, and the background is tinted red.
		if (isFire)
		{
			InvokeRepeating("OnBurningTime", 0f, 1f);
			m_fireWorker = fireWorker;

			lblBuffTime.gameObject.SetActive(true);
			btnGold.gameObject.SetActive(true);
			fireEffect.gameObject.SetActive(true);
			txBg.color = new Color(216/255f, 174/255f, 174/255f);
		}
		else
		{
			lblLoss.text = I18n.T("wall.burning.none");
			
			lblBuffTime.gameObject.SetActive(false);
			btnGold.gameObject.SetActive(false);
			fireEffect.gameObject.SetActive(false);
			txBg.color = Color.white;

			// firebody stays active unless the wall is full, and a full wall that is not burning
			// swaps it for the intact tip.
			if (CityProxy.Instance.City.defence >= CityProxy.Instance.getTotalCityDefenseCapacity())
			{
				firebody.gameObject.SetActive(false);
				lblTips.gameObject.SetActive(true);
			}

			lblBuffTime.text = string.Empty;
			if( IsInvoking("OnBurningTime") )
			{
				CancelInvoke("OnBurningTime");
			}
		}

		delayUpdateDefense();
	}

	GKClient.Worker m_fireWorker = null;

	private void OnBurningTime()
	{
		lblBuffTime.text = Formatter.FormatTime(m_fireWorker.Lefttime);
	}
	#endregion

	/// <summary>
	/// Plays the expected result of one repair before the server replies, animating from current
	/// defence to current plus wall_repair_raise, capped at capacity. For example, defence 900,
	/// raise 200 and capacity 1000 animates from 900 to 1000. If defence already exceeds capacity,
	/// the label is set to capacity/capacity without animating.
	/// </summary>
	public void addDefense()
	{
		int start = CityProxy.Instance.City.defence;

		if (start > CityProxy.Instance.getTotalCityDefenseCapacity())
		{
			start = (int)CityProxy.Instance.getTotalCityDefenseCapacity();
			lblDefense.text = string.Format(I18n.T("wall.defense.value"), ExtraMethods.FormatWithComma(start), ExtraMethods.FormatWithComma(start));
		}
		else
		{
			defenseStart = start;
			start += GameConfigGDS.wall_repair_raise;
			if (start > CityProxy.Instance.getTotalCityDefenseCapacity())
			{
				start = (int)CityProxy.Instance.getTotalCityDefenseCapacity();
			}
			defenseEnd = start;
			
			lerpTime = 0;
			InvokeRepeating("updateDefense", 0, 0.033f);
		}
		
		Utils.disabledButton(repairButton);
	}
	
	protected void updateDefense()
	{
		// Each 0.033 s tick adds 0.033 to lerpTime, so the count reaches defenseEnd in about 31
		// ticks (roughly one second), and Mathf.Lerp clamps the factor at 1.
		int value = System.Convert.ToInt32(Mathf.Lerp(defenseStart, defenseEnd, lerpTime += 0.033f));
		lblDefense.text = string.Format(I18n.T("wall.defense.value"), ExtraMethods.FormatWithComma(value), ExtraMethods.FormatWithComma((int)CityProxy.Instance.getTotalCityDefenseCapacity()));
		
		slider.value = value / CityProxy.Instance.getTotalCityDefenseCapacity();
		
		if (lerpTime >= 1)
		{
			CancelInvoke("updateDefense");
		}
	}
	
	public void onTime(int time)
	{
		// A time of -1 signals that the repair has finished, so the buttons are refreshed and the
		// prompt text is restored instead of a countdown.
		if(time != -1)
		{
			lblRepairTime.text = Formatter.FormatTime(time);
		}
		else
		{
			RefreshRepairState();
			lblRepairTime.text = I18n.T("wall.defense.repair");
		}
	}

	public void updateDefenceSlider()
	{
		slider.value = CityProxy.Instance.City.defence / CityProxy.Instance.getTotalCityDefenseCapacity();
		TweenAlpha ta = slider.foregroundWidget.GetComponent<TweenAlpha>();
		// A full slider stops looping its foreground fade, while any lower value keeps it pulsing.
		if(slider.value == 1)
		{
			ta.style = UITweener.Style.Once;
		}
		else
		{
			ta.style = UITweener.Style.Loop;
			ta.Play();
		}
	}

	public void delayUpdateDefense()
	{
		// Reads defence again one second later through delaySetDefense, replacing the animated
		// value with the stored one.
		this.Invoke("delaySetDefense", 1f);
	}

	public void delaySetDefense()
	{
		updateDefenceSlider();

		var curValue = CityProxy.Instance.City.defence;
		var totalValue = (int)CityProxy.Instance.getTotalCityDefenseCapacity();
		// The shown value never exceeds capacity, which matches addDefense.
		if (curValue > totalValue)
		{
			curValue = totalValue;
		}

		lblDefense.text = string.Format(I18n.T("wall.defense.value"), ExtraMethods.FormatWithComma(curValue), ExtraMethods.FormatWithComma(totalValue));
	}
}
