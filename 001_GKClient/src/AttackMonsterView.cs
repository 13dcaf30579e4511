/*
 * Shows the attack dialog for a monster or fog tower on a map cell. The mediator calls initUI once
 * for the fixed labels and then initData with the cell and monster. initData fills the hero and
 * monster panels, builds the reward list (item drops capped at five), sets the march time and
 * stamina cost, and starts a one-second repeating timer. Each tick refreshes stamina, the
 * attack-streak line and the max-attack cost, and sets the cantAttackonce/cantMaxattack flags that
 * the two attack handlers read. setAttackMonsterInfo chooses between the error panel and the march
 * panel, and clearInvoks stops the timer.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKClient;
using UnityEngine;

[ContentIDAttribute("attackmonsterview_content")]
[RegisterAttribute(typeof(AttackMonsterViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class AttackMonsterView : BaseListView
{
    public UITexture heroAvatarTex;
    public Transform monsterAvatar;
    public UITexture tower;
    public UILabel heroNameLabel;
    public UILabel monsterNameLabel;
    public UILabel heroLevelLabel;
    public UILabel monsterLevelLabel;
    public UIProgressBar stamina_progress;
    public UILabel stamina_label;
    public UIProgressBar monster_hp_progress;
    public UILabel monster_hp_label;
    public UILabel dropLabel;
    public GameObject sttackStreakLabelObj;
    public UILabel sttackStreakLabel0;
    public UILabel sttackStreakLabel1;
    public UILabel sttackStreakLabel2;
    public UILabel sttackStreakLabel3;
    public UILabel heroMarchtimeLabel;
    public UILabel heroMarchTimeboostLabel;
    public UILabel heroMarchTimeboostValueLabel;
    public UILabel attackonceLabel;
    public UILabel maxattackLabel;
    public UISprite onceContainer;
    public UILabel attackonceValue;
    public UISprite icoOnce;
    public UISprite maxContainer;
    public UILabel maxattackValue;
    public UISprite icoMax;
    public UISprite listviewBGSprite;
    public UIButton addstamina_btn;
    public UISprite vsSprite;
    public GameObject _indicator;
    public UIButton attackonceBtn;
    public UIButton maxattackBtn;
    public GameObject error_info;


    public UILabel errorInfoLabel;
    public UIButton researchButton;
    public UILabel lblReaearch;
    public GameObject indictor;

    /// <summary>
    /// The list's full-width clip region and position, captured on the first initData call while
    /// clipRegion is still zero, so a later call can restore the wide layout after an earlier call
    /// narrowed it.
    /// </summary>
    private Vector4 clipRegion = Vector4.zero;
    private Vector3 clipPosition = Vector3.zero;


    private MapCellVO cell = null;
    private MonsterVO monster = null;

    /// <summary>
    /// Both flags are rewritten on every timer tick by setButtonStamina and read by the click
    /// handlers to decide between sending a march and pulsing the add-stamina button.
    /// </summary>
    private bool cantAttackonce = false;
    private bool cantMaxattack = false;
    /// <summary>
    /// Set in initData and used as the divisor in setButtonStamina.
    /// </summary>
    private int staminaCost;
    /// <summary>
    /// Last stamina countdown seen by setStamina, so "stamina_full" is sent only on the tick where
    /// the countdown drops to zero.
    /// </summary>
    private int preStaminaTime;

    public int avatar { get; set; }
    /// <summary>
    /// Tween cached on first use by playAddAnimation. The flag below blocks restarts until
    /// OnAddAnimationFinished clears it.
    /// </summary>
    private TweenScale addAnimationTS;
    private bool isAnimationPlaying = false;

    public void Awake()
    {
        base.Awake();
        // The list view reads its rows from datas, so it must exist before initData adds drop
        // entries.
        datas = new List<GKClientVO>();

        if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
        {
            vsSprite.spriteName = "vs_arabic";
        }
    }

    public override void initUI()
    {
        base.initUI();

        // The isInitUI guard makes the localized label texts get set only on the first call, even
        // though the mediator calls this on every open.
        if (!isInitUI)
        {
            isInitUI = true;

            dropLabel.text = I18n.T("chance.drop");
            lblReaearch.text = I18n.T("common.research");
            attackonceLabel.text = I18n.T("attack.once");
            maxattackLabel.text = I18n.T("max.attack");
        }
    }


    public void initData(MapCellVO cell, MonsterVO monster)
    {
        this.cell = cell;
        this.monster = monster;

        //设置Hero的
        avatar = PlayerProxy.Instance.Avatar;
        // Hero side uses the player's own avatar, name and level; the monster side below depends
        // on whether the cell is a fog tower.
        PlayerProxy.Instance.loadHeroAvatar(PlayerProxy.Instance.Avatar, this, indictor, heroAvatarTex, null, "hero_monster", true);
        heroNameLabel.text = PlayerProxy.Instance.Name;
        setHeroLevle(PlayerProxy.Instance.Level);

        //设置怪物的
        if (cell.IsFogTower)
        {
            tower.gameObject.SetActive(true);
            tower.mainTexture = MonsterProxy.Instance.loadFogTowerTexture();
        }
        else
        {
            NetIndicatorManager.Instance.ShowIndicator("monster_level",
                new NetIndicatorVO
                {
                    trigger = _indicator,
                    POS = INDICATOR_POS.CUSTOM,
                    Mask = false,
                });

            MonsterProxy.Instance.loadAvatarAnimator(
                monster.avatar,
                this,
                null,
                delegate (GameObject go)
                {
                    NetIndicatorManager.Instance.HideIndicator("monster_level");
                    if (go != null)
                    {
                        // The loaded prefab is cloned under monsterAvatar. Its sprite is moved to
                        // the UI layer so the UI camera draws it, then its transform is reset and
                        // turned -90 degrees on X.
                        go = GameObject.Instantiate(go);
                        go.transform.parent = monsterAvatar;
                        go.GetComponentInChildren<SpriteRenderer>().gameObject.layer = LayerMask.NameToLayer("UI");
                        go.transform.Reset();
                        go.transform.localRotation = Quaternion.Euler(-90, 0, 0);
                    }
                    else
                    {
                        // When nothing loaded, every child of monsterAvatar is destroyed, so no
                        // earlier avatar stays on screen.
                        while (monsterAvatar.childCount > 0)
                        {
                            GameObject.DestroyImmediate(monsterAvatar.GetChild(0).gameObject);
                        }
                    }
                }
            );

            tower.gameObject.SetActive(false);
        }


        monsterNameLabel.text = monster.name;
        monsterLevelLabel.text = string.Format(I18n.T("common.level.value"), monster.level.ToString());
        setMonsterHP(cell.extraInfo.hp, monster.maxHP);

        //设置怪物掉落的东西(迷雾塔战斗会掉落产出，其他怪物战斗掉落道具)
        if (!this.monster.isFogTower)
        {
            // itemDrop is a JSON array of item ids. Ids that getGdsItemVO cannot resolve are
            // skipped and do not use up a slot.
            int[] drop = JsonUtil.ToObject<int[]>(monster.itemDrop);
            for (int j = 0; j < drop.Length; j++)
            {
                ItemVO item = ItemProxy.Instance.getGdsItemVO(drop[j]);
                if (item != null)
                {
                    // The first four resolved items get their own icons. The fifth gets the
                    // generic "Textures/Item/any" icon and ends the loop. Example: seven valid ids
                    // give four real icons, one generic icon, and ids six and seven are never
                    // read.
                    bool valid = this.datas.Count < 4;
                    this.datas.Add(new AttackMonsterItemVo
                    {
                        item = item,
                        ico = valid ? item.getIcoPath() : "Textures/Item/any",
                        type = RewardTypeConstants.ITEM,
                        count = 0
                    });
                    if (this.datas.Count >= 5)
                    {
                        break;
                    }
                }
            }
        }
        else
        {
            // Each cost pair is read as [id, amount]: the id is parsed through getRewardParseData
            // for the icon path, and the amount becomes the shown count. This branch has no
            // five-entry cap.
            foreach (long[] cost in monster.cost)
            {
                object[] reward = Utils.getRewardParseData(2, Convert.ToInt32(cost[0]));
                this.datas.Add(new AttackMonsterItemVo
                {
                    item = null,
                    ico = (string)reward[0],
                    type = RewardTypeConstants.RESOURCE,
                    count = Convert.ToInt32(cost[1])
                });
            }
        }
        if (clipRegion == Vector4.zero)
        {
            clipRegion = this.listView.dragPanel.panel.baseClipRegion;
            clipPosition = this.listView.transform.localPosition;
        }

        // Fewer than five entries shrink and recenter the list. Example: cellWidth 100, three
        // entries, current clip width 500 gives cw 300; the list moves right by (500-300)/2 = 100,
        // and the clip and collider become 300 wide, centred at x = 150.
        int itemCount = this.datas.Count;
        if (itemCount < 5)
        {
            Vector4 baseClipRegion = this.listView.dragPanel.panel.baseClipRegion;
            float cw = itemCount * this.listView.cellWidth;
            // If the entries fill the original width anyway, the captured full layout is restored
            // instead of centring.
            if (cw >= clipRegion.z)
            {
                this.listView.transform.localPosition = clipPosition;
                this.listView.dragPanel.panel.baseClipRegion = clipRegion;
                BoxCollider boxCollider = this.listView.GetComponent<BoxCollider>();
                boxCollider.center = new Vector3(clipRegion.z * 0.5f, clipRegion.y, 0f);
                boxCollider.size = new Vector3(clipRegion.z, clipRegion.w, 1f);
            }
            else
            {
                float cx = cw * 0.5f;
                Vector3 temp = listView.transform.localPosition;
                temp.x = temp.x + (baseClipRegion.z - cw) * 0.5f;
                listView.transform.localPosition = temp;
                this.listView.dragPanel.panel.baseClipRegion = new Vector4(cx, baseClipRegion.y, cw, baseClipRegion.w);
                BoxCollider boxCollider = this.listView.GetComponent<BoxCollider>();
                boxCollider.center = new Vector3(cx, baseClipRegion.y, 0f);
                boxCollider.size = new Vector3(cw, baseClipRegion.w, 1f);
            }
            // The background is set to the content width in both of the fewer-than-five layouts.
            listviewBGSprite.width = Convert.ToInt32(cw);
        }
        else
        {
            // Five or more entries always use the original full-width clip, position and collider,
            // so the list can scroll.
            this.listView.transform.localPosition = clipPosition;
            this.listView.dragPanel.panel.baseClipRegion = clipRegion;
            BoxCollider boxCollider = this.listView.GetComponent<BoxCollider>();
            boxCollider.center = new Vector3(clipRegion.z * 0.5f, clipRegion.y, 0f);
            boxCollider.size = new Vector3(clipRegion.z, clipRegion.w, 1f);
        }

        //设置行军时间
        heroMarchtimeLabel.text = Formatter.FormatTime(MarchProxy.Instance.GetAttackMonsterTime(cell));

        // Buff as a percentage of the base hero march speed. Example: buff 0.5 over base 2 gives
        // 25, shown as "+25.00%", with the value label placed after the "boost" label by half of
        // each width plus a 2-unit gap. A non-positive rate blanks both labels.
        float boostRate = PlayerProxy.Instance.HeroMarchSpeedBuff * 100f / PlayerProxy.Instance.getGDSHeroMarchSpeed();
        if (boostRate > 0)
        {
            heroMarchTimeboostLabel.text = I18n.T("common.boost") + ": ";
            heroMarchTimeboostValueLabel.text = "+" + string.Format("{0:N2}", boostRate) + "%";
            heroMarchTimeboostValueLabel.transform.localPosition = new Vector3(
                heroMarchTimeboostLabel.transform.localPosition.x + heroMarchTimeboostLabel.width / 2 + heroMarchTimeboostValueLabel.width / 2 + 2,
                heroMarchTimeboostLabel.transform.localPosition.y, 0
            );
        }
        else
        {
            heroMarchTimeboostLabel.text = string.Empty;
            heroMarchTimeboostValueLabel.text = string.Empty;
        }

        //设置单次出盾与最大出击盾
        staminaCost = MonsterProxy.Instance.getStaminaCost(monster.staminaCost);
        attackonceValue.text = staminaCost.FormatWithComma();
        Utils.ConnectLabelAndIco(onceContainer.width, icoOnce, attackonceValue);

        setAttackMonsterInfo();

        this.listView.ReloadData();
        //开始定时更新的功能
        if (!IsInvoking("setTimeChanged"))
        {
            InvokeRepeating("setTimeChanged", 0, 1f);
        }
    }

    #region ListView

    public override ViewListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        // The base class supplies the row instance; it is filled from the matching datas entry.
        AttackMonsterItem viewListItem = (AttackMonsterItem)base.ItemForRowAtIndexPath(listView, index);
        viewListItem.initData((AttackMonsterItemVo)datas[index], false, false);
        return viewListItem;
    }

    #endregion

    //定时更新的方法
    private void setTimeChanged()
    {
        // Stamina is refreshed before setButtonStamina so the stamina bar and the affordability
        // flags come from the same tick.
        setStamina(PlayerProxy.Instance.CurrentStamina, PlayerProxy.Instance.TotalStamina, PlayerProxy.Instance.StaminaLeftTime);
        setHeroAttackStreak();
        setButtonStamina();
    }

    private void setStamina(int currentStamina, int totalStamina, int staminaTime)
    {
        stamina_progress.value = (float)currentStamina / (float)totalStamina;
        string text = string.Format(I18n.T("common.stamina") + " {0}/{1}", currentStamina.FormatWithComma(), totalStamina.FormatWithComma());
        // While the refill countdown runs, it is appended to the text. When it first reaches zero,
        // "stamina_full" is sent once. Example: 3 then 0 sends it; 0 then 0 on the next tick does
        // not.
        if (staminaTime > 0)
        {
            text = text + "  " + Formatter.FormatTime(staminaTime);
        }
        else if (preStaminaTime != staminaTime)
        {
            SendNotification("stamina_full");
        }
        preStaminaTime = staminaTime;
        stamina_label.text = text;

        // The add-stamina button shows only below max stamina; playAddAnimation does nothing while
        // it is hidden.
        addstamina_btn.gameObject.SetActive(currentStamina < totalStamina);
    }
    private void setHeroAttackStreak()
    {
        // The remaining streak time and bonus come from the cell's last attack time and streak
        // level.
        int leftTime = MonsterProxy.Instance.getHeroAttackStreakLeftTime(cell.extraInfo.attackTime);
        if (!sttackStreakLabelObj.activeSelf)
        {
            sttackStreakLabelObj.SetActive(true);
        }

        int attackValue = MonsterProxy.Instance.getHeroAttackStreakValue(cell.extraInfo.streakLevel);
        Dictionary<string, object> text = new Dictionary<string, object>();
        text.Add("level", cell.extraInfo.streakLevel);

        sttackStreakLabel0.text = I18n.T("attack.monster.streak_level", text) + " ";
        sttackStreakLabel1.text = attackValue + "%";
        sttackStreakLabel2.text = I18n.T("attack.monster.streak_ending") + " ";
        sttackStreakLabel3.text = Formatter.FormatTime(leftTime);

        // The four labels are laid out in a row from their current widths. Example without the
        // Arabic layout, widths 120, 40, 90: label1 at x 120, label2 at 120+40+24 = 184, label3 at
        // 184+90 = 274. The Arabic layout adds half-width offsets to these positions.
        float nextPos = sttackStreakLabel0.width;
        Vector3 temp = sttackStreakLabel1.transform.localPosition;
        temp.x = nextPos;
        if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
        {
            temp.x = nextPos + sttackStreakLabel1.width / 2;
        } 
        sttackStreakLabel1.transform.localPosition = temp;

        temp = sttackStreakLabel2.transform.localPosition;
        if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
        {
            nextPos = nextPos + sttackStreakLabel1.width + sttackStreakLabel2.width / 2 + 24;
        }
        else
        {
            nextPos = nextPos + sttackStreakLabel1.width + 24;
        }
        temp.x = nextPos;
        sttackStreakLabel2.transform.localPosition = temp;

        temp = sttackStreakLabel3.transform.localPosition;
        if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
        {
            nextPos = nextPos + sttackStreakLabel2.width / 2 + sttackStreakLabel3.width / 2;
        }
        else
        {
            nextPos = nextPos + sttackStreakLabel2.width;
        }
        temp.x = nextPos;
        sttackStreakLabel3.transform.localPosition = temp;
    }

    /// <summary>
    /// Ends in one of three states. A pending march (below) shows the "only one" message without
    /// the research button. Research too low for a non-tower monster shows a message naming the
    /// needed research, plus the research button. Otherwise the march panel is shown.
    /// </summary>
    public void setAttackMonsterInfo()
    {
        //统一都不能出击其他地方了
        Worker marchWork = getMarchWork();
        bool shouldHide = marchWork == null;

        if (!shouldHide)
        {
            // A march worker counts as blocking when its sub_type is 1 with target_objtype 3, or,
            // if none is found or it is finished, when its sub_type is 2 with last_march_type 1
            // and target_objtype 3; it blocks only while unfinished.
            var workers = CityProxy.Instance.GetWorkers(WorkerType.MARCH);
            marchWork = workers.Find(w => w.sub_type == 1 &&
                                          w.marchWorker.target_objtype == 3);
            if (marchWork == null || marchWork.IsFinish)
            {
                marchWork = workers.Find(w => w.sub_type == 2 &&
                                              w.marchWorker.last_march_type == 1 &&
                                              w.marchWorker.target_objtype == 3);

            }
            shouldHide = marchWork != null && !marchWork.IsFinish;
        }

        if (shouldHide)
        {
            errorInfoLabel.text = I18n.T("attack.monster.onlyone");
            showAttackMonsterTips();
            return;
        }
        else if (!ResearchProxy.Instance.checkMatchAttackMonster(monster.level) && !monster.isFogTower)
        {
            string colSumVar = Utils.getDoubleQuotationMarks(ResearchProxy.Instance.getResearchAbilitiesName(monster.level));
            errorInfoLabel.text = string.Format(I18n.T("attack.monster.level.notenough"), colSumVar);
            showAttackMonsterTips(true);
        }
        else
        {
            showAttackButton();
        }
    }

    private void setButtonStamina()
    {
        int currentStamina = PlayerProxy.Instance.CurrentStamina;
        // Max attack spends whole multiples of the cost, never fewer than two. Example: cost 10
        // with 57 stamina gives 5, shown as 50; with 12 stamina, 1 is raised to 2, shown as 20.
        int count = currentStamina / staminaCost;
        if (count < 2)
            count = 2;
        maxattackValue.text = (staminaCost * count).FormatWithComma();
        Utils.ConnectLabelAndIco(maxContainer.width, icoMax, maxattackValue);
        cantAttackonce = currentStamina < staminaCost;
        // staminaCost << 1 is twice the cost, matching the two-attack minimum above.
        cantMaxattack = currentStamina < (staminaCost << 1);
    }

    public void setMonsterHP(int currentHP, int totalHP)
    {
        // Example: 3,200 of 8,000 HP gives 0.4 and shows "40.0%".
        monster_hp_progress.value = (float)currentHP / (float)totalHP;
        monster_hp_label.text = string.Format("{0:N1}", monster_hp_progress.value * 100) + "%";
    }

    public void setHeroLevle(int level)
    {
        heroLevelLabel.text = string.Format(I18n.T("common.level.value"), level.ToString());
    }

    public void showAttackMonsterTips(bool isShowResearch = false)
    {
        error_info.SetActive(true);
        researchButton.gameObject.SetActive(isShowResearch);
        // The march-time row's parent is hidden together with the error panel showing, so only one
        // of the two is visible.
        heroMarchtimeLabel.transform.parent.gameObject.SetActive(false);
    }

    public void showAttackButton()
    {
        error_info.gameObject.SetActive(false);
        heroMarchtimeLabel.transform.parent.gameObject.SetActive(true);
    }

    public void onClickAddStamina()
    {
        Debug.Log("-----onClickAddStamina");
        QuickWindow.instance.Show("fast_use_item_window", ItemProxy.Instance.getAddStaminaItem());
    }

    public void onClickAttackOnce()
    {
        // A player outside an alliance who targets a non-tower monster gets this dialog closed and
        // the alliance screen opened instead of an attack.
        if (!AllianceProxy.Instance.isJoinAlliance() && !monster.isFogTower)
        {
            GKFrameManager.Instance.Hide(window.id);
            Utils.PressAllianceButton(false);
        }
        else if (cantAttackonce)
        {
            playAddAnimation();
        }
        else
        {
            Worker marchWork = getMarchWork();
            if (marchWork != null)
            {
                // The single attack passes 0 as the last argument; onClickMaxAttack sends the same
                // request with 1.
                NetProxy.Instance.OnCreateMarch(marchWork, MarchSubType.ATTACK, getMarchLineVO(), cell, new Dictionary<int, int>(), null, 0, 0);
                GKFrameManager.Instance.Hide("attackmonsterview_dialog");
            }
        }


    }

    public void onClickMaxAttack()
    {
        if (!AllianceProxy.Instance.isJoinAlliance() && !monster.isFogTower)
        {
            GKFrameManager.Instance.Hide(window.id);
            Utils.PressAllianceButton(false);
        }
        else if (cantMaxattack)
        {
            playAddAnimation();
        }
        else
        {
            Worker marchWork = getMarchWork();
            if (marchWork != null)
            {
                NetProxy.Instance.OnCreateMarch(marchWork, MarchSubType.ATTACK, getMarchLineVO(), cell, new Dictionary<int, int>(), null, 0, 1);
                GKFrameManager.Instance.Hide("attackmonsterview_dialog");
            }

        }

    }

    public void onClickResearch()
    {
        GKFrameManager.Instance.Hide("attackmonsterview_dialog");
        // Without a college building only an alert is shown; otherwise the city scene opens and
        // the camera moves to the college slot before the research dialog is shown.
        BuildingVO building = CityProxy.Instance.City.FindCollegeBuilding();
        if (building == null)
        {
            GKAlert.Show(I18n.T("attack.research.level"));
        }
        else
        {
            SceneProxy.Instance.ChangeScene(SceneState.CITY);
            SendNotification(new MoveSlotNotication(building.slot, 1, () =>
                {
                    GKFrameManager.Instance.Show("researchabilitiesview_dialog", "researchabilitiesview_content");
                }));
        }
    }


    private MarchLineVO getMarchLineVO()
    {
        MarchLineVO march_line = new MarchLineVO();
        MapCoord city_coord = new MapCoord(CityProxy.Instance.City.xCoord, CityProxy.Instance.City.yCoord);
        MapCoord cell_coord = new MapCoord(cell.localX, cell.localY);
        // The first three points of the path from the city to the cell are used as start, corner
        // and end of the march line.
        List<MapCoord> coords = MapVO.FindPath(city_coord, cell_coord);
        march_line.startX = coords[0].x;
        march_line.startY = coords[0].y;
        march_line.cornerX = coords[1].x;
        march_line.cornerY = coords[1].y;
        march_line.endX = coords[2].x;
        march_line.endY = coords[2].y;
        march_line.avatar = PlayerProxy.Instance.Avatar;
        return march_line;
    }

    public Worker getMarchWork()
    {
        Worker worker = new Worker();

        return worker;
    }

    public void clearInvoks()
    {
        CancelInvoke();
    }

    private void playAddAnimation()
    {
        // Does nothing when the add-stamina button is hidden, or when a pulse is already running,
        // so repeated taps don't restart it.
        if (!addstamina_btn.gameObject.activeSelf || isAnimationPlaying)
        {
            return;
        }

        isAnimationPlaying = true;
        if (addAnimationTS == null)
        {
            // The tween is looked up in the button's parents once and then reused.
            addAnimationTS = addstamina_btn.GetComponentInParent<TweenScale>();
        }


        if (addAnimationTS != null)
        {
            // Rewinding before PlayForward makes every pulse start from the initial scale.
            addAnimationTS.ResetToBeginning();
            addAnimationTS.PlayForward();
        }
    }

    public void OnAddAnimationFinished()
    {
        isAnimationPlaying = false;
    }
}
