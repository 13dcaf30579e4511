/*
 * Renders a news message row with optional translation, a horizontal reward list, a claim button
 * with an expiry countdown, and reports the row's height to its owner. Awake wires the reward list
 * view to GetItem and GetTotal, so it must run before SetData. SetData stores the content, which
 * is also the translator. It then fills the header and text, loads and centres the rewards, starts
 * the countdown if needed, and schedules a height report. itemHeight is shared state: Layout and
 * the branches of SetData write it, and updateheight sends it through OnHeightChange.
 */
using SELSAVIO.APP_VERSION;
using GKClient;
using SELSAVIO.I18N;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NewsListItem : ViewListItem
{
    public static string TypeName = "NewsListItem";
    public event Action<string> OnClickHandler;
    public event Action<int> OnHeightChange;//用于item高度改变服务器数据返回后立刻修改高度，这个高度是最后且无需手动修改的高度
    public event Action<NewsContent> OnCollectHandler;
    public UILabel lblTitle;
    public UILabel lblTime;
    public UIButton btnCollect;
    public UILabel lblCollect;
    public UILabel lblReward;
    public UISprite leftBg;
    public UISprite rightBg;
    public UISprite bg;
    public RewardListItem rewardTemplate;
    public UILabel lblContent;
    public GameObject rewardGroup;
    public UILabel lblRewardTime;
    public GKListView rewardListView;
    List<RewardVO> rewards;
    /// <summary>
    /// Floor for the background height; short messages still produce a row at least 370 units tall.
    /// </summary>
    int minHeight = 370;
    /// <summary>
    /// The last reward_time seen by SetHead. The button state is refreshed only when this changes,
    /// and -1 forces the first refresh.
    /// </summary>
    int preRewardTime = -1;
    float itemHeight;
    NewsContent content;

    ITranslator _itranslator;
    public TranslationIcon _translationIcon;

    public void Awake()
    {
        lblCollect.text = SELSAVIO.I18N.I18n.T("common.claim");
        rewardListView.itemForRowAtIndexPath = GetItem;
        rewardListView.numOfRows = GetTotal;
        lblReward.text = SELSAVIO.I18N.I18n.T("common.reward");
        // The two decorations flank the reward caption 5 units from each edge; e.g. a caption 100
        // wide puts them at x -55 and 55. Both use the left decoration's y.
        leftBg.transform.localPosition = new Vector3(-lblReward.width / 2 - 5, leftBg.transform.localPosition.y, 0);
        rightBg.transform.localPosition = new Vector3(lblReward.width / 2 + 5, leftBg.transform.localPosition.y, 0);
       
    }

    public override string Type { get { return TypeName; } }

    public void SetData(NewsContent messageVO)
    {
        content = messageVO;

        // The content doubles as the translator, and UpdateText reads it, so this assignment must
        // come before UpdateText.
        _itranslator = messageVO;
        _translationIcon.SetData(_itranslator);
        _translationIcon.RefreshUI();

        SetHead(messageVO);

        UpdateText();

        if (messageVO.HasReward)
        {
            rewardGroup.gameObject.SetActive(true);
            Layout();
            // rewards must be assigned before ReloadData, because GetTotal and GetItem read it
            // during the reload.
            rewards = messageVO.rewards;
            rewardListView.ReloadData();
            float dragPanelRegionWidth = rewardListView.dragPanel.panel.baseClipRegion.z;
            // Number of whole cells that fit in the clip width; e.g. a width of 500 with 120-wide
            // cells gives 4.
            int maxShowCount = (int)(dragPanelRegionWidth / rewardListView.cellWidth);
            if (rewards.Count <= maxShowCount)
            {
                rewardListView.dragPanel.enabled = false;
                //all rewards fit, need move them to middle
                float startPosX = (dragPanelRegionWidth - rewardListView.cellWidth * rewards.Count) / 2;
                int count = 0;
                foreach (IListItem item in rewardListView.VisibleItems)
                {
                    Vector3 _pos = (item as RewardListItem).transform.localPosition;
                    _pos.x = startPosX + rewardListView.cellWidth * count;
                    (item as RewardListItem).transform.localPosition = _pos;
                    count++;
                }
            }
            else
            {
                rewardListView.dragPanel.enabled = true;
            }
        }
        else
        {
            rewardGroup.gameObject.SetActive(false);
            // Without rewards, the background is the content height plus 20, never below
            // minHeight; e.g. content 400 gives 420 and an itemHeight of 440.
            bg.height = Mathf.Max(lblContent.height + 20, minHeight);
            itemHeight = 20 + bg.height;
        }

        // The height is reported 0.2 s later. updateheight only reports, and cancels further
        // pending calls, when a listener is attached.
        Invoke("updateheight", .2f);

        // A reused row may still be counting down for earlier content, so that countdown is
        // stopped first.
        if (IsInvoking("UpdateRewardTime"))
        {
            CancelInvoke("UpdateRewardTime");
        }
        //没有完成状态需重新计算奖励领取时间
            if (content.HasReward && !content.HasCollect && content.HasExpiredTime)
            {
                UpdateRewardTime();
                // Ticks every second starting now; UpdateRewardTime cancels itself once the time
                // runs out.
                InvokeRepeating("UpdateRewardTime", 0, 1);
                btnCollect.transform.localPosition = new Vector3(523, -210 + 22, 0);
            }
            else
            {
                lblRewardTime.text = string.Empty;
                btnCollect.transform.localPosition = new Vector3(523, -210 + 22, 0);
                if (rewardGroup.gameObject.activeSelf)
                {
                    // With rewards but no countdown, this replaces the height from Layout: content
                    // plus 248, never below minHeight; e.g. content 200 gives 448, and itemHeight
                    // equals it with no extra margin.
                    bg.height = Mathf.Max(lblContent.height + 210 + 24 + 14, minHeight);
                    itemHeight = bg.height;
                }
            }
    }
    /// <summary>
    /// 更新领取状态时间
    /// </summary>
    void UpdateRewardTime()
    {
        // While time remains, the formatted remaining time is shown. Once LeftTime goes negative,
        // ticking stops, the expired text is shown, and the button is refreshed, which disables
        // it.
        if (content.LeftTime >= 0)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic["time"] = Formatter.FormatTime(content.LeftTime);
            lblRewardTime.text = SELSAVIO.I18N.I18n.T("common.msgrewardtime", dic);
        }
        else
        {
            CancelInvoke("UpdateRewardTime");
            lblRewardTime.text = SELSAVIO.I18N.I18n.T("common.msgrewardexpired");
            UpdateCollectButtonStatus();
        }
    }

    /// <summary>
    /// Without a reward the button is hidden. When the reward is claimed or expired, the button is
    /// disabled and reads "claimed" or "claim" to match. Otherwise it is enabled, and its text is
    /// left as it was.
    /// </summary>
    void UpdateCollectButtonStatus()
    {
        if (content.HasReward)
        {
            btnCollect.gameObject.SetActive(true);
            if (content.HasCollect || content.LeftTime < 0)
            {
                Utils.disabledButton(btnCollect);
                if (content.HasCollect)
                {
                    lblCollect.text = SELSAVIO.I18N.I18n.T("common.claimed");
                }
                else
                {
                    lblCollect.text = SELSAVIO.I18N.I18n.T("common.claim");
                }
            }
            else
            {
                Utils.enabledButton(btnCollect);
            }
        }
        else
        {
            btnCollect.gameObject.SetActive(false);
        }
    }

    public void OnClick()
    {
        // Looks up a link in the content text under the last touch point; only a non-empty URL is
        // raised through OnClickHandler.
        string url = lblContent.GetUrlAtPosition(UICamera.lastHit.point);
        if (!string.IsNullOrEmpty(url))
        {
            OnClickHandler(url);
        }
    }

    //点击领取物品
    public void OnCollect()
    {
        if (OnCollectHandler != null)
        {
            //防止按多次
            Utils.disabledButton(btnCollect);
            OnCollectHandler(content);
            //临时方法
            foreach (RewardListItem item in rewardListView.VisibleItems.Cast<RewardListItem>().ToList())
            {
                // Each visible reward icon is handed to Utils.collectionItems with -1 right after
                // the claim is raised.
                Utils.collectionItems(item.ico_item, -1);
            }
        }
    }

    void updateheight()
    {
        if (OnHeightChange != null)
        {
            // The float height is truncated to int when it is reported.
            OnHeightChange((int)itemHeight);
            CancelInvoke("updateheight");
        }
    }

    void addLinkToTitle()
    {
    }

    void SetHead(NewsContent content)
    {
       
     
        if (content.HasTitleLink)
        {
            addLinkToTitle();
        }
        else
        {
            lblTitle.text = content.title;
        }

        // Button state depends on reward timing, so it is recomputed only when reward_time differs
        // from the cached value.
        if(preRewardTime != content.reward_time)
        {
            UpdateCollectButtonStatus();
            preRewardTime = content.reward_time;
        }
        lblTime.text = content.formatTime();
    }

    /// <summary>
    /// 内容过多时奖励提升高度适配
    /// </summary>
    void Layout()
    {
        // Places the reward group 10 units below the bottom of the content label. The background
        // becomes content plus 270, never below minHeight, and itemHeight adds 12; e.g. H 150
        // gives 420 and 432.
        int H = lblContent.height;

        Vector3 rewardGroupPos = rewardGroup.transform.localPosition;
        rewardGroupPos.y = lblContent.transform.localPosition.y - H - 10;
        rewardGroup.transform.localPosition = rewardGroupPos;
        bg.height = Mathf.Max(H + 246 + 24, minHeight);
        itemHeight = 12 + bg.height;
    }

    IListItem GetItem(GKListView listView, int index)
    {
        RewardListItem item = listView.DequeueReusableItem(RewardListItem.TypeName) as RewardListItem;
        if (item == null)
        {
            item = listView.CreateNewItem(rewardTemplate) as RewardListItem;
         
        }
        // Items are shrunk to 0.916 before SetData, which runs after the item is already in the
        // list view.
        item.transform.localScale = new Vector3(.916f, .916f, .916f);
        //push item to listview and then set data, because need to get panel size in rewardlistView
        item.SetData(rewards[index]);
        return item;
    }

    int GetTotal(GKListView listView)
    {
        return rewards.Count;
    }


    /// <summary>
    /// Clamps the tooltip's x so that its half-width stays inside 0 to the collider width; e.g.
    /// half-width 100 at x 50 moves it to 100.
    /// </summary>
    void SetSpecialShowTooltipPos()
    {
        UIItemTip itemTip = this.rewardGroup.GetComponentInChildren<UIItemTip>();
        if (itemTip != null)
        {
            int halfW = itemTip.background.width / 2;
            float boxCollideSize = this.GetComponent<BoxCollider>().size.x;
            Vector3 itemTipPos = itemTip.transform.localPosition;
            if (itemTipPos.x - halfW < 0)
            {
                itemTipPos.x = halfW;
            }
            else if (itemTipPos.x + halfW > boxCollideSize)
            {
                itemTipPos.x = boxCollideSize - halfW;
            }
            itemTip.transform.localPosition = itemTipPos;
        }

    }

    /// <summary>
    /// 更新显示文本内容
    /// </summary>
    private void UpdateText()
    {
        // The translated text is shown only when the translator has its show flag set; otherwise
        // the source text is used.
        String message = _itranslator != null && _itranslator.isShowTranslation ? _itranslator.translation_msg : _itranslator.source_msg;
        if (AppVersion.IS_ARABIC_VERSION)
        {
            lblContent.rtlConvert = false;
            // The Arabic build turns off the label's own RTL conversion and converts the lines
            // itself. Both branches prepend the same NGUI colour tag and rerun Layout, because the
            // text height changes.
            lblContent.text = "[242217]" +
                        GKRTL.MultilineConvert(lblContent, message, lblContent.width, null, 3);
        }
        else
        {
            lblContent.text = "[242217]" + message;
        }
        Layout();
    }

    public void OnClickTranslation()
    {
        // Clicks are ignored while a translation request is in flight.
        if (_itranslator.isTranslating)
        {
            return;
        }

        // A translation already present is simply toggled. Otherwise the row is marked as
        // translating, the icon animates, and the message text and id are sent up the hierarchy as
        // "OnNewsTranslation".
        if (_itranslator.hasTranslation)
        {
            _itranslator.isShowTranslation = (!_itranslator.isShowTranslation);

            UpdateText();

            _translationIcon.UpdateTranslationState();
        }
        else
        {
            _itranslator.isTranslating = true;
            _translationIcon.PlayAnimation();

            //事件传出去，否则无法调用
            SendMessageUpwards("OnNewsTranslation", new String[] { this.content.Message , this.content.id.ToString() });
            
        }
    }
}
