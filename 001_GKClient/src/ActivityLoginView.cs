/*
 * Login activity screen with three chests, a reset countdown, a help panel and an auto-rotating
 * banner carousel with page dots. The mediator calls SetData with the chest list, which fills the
 * chests, sets up the carousel and starts the one-second countdown and five-second banner timers.
 * GetImageData collects banner entries asynchronously; the castle banner's callback reloads the
 * list view and builds and highlights the page dots. Child items report clicks with
 * SendMessageUpwards into OpenChest and OnOpenBanner, which forward them to handlers the mediator
 * subscribes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[SELSAVIO.MVC.Register(typeof(ActivityLoginViewMediator))]
[ContentID("activity_login_content")]
[RequireComponent(typeof(__RegisterMediator))]
public class ActivityLoginView : GKContent
{
    /// <summary>
    /// Subscribed by ActivityLoginViewMediator.OnRegister and invoked from OpenChest.
    /// </summary>
    public Action<LoginChestVO> OpenChestHandler;
    public Action<LoginChestVO> OpenLockHandler;
    #region
    // advertiesment
    public Action<GKClient.ActivityLoginAdvertVO.ADVERT_TYPE> OpenBannerHandler;
    #endregion
    public UILabel lblbottomDesc;
    public BronzeLoginChest bronzeChest;
    public SilverLoginChest silverChest;
    public GoldLoginChest goldChest;

    public UIHelpContent helpContent;
    public GameObject btnHelp;

    #region
    // advertiesment
    public GKListView imageListView;
    public ActivityLoginAdvertItem imageItem;
    /// <summary>
    /// Null before GetImageData and after ClearImageData; a null list is what lets GetImageData
    /// rebuild it.
    /// </summary>
    public List<GKClient.ActivityLoginAdvertVO> image_list;
    public UIPanel pagePointsParent;
    public UISprite pagePointTemp;
    /// <summary>
    /// Index of the focused banner; SwitchImage advances it, and the end of a drag sets it to the
    /// list view's focused item.
    /// </summary>
    private int currentIndex = 0;

    #endregion
    private List<LoginChestVO> chests;

    public void Awake()
    {
        // List view callbacks are wired in Awake so they exist before SetData triggers the first
        // reload.
        imageListView.itemForRowAtIndexPath = new GKListView.GetItem(image_ItemForRowAtIndexPath);
        imageListView.numOfRows = new GKListView.NumOfRows(image_GetTotalNum);
        imageListView.onListViewDragBegin = new GKListView.OnListViewDragBegin(image_HandleOnDragBegin);
        imageListView.onListViewDragFinished = new GKListView.OnListViewDragFinished(image_HandleOnFinished);
        imageListView.onMoveFinished = new GKListView.OnMoveFinished(image_OnFinished);

        InitHelpContent();
    }

    public void InitHelpContent()
    {
        // Replaces the prefab reference with a child instance that stays hidden until OnClickHelp;
        // its close callback brings the help button back.
        helpContent = GameObject.Instantiate(helpContent);
        helpContent.transform.parent = this.transform;
        helpContent.transform.Reset();

        helpContent.transform.localPosition = new Vector3(300, -190, 0);
        helpContent.Hide();

        helpContent.SetAttr(SELSAVIO.I18N.I18n.T("dialogs.loginchest.title"), SELSAVIO.I18N.I18n.T("dialogs.loginchest.desc"), delegate()
        {
            btnHelp.gameObject.SetActive(true);
            helpContent.Hide();
        }, false, null);
    }

    public void SetData(List<LoginChestVO> chests)
    {
        this.chests = chests;
        // Expects at least three chests, ordered bronze, silver, gold.
        bronzeChest.SetData(this.chests[0]);
        silverChest.SetData(this.chests[1]);
        goldChest.SetData(this.chests[2]);

        // advertiesment 
        setListView();
        UpdateImageData();

        // Restarts the countdown so repeated SetData calls never stack two timers; it fires at
        // once, then every second.
        if (IsInvoking("UpdateTime"))
        {
            CancelInvoke("UpdateTime");
        }
        InvokeRepeating("UpdateTime", 0, 1);

        #region 
        /// 广告
        if (!IsInvoking("SwitchImage"))
        {
            InvokeRepeating("SwitchImage", 0, 5);
        }
        #endregion
    }

    #region
    /// 广告
    private void setListView()
    {
        // Cell size comes from the template item's BoxCollider, and the focus offset is half a
        // cell, e.g. a 600-wide collider gives cellWidth 600 and offset 300.
        var bc = (BoxCollider)imageItem.GetComponent(typeof(BoxCollider));
        this.imageListView.cellWidth = bc.size.x;
        this.imageListView.cellHeight = bc.size.y;

        this.imageListView.focusOffset = (float)(this.imageListView.cellWidth * 0.5);
        this.imageListView.focusScale = 1f;
        this.imageListView.focusArea = this.imageListView.cellWidth;
        this.imageListView.focusItem = true;
    }
    #endregion

    private void UpdateTime()
    {
        // In the Arabic build the time comes first and only the translated text goes through
        // GKRTL.Convert, with the label's own RTL conversion off.
        if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
        {
            lblbottomDesc.rtlConvert = false;
            lblbottomDesc.text = "[242217][00519D]" + Formatter.FormatTime(Utils.LeftTimeToSecondDay(Settings.ServerTime), false) + "[-] " + GKRTL.Convert(SELSAVIO.I18N.I18n.T("dialogs.loginchest.resetdesc"));
        }
        else
        {
            lblbottomDesc.text = "[242217]" + SELSAVIO.I18N.I18n.T("dialogs.loginchest.resetdesc") + " [00519D]" + Formatter.FormatTime(Utils.LeftTimeToSecondDay(Settings.ServerTime), false);
        }
    }

    public void OpenChest(LoginChestVO chest)
    {
        if (OpenChestHandler != null)
        {
            OpenChestHandler(chest);
        }
    }

    public void OnOpenBanner(object obj)
    {
        if (OpenBannerHandler != null)
        {
            // obj is the boxed ADVERT_TYPE sent by ActivityLoginAdvertItem.OnClickItem.
            OpenBannerHandler((GKClient.ActivityLoginAdvertVO.ADVERT_TYPE)obj);
        }
    }

    public void OnClickHelp()
    {
        btnHelp.gameObject.SetActive(false);
        helpContent.Show();
    }

    public void OnDestroy()
    {
        // Stops every InvokeRepeating timer on this component: the countdown and the banner
        // rotation.
        CancelInvoke();
    }

    #region
    /// 广告
    private ViewListItem image_ItemForRowAtIndexPath(GKListView listView, int index)
    {
        // Reuses a pooled item when one is available; only newly created items need initUI.
        var obj = listView.DequeueReusableItem(imageItem.Type) as ViewListItem;

        if (obj == null)
        {
            obj = listView.CreateNewItem(imageItem);
            obj.initUI();
        }

        (obj as ActivityLoginAdvertItem).SetData(image_list[index], pagePointsParent.depth + 1);

        return obj;
    }

    public void UpdateImageData()
    {
        GetImageData();
    }

    public void ClearImageData()
    {
        if (image_list != null)
        {
            image_list.Clear();
            image_list = null;
        }
    }

    public void GetImageData()
    {
        // Runs only when the list is null, so an existing list is never fetched again;
        // ClearImageData forces a rebuild.
        if (image_list == null)
        {
            image_list = new List<GKClient.ActivityLoginAdvertVO>();
            GKClient.ActivityLoginAdvertVO vo = new GKClient.ActivityLoginAdvertVO(GKClient.ActivityLoginAdvertVO.ADVERT_TYPE.TIMECARD);
            vo.isShowBanner((isShow) =>
            {
                // Unity's overloaded equality makes a destroyed view compare equal to null, so
                // callbacks that arrive late stop here.
                if (null == this)
                {
                    return;
                }
                if (isShow)
                {
                    image_list.Add(vo);
                }
            });
            // The castle banner's callback reloads the list view, rebuilds and refreshes the page
            // dots, and focuses the current banner instantly.
            GKClient.ActivityLoginAdvertVO castleAdvertVO = new GKClient.ActivityLoginAdvertVO(GKClient.ActivityLoginAdvertVO.ADVERT_TYPE.CASTLE_LEVEL_ACHIEVE);
            castleAdvertVO.isShowBanner((isShow) =>
            {
                if (null == this)
                {
                    return;
                }
                if (isShow)
                {
                    image_list.Add(castleAdvertVO);
                }
                imageListView.ReloadData();
                InitPoint();
                UpdatePoint();
                UpdateFocus(false);
            });
        }
    }
    // Switch Image
    private void SwitchImage()
    {
        // Rotation pauses while the carousel is not active in the hierarchy.
        if (!imageListView.gameObject.activeInHierarchy)
        {
            return;
        }

        if (image_list != null && image_list.Count > 0)
        {
            currentIndex += 1;

            // Wraps to the first banner, e.g. with 3 banners the index goes from 2 to 3, then back
            // to 0.
            if (currentIndex > imageTotal - 1)
            {
                currentIndex = 0;
            }

            UpdateFocus();
            UpdatePoint();
        }
    }

    // UpdateFocus
    private void UpdateFocus(bool instant = false)
    {
        imageListView.Focus(currentIndex, 0.5f, instant);
    }

    // Get imageVo Toatal number
    public int imageTotal
    {
        get
        {
            return image_list.Count;
        }
    }

    private int image_GetTotalNum(GKListView listView)
    {
        return imageTotal;
    }

    private void image_HandleOnDragBegin()
    {
        UpdatePoint();
    }

    private void image_HandleOnFinished()
    {
        // After a manual drag, rotation continues from whatever item the user left focused.
        currentIndex = imageListView.FocusedItemIndex;
        UpdatePoint();
    }

    private void image_OnFinished()
    {
        UpdatePoint();
    }

    private void InitPoint()
    {
        int imageTotal = image_list.Count;
        // Dots are shown only for two or more banners.
        pagePointsParent.gameObject.SetActive(imageTotal >= 2);

        if (imageTotal < 2)
        {
            return;
        }

        int childCount = pagePointsParent.transform.childCount;
        // each gap is 28
        int startX = 160 - 28 * (imageTotal / 2);

        int delta = imageTotal - childCount;
        UISprite obj = null;

        if (delta > 0)
        {
            // Only missing dots are created and positioned; existing dots keep their earlier
            // positions.
            for (int i = childCount; i < imageTotal; i++)
            {
                obj = Instantiate(pagePointTemp);
                obj.transform.parent = pagePointsParent.transform;
                obj.transform.Reset();

                // Dots are named by index so UpdatePoint and the removal loop can Find them.
                obj.name = i.ToString();

                obj.gameObject.SetActive(true);

                obj.transform.localPosition = new Vector3(startX, 0, 0);

                startX += 28;
            }
        }
        else if (delta < 0)
        {
            Transform child;
            // Surplus dots are destroyed from the highest index down to imageTotal.
            for (int i = childCount - 1; i >= imageTotal; i--)
            {
                child = pagePointsParent.transform.Find(i.ToString());
                if (null != child)
                {
                    Destroy(child.gameObject);
                }
            }
        }
    }

    private void UpdatePoint()
    {
        if (!pagePointsParent.gameObject.activeSelf)
        {
            return;
        }

        for (int i = 0; i < image_list.Count; i++)
        {
            var obj = pagePointsParent.transform.Find(i.ToString());

            if (obj == null)
            {
                continue;
            }

            // Only the dot at currentIndex gets the lit sprite; every other dot gets the unlit
            // one.
            if (currentIndex == i)
            {
                obj.GetComponent<UISprite>().spriteName = "common_lighton";
            }
            else
            {
                obj.GetComponent<UISprite>().spriteName = "common_lightoff";
            }
        }
    }
    #endregion
}
