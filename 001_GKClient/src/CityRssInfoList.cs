/*
 * Shows the hourly income overview for one resource type (food, wood, stone or ore), together with
 * a list of the city's buildings that produce it. setDatas fills the shared datas list and the
 * nine-slot bonus array for the current tab, setValues turns those into label text, and setFoodUI
 * or setOthersUI re-lays the bonus rows, resizes the content collider and resets scrolling. The
 * list view then asks ItemForRowAtIndexPath for one CityRssInfoItem per building. setDatas only
 * appends to datas, so the list has to be emptied before each refill, as changeResource does.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.I18N;

[RequireComponent(typeof(__RegisterMediator))]
[SELSAVIO.MVC.Register(typeof(CityRssInfoListMediator))]
[ContentID("cityrss_info_list")]
public class CityRssInfoList : BaseListView
{
    /// <summary>
    /// Slots of the bonus array. setValues sums every slot below MAX_INDEX into the total bonus, so
    /// a new bonus source needs its own slot here, MAX_INDEX raised, and a text and value label
    /// pair.
    /// </summary>
    const int VIP_INDEX = 0;
    const int SCIENCE_INDEX = 1;
    const int SKILL_INDEX = 2;
    const int ITEM_INDEX = 3;
    const int EQUIP_INDEX = 4;
    const int TITLE_INDEX = 5;
    // alliance research bonus
    const int ALLITECH_INDEX = 6;
    const int RUNE_INDEX = 7;
    // dragon skill bonus
    const int DRAGON_SKILL_INDEX = 8;
    const int MAX_INDEX = 9;
    public ItemTypeConstants tab;
    public UILabel titleText;
    public UILabel incomeText;
    public UILabel youOwnText;
    public UILabel upkeepText;
    public UILabel baseIncomeText;
    public UILabel totalBonusText;
    public UILabel vipBonusText;
    public UILabel scienceBonusText;
    public UILabel skillBonusText;
    public UILabel buildingBonusText;
    public UILabel equipmentBonusText;
    public UILabel titleBonusText;
    public UILabel allianceResearchBonusText;
    public UILabel runeBonusText;
    public UILabel dragonskillBonusText;
    public UILabel incomeValue;
    public UILabel youOwnValue;
    public UILabel upkeepValue;
    public UILabel baseIncomeValue;
    public UILabel totalBonusValue;
    public UILabel vipBonusValue;
    public UILabel scienceBonusValue;
    public UILabel skillBonusValue;
    public UILabel buildingBonusValue;
    public UILabel equipmentBonusValue;
    public UILabel titleBonusValue;
    public UILabel allianceResearchBonusValue;
    public UILabel runeBonusValue;
    public UILabel dragonskillBonusValue;
    public UIScrollView scrollView;
    public GKListViewShadow shadow;
    public Transform content;

    /// <summary>
    /// Set by the first initData so the static labels, the shadow callbacks and the starting scroll
    /// position are filled only once.
    /// </summary>
    private bool isTransText = false;
    private VIPServiceGDS vipGDS;
    /// <summary>
    /// Per-source bonus amounts for the current tab, written by setDatas and read by setValues,
    /// setAfterItemBouns and the title color check.
    /// </summary>
    private int[] bonus = new int[MAX_INDEX];
    /// <summary>
    /// Tab whose layout last reset the scroll view; updateScrollview compares it with tab so
    /// scrolling resets only on an actual tab change.
    /// </summary>
    private ItemTypeConstants preTab;
    /// <summary>
    /// Local y of the scroll view at first setup, restored on every tab change.
    /// </summary>
    private float scrollviewY;

    public CityRssInfoList()
    {
    }

    public void initData()
    {
        initUI();

        if (!isTransText)
        {
            isTransText = true;
            titleText.text = "common.overview".T();
            incomeText.text = "common.income".T();
            youOwnText.text = "common.youown".T();
            upkeepText.text = "common.upkeep".T();
            baseIncomeText.text = "common.baseincome".T();
            totalBonusText.text = "common.totalbonus".T();
            vipBonusText.text = "common.vipbonus".T();
            scienceBonusText.text = "common.sciencebonus".T();
            skillBonusText.text = "common.skillbonus".T();
            buildingBonusText.text = "common.itembonus".T();
            equipmentBonusText.text = "common.equipment_bonus".T();
            titleBonusText.text = "common.titlebonus".T();
            allianceResearchBonusText.text = "common.alliance_research".T();
            runeBonusText.text = "common.runebonus".T();
            dragonskillBonusText.text = "common.dragonskill_bonus".T();
            // The shadow reads positions through these callbacks, so the height it sees is
            // whatever setCollider last gave the content's collider.
            shadow.GetTopItemY = delegate { return GetTopItemY(); };
            shadow.GetBottomItemY = delegate { return GetBottomItemY(); };
            shadow.GetBottomItemHeight = delegate { return GetBottomItemHeight(); };

            // Captured before any tab reset moves the scroll view, so it records the untouched
            // position.
            scrollviewY = scrollView.transform.localPosition.y;
        }
        // setDatas must run before ReloadData so the list view counts and builds rows from the
        // current tab's buildings.
        setDatas(tab);

        listView.ReloadData();
    }

    /// <summary>
    /// Top and bottom both report the content's own y; the extent below it comes from
    /// GetBottomItemHeight.
    /// </summary>
    protected virtual float GetTopItemY()
    {
        return content.localPosition.y;
    }

    protected virtual float GetBottomItemY()
    {
        return content.localPosition.y;
    }

    protected virtual float GetBottomItemHeight()
    {
        return content.GetComponent<BoxCollider>().size.y;
    }

    public override ViewListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        // Rows follow the order of datas, which holds BuildingVO entries for the current tab; each
        // row gets the level, the income from getIncome and the picture path.
        CityRssInfoItem item = (CityRssInfoItem)base.ItemForRowAtIndexPath(listView, index);
        GKClient.BuildingVO vo = ((GKClient.BuildingVO)datas[index]);
        item.initData(vo.level, getIncome(tab, vo), vo.picPath);


        return item;
    }

    public void clickItem(string id)
    {
        Debug.Log("-----Click item: " + id);
    }

    private void setDatas(ItemTypeConstants tab)
    {
        if (datas == null)
        {
            datas = new List<GKClientVO>();
        }

        int baseIncome = 0;
        // The VIP service entry is looked up only while VIP is active, by matching VIP_LV to the
        // player's VIP level; whenever vipGDS stays null the VIP slot is 0.
        vipGDS = null;
        if (VIPProxy.Instance.isVipActive())
        {
            vipGDS = GDSManager.Instance.vipServiceGDS.Find((VIPServiceGDS v) =>
            {
                return v.VIP_LV == PlayerProxy.Instance.VIP;
            });
        }

        // Each case appends that resource's buildings, takes the city-wide base income and asks
        // the proxies for every bonus computed from that base. A tab outside these four leaves
        // datas, the bonus array and the value labels unchanged.
        switch (tab)
        {
            case ItemTypeConstants.FOOD:
                for (int i = 0; i < CityProxy.Instance.City.Farms.Count; ++i)
                {
                    datas.Add(CityProxy.Instance.City.Farms[i]);
                }
                baseIncome = CityProxy.Instance.getTotalFoodBaseIncome();
                // The VIP slot adds the general resource bonus to the food-specific one and
                // truncates the sum to int; the other cases do the same with their own resource.
                bonus[VIP_INDEX] = vipGDS == null ? 0 : (int)(VIPProxy.Instance.getVIPResourceIncomeBonus(baseIncome, vipGDS) + VIPProxy.Instance.getVIPFoodIncomeBonus(baseIncome, vipGDS));
                bonus[SCIENCE_INDEX] = CityProxy.Instance.getFoodScienceBonus(baseIncome);
                bonus[SKILL_INDEX] = CityProxy.Instance.getFoodSkillBonus(baseIncome);
                bonus[ITEM_INDEX] = CityProxy.Instance.getFoodItemBonus(baseIncome);
                bonus[EQUIP_INDEX] = CityProxy.Instance.getFoodEquipBonus(baseIncome);
                bonus[TITLE_INDEX] = CityProxy.Instance.getFoodTitleBonus(baseIncome);
                bonus[ALLITECH_INDEX] = CityProxy.Instance.getFoodAllianceResearchBonus(baseIncome);
                bonus[RUNE_INDEX] = CityProxy.Instance.getFoodRuneBonus(baseIncome);
                bonus[DRAGON_SKILL_INDEX] = CityProxy.Instance.getFoodDragonSkillBonus(baseIncome);
                // Upkeep is filled only for food; setOthersUI hides its row for the other
                // resources.
                upkeepValue.text = string.Format("{0:f2}/h", CityProxy.Instance.getTotalUpKeep());
                upkeepValue.color = Color.red;
                youOwnValue.text = PlayerProxy.Instance.Food.FormatWithComma();
                // setValues has to follow the bonus assignments, and the layout call comes after
                // them because setAfterItemBouns hides each row whose bonus is 0.
                setValues(baseIncome);
                setFoodUI();
                break;
            case ItemTypeConstants.WOOD:
                for (int i = 0; i < CityProxy.Instance.City.Woods.Count; ++i)
                {
                    datas.Add(CityProxy.Instance.City.Woods[i]);
                }
                baseIncome = CityProxy.Instance.getTotalWoodBaseIncome();
                bonus[VIP_INDEX] = vipGDS == null ? 0 : (int)(VIPProxy.Instance.getVIPResourceIncomeBonus(baseIncome, vipGDS) + VIPProxy.Instance.getVIPWoodIncomeBonus(baseIncome, vipGDS));
                bonus[SCIENCE_INDEX] = CityProxy.Instance.getWoodScienceBonus(baseIncome);
                bonus[SKILL_INDEX] = CityProxy.Instance.getWoodSkillBonus(baseIncome);
                bonus[ITEM_INDEX] = CityProxy.Instance.getWoodItemBonus(baseIncome);
                bonus[EQUIP_INDEX] = CityProxy.Instance.getWoodEquipBonus(baseIncome);
                bonus[TITLE_INDEX] = CityProxy.Instance.getWoodTitleBonus(baseIncome);
                bonus[ALLITECH_INDEX] = CityProxy.Instance.getWoodAllianceResearchBonus(baseIncome);
                bonus[RUNE_INDEX] = CityProxy.Instance.getWoodRuneBonus(baseIncome);
                bonus[DRAGON_SKILL_INDEX] = CityProxy.Instance.getWoodDragonSkillBonus(baseIncome);
                youOwnValue.text = PlayerProxy.Instance.Wood.FormatWithComma();
                setValues(baseIncome);
                setOthersUI();
                break;
            case ItemTypeConstants.STONE:
                for (int i = 0; i < CityProxy.Instance.City.Stones.Count; ++i)
                {
                    datas.Add(CityProxy.Instance.City.Stones[i]);
                }
                baseIncome = CityProxy.Instance.getTotalStoneBaseIncome();
                bonus[VIP_INDEX] = vipGDS == null ? 0 : (int)(VIPProxy.Instance.getVIPResourceIncomeBonus(baseIncome, vipGDS) + VIPProxy.Instance.getVIPStoneIncomeBonus(baseIncome, vipGDS));
                bonus[SCIENCE_INDEX] = CityProxy.Instance.getStoneScienceBonus(baseIncome);
                bonus[SKILL_INDEX] = CityProxy.Instance.getStoneSkillBonus(baseIncome);
                bonus[ITEM_INDEX] = CityProxy.Instance.getStoneItemBonus(baseIncome);
                bonus[EQUIP_INDEX] = CityProxy.Instance.getStoneEquipBonus(baseIncome);
                bonus[TITLE_INDEX] = CityProxy.Instance.getStoneTitleBonus(baseIncome);
                bonus[ALLITECH_INDEX] = CityProxy.Instance.getStoneAllianceResearchBonus(baseIncome);
                bonus[RUNE_INDEX] = CityProxy.Instance.getStoneRuneBonus(baseIncome);
                bonus[DRAGON_SKILL_INDEX] = CityProxy.Instance.getStoneDragonSkillBonus(baseIncome);
                youOwnValue.text = PlayerProxy.Instance.Stone.FormatWithComma();
                setValues(baseIncome);
                setOthersUI();
                break;
            case ItemTypeConstants.ORE:
                for (int i = 0; i < CityProxy.Instance.City.Ores.Count; ++i)
                {
                    datas.Add(CityProxy.Instance.City.Ores[i]);
                }
                baseIncome = CityProxy.Instance.getTotalOreBaseIncome();
                bonus[VIP_INDEX] = vipGDS == null ? 0 : (int)(VIPProxy.Instance.getVIPResourceIncomeBonus(baseIncome, vipGDS) + VIPProxy.Instance.getVIPOreIncomeBonus(baseIncome, vipGDS));
                bonus[SCIENCE_INDEX] = CityProxy.Instance.getOreScienceBonus(baseIncome);
                bonus[SKILL_INDEX] = CityProxy.Instance.getOreSkillBonus(baseIncome);
                bonus[ITEM_INDEX] = CityProxy.Instance.getOreItemBonus(baseIncome);
                bonus[EQUIP_INDEX] = CityProxy.Instance.getOreEquipBonus(baseIncome);
                bonus[TITLE_INDEX] = CityProxy.Instance.getOreTitleBonus(baseIncome);
                bonus[ALLITECH_INDEX] = CityProxy.Instance.getOreAllianceResearchBonus(baseIncome);
                bonus[RUNE_INDEX] = CityProxy.Instance.getOreRuneBonus(baseIncome);
                bonus[DRAGON_SKILL_INDEX] = CityProxy.Instance.getOreDragonSkillBonus(baseIncome);
                youOwnValue.text = PlayerProxy.Instance.Ore.FormatWithComma();
                setValues(baseIncome);
                setOthersUI();
                break;
        }

        // A negative title bonus is shown in red; otherwise the label gets a fixed color.
        titleBonusValue.color = bonus[TITLE_INDEX] < 0 ? Color.red : new Color(0x2A / 255f, 0x5E / 255f, 0x2F / 255f);
        setEmptyWarning();
    }

    /// <summary>
    /// Total bonus is the sum of all nine slots and income is base plus total: base 1000 with VIP
    /// 100, science 50 and title -20 gives total 130 and income 1130/h. Only the income, base and
    /// total lines get the /h suffix.
    /// </summary>
    private void setValues(int baseIncome)
    {
        int totalBonus = 0;
        foreach (int value in bonus)
        {
            totalBonus += value;
        }
        incomeValue.text = string.Format("{0}/h", (baseIncome + totalBonus).FormatWithComma());
        baseIncomeValue.text = string.Format("{0}/h", baseIncome.FormatWithComma());
        totalBonusValue.text = string.Format("{0}/h", totalBonus.FormatWithComma());
        vipBonusValue.text = bonus[VIP_INDEX].FormatWithComma();
        scienceBonusValue.text = bonus[SCIENCE_INDEX].FormatWithComma();
        skillBonusValue.text = bonus[SKILL_INDEX].FormatWithComma();
        buildingBonusValue.text = bonus[ITEM_INDEX].FormatWithComma();
        equipmentBonusValue.text = bonus[EQUIP_INDEX].FormatWithComma();
        titleBonusValue.text = bonus[TITLE_INDEX].FormatWithComma();
        allianceResearchBonusValue.text = bonus[ALLITECH_INDEX].FormatWithComma();
        runeBonusValue.text = bonus[RUNE_INDEX].FormatWithComma();
        dragonskillBonusValue.text = bonus[DRAGON_SKILL_INDEX].FormatWithComma();
    }

    /// <summary>
    /// Maps the tab to its income property, reads this building's effect value for that property
    /// and lets PropertyProxy turn it into a figure that is truncated to int. For any other tab the
    /// name stays NONE and the result is 0/h.
    /// </summary>
    private string getIncome(ItemTypeConstants tab, GKClient.BuildingVO buildVO)
    {
        int buildingEffect = 0;
        PropertyConstants name = PropertyConstants.NONE;
        float income = 0;
        switch (tab)
        {
            case ItemTypeConstants.FOOD:
                name = PropertyConstants.FOOD_INCOME;
                break;
            case ItemTypeConstants.WOOD:
                name = PropertyConstants.WOOD_INCOME;
                break;
            case ItemTypeConstants.STONE:
                name = PropertyConstants.STONE_INCOME;
                break;
            case ItemTypeConstants.ORE:
                name = PropertyConstants.ORE_INCOME;
                break;
        }
        if (name != PropertyConstants.NONE)
        {
            buildingEffect = buildVO.effects[name];
            income = income + PropertyProxy.Instance.GetProperty(name, buildingEffect);
        }
        return ((int)income).FormatWithComma() + "/h";
    }


    /// <summary>
    /// Refill path for resource_change notifications; clearing datas first stops setDatas from
    /// appending the same buildings a second time.
    /// </summary>
    public void changeResource()
    {
        datas.Clear();
        setDatas(tab);
        listView.ReloadData();
    }

    /// <summary>
    /// The food layout shows the black3 child of the income row's parent and the upkeep row, moves
    /// the total bonus row to y -30 and uses 309 as the base content height. setOthersUI hides
    /// both, uses y 6.3 and base 278.
    /// </summary>
    public void setFoodUI()
    {
        incomeText.transform.parent.Find("black3").gameObject.SetActive(true);
        Vector3 totalBonusPos = totalBonusText.transform.parent.localPosition;
        totalBonusPos.y = -30;
        totalBonusText.transform.parent.localPosition = totalBonusPos;
        upkeepText.transform.parent.gameObject.SetActive(true);
        setCollider(309, setAfterItemBouns());
        updateScrollview();
    }

    /// <summary>
    /// Must undo every change setFoodUI makes, because the navigation shows one instance of this
    /// view for all four tabs.
    /// </summary>
    public void setOthersUI()
    {
        incomeText.transform.parent.Find("black3").gameObject.SetActive(false);
        Vector3 totalBonusPos = totalBonusText.transform.parent.localPosition;
        totalBonusPos.y = 6.3f;
        totalBonusText.transform.parent.localPosition = totalBonusPos;
        upkeepText.transform.parent.gameObject.SetActive(false);
        setCollider(278, setAfterItemBouns());
        updateScrollview();
    }

    /// <summary>
    /// Stacks the optional rows below the building bonus row in fixed order (equipment, title,
    /// alliance research, rune, dragon skill), each 31 below the previous visible one, and hides
    /// rows whose bonus is 0. Example: building row at y 0, equipment 5, title 0, rune 8 puts
    /// equipment at -31 and rune at -62 and returns -62. If all five are 0 it returns the building
    /// row's own y.
    /// </summary>
    private float setAfterItemBouns()
    {
        Vector3 pos;
        Transform tf;
        float posY = buildingBonusText.transform.parent.localPosition.y;
        if (bonus[EQUIP_INDEX] != 0)
        {
            tf = equipmentBonusText.transform.parent;
            tf.gameObject.SetActive(true);
            pos = tf.localPosition;
            posY -= 31f;
            pos.y = posY;
            tf.localPosition = pos;
        }
        else
        {
            equipmentBonusText.transform.parent.gameObject.SetActive(false);
        }

        if (bonus[TITLE_INDEX] != 0)
        {
            tf = titleBonusText.transform.parent;
            tf.gameObject.SetActive(true);
            pos = tf.localPosition;
            posY -= 31f;
            pos.y = posY;
            tf.localPosition = pos;
        }
        else
        {
            titleBonusText.transform.parent.gameObject.SetActive(false);
        }

        if (bonus[ALLITECH_INDEX] != 0)
        {
            tf = allianceResearchBonusText.transform.parent;
            tf.gameObject.SetActive(true);
            pos = tf.localPosition;
            posY -= 31f;
            pos.y = posY;
            tf.localPosition = pos;
        }
        else
        {
            allianceResearchBonusText.transform.parent.gameObject.SetActive(false);
        }

        if (bonus[RUNE_INDEX] != 0)
        {
            tf = runeBonusText.transform.parent;
            tf.gameObject.SetActive(true);
            pos = tf.localPosition;
            posY -= 31f;
            pos.y = posY;
            tf.localPosition = pos;
        }
        else
        {
            runeBonusText.transform.parent.gameObject.SetActive(false);
        }

        if (bonus[DRAGON_SKILL_INDEX] != 0)
        {
            tf = dragonskillBonusText.transform.parent;
            tf.gameObject.SetActive(true);
            pos = tf.localPosition;
            posY -= 31f;
            pos.y = posY;
            tf.localPosition = pos;
        }
        else
        {
            dragonskillBonusText.transform.parent.gameObject.SetActive(false);
        }
        return posY;
    }

    /// <summary>
    /// Collider height is the base height plus the distance from the building bonus row down to the
    /// last placed row, and the center sits at minus half that height so the box extends downward
    /// from the content origin. Example: base 278 with rows from 0 down to -62 gives height 340 and
    /// center y -170.
    /// </summary>
    private void setCollider(int height, float y)
    {
        BoxCollider collider = content.GetComponent<BoxCollider>();
        Vector3 size = collider.size;
        size.y = height + (buildingBonusText.transform.parent.localPosition.y - y);
        collider.size = size;
        Vector3 center = collider.center;
        center.y = size.y * -0.5f;
        collider.center = center;
    }

    /// <summary>
    /// Acts only when tab changed since the last layout: it restores the captured y, zeroes the
    /// clip offset and destroys any SpringPanel so a running spring cannot move the panel away
    /// again, then refreshes the shadow.
    /// </summary>
    private void updateScrollview()
    {
        if (preTab != tab)
        {
            UIPanel pan = scrollView.GetComponent<UIPanel>();
            Vector3 panPos = scrollView.transform.localPosition;
            panPos.y = scrollviewY;
            scrollView.transform.localPosition = panPos;
            pan.clipOffset = Vector2.zero;
            SpringPanel spp = pan.transform.GetComponent<SpringPanel>();
            if (spp != null)
            {
                Destroy(spp);
            }
            preTab = tab;

            shadow.UpdateShadow();
        }
    }
}
