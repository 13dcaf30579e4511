/*
 * Screen showing the player's VIP state and a horizontally paged list of VIPItem pages, one per
 * level step (1→2, 2→3, and so on). initData fills the header, builds one page dot per page,
 * starts a once-per-second remaining-time refresh, builds the level pairs and reloads the list
 * focused on the player's level. clearData drops the pairs and cancels the pending invokes. Swipes
 * start from VIPItemDragStarted, sent up by the items, and Update moves focus by one page per
 * swipe. setPageUI lights the dot of the focused page.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;

[ContentID("vipview_content")]
[SELSAVIO.MVC.Register(typeof(VIPViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class VIPView : BaseListView
{
	public UITexture playerIcon;
	public UILabel vipLevel;
	public UILabel loginTomorrow;
	public UIProgressBar percent;
	public UILabel percentText;
	
    public UIButton activeVIPBtn;
	public GameObject activeAnimation;
	
	public UILabel addPointsText;
	public UILabel clickActiveText;
	
    public UILabel remainTime;
    public UILabel activeVIPText;
    public UILabel currLevelText;
    public UILabel nextLevelText;
    public UIPanel listPanel;
	
	public UIButton helpButton;
	public UIHelpContent helpContent;
	
	public UISprite frame;
	
	public UISprite pagePointTemp;
	public Transform pagePointsParent;

	/// <summary>
	/// Row i holds the pair (i+1, i+2). It is null before initData and after clearData, and
	/// GetTotalNum then reports zero pages.
	/// </summary>
	private int[,] levels;
	/// <summary>
	/// One page per service row except the last, since the last level has no next level.
	/// </summary>
	private int vipCount;
	/// <summary>
	/// Screen position where a drag began; Vector2.zero means no drag is being tracked.
	/// </summary>
	private Vector2 touchfirst = Vector2.zero;
	/// <summary>
	/// Index of the lit page dot, or -1 before any dot has been lit.
	/// </summary>
	private int currentIndex = -1;
	private int touchDownTime;
	private float pagePointCenterX;
	private float pagePointY;
	private bool isPageMoving;

	public VIPView ()
	{
	}

	public void Awake()
	{
		base.Awake();
		if(SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
		{
			vipLevel.spacingY = 0;
		}
        isFocusItem = true;
        activeVIPText.text = I18n.T ("common.activevip");
        addPointsText.text = I18n.T("common.add_points");
        clickActiveText.text = I18n.T("common.click_to_active");
		
		pagePointTemp.gameObject.SetActive(false);

        pagePointCenterX = pagePointTemp.transform.localPosition.x;
		pagePointY = pagePointTemp.transform.localPosition.y;
		InitHelpContent();
    }
	
    public void initData()
    {
        initUI();
		helpButton.gameObject.SetActive(true);
        // With N service rows there are N-1 pages, for example 11 rows give 10 pages.
        vipCount = GDSManager.Instance.vipServiceGDS.Count - 1;
        playerIcon.mainTexture = PlayerProxy.Instance.loadIcoTexture(PlayerProxy.Instance.Avatar);
        // Picks the reward band that contains tomorrow's streak day (days + 1), with CWLOGIN
        // inclusive and CWLOGIN_END exclusive. For example, 4 days matches a band from 5 up to 10.
        // With no match the label keeps its previous text.
        VIPLoginPointGDS loginPoint = GDSManager.Instance.vipLoginPointGDS.Find(v => ((v.CWLOGIN <= PlayerProxy.Instance.playerVO.vip_continu_day + 1) && (v.CWLOGIN_END > PlayerProxy.Instance.playerVO.vip_continu_day+1)));
        
		if (loginPoint != null)
		{
			Dictionary<string,object> para = new Dictionary<string,object>();
			para.Add("point" , loginPoint.REWARD.FormatWithComma());
			loginTomorrow.text = I18n.T("common.next_day_vip_points",para);
		}
		
		initPagePoints();
		
		updateVIPConfig();
		updateVIPWorker();
		
		// Each initData starts another repeating call. The mediator calls clearData first, and its
		// CancelInvoke stops the previous one.
		InvokeRepeating("refreshActiveTime", 0f, 1f);
		
		if (levels == null)
		{
			// For example, vipCount 3 gives the pairs (1,2), (2,3) and (3,4).
			levels = new int[vipCount, 2];
			for (int i = 0; i < vipCount; i++)
			{
				levels[i, 0] = i + 1;
				levels[i, 1] = i + 2;
			}
		}
        listView.ReloadData();
		
		setVipLevelView();
    }

	public void InitHelpContent()
	{
		// Replaces the prefab reference with a hidden child clone. Its close callback brings the
		// help button back.
		helpContent = UnityEngine.Object.Instantiate(helpContent) as UIHelpContent;
		helpContent.transform.parent = transform;
		helpContent.transform.Reset();
		helpContent.transform.localPosition = new Vector3(300f, -190f, 0);
		helpContent.Hide();
		helpContent.SetAttr(I18n.T("common.vip"), I18n.T("content.vip_help"),
		                    () =>
		                    {
		                        helpButton.gameObject.SetActive(true);
		                        helpContent.Hide();
		                    });
	}

    public override void clearData()
    {
        base.clearData();
        if (levels != null)
        {
            levels = null;
        }
        // CancelInvoke with no arguments also cancels a pending resetTouch, not only
        // refreshActiveTime.
        CancelInvoke();
    }

    public override ViewListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        VIPItem item = (VIPItem)base.ItemForRowAtIndexPath(listView, index);
		setItem(item, index);
        return item;
    }
	
    protected override int GetTotalNum(GKListView listView)
    {
        if (levels == null)
        {
            return 0;
        }
        return vipCount;
    }
	
	public void onClickActiveVIP()
	{
		QuickWindow.instance.Show("getanduse_item_content", ItemProxy.Instance.getActiveVIPItemData());
	}
	
	public void onClickHelp()
	{
		helpButton.gameObject.SetActive(false);
		helpContent.Show();
	}
	
	public void onClickAddVIP()
	{
		QuickWindow.instance.Show("getanduse_item_content", ItemProxy.Instance.getAddVIPPointItemData());
	}

	void Update()
	{
		if(touchfirst != Vector2.zero)
		{
			if(Input.GetMouseButton(0))
			{
				float dx = Input.mousePosition.x - touchfirst.x;
				float dy = Input.mousePosition.y - touchfirst.y;
				// A swipe needs more than 100 horizontally and more than twice the vertical
				// distance. For example, dx 150 with dy 60 qualifies, but dx 150 with dy 80 does
				// not.
				if(!isPageMoving && Mathf.Abs(dx) > 100f && Mathf.Abs(dx) > Mathf.Abs(dy) * 2)
				{
					// A rightward drag goes to the previous page and a leftward drag to the next,
					// reversed in Arabic builds. The focus stays between 0 and vipCount-1.
					if((SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION  ? dx < 0f : dx > 0f)  && listView.FocusedItemIndex > 0)
					{
                        listView.Focus(listView.FocusedItemIndex - 1,0.4f, false);
						setPageUI();
                    }
					else if((SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION ? dx > 0f : dx < 0f) && listView.FocusedItemIndex < vipCount - 1)
					{
                        listView.Focus(listView.FocusedItemIndex + 1,0.4f, false);
						setPageUI();
                    }
					
					Invoke("resetTouch", 0.32f);
					// This is set after setPageUI, which clears it, so no further page move
					// happens until resetTouch runs 0.32 s later.
					isPageMoving = true;
				}
			}
			// Tracking ends on release, or once ServerTime has advanced more than 3 since the drag
			// began.
			if(Input.GetMouseButtonUp(0) || (Settings.ServerTime - touchDownTime) > 3)
			{
				resetTouch();
			}
		}
	}
	
	private void setItem(VIPItem item, int index)
	{
		item.initData(levels[index ,0 ], levels[index,1] );
		item.setItemPanelDepth(listPanel.depth + 1);
		item.setLevelsPanelDepth(listPanel.depth);
	}
	
    public void updateVIPWorker()
    {
        if (VIPProxy.Instance.isVipActive())
        {
            activeAnimation.SetActive(false);
            remainTime.transform.parent.gameObject.SetActive(true);
            
        }
        else
        {
			activeAnimation.SetActive(true);
            remainTime.transform.parent.gameObject.SetActive(false);
			
        }
    }
	
    public void updateVIPConfig()
    {
        vipLevel.text = PlayerProxy.Instance.VIP + "\nVIP";
        currLevelText.text = PlayerProxy.Instance.VIP.ToString();
        nextLevelText.text = (PlayerProxy.Instance.VIP + 1).ToString();
        VIPServiceGDS currVIP = GDSManager.Instance.vipServiceGDS.Find(v => (v.VIP_LV == PlayerProxy.Instance.VIP));
        int currExp = PlayerProxy.Instance.playerVO.vip_exp;
        int maxExp = currVIP.VIPLVUP_COUNT_END;
        // Progress is vip_exp divided by the current level's VIPLVUP_COUNT_END. For example, 1,500
        // of 3,000 fills half the bar.
        percent.value = (float)currExp / (float)maxExp;
        percentText.text = currExp.FormatWithComma() + "/" + maxExp.FormatWithComma();
		
		setVipLevelView();
    }
	
    protected void refreshActiveTime()
    {
        if (remainTime.gameObject.activeSelf)
        {
            GKClient.Worker worker = VIPProxy.Instance.VipWorker;
            if (worker != null)
            {
                 remainTime.text = Formatter.FormatTime(worker.Lefttime);
            }
        }
    }
	
	protected void VIPItemDragStarted()
	{
		if(touchfirst == Vector2.zero)
		{
			touchfirst = Input.mousePosition;
			touchDownTime = Settings.ServerTime;
		}
	}
	
	protected void resetTouch()
	{
		touchfirst = Vector2.zero;
		isPageMoving = false;
	}
	
	private void setVipLevelView()
	{
		// The page for VIP level L is L-1, capped at the last page. For example, VIP 1 focuses
		// page 0, which shows levels 1→2.
		int index = Mathf.Min(PlayerProxy.Instance.VIP - 1 ,vipCount - 1);
		listView.Focus(index ,0 ,true  );
		setPageUI();
	}
	
	private void setPageUI()
	{
		int index = listView.FocusedItemIndex;
		if(SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
		{
			// Arabic builds count dots from the other end, so page 0 lights the last dot.
			index = vipCount - 1 - listView.FocusedItemIndex;
		}
		isPageMoving = false;
		if(currentIndex >= 0)
		{
			// Dots are found by the index names that initPagePoints gives them.
			pagePointsParent.Find(currentIndex.ToString()).GetComponent<UISprite>().spriteName = "common_lightoff";
		}
        pagePointsParent.Find(index.ToString()).GetComponent<UISprite>().spriteName = "common_lighton";
		currentIndex = index;
	}
	
	
	private void initPagePoints()
	{
		int activeCount = pagePointsParent.childCount;
		int count = vipCount;
		
		if(count > 0)
		{
			int pointWidth = 38;
			
			// Dots are spaced 38 apart and centered on the template's x. For example, 3 dots
			// around x 0 sit at -38, 0 and 38.
			float x = pagePointCenterX - (count - 1) * 0.5f * pointWidth;
			
			for(int i = 0; i < count; i ++)
			{
				
				UISprite page = null;
				// Existing children are reused and only missing dots are cloned from the template.
				if(i < activeCount)
				{
					page = pagePointsParent.GetChild(i).GetComponent<UISprite>();
				}
				else
				{
					page = UnityEngine.Object.Instantiate(pagePointTemp) as UISprite;
					page.transform.parent = pagePointsParent;
					page.transform.Reset();
					page.name = i.ToString();
				}
				page.gameObject.SetActive(true);
				page.transform.localPosition = new Vector3(x , pagePointY , 0);
				x += pointWidth;
			}
			if(count < activeCount)
			{
				// Surplus dots from an earlier, larger count are found by name and destroyed.
				for(int i = count ; i < activeCount ; i ++)
				{
					Transform extra = pagePointsParent.Find(i.ToString());
					if(extra != null)
					{
						UnityEngine.Object.Destroy(extra.gameObject);
					}
				}
			}
		}
	}
}
