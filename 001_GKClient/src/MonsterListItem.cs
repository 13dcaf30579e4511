/*
 * Fills one report row for an attack on a monster: title with a map link, time, loot, the current
 * player's avatar and city link, XP and hit figures, the monster's animated avatar and its HP bar.
 * Awake sets the fixed localized captions, and SetData fills everything else from a
 * MonsterContent. SetData stores that content, and SetLoot and GetItems then read it. SetLoot
 * rebuilds the loot grid on every call. Both coordinate links share one handler that moves the
 * map. The monster avatar loads asynchronously, and a busy indicator stays visible until its
 * callback runs.
 */
using UnityEngine;
using SELSAVIO;
using System.Collections.Generic;
using GKClient;

public class MonsterListItem : ViewListItem
{
    public static string TypeName = "MonsterListItem";
    public override string Type { get { return TypeName; } }

    public UILabel lblResType;
    public LinkButton linkCoord;
    public UILabel lblTime;
    public UILabel lblTrophies;
    public UISprite lblTrophiesBg;
    public UILabel lblNoLoot;
    public   RewardListItem itemTemplate;
    public UIGrid grid;
 
    public GameObject _indicator;
    public Transform monsterAvatar;
    public UILabel lblAttackTitle;

    public UITexture ico_hero;
    public UILabel lblHeroName;
    public LinkButton heroCoord;

    public UILabel lblXp;
    public UILabel lblXpNumber;
    public UILabel lblHitsTitle;
    public UILabel lblNormalHit;
    public UILabel lblCriticalHit;
    public UILabel lblStreak;
    public UILabel lblAttack;
    public UILabel lblAttackBuff;
    public UILabel lblDefenderTitle;

    public UITexture ico_monster;
    public UILabel lblProgress;
    public UILabel lblPrecent;
    public UIProgressBar progress;


    private MonsterContent content;
    private List<RewardVO> rewardList;
    public  void Awake()
    {
        
        lblTrophies.text = SELSAVIO.I18N.I18n.T("common.trophies");
        lblAttackTitle.text = SELSAVIO.I18N.I18n.T("dialgos.report.attacker.title");
        lblXp.text = SELSAVIO.I18N.I18n.T("common.xp") + ": ";
        lblHitsTitle.text = SELSAVIO.I18N.I18n.T("common.hitslanded");
        lblStreak.text = SELSAVIO.I18N.I18n.T("common.streak");
        lblDefenderTitle.text = SELSAVIO.I18N.I18n.T("dialogs.report.defender.title");

        // The trophies background tracks the width of the localized label plus 73 units of
        // padding, so it has to be sized after the text is set.
        lblTrophiesBg.width = lblTrophies.width + 73;

    }

    public  void SetData(MonsterContent content)
    {
        this.content = content;
        lblResType.text = content.title;
        linkCoord.SetLinkText(content.x, content.y, -1);
        // Unsubscribing before subscribing means a row that is reused and filled again keeps
        // exactly one handler on the link.
        linkCoord.OnLinkHandler -= OnLinkHandler;
        linkCoord.OnLinkHandler += OnLinkHandler;
        //把linkCoord定位放到monsterName后面
        Vector3 pos = linkCoord.transform.localPosition;
        // The link sits 10 units past the right edge of the title; e.g. a title at x 0 with width
        // 120 puts the link at x 130. The title text must be set first so that its width is
        // current.
        pos.x = lblResType.transform.localPosition.x + lblResType.width + 10;
        linkCoord.transform.localPosition = pos;

        lblTime.text = content.formatTime();
        SetLoot();

        //heroIco
        PlayerProxy.Instance.loadIconTexture(PlayerProxy.Instance.Avatar, (obj) =>
        {
            ico_hero.mainTexture = obj;
        });
        lblHeroName.text = content.PlayerName;
        // The hero link points at the player's own city coordinates, taken from CityProxy rather
        // than from the report.
        int x = CityProxy.Instance.City.xCoord;
        int y = CityProxy.Instance.City.yCoord;
        heroCoord.SetLinkText(x, y, -1);
        heroCoord.OnLinkHandler -= OnLinkHandler;
        heroCoord.OnLinkHandler += OnLinkHandler;


        lblXpNumber.text = "+" + ExtraMethods.FormatWithComma(content.xp);
        Utils.ConnectLabel(lblXp, lblXpNumber);
        lblNormalHit.text = content.normalHit;
        lblCriticalHit.text = content.criticalHit;
        lblAttack.text = content.attack;
        lblAttackBuff.text = content.attackBuff;

        // The indicator is keyed "monster_level" and anchored on _indicator; the avatar callback
        // below hides it whether or not a prefab arrived.
        NetIndicatorManager.Instance.ShowIndicator("monster_level", new NetIndicatorVO() { trigger = _indicator, POS = INDICATOR_POS.CUSTOM, Mask = false });

        MonsterProxy.Instance.loadAvatarAnimator(content.ico, this, null, (go) =>
         {
             NetIndicatorManager.Instance.HideIndicator("monster_level");
             
             if (go != null)
             {
                 // DestroyImmediate removes the child at once, so childCount drops on each pass; a
                 // deferred Destroy would leave the count unchanged and the loop would not end.
                 while (monsterAvatar.childCount > 0)
                 {
                     Object.DestroyImmediate(monsterAvatar.GetChild(0).gameObject);
                 }
                 go = Object.Instantiate(go) as GameObject;
                 go.transform.parent = monsterAvatar;
                 go.GetComponentInChildren<SpriteRenderer>().gameObject.layer = LayerMask.NameToLayer("UI");
                 go.transform.Reset();
                 go.transform.localRotation = Quaternion.Euler(0, 0, 0);
                 // The sprite is enlarged to 1.5 times after the transform reset, so the reset
                 // does not undo the scale.
                 go.GetComponentInChildren<SpriteRenderer>().transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                 NGUITools.SetLayer(go, LayerMask.NameToLayer("Monster"));
             }
             else
             {
                 while (monsterAvatar.childCount > 0)
                 {
                     Object.DestroyImmediate(monsterAvatar.GetChild(0).gameObject);
                 }
             }
         });

        // hppercent is a fraction; e.g. 0.256 times 100 is formatted with "F" (usually two
        // decimals) as "25.60%". The same fraction drives the bar directly.
        lblProgress.text = SELSAVIO.I18N.I18n.T("common.hp") + ": " + (content.hppercent * 100).ToString("F") + "%";
        // percent is shown as a loss; e.g. 0.05 becomes "-5.00%".
        lblPrecent.text = "-" + (content.percent * 100).ToString("F") + "%";
        progress.value = content.hppercent;
    }

    /// <summary>
    /// kingdomID is ignored; only x and y reach SafeGoToMap.
    /// </summary>
    void OnLinkHandler(int x,int y, int kingdomID)
    {
        MapProxy.Instance.SafeGoToMap(x, y);
    }

    void SetLoot()
    {
        if (content.hasLoot)
        {
            lblNoLoot.gameObject.SetActive(false);
            grid.gameObject.SetActive(true);
            // Each call removes the previous reward items and instantiates fresh ones into the grid.
            rewardList = content.rewardList;
            // The loop walks backwards so that destroying a child does not shift the indexes still
            // to be visited.
            for (int i = grid.transform.childCount - 1; i >= 0; i--)
            {
                Transform child = grid.transform.GetChild(i);
                // The template is itself a child of the grid and must survive, because every
                // reward item is cloned from it.
                if (child != itemTemplate.transform)
                {
                    Object.DestroyImmediate(child.gameObject);
                }
            }

            foreach (RewardVO reVo in rewardList)
            {

                RewardListItem rItem = GameObject.Instantiate(itemTemplate) as RewardListItem;
                rItem.SetData(reVo);
                grid.AddChild(rItem.transform);
                // The scale is reset after the clone is added to the grid, so each item shows at
                // its normal size.
                rItem.transform.localScale = Vector3.one;
            }

           
        }
        else
        {
            // With no loot, the grid is hidden and a localized "no items" text is shown instead.
            // Any earlier reward children stay in the hidden grid.
            lblNoLoot.gameObject.SetActive(true);
            grid.gameObject.SetActive(false);
            lblNoLoot.text = SELSAVIO.I18N.I18n.T("common.noitems");
        }

        layout();
    }

  

    /// <summary>
    /// List-view row provider: it reuses a queued RewardListItem or creates one from the template,
    /// then fills it from rewardList. rewardList is only set by SetLoot when the content has loot.
    /// </summary>
    IListItem GetItems(GKListView listView, int index)
    {
        RewardListItem item = listView.DequeueReusableItem(RewardListItem.TypeName) as RewardListItem;
        if (item == null)
        {
            item = listView.CreateNewItem(itemTemplate) as RewardListItem;

        }
        item.SetData(rewardList[index]);
       
        return item;
    }

    private void OnHelp()
    {
        Debug.Log("help");
    }

    void layout()
    {
    }


}
