/*
 * Level-up popup that slides in on a TweenPosition and lays out up to four reward items. It closes
 * with a collect effect, saves the new level and removes itself from the frame's quick windows.
 * show plays the tween forward and rebuilds the items; OnTweenFinish does the opening or closing
 * work depending on the tween's direction. The nested FloatingWindow added in Awake lets the frame
 * treat this view as a window whose close routes back to clickClose.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SELSAVIO.MVC;
using SELSAVIO;

public class PlayerLevelupView : GKContent
{
    public const int PANEL_MAX = 4;
    public MeshRenderer flagRenderer;
	public UITexture icoTexture;
	public UILabel levelLabel;
	public UILabel levelStringLabel;
	public UILabel powerLabel;
	public UILabel skillPointLabel;
    public UILabel monsterSkillPointLabel;
	public UILabel powerValueLabel;
	public UILabel skillPointValueLabel;
    public UILabel monsterSkillPointValueLabel;
	public UILabel rewardTitleLabel;
	public PlayerLevelupItem itemPrefab;
    public UIPanel itemPanel;
    public UIPanel flagPanel;
    public UIPanel otherPanel;
    public DepthAdjust flagDepth;
    private UIPanel mainPanel;
	public LevelUpCollectEffect collectEffect;
    public GameObject mask;
    public UILabel lblClaim;

    /// <summary>
    /// The level being celebrated; OnTweenFinish and the mediator's OnRemove both save it as the
    /// player's level.
    /// </summary>
    public int to { get; set; }

    /// <summary>
    /// Each row is one item's local x and y, and setItemPosition picks the table by item count.
    /// Every layout centers on x 228: one item sits at 228, two at 128 and 328, three at 78, 228
    /// and 378, and four are 100 apart from 78 to 378.
    /// </summary>
    private readonly int[][] ONE_ITEMS_POS = new int[][] 
    {
        new int[] { 228, -442 }
    };

    private readonly int[][] TWO_ITEMS_POS = new int[][] 
    {
        new int[] { 128, -442 },
        new int[] { 328, -442 }
    };

    private readonly int[][] THREE_ITEMS_POS = new int[][] 
    {
        new int[] { 78, -442 },
        new int[] { 228, -442 },
        new int[] { 378, -442 }
    };

    private readonly int[][] FOUR_ITEMS_POS = new int[][] 
    {
        new int[] { 78, -442 },
        new int[] { 178, -442 },
        new int[] { 278, -442 },
        new int[] { 378, -442 }
    };

    private TweenPosition tweenPos;
	private List<PlayerLevelupItem> items;
	private bool isInitUI;
    private FloatingWindow gkwindow;

    public void Awake()
	{
        // The tween starts from the current local position, so playing it in reverse returns the
        // view there.
        tweenPos = GetComponent<TweenPosition>();
        tweenPos.from = transform.localPosition;
		// The prefab is only a template; setDatas clones it and activates the clones.
		itemPrefab.gameObject.SetActive(false);
		items = new List<PlayerLevelupItem>();
        mask.SetActive (false);

        mainPanel = GetComponent<UIPanel>();
        // The window wrapper is created at runtime with a fixed id, which OnTweenFinish uses to
        // add and remove the quick window.
        gkwindow = gameObject.AddComponent < FloatingWindow>();
        gkwindow.content = this;
        gkwindow.id = "player_levelup_window";
        gkwindow.panel = gkwindow.GetComponent<UIPanel>();
    }

    public void LateUpdate()
    {
        // Keeps the flag's render queue one below the item panel's starting queue, checked every
        // frame; for example, an item panel starting at 3000 puts the flag at 2999.
        int newFlagRenderer = itemPanel.startingRenderQueue - 1;
        if(flagDepth.renderQueue != newFlagRenderer)
        {
            flagDepth.renderQueue = newFlagRenderer;
        }

    }

	public void initData(int to)
	{
        this.to = to;
		setDatas(to);
        
    }

    /// <summary>
    /// Minimal window wrapper: closing it triggers the view's clickClose, and it reports a single
    /// content.
    /// </summary>
    private class FloatingWindow : GKWindow
    {
        public override void OnClose()
        {
            GetComponent<PlayerLevelupView>().clickClose();
            
        }

        public override int ContentCount
        {
            get
            {
                return 1;
            }
        }
    }

    public void setDatas(int to)
    {
        // Label texts and claim-button sizing are set once per view instance, guarded by isInitUI;
        // the level and reward values refresh on every call.
        levelLabel.text = ExtraMethods.FormatWithComma(to);
        if(!isInitUI)
        {
            isInitUI = true;
            levelStringLabel.text = SELSAVIO.I18N.I18n.T("common.levelup") + "!!!";
            powerLabel.text = SELSAVIO.I18N.I18n.T("common.power");
            skillPointLabel.text = SELSAVIO.I18N.I18n.T("skill.points");
            monsterSkillPointLabel.text = SELSAVIO.I18N.I18n.T("monster.skill.points");
            rewardTitleLabel.text = SELSAVIO.I18N.I18n.T("common.reward");
            lblClaim.text = SELSAVIO.I18N.I18n.T("common.claim");
        
            UISprite sprite = lblClaim.transform.parent.GetComponent<UISprite>();
            // The claim sprite is the label width plus 26, with 110 as the minimum; a 70-wide
            // label gives 96, which is raised to 110.
            sprite.width = lblClaim.width + 26;
            if(sprite.width < 110)
            {
                sprite.width = 110;
            }
            // 适应按钮大小改变尺寸
            BoxCollider claimCollider = lblClaim.transform.parent.GetComponent<BoxCollider>();
            claimCollider.size = new Vector3(sprite.width, claimCollider.size.y, claimCollider.size.z);
        }

        // Power is shown as a gain between levels; for example, 1500 at the new level and 1200 at
        // the level before shows "+300". Skill point values are the values returned for the new
        // level itself.
        long powerNew = PlayerProxy.Instance.GetPowerByLevel(to);
        long powerOld = PlayerProxy.Instance.GetPowerByLevel(to - 1);
        long powerDifferent = powerNew - powerOld;

        powerValueLabel.text = "+" + ExtraMethods.FormatWithComma(powerDifferent);
        skillPointValueLabel.text = "+" + ExtraMethods.FormatWithComma(PlayerProxy.Instance.GetSkillPointByLevel(to));
        monsterSkillPointValueLabel.text = "+" + ExtraMethods.FormatWithComma(PlayerProxy.Instance.GetMonsterSkillPointByLevel(to));

        List<GKClient.ItemVO> arr = PlayerProxy.Instance.GetRewardItemsByLevel(to);

        int length = arr.Count;
        int i = 0;

        foreach (GKClient.ItemVO v in arr)
        {
            // Clones go under the prefab's parent and are tracked in items, so clearData can
            // destroy them and clickClose can collect them.
            PlayerLevelupItem item = Instantiate(itemPrefab);
            item.transform.parent = itemPrefab.transform.parent;
            item.gameObject.SetActive(true);

            
            item.initUI();
            item.initData(v);
            setItemPosition(item, i, length);
            items.Add(item);
            i++;
        }

        icoTexture.mainTexture = PlayerProxy.Instance.loadIcoTexture(PlayerProxy.Instance.Avatar);
    }

    /// <summary>
    /// The reverse finish tears down: it removes the blur, destroys items, stops the flag, hides
    /// the view, saves the level, tells parent objects through SendMessageUpwards, then removes the
    /// quick window. The forward finish starts the flag, shows the mask and registers the quick
    /// window.
    /// </summary>
    public void OnTweenFinish()
    {
        if (tweenPos.direction == AnimationOrTween.Direction.Reverse)
        {
            GKScreen.Instance.hideQuickWindowdBlur(tweenPos);
            clearData();

            FlagFloat flag = flagRenderer.gameObject.GetComponent<FlagFloat>();
            flag.isStop = true;

            gameObject.SetActive(false);

            PlayerProxy.Instance.savePlayerLevel(to);

            SendMessageUpwards("levelupViewFinishCheck");

            MainGame.Instance.frame.RemoveQuickWindow(gkwindow.id);
        }
        else
        {
            FlagFloat flag = flagRenderer.gameObject.GetComponent<FlagFloat>();
            flag.isStop = false;

            mask.SetActive(true);
            SendMessageUpwards("hideResQuickGetMask");

            MainGame.Instance.frame.AddQuickWindow(gkwindow);
            MainGame.Instance.frame.ShowMask();
        }
    }

	//close
	public void clickClose()
	{
        foreach (PlayerLevelupItem item in items)
		{
            collectEffect.collectionItems(item);
		}
        hide();
		
		if(PlayerProxy.Instance.Level == 2)
		{
			SkillTutorialTask.run = true;
			Facade.Instance.SendNotification( new DefaultNotication("SKILL_FTE_START"));
		}
	}

    /// <summary>
    /// Applies the flag panel's starting render queue to the flag material, only while the view is
    /// active.
    /// </summary>
    public void setFlagRenderQueue()
    {
        if(gameObject.activeSelf)
        {
            flagRenderer.material.renderQueue = flagPanel.startingRenderQueue;
        }
    }

    /// <summary>
    /// Lowers all four panels by one together, so their order relative to each other does not
    /// change.
    /// </summary>
    public void subPanelDepth()
    {
        mainPanel.depth--;
        flagPanel.depth--;
        itemPanel.depth--;
        otherPanel.depth--;
       
    }

    /// <summary>
    /// The item list is cleared before initData, so showing again does not leave clones from the
    /// previous level.
    /// </summary>
    public void show(int to)
    {
        GKScreen.Instance.showQuickWindowdBlur(tweenPos);
        gameObject.SetActive(true);
            if (tweenPos != null)
        {
            tweenPos.PlayForward();
        }
        clearData();
        initData(to);
    }

    public void hide()
    {
			tweenPos.PlayReverse();
        		mask.SetActive (false);
			SendMessageUpwards ("showResQuickGetMask");

    }

    public bool isShow()
    {
        return gameObject.activeSelf;
    }

    /// <summary>
    /// Only clones are in items, so the prefab template survives.
    /// </summary>
    public void clearData()
    {
        if (items != null)
        {
            foreach (PlayerLevelupItem item in items)
            {
                GameObject.Destroy(item.gameObject);
            }
            items.Clear();
        }
    }

    /// <summary>
    /// Counts other than 1 to 4 match no branch, and the item keeps its current position.
    /// </summary>
    private void setItemPosition(PlayerLevelupItem item, int i, int length)
    {
        if(length == 1)
        {
            Vector3 v = item.transform.localPosition;
            v.x = ONE_ITEMS_POS[i][0];
            v.y = ONE_ITEMS_POS[i][1];
            item.transform.localPosition = v;
        }
        else if(length == 2)
        {
            Vector3 v = item.transform.localPosition;
            v.x = TWO_ITEMS_POS[i][0];
            v.y = TWO_ITEMS_POS[i][1];
            item.transform.localPosition = v;
        }
        else if (length == 3)
        {
            Vector3 v = item.transform.localPosition;
            v.x = THREE_ITEMS_POS[i][0];
            v.y = THREE_ITEMS_POS[i][1];
            item.transform.localPosition = v;
        }
        else if (length == 4)
        {
            Vector3 v = item.transform.localPosition;
            v.x = FOUR_ITEMS_POS[i][0];
            v.y = FOUR_ITEMS_POS[i][1];
            item.transform.localPosition = v;
        }
    }
}
