/*
 * Popup listing a chest's current and next rewards in fixed slot lists, with a claim button.
 * SetData fills the slots from the reward lists and stores a close callback. A mask click runs
 * that callback and hides the popup, while the claim button sends the chest up to
 * ActivityLoginView.OpenChest. Hiding resets all slots and the button, so each showing starts
 * blank.
 */
using SELSAVIO.I18N;
using GKClient;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LoginChestRewards : MonoBehaviour
{
    public UIPanel scrollView;
    public UILabel lbltitle;

    public List<LoginChestRewardItem> currentItems;
    public List<LoginChestRewardItem> nextItems;

    public UIButton btnOpen;
    public UILabel lblOpen;

    public UILabel lblCurrentReward;
    public UILabel lblNextReward;

    private Action callback;
    private LoginChestVO chest;

    public void Awake()
    { 
        lblCurrentReward.text = I18n.T("common.currentreward");
        lblNextReward.text = I18n.T("common.nextreward");
        lblOpen.text = I18n.T("common.claim");

        HideItem();
    }

    public void SetData(LoginChestVO chest, 
        List<LoginChestRewardsVO> currentRewards, 
        List<LoginChestRewardsVO> nextRewards, 
        Action callback)
    {
        this.chest = chest;
        lbltitle.text = I18n.T("common." + chest.ChestName + ".chest"); 
       
        // A gold chest's claim button also requires the chest to be unlocked; other chests need
        // only IsCanOpen.
        if ((LoginChestType)chest.chest_type == LoginChestType.gold)
        {
            btnOpen.gameObject.SetActive(chest.IsCanOpen && !chest.IsLock);
        }
        else
        {
            btnOpen.gameObject.SetActive(chest.IsCanOpen);
        }
        
        // Slots beyond the reward count are hidden, and rewards beyond the slot count are not
        // shown, e.g. 4 slots with 2 rewards show only slots 0 and 1.
        for (int i = 0; i < currentItems.Count; i++)
        {
            if (i < currentRewards.Count)
            {
                currentItems[i].gameObject.SetActive(true);
                currentItems[i].SetData(currentRewards[i], i, true);
            }
            else
            {
                currentItems[i].gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < nextItems.Count; i++)
        {
            if (i < nextRewards.Count)
            {
                nextItems[i].gameObject.SetActive(true);
                nextItems[i].SetData(nextRewards[i], i, false);
            }
            else
            {
                nextItems[i].gameObject.SetActive(false);
            }
        }

        this.callback = callback;
    }

    public void OnClickMask()
    {
        // The callback is optional; the popup hides either way.
        if (callback != null)
        {
            callback();
        }
        Hide();
    }

    public void RewardsOpenChest()
    {
        this.SendMessageUpwards("OpenChest", chest);
        // Hides after sending, so the popup closes once the open request has been passed up.
        Hide();
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        HideItem();
        gameObject.SetActive(false);
    }

    private void HideItem()
    {
        btnOpen.gameObject.SetActive(false);

        foreach(LoginChestRewardItem obj in currentItems)
        {
            obj.gameObject.SetActive(false);
        }

        foreach (LoginChestRewardItem obj in nextItems)
        {
            obj.gameObject.SetActive(false);
        }
    }
}
