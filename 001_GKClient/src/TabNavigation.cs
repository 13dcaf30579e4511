/*
 * Lays out a row or column of tab buttons cloned from a template, one per page of the base
 * container and in the same index order. AddPageAt and RemovePageAt keep the tabs in step and redo
 * the layout. OpenPageAt checks the chosen tab, unchecks the rest and restyles every tab by its
 * distance from it. A click raises ToggleSelected with the index and page id and leaves opening
 * the page to the listener. Awake sets the flag defaults, so changes made later take effect at the
 * next DrawLayout or OpenPageAt.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TabNavigation : GKPageViewContainer {
    
    public const int BG_WIDTH = 1000;
    public const int TOTAL_WIDTH = 1000;
    public const int TOTAL_HEIGHT = 556;
    
    public event Action<int, string> ToggleSelected;

    public TabButton tabTemplate;

    private List<TabButton> tabs = new List<TabButton>();
    private Dictionary<string, TabButton> tabLib = new Dictionary<string, TabButton>();

    public const int OVERLAY_DEPTH_MAX = 11;
    /// <summary>
    /// A one-element array used as a shared counter: setUnselectStyle decrements it, so each tab
    /// further out gets a lower depth.
    /// </summary>
    private int[] overlayDepth;

    /// <summary>
    /// -1 until a tab is opened or clicked.
    /// </summary>
    public int currentId = -1;

    public bool isOverlay {get;set;}
    public bool isCenter {get;set;}
    public bool isScale {get;set;}
    public bool isHorizontal {get;set;}
    public bool isColor { get; set; }
    public bool isUnselectDown { get; set; }

    public int Width { get; set; }
    public int Height { get; set; } 

    public int colorType{ get; set; }

	private readonly Color COLOR_SELECT_TEXT_1 = new Color(252/255.0f,1,204/255.0f);
	private readonly Color COLOR_SELECT_EFFECT_1 = new Color(67/255.0f,36/255.0f,0);

	private readonly Color COLOR_UNSELECT_TEXT_1 = new Color(143/255.0f,175/255.0f,193/255.0f);
	private readonly Color COLOR_UNSELECT_EFFECT_1 = new Color(7/255.0f,27/255.0f,39/255.0f);

	private readonly Color COLOR_SELECT_TEXT_2 = new Color(235 / 255.0f, 233 / 255.0f, 229 / 255.0f);
	private readonly Color COLOR_SELECT_EFFECT_2 = new Color(0f, 0f, 0f);
	private readonly Color COLOR_UNSELECT_TEXT_2 = new Color(153 / 255.0f, 153 / 255.0f, 153 / 255.0f);
	private readonly Color COLOR_UNSELECT_EFFECT_2 = new Color(63 / 255.0f, 63 / 255.0f, 63 / 255.0f);

    public void Awake() {

        isOverlay = true;
        isScale = true;
        isCenter = false;
        isHorizontal = true;
        isColor = true;
		colorType = 1;
        isUnselectDown = true;

        overlayDepth = new int[1];
        
        // isHorizontal was just set to true, so only Width is filled in here and Height stays at
        // its default unless set later.
        if(isHorizontal) {
            Width = TOTAL_WIDTH;
        } else {
            Height = TOTAL_HEIGHT;
        }

        // The template is hidden in play mode so it does not show as a tab; each clone is
        // activated in AddPageAt.
        if(Application.isPlaying) tabTemplate.gameObject.SetActive(false);

    }
    
    public override void AddPageAt (int index, string id, string title = null, GameObject content = null, object data = null) {
        if(title == null) throw new ArgumentNullException("title");
        
        // data is not passed on to the base container.
        base.AddPageAt(index, id, title, content, null);
        
        TabButton tab = Instantiate(tabTemplate) as TabButton;
        tab.gameObject.SetActive(true);

        // The local scale is saved before reparenting and restored after it.
        Vector3 scale = tab.transform.localScale;
        tab.transform.parent = transform;
        tab.transform.localScale = scale;
        tab.transform.localRotation = Quaternion.identity;

        tab.lblTitle.text = title;
        tab.toggle.value = false;
        tab.toggle.group = 1;
        tab.isOverlay = isOverlay;
        tab.isHorizontal = isHorizontal;
        tab.Height = Height;

        tabs.Insert(index, tab);
        // With a duplicate id the tab is still inserted, but the lookup keeps the first tab
        // registered under that id.
        if(!tabLib.ContainsKey(id)) tabLib.Add(id, tab);

		UIEventListener.Get(tab.gameObject).onClick = OnButtonClicked;

        DrawLayout();
    }
    
    public void DrawLayout()
    {
        if (NumPages <= 0)
            return;

        if (isHorizontal)
        {
            int w = 0;
            if (isOverlay)
            {

                // Overlapping tabs share 68 units with their neighbour. Example: Width 1000 with 3
                // pages gives (1000 - 136) / 3 = 288, plus 68 = 356; with isScale the cap of 1000
                // / 3 then makes it 333.
                w = (Width - 68 * (NumPages - 1)) / NumPages;
                w += 68;

            }
            else
            {
                w = Width / NumPages;
            }

            if (isScale)
            {
                if (w > Width / 3)
                    w = Width / 3;
            }
            else
            {
                // Without scaling, the first tab's current width is reused, or 200 when there are
                // no tabs.
                if (tabs.Count > 0)
                {
                    w = tabs[0].Width;
                }
                else
                {
                    w = 200;
                }
            }

            float localX = 0;

            if (isCenter)
            {
                // Example: 3 tabs of 333 in 1000 leave 1, which the shift halves to 0.
                localX = (Width - w * NumPages) >> 1;
            }
            else if (isOverlay)
            {
                localX = 0.7f;
            }

            for (int i = 0; i < NumPages; i++)
            {
                TabButton tab = tabs[i];
                tab.Width = w;
                tab.transform.localPosition = new Vector3(localX, 0, 0);

                // In overlap mode each tab advances by its own OverlayWidth rather than w, so
                // neighbours overlap.
                localX += isOverlay ? tab.OverlayWidth() :  w;
            }
        }
        else
        {

            int w = 0;
            int h = 0;

            // Vertical layout takes its size from the template, which setTabButtonWidth and
            // setTabButtonHeight change; Width and Height are ignored except when centring.
            h = tabTemplate.Height;
            w = tabTemplate.Width;

            float localY = 0;

            if (isCenter)
            {
                localY = (Height - h * NumPages) >> 1;
            }

            for (int i = 0; i < NumPages; i++)
            {
                TabButton tab = tabs[i];
                tab.Height = h;
                tab.Width = w;
                tab.transform.localPosition = new Vector3(0, localY, 0);

                // Tabs stack downward from the top.
                localY -= isOverlay ? (tab.OverlayHeight()) : h;

            }
        }
    }

    public override void OpenPageAt (int index, object data = null) {
        base.OpenPageAt(index, data);

        foreach(TabButton tab in tabs) SetToggleCheckedStatus(tab, false);
        // index must be a valid tab index, or the list access throws.
        SetToggleCheckedStatus(tabs[index], true);

		setColorButtonColor (index);

		currentId = index;
    }

    public override void RemovePageAt(int index)
    {
        base.RemovePageAt(index);

        GameObject go = tabs[index].gameObject;
        tabs.RemoveAt(index);
        Destroy(go);

        DrawLayout();
    }

    private static void SetToggleCheckedStatus(TabButton tab, bool isChecked) {
        if(tab != null) tab.toggle.value = isChecked;
    }

	public void setColorButtonColor(int index){
		
        // With a single page, or with isColor off, no tab is restyled at all.
        if (isColor && NumPages > 1)
        {

            if (colorType == 1)
            {
                tabs[index].lblTitle.color = COLOR_SELECT_TEXT_1;
                tabs[index].lblTitle.effectColor = COLOR_SELECT_EFFECT_1;
            }
            else if (colorType == 2)
            {
                tabs[index].lblTitle.color = COLOR_SELECT_TEXT_2;
                tabs[index].lblTitle.effectColor = COLOR_SELECT_EFFECT_2;
            }

            if (isUnselectDown)
            {
                // The selected label sits at its collider centre, and unselected labels are
                // shifted 4 units down, or left in vertical layout.
                tabs[index].lblTitle.transform.localPosition = tabs[index].GetComponent<BoxCollider>().center;
            }

            tabs[index].lblTitle.fontSize = 28;

            // The selected tab gets depth 11, and each side starts again at 9, dropping by 2 per
            // tab. Example: selecting index 2 of 5 gives tabs 1 and 3 depth 9 and tabs 0 and 4
            // depth 7, so tabs nearer the selection draw over farther ones.
            tabs[index].setDepth2(OVERLAY_DEPTH_MAX);

            overlayDepth[0] = OVERLAY_DEPTH_MAX - 2;

            for (int i = index - 1; i >= 0; i--)
            {
                setUnselectStyle(i, index, overlayDepth, true);
            }

            overlayDepth[0] = OVERLAY_DEPTH_MAX - 2;

            for (int i = index + 1; i < NumPages; i++)
            {
                setUnselectStyle(i, index, overlayDepth, false);
            }
        }
	}

    private void OnButtonClicked(GameObject target)
    {
        // The listener is only attached to tab buttons, so the index is looked up from the clicked
        // button.
        int id = tabs.IndexOf(target.GetComponent<TabButton>());
        if (ToggleSelected != null && currentId != id)
        {
            // currentId is updated before the event, so a repeat click on the same tab does
            // nothing.
            currentId = id;
            ToggleSelected(id, this.pages[id].id);
        }
    }
    /// <summary>
    /// Returns null for an unknown id.
    /// </summary>
    public TabButton GetTabById(string id)
    {
        TabButton tab = null;
        if (tabLib.ContainsKey(id))
        {
            tab = tabLib[id];
        }
        return tab;
    }

    public void setTabButtonWidth(int width)
    {
        this.tabTemplate.Width = width;
    }

    public void setTabButtonHeight(int height)
    {
        this.tabTemplate.Height = height;
    }

    /// <summary>
    /// Changes the toggle group of existing tabs only; tabs added afterwards use group 1.
    /// </summary>
    public void setButtonToggleGroup(int group)
    {
        for (int i = 0; i < NumPages; i++)
        {
            tabs[i].toggle.group = group;
        }
    }

    private void setUnselectStyle(int i, int index, int[] depth, bool isBefore)
    {
        if (isOverlay)
        {
            // The dark sprite is chosen by distance from the selected tab, capped at 5, so tabs
            // five or more away share one sprite.
            tabs[i].checkSprite.spriteName = string.Format("tab_dark_{0}", Math.Min(isBefore ? index - i : i - index, 5));
        }

        if (colorType == 1)
        {
            tabs[i].lblTitle.color = COLOR_UNSELECT_TEXT_1;
            tabs[i].lblTitle.effectColor = COLOR_UNSELECT_EFFECT_1;
        }else if(colorType == 2){
            tabs[i].lblTitle.color = COLOR_UNSELECT_TEXT_2;
            tabs[i].lblTitle.effectColor = COLOR_UNSELECT_EFFECT_2;
        }

        if (isUnselectDown )
        {
            Vector3 center = tabs[i].GetComponent<BoxCollider>().center;

            if (isHorizontal)
            {
                center.y -= 4;

                tabs[i].lblTitle.transform.localPosition = center;
            }
            else
            {
                center.x -= 4;

                tabs[i].lblTitle.transform.localPosition = center;
            }

        }

        tabs[i].lblTitle.fontSize = 20;
        tabs[i].setDepth1(depth[0]);

        // Lowers the shared depth so the next tab further out draws below this one.
        depth[0] -= 2;
    }

    public void setButtonToggleValue(int index , bool value)
    {
        tabs [index].toggle.value = value;
    }
}
