/*
 * Shows the point cost and duration of exploring a fogged map cell and lets the player start the
 * exploration. The mediator's OnCreate passes the cell to UpdateData. UpdateData stores the cell,
 * computes the point cost and starts a once-per-second refresh of the player's current points.
 * Pressing explore does one of two things. It pulses the add-points button when the cost exceeds
 * the current points; otherwise it raises OnExploreHandler, and the mediator answers by closing
 * the window and asking MapFogProxy to explore the cell.
 */
using GKClient;
using System;
using GKClient;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using SELSAVIO.APP_VERSION;
using System.Linq;

[Register(typeof(ExploreViewMediator))]
[ContentID("explore_view")]
[RequireComponent(typeof(__RegisterMediator))]
public class ExploreView : GKContent
{
	/// <summary>
	/// Raised by OnExplore when the player has enough points, or when the add-points button is not
	/// visible in the hierarchy.
	/// </summary>
	public event Action OnExploreHandler;

	public UILabel lblDesc;

	public UILabel lblExplorePoint;

	public UILabel lblDuration;

	public UILabel lblExplore;

	public UILabel lblSwitchDesc;

	public UIToggle cbxSwitch;

	public UILabel lblSlider;

	public UIProgressBar uislider;

	public UIButton btnAddPoint;

	private MapCellVO vo;

	/// <summary>
	/// Point cost of the current cell, set in UpdateData and compared against MapFogProxy's current
	/// points in OnExplore.
	/// </summary>
	private int needPoint;
	
	private TweenScale addAnimationTS;
	
	/// <summary>
	/// Blocks restarting the button pulse while one is running; playAddAnimation sets it and only
	/// OnAddAnimationFinished clears it.
	/// </summary>
	private bool isAnimationPlaying = false;

	public void Awake(){
		lblDesc.text = I18n.T ("exploremap.view.desc");
		lblExplore.text = I18n.T ("common.explore");
		lblSwitchDesc.text = I18n.T ("common.nopopagain");
		cbxSwitch.gameObject.SetActive (false);
	}

	/// <summary>
	/// Cost text with a bracketed colour tag in front of the number; UpdatePoint places it after
	/// the localized caption.
	/// </summary>
	private string PointDesc {
		get{ 
			return string.Format("{0}-{1}", "[9D1E00]", needPoint); 
		}
	}

	private void UpdatePoint()
	{
		// In the Arabic build the trailing colour tag goes at the end instead of the start, so the
		// parts read in right-to-left order.
		if(AppVersion.IS_ARABIC_VERSION)
		{
            lblExplorePoint.text = I18n.T("common.expoint.cost") + ": " + PointDesc + "[242217]";
		}
		else
		{
		    lblExplorePoint.text = "[242217]" + I18n.T("common.expoint.cost") + ": " + PointDesc;
		}
	}

	public void UpdateData(MapCellVO vo){
		this.vo = vo;

		int x = CityProxy.Instance.City.xCoord;
		int y = CityProxy.Instance.City.yCoord;
		
		needPoint = MapFogProxy.Instance.NeedPoint(vo.localX, vo.localY);

		UpdatePoint ();

		// The base duration comes from the "Explore" view-point config entry; PropertyProxy may
		// then replace it, with the config value passed as the fallback.
		int exploreTime = GDSManager.Instance.viewPointsGDS.Find(v => v.TYPE == "Explore").ENDING;
		exploreTime = (int)PropertyProxy.Instance.GetProperty(PropertyConstants.EXPLORE_DURATION, exploreTime);
		if(AppVersion.IS_ARABIC_VERSION)
		{
			// Automatic right-to-left conversion is off because only the localized caption goes
			// through GKRTL.Convert, leaving the formatted time and colour tags as built.
			lblDuration.rtlConvert = false;
            lblDuration.text = "[00519D]" + Formatter.FormatTime(exploreTime, false) + " :[242217]" + GKRTL.Convert((I18n.T("common.duration")));
		}
		else
		{
            lblDuration.text = "[242217]" + I18n.T("common.duration") + ": [00519D]" + Formatter.FormatTime(exploreTime, false);
		}

		// UpdateData can run more than once; this check keeps a single repeating UpdatePoints
		// timer, which runs immediately and then every second.
		if (false == IsInvoking("UpdatePoints")) {
			InvokeRepeating("UpdatePoints", 0, 1);
		}
	}

	private void UpdatePoints(){
		int point = MapFogProxy.Instance.CurrentPoint;

		int maxPoint = MapFogProxy.Instance.MaxPoint;

		// The fill ratio is capped at 1, so with 12 points and a maximum of 10 the bar is full
		// while the text still reads 12/10.
		uislider.value = Mathf.Min(point * 1.0f / MapFogProxy.Instance.MaxPoint, 1f);
		
		// While a refill time remains, it is appended after four spaces.
		if(MapFogProxy.Instance.LeftTime > 0){
			lblSlider.text = string.Format ("{0}: {1}/{2}{3}{4}", I18n.T ("common.expoint"), point, maxPoint,"    ", Formatter.FormatTime(MapFogProxy.Instance.LeftTime, false));
		}else{
			lblSlider.text = string.Format ("{0}: {1}/{2}", I18n.T ("common.expoint"), point, maxPoint);
		}
		btnAddPoint.gameObject.SetActive(true);
	}

	public void OnChangeSwitch(){

	}

	public void OnExplore(){
		// With too few points the add-points button pulses instead of exploring; if that button is
		// hidden, the event is raised anyway.
		if(needPoint > MapFogProxy.Instance.CurrentPoint && btnAddPoint.gameObject.activeInHierarchy){
			playAddAnimation();
		}else if(null != OnExploreHandler){
			OnExploreHandler();
		}
	}

	public void onClickAddExplorePoints()
	{

		QuickWindow.instance.Show("getanduse_item_content", ItemProxy.Instance.getAddExplorePointItemData(  () =>
		                          {
			// The callback may fire after the view is destroyed; Unity's overloaded null
			// comparison on this skips the refresh in that case.
			if(this != null && this.gameObject != null)
			{
				UpdatePoints();
			}
		},()=>false));
	}
	
	private void playAddAnimation()
	{
		if (!btnAddPoint.gameObject.activeSelf || isAnimationPlaying)
		{
			return;
		}
		
		isAnimationPlaying = true;
		if (addAnimationTS == null)
		{
			// The tween is looked up once, on the button or its parents, then cached for later
			// pulses.
			addAnimationTS = btnAddPoint.GetComponentInParent<TweenScale>();
		}
		if (addAnimationTS != null)
		{
			// Resetting first makes every pulse replay from its start scale.
			addAnimationTS.ResetToBeginning();
			addAnimationTS.PlayForward();
		}
	}

	public void OnAddAnimationFinished()
	{
		isAnimationPlaying = false;
	}
}

/// <summary>
/// Keeps the map cell passed at creation and, when the view raises OnExploreHandler, closes the
/// window and starts exploring that cell.
/// </summary>
public class ExploreViewMediator : GKContentMediator
{
	public new const string NAME = "ExploreViewMediator";

	private MapCellVO mapCell;

	public ExploreViewMediator (object viewComponent) : base(NAME, viewComponent) {
	}

	public override void OnRegister ()
	{
		base.OnRegister ();

		ExploreView.OnExploreHandler += OnExploreHandler;
	}

	public override void OnRemove ()
	{
		base.OnRemove ();

		ExploreView.OnExploreHandler -= OnExploreHandler;
	}

	protected override void OnCreate (object data)
	{
		mapCell = data as MapCellVO;

		SetTitle (I18n.T ("common.explore"));

		ExploreView.UpdateData (mapCell);
	}

	private void OnExploreHandler(){
		// The window is hidden before the explore request is sent.
		GKFrameManager.Instance.Hide (ExploreView.window.id);

		MapFogProxy.Instance.Explore (mapCell.localX, mapCell.localY);
	}

	public ExploreView ExploreView{
		get{ return ViewComponent as ExploreView; }
	}
}
