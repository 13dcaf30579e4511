/*
 * Shows the city's trap and wall-defense screen: the trap count against capacity, a defense slider
 * with a repair button, a help panel, and a grid list that TrapViewMediator fills. Pressing repair
 * raises OnRepairHandler. The mediator then calls addDefense, which animates the label and slider
 * toward the repaired value, and delayUpdateDefense, which one second later shows the city's
 * actual defense. onTime shows a repair countdown, and at -1 it restores the button state.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using GKView;
using UnityEngine;
using GKClient;
using I18N = SELSAVIO.I18N.I18n;

[ContentID("defense_trap_content")]
[RequireComponent (typeof(__RegisterMediator))]
[Register(typeof(TrapViewMediator))]
public class TrapView : GKContent
{
	public event Action<BuildingVO> OnRepairHandler;

	public UISlider slider;
	public UIButton repairButton;
	public UILabel lbltrapCount;
	public UILabel lblRepairTime;
	public UILabel lblDefense;
	public UILabel lblRepairButton;

	public GKListView listView;
	public TrapGridItem trapGridItemPrefab;

	BuildingVO _buildVO;

	public UIHelpContent helpContent;
	public UIButton lblHelp;

	void Awake ()
	{		
		InitHelpContent ();
	}

	public void InitHelpContent ()
	{
		// The help panel is instantiated from its prefab, placed under this view and hidden until
		// OnClickHelp shows it; its close callback shows the help button again.
		helpContent = (Instantiate (helpContent) as UIHelpContent);
		helpContent.transform.parent = transform;
		helpContent.transform.Reset ();
		helpContent.transform.localPosition = new Vector3 (250.0f, -165.0f, 0);
		helpContent.Hide ();
		string helpTitle = I18N.T ("common.defense");
		string helpText = I18N.T ("trap.desc");
		helpContent.SetAttr (helpTitle, helpText, () => {
			lblHelp.gameObject.SetActive (true);
			helpContent.Hide ();
		});
	}

	public void initData (BuildingVO buildVO)
	{
		if (buildVO == null) {
			return;
		}
		
		_buildVO = buildVO;
		initUI ();
	}

	public void onRepair ()
	{
		if (OnRepairHandler != null) {
			OnRepairHandler (_buildVO);
		}
	}

	public void ClickTrap (object obj)
	{
		window.ShowContent ("trap_info_content", obj);
	}
	private void SetRepairButtonState ()
	{
		if (CityProxy.Instance.City.defence < CityProxy.Instance.getTotalCityDefenseCapacity()) {
			Utils.enabledButton (repairButton);
		} else {
			Utils.disabledButton (repairButton);
		}
	}

	public void addDefense ()
	{
		int start = CityProxy.Instance.City.defence;
		
		// When defense already exceeds capacity, the label shows capacity for both values and
		// nothing is animated.
		if (start > CityProxy.Instance.getTotalCityDefenseCapacity()) {
			start = (int)CityProxy.Instance.getTotalCityDefenseCapacity();
			lblDefense.text = string.Format (I18N.T ("wall.defense.value"), ExtraMethods.FormatWithComma (start), ExtraMethods.FormatWithComma (start));
		} else {
			defenseStart = start;
			// The added amount comes from game config key 102001, and the target is capped at
			// capacity; e.g. 900 with a cap of 1000 and an increment of 300 ends at 1000.
			start += Convert.ToInt32 (GDSManager.Instance.gameconfigGDS [102001]);
			if (start > CityProxy.Instance.getTotalCityDefenseCapacity()) {
				start = (int)CityProxy.Instance.getTotalCityDefenseCapacity();
			}
			defenseEnd = start;
			lerpTime = 0;		
			
			InvokeRepeating ("updateDefense", 0, 0.033f);
		}
		
		// The button is disabled on both paths; onTime(-1) re-enables it through
		// SetRepairButtonState only while defense is below capacity.
		Utils.disabledButton (repairButton);					
	}

	int defenseStart = 0;
	int defenseEnd = 0;
	float lerpTime = 0;

	protected void updateDefense ()
	{
		// Called about every 0.033 seconds, lerpTime grows by 0.033 per call, so the animation
		// ends on about the 31st call; e.g. from 500 to 800, the halfway point shows about 650.
		int defense = System.Convert.ToInt32 (Mathf.Lerp (defenseStart, defenseEnd, lerpTime += 0.033f));
		lblDefense.text = string.Format (I18N.T ("wall.defense.value"), ExtraMethods.FormatWithComma (defense), ExtraMethods.FormatWithComma ((int)CityProxy.Instance.getTotalCityDefenseCapacity()));
		slider.value = (float)defense / CityProxy.Instance.getTotalCityDefenseCapacity();
		if (lerpTime >= 1) {
			CancelInvoke ("updateDefense");
		}
	}

	public void onTime (int time)
	{
		if (time == -1) {
			this.SetRepairButtonState ();
			lblRepairTime.text = I18N.T ("wall.defense.repair");
		} else {
			lblRepairTime.text = Formatter.FormatTime (time);
		}		
	}

	public void initUI ()
	{
		window.head.lblTitle.text = I18N.T ("common.trap");
		lbltrapCount.text = string.Format (I18N.T ("trap.trapcount.value"), ExtraMethods.FormatWithComma (CityProxy.Instance.getTotalCityTrap ()), ExtraMethods.FormatWithComma ((int)CityProxy.Instance.getTotalTrapCapacity ()));
	}
	
public float getHeight(List<TroopVO> list){
		// Rows hold four traps each at a height of 270, so 5 traps need ceil(1.25) = 2 rows,
		// giving 540.
		return 270 * Mathf.Ceil (list.Count/4.0f);
	}
	
	public void OnClickHelp ()
	{
		lblHelp.gameObject.SetActive (false);
		helpContent.Show ();
	}

	public void updateDefenceSlider ()
	{
		slider.value = (float)CityProxy.Instance.City.defence / CityProxy.Instance.getTotalCityDefenseCapacity ();
		TweenAlpha ta = slider.foregroundWidget.GetComponent<TweenAlpha> ();
		// At full defense the tween is set to Once and not replayed; below full it loops.
		if (slider.value == 1)
			ta.style = UITweener.Style.Once;
		else {
			ta.style = UITweener.Style.Loop;
			ta.Play ();
		}
	}

	public void delayUpdateDefense ()
	{
		Invoke ("delaySetDefense", 1f);
	}

	protected void delaySetDefense ()
	{
		updateDefenceSlider ();
		int defense = CityProxy.Instance.City.defence;
		int capacity = (int)CityProxy.Instance.getTotalCityDefenseCapacity ();
		if (defense > capacity) {
			defense = capacity;
		}
		lblDefense.text = string.Format (I18N.T ("wall.defense.value"), ExtraMethods.FormatWithComma (defense), ExtraMethods.FormatWithComma (capacity));
	}
}
