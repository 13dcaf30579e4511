/*
 * Lays out the event tab of a payment activity as one vertically scrolling page of stacked
 * sections: a progress header with a countdown, ways to earn points, and a leader reward list. At
 * most one further section follows: lord rewards, an alliance ranking or a cross-kingdom matchup.
 * Show stores the activity VO and builds the sections top to bottom, because each section's
 * position is read from the one above it. The scroll collider is then sized from the last
 * section's bottom edge and the list shadow is refreshed. Buttons forward the VO to ancestor
 * objects through SendMessageUpwards.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;

public class ActivityTabEventView : MonoBehaviour
{
    public UIScrollView scrollView;

    public GameObject first;
    
    public GameObject crossbody;                                    //kvk的班子页面
    
    public GameObject second;
    public GameObject fourth;
    public GameObject fifth;
    public GameObject six;
    public GameObject content;

    public UILabel first_lblTimeName;
    public UILabel first_lblTime;
    public UILabel first_lblPointName;                              //活动点/联盟点
    public UILabel first_lblPoint;                                  //当前点数
    public UILabel first_lblDesc;
    public StageProgressUI m_slider;
    public UISprite limitPoint;                                     //第一名门槛分数
    public UILabel lblDifficultly;                                  //难度显示
    public UISprite[] star;

    public UILabel lblCrosstitle;
    public ActivityKVKItem[] kvkItems;                             //kvk的班子头像
    public UILabel lblCrossdesctitle;
    public UILabel lblCrossDesc;
    public UISprite vsSprite;


    public UILabel second_lblTitle;
    public UILabel second_lblDesc;
    public UIGrid second_list;
    public UISprite second_border;
    public UISprite second_bg;
    public UISprite second_line;
    public UILabel second_title_name;
    public UILabel second_title_point;
    public UISprite doubleImage;

    public ActivityPointItem point_Item;

    public UILabel fourth_lblTitle;
    public UILabel fourth_lblDescTitle;
    public UILabel fourth_lblDesc;
    public UISprite fourth_border;
    public UISprite fourth_bg;
    public UIGrid fourth_list;
    public UIButton fourth_check_more;
    public UILabel fourth_lblCheckMore;
    public UILabel fourth_lblTips;
    public UISprite fourth_line;
    public ActivityLeaderRewardItem leader_reward_item;

    public UILabel fifth_lblTitle;
    public UILabel fifth_lblDesc;
    public UILabel fifth_lblTips;
    public UIButton fifth_check_more;
    public UILabel fifth_lblCheckMore;
    public ActivityParticipateItem[] participateList;

    public UISprite fifth_empty;


    public UILabel six_lblStage;
    public UILabel six_pointname;
    public UILabel six_point;
    public UILabel six_title;
    public UILabel six_lblDescTitle;
    public UILabel six_lblCheckMore;
    public GameObject six_check_more;
    public UISprite six_border;
    public UISprite six_bg;
    public UIGrid six_list;

    public BoxCollider box_collider;
    public GKListViewShadow shadow;

    public UIHelpContent helpContent;
    public UIButton lblHelp;
    
    private GKView.Activity_PaymentDataVO vo;

    /// <summary>
    /// Fills every fixed, localised caption once; Show later fills only the text that depends on
    /// data.
    /// </summary>
    void Awake()
    {
        first_lblTimeName.text = "event.tab.view.point.time.remaining".T();
        second_lblTitle.text = "event.tab.view.getpoint.title".T();
        second_lblDesc.text = "event.tab.view.getpoint.desc".T();
        second_title_name.text = "event.tab.view.getpoint.title.requirement".T();
        second_title_point.text = "event.tab.view.getpoint.title.point".T();
        fourth_lblTitle.text = "event.tab.view.leader.reward.title".T();
        fourth_lblDescTitle.text = "event.tab.view.leader.reward.desc.title".T();
        fourth_lblTips.text = "event.tab.view.tips".T();
        fourth_lblCheckMore.text = "common.checkmore.reward".T();
        fifth.gameObject.SetActive(true);
        fifth_lblTitle.text = "event.tab.view.alliance.reward.title".T();
        fifth_lblDesc.text = "event.tab.view.alliance.reward.desc".T();
        fifth_lblCheckMore.text = "common.checkmore.reward".T();
        fifth_lblTips.text = "event.tab.view.tips".T();
        six_pointname.text = "event.tab.total.point".T() + ":";
        six_title.text = "event.tab.view.strongest.lord.reward.title".T();
        six_lblCheckMore.text = "common.checkmore.reward".T();
        six_lblDescTitle.text = "event.tab.view.leader.reward.desc.title".T();

        // The shadow asks for the content's top, bottom and height through these callbacks.
        shadow.GetTopItemY = GetTopItemY;
        shadow.GetBottomItemY = GetBottomItemY;
        shadow.GetBottomItemHeight = GetBottomItemHeight;

        if(SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION){
            vsSprite.spriteName = "vs_arabic";
        }
        InitHelpContent();
    }

    public void InitHelpContent(){
        // Swaps the prefab reference for a fresh instance parented under this view, so later calls
        // act on the copy.
        helpContent = UnityEngine.Object.Instantiate(helpContent);
        helpContent.transform.parent = transform;
        helpContent.transform.Reset();
        helpContent.transform.localPosition = new Vector3(300,-190,0);
        helpContent.Hide();
        // Closing the help panel brings the help button back, undoing what OnClickHelp hid.
        helpContent.SetAttr("common.event".T(), "event.help.content".T(), ()=>{
            lblHelp.gameObject.SetActive(true);
            helpContent.Hide();
        },false);
    }

    public void OnClickHelp(){
        lblHelp.gameObject.SetActive(false);
        // Cross-kingdom events get their own help text.
        helpContent.lblDesc.text = vo.info.isCross ? "event.kvk.help.content".T() : "event.help.content".T();
        helpContent.Show();
    }

    /// <summary>
    /// Top and bottom both report the content root's local y; the extent below it comes from
    /// GetBottomItemHeight.
    /// </summary>
    protected virtual float GetTopItemY()
    {
        return content.transform.localPosition.y;
    }

    protected virtual float GetBottomItemY()
    {
        return content.transform.localPosition.y;
    }

    protected virtual float GetBottomItemHeight()
    {
        return content.GetComponent<BoxCollider>().size.y;
    }

    /// <summary>
    /// Call order matters: InitFourthUI places the fourth section under the second section's line,
    /// and InitFifthUI and InitSixUI place theirs under the fourth section's line, so those
    /// positions must already be set.
    /// </summary>
    public void Show(GKView.Activity_PaymentDataVO vo)
    {
        this.vo = vo;
        InitProgressUI();
        InitSecondUI();
        InitFourthUI();
        // Lord is checked first, so a lord activity shows lord rewards even if its event_type
        // marks it as an alliance event; cross and plain events fall through to the later
        // branches.
        if(isLord)
        {
            six.gameObject.SetActive(true);
            fifth.gameObject.SetActive(false); 
            crossbody.gameObject.SetActive(false);
            fourth_line.gameObject.SetActive(true);
            six_lblStage.text = string.Format("event.tab.stage".T(new Dictionary<string,object>(){{"now",vo.info.cur_order},{"total",vo.info.event_count}}));
            six_point.text = vo.event_group_point.FormatWithComma();
            InitSixUI();
        }
        else if(isAlliance)
        {
            six.gameObject.SetActive(false);
            crossbody.gameObject.SetActive(false);
            fifth.gameObject.SetActive(true);
            fourth_line.gameObject.SetActive(true);
            InitFifthUI();
        }
        else if(vo.info.isCross)
        {
            crossbody.gameObject.SetActive(true);
            fifth.gameObject.SetActive(false); 
            six.gameObject.SetActive(false);
            fourth_line.gameObject.SetActive(false);
            InitCrossUI();
        }
        else
        {
            // A plain event ends after the leader reward section, with its divider line hidden.
            crossbody.gameObject.SetActive(false);
            fifth.gameObject.SetActive(false);
            six.gameObject.SetActive(false);
            fourth_line.gameObject.SetActive(false);
        } 

        // The scroll size is computed last because getEndY reads positions that the Init methods
        // have just set.
        SetTxt();
        SetScrollSize();
        shadow.UpdateShadow();
    }

    private void SetTxt()
    {
        // Only types 1 and 2 set a point caption; any other type keeps the label's current text.
        if(vo.info.event_type == 1)
        {
            first_lblPointName.text = "event.tab.point".T() + ":";
        }
        else if(vo.info.event_type == 2)
        {
            first_lblPointName.text = "event.tab.alliancepoint".T() + ":";
        }
    }
    public void ResetScrollPos()
    {
        scrollView.ResetPosition();
        shadow.UpdateShadow();
    }
    
    #region 界面初始化
    private void InitProgressUI()
    {
        // Draws the time once right away, then restarts the one-second timer; cancelling first
        // keeps repeated Show calls from stacking timers.
        UpdateTime();
        if (IsInvoking("UpdateTime"))
        {
            CancelInvoke("UpdateTime");
        }
        InvokeRepeating("UpdateTime", 0, 1f);

        first_lblPoint.text = vo.info.event_point.FormatWithComma();
        m_slider.InitProgress(vo.info.requirement,vo.info.event_point);

        // stage is a 0..1 fraction along the bar, so the marker sits between x=24 and x=354; for
        // example, 0.5 gives x=189.
        float stage = Utils.calculateStage(vo.info.requirement,vo.info.access_leadboard);
        limitPoint.transform.localPosition = new Vector3(24 + 330*stage,13,0);
        lblDifficultly.text = ("event.difficulty." + vo.info.difficullty).T();
        // All four stars are hidden first and then the first difficullty of them are shown, so a
        // lower difficulty shown after a higher one leaves no extra stars lit.
        for(int i=0;i<4;i++)
        {
            star[i].gameObject.SetActive(false);
        }
        for(int i=0;i<vo.info.difficullty;i++)
        {
            star[i].gameObject.SetActive(true);
        }
    }

    private void UpdateTime()
    {
        // Skips the update while the label is hidden; the timer still fires each second.
        if (first_lblTime.gameObject.activeInHierarchy)
        {
            // Shows the first phase that still has time left: a green countdown to the start, then
            // a yellow countdown to the end, then grey expired text while end_show_time is
            // positive. The times are read from vo on each tick and nothing here decrements them;
            // when all three are zero the label keeps its last text.
            if (vo.info.start_left_time > 0)
            {
                first_lblTime.text = "event.start.time".T() + ": " + Formatter.FormatTime(vo.info.start_left_time);
                first_lblTime.color = NGUIText.ParseColor("66FF71", 0);
            }
            else if (vo.info.end_left_time > 0)
            {
                first_lblTime.text = "event.active.time".T() + ": " + Formatter.FormatTime(vo.info.end_left_time);
                first_lblTime.color = NGUIText.ParseColor("FFF843", 0);
            }
            else if (vo.info.end_show_time > 0)
            {
                first_lblTime.text = "common.expired".T();
                first_lblTime.color = NGUIText.ParseColor("999999", 0);
            }
        }
    }

   private void InitCrossUI()
    {
        lblCrosstitle.text = "event.tab.view.kvk.title".T();
        // Each kingdom card gets its own entry plus the other kingdom's points, so the two cards
        // are set against each other.
        kvkItems[0].SetData(vo.kvklist[0],vo.kvklist[1].event_point);
        kvkItems[1].SetData(vo.kvklist[1],vo.kvklist[0].event_point);
        lblCrossdesctitle.text = "common.winning.kingdom".T();
        lblCrossDesc.text = "common.winning.kingdom.desc".T();
    }

    private void InitSecondUI()
    {
        // Cross events move this section 480 units down, below the cross-kingdom panel.
        second.transform.localPosition = new Vector3(0, vo.info.isCross? -480:0, 0);
        // Rows are children named "0" to "n-1", which lets Find reach them by index. The row count
        // is matched to the data by cloning new rows from the template or destroying the
        // highest-numbered ones. For example, 5 rows and 3 entries give delta -2, which removes
        // "4" and then "3".
        int childrenCount = second_list.transform.childCount;
        int nowCount = vo.demande.Count;
        int delta = nowCount - childrenCount;
        if (delta > 0)
        {
            for (int i = childrenCount; i < nowCount; ++i)
            {
                ActivityPointItem item = Object.Instantiate(point_Item);
                item.name = i.ToString();
                second_list.AddChild(item.transform);
            }
        }
        else
        {
            if (delta < 0)
            {
                for (int i = childrenCount - 1; i >= nowCount; --i)
                {
                    Transform childTransform = second_list.transform.Find(i.ToString());
                    second_list.RemoveChild(childTransform);
                    Object.Destroy(childTransform.gameObject);
                }
            }
        }
        int index = 0;
        foreach (var item in vo.demande)
        {
            Transform childTransform=second_list.transform.Find(index.ToString());
            ActivityPointItem Item = childTransform.GetComponent<ActivityPointItem>();
            Item.SetData(item.desc, item.point.FormatWithComma(), item.cur_point, item.max_point);
            ++index;
        }
        second_list.Reposition();
        // Background, border and divider follow the row count: with a cell height of 40 and 3
        // rows, height is 120, so the background is 216, the border 220 and the line sits at y
        // -230.
        int height = (int)second_list.cellHeight * nowCount;
        second_bg.height = 96 + height;
        second_border.height = 100 + height;
        second_line.gameObject.transform.localPosition = new Vector3(second_line.gameObject.transform.localPosition.x, -110 - height, 0);

        // The double marker shows only when doubles is positive.
        doubleImage.gameObject.SetActive(vo.info.doubles > 0);
    }

    private void InitFourthUI()
    {
        // The section starts under the second section's line; see getSecondY.
        fourth.transform.localPosition = new Vector3(fourth.transform.localPosition.x,getSecondY(),0);
        // Only the first reward tier is listed; elements 1 and 2 of each row are passed to the
        // item.
        int[][] arr = vo.orderRewardGDSList[0];
        int childrenCount = fourth_list.transform.childCount;
        int nowCount = arr.Length;
        int delta = nowCount - childrenCount;
        if (delta > 0)
        {
            for (int i = childrenCount; i < nowCount; ++i)
            {
                ActivityLeaderRewardItem item = Object.Instantiate(leader_reward_item);
                item.name = i.ToString();
                fourth_list.AddChild(item.transform);
            }
        }
        else
        {
            if (delta < 0)
            {
                for (int i = childrenCount - 1; i >= nowCount; --i)
                {
                    Transform childTransform = fourth_list.transform.Find(i.ToString());
                    fourth_list.RemoveChild(childTransform);
                    Object.Destroy(childTransform.gameObject);
                }
            }
        }
        for (int i = 0; i < arr.Length; i++)
        {
            Transform childTransform = fourth_list.transform.Find(i.ToString());
            ActivityLeaderRewardItem item = childTransform.GetComponent<ActivityLeaderRewardItem>();
            item.SetData(arr[i][1], arr[i][2]);
        }
        fourth_list.Reposition();

        // Tips, check-more button and divider shift down by the list height so they stay under the
        // last row.
        int height = (int)fourth_list.cellHeight * arr.Length;
        fourth_bg.height = 125 + height;
        fourth_border.height = 129 + height;
        float fourthX = fourth_lblTips.gameObject.transform.localPosition.x;
        int fourthY = -155 - height;
        fourth_lblTips.gameObject.transform.localPosition = new Vector3(fourthX, fourthY, 0);
        fourth_check_more.gameObject.transform.localPosition  = new Vector3(fourth_check_more.gameObject.transform.localPosition.x, -152 - height, 0);
        fourth_line.gameObject.transform.localPosition = new Vector3(fourth_line.gameObject.transform.localPosition.x, -220 - height, 0);
    }
 
    private void InitFifthUI()
    {
        fifth.transform.localPosition = new Vector3(fifth.transform.localPosition.x,getFourthPosY(),0);
        List<GKView.Activity_PaymentAlliancePointVO> lists = vo.alliance_points;
        // At most three participants are shown. Every slot is cleared with null first, so with one
        // entry slot 0 is filled and slots 1 and 2 stay empty.
        int count = (lists.Count>3)?3:lists.Count;
        for (int i = 0; i < 3; i++)
        {
            participateList[i].SetData(null);
        }
        for(int j=0; j<count; j++)
        {
            participateList[j].SetData(lists[j]);
        }
    }

    private void InitSixUI()
    {
        // The +20 cancels adjust_height, so this section starts right at the fourth section's
        // line.
        six.transform.localPosition = new Vector3(six.transform.localPosition.x, getFourthPosY() + 20, 0);
        // Lord rewards reuse the leader reward item template and the same index-named child
        // syncing as the other lists.
        int[][] arr = vo.lordRewardGDSList[0];
        int childrenCount = six_list.transform.childCount;
        int nowCount = arr.Length;
        int delta = nowCount - childrenCount;
        if (delta > 0)
        {
            for (int i = childrenCount; i < nowCount; ++i)
            {
                ActivityLeaderRewardItem item = Object.Instantiate(leader_reward_item);
                item.name = i.ToString();
                six_list.AddChild(item.transform);
            }
        }
        else
        {
            if (delta < 0)
            {
                for (int i = childrenCount - 1; i >= nowCount; --i)
                {
                    Transform childTransform = six_list.transform.Find(i.ToString());
                    six_list.RemoveChild(childTransform);
                    Object.Destroy(childTransform.gameObject);
                }
            }
        }

        for (int i = 0; i < arr.Length; i++)
        {
            Transform childTransform = six_list.transform.Find(i.ToString());
            ActivityLeaderRewardItem item = childTransform.GetComponent<ActivityLeaderRewardItem>();
            item.SetData(arr[i][1], arr[i][2]);
        }

        six_list.Reposition();
        int height = (int)six_list.cellHeight * arr.Length;
        six_bg.height = 125 + height;
        six_border.height = 129 + height;
        six_check_more.gameObject.transform.localPosition = new Vector3(six_check_more.gameObject.transform.localPosition.x, -230 - height, 0);
    }

    /// <summary>
    /// Returns the content height as a positive distance from the top to just below the last
    /// section. Lord events measure to the six section's check-more button plus 60, and alliance
    /// events to a fixed 380 below the fifth section's top. All other events, cross events
    /// included, measure to the fourth section's check-more button plus 60.
    /// </summary>
    private float getEndY()
    {
        if (isLord)
        {
            return Mathf.Abs(six.gameObject.transform.localPosition.y + six_check_more.gameObject.transform.localPosition.y) + 60;
        }
        else if (isAlliance)
        {
            return Mathf.Abs(fifth.gameObject.transform.localPosition.y) + 380;
        }
        return Mathf.Abs(fourth.gameObject.transform.localPosition.y + fourth_check_more.gameObject.transform.localPosition.y) + 60;
    }

    private void SetScrollSize()
    {
        float endy = getEndY();
        Vector3 size = box_collider.size;
        Vector3 center = box_collider.center;
        size.y = endy;
        // Centring at -endy/2 makes the collider span from y 0 down to -endy; for example, endy
        // 1200 gives a size of 1200 centred at -600.
        center.y = -endy * 0.5f;
        box_collider.size = size;
        box_collider.center = center;
    }
    #endregion

    #region 数据定义
    /// <summary>
    /// Type 2 is the alliance event, matching the alliance caption in SetTxt.
    /// </summary>
    private bool isAlliance { get { return vo.info.event_type == 2 ? true : false; } }
    private bool isLord { get { return vo.info.isLordActivity; } }
    #endregion
    
    #region 奖励预览
    public void OnClickGift(GameObject go)
    {
        // The clicked object's name must parse as an integer, which picks the reward tier in
        // rewardGDSList.
        int index = int.Parse(go.name);
        int[][] arr = vo.rewardGDSList[index];
        List<GKClient.ItemVO> itemData = new List<GKClient.ItemVO>();
        for (int i = 0; i < arr.Length; i++)
        {
            itemData.Add(new GKClient.ItemVO(arr[i][1], arr[i][2]));
        }
        GKFrameManager.Instance.Show("obtain_dialog", "obtain_content", new GKView.ObtainViewVO(itemData, true, true, false, null, null, "common.reward".T(), string.Empty), "transformwindow");
    }

    #endregion

    /// <summary>
    /// Gap left below a section's divider before the next section starts.
    /// </summary>
    private int adjust_height = 20;
    private int getSecondY()
    {
        // Adds the section's own y to its divider's local y; for example, second at 0 with its
        // line at -230 gives -250.
        return (int)second.gameObject.transform.localPosition.y + (int)second_line.gameObject.transform.localPosition.y - adjust_height;
    }

    private int getFourthPosY()
    {
        return (int)fourth.gameObject.transform.localPosition.y + (int)fourth_line.gameObject.transform.localPosition.y - adjust_height;
    }

    public void OnFourthClick()
    {
        // The flag tells the reward view which threshold to put in its notice: false uses
        // access_leadboard, true uses event_group_access_point.
        vo.isShowLordReward = false;
        // Goes to this object and its ancestors, where the check-more request is handled.
        SendMessageUpwards("CheckMore", vo);
    }

    public void OnSixClick()
    {
        vo.isShowLordReward = true;
        SendMessageUpwards("CheckMore", vo);
    }

    public void OnFifthClick()
    {
        // Nothing is sent when the alliance list is empty.
        if (vo.alliance_points.Count > 0)
            SendMessageUpwards("CheckAlliance", vo.alliance_points);
    }
  }
