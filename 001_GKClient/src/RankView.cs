/*
 * Shows a leaderboard in a recycled GKListView, with two expandable toggle groups: alliance and
 * kingdom. Each sub-toggle raises OnGetRankList with a numeric type code and the list's
 * GameObject. The mediator answers by calling UpdateRankList, which stores the rows and reloads
 * the list. The list callbacks choose a prefab and a height by row index: row 0 is big, rows 1–2
 * are middle, and every later row is small. The header shows either the player's alliance badge
 * with its tag and name, or the player's avatar and name. Row clicks arrive by message name at
 * getUserInfo and getAllianceInfo, which pass them on as events.
 */
using UnityEngine;
using System;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using System.Collections.Generic;
using GKClient;

[ContentID("settings_rank")]
[Register(typeof(RankViewMediator))]
public class RankView : GKContent
{

    /// <summary>
    /// Stays null until UpdateRankList assigns it. GetTotalNum and ItemForRowAtIndexPath read it
    /// directly, so a list must be supplied before the list view asks for rows.
    /// </summary>
    List<RankVO> rankList;

    /// <summary>
    /// Last rank passed to UpdateRankList, shown comma-formatted in lblRank.
    /// </summary>
    int myRank;

    /// <summary>
    /// The int is a rank type code and the GameObject is the list view object, which the mediator
    /// hands to the network indicator as its trigger. It is invoked without a null check, so a
    /// handler must be attached before any tab click.
    /// </summary>
    public event Action<int, GameObject> OnGetRankList;

    public event Action<int> OnGetUserInfo;

    public event Action<long> OnGetAllianceInfo;

    public GKListView listView;

    /// <summary>
    /// Three row tiers. Their pool keys are RankViewItem.TypeName plus 0, 1 or 2, and their heights
    /// in GetHeight are 140, 110 and 90.
    /// </summary>
    public RankViewItem rankViewBigItemPrefab;
    public RankViewItem rankViewMiddleItemPrefab;
    public RankViewItem rankViewSmallItemPrefab;

    public UILabel lblAlliancePower;
    public UILabel lblAllianceKill;
    public UILabel lblKingdomPower;
    public UILabel lblKingdomKill;
    public UILabel lblKingdomCityLevel;
    public UILabel lblKingdomLordLevel;

    public UILabel lblTimeTitle;
    public UILabel lblTime;

    public UILabel lblRankName;
    public UILabel lblRank;

    public UILabel lblAlliance;
    public UILabel lblKingdom;

    public UIToggle btnAlliance;
    public UIToggle btnKingdom;

    public UIToggle btnAlliancePower;
    public UIToggle btnAllianceKill;
    public UIToggle btnKingdomPower;
    public UIToggle btnKingdomKill;
    public UIToggle btnKingdomCityLevel;
    public UIToggle btnKingdomLordLevel;

    public GameObject btnAllianceGroup;
    public GameObject btnKingdomGroup;

    public GameObject btnAllianceOpen;
    public GameObject btnAllianceClose;
    public GameObject btnKingdomOpen;
    public GameObject btnKingdomClose;

    public AllianceBadge badge;
    public UITexture avatar;
    public UILabel lblUserName;

    void Awake()
    {
        // The list view calls back into these three methods for row content, row count and row
        // height.
        listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;
        listView.numOfRows = GetTotalNum;
        listView.heightForRowAtIndexPath = GetHeight;

        // The kingdom sub-toggles start hidden; ClickKingdom shows them when the kingdom toggle is
        // on.
        btnKingdomGroup.SetActive(false);

        lblAlliance.text = I18n.T("common.alliance");
        lblKingdom.text = I18n.T("common.kingdom");
        lblTimeTitle.text = I18n.T("rank.ui.refreshtime");

        lblAlliancePower.text = I18n.T("rank.tab.common.power");
        lblAllianceKill.text = I18n.T("rank.tab.common.kill");
        lblKingdomPower.text = I18n.T("rank.tab.common.power");
        lblKingdomKill.text = I18n.T("rank.tab.common.kill");
        lblKingdomCityLevel.text = I18n.T("rank.tab.kingdom.city.level");
        lblKingdomLordLevel.text = I18n.T("rank.tab.kingdom.lord.level");
    }

    /// <summary>
    /// Picks a pool key and prefab by index, reusing a pooled item when one exists and creating one
    /// otherwise. For example, index 2 dequeues "RankViewItem1" and falls back to the middle
    /// prefab, while index 5 uses "RankViewItem2" and the small prefab.
    /// </summary>
    IListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        RankViewItem item = null;

        if (index < 1)
        {
            item = (RankViewItem)listView.DequeueReusableItem(RankViewItem.TypeName + 0);
            if (null == item)
            {
                item = listView.CreateNewItem(rankViewBigItemPrefab) as RankViewItem;
            }
        }
        else if (index < 3)
        {
            item = (RankViewItem)listView.DequeueReusableItem(RankViewItem.TypeName + 1);
            if (null == item)
            {
                item = listView.CreateNewItem(rankViewMiddleItemPrefab) as RankViewItem;
            }
        }
        else
        {
            item = (RankViewItem)listView.DequeueReusableItem(RankViewItem.TypeName + 2);
            if (null == item)
            {
                item = listView.CreateNewItem(rankViewSmallItemPrefab) as RankViewItem;
            }
        }
        // Assigning Data makes RankViewItem run SetData, which fills the row from the RankVO.
        item.Data = rankList[index];

        return item;
    }

    int GetTotalNum(GKListView listView)
    {
        return rankList.Count;
    }

    public void InitData()
    {

    }

    /// <summary>
    /// Scroll position is reset before the reload, so a new ranking always starts at the top.
    /// </summary>
    public void UpdateRankList(int Rank, List<RankVO> rankList)
    {
        myRank = Rank;
        lblRank.text = ExtraMethods.FormatWithComma(myRank);
        this.rankList = rankList;
        listView.ResetPosition();
        listView.ReloadData();
    }

    /// <summary>
    /// Keeps the open and close markers and the sub-toggle group in step with the toggle. When the
    /// group opens, it makes sure the power sub-toggle is on and requests type 5. Repeats of the
    /// same type are dropped by the mediator.
    /// </summary>
    public void ClickAlliance()
    {
        btnAllianceOpen.SetActive(btnAlliance.value);
        btnAllianceClose.SetActive(!btnAlliance.value);
        btnAllianceGroup.SetActive(btnAlliance.value);

        if (btnAlliance.value)
        {
            lblRankName.text = I18n.T("rank.ui.alliancerank");
            if (!btnAlliancePower.value)
            {
                btnAlliancePower.value = true;
            }
            OnGetRankList(5, listView.gameObject);
        }
        // The alliance badge and "(tag)name" appear only when the alliance group is open and the
        // player's allianceID is above 0. In every other case the header shows the player's name
        // and an avatar loaded asynchronously.
        if (btnAlliance.value && PlayerProxy.Instance.allianceID > 0)
        {
            badge.SetBadge(AllianceProxy.Instance.alliance.badge);
            badge.gameObject.SetActive(true);
            avatar.gameObject.SetActive(false);

            lblUserName.text = string.Format("({0}){1}",AllianceProxy.Instance.alliance.tag,AllianceProxy.Instance.alliance.Name);

        }
        else
        {
            badge.gameObject.SetActive(false);
            avatar.gameObject.SetActive(true);

            int AvatarID = PlayerProxy.Instance.Avatar;
            PlayerProxy.Instance.loadIconTexture(AvatarID, obj =>
            {
                avatar.mainTexture = obj;
            });

            lblUserName.text = PlayerProxy.Instance.Name;

        }
    }

    /// <summary>
    /// Opening the kingdom group moves its button to y -190, sets the header label, forces the
    /// power sub-toggle on and requests type 3. Closing it moves the button back to y -278.
    /// </summary>
    public void ClickKingdom()
    {
        btnKingdomOpen.SetActive(btnKingdom.value);
        btnKingdomClose.SetActive(!btnKingdom.value);
        btnKingdomGroup.SetActive(btnKingdom.value);

        if (btnKingdom.value)
        {
            btnKingdom.transform.localPosition = new Vector3(-33, -190, 0);
            lblRankName.text = I18n.T("rank.ui.myrank");
            if (!btnKingdomPower.value)
            {
                btnKingdomPower.value = true;
            }
            OnGetRankList(3, listView.gameObject);
        }
        else
        {
            btnKingdom.transform.localPosition = new Vector3(-33, -278, 0);
        }
    }

    /// <summary>
    /// Each sub-toggle handler fires only if its toggle is on and its parent group is open. The
    /// codes are: alliance power 5, alliance kill 6, kingdom power 3, kingdom kill 4, kingdom city
    /// level 2, kingdom lord level 1.
    /// </summary>
    public void ClickAlliancePower()
    {
        if (btnAlliancePower.value && btnAlliance.value)
        {
            OnGetRankList(5, listView.gameObject);
        }
    }

    public void ClickAllianceKill()
    {
        if (btnAllianceKill.value && btnAlliance.value)
        {
            OnGetRankList(6, listView.gameObject);
        }
    }

    public void ClickKingdomPower()
    {
        if (btnKingdomPower.value && btnKingdom.value)
        {
            OnGetRankList(3, listView.gameObject);
        }
    }

    public void ClickKingdomKill()
    {
        if (btnKingdomKill.value && btnKingdom.value)
        {
            OnGetRankList(4, listView.gameObject);
        }
    }

    public void ClickKingdomCityLevel()
    {
        if (btnKingdomCityLevel.value && btnKingdom.value)
        {
            OnGetRankList(2, listView.gameObject);
        }
    }

    public void ClickKingdomLordLevel()
    {
        if (btnKingdomLordLevel.value && btnKingdom.value)
        {
            OnGetRankList(1, listView.gameObject);
        }
    }

    /// <summary>
    /// The heights must match the tiers chosen in ItemForRowAtIndexPath: index 0 gives 140, indices
    /// 1–2 give 110, and the rest give 90.
    /// </summary>
    float GetHeight(GKListView listView, int index)
    {
        if (index < 1)
        {
            return 140;
        }
        else if (index < 3)
        {
            return 110;
        }
        else
        {
            return 90;
        }
    }

    public void UpdateTime(string time)
    {
        lblTime.text = time;
    }

    /// <summary>
    /// Reached by name through SendMessageUpwards from RankViewItem.Click, so renaming this method
    /// breaks row clicks.
    /// </summary>
    public void getUserInfo(int PlayerID)
    {
        if (OnGetUserInfo != null)
        {
            OnGetUserInfo(PlayerID);
        }
    }

    /// <summary>
    /// Also reached by name from RankViewItem.Click; it receives the row's alliance_id.
    /// </summary>
    public void getAllianceInfo(long AllianceID)
    {
        if (OnGetAllianceInfo != null)
        {
            OnGetAllianceInfo(AllianceID);
        }
    }
}
