/*
 * Draws one rally slot: a joined member with icon, name, troop total and rally progress, or an
 * open, locked or closed slot with a prompt. initData picks the mode from status and, for a joined
 * member still on the way, starts a once-a-second countdown. Clicking a joined slot toggles an
 * expanded view with a two-column troop grid and a second progress bar below it. That changes the
 * height getHeight reports, so the parent is asked to lay the list out again. Other clicks and the
 * end of the rally go up the hierarchy through SendMessageUpwards.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SELSAVIO.I18N;
using GKServer;
using GKClient;

public class AllianceWarRallyItem : MonoBehaviour
{
    /// <summary>
    /// Set from status in each initData call; if status matches none of the four constants, all
    /// stay false and no slot object is switched.
    /// </summary>
    private bool isJoined;
    private bool isUnlocked;
    private bool isLocked;
    private bool isClosed;
    /// <summary>
    /// True once the member counts as arrived (see setRally); arrived members get no progress bar
    /// and no countdown.
    /// </summary>
    private bool isRallied;
    /// <summary>
    /// Expanded state is not reset by initData, so a reused row keeps it across data changes.
    /// </summary>
    private bool isExtended;
    /// <summary>
    /// Sizes measured once from colliders on the first initData; bodyHeight is the collapsed row
    /// height.
    /// </summary>
    private float bodyHeight;
    private float bodyWidth;
    private float troopItemHeight;
    private float rallingPercentHeight;
    /// <summary>
    /// Padding subtracted from background heights and from the extended bar's offset.
    /// </summary>
    private const int BLANK = 8;

    public GameObject joinedObject;
    public GameObject unlockedObject;
    public GameObject lockedObject;
    public GameObject closedObject;

    public UITexture joinedIco;
    public UILabel joinedName;
    public UILabel joinedTroops;
    public UILabel joinedRallied;
    public UISlider joinedRallingPercent;
    public UILabel joinedRallingTime;
    public UIButton joinedRallingSpeed;
    public Transform joinedExtendStatus;
    public UIGrid joinedGrid;
    public AllianceWarTroopItem joinedTroopItem;
    public UISlider joinedRallingPercentExt;
    public UILabel joinedRallingTimeExt;
    public UIButton joinedRallingSpeedExt;

    public UILabel unlockedText;

    public UILabel lockedText;

    public UILabel closedText;

    public UISprite bg;
    public UISprite frame;
    private RallyMemberVO member;

    private bool isAttack;
    
    public DragonReportItem dragon;

    public void initData(RallyMemberVO member, string[] slot, int status, bool isAttack)
    {
        // bodyHeight is still 0 only before the first call, so the collider sizes and speed-up
        // button captions are set up once.
        if (bodyHeight == 0)
        {
            BoxCollider box = GetComponent<BoxCollider>();
            bodyHeight = box.size.y;
            bodyWidth = box.size.x;
            troopItemHeight = joinedTroopItem.GetComponent<BoxCollider>().size.y;
            rallingPercentHeight = joinedRallingPercentExt.GetComponent<BoxCollider>().size.y;
            joinedRallingSpeed.transform.Find("Label").GetComponent<UILabel>().text = I18n.T("common.speedup");
            joinedRallingSpeedExt.transform.Find("Label").GetComponent<UILabel>().text = I18n.T("common.speedup");
        }
        this.member = member;
        this.isAttack = isAttack;
        this.isJoined = status == AllianceWaryRallyItemVO.STATUS_JOINED;
        this.isUnlocked = status == AllianceWaryRallyItemVO.STATUS_UNLOCKED;
        this.isLocked = status == AllianceWaryRallyItemVO.STATUS_LOCKED;
        this.isClosed = status == AllianceWaryRallyItemVO.STATUS_CLOSED;

        dragon.gameObject.SetActive(false);

        if (this.isJoined)
        {
            joinedObject.SetActive(true);
            unlockedObject.SetActive(false);
            lockedObject.SetActive(false);
            closedObject.SetActive(false);
            joinedTroopItem.gameObject.SetActive(false);
            joinedRallingPercentExt.gameObject.SetActive(false);

            joinedIco.mainTexture = PlayerProxy.Instance.loadIcoTexture(this.member.player_icon);
            joinedName.text = this.member.player_name;
            joinedTroops.text = I18n.T("common.troops") + ": " + getTroopCount().FormatWithComma();

            // A negative dragon_type means no dragon; the dragon was hidden above for every
            // status.
            if (member.dragon_type >= 0)
            {
                dragon.gameObject.SetActive(true);
                dragon.SetData(member.dragon_type, member.dragon_level);
            }
        }
        else if (this.isUnlocked)
        {
            joinedObject.SetActive(false);
            unlockedObject.SetActive(true);
            lockedObject.SetActive(false);
            closedObject.SetActive(false);
            if (slot == null)
            {
                unlockedText.text = I18n.T("tap.to.join");
            }
            else
            {
                // When slot data is given, slot[1] is inserted into the join prompt.
                unlockedText.text = string.Format(I18n.T("tap.to.join.for"), slot[1]);
            }

        }
        else if (this.isLocked)
        {
            joinedObject.SetActive(false);
            unlockedObject.SetActive(false);
            lockedObject.SetActive(true);
            closedObject.SetActive(false);
            lockedText.text = I18n.T("tap.unlock.war.slot");
        }
        else if (this.isClosed)
        {
            joinedObject.SetActive(false);
            unlockedObject.SetActive(false);
            lockedObject.SetActive(false);
            closedObject.SetActive(true);
            closedText.text = I18n.T("war.slot.closed");
        }

        // setRally runs for every status because it also cancels any timer a reused row may still
        // have running.
        setRally();
        if (this.isJoined)
        {
            // Rebuilds the grid and extended bar so a row that is already expanded shows the new
            // member's troops.
            setExtends();
        }
    }

    public void OnDestroy()
    {
        if (base.IsInvoking())
        {
            base.CancelInvoke();
        }
    }

    public void OnClickItem()
    {
        if (this.isJoined)
        {
            this.isExtended = !this.isExtended;
            setExtends();
            // Only this message tolerates a missing receiver; the unlock and locked messages below
            // use Unity's default option, which logs an error when nothing handles them.
            SendMessageUpwards("refreshAllianceWarListTransform", SendMessageOptions.DontRequireReceiver);
        }
        else if (isUnlocked)
        {
            SendMessageUpwards("clickUnlockItem");
        }
        else if (isLocked)
        {
            SendMessageUpwards("clickLockedItem");
        }
    }

    public void OnClickAddSpeed()
    {
        // The speed-up item is applied to the member's march, identified by its job id.
        GKClient.Worker worker = new GKClient.Worker();
        worker.id = member.job_id;
        GetAndUseItemData data = new GetAndUseItemData(
            ItemProxy.Instance.getMarchSpeedUpItem(), worker, 
            string.Empty, null, null);
        QuickWindow.instance.Show("getanduse_item_content", data);
    }
    
    private void setExtends()
    {
        setExtendStatus();
        setGrid();
        setRallingSliderExt();
    }

    public void refreshRallyTime()
    {
        // Runs only while the main bar is shown, i.e. before arrival; e.g. start 100, end 160,
        // server 130 gives value 0.5 and 30 left. From the end on, each tick asks the parent to
        // refresh the list.
        if (joinedRallingPercent.gameObject.activeSelf)
        {
            int spendTime = member.end_time - member.start_time;
            int passTime = Mathf.Min(Settings.ServerTime - member.start_time, spendTime);
            joinedRallingPercent.value = (float)passTime / spendTime;
            joinedRallingTime.text = Formatter.FormatTime(spendTime - passTime);
            if (passTime >= spendTime)
            {
                SendMessageUpwards("refreshRallyList", SendMessageOptions.DontRequireReceiver);
            }
        }
        if (joinedRallingPercentExt.gameObject.activeSelf)
        {
            // The extended bar mirrors the main bar, so both show the same value and time.
            joinedRallingPercentExt.value = joinedRallingPercent.value;
            joinedRallingTimeExt.text = joinedRallingTime.text;
        }
    }

    private void setRally()
    {
        // Stops any timer from earlier data before deciding whether a new one is needed.
        if (base.IsInvoking())
        {
            base.CancelInvoke();
        }
        if (this.isJoined)
        {
            // Counts as arrived when there is no end time, the end time has passed, the march is
            // returning, or its subtype value is above REINFORCE.
            this.isRallied = member.end_time == 0 || Settings.ServerTime >= member.end_time
                || member.march_type == (int)MarchSubType.BACK
                || member.march_type > (int)MarchSubType.REINFORCE;
            if (this.isRallied)
            {
                joinedRallied.gameObject.SetActive(true);
                joinedRallingPercent.gameObject.SetActive(false);
                joinedRallied.text = I18n.T(isAttack ? "common.rallied" : "common.reinforcing");

                //set dragon position when has not rallying slider
                if (dragon.gameObject.activeSelf)
                {
                    dragon.transform.localPosition = new Vector3(362f, -17f, 0f);
                }
            }
            else
            {
                joinedRallied.gameObject.SetActive(false);
                joinedRallingPercent.gameObject.SetActive(true);
                base.InvokeRepeating("refreshRallyTime", 0f, 1f);

                //reset dragon position when has rallying slider
                if (dragon.gameObject.activeSelf)
                {
                    dragon.transform.localPosition = new Vector3(362f, 0f, 0f);
                }
            }
        }
    }

    private void setExtendStatus()
    {
        // The arrow sits at 0° when expanded and is turned 90° when collapsed.
        this.joinedExtendStatus.localRotation = Quaternion.Euler(new Vector3(0, 0, this.isExtended ? 0 : 90));
    }
    
    private void setGrid()
    {
        if (this.isExtended)
        {
            // Grid children are named by index, so existing ones are found with Find and reused;
            // childCount is read before any are added, so new children never count towards it.
            int childCount = joinedGrid.transform.childCount;
            int dataSize = member.troops.Count;
            int index = 0;
            foreach (KeyValuePair<string, int> keyValue in member.troops)
            {
                if (index < childCount)
                {
                    Transform t = joinedGrid.transform.Find(index.ToString());
                    if (t != null)
                    {
                        t.gameObject.SetActive(true);
                        t.GetComponent<AllianceWarTroopItem>().initData(Convert.ToInt32(keyValue.Key), keyValue.Value);
                    }
                }
                else 
                {
                    AllianceWarTroopItem item = GameObject.Instantiate(joinedTroopItem);
                    item.gameObject.name = index.ToString();
                    item.gameObject.SetActive(true);
                    joinedGrid.AddChild(item.transform);
                    item.initUI();
                    item.initData(Convert.ToInt32(keyValue.Key), keyValue.Value);
                }
                index ++;
            }
            // An odd count gets an empty filler cell (0, 0) named after the next index so the last
            // row has two cells; in the example above that is a new child 3.
            if (dataSize % 2 == 1)
            {
                if (dataSize < childCount)
                {
                    Transform t = joinedGrid.transform.Find(index.ToString());
                    if (t != null)
                    {
                        t.gameObject.SetActive(true);
                        t.GetComponent<AllianceWarTroopItem>().initData(0, 0);
                    }
                }
                else
                {
                    AllianceWarTroopItem item = GameObject.Instantiate(joinedTroopItem);
                    item.gameObject.name = index.ToString();
                    item.gameObject.SetActive(true);
                    joinedGrid.AddChild(item.transform);
                    item.initUI();
                    item.initData(0, 0);
                }
                dataSize++;
            }
            // Children left over from a longer earlier list are detached and destroyed from the
            // current index on; e.g. 2 types with 4 children removes children 2 and 3.
            if (dataSize < childCount)
            {
                for (; index < childCount; index++)
                {
                    Transform t = joinedGrid.transform.Find(index.ToString());
                    if (t != null)
                    {
                        joinedGrid.RemoveChild(t);
                        t.gameObject.SetActive(false);
                        GameObject.Destroy(t.gameObject);
                    }
                }
            }
        }
        else 
        { 
            // Collapsing only hides children so they can be reused on the next expand.
            int childCount = joinedGrid.transform.childCount;
            for (int i = 0; i < childCount; i ++)
            {
                Transform t = joinedGrid.transform.Find(i.ToString());
                if (t != null)
                {
                    t.gameObject.SetActive(false);
                }
            }
        }
        // Reposition lays out the now active cells before the background is resized to match.
        this.joinedGrid.Reposition();
        this.setBgSize();
    }

    private void setRallingSliderExt()
    {
        if (isExtended)
        {
            // The extended bar is shown only while expanded and while the member is still on the
            // way.
            if (!isRallied)
            {
                joinedRallingPercentExt.gameObject.SetActive(true);
            }
            else
            {
                joinedRallingPercentExt.gameObject.SetActive(false);
            }
        }
        else
        {
            joinedRallingPercentExt.gameObject.SetActive(false);
        }
        if (joinedRallingPercentExt.gameObject.activeSelf)
        {
            Vector3 pos = joinedRallingPercentExt.transform.localPosition;
            // Places the bar under the grid; e.g. bodyHeight 100 with two rows of 40 gives y =
            // -(100 + 80 - 8) = -172.
            pos.y = -(bodyHeight + this.getGridHeight() - BLANK);
            joinedRallingPercentExt.transform.localPosition = pos;
        }
    }
   
    private void setBgSize()
    {
        if (isExtended)
        {
            int gridHeight = Convert.ToInt32(this.getGridHeight());
            // An empty troop list keeps the collapsed height even when expanded.
            if (gridHeight == 0)
            {
                bg.height = Convert.ToInt32(bodyHeight - BLANK);
                frame.height = bg.height;
            }
            else
            {
                // Otherwise the background covers the body, the grid and, for members still on the
                // way, the extended bar.
                bg.height = Convert.ToInt32(this.getHeight() - BLANK);
                frame.height = bg.height;
            }
        }
        else
        {
            bg.height = Convert.ToInt32(bodyHeight - BLANK);
            frame.height = bg.height;
        }
    }

    /// <summary>
    /// Height the list uses to place this row; it grows only for an expanded joined member.
    /// </summary>
    public float getHeight()
    {
        float height = bodyHeight;
        if (this.isJoined)
        {
            if (this.isExtended)
            {
                height += this.getGridHeight();
                if (!this.isRallied)
                {
                    height += rallingPercentHeight;
                }
            }
        }
        return height;
    }

    public float getWidth()
    {
        return bodyWidth;
    }

    private float getGridHeight()
    {
        float gridHeight = 0;
        int dataSize = member.troops.Count;
        if (dataSize > 0)
        {
            // Two troop items per row, with integer division rounding up: 3 types gives (3 + 1) /
            // 2 = 2 rows times troopItemHeight.
            gridHeight = (dataSize + 1) / 2 * troopItemHeight;
        }
        return gridHeight;
    }

    private int getTroopCount()
    {
        // Sum of troop counts over all types, shown on the joined row.
        int _troops = 0;
        foreach (KeyValuePair<string, int> keyValue in member.troops)
        {
            _troops += keyValue.Value;
        }
        return _troops;
    }
}
