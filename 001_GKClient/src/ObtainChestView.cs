/*
 * Shows a login chest's rewards and its open button. SetData stores the chest, sets the titles,
 * parses the chest's reward data into fixed and random lists, and lays out both horizontal lists.
 * It then updates the button and moves the random list to fit the tip row. The layout shrinks and
 * centres a list of up to three entries and turns dragging off. Longer lists keep dragging on. The
 * button shows free opening, a key or a gold cost. OnOpenChest raises OpenChestHandler only when
 * one of these can pay.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using GKServer;
using GKClient;
using SELSAVIO.MVC;

[ContentID("obtain_chest_content")]
[Register(typeof(ObtainChestMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class ObtainChestView : GKContent {
    /// <summary>
    /// This is a plain Action field rather than an event. The mediator attaches to it with += and
    /// removes itself with -=.
    /// </summary>
    public Action<LoginChestVO> OpenChestHandler;
    public UILabel lblTitle;
    public UISprite spTitleBG;
    public UILabel lblFixTitle;
    public UILabel lblRandTitle;
    public ActivityLoginItem itemTemplate;
    public GKListView fixListView;
    public UISprite fixListBg;
    public GKListView randListView;
    public UISprite randListBg;
    public UIButton btnChest;
    public UILabel lblBtn;
    public UILabel lblCount;
    public UISprite imgKey;
    public UISprite fixEmpty;
    public UISprite randEmpty;
    public UILabel lblRandomTip;
    public GameObject randTipGroup;
    LoginChestVO chest;
    /// <summary>
    /// Public because the mediator reads it to decide which received rewards are fixed.
    /// </summary>
    public List<AttackMonsterItemVo> fixItemList = new List<AttackMonsterItemVo>();
    public List<AttackMonsterItemVo> randItemList = new List<AttackMonsterItemVo>();

    /// <summary>
    /// The designed clip region and list position. They are captured on the first layout, and a
    /// zero value means nothing has been captured yet.
    /// </summary>
    private Vector4 fixclipRegion = Vector4.zero;
    private Vector4 fixclipPosition = Vector4.zero;

    private Vector4 randclipRegion = Vector4.zero;
    private Vector4 randclipPosition = Vector4.zero;
    
	public void SetData(LoginChestVO chest) {
        this.chest = chest;

        fixEmpty.gameObject.SetActive(false);
        randEmpty.gameObject.SetActive(false);
        lblTitle.text = I18n.T("common." + chest.ChestName + ".chest");
        
        // The title background is 213 units wider than the title text.
        spTitleBG.width = lblTitle.width + 213;
        
        lblFixTitle.text = I18n.T("common.merchant.station.income.fix");
        lblRandTitle.text = I18n.T("common.merchant.station.income.random");
        
        ParseReward();
        UpdateFixListView();
        UpdateRandListView();			
        UpdateButton();

        // Super chests never show the tip. Other chests show it only while LeftMoreTimes is above
        // 0.
        if (chest.chest_type == (int)LoginChestType.SUPERCHEST) {
            randTipGroup.SetActive(false);
        } else {
            randTipGroup.SetActive(chest.LeftMoreTimes > 0);
            lblRandomTip.text = I18n.T("tip.chest.must.times", new Dictionary<string, object>{{"times", chest.LeftMoreTimes}});

        }

        var pos = randListView.transform.localPosition;
        var randListBgpos = randListBg.transform.localPosition;
        // With the tip visible, the random list and its background move 15 units lower: the list
        // goes to -365 instead of -350 and the background to -418 instead of -403. The background
        // stays 53 units below the list either way. activeInHierarchy also depends on the parents
        // being active.
        if (randTipGroup.activeInHierarchy) {
            pos.y = -365;
            randListBgpos.y = -418;
        } else {
            pos.y = -350;
            randListBgpos.y = -403;
        }
        randListView.transform.localPosition = pos;
        randListBg.transform.localPosition = randListBgpos;
    }
    
    /// <summary>
    /// A metal chest counts silver keys and every other type counts gold keys. A player who holds
    /// no such item counts as 0.
    /// </summary>
    int ItemCount {
        get {
            ItemVO itemVO = null;
            if (chest.chest_type == (int)LoginChestType.METALCHEST) {
                itemVO = ItemProxy.Instance.getPlayerItemVO(CommConst.PROP_SILVERKEY_ID);
            } else {
                itemVO = ItemProxy.Instance.getPlayerItemVO(CommConst.PROP_GOLDKEY_ID);
            }
            return itemVO == null ? 0 : itemVO.count;
        }
    }
    
    private void ParseReward() {
        fixItemList.Clear();
		randItemList.Clear();

		// chest.rewardData is turned into a JSON array of rows by Utils.ParseCSVArray. Each row
		// holds a type, an id, a [min, max] pair and a fourth value.
		string json = Utils.ParseCSVArray(chest.rewardData);
		var rows = JsonUtil.ToObject<object[][]>(json);
		foreach (var row in rows) {
            int reward_type = Convert.ToInt32(row[0]);
            int reward_id = Convert.ToInt32(row[1]);
            var reward_range = row[2] as int[];
            int reward_min = reward_range[0];
            int reward_max = reward_range[1];
            // A fourth value below 100 makes the row random. Example: [type, id, [5, 10], 30] goes
            // to the random list with count 5, while the same row with 100 goes to the fixed list
            // with sCount 5 and tCount 10.
            bool randReward = Convert.ToInt32(row[3]) < 100;
            
            var itemVO = new AttackMonsterItemVo();
            itemVO.type = (RewardTypeConstants)reward_type;
            // Only item and resource rewards get an icon. Other reward types leave ico and desc
            // unset.
            if (itemVO.type == RewardTypeConstants.ITEM) {
                itemVO.item = ItemProxy.Instance.getGdsItemVO(reward_id);
                itemVO.ico = itemVO.item.getIcoPath();
            } else if (itemVO.type == RewardTypeConstants.RESOURCE) {
                itemVO.ico = ResourceManager.Instance.GetResourceIco((ResourceConstants)reward_id);
                itemVO.desc = Utils.getResourceTypeName(reward_id);
            }
                
            if (randReward) {
                itemVO.count = reward_min;
                itemVO.sCount = 0;
                itemVO.tCount = 0;
                randItemList.Add(itemVO);
            } else {
                itemVO.count = 0;
                itemVO.sCount = reward_min;
                itemVO.tCount = reward_max;
                fixItemList.Add(itemVO);
            }
		}
    }
    
    private void UpdateFixListView() {
        fixListView.itemForRowAtIndexPath = GetFixItems;
        fixListView.numOfRows = GetFixTotal;
        // The designed clip region is captured only on the first call. Later shrinking for short
        // lists then cannot overwrite it.
        if (fixclipRegion == Vector4.zero) {
            fixclipRegion = fixListView.dragPanel.panel.baseClipRegion;
            fixclipPosition = fixListView.transform.localPosition;
        }
        UpdateListView(fixItemList, fixListView, fixclipRegion, fixclipPosition, fixEmpty);
    }

    private void UpdateRandListView() {
        randListView.itemForRowAtIndexPath = GetRandItems;
        randListView.numOfRows = GetRandTotal;
        if (randclipRegion == Vector4.zero) {
            randclipRegion = randListView.dragPanel.panel.baseClipRegion;
            randclipPosition = randListView.transform.localPosition;
        }
        UpdateListView(randItemList, randListView, randclipRegion, randclipPosition, randEmpty);
    }


    /// <summary>
    /// Shows the empty sprite instead of an empty list. For 1 to 3 entries it fits the clip to the
    /// entries' total width. If that width reaches the designed width (clipRegion.z), the designed
    /// clip and position are restored. Otherwise the list is narrowed and shifted right by half the
    /// width it lost. Example: cellWidth 150 with 2 entries gives 300, so a 500-wide clip moves the
    /// list 100 right and becomes 300 wide, centred at x 150. A repeat call with the same count
    /// shifts by 0.
    /// </summary>
    private void UpdateListView(List<AttackMonsterItemVo> items, GKListView listView, Vector4 clipRegion, Vector4 clipPosition, UISprite empty) {
        if (items.Count == 0) {
            empty.gameObject.SetActive(true);
            listView.gameObject.SetActive(false);
        } else {
            empty.gameObject.SetActive(false);
            listView.gameObject.SetActive(true);
            var count = items.Count;
            if (count <= 3) {
                var currentClip = listView.dragPanel.panel.baseClipRegion;
                var totalWidth = count * listView.cellWidth;
                if (totalWidth >= clipRegion.z) {
                    listView.transform.localPosition = clipPosition;
                    listView.dragPanel.panel.baseClipRegion = clipRegion;
                    var boxCollider = listView.GetComponent<BoxCollider>();
                    // The collider is set to match the clip, with a left edge at 0, so only the
                    // visible entries take input.
                    boxCollider.center = new Vector3(clipRegion.z * 0.5f, clipRegion.y, 0);
                    boxCollider.size = new Vector3(clipRegion.z, clipRegion.w, 1);
                } else {
                    var newX = totalWidth * 0.5f;
                    var pos = listView.transform.localPosition;
                    pos.x += (currentClip.z - totalWidth) * 0.5f;
                    listView.transform.localPosition = pos;
                    listView.dragPanel.panel.baseClipRegion = new Vector4(newX, currentClip.y, totalWidth, currentClip.w);
                    var boxCollider = listView.GetComponent<BoxCollider>();
                    boxCollider.center = new Vector3(newX, currentClip.y, 0);
                    boxCollider.size = new Vector3(totalWidth, currentClip.w, 1);

                }
                // Dragging is off for three entries or fewer, because they fit without scrolling.
                // More than three entries only turn dragging back on.
                listView.dragPanel.enabled = false;
            } else {
                listView.dragPanel.enabled = true;
            }
            listView.ReloadData();
        }
    }
    
    /// <summary>
    /// Reuses a pooled ActivityLoginItem when one is free, otherwise builds one from itemTemplate.
    /// Both lists share the same template.
    /// </summary>
    private IListItem GetFixItems(GKListView listView, int index) {
        var item = listView.DequeueReusableItem(ActivityLoginItem.TypeName) as ActivityLoginItem;
        if (item == null) {
            item = listView.CreateNewItem(itemTemplate) as ActivityLoginItem;
        }
        item.initData(fixItemList[index]);
        return item;
    }
    
    private int GetFixTotal(GKListView listView){ 
        return fixItemList.Count;
    }

    private IListItem GetRandItems(GKListView listView, int index) {
        var item = listView.DequeueReusableItem(ActivityLoginItem.TypeName) as ActivityLoginItem;
        if (item == null) {
            item = listView.CreateNewItem(itemTemplate) as ActivityLoginItem;
        }
        item.initData(randItemList[index]);
        return item;
    }
    
    private int GetRandTotal(GKListView listView){ 
        return randItemList.Count;
    }
    
    /// <summary>
    /// The checks run in priority order: free opening first, then a key held by the player, then a
    /// gold cost. Mediator notifications also call this when items or resources change.
    /// </summary>
    public void UpdateButton() {
        
        if (chest.IsFreeOpen) {
            lblBtn.text = I18n.T("common.freeopen");
            lblCount.text = string.Empty;
            imgKey.gameObject.SetActive(false);
        } else if (ItemCount > 0) {
            lblBtn.text = string.Empty;
            lblCount.text = "X 1";
            imgKey.gameObject.SetActive(true);
            if (chest.chest_type == (int)LoginChestType.METALCHEST) {
                imgKey.spriteName = "silverkey";
            } else {
                imgKey.spriteName = "goldkey";
            }
            AdjustImg();
        } else {
            lblBtn.text = string.Empty;
            imgKey.gameObject.SetActive(true);
            imgKey.spriteName = "ico_gold";
            lblCount.text = chest.NeedGold.ToString();
            AdjustImg();
        }
    }

    /// <summary>
    /// Sets the label's x to half its width, so that with centred pivots its left edge sits at 0.
    /// The icon is placed directly to its left. Example: a label 40 wide goes to x 20, and an icon
    /// 30 wide goes to 20 - 35 = -15, ending at 0.
    /// </summary>
    protected void AdjustImg() {
        Vector3 pos = lblCount.transform.localPosition;
        pos.x = lblCount.width * 0.5f;
        lblCount.transform.localPosition = pos;

        pos = imgKey.transform.localPosition;
        pos.x = lblCount.transform.localPosition.x - (lblCount.width + imgKey.width) * 0.5f;
        imgKey.transform.localPosition = pos;
    }
    
    public void OnOpenChest() {
        // Uses the same order as the button: free, then a key, then enough gold. If none of these
        // holds, nothing is raised.
        if (chest.IsFreeOpen || ItemCount > 0 || PlayerProxy.Instance.HasEnoughGold (chest.NeedGold)) {
            OpenChestHandler(chest);
        }
    }
}
