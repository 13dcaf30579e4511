/*
 * One row of the reinforcement slot list, in one of three modes: unlocked (an open or reserved
 * slot), locked, or joined (a member). Each Set call turns on the matching child, sets the mode
 * flags and reapplies the expand layout. A joined row can expand into a grid of troop items, and
 * its backgrounds grow by GetHeight. Taps are sent with SendMessageUpwards to the parent's
 * clickUnlockItem, clickLockedItem or refreshAllianceWarListTransform. The expanded state is
 * stored on the member object, so it survives when the list reuses the row.
 */
using UnityEngine;
using System.Collections.Generic;

public class AllianceTerritoryInfoListItem : ViewListItem
{
    /// <summary>
    /// Pool key that DequeueReusableItem uses in AllianceTerritoryInfo.GetItems; Type returns it.
    /// </summary>
    public static string TypeName = "AllianceTerritoryInfoListItem";
    public System.Action OnTapJoinHandler;
    public GameObject unlockedObject;
    public UILabel lblJoin;
    public GameObject lockedObject;
    public UILabel lockedText;
    public GameObject joinedObject;
    public UITexture joinedIco;
    public UILabel joinedName;
    public UILabel joinedTroops;
    public UILabel joinedRallied;
    public AllianceWarTroopItem joinedTroopItem;
    /// <summary>
    /// Extra padding added to the backgrounds only when the row is expanded.
    /// </summary>
    public const int OFFSET = 10;
    public Transform joinedExtendStatus;
    public UIGrid joinedGrid;
    public UISprite frame;
    public UISprite bg;
    public UISprite inbg;
    public DragonReportItem dragon;


    AllianceBuildingMember member;
    float bodyWidth;
    float bodyHeight;
    float troopItemHeight = 0;
    float rallingPercentHeight = 0;

    /// <summary>
    /// After any Set call exactly one of these is true; OnTapJoin reads them.
    /// </summary>
    bool isUnlocked = false;
    bool isJoined = false;
    bool isLocked = false;

    /// <summary>
    /// Collapsed heights; when expanded, GetHeight plus OFFSET is added to each.
    /// </summary>
    int frameHeight = 150;
    int inbgHeight = 135;

    public override string Type
    {
        get
        {
            return TypeName;
        }
    }

    /// <summary>
    /// Troop item copies kept between expansions; the list only grows.
    /// </summary>
    List<AllianceWarTroopItem> itemList = new List<AllianceWarTroopItem>();
    /// <summary>
    /// Sizes are read from the colliders once, guarded by bodyHeight still being 0.
    /// </summary>
    public void Awake()
    {
        if (bodyHeight == 0)
        {
            BoxCollider collider = GetComponent<BoxCollider>();
            bodyWidth = collider.size.x;
            bodyHeight = collider.size.y;
            troopItemHeight = joinedTroopItem.GetComponent<BoxCollider>().size.y;
        }

    }

    /// <summary>
    /// An empty name gives the generic "tap to join" text; otherwise the name is formatted into the
    /// reserved-slot text.
    /// </summary>
    public void SetUnLockedData(string playerName = "")
    {
        unlockedObject.SetActive(true);
        joinedObject.SetActive(false);
        lockedObject.SetActive(false);
        if (string.IsNullOrEmpty(playerName))
        {
            lblJoin.text = 
                SELSAVIO.I18N.I18n.T("tap.to.join");
        }
        else
        {
            lblJoin.text = string.Format
                (SELSAVIO.I18N.I18n.T("tap.to.join.for"),playerName);
        }
        
        isUnlocked = true;
        isJoined = isLocked = false;
        CancelInvokeTime();
    }

    public void SetLockedData()
    {
        lockedObject.SetActive(true);
        joinedObject.SetActive(false);
        unlockedObject.SetActive(false);
        lockedText.text = SELSAVIO.I18N.I18n.T("tap.unlock.war.slot");
        isLocked = true;
        isUnlocked = isJoined = false;
        CancelInvokeTime();
    }

    /// <summary>
    /// The icon id is parsed from player_icon with Convert.ToInt32. A marching member shows its own
    /// status text, and any other member shows the building's status text. The dragon is shown when
    /// dragon_type is 0 or more.
    /// </summary>
    public void SetJoinedData(AllianceBuildingMember member,string statusDesc)
    {
        this.member = member;
        joinedObject.SetActive(true);
        unlockedObject.SetActive(false);
        lockedObject.SetActive(false);
        
        joinedIco.mainTexture = PlayerProxy.Instance.loadIcoTexture(System.Convert.ToInt32(this.member.player_icon));
        joinedName.text = this.member.player_name;
        joinedTroops.text = SELSAVIO.I18N.I18n.T("common.troops") + ": " + member.TroopCount.FormatWithComma();

        if (member.IsMarching)
        {
            joinedRallied.text = member.statusDesc;
        }
        else
        {
            joinedRallied.text = statusDesc;
        }
        // The template troop item stays hidden; setGrid shows its copies in itemList.
        joinedTroopItem.gameObject.SetActive(false);
        
        isJoined = true;
        isUnlocked = isLocked = false;
        setRefreshTime();

        if (member.dragon_type >= 0)
        {
            dragon.gameObject.SetActive(true);
            dragon.SetData(member.dragon_type, member.dragon_level);
        }
        else
        {
            dragon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// This also reapplies setExtends, so every Set call resizes the row for its mode.
    /// </summary>
    private void CancelInvokeTime()
    {
        setExtends();
        if (IsInvoking("UpdateJoinTime"))
        {
            CancelInvoke("UpdateJoinTime");
        }
    }


    /// <summary>
    /// The timer is cancelled first so a reused row does not stack timers; then one tick runs at
    /// once and the rest run each second.
    /// </summary>
    void setRefreshTime()
    {
        CancelInvokeTime();
        UpdateJoinTime();
        InvokeRepeating("UpdateJoinTime", 0, 1f);
    }
    /// <summary>
    /// Ticking stops once the member's leftTime reaches 0.
    /// </summary>
    public void UpdateJoinTime()
    {
        if (member.leftTime > 0)
        {
        }
        else
        {
            CancelInvokeTime();
            
        }
    }

    public void OnClickAddSpeed()
    {
        GKClient.Worker worker = new GKClient.Worker();
        worker.id = member.job_id;
        var data = new GetAndUseItemData(ItemProxy.Instance.getMarchSpeedUpItem(), worker);
        QuickWindow.instance.Show("getanduse_item_content", data);
    }

    /// <summary>
    /// SendMessageUpwards with no options requires a receiver, and Unity logs an error when no
    /// parent has clickUnlockItem or clickLockedItem. A joined row flips the member's isExtended
    /// and asks the parent to reload so row heights are recomputed.
    /// </summary>
    public void OnTapJoin()
    {
        if (isUnlocked)
        {
            SendMessageUpwards("clickUnlockItem");
            return;
        }
        if(isJoined){
            member.isExtended = !member.isExtended;
            setExtends();
            SendMessageUpwards("refreshAllianceWarListTransform",SendMessageOptions.DontRequireReceiver);
        }
        if(isLocked){
            SendMessageUpwards("clickLockedItem");
        }
    }

    void setExtends()
    {
        setExtendStatus();
        setGrid();
        setRallingSliderExt();
    }

    /// <summary>
    /// True only for joined rows whose member is expanded, so reused unlocked and locked rows
    /// always lay out collapsed.
    /// </summary>
    bool isExtended
    {
        get
        {
            if (member == null) return false;
            return member.isExtended && isJoined;
        }
    }

    void setExtendStatus()
    {
        // The arrow is at 0 degrees when expanded and at 90 degrees when collapsed.
        joinedExtendStatus.localRotation = Quaternion.Euler(new Vector3(0, 0, isExtended ? 0 : 90));
    }

    /// <summary>
    /// All pooled items are hidden first. Then each troops entry, keyed by a numeric string, fills
    /// the pooled item at the same index, or a new copy of the template is added to the grid and
    /// the pool. Example: 3 entries and 2 pooled items reuse 2 and create 1.
    /// </summary>
    void setGrid()
    {
        if (isExtended)
        {
            foreach (AllianceWarTroopItem item in itemList)
            {
                item.gameObject.SetActive(false);
            }
            joinedGrid.gameObject.SetActive(true);
            int itemCount = itemList.Count;
            int troopCount = member.troops.Count;
            int index = 0;
            foreach (KeyValuePair<string, int> pair in member.troops)
            {
                AllianceWarTroopItem item = null;
                if (index < itemCount)
                {
                    item = itemList[index];
                    item.gameObject.SetActive(true);
                }
                else
                {
                    item = GameObject.Instantiate(joinedTroopItem);
                    item.gameObject.SetActive(true);
                    joinedGrid.AddChild(item.transform);
                    item.initUI();
                    itemList.Add(item);
                }
                item.initData(System.Convert.ToInt32(pair.Key), pair.Value);
                ++index;
            }
        }
        else
        {
            joinedGrid.gameObject.SetActive(false);
            foreach (AllianceWarTroopItem item in itemList)
            {
                item.gameObject.SetActive(false);
            }
        }
        joinedGrid.Reposition();
        setBgSize();
    }

    void setBgSize()
    {
        if (isExtended)
        {
            int height = System.Convert.ToInt32(AllianceTerritoryInfoListItem.GetHeight(member));
            bg.height = frameHeight + height + OFFSET;
            frame.height = frameHeight + height + OFFSET;
            inbg.height = inbgHeight + height + OFFSET;
        }
        else
        {
            // The chained assignment sets both bg and frame to frameHeight.
            bg.height = 
            frame.height = frameHeight;
            inbg.height = inbgHeight;
        }
    }

    void setRallingSliderExt()
    {
        if (isExtended)
        {

        }
        else
        {

        }
    }

    /// <summary>
    /// Returns 0 unless the member is expanded. Troop types are laid out two per 88-unit line,
    /// rounded up: 3 types give (3+1)/2 = 2 lines, or 176, so the row's bg becomes 150+176+10 =
    /// 336.
    /// </summary>
    public static float GetHeight(AllianceBuildingMember member)
    {
        int height = 0;
        if (member == null || member.isExtended == false) return height;
        int troopCount = member.troops.Count;
        int lineCount = (troopCount + 1) / 2;
        return height + 88 * lineCount;
    }
}
