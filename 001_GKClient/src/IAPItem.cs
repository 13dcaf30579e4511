/*
 * Renders one in-app purchase row in one of three layouts, chosen by the IAPItemData type.
 * Special, function and random types show a single large pack. Advance shows up to two packs, and
 * any other type shows up to six gold packs. initData fills the active layout from voList. For the
 * special and advance layouts it also starts a one-second timer that updates countdown labels and
 * asks ancestors to reload when time runs out. Button objects are named by slot index, so click
 * handlers map the clicked name back to a pack and forward it upward with SendMessageUpwards.
 * Option clicks cycle a pack's group and redraw that pack's rewards in place.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.AssetBundles;
using GKClient;

public class IAPItem : ViewListItem {
    public static string TypeName = "IAPItem";
    public GameObject specialGO;
    public GameObject advanceGO;
    public GameObject normalGO;
    public GameObject indicator;
    /// <summary>
    /// Template for reward icons; setRewardItems clones it five times the first time each advance
    /// item is filled.
    /// </summary>
    public IAPRewardItem tempItem;

    public IAPSpecialItem specialItem;
    public IAPAdvanceItem[] advanceItems;
    public IAPNormalItem[] normalItems;

    /// <summary>
    /// Parallel to normalItems: normal slot i takes its gold icon from iapGolds[i], so both arrays
    /// need at least six entries.
    /// </summary>
    public IAPGold[] iapGolds;

    public enum IAPItemType {
        SPECIAL,
        ADVANCE,
        NORMAL
    }

    public override String Type {
        get {
            return IAPItem.TypeName;
        }
    }

    public IAPItemData itemData {
        get;
        set;
    }

    public override void initUI() {
        ExtraMethods.Reset(transform);
    }

    /// <summary>
    /// Stores itemData before filling anything, because the timer, click handlers and OnDestroy all
    /// read it later. Does nothing at all if PaymentProxy.Instance is null.
    /// </summary>
    public void initData(IAPItemData itemData, int depth) {
        if (null == PaymentProxy.Instance) {
            return;
        }
        this.itemData = itemData;

        IapVO iapVO = null;
        int i = 0;
        int innerCount = 0;
        int itemCount = 0;

        Indicator dotIndicator = gameObject.GetComponentInChildren<Indicator>();
        if (null != dotIndicator) {
            dotIndicator.gameObject.SetActive(false);
        }
        // The special, function and random types share one layout, advance uses another, and every
        // other type value falls through to the normal gold layout.
        switch(itemData.type) {
            case (int)IAPTypeConstants.SPECIAL:
            case (int)IAPTypeConstants.FUNCTION:
            case (int)IAPTypeConstants.RANDOM:
                specialGO.SetActive(true);
                advanceGO.SetActive(false);
                normalGO.SetActive(false);

                // These types show only the first pack in voList; the timer, getIapVO and
                // OnDestroy also read index 0.
                iapVO = itemData.voList[0];

                // The texture is set to null before the pack picture is requested, so the previous
                // texture is not left showing.
                specialItem.picTexture.mainTexture = null;
                PaymentProxy.Instance.setLargeAssetBundleTexture(this, specialItem.picTexture, iapVO.IapGDS.iap_pic_p);
                specialItem.gameObject.SetActive(true);
                setIAPAdvanceItem(iapVO, specialItem, depth);

                // A positive limit shows the badge. For example, limitLeft 1 shows the one-time
                // text with spaces turned into line breaks, and limitLeft 3 shows the left-count
                // text with num 3; 0 or less hides it.
                int limitLeft = iapVO.LimitLeft;
                specialItem.onlyoneObj.SetActive(limitLeft > 0);
                if (specialItem.onlyoneObj.activeSelf) {
                    string onlyoneText;
                    if (limitLeft == 1){
                        onlyoneText = SELSAVIO.I18N.I18n.T("common.onlyonce").Replace(" ", "\n ");
                    }else{
                        onlyoneText = SELSAVIO.I18N.I18n.T("common.limited.left", new Dictionary<string, object> {
                            {"num", limitLeft}
                        });
                    }
                    specialItem.onlyone.text = onlyoneText;
                    // The badge background is sized from the label, so it must be set after the
                    // text.
                    specialItem.onlyoneBg.width = specialItem.onlyone.width + 70;
                }
                
                specialItem.freshObj.SetActive(true);
                specialItem.goldLabel.gameObject.SetActive(true);
                specialItem.goldIcon.gameObject.SetActive(true);
                specialItem.payBuilderObj.gameObject.SetActive(false);
                specialItem.desc.text = iapVO.Desc;

                // The IsInvoking check keeps repeated initData calls on the same item from
                // stacking several one-second timers.
                if (!IsInvoking("refreshToNextHourTime")) {
                    InvokeRepeating("refreshToNextHourTime", 0, 1f);
                }

                break;
            case (int)IAPTypeConstants.ADVANCE:
                specialGO.SetActive(false);
                advanceGO.SetActive(true);
                normalGO.SetActive(false);

                itemCount = 2;

                // Example: with one pack in voList, innerCount is 1, so slot 0 is filled and the
                // loop below hides slot 1.
                innerCount = Math.Min(itemCount, itemData.voList.Count);
                for(; i < innerCount; ++i) {
                    iapVO = itemData.voList[i];
                    advanceItems[i].gameObject.SetActive(true);
                    setIAPAdvanceItem(iapVO, advanceItems[i], depth);
                }
                if (innerCount < itemCount) {
                    i = innerCount;
                    for (; i < itemCount; ++i) {
                        advanceItems[i].gameObject.SetActive(false);
                    }
                }

                if (!IsInvoking("refreshToNextHourTime")) {
                    InvokeRepeating("refreshToNextHourTime", 0, 1f);
                }

                break;
            default:
                specialGO.SetActive(false);
                advanceGO.SetActive(false);
                normalGO.SetActive(true);

                // Six fixed slots; with four packs, slots 0 to 3 are filled and slots 4 and 5 are
                // hidden.
                itemCount = 6;

                innerCount = Math.Min(itemCount, itemData.voList.Count);
                for (; i < innerCount; ++i) {
                    iapVO = itemData.voList[i];
                    normalItems[i].gameObject.SetActive(true);
                    setIAPNormalItem(iapVO, normalItems[i], iapGolds[i]);
                }

                if(innerCount < itemCount) {
                    i = innerCount;
                    for(; i < itemCount; ++i) {
                        normalItems[i].gameObject.SetActive(false);
                    }
                }
                
                break;
        }
    }

    public void refreshToNextHourTime() {
        // The normal layout has no countdown. The check matters because the timer started by an
        // earlier special or advance fill is not cancelled when initData switches to the normal
        // layout.
        if(normalGO.gameObject.activeSelf) return;

        if (specialGO.gameObject.activeSelf) {
            // Seconds until the pack's next refresh, as computed by PaymentProxy, formatted into
            // the label every tick.
            int toNext = PaymentProxy.Instance.toNextTime(itemData.voList[0].IapGDS);
            specialItem.timeLabel.text = Formatter.FormatTime(toNext, false);
            specialItem.setRefreshTime();
            if (toNext <= 1) {
                // Once the countdown reaches 1 second or less, asks an ancestor to reload the
                // list.
                SendMessageUpwards("delayTimeRefreshIapList");
            }
        } else if(advanceGO.gameObject.activeSelf) {
            // Both advance slots show the countdown of the first pack, and hidden slots are
            // skipped.
            int toNext = PaymentProxy.Instance.toNextTime(itemData.voList[0].IapGDS);
            for (int i = 0; i < advanceItems.Length; ++i) {
                if(advanceItems[i].gameObject.activeSelf) {
                    advanceItems[i].timeLabel.text = Formatter.FormatTime(toNext, false);
                }
            }
            if (toNext <= 1) {
                SendMessageUpwards("delayTimeRefreshIapList");
            }
        }
    }

    public void OnClickItemPaymentBuy(GameObject gameObject) {
        // The clicked object's name is read by getIapVO as a slot index for advance and normal
        // layouts; the special layout ignores it.
        SendMessageUpwards("OnClickPaymentBuy", getIapVO(gameObject.name));
    }

    public void OnClickItemPaymentMore(GameObject gameObject) {
        SendMessageUpwards("OnClickPaymentMore", getIapVO(gameObject.name));
    }

    public void OnClickItemPaymentOption(GameObject gameObject) {
        IapVO iapVO = getIapVO(gameObject.name);
        // Only grouped packs (GroupID above 0) have options to cycle; others ignore the click.
        if (iapVO.GroupID > 0) {
            int maxGroupIndex = iapVO.Groups.Count;
            // The index wraps around. For example, with 3 groups, index 2 becomes 3, which is
            // reset to 0.
            iapVO.GroupIndex++;
            if (iapVO.GroupIndex >= maxGroupIndex) {
                iapVO.GroupIndex = 0;
            }

            IAPAdvanceItem iapAdvanceItem = null;
            // The advance layout finds its slot from the clicked object's name parsed as an int.
            if (itemData.type == (int)IAPTypeConstants.SPECIAL || itemData.type == (int)IAPTypeConstants.FUNCTION || itemData.type == (int)IAPTypeConstants.RANDOM) {
                iapAdvanceItem = specialItem;
            } else if (itemData.type == (int)IAPTypeConstants.ADVANCE) {
                iapAdvanceItem = advanceItems[Convert.ToInt32(gameObject.name)];
            }
            // Normal layouts have no option panel, so nothing is redrawn for them.
            if (iapAdvanceItem != null) {
                setOptions(iapVO, iapAdvanceItem);
            }
        }
    }

    /// <summary>
    /// Fills one large pack panel: title, layer depths, original and current price, gold, bonus
    /// text, then options and rewards through setOptions.
    /// </summary>
    private void setIAPAdvanceItem(IapVO iapVO, IAPAdvanceItem advanceItem, int depth) {
        advanceItem.titleLabel.text = iapVO.Name;
        if (advanceItem.titleSprite != null) {
            advanceItem.titleSprite.width = advanceItem.titleLabel.width + 216;
        }
        // The ribbon and only-once panels sit at the given depth, and the reward panel one below
        // it.
        advanceItem.ribbenPanel.depth = depth;
        if (advanceItem.rewardPanel != null) {
            advanceItem.rewardPanel.depth = depth - 1;
        }
        if (advanceItem.onlyPanel != null) {
            advanceItem.onlyPanel.depth = depth;
        }

        string prefID = PaymentProxy.Instance.getPrefabProductID(iapVO);
        advanceItem.buyLabel.rtlConvert = false;
        // The original price string is built from iap_value divided by 100 together with the
        // product ID.
        advanceItem.buyLabel.text = PaymentProxy.Instance.originalPriceString(prefID, iapVO.IapGDS.iap_value / 100f);
        var lineSprite = advanceItem.buyLabel.transform.parent.Find("black_line").GetComponent<UISprite>();
        lineSprite.width = advanceItem.buyLabel.width + 8;
        // A strike line is sized 8 units wider than the original price label and hidden when that
        // label is empty.
        lineSprite.gameObject.SetActive(!string.IsNullOrEmpty(advanceItem.buyLabel.text));

        advanceItem.moreLabel.text = SELSAVIO.I18N.I18n.T("common.more");

        advanceItem.priceLabel.rtlConvert = false;
        advanceItem.priceLabel.text = PaymentProxy.Instance.localizedPriceString(prefID);

        advanceItem.goldLabel.text = iapVO.Gold.FormatWithComma();
        // The bonus text shows iap_value as a percentage, e.g. 150 becomes "+150%".
        advanceItem.extraRewardLabel.text = SELSAVIO.I18N.I18n.T("common.iap.itembonus", new Dictionary<string, object> {
            {"percent", "+" + iapVO.IapGDS.iap_value + "%"}
        });

        setOptions(iapVO, advanceItem);
    }

    private void setIAPNormalItem(IapVO iapVO, IAPNormalItem advanceItem, IAPGold iapGold) {
        setGoldIcoSpriteName(iapGold, iapVO.Gold);
        advanceItem.name.text = iapVO.Gold.FormatWithComma();

        advanceItem.price.rtlConvert = false;
        advanceItem.price.text = PaymentProxy.Instance.localizedPriceString(PaymentProxy.Instance.getPrefabProductID(iapVO));
    }

    private void setOptions(IapVO iapVO, IAPAdvanceItem advanceItem) {
        if (iapVO.GroupID > 0) {
            int maxIndex = iapVO.Groups.Count;
            // Example: with 3 groups and GroupIndex 1, the label reads the localized pack text
            // followed by " 2/3".
            advanceItem.optionLabel.text = SELSAVIO.I18N.I18n.T("iap.optional.pack") + " " + (iapVO.GroupIndex + 1) + "/" + maxIndex;
            if (!advanceItem.optionLabel.transform.parent.gameObject.activeSelf) {
                advanceItem.optionLabel.transform.parent.gameObject.SetActive(true);
            }

            Vector3 pos = advanceItem.moreLabel.transform.parent.localPosition;
            // The "more" button moves to one of two x positions depending on whether the option
            // label is shown; types 1 and 11 use their own pair of positions.
            pos.x = itemData.type == 1 || itemData.type == 11 ? 906.7f : 356f;
            advanceItem.moreLabel.transform.parent.localPosition = pos;
        } else {
            if(advanceItem.optionLabel.transform.parent.gameObject.activeSelf) {
                advanceItem.optionLabel.transform.parent.gameObject.SetActive(false);
            }

            Vector3 pos = advanceItem.moreLabel.transform.parent.localPosition;
            pos.x = itemData.type == 1 || itemData.type == 11 ? 791f : 249f;
            advanceItem.moreLabel.transform.parent.localPosition = pos;
        }

        // Rewards are redrawn on every call, so cycling options also updates the reward icons.
        setRewardItems(iapVO, advanceItem);
    }

    private string getProductID(string name) {
        return PaymentProxy.Instance.getPrefabProductID(getIapVO(name));
    }

    /// <summary>
    /// Special-type rows always resolve to the first pack; advance and other rows parse the object
    /// name as an index into voList, which throws if the name is not a number.
    /// </summary>
    private IapVO getIapVO(string name) {
        IapVO iapVO = null;
        switch(itemData.type) {
            case (int)IAPTypeConstants.SPECIAL:
            case (int)IAPTypeConstants.FUNCTION:
            case (int)IAPTypeConstants.RANDOM:
                iapVO = itemData.voList[0];
                break;
            case (int)IAPTypeConstants.ADVANCE:
                iapVO = itemData.voList[Convert.ToInt32(name)];
                break;
            default:
                iapVO = itemData.voList[Convert.ToInt32(name)];
                break;
        }
        return iapVO;
    }

    private void setRewardItems(IapVO iapVO, IAPAdvanceItem advanceItem) {
        int maxCount = 5;
        // The five reward slots are created once per advance item, named by index and added to the
        // grid. The grid is repositioned once; later calls reuse the slots.
        if (advanceItem.rewards == null) {
            advanceItem.rewards = new IAPRewardItem[maxCount];
            for (int i = 0; i < maxCount; ++i) {
                advanceItem.rewards[i] = Instantiate(tempItem);
                advanceItem.rewards[i].gameObject.name = i.ToString();
                advanceItem.rewardGrid.AddChild(advanceItem.rewards[i].transform);
                ExtraMethods.Reset(advanceItem.rewards[i].transform);
            }
            advanceItem.rewardGrid.repositionNow = true;
            advanceItem.rewardGrid.Reposition();
        }

        int length = 0;
        int[][] chooseRewards = null;
        int[][] rewards = null;
        int[] reward = null;
        int itemIndex = 0;
        // For grouped packs, the chosen option's rewards fill the first slots and are marked as
        // options. Slots past their count are hidden here and may be filled by gifts below.
        if (iapVO.GroupID > 0 && null != (chooseRewards = iapVO.RewardChoose())) {
            length = Math.Min(maxCount, chooseRewards.Length);
            itemIndex = 0;
            for (; itemIndex < maxCount; ++itemIndex) {
                IAPRewardItem rewardItem = advanceItem.rewards[itemIndex];
                reward = itemIndex < length ? chooseRewards[itemIndex] : null;
                setRewardItem(itemIndex, length, reward, rewardItem, true);
            }
        }

        // Gifts continue from the first free slot; index records where they start so that gifts[0]
        // lands there.
        int index = itemIndex = length;
        rewards = iapVO.gifts;
        length = Math.Min(maxCount, rewards.Length + (chooseRewards == null? 0 : chooseRewards.Length));
        for ( ; itemIndex < maxCount; ++itemIndex) {
            IAPRewardItem rewardItem = advanceItem.rewards[itemIndex];
            // Example: with 2 chosen rewards and 4 gifts, length is min(5, 6) = 5, so slots 2 to 4
            // get gifts 0 to 2. With no chosen rewards and 3 gifts, slots 0 to 2 get gifts and
            // slots 3 and 4 are hidden.
            reward = itemIndex < length ? rewards[itemIndex - index] : null;
            setRewardItem(itemIndex, length, reward, rewardItem, false);
        }
    }
    private void setRewardItem(int i, int count, int[] reward, IAPRewardItem rewardItem, bool isOption) {
        // Slots at or past count are hidden, so leftovers from an earlier fill never stay visible.
        if (i < count) {
            rewardItem.gameObject.SetActive(true);
            rewardItem.setItem(reward, i, isOption);
        } else {
            rewardItem.gameObject.SetActive(false);
        }
    }

    void setGoldIcoSpriteName(IAPGold iapGold, int gold) {
        int level = 0;
        // The icon level depends on how many icons the IAPGold has. For example, 3000 gold gives
        // level 1 with four icons and level 3 otherwise; bounds are inclusive, so 1000 gives level
        // 0 with four icons.
        if(iapGold.golds.Count == 4) {
            if (gold <= 1000) {
                level = 0;
            } else if (gold <= 4000) {
                level = 1;
            } else if (gold <= 10000) {
                level = 2;
            } else {
                level = 3;
            }
        } else {
            if (gold <= 500) {
                level = 0;
            } else if (gold <= 1000) {
                level = 1;
            } else if (gold <= 2000) {
                level = 2;
            } else if (gold <= 5000) {
                level = 3;
            } else if (gold <= 10000) {
                level = 4;
            } else {
                level = 5;
            }
        }
        iapGold.SetGold(level);
    }

    public void OnDestroy() {
        // Stops the one-second countdown timer started by initData.
        CancelInvoke();
        // 以上特价表走大图资源,所以要清除
        if (itemData.type == (int)IAPTypeConstants.SPECIAL || itemData.type == (int)IAPTypeConstants.RANDOM || itemData.type == (int)IAPTypeConstants.FUNCTION) {
            IapVO iapVO = itemData.voList[0];
            // The unloaded asset name is the pack picture name with "_l" appended.
            string assetName = iapVO.IapGDS.iap_pic_p + "_l";
            Singleton<Bundles>.Instance.UnloadAsset(assetName, typeof(Texture2D), this, true);
        }
    }
}

/// <summary>
/// One row's data: an IAPTypeConstants value stored as int, and the packs shown in that row, in
/// slot order.
/// </summary>
public class IAPItemData {
    public int type;
    public List<IapVO> voList;

    public IAPItemData(int type, List<IapVO> voList) {
        this.type = type;
        this.voList = voList;
    }
}
