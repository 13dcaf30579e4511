/*
 * Shows one collapsible alliance rank group: a title row with the rank and member count, and a
 * grid of member items shown only while expanded. setData stores the member list, and refreshData
 * then updates the count, the expand toggles and the grid. onClickTitle flips the expanded state
 * and rebuilds the grid. Grid children are looked up by their index name, cloned from the
 * allianceMembersItem template on demand, and destroyed when there are more children than members.
 * After each rebuild the grid collider and background are resized to the expanded height.
 */
using UnityEngine;
using System.Collections.Generic;
using I18N = SELSAVIO.I18N.I18n;

public class AllianceRank : MonoBehaviour
{
    public UILabel rankLabel;
    public UILabel numberLabel;
    public GameObject extendClose;
    public GameObject extendOpen;
    public UIGrid grid;
    public UISprite titleSprite;
    public AllianceMembersItem allianceMembersItem;
    public UISprite gridBg;
    public UISprite gridFrame;
    /// <summary>
    /// Add and remove change this list in place. It stays unset when setData receives null, so
    /// refreshData and the member lookups expect an earlier setData with a list.
    /// </summary>
    public List<GKServer.AllianceMemberVO> members { get; set; }
	public GameObject hasMemebers;

    private bool isExtend = false;
    private int position;
    public long allianceID { get; set; }
    /// <summary>
    /// Number of members the grid shows. refreshData sets it from members.Count, and the grid,
    /// height and menu methods read it.
    /// </summary>
    private int count = 0;
    private int titleWidth;
    private int titleHeight;

    /// <summary>
    /// Uses the member template's collider size as the grid cell size, so cells match the items
    /// placed in them.
    /// </summary>
    public void Awake()
    {
        titleWidth = titleSprite.width;
        titleHeight = titleSprite.height;
        Vector3 size = allianceMembersItem.GetComponent<BoxCollider>().size;
        grid.cellWidth = size.x;
        grid.cellHeight = size.y;
    }

    /// <summary>
    /// Resets to collapsed, which deactivates the existing grid children, then closes any open item
    /// menus.
    /// </summary>
    public void initData(int type)
    {
        isExtend = false;
        setExtend();
        setGrid(type);
        hideMenus();
    }

    public void setData(List<GKServer.AllianceMemberVO> members, int defaultPosition, int type)
    {
        // A null list only resets count; labels, members and grid are left as they were.
        if (members == null)
        {
            count = 0;
            return;
        }

        // Rank and alliance come from the first member; an empty list uses defaultPosition and
        // keeps the previous allianceID.
        if (members.Count > 0)
        {
            allianceID = members[0].alliance_id;
            position = members[0].alliance_pos;
        }
        else
        {
            position = defaultPosition;
        }
        this.members = members;
		// A positive position shows the formatted rank; zero or below shows the "new" text.
		rankLabel.text = position > 0 ? string.Format(I18N.T("common.rank.value"), position) : I18N.T("common.new");
        refreshData(type);
    }

    public void setNumber(int count)
    {
        numberLabel.text = count.FormatWithComma();
		hasMemebers.SetActive(count>0);
    }

    private void setExtend()
    {
        extendClose.SetActive(isExtend);
        extendOpen.SetActive(!isExtend);
    }

    /// <summary>
    /// Expanded: children named "0" to count-1 are reused for the members, surplus children are
    /// removed and destroyed, and missing ones are cloned. With 3 children and 5 members, children
    /// 0-2 are reinitialized, then items "3" and "4" are created. Collapsed: children are only
    /// deactivated and kept for reuse.
    /// </summary>
    public void setGrid(int type)
    {
        if (isExtend)
        {
            int childrenCount = grid.transform.childCount;
            int i = 0;
            for (i = 0; i < childrenCount; i++)
            {
                // Lookup is by name, which relies on each item being named with its index when it
                // is created below.
                Transform child = grid.transform.Find(i.ToString());
                if (child != null)
                {
                    if (i < count)
                    {
                        child.gameObject.SetActive(true);
                        AllianceMembersItem item = child.GetComponent<AllianceMembersItem>();
                        item.initData(members[i], i, type);
                    }
                    else
                    {
                        grid.RemoveChild(child);
                        child.gameObject.SetActive(false);
                        GameObject.Destroy(child.gameObject);
                    }
                }
            }

            // The loop continues from i = childrenCount, so it creates only the missing items.
            if (count > childrenCount)
            {
                for (; i < count; i++)
                {
                    AllianceMembersItem item = GameObject.Instantiate(allianceMembersItem);
                    item.gameObject.name = i.ToString();
                    grid.AddChild(item.transform);
                    item.initUI();
                    item.initData(members[i], i, type);
                }
            }
        }
        else
        {
            int childrenCount = grid.transform.childCount;
            for (int i = 0; i < childrenCount; i++)
            {
                Transform child = grid.transform.Find(i.ToString());
                if (child != null)
                {
                    child.gameObject.SetActive(false);
                }
            }
        }

        grid.Reposition();

        // The collider spans the title width and, when expanded, the grid height (getHeight minus
        // the title). The center is half the size with a negative y, so the box hangs below the
        // origin; a grid height of 240 gives center.y -120.
        BoxCollider collider = grid.GetComponent<BoxCollider>();
        Vector3 center = collider.center;
        Vector3 size = collider.size;
        size.x = titleWidth;
        if (isExtend)
        {
            size.y = getHeight() - titleHeight;
        }
        else
        {
            size.y = 0;
        }
        center.x = size.x * 0.5f;
        center.y = -size.y * 0.5f;
        collider.size = size;
        collider.center = center;
        setGridBgSize();
    }

    public void refreshData(int type)
    {
        count = members.Count;
        setNumber(count);
        setExtend();
        setGrid(type);
    }

    public void onClickTitle(int type)
    {
        isExtend = !isExtend;
        setExtend();
        setGrid(type);
    }

    public float getHeight()
    {
        float height = titleHeight;
        if (isExtend && count > 0)
        {
            height += getGridHeight();
        }
        return height;
    }

    private void setGridBgSize()
    {
        if (isExtend)
        {
            int height = System.Convert.ToInt32(getGridHeight());
            if (height == 0)
            {
                gridBg.gameObject.SetActive(false);
                gridFrame.gameObject.SetActive(false);
            }
            else
            {
                gridBg.gameObject.SetActive(true);
                gridFrame.gameObject.SetActive(true);
                // The width covers a full row (cell width times maxPerLine); the frame is 6 units
                // taller than the background.
                int width = System.Convert.ToInt32(grid.cellWidth * grid.maxPerLine);
                gridBg.width = width;
                gridBg.height = height;
                gridFrame.width = width;
                gridFrame.height = height + 6;
            }
        }
        else
        {
            gridBg.gameObject.SetActive(false);
            gridFrame.gameObject.SetActive(false);
        }
    }

    private float getGridHeight()
    {
        if (isExtend && count > 0)
        {
            // Two members per row, rounded up by (count+1)>>1, so 5 members give 3 rows of
            // cellHeight.
            return (((count + 1) >> 1) * grid.cellHeight);
        }
        return 0;
    }

    public void hideItemMenus()
    {
        if (!isExtend || count == 0)
        {
            return;
        }
    }

    private void hideMenus()
    {
        int childrenCount = grid.transform.childCount;
        for (int i = 0; i < childrenCount; i++)
        {
            Transform child = grid.transform.GetChild(i);
            AllianceMembersItem item = child.GetComponent<AllianceMembersItem>();
            if (item != null)
            {
                item.hideMenu();
            }
        }
    }

    /// <summary>
    /// Only visible members need refreshing, so collapsed or empty groups return early.
    /// </summary>
    public void RefreshAppointStatus()
    {
        if (!isExtend || count == 0)
        {
            return;
        }

        int childrenCount = grid.transform.childCount;
        for (int i = 0; i < childrenCount; i++)
        {
            Transform child = grid.transform.GetChild(i);
            AllianceMembersItem item = child.GetComponent<AllianceMembersItem>();
            if (item != null)
            {
                item.RefreshAppointStatus();
            }
        }
    }

    /// <summary>
    /// Matches by member id and removes only the first match, then refreshes the count and grid; an
    /// unknown id changes nothing.
    /// </summary>
    public void RemoveMember(long id, int type)
    {
        GKServer.AllianceMemberVO tempTarget = members.Find(m => { return m.id == id;});
        if (tempTarget != null)
        {
            members.Remove(tempTarget);
            refreshData(type);
        }
    }

    public GKServer.AllianceMemberVO FindMember(long id)
    {
        return members.Find(m => { return m.id == id; });
    }

    /// <summary>
    /// Works like RemoveMember but returns the removed member, or null when absent, so it can be
    /// passed to AddMember on another group.
    /// </summary>
    public GKServer.AllianceMemberVO GetAndRemoveMember(long id, int type)
    {
        GKServer.AllianceMemberVO target = members.Find(m => { return m.id == id; });
        if (target != null)
        {
            members.Remove(target);
            refreshData(type);
        }
        return target;
    }

    /// <summary>
    /// There is no duplicate check; the member is appended and the grid is rebuilt.
    /// </summary>
    public void AddMember(GKServer.AllianceMemberVO memberVO, int type)
    {
        members.Add(memberVO);
        refreshData(type);
    }
}
