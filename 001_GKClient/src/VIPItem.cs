/*
 * One page of the VIP list, comparing privileges between a current level and a next level. initUI
 * must run first: it allocates the shared row counter, hides the template row, records the scroll
 * panel's starting y and wires the shadow callbacks. initData then clears the grid, looks up both
 * levels' service rows and calls addItem for privilege slots 16 down to 1. Each slot whose
 * next-level id and amount are both nonzero becomes a row. Afterwards the drag collider is sized
 * to the rows, the scroll panel goes back to its recorded position, and drag starts are sent
 * upward as VIPItemDragStarted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;

public class VIPItem : ViewListItem
{
	public static string TypeName = "VIPItem";
	public UILabel currLevel;
	public UILabel nextLevel;
	public UIDragScrollView dragView;
	public UIGrid grid;
	public VIPPrivilegeItem tempItem;
	public UIScrollView scrollView;
	public GKListViewShadow shadow;

	/// <summary>
	/// Single-element array so that addItem can advance the row counter shared with initData;
	/// index[0] is also the name given to ordered rows.
	/// </summary>
	private int[] index;
	/// <summary>
	/// Start y of the scroll panel, captured once in initUI and restored by every initData, so a
	/// reused page starts from the same place.
	/// </summary>
	private float resPanelY;
	/// <summary>
	/// Number of rows added in the current initData; GetBottomItemHeight multiplies it by the cell
	/// height.
	/// </summary>
	private int count;

	public override string Type
	{
		get{ return TypeName; }
	}
	
	public override void initUI()
	{
		index = new int[1];
		tempItem.valueNew.text = I18n.T ("common.new");
		tempItem.gameObject.SetActive (false);
		resPanelY = dragView.transform.parent.localPosition.y;
		this.transform.Reset ();

        shadow.GetTopItemY = GetTopItemY;
        shadow.GetBottomItemY = GetBottomItemY;
        shadow.GetBottomItemHeight = GetBottomItemHeight;
	}

	public void initData(int currLevel, int nextLevel)
	{
		if (GDSManager.Instance == null) {
			return;
		}
		// DestroyImmediate lowers childCount at once; a deferred Destroy would leave the children
		// in place and this loop would never end.
		while (grid.transform.childCount > 0) {
			GameObject.DestroyImmediate(grid.transform.GetChild(0).gameObject);
		}
		string levelTip = I18n.T ("common.vip");
		this.currLevel.text = levelTip + " " + currLevel;
		this.nextLevel.text = levelTip + " " + nextLevel;

		List<VIPServiceGDS> list = GDSManager.Instance.vipServiceGDS;
		// Both levels must exist in vipServiceGDS, because Find returns null otherwise and the
		// addItem calls dereference curr and next.
		VIPServiceGDS curr = list.Find (v => (v.VIP_LV == currLevel));
		VIPServiceGDS next = list.Find (v => (v.VIP_LV == nextLevel));
		index [0] = 0;
		count = 0;

        // Slots are visited from 16 down to 1, and together with the renaming in addItem this sets
        // the name each row gets.
        addItem(curr.VIP_PRIVILEGE_16, curr.VIP_PRIVILEGE_NUM_16, next.VIP_PRIVILEGE_16, next.VIP_PRIVILEGE_NUM_16, index);
        addItem(curr.VIP_PRIVILEGE_15, curr.VIP_PRIVILEGE_NUM_15, next.VIP_PRIVILEGE_15, next.VIP_PRIVILEGE_NUM_15, index);
        addItem(curr.VIP_PRIVILEGE_14, curr.VIP_PRIVILEGE_NUM_14, next.VIP_PRIVILEGE_14, next.VIP_PRIVILEGE_NUM_14, index);
        addItem(curr.VIP_PRIVILEGE_13, curr.VIP_PRIVILEGE_NUM_13, next.VIP_PRIVILEGE_13, next.VIP_PRIVILEGE_NUM_13, index);
        addItem(curr.VIP_PRIVILEGE_12, curr.VIP_PRIVILEGE_NUM_12, next.VIP_PRIVILEGE_12, next.VIP_PRIVILEGE_NUM_12, index);
        addItem(curr.VIP_PRIVILEGE_11, curr.VIP_PRIVILEGE_NUM_11, next.VIP_PRIVILEGE_11, next.VIP_PRIVILEGE_NUM_11, index);
        addItem(curr.VIP_PRIVILEGE_10, curr.VIP_PRIVILEGE_NUM_10, next.VIP_PRIVILEGE_10, next.VIP_PRIVILEGE_NUM_10, index);
        addItem(curr.VIP_PRIVILEGE_9, curr.VIP_PRIVILEGE_NUM_9, next.VIP_PRIVILEGE_9, next.VIP_PRIVILEGE_NUM_9, index);
        addItem(curr.VIP_PRIVILEGE_8, curr.VIP_PRIVILEGE_NUM_8, next.VIP_PRIVILEGE_8, next.VIP_PRIVILEGE_NUM_8, index);
        addItem(curr.VIP_PRIVILEGE_7, curr.VIP_PRIVILEGE_NUM_7, next.VIP_PRIVILEGE_7, next.VIP_PRIVILEGE_NUM_7, index);
        addItem(curr.VIP_PRIVILEGE_6, curr.VIP_PRIVILEGE_NUM_6, next.VIP_PRIVILEGE_6, next.VIP_PRIVILEGE_NUM_6, index);
        addItem(curr.VIP_PRIVILEGE_5, curr.VIP_PRIVILEGE_NUM_5, next.VIP_PRIVILEGE_5, next.VIP_PRIVILEGE_NUM_5, index);
        addItem(curr.VIP_PRIVILEGE_4, curr.VIP_PRIVILEGE_NUM_4, next.VIP_PRIVILEGE_4, next.VIP_PRIVILEGE_NUM_4, index);
        addItem(curr.VIP_PRIVILEGE_3, curr.VIP_PRIVILEGE_NUM_3, next.VIP_PRIVILEGE_3, next.VIP_PRIVILEGE_NUM_3, index);
        addItem(curr.VIP_PRIVILEGE_2, curr.VIP_PRIVILEGE_NUM_2, next.VIP_PRIVILEGE_2, next.VIP_PRIVILEGE_NUM_2, index);
        addItem(curr.VIP_PRIVILEGE_1, curr.VIP_PRIVILEGE_NUM_1, next.VIP_PRIVILEGE_1, next.VIP_PRIVILEGE_NUM_1, index);

		BoxCollider localCollider = dragView.GetComponent<BoxCollider> ();
		Vector3 size = localCollider.size;
		// Collider height is one cellHeight per row with a floor of 330. For example, 5 rows of 80
		// give 400 and 3 rows give 330. The center is then moved down by half, so the box extends
		// below the grid origin.
		size.y =Mathf.Max(330f , grid.cellHeight * index[0]);
		
		localCollider.size = size;
		Vector3 center = localCollider.center;
		center.y = size.y * -0.5f;
		localCollider.center = center;

		Vector3 pos = dragView.transform.parent.localPosition;
		pos.y = resPanelY;
		dragView.transform.parent.localPosition = pos;

		UIPanel panel = dragView.transform.parent.GetComponent<UIPanel>();
        // With the restored y, a zero clip offset shows the list from its start.
        panel.clipOffset = Vector2.zero;
		grid.Reposition ();
        scrollView.onDragStarted = onDragStarted;
	}

    private void onDragStarted()
    {
        SendMessageUpwards("VIPItemDragStarted");
    }

    private float GetTopItemY()
    {
        return dragView.transform.localPosition.y;

    }

    private float GetBottomItemY()
    {
        return dragView.transform.localPosition.y;
    }
    /// <summary>
    /// GetTopItemY and GetBottomItemY both return the drag view's y, and the shadow gets the list's
    /// total height from rows times cellHeight.
    /// </summary>
    private float GetBottomItemHeight()
    {

        return grid.cellHeight * count;

    }


	/// <summary>
	/// Adds a row only when the next level has this privilege. index[0] and count both grow by one
	/// per added row.
	/// </summary>
	private void addItem(int currID, int currNum, int nextID, int nextNum, int[] index)
	{
        if (nextID != 0 && nextNum != 0)
        {
            int currNumber = Mathf.Abs(currNum);
            int nextNumber = Mathf.Abs(nextNum);



            VIPPrivilegeItem item = GameObject.Instantiate(tempItem) as VIPPrivilegeItem;
            item.gameObject.SetActive(true);
            // havePri means the current level already has the privilege, so the row compares two
            // values instead of marking a new one.
            bool havePri = (currID != 0 && currNumber != 0);
            if (havePri)
            {
                item.gameObject.name = index[0].ToString();//按照排序拍布局 添加的排在第一位
            }
            else
            {
                //重新调整之前的Item布局序号，添加的排在最后面
                for (int i = index[0] - 1; i >= 0; i--)
                {
                    Transform find = grid.transform.Find(i.ToString());
                    if (find != null)
                    {
                        find.gameObject.name = (i + 1).ToString();
                    }
                }
                item.gameObject.name = "0";//添加的排在最后
            }


            grid.AddChild(item.transform);

            count++;
            item.transform.Reset();
            // The icon path uses the lower-case property enum name, with the resource_income
            // texture as the fallback when no texture is found.
            PropertyConstants type = PropertyProxy.Instance.GetProperyEnum(nextID);
            Texture2D texture = Resources.Load<Texture2D>("Textures/Bonus/effect." + type.ToString().ToLower());
            if (texture == null)
            {
                texture = Resources.Load<Texture2D>("Textures/Bonus/effect.resource_income");
            }
            item.icon.mainTexture = texture;
            item.lblName.text = Utils.getPropertyName(type);


            string currValue = string.Empty;
            // Free speed-up is shown as a time of 300 plus the amount, and explore duration adds
            // the amount to the Explore view point's ENDING. Every other type is shown as a
            // comma-formatted number.
            if (type == PropertyConstants.BUILDING_FREESPEED)
            {
                currValue = Formatter.FormatTime1(300 + currNumber);
            }
            else if (type == PropertyConstants.EXPLORE_DURATION)
            {
                currValue = Formatter.FormatTime1(GDSManager.Instance.viewPointsGDS.Find(v => (v.TYPE == "Explore")).ENDING + currNumber);
            }
            else
            {
                currValue = currNumber.FormatWithComma();
            }

            string nextValue = string.Empty;
            if (type == PropertyConstants.BUILDING_FREESPEED)
            {
                nextValue = Formatter.FormatTime1(300 + nextNumber);
            }
            else if (type == PropertyConstants.EXPLORE_DURATION)
            {
                nextValue = Formatter.FormatTime1(GDSManager.Instance.viewPointsGDS.Find(v => (v.TYPE == "Explore")).ENDING + nextNumber);
            }
            else
            {
                nextValue = nextNumber.FormatWithComma();
            }

            item.currNumber.text = currValue;
            // The parity of the next id picks the unit: an even id shows "%", an odd id shows
            // nothing. The next unit copies the current one.
            item.currUnit.text = nextID % 2 == 0 ? "%" : string.Empty;
            item.nextNumber.text = nextValue;
            item.nextUnit.text = item.currUnit.text;
			
			if(SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
			{
				// The unit sits 1 unit right of the number's center plus half the number's width.
				// Arabic builds add half of the unit's own width as well.
				item.currUnit.transform.localPosition = new Vector3(item.currNumber.transform.localPosition.x + item.currNumber.width/2 + item.currUnit.width/2 + 1, item.currUnit.transform.localPosition.y , 0);
				item.nextUnit.transform.localPosition = new Vector3(item.nextNumber.transform.localPosition.x + item.nextNumber.width/2 + item.nextUnit.width/2 + 1, item.nextUnit.transform.localPosition.y , 0);
			}
			else
			{
				item.currUnit.transform.localPosition = new Vector3(item.currNumber.transform.localPosition.x + item.currNumber.width/2 + 1, item.currUnit.transform.localPosition.y , 0);
				item.nextUnit.transform.localPosition = new Vector3(item.nextNumber.transform.localPosition.x + item.nextNumber.width/2 + 1, item.nextUnit.transform.localPosition.y , 0);
			}
			

            if (havePri)
            {
                // The up marker shows only when an existing privilege grows. New privileges show
                // the "new" label and image instead.
                item.valueUp.SetActive(nextNumber > currNumber);
                item.valueNew.gameObject.SetActive(false);
                item.valueImg.gameObject.SetActive(false);
            }
            else
            {
                item.valueUp.SetActive(false);
                item.valueNew.gameObject.SetActive(true);

                item.valueImg.gameObject.SetActive(true);
            }

            index[0]++;
        }
	}

	/// <summary>
	/// VIPView sets this scroll panel one depth above the list panel and the level labels at the
	/// list depth.
	/// </summary>
	public void setItemPanelDepth(int depth)
	{
		dragView.transform.parent.GetComponent<UIPanel>().depth = depth;
	}
	
	public void setLevelsPanelDepth(int depth)
	{
		currLevel.transform.parent.GetComponent<UIPanel>().depth = depth;
	}
}
