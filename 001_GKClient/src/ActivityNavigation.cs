/*
 * Shows the activity center: a menu list of every activity and an auto-advancing banner carousel
 * of those with an asset name, with dot indicators tracked by currentIndex. The mediator pushes
 * the list in through UpdateData. Menu items reach JumpViewFromMenu by SendMessageUpwards, and
 * either jump method raises OnJumpView for the mediator to handle. A special offer panel counts
 * down to the next hour and reloads the offer list when the hour is reached. OnDestroy unloads
 * that offer's texture.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;

[RequireComponent (typeof(__RegisterMediator))]
[SELSAVIO.MVC.RegisterAttribute(typeof(ActivityNavigationMediator))]
[ContentIDAttribute("activity_content")]
public class ActivityNavigation : GKContent
{
	public GKListView menuListView;

	public GKListView imageListView;

	public ActivityMenuItem menuItem;

	public ActivityImageItem imageItem;

	public UILabel lblTips;

	public List<GKClient.ActivityVO> activity_list;

	public List<GKClient.ActivityVO> image_list;

	public event System.Action<GKClient.ActivityVO> OnJumpView;

	public UILabel time;

	public UILabel lblBuy;

	public UILabel lblGold;

	public UILabel iapName;

	public UITexture iapImage;
	
	public UISprite empty;

	int currentIndex = 0;

	public Transform pagePointsParent;

	public UISprite pagePointTemp;

	/// <summary>
	/// Wires both list views' data sources and drag callbacks before any reload. It also starts the
	/// carousel ticking every 5 seconds; SwitchImage ignores ticks while the list is hidden or
	/// image_list is empty.
	/// </summary>
	void Awake()
	{
		this.menuListView.itemForRowAtIndexPath = new GKListView.GetItem(this.menu_ItemForRowAtIndexPath);
		this.menuListView.numOfRows = new GKListView.NumOfRows(this.menu_GetTotalNum);
		this.menuListView.heightForRowAtIndexPath = new GKListView.ItemHeight(this.menu_GetHeight);
		this.imageListView.itemForRowAtIndexPath = new GKListView.GetItem(this.image_ItemForRowAtIndexPath);
		this.imageListView.numOfRows = new GKListView.NumOfRows(this.image_GetTotalNum);
		this.imageListView.onListViewDragBegin = new GKListView.OnListViewDragBegin(this.image_HandleOnDragBegin);
		this.imageListView.onListViewDragFinished = new GKListView.OnListViewDragFinished(this.image_HandleOnFinished);
		this.imageListView.onMoveFinished = new GKListView.OnMoveFinished(this.image_OnFinished);
		this.lblTips.text = I18n.T("activity.navigation.tips", null);
		this.InvokeRepeating("SwitchImage", 0f, 5f);
	}

	IListItem menu_ItemForRowAtIndexPath(GKListView listView, int index)
	{
		IListItem listItem = listView.DequeueReusableItem(ActivityMenuItem.TypeName);
		if (listItem == null)
		{
			listItem = listView.CreateNewItem(menuItem) as ActivityMenuItem;
		}
		listItem.Data = activity_list[index];
		return listItem;
	}

	int menu_GetTotalNum(GKListView listView)
	{
		return activity_list.Count;
	}

	float menu_GetHeight(GKListView listView, int index)
	{
		// The template item is used only for its height rule, which depends on the activity passed
		// in and not on the template's own state.
		return this.menuItem.getHeight(activity_list[index]);
	}

	//
	// ad list -----start-----
	//
	IListItem image_ItemForRowAtIndexPath(GKListView listView, int index)
	{
		IListItem listItem = listView.DequeueReusableItem(ActivityImageItem.TypeName);
		if (listItem == null)
		{
			listItem = listView.CreateNewItem(imageItem) as ActivityImageItem;
		}
		listItem.Data = image_list[index];	
		return listItem;
	}
	
	int image_GetTotalNum(GKListView listView)
	{
		return this.imageTotal;
	}
	
	void image_HandleOnDragBegin()
	{
		this.UpdatePoint();
	}
	
	/// <summary>
	/// After a manual drag, the carousel index follows the item left in focus, so auto-advance
	/// resumes from there.
	/// </summary>
	void image_HandleOnFinished()
	{
		currentIndex = this.imageListView.FocusedItemIndex;
		this.UpdatePoint();
	}
	
	void image_OnFinished()
	{
		this.UpdatePoint();
	}

	/// <summary>
	/// Keeps one dot per banner, each named by its index so UpdatePoint can find it. New dots are
	/// spaced 28 apart, starting at 160 - 28 * (count / 2); for example, 4 banners from empty start
	/// at 104 and end at 188. Surplus dots are destroyed from the highest index down, and the row
	/// is hidden when there are fewer than two banners.
	/// </summary>
	void InitPoint()
	{
		int childCount = pagePointsParent.childCount;
		int bannerCount = image_list.Count;
		int startX = 160 - 28 * (bannerCount / 2);
		int delta = bannerCount - childCount;
		UISprite dot = null;
		if (delta > 0)
		{
			for (int i = childCount;i < bannerCount;i ++)
			{
				dot = Instantiate(pagePointTemp);
				dot.transform.parent = pagePointsParent;
				ExtraMethods.Reset(dot.transform);
				dot.gameObject.name = i.ToString();
				dot.gameObject.SetActive(true);
				dot.transform.localPosition = new Vector3(startX, 0, 0);
				startX += 28;
			}
		}
		else if (delta < 0)
		{
			for (int i = childCount - 1;i >= bannerCount;i --)
			{
				Transform child = this.pagePointsParent.transform.Find(i.ToString());
				if (null != child)
				{				
					Destroy(child.gameObject);		
				}
			}
		}
		if (bannerCount < 2)
		{
			pagePointsParent.gameObject.SetActive(false);	
		}
	}

	void UpdatePoint()
	{
		// Lights the dot that matches currentIndex and dims every other dot.
		for (int i = 0;i < image_list.Count;i ++ )
		{
			if (currentIndex == i)
			{
				this.pagePointsParent.Find(this.currentIndex.ToString()).GetComponent<UISprite>().spriteName = "common_lighton";
			}
			else
			{
				this.pagePointsParent.Find(i.ToString()).GetComponent<UISprite>().spriteName = "common_lightoff";
			}
		}
	}

	/// <summary>
	/// image_list must be rebuilt before the image list reloads, because its row count reads
	/// image_list. InitPoint must run before UpdatePoint, which looks dots up by name. currentIndex
	/// carries over from earlier reloads.
	/// </summary>
	public void UpdateData(List<GKClient.ActivityVO> list)
	{
		this.activity_list = list;
		this.menuListView.ReloadData();
		empty.gameObject.SetActive(activity_list.Count <= 0);
		this.image_list = GetImageList();
		this.imageListView.ReloadData();
		this.imageListView.Focus(this.currentIndex, 0.5f,false);
		InitPoint();
		UpdatePoint();
	}

	public List<GKClient.ActivityVO> GetImageList()
	{
		List<GKClient.ActivityVO> result = new List<GKClient.ActivityVO>();
		foreach (GKClient.ActivityVO vo in this.activity_list)
		{
			if (!string.IsNullOrEmpty(vo.asset_name))
			{
				result.Add(vo);
			}
		}
		// Banners are ordered by start_time, earliest first.
		result.Sort((GKClient.ActivityVO x, GKClient.ActivityVO y) => {
			return x.start_time - y.start_time;
		});
		return result;
	}

	public void JumpViewFromMenu(GKClient.ActivityVO vo)
	{
		if (this.OnJumpView != null)
		{
			this.OnJumpView(vo);
		}
	}

	public void JumpViewFromImage(GKClient.ActivityVO vo)
	{
		this.menuListView.ReloadData();
		if (this.OnJumpView != null)
		{
			this.OnJumpView(vo);
		}
	}

	void timeRefreshIapList()
	{
		// Runs when the countdown to the next hour runs out. When the IAP list returns, it shows
		// the first special offer's name, price and picture and restarts the one-second countdown.
		NetProxy.Instance.OnIapList(delegate() {
			//捕捉当场景销毁后，请求数据回来才做处理，会出现的null异常问题
			if (null == this) { return; }
			GKClient.IapVO iapVO = PaymentProxy.Instance.getFirstSpecialIapVO();
			if (iapVO != null)
			{
				this.UpdateTime();
				if (this.IsInvoking("UpdateTime"))
				{
					this.CancelInvoke("UpdateTime");
				}
				this.InvokeRepeating("UpdateTime", 0f, 1f);
				lblBuy.text = I18n.T("common.buy", null);
				iapName.text = iapVO.Name;
				lblGold.rtlConvert = false;
				lblGold.text = PaymentProxy.Instance.localizedPriceString(PaymentProxy.Instance.getPrefabProductID(iapVO));
				PaymentProxy.Instance.setMiddleAssetBundleTexture(this, this.iapImage, iapVO.IapGDS.iap_pic_p);
			}
		}, null);
	}

	void UpdateTime()
	{
		int timeLeft = Utils.getToNextHourSeconds();
		this.time.text = Formatter.FormatTime(timeLeft, false);
		// At the hour mark, the offer list is reloaded one second later.
		if (timeLeft <= 0)
		{
			Invoke("timeRefreshIapList",1);
		}
	}

	void SwitchImage()
	{
		if (!this.imageListView.gameObject.activeInHierarchy)
		{
			return ;
		}
		if (this.image_list != null && this.image_list.Count > 0)
		{
			this.currentIndex ++;
			// Wraps after the last banner: with 3 banners, index 2 advances to 3 and goes back to
			// 0.
			if (currentIndex > this.imageTotal - 1)
			{
				currentIndex = 0;
			}
			UpdateFocus();
			UpdatePoint();
		}
	}

	void UpdateFocus(bool instant = false)
	{
		this.imageListView.Focus(currentIndex, 0.5f, instant);
	}

	public int imageTotal
	{
		get
		{
			return this.image_list.Count;
		}
	}

	public void OnClickIAP()
	{
		Utils.ShowPaymentView(IAPViewTypeConstants.ANY, 0);
	}
	
	void OnDestroy()
	{
        //解决的问题是因为该界面场景中使用的动态加载图片，场景结束时，请记清该图片相关的cache,为此方法中写为崩溃处。如果需要记数，此处需要修改
        if (null == PaymentProxy.Instance)
        {
            return;
        }
		GKClient.IapVO iapVO = PaymentProxy.Instance.getFirstSpecialIapVO();
		if (iapVO != null)
		{
			string prefab_name = iapVO.IapGDS.iap_pic_p + "_m";
			Singleton<SELSAVIO.AssetBundles.Bundles>.Instance.UnloadAsset(prefab_name, typeof(Texture2D), this, true);
		}
	}
}
