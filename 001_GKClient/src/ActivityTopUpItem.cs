/*
 * Renders one top-up reward tier in a recycled list: its title, a reward grid, and either a
 * claimed marker or a purchase button. SetData fills all of these from the tier's data. The
 * button's OnPurchase closes the activity dialogs and opens the payment view.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.I18N;

public class ActivityTopUpItem : ViewListItem {
    public static string TypeName = "ActivityTopUpItem";
    public override string Type
    {
        get
        {
            return TypeName;
        }
    }

    public RewardListItem rewardItemTemp;
    public UILabel lblTitle;
    public UIGrid grid;
    public GameObject cliamed;

    public UIButton btn;
    public UILabel lblBtnText;

    void Awake()
    {
        lblBtnText.text = "common.get_gold".T();
    }
    public void SetData(int[][] items, int floor, int gold, int myGold)
    {
        // floor is shown one-based, so tier 0 reads as 1.
        lblTitle.text = "common.topup.reward".T(new Dictionary<string, object>() { { "num", (floor + 1).ToString() }, { "gold", gold.ToString() } });
        // Reaching the tier's gold amount shows the claimed marker instead of the button; an equal
        // amount counts as reached.
        if (myGold >= gold)
        {
            btn.gameObject.SetActive(false);
            cliamed.gameObject.SetActive(true);
        }
        else
        {
            btn.gameObject.SetActive(true);
            cliamed.gameObject.SetActive(false);
        }

        RewardListItem rItem = null;
        GKClient.ItemVO item = null;

        int childrenCount = grid.transform.childCount;
        int nowCount = items.Length;
        int delta = nowCount - childrenCount;
        // New reward icons are parented straight under the grid at 70% scale and named by index so
        // that Find can locate them; surplus icons are removed from the highest index down.
        if (delta > 0)
        {
            for (int i = childrenCount; i < nowCount; ++i)
            {
                rItem = Object.Instantiate(rewardItemTemp);
                rItem.transform.parent = grid.transform;
                rItem.transform.Reset();
                rItem.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                rItem.name = i.ToString();
            }
        }
        else
        {
            if (delta < 0)
            {
                for (int i = childrenCount - 1; i >= nowCount; --i)
                {
                    Transform childTransform = grid.transform.Find(i.ToString());
                    grid.RemoveChild(childTransform);
                    Object.Destroy(childTransform.gameObject);
                }
            }
        }

        for (int i = 0; i < nowCount; ++i)
        {
            Transform childTransform = grid.transform.Find(i.ToString());
            rItem = childTransform.GetComponent<RewardListItem>();
            // Element 1 of each row is looked up as the item and element 2 is shown as its count.
            item = ItemProxy.Instance.getGdsItemVO(items[i][1]);
            rItem.SetData(new GKClient.RewardVO() { item_ico = item.getIcoPath(), itemCount = items[i][2], item = item, itemName = item.name, itemDesc = item.desc });
        }
        // Lays out the grid after icons were added or removed.
        grid.Reposition();
    }

    public void OnPurchase()
    {
        // Both activity dialogs are hidden before the payment view opens.
        GKFrameManager.Instance.Hide("activity_dialog");
        GKFrameManager.Instance.Hide("activity_topup_dialog");
        Utils.ShowPaymentView(IAPViewTypeConstants.ANY);
    }
}
