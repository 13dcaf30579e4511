/*
 * Shows a radial popup menu. Awake pre-creates one hidden item per slot. ShowMenu stores the data,
 * position and object, fills the items and starts a two-ring iTween fill; the items and titles
 * appear only when the second ring finishes, in oncompleteShow. The title labels are pinned next
 * to chosen buttons, by rules that differ for the city and the map. HideMenu plays the rings in
 * reverse and then parks the menu far off-screen, and Update closes it when a click lands on a
 * background object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO.APP_VERSION;
using GKClient;
using SELSAVIO;
using SELSAVIO.MVC;
using GKView;

[Register(typeof(MenuListMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class MenuList : MonoBehaviour
{
    public event Action closeHandler;

    /// <summary>
    /// Largest total arc, in degrees, that the buttons may spread over.
    /// </summary>
    private const float ANGLE_MAX = 160.0f;
    /// <summary>
    /// Widest gap, in degrees, between two neighbouring buttons.
    /// </summary>
    private const float STEP_ANGLE_MAX = 45.0f;
    /// <summary>
    /// Distance from each slot's origin to its button, so this is the radius of the fan.
    /// </summary>
    private const int CENTER_LENGHT = 175;
    public GameObject content;
    public List<UILabel> titleList;
    public MenuListItem itemPrefab;
    public MarchLineMenu marchLineMenu;

    /// <summary>
    /// Each slot holds exactly one item, so the number of slots caps how many entries a menu can
    /// show.
    /// </summary>
    public Transform[] slots;
    public UISprite circle;
    public UISprite circle1;
    private List<MenuListItem> items = new List<MenuListItem>();
    public IN_WHERE inWhere = IN_WHERE.IN_CITY;
    public enum IN_WHERE
    {
        IN_CITY,
        IN_MAP,
    }
    public MenuListItemVO itemVO;
    private bool _visible = false;

    /// <summary>
    /// pos and obj keep the last ShowMenu arguments so that oncompleteShow can apply them again
    /// after the tween.
    /// </summary>
    Vector3 pos;
    System.Object obj;

    public void Awake()
    {
        itemPrefab.gameObject.SetActive(false);
        ShowItem(false);
        for (int i = 0; i < slots.Length; i++)
        {
            // Each button is built once here and reused by every later ShowMenu call, never
            // destroyed.
            MenuListItem item = GameObject.Instantiate(itemPrefab) as MenuListItem;
            item.transform.parent = slots[i];
            ExtraMethods.Reset(item.transform);
            // The button sits out on the slot's local x axis, so rotating the slot swings it
            // around the centre.
            item.transform.localPosition = new Vector3(CENTER_LENGHT, 0, 0);
            item.gameObject.SetActive(false);
            items.Add(item);
        }
    }

    /// <summary>
    /// _visible must be set before UpdateTitle, because UpdateTitle does nothing while the menu is
    /// hidden.
    /// </summary>
    public void ShowMenu(MenuListItemVO itemvo, Vector3 pos, System.Object obj)
    {
        itemVO = itemvo;
        this.pos = pos;
        this.obj = obj;

        // Everything is hidden first and shown only by oncompleteShow, once the ring animation
        // ends.
        ShowItem(false);
        _visible = true;
        UpdateTitle(itemvo.titles);
        ShowMenuListItem(itemvo);
        TweenMenus(true);

        setPosition(pos, obj);
    }

    public void UpdateMenuListPos(Vector3 pos, System.Object obj)
    {
        if (Visible)
        {
            setPosition(pos, obj);
        }
    }

    public void HideMenu()
    {
        if (_visible)
        {
            if (marchLineMenu != null)
            {
                marchLineMenu.gameObject.SetActive(false);
            }
            // The flag is cleared at once, so a second HideMenu during the closing tween does
            // nothing.
            TweenMenus(false);
            _visible = false;
        }
    }
    public MenuListItem GetMenuItemByIcoName(string ico)
    {
        // Returns null when no button uses that sprite name.
        return items.Find((MenuListItem item) => { return item.ico.spriteName == ico; });
    }

    /// <summary>
    /// iTween calls the callbacks by their method names, so renaming onupdate, onupdate1,
    /// oncompleteShow or oncompleteHide silently stops the animation. Opening: the outer ring fills
    /// 0→1 over 0.1 s, the inner ring starts 0.11 s later, and its end reveals the buttons. Closing
    /// runs the other way: the inner ring empties first and the outer one ends with oncompleteHide.
    /// </summary>
    private void TweenMenus(bool show)
    {
        Hashtable ht = new Hashtable();
        if (show)
        {
            circle.fillAmount = 0;
            ShowItem(false);
            ht["from"] = 0;
            ht["to"] = 1;
        }
        else
        {
            circle.fillAmount = 1;
            ShowItem(false);
            ht["from"] = 1;
            ht["to"] = 0;

            ht["delay"] = 0.11F;
            ht["oncomplete"] = "oncompleteHide";
            ht["oncompletetarget"] = this.gameObject;
        }

        ht["time"] = 0.1F;
        ht["easetype"] = iTween.EaseType.linear;
        ht["looptype"] = iTween.LoopType.none;

        ht["onupdate"] = "onupdate";
        ht["onupdatetarget"] = this.gameObject;

        iTween.ValueTo(circle.gameObject, ht);

        Hashtable ht1 = new Hashtable();
        if (show)
        {
            circle1.fillAmount = 0;
            ht1["from"] = 0;
            ht1["to"] = 1;
            ht1["delay"] = 0.11F;
            ht1["oncomplete"] = "oncompleteShow";
            ht1["oncompletetarget"] = this.gameObject;
        }
        else
        {
            circle1.fillAmount = 1;
            ht1["from"] = 1;
            ht1["to"] = 0;
        }
        ht1["time"] = 0.1F;
        ht1["easetype"] = iTween.EaseType.linear;
        ht1["looptype"] = iTween.LoopType.none;
        ht1["onupdate"] = "onupdate1";
        ht1["onupdatetarget"] = this.gameObject;

        iTween.ValueTo(circle1.gameObject, ht1);
    }

    private void onupdate(float v)
    {
        circle.fillAmount = v;
    }
    private void onupdate1(float v)
    {
        circle1.fillAmount = v;
    }
    private void oncompleteShow()
    {
        setPosition(pos, obj);
        ShowItem(true);
        ShowMenuListItem(itemVO);
        SendMessageUpwards("OnMenuListCompleteShowMessage", SendMessageOptions.DontRequireReceiver);
    }
    private void oncompleteHide()
    {
        // Moving the menu to y = int.MinValue takes it off-screen without deactivating the object.
        Vector3 p = transform.localPosition;
        p.y = int.MinValue;
        transform.localPosition = p;
    }

    void ShowItem(bool isshow)
    {
        content.gameObject.SetActive(isshow);
        foreach (UILabel item in titleList)
        {
            // A title with empty text stays hidden even when the menu is shown.
            item.gameObject.SetActive(item.text.Length > 0 && isshow);
        }
    }

    /// <summary>
    /// The entry count must not exceed the number of slots, or items[index] runs past the list.
    /// </summary>
    void ShowMenuListItem(MenuListItemVO itemvo)
    {
        foreach (var item in items)
        {
            item.gameObject.SetActive(false);
        }
        int count = itemvo.menuList.Count;
        // With no entries, both rings are hidden and the loop below does nothing.
        circle.gameObject.SetActive(count > 0);
        circle1.gameObject.SetActive(count > 0);
        if (marchLineMenu != null)
        {
            marchLineMenu.gameObject.SetActive(false);
        }
        // Example: 3 entries give min(45, 53.3) = 45° steps and a start of 45°, so the slots sit
        // at 45, 0 and −45. With 5 entries the step is 32° and they sit at 64, 32, 0, −32 and −64,
        // centred on zero.
        float stepAngle = Math.Min(STEP_ANGLE_MAX, ANGLE_MAX / count);
        float currentAngle = (count - 1) * stepAngle * 0.5f;
        int index = 0;
        foreach (MenuItemVO menu in itemvo.menuList)
        {
            string icoName = menu.spriteName;
            string title = menu.title;
            string Desc = menu.desc;
            Action callback = menu.action;
            MenuListItem item = items[index];
            item.gameObject.SetActive(true);
            item.SetData(icoName, title, Desc, callback, menu.enable, menu.processIco, menu.color);

            // The button gets the opposite rotation of its slot, so its icon stays upright while
            // its position swings around the centre.
            item.transform.localRotation = Quaternion.Euler(0, 0, -currentAngle);
            slots[index].localRotation = Quaternion.Euler(0, 0, currentAngle);
            currentAngle -= stepAngle;

            index++;

        }
        // On the map, title 0 goes beside an info or bookmark button and title 1 beside the main
        // action, chosen by the type of the tile. itemvo.obj must then hold a MapTypeConstants
        // value.
        if (inWhere == IN_WHERE.IN_MAP)
        {
            if (itemvo.obj == null)
            {
                return;
            }
            int buttonIndex = -1;
            int defitenseIndex = 0;
            switch ((MapTypeConstants)itemvo.obj)
            {
                case MapTypeConstants.FOOD:
                case MapTypeConstants.WOOD:
                case MapTypeConstants.STONE:
                case MapTypeConstants.ORE:
                case MapTypeConstants.GOLD:
                    // Bookmark sprites are matched by substring, so any variant name containing
                    // ico_bookmark counts.
                    buttonIndex = itemvo.menuList.FindIndex(m => m.spriteName.Contains("ico_bookmark"));
                    if (buttonIndex >= 0)
                    {
                        setTitlePosition(buttonIndex, 0, 0, 0);
                    }
                    buttonIndex = itemvo.menuList.FindIndex(m => m.spriteName == "ico_occpy");
                    if (buttonIndex >= 0)
                    {
                        setTitlePosition(buttonIndex, 1, 0, 0);
                    }
                    else
                    {
                        buttonIndex = itemvo.menuList.FindIndex(m => m.spriteName == "ico_attack");
                        if (buttonIndex >= 0)
                        {
                            setTitlePosition(buttonIndex, 1, 0, 0);
                        }
                        else if ((int)obj == 0)
                        {
                            buttonIndex = itemvo.menuList.FindIndex(m => m.spriteName == "ico_troopback");
                            if (buttonIndex >= 0)
                            {
                                setTitlePosition(buttonIndex, 1, 0, 0);
                            }
                        }
                        else
                        {
                            // Otherwise title 1 goes to the last button, raised one extra step of
                            // 24 units.
                            defitenseIndex = itemvo.menuList.Count - 1;
                            setTitlePosition(defitenseIndex, 1, 1, 0);
                        }
                    }

                    // Called after the title has been placed, because setTitleIcoSprite shifts it
                    // relative to where it is now.
                    setTitleIcoSprite(1, (MapTypeConstants)itemvo.obj);
                    break;
                case MapTypeConstants.ALLIANCE_BUILDING:
                    buttonIndex = itemvo.menuList.FindIndex(m => m.spriteName.Contains("ico_bookmark"));
                    if (buttonIndex >= 0)
                    {
                        setTitlePosition(buttonIndex, 0, 0, 0);
                    }
                    // The build, reside and repair buttons are tried in that order, and the first
                    // one found takes title 1.
                    buttonIndex = itemvo.menuList.FindIndex(m => m.spriteName.Contains("ico_buildcity"));
                    if (buttonIndex < 0)
                    {
                        buttonIndex = itemvo.menuList.FindIndex(m => m.spriteName.Contains("ico_residecity"));
                    }
                    if (buttonIndex < 0)
                    {
                        buttonIndex = itemvo.menuList.FindIndex(m => m.spriteName.Contains("ico_repaircity"));
                    }
                    if (buttonIndex >= 0)
                    {
                        setTitlePosition(buttonIndex, 1, 0, 0);
                    }
                    setTitleIcoSprite(1, (MapTypeConstants)itemvo.obj);
                    break;
                case MapTypeConstants.MARCH_ROUTE:
                    buttonIndex = itemvo.menuList.FindIndex(m => m.spriteName == "ico_lord_info");
                    if (buttonIndex >= 0)
                    {
                        setTitlePosition(buttonIndex, 0, 0, 0);
                        // Both titles go beside the same info button, with title 2 one row higher.
                        setTitlePosition(buttonIndex, 2, 1, 0);
                    }
                    else
                    {
                        buttonIndex = itemvo.menuList.FindIndex(m => m.spriteName == "ico_troop_info");
                        if (buttonIndex >= 0)
                        {
                            setTitlePosition(buttonIndex, 0, 0, 0);
                            setTitlePosition(buttonIndex, 2, 1, 0);
                        }
                    }

                    if (marchLineMenu != null)
                    {
                        marchLineMenu.gameObject.SetActive(true);
                        marchLineMenu.UpdateData(itemvo.marchLine);
                    }
                    break;
                case MapTypeConstants.CITY:
                    buttonIndex = itemvo.menuList.FindIndex(m => m.spriteName == "ico_goto_city2");
                    if (buttonIndex >= 0)
                    {
                        setTitlePosition(buttonIndex, 0, 0, 0);
                    }
                    buttonIndex = itemVO.menuList.FindIndex(m => m.spriteName == "ico_buff");
                    if (buttonIndex >= 0)
                    {
                        setTitlePosition(buttonIndex, 1, 0, 0);
                        setTitleIcoSprite(1, (MapTypeConstants)itemvo.obj);
                    }
                    break;
                case MapTypeConstants.MONSTER:
                    buttonIndex = itemvo.menuList.FindIndex(m => m.spriteName == "ico_scan_maptower");
                    if (buttonIndex >= 0)
                    {
                        setTitlePosition(buttonIndex, 0, 0, 0);
                    }
                    buttonIndex = itemvo.menuList.FindIndex(m => m.spriteName.Contains("ico_bookmark"));
                    if (buttonIndex >= 0)
                    {
                        setTitlePosition(buttonIndex, 0, 0, 0);
                    }
                    break;
            }
            // If the chosen case placed nothing, title 0 falls back to a bookmark button, or else
            // to its fixed default spot.
            if (buttonIndex < 0)
            {
                buttonIndex = itemvo.menuList.FindIndex(m => m.spriteName.Contains("ico_bookmark"));
                if (buttonIndex >= 0)
                {
                    setTitlePosition(buttonIndex, 0, 0, 0);
                }
                else
                {
                    setTitlePosition(-1, 0, 0, 0);
                }
            }
        }
        else if (inWhere == IN_WHERE.IN_CITY)
        {
            // In the city, title 0 is pinned only when a building-info button is present;
            // otherwise it keeps its last position.
            int index_bookmark = itemvo.menuList.FindIndex(m => m.spriteName == "ico_building_info");
            if (index_bookmark >= 0)
            {
                setTitlePosition(index_bookmark, 0, 0, 0);
            }
        }
    }

    public void UpdateTitle(List<string> titles)
    {
        if (Visible)
        {
            // Null or empty input blanks every label. Extra strings beyond the number of labels
            // are dropped, and labels beyond the strings are blanked.
            if (titles == null || titles.Count == 0)
            {
                clearTitleList();
            }
            else
            {
                for (int i = 0; i < titleList.Count; i++)
                {
                    if (i < titles.Count)
                    {
                        titleList[i].text = titles[i];
                    }
                    else
                    {
                        titleList[i].text = string.Empty;
                    }
                }
            }
        }
    }

    private void clearTitleList()
    {
        foreach (var item in titleList)
        {
            item.text = string.Empty;
        }
    }
    public bool Visible
    {
        get
        {
            return _visible;
        }
    }

    /// <summary>
    /// Hides the menu first, then notifies the listeners.
    /// </summary>
    public void Close()
    {
        HideMenu();
        if (closeHandler != null)
        {
            closeHandler();
        }
    }

    /// <summary>
    /// Nothing happens until the player object exists and its FTEComplete flag is set.
    /// </summary>
    public void Update()
    {
        if (PlayerProxy.Instance == null)
        {
            return;
        }
        if (PlayerProxy.Instance.FTEComplete)
        {
            // The click must be released over no NGUI widget. Only a physics hit on an object
            // whose name starts with bg_ closes the menu, so clicks on other world objects leave
            // it open.
            if (Input.GetMouseButtonUp(0) && Camera.main != null && _visible && !UICamera.Raycast(Input.mousePosition))
            {
                RaycastHit hit = new RaycastHit();
                Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit);
                if (hit.transform != null && hit.transform.name.StartsWith("bg_"))
                {
                    Close();
                }
            }
        }
    }

    /// <summary>
    /// World x and z become the local x and y of the menu.
    /// </summary>
    private void setPosition(Vector3 pos, System.Object obj)
    {
        Vector3 p = transform.localPosition;
        p.x = pos.x;
        p.y = pos.z;
        if (inWhere == IN_WHERE.IN_CITY)
        {
            // In the city, a null object leaves the position completely unchanged, not even taking
            // the new x and y.
            if (obj == null)
            {
                return;
            }
            if ((BuildingConstants)obj == BuildingConstants.CASTLE)
            {
                // The castle gets a larger offset than other buildings, which are only raised by
                // 0.5.
                p.x += 1.42f;
                p.y += 1.7f;
            }
            else
            {
                p.y += 0.5f;
            }
        }

        transform.localPosition = p;
    }

    /// <summary>
    /// Copies the button's world position to the title, then shifts it right by 55 + offsetX and up
    /// by 24·(i+1). With i = 1 that is 48 units up. A negative menuIndex instead puts the title at
    /// the fixed local spot (−75, 47).
    /// </summary>
    private void setTitlePosition(int menuIndex, int titleIndex, int i = 0, int offsetX = 0)
    {
        if (menuIndex >= 0)
        {
            Vector3 p = items[menuIndex].transform.position;
            titleList[titleIndex].transform.position = p;

            Vector3 titlePos = titleList[titleIndex].transform.localPosition;
            //新UI标题的处理
            titlePos.x += (55 + offsetX);
            titlePos.y += (24 * (i + 1));
            titleList[titleIndex].transform.localPosition = titlePos;
        }
        else
        {
            titleList[titleIndex].transform.localPosition = new Vector3(-75, 47, 0);
        }
    }
    private void setTitleIcoSprite(int titleIndex, MapTypeConstants mapTypeConstants)
    {
        // Titles without a child named ico are left unchanged.
        Transform icoTransform = titleList[titleIndex].transform.Find("ico");
        if (icoTransform != null)
        {
            UISprite sprite = icoTransform.GetComponent<UISprite>();
            sprite.spriteName = Utils.getResourceSpriteName(mapTypeConstants);
            Vector3 titlePos = titleList[titleIndex].transform.localPosition;
            // Shifted 24 units right to make room for the icon.
            titlePos.x += 24;
            titleList[titleIndex].transform.localPosition = titlePos;
        }
    }
}
