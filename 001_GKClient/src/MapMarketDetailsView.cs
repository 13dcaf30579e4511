/*
 * Shows an item detail popup built from an ObtainViewVO, with an icon, texts, an optional confirm
 * button and a list of entries. InitUI fills everything from the VO and may start an opening scale
 * tween. Closing goes through OnClose, which either closes the window at once or plays the tween
 * in reverse and closes when that finishes. The isReverse flag tells OnFinish which of the two
 * tween completions it is seeing.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;

[ContentID("map_market_content_details")]
[Register(typeof(MapMarketDetailsViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class MapMarketDetailsView : GKContent {
	public UITexture icoItem;
	public UITexture icoBG;
	public UILabel lblItemName;
	public UILabel lblDesc;
	public UIButton btnConfirm;
	public UILabel lblConfirm;
	public GKListView listView;
	public ObtainItem itemTemplate;
	public UILabel lblTitle;
	private GKView.ObtainViewVO vo;
	private bool isReverse;
	void Awake() {
		listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;
		listView.numOfRows = GetTotalNum;
	}

	public void InitUI(GKView.ObtainViewVO vo) {
		this.vo = vo;
		// The icon arrives through the callback, so its texture can be set after the rest of the
		// UI is filled.
		ItemProxy.Instance.loadItemIconTexture2D(this.vo.headVO.item.getIcoPath (), delegate(Texture2D receive) {
			icoItem.mainTexture = receive;
		},  icoItem.gameObject);

        if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
        {
            icoItem.transform.localScale = new Vector3(-1, 1, 1);
        }

		if(this.vo.headVO.item.IsMaterial || this.vo.headVO.item.IsGem) {
			icoBG.gameObject.SetActive(true);
			icoBG.mainTexture = ItemProxy.Instance.loadIcoBGTexture(this.vo.headVO.item);
			icoBG.color = Utils.getQualityColor(this.vo.headVO.item.quality);
		} else {
			icoBG.gameObject.SetActive(false);
		}
		lblItemName.rtlConvert = false;
		lblItemName.text = this.vo.headVO.itemDesc;
		lblDesc.text = this.vo.headVO.exchangeDesc;
		lblTitle.text = this.vo.title;
		lblConfirm.text = this.vo.btnLabel;
		btnConfirm.gameObject.SetActive(this.vo.displayButton);
		this.gameObject.SetActive(true);
		listView.ReloadData();
		if(this.vo.playAnim) {
			PlayAnimation();
		}
	}

	/// <summary>
	/// Adds a TweenScale to the window object that grows it from a quarter size to full size over
	/// 0.15 seconds. OnFinish is bound by its method name, so renaming it disconnects the callback.
	/// </summary>
	private void PlayAnimation(){		
		TweenScale tweenScale = window.gameObject.AddComponent<TweenScale>();
		tweenScale.duration = 0.15f;
		tweenScale.from = new Vector3 (0.25f, 0.25f, 0.25f);
		tweenScale.to = new Vector3 (1f, 1f, 1f);
		EventDelegate eventDelegate = new EventDelegate(); 
		eventDelegate.target = this;
		eventDelegate.methodName = "OnFinish";
		tweenScale.onFinished.Add (eventDelegate);
	}

	public void OnClose() {
		if(vo.playAnim) {
			// A close request that arrives before the opening tween finishes is ignored. Once
			// isReverse is set, the same tween plays backwards and its completion reaches OnFinish
			// a second time, which disposes the popup.
			if(!isReverse) {
				return;
			}
			window.gameObject.GetComponent<TweenScale>().PlayReverse();
		} else {
			window.CloseWindow();
		}
	}

	private void OnFinish() {
		if(!isReverse) {
			isReverse = true;
		} else {
			Dispose();
		}
		
	}

	private void Dispose() {
		Destroy (window.gameObject.GetComponent<TweenScale> ());
		window.CloseWindow();
	}

	public IListItem ItemForRowAtIndexPath (GKListView listView, int index)
	{
		ObtainItem itemCell = listView.DequeueReusableItem (ObtainItem.TypeName) as ObtainItem;
		if (itemCell == null) {
			itemCell = listView.CreateNewItem (itemTemplate)as ObtainItem;
		}
		itemCell.SetData (vo.items [index], index);
		return itemCell;
	}

	public int GetTotalNum (GKListView listView)
	{
		return vo.items.Count;
	}

	/// <summary>
	/// The callback runs before OnClose, so it runs while the popup is still shown.
	/// </summary>
	public void OnConfirm() {
		if (vo.callBack != null) {
			vo.callBack();		
		}
		OnClose ();

	}

}
