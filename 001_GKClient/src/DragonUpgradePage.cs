/*
 * Shows a dragon's upgrade panel: stage, XP progress, combined property bonuses, the next skill
 * unlock, and a feed section with free, item and gold feeding. SetData reads the DragonVO and
 * fills the labels and buttons. It also stores the gold cost in feedGold, which OnClickFeedGold
 * later checks and spends, so SetData has to run before any gold-feed click. Each feed click
 * disables its button and sends the request through DragonProxy.FeedDragonExp. Its callbacks
 * compare XP before and after the request to float a "+XP" label and, for large gains, a crit
 * label scaled by how many base-XP multiples were gained. OnXPEffectFinished resets the floating
 * XP label so it can be reused.
 */
using SELSAVIO.I18N;
using UnityEngine;
using SELSAVIO;
using System.Collections.Generic;
using GKClient;
using System;

public class DragonUpgradePage : MonoBehaviour
{
    public UILabel lblStage;
    public UILabel lblBaseProperty;
    public UIButton btnUpgrade;
    public UILabel lblUpgrade;
    public UIButton btnInfo;
    public UITexture icoXp;
    public DragonAbilitySkillItem skillItem;
    public UILabel lblCurrentXP;
    public UISlider xpSlider;
    public UIButton btnAddXP;
    public DragonUpgradeInfo info;
    public GameObject effectUpgrade;

    public GameObject feedButtonGroup;

    public UIButton btnFeedItem;
    public UIButton btnFeedGold;
    public UIButton btnFeedFree;

    public UILabel lblFeedItem;
    public UILabel lblFeedItemValue;
    public UILabel lblFeedGold;
    public UILabel lblFeedGoldValue;

    public UILabel lblFeedFree;

    public UITexture feedItemIcon;
    public UILabel lblFeedFreeTimes;
    
    public UILabel lblFeedTip;

    public UILabel lblMax;

    public UILabel critEffectTemp;

    public GameObject progressEffect;
    /// <summary>
    /// Cached once in Awake and used as the prefix of every crit label that playCritEffects
    /// creates.
    /// </summary>
    private string critEffectText;

    private DragonVO dragon;

    /// <summary>
    /// Gold cost of the next gold feed, computed in SetData from today's gold-feed count;
    /// OnClickFeedGold checks and spends this cached value.
    /// </summary>
    private int feedGold = 0;

    /// <summary>
    /// ID of the feed item whose icon is on feedItemIcon; it is 0 until the first load, so the
    /// texture is reloaded only when the item ID changes.
    /// </summary>
    private int preItemID = 0;

    public void Awake()
    {
        lblFeedItem.text = I18n.T("common.feed");
        lblFeedGold.text = I18n.T("common.feed");
        lblUpgrade.text = I18n.T("common.evolve");

        critEffectText = I18n.T("common.crit");
    }

    public void SetData(DragonVO dragon)
    {
        // The evolve button is always hidden on this page, whatever the dragon's state.
        btnUpgrade.gameObject.SetActive(false);
        this.dragon = dragon;

		info.Hide();

        string stageStr = I18n.T("common.stage") + ": " + dragon.stageName;
        if (dragon.stage_step > 0)
        {
            stageStr += " +" + dragon.stage_step;
        }
        lblStage.text = stageStr;
        // XP is shown relative to the current level: with currentXP 1500, preMaxXP 1000 and maxXP
        // 2000, the label reads 500/1000 and the slider sits at 0.5.
        int currentXP = this.dragon.currentXP - this.dragon.preMaxXP;
        int maxXP = this.dragon.maxXP - this.dragon.preMaxXP;
        lblCurrentXP.text = currentXP + "/" + maxXP;
        xpSlider.value = currentXP * 1f / maxXP;


        // Add-XP is offered only for DragonType 0 and only when the player owns at least one
        // dragon XP item; the max branch below can still hide it.
        btnAddXP.gameObject.SetActive(this.dragon.DragonType == 0 && haveDragonXPItem());
        
        feedButtonGroup.SetActive(false);
        lblMax.gameObject.SetActive(true);
        // At either cap the feed group stays hidden and the max text shows; otherwise the feed
        // group shows and the max label is hidden.
        if (this.dragon.hasMaxLevel || this.dragon.HasMaxLimitLevel)
        {
            lblMax.text = I18n.T("tip.dragon.upgrade.max");
            btnAddXP.gameObject.SetActive(false);
        }
        else
        {
            feedButtonGroup.SetActive(true);
            lblMax.gameObject.SetActive(false);
        }

        // Maps a property's display name to {value as text, suffix}; the suffix is a percent sign
        // when getPercent returns 0 for that property, and empty otherwise.
        Dictionary<string, string[]> effects = new Dictionary<string, string[]>();
        float[][] dragonEffect = this.dragon.effect;
        
        if (dragonEffect != null)
        {
            for (int i = 0, length = dragonEffect.Length; i < length; i++)
            {
                string percent = PropertyProxy.Instance.getPercent((int)dragonEffect[i][0]) == 0 ? "%" : string.Empty;
                string name = Utils.getPropertyName((int)dragonEffect[i][0]);
                // Dictionary.Add throws if two base effect rows resolve to the same display name.
                effects.Add(name, new string[] { dragonEffect[i][1].ToString(), percent});
            }
        }

        // Step bonuses merge into the base list by name: a base value 5 and a step value 2 for the
        // same property give "7". A property present only in the steps is added with its own
        // suffix.
        float[][] dragonStepEffect = this.dragon.stepEffect;
        if (dragonStepEffect != null)
        {
            for (int i = 0, length = dragonStepEffect.Length; i < length; i++)
            {
                string name = Utils.getPropertyName((int)dragonStepEffect[i][0]);
                if (effects.ContainsKey(name))
                {
                    string[] val = effects[name];
                    effects[name] = new string[] { (float.Parse(val[0]) + dragonStepEffect[i][1]).ToString(), val[1] };
                }
                else
                {
                    string percent = PropertyProxy.Instance.getPercent((int)dragonStepEffect[i][0]) == 0 ? "%" : string.Empty;
                    effects.Add(name, new string[] { dragonStepEffect[i][1].ToString() , percent});
                }
            }
        }

        // Leadership is base soldiers plus step soldiers. Each property line follows as "name:
        // +value suffix", and Mathf.Abs makes a stored -3 still print as +3.
        string propertyStr = I18n.T("effect.dragon.leadership") + ": " + (this.dragon.currSoldiers + this.dragon.currStepSoldiers) + "\n";
        foreach (KeyValuePair<string, string[]> effect in effects)
        {
            string[] val = effect.Value;
            propertyStr += effect.Key + ": +" + Mathf.Abs(float.Parse(val[0])) + val[1] + "\n";
        }

        lblBaseProperty.text = propertyStr;

        // GetLockSkillVO gives the next skill that is still locked; its item shows the unlock
        // level in place of its name, and the item is hidden when there is no such skill.
        DragonSkillVO skill = this.dragon.GetLockSkillVO();
        if (skill != null)
        {
            skillItem.gameObject.SetActive(true);
            skillItem.SetData(skill, true);
            Dictionary<string, object> param = new Dictionary<string, object>()
			{
				{ "level", skill.LockLevel }
			};
            skillItem.name.text = I18n.T("common.unlock_at", param);
        }
        else
        {
            skillItem.gameObject.SetActive(false);
        }

        // Reached only below max level. All three feed buttons are re-enabled here, which undoes
        // any disable left by an earlier click.
        if (feedButtonGroup.activeSelf)
        {
            Utils.enabledButton(btnFeedGold);
            Utils.enabledButton(btnFeedItem);
            Utils.enabledButton(btnFeedFree);

            int maxCount = this.dragon.FoodFeedTimes;
            int freeFeedCount = this.dragon.FeedDailyCount;
            int goldFeedCount = this.dragon.FeedGoldDailyCount;
            int itemFeedCount = this.dragon.FeedItemDailyCount;

            feedGold = DragonProxy.Instance.getGoldConsume(goldFeedCount);
            lblFeedGoldValue.text = ExtraMethods.FormatWithComma(feedGold);

            // Once today's free feeds are used up, the item-feed button replaces the free one,
            // using the first entry from getDragonFreeFeedItem.
            if (freeFeedCount >= maxCount)
            {
                btnFeedItem.gameObject.SetActive(true);
                btnFeedFree.gameObject.SetActive(false);

                int dragonFeedItemID = ItemProxy.Instance.getDragonFreeFeedItem()[0];
                if (preItemID != dragonFeedItemID)
                {
                    string icon = ItemProxy.Instance.getItemIconName(dragonFeedItemID) + "_s";
                    string itemIconPath = ItemProxy.Instance.getItemIconPath(icon);
                    ItemProxy.Instance.loadItemIconTexture2D(itemIconPath, obj => { feedItemIcon.mainTexture = obj; }, feedItemIcon.gameObject);
                    preItemID = dragonFeedItemID;
                }

                GKClient.ItemVO item = ItemProxy.Instance.getPlayerItemVO(dragonFeedItemID);
                int count = item == null ? 0 : item.count;
                // Shows the configured item cost against the owned count; a missing ItemVO counts
                // as zero owned.
                lblFeedItemValue.text = GameConfigGDS.dragon_feed_begin_item + "/" + count.FormatWithComma();
            }
            else
            {
                btnFeedItem.gameObject.SetActive(false);
                btnFeedFree.gameObject.SetActive(true);
                lblFeedFree.text = I18n.T("common.feed");
            }

            // Remaining free feeds never go below zero: with maxCount 5 and 7 used, the label
            // shows 0/5.
            lblFeedFreeTimes.text = I18n.T("common.times.left") + " " + (freeFeedCount >= maxCount ? 0 : maxCount - freeFeedCount) + "/" + maxCount;


            // Every feed of the day, of any kind, counts toward the crit schedule shown in the
            // tip.
            int totalCounts = freeFeedCount + goldFeedCount + itemFeedCount;

            // With a cap above 23 and 23 feeds made, left_times is 10 - 3 = 7, mutipleUpper is 23,
            // sixTimes is 0, and crits is dragon_feed_must_crit_time + 2 * 5. When the total is a
            // multiple of 10, left_times is 10, not 0. Once the total reaches the cap, sixTimes
            // becomes 1 and one tier of 5 is taken off; Math.Max keeps the tier count from going
            // negative.
            int mutipleUpper = Math.Min(totalCounts, GameConfigGDS.dragon_feed_crit_multiple_upper);
            
            int sixTimes = mutipleUpper == GameConfigGDS.dragon_feed_crit_multiple_upper ? 1 : 0;

            Dictionary<string, object> param = new Dictionary<string, object>()
			{
				{ "left_times", 10 - totalCounts % 10 },
				{ "crits", GameConfigGDS.dragon_feed_must_crit_time + Math.Max(mutipleUpper / 10 - sixTimes, 0) * 5 }
			};
            lblFeedTip.text = I18n.T("tip.feed.dragon.crit", param);

        }

    }

    public void hideEffectUpgradeButton()
    {
        effectUpgrade.gameObject.SetActive(false);
    }

    public void OnClickFeedRes()
    {
        // A free feed is used while free feeds remain; after that, the request names the first
        // free-feed item. The gold argument is always 0 here.
        int freeFeedCount = dragon.FeedDailyCount;
        int maxCount = dragon.FoodFeedTimes;

        int itemID = 0;
        bool isFeedItem = freeFeedCount >= maxCount;
        if (isFeedItem)
        {
            itemID = ItemProxy.Instance.getDragonFreeFeedItem()[0];
        }

        // The button stays disabled until the second callback re-enables it; SetData also
        // re-enables it on the next refresh.
        Utils.disabledButton(isFeedItem ? btnFeedItem : btnFeedFree);
        // XP is captured before the request so that the first callback can compute the gain from
        // the same DragonVO.
        int oldXP = dragon.currentXP;
        DragonProxy.Instance.FeedDragonExp(dragon, 0, itemID, () =>
        {
            // A Unity object that has been destroyed compares equal to null, so these checks also
            // cover a page destroyed while the request was pending.
            if (progressEffect != null)
            {
                int diffXP = dragon.currentXP - oldXP;
                if (diffXP != 0)
                {
                    showXPEffects(diffXP);
                }
                // This call runs even when diffXP is 0; playCritEffects returns early for gains
                // below two base multiples.
                playCritEffects(diffXP);
            }
        }, () =>
        {
            if (isFeedItem)
            {
                if (btnFeedItem != null)
                {
                    Utils.enabledButton(btnFeedItem);
                }
            }
            else
            {
                if (btnFeedFree != null)
                {
                    Utils.enabledButton(btnFeedFree);
                }
            }
        });

    }

    public void OnClickFeedGold()
    {
        // feedGold comes from the last SetData; when the gold check fails, nothing is disabled or
        // sent.
        if (PlayerProxy.Instance.HasEnoughGold(feedGold, true))
        {
            Utils.disabledButton(btnFeedGold);
            int oldXP = dragon.currentXP;
            DragonProxy.Instance.FeedDragonExp(dragon, feedGold, 0, () =>
            {
                if (btnFeedGold != null)
                {
                    int diffXP = dragon.currentXP - oldXP;
                    if (diffXP != 0)
                    {
                        showXPEffects(diffXP);
                    }
                    playCritEffects(diffXP);
                }
            }, () =>
            {
                if(btnFeedGold != null)
                {
                    Utils.enabledButton(btnFeedGold);
                }
            });
        }
    }

    public void OnClickUpgradeInfo()
    {
        // Toggles the info panel; the panel is filled with the current dragon only when it opens.
        if (info.gameObject.activeInHierarchy)
        {
            info.Hide();
        }
        else
        {
            info.Show();
            info.SetData(dragon);
        }
    }

    public void OnClickAddXP()
    {
        // The first callback refreshes this page after an item is used and closes the quick window
        // once LoveFull is set. The second callback reports whether XP has reached maxXP.
        QuickWindow.instance.Show("getanduse_item_content", ItemProxy.Instance.getAddDragonXPData(dragon, () =>
        {
            // this != null is Unity's check for a destroyed component, since the quick window can
            // outlive the page.
            if (this != null && gameObject != null)
            {
                SetData(dragon);
                
                if (dragon.LoveFull)
                {
                    QuickWindow.instance.Hide();
                }
            }
        }, () => {
            return dragon.currentXP >= dragon.maxXP;
        }));

    }


    /// <summary>
    /// Returns true as soon as any listed XP item has a positive count; an empty list gives false.
    /// </summary>
    private bool haveDragonXPItem()
    {

        int[] items = ItemProxy.Instance.GetDragonXpItemList();

        bool have = false;

        foreach (int itemId in items)
        {
            int count = ItemProxy.Instance.getPlayerItemCount(itemId);
            if (count > 0)
            {
                have = true;
                break;
            }
        }

        return have;
    }

    private void playCritEffects(int diffXP)
    {
        // This is integer division: a gain of 3.4 times dragon_level_up_exp_base gives times 3,
        // which picks scale 2. A times value of 0 or 1 shows nothing.
        int times = diffXP / GameConfigGDS.dragon_level_up_exp_base;

        if (times <= 1)
        {
            return;
        }

        // Each crit makes a new clone of the template label, placed under the same parent at the
        // same local position.
        UILabel label = Instantiate(critEffectTemp);
        label.text = critEffectText + " x " + times;

        label.transform.parent = critEffectTemp.transform.parent;
        label.transform.localPosition = critEffectTemp.transform.localPosition;
        float scale = 1;
        if (times < 3)
        {
            scale = 1.5f;
        }
        else if (times < 6)
        {
            scale = 2f;
        }
        else
        {
            scale = 2.5f;
        }

        TweenScale tweenScale = label.transform.GetComponent<TweenScale>();

        // In the Arabic build the x scale is negated at both ends of the tween, so the label stays
        // mirrored throughout.
        if(SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
        {
            Vector3 from = tweenScale.from;
            if (from.x > 0)
            {
                tweenScale.from = new Vector3(-from.x, from.y, from.z);
            }

            tweenScale.to = new Vector3(-scale, scale, 1);
        }
        else
        {
            tweenScale.to = new Vector3(scale, scale, 1);
        }

        label.gameObject.SetActive(true);

    }

    private void showXPEffects(int diffXP)
    {
        progressEffect.SetActive(true);
        progressEffect.GetComponent<UILabel>().text = "[66FF71]+" + diffXP;

        // Only x moves to the slider thumb's world x, so the "+XP" label appears above the current
        // fill point.
        Vector3 effectPos = progressEffect.transform.position;
        effectPos.x = xpSlider.thumb.position.x;
        progressEffect.transform.position = effectPos;

        progressEffect.GetComponent<TweenAlpha>().PlayForward();

        TweenPosition tween = progressEffect.GetComponent<TweenPosition>();

        // The position tween keeps its y and z ends but takes the new local x at both ends, so it
        // moves vertically only.
        tween.from = new Vector3(progressEffect.transform.localPosition.x, tween.from.y, tween.from.z);
        tween.to = new Vector3(progressEffect.transform.localPosition.x, tween.to.y, tween.to.z);
        progressEffect.GetComponent<TweenPosition>().PlayForward();
    }


    /// <summary>
    /// Resets both tweens to their start and hides the label, so the next showXPEffects begins from
    /// the same state.
    /// </summary>
    public void OnXPEffectFinished()
    {
        TweenAlpha alpha = progressEffect.GetComponent<TweenAlpha>();
        alpha.ResetToBeginning();

        TweenPosition pos = progressEffect.GetComponent<TweenPosition>();
        pos.ResetToBeginning();

        progressEffect.SetActive(false);
    }

}
