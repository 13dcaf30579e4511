/*
 * One row of the small-game board. initData fills the name, colours, cost, lock layout and a
 * nested reward list from a MonsterGameGDS. It loads the monster's avatar animator into
 * monsterAvatar only when the avatar ID differs from the last one shown. initUI wires the nested
 * listView to this item's own ItemForRowAtIndexPath and GetTotalNum, which read the private datas
 * filled from the record's reward display. A click goes by state: an open reward panel closes, an
 * unlocked row sends clickSmallGameBoardItem upwards, and a locked row shows a toaster with the
 * level it needs.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.I18N;
using GKClient;

public class SmallGameBoardItem : ViewListItem
{
	public Transform monsterAvatar;
    public GameObject _indicator;

    public GameObject effect;
    public Camera camera;

    public UISprite bg;
    public UISprite sprEffect;
    public TweenColor twEffect;

    public UISprite spEnergy;
    public UILabel lblEnergyValue;

    public UILabel lblName;

    public TweenHeight tweenHeight;
    public GameObject itemLock;
    public GameObject rewards;

    public GKListView listView;

    public ViewListItem listItem;

    /// <summary>
    /// Reward rows for the nested list, one int array per reward as parsed from the record.
    /// </summary>
    private List<int[]> datas = new List<int[]>();

    public static string TypeName = "SmallGameBoardItem"; 
	public override string Type {get{return TypeName;}}

    public override void initUI()
    {
        transform.Reset();
        // Must run before initData reloads the nested list, or that list has no row source or
        // count.
        listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;
        listView.numOfRows = GetTotalNum;        
    }

    private MonsterGameGDS vo;
    public void initData(MonsterGameGDS vo, int index, int depth)
    {
        this.vo = vo;
        lblName.text = SmallGameProxy.Instance.GameBoardItemName(vo.monster_type);
        // Even rows use the catalog sprite with a yellow highlight and odd rows a purple one; e.g.
        // index 3 gets historybtn and colour (0.4, 0, 1).
        if (index % 2 == 0)
        {
            bg.spriteName = "catalogbtn";
            sprEffect.color = Color.yellow;
            twEffect.from = Color.yellow;
        }
        else
        {
            bg.spriteName = "historybtn";
            Color color = new Color(0.4f, 0, 1);
            sprEffect.color = color;
            twEffect.from = color;
        }
        // Each row's camera sees its own 0.5-deep slab: index 0 covers -10 to -9.5, and index 2
        // covers -9 to -8.5.
        camera.nearClipPlane = -10 + index * 0.5f;
        camera.farClipPlane = camera.nearClipPlane + 0.5f;

        int avatarID = 0;
        if (GDSManager.Instance.monsterGDS.ContainsKey(vo.monster_type))
            avatarID = GDSManager.Instance.monsterGDS[vo.monster_type].AVATAR;
        avatarID = MonsterProxy.Instance.getRealAvatar(avatarID);
        // Recycled rows keep their avatar when the ID matches, which skips the destroy-and-reload
        // below. preAvatar starts at 0.
        if (preAvatar != avatarID)
        {
            while (monsterAvatar.childCount > 0)
            {
                DestroyImmediate(monsterAvatar.GetChild(0).gameObject);
            }
            // The indicator key holds the row index, so loads for different rows show and hide
            // their own indicators.
            string mutexKey = "monster_level_" + index;
            NetIndicatorManager.Instance.ShowIndicator(mutexKey, new NetIndicatorVO()
            {
                trigger = _indicator,
                POS = INDICATOR_POS.CUSTOM,
                Mask = false
            });

            MonsterProxy.Instance.loadAvatarAnimator(avatarID, this, null, delegate(GameObject go)
            {
                NetIndicatorManager.Instance.HideIndicator(mutexKey);

                if (go != null)
                {
                    go = Instantiate(go) as GameObject;
                    go.transform.parent = monsterAvatar;
                    go.transform.Reset();
                    float scale = 1f / Utils.getChromeUIRootScale();
                    Vector3 pos = go.transform.localPosition;
                    // Puts the avatar at the middle of this row's clip slab, scaled by the inverse
                    // UI root scale; e.g. index 0 gives -0.5 * (-10 + -9.5) = 9.75, times scale.
                    pos.y = -0.5f * (camera.nearClipPlane + camera.farClipPlane) * scale;
                    go.transform.localPosition = pos;
                    NGUITools.SetLayer(go, LayerMask.NameToLayer("Monster"));
                }
            });
            preAvatar = avatarID;
        }
        effect.SetActive(false);
        lblEnergyValue.text = vo.cost_junior.FormatWithComma();

        itemLock.SetActive(!isUnlock());
        if (isUnlock())
        {
            lblName.width = 240;
            lblName.fontSize = 24;
            Vector3 pos = lblName.transform.localPosition;
            pos.x = 150;
            lblName.transform.localPosition = pos;
        }
        else
        {
            lblName.width = 188;
            lblName.fontSize = 20;
            Vector3 pos = lblName.transform.localPosition;
            pos.x = 171;
            lblName.transform.localPosition = pos;
        }

        // Cleared before parsing because rows are recycled and would otherwise keep the previous
        // record's rewards.
        if (datas.Count > 0) datas.Clear();
        int[][] rewards;
        vo.ParseRewardsDisplay(out rewards);
        foreach (int[] item in rewards)
            datas.Add(item);
        // The depth comes from the board as its drag panel depth plus one.
        listView.dragPanel.panel.depth = depth;
        listView.ResetPosition();
        listView.ReloadData();

        // Collapses the reward area to the tween's start height and hides the panel, so a recycled
        // row starts closed.
        tweenHeight.GetComponent<UISprite>().height = tweenHeight.from;
        this.rewards.SetActive(false);
    }

    private int preAvatar = 0;
    public ViewListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        // Reward rows are reused by listItem's Type, and new ones get initUI once. The cast below
        // expects listItem to be an IAPRewardItem.
        ViewListItem item = listView.DequeueReusableItem(listItem.Type) as ViewListItem;
        if (item == null)
        {
            item = listView.CreateNewItem(listItem);
            item.initUI();
        }
        IAPRewardItem rewardItem = item as IAPRewardItem;
        rewardItem.setItem(datas[index], index, false);
        return rewardItem;
    }

    protected virtual int GetTotalNum(GKListView listView)
    {
        if (datas == null) return 0;
        return datas.Count;
    }

    public void onItemClick()
    {
        if (rewards.activeSelf)
            onRewardBGClick();
        else if (isUnlock())
            SendMessageUpwards("clickSmallGameBoardItem", vo);
        else ToasterProxy.Instance.ShowToaster(I18n.T("toaster.unlock.dungeon.level", new Dictionary<string, object>
        {
            { "level", vo.unlock_level }
        }), "common_tanhao", 0);
    }

    private bool isUnlock()
    {
        return vo.unlock_level <= CityProxy.Instance.City.getCastleBuilding().level;
    }

    public void onRewardButtonClick()
    {
        // The panel becomes active 0.3 s after the height tween starts forward, while
        // onRewardBGClick hides it at once and reverses the tween.
        Invoke("showRewards", 0.3f);
        tweenHeight.PlayForward();
    }

    public void onRewardBGClick()
    {
        this.rewards.SetActive(false);
        tweenHeight.PlayReverse();
    }

    private void showRewards()
    {
        this.rewards.SetActive(true);
    }

    public void OnDestroy()
    {
        // Stops a pending showRewards call before the row's lists are cleared.
        CancelInvoke();
        clearData();
    }

    public virtual void clearData()
    {
        if (datas != null)
            datas.Clear();
        if (listView != null)
            listView.ReloadData();
    }
}
