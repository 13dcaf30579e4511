/*
 * Runs the build and upgrade detail window. OnCreate sets the title from the building's level,
 * makes a next-level copy of the building (null at max level) and passes both to the view. The
 * view's build, instant-build and goto events are hooked in OnRegister and unhooked in OnRemove.
 * An upgrade checks resources first and stops with a quick-get prompt when something is short.
 * Otherwise, after an optional castle warning, doClickBuildingUpgrade either sends the request or
 * opens a quick shop when items are short or a builder is busy. IsItemEnough fills the item fields
 * that the quick-shop callback reads later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.MVC;
using GKClient;
using GKView;
using I18N = SELSAVIO.I18N.I18n;

public class BuildDetailMediator : GKContentMediator
{
    public new const string NAME = "BuildDetailMediator";
    /// <summary>
    /// buildVO is the building on show; nextBuildVO is its next-level copy, or null when buildVO is
    /// already at max level.
    /// </summary>
    private BuildingVO buildVO;
    private BuildingVO nextBuildVO;
    /// <summary>
    /// IsItemEnough fills these four fields, and the quick-shop callback reads them when it runs,
    /// so they hold whatever the latest IsItemEnough call stored.
    /// </summary>
    private int itemId = 0;
    private int itemCount = 0;
    private int itemId2 = 0;
    private int itemCount2 = 0;
    public BuildDetailMediator(object viewComponent) : base(NAME, viewComponent)
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();
        // Hooking here and unhooking in OnRemove keeps the view from calling a mediator that has
        // been removed.
        BuildDetail.OnBuildHandler += OnBuildHandler;
        BuildDetail.OnBuildNowHandler += OnBuildNowHandler;
        BuildDetail.OnGotoHandler += OnGotoHandler;
    }

    public override void OnRemove()
    {
        base.OnRemove();
        BuildDetail.OnBuildHandler -= OnBuildHandler;
        BuildDetail.OnBuildNowHandler -= OnBuildNowHandler;
        BuildDetail.OnGotoHandler -= OnGotoHandler;
    }

    protected override void OnCreate(object data)
    {
        buildVO = data as BuildingVO;

        // Level 0 is not built yet, so only the name is shown; level 3 of 25 gives the upgrade
        // title with level 4; at max level only the max-level text is shown.
        if (buildVO.level > 0)
        {
            if (buildVO.level < buildVO.maxLevel)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict["build"] = I18N.T("building." + buildVO.type_name + ".name");
                dict["level"] = buildVO.level + 1;
                SetTitle(I18N.T("dialogs.building.upgrade.title", dict));
            }
            else
            {
                SetTitle(I18N.T("common.maxlevel"));
            }
        }
        else
        {
            SetTitle(I18N.T("building." + buildVO.type_name + ".name"));
        }

        if (buildVO.level < buildVO.maxLevel)
        {
            // The copy carries only id, type, level + 1 and slot; every other field keeps whatever
            // the BuildingVO constructor sets from the city.
            nextBuildVO = new BuildingVO(buildVO.city);
            nextBuildVO.id = buildVO.id;
            nextBuildVO.type_id = buildVO.type_id;
            nextBuildVO.level = buildVO.level + 1;
            nextBuildVO.slot = buildVO.slot;
        }
        else
        {
            nextBuildVO = null;
        }

        BuildDetail.SetData(buildVO, nextBuildVO);
    }

    void OnBuildHandler(BuildingVO obj)
    {
        // A value above zero is the type of a missing resource; that value becomes itemType and is
        // passed on to doClickBuildingUpgrade.
        var itemType = BuildingProxy.Instance.IsEnoughResource(obj);
        //有资源不足
        if (itemType > 0)
        {
            // When short, a toast and a quick-get prompt for that resource type are shown, and the
            // upgrade stops here.
            ToasterProxy.Instance.ShowToaster(I18N.T("toaster.notenough.resource"), "common_tanhao");
            //弹出快速获取
            SendNotification(new ResQuickGetNotication((ItemTypeConstants)itemType));
            return;
        }

        // Castle upgrades from level 6, and from level 8 while new-user protection is unfinished,
        // first ask for confirmation; only the confirm callback goes on to the upgrade.
        if (obj.level == 6 && obj.type_id == (int)BuildingConstants.CASTLE)
        {
            GKAlert.Show(I18N.T("alert.warning.newplayer.upgrade.castle"), I18N.T("common.warning"), ALERT_LEVEL.WARNING, 6, I18N.T("common.confirm"), () => { doClickBuildingUpgrade(obj, itemType); }, null, I18N.T("common.cancel"));
        }
        else if (obj.level == 8 && obj.type_id == (int)BuildingConstants.CASTLE && !CityProxy.Instance.City.is_finish_new_user_protect)
        {
            GKAlert.Show(I18N.T("alert.warning.protection.upgrade.castle"), I18N.T("common.warning"), ALERT_LEVEL.WARNING, 6, I18N.T("common.confirm"), () => { doClickBuildingUpgrade(obj, itemType); }, null, I18N.T("common.cancel"));
        }
        else
        {
            doClickBuildingUpgrade(obj, itemType);
        }
    }
    void OnBuildNowHandler(BuildingVO vo)
    {
        // fun sends the instant-build request with the gold cost held by the view, then closes the
        // window; the castle warnings below gate it the same way as OnBuildHandler.
        Action<BuildingVO> fun = (arg) =>
            {
                Dictionary<string, object> data = new Dictionary<string, object>();
                data.Add("buildingId", arg.id);
                NetProxy.Instance.OnBuildingInstantConstruct(arg, BuildDetail.instantBuildingGold);
                GKFrameManager.Instance.Hide(BuildDetail.window.id);
            };

        if (vo.level == 6 && vo.type_id == (int)BuildingConstants.CASTLE)
        {
            GKAlert.Show(I18N.T("alert.warning.newplayer.upgrade.castle"), I18N.T("common.warning"), ALERT_LEVEL.WARNING, 6, I18N.T("common.confirm"), () => { fun(vo); }, null, I18N.T("common.cancel"));
        }
        else if (vo.level == 8 && vo.type_id == (int)BuildingConstants.CASTLE && !CityProxy.Instance.City.is_finish_new_user_protect)
        {
            GKAlert.Show(I18N.T("alert.warning.protection.upgrade.castle"), I18N.T("common.warning"), ALERT_LEVEL.WARNING, 6, I18N.T("common.confirm"), () => { fun(vo); }, null, I18N.T("common.cancel"));

        }
        else
        {
            fun(vo);
        }
    }
    void OnGotoHandler(int type_id)
    {
        // Picks the building with the highest level, and the first one on ties because of the
        // strict >. Levels 3, 5, 5 at slots 10, 11, 12 give slot 11. With no building, slot -1 is
        // sent.
        List<BuildingVO> list = CityProxy.Instance.City.FindBuildingsByType(type_id);
        int index = -1;
        if (list != null)
        {
            if (list.Count > 0)
            {
                int highestIndex = 0;
                if (list.Count > 1)
                {
                    for (int i = 1; i < list.Count; i++)
                    {
                        if (list[i].level > list[highestIndex].level) { highestIndex = i; }
                    }
                }
                index = list[highestIndex].slot;
            }
        }
        SendNotification(new GotoSlotNotication(index));
        GKFrameManager.Instance.Hide(BuildDetail.window.id);
    }

    private bool IsItemEnough(BuildingVO obj)
    {
        // Both item slots are reset before each check. An id and count are recorded even when the
        // player has enough, so the quick shop knows every required item.
        bool res = true;

        itemId = itemCount = 0;
        itemId2 = itemCount2 = 0;

        if (obj.needItemID > 0)
        {
            long _itemCount = obj.cost[CostConstants.COST_ITEM];
            // A cost of 0 or less never counts as short, even when an item id is set.
            if (_itemCount > 0 && ItemProxy.Instance.getPlayerItemCount(obj.needItemID) < _itemCount)
            {
                res = false;
            }
            itemId = obj.needItemID;
            itemCount = Convert.ToInt32(_itemCount);
        }

        if (obj.needItemID2 > 0)
        {
            long _itemCount2 = obj.cost[CostConstants.COST_ITEM_2];
            if (_itemCount2 > 0 && ItemProxy.Instance.getPlayerItemCount(obj.needItemID2) < _itemCount2)
            {
                res = false;
            }
            itemId2 = obj.needItemID2;
            itemCount2 = Convert.ToInt32(_itemCount2);
        }

        return res;
    }

    private void doClickBuildingUpgrade(BuildingVO obj, int itemType)
    {
        // The upgrade is direct only when itemType is 0 and all items are on hand; any nonzero
        // itemType counts as a shortage.
        bool norNeedRes = itemType == 0;
        bool itemEnough = IsItemEnough(obj);
        var isEnough = norNeedRes && itemEnough;

        // A non-null worker means the building queue is busy, and that also sends the player to
        // the quick shop.
        Worker busy = obj.city.IsWorkersBusy(WorkerType.BUILDING);
        if (!isEnough || busy != null)
        {
            QuickShopVO shopVo = new QuickShopVO(busy, obj.costFood, obj.costWood, obj.costStone, obj.costOre,
                (vo, gold) =>
                {
                    // Without enough gold the callback does nothing and the window stays open;
                    // otherwise it sends the missing amounts, the gold and both items with the
                    // request.
                    if (PlayerProxy.Instance.HasEnoughGold(gold))
                    {
                        Dictionary<string, long> data = new Dictionary<string, long>();
                        data.Add("food", vo.DiffFood);
                        data.Add("wood", vo.DiffWood);
                        data.Add("stone", vo.DiffStore);
                        data.Add("ore", vo.DiffOre);
                        data.Add("gold", gold);
                        data.Add("item_id", itemId);
                        data.Add("item_count", vo.DiffItemCount);
                        data.Add("item_id2", itemId2);
                        data.Add("item_count2", vo.DiffItemCount2);

                        // A building at level 1 goes through OnBuildingConstruct and any other
                        // level through OnBuildingLevelup, both here and in the direct path below.
                        if (obj.level == 1)
                            NetProxy.Instance.OnBuildingConstruct(0, obj, data);
                        else
                            NetProxy.Instance.OnBuildingLevelup(0, obj, data);

                        GKFrameManager.Instance.Hide(BuildDetail.window.id);
                    }
                }, itemId, itemCount, itemId2, itemCount2);
            QuickWindow.instance.Show("quick_shop", shopVo);
        }
        else
        {
            if (obj.level == 1)
                NetProxy.Instance.OnBuildingConstruct(0, obj);
            else
                NetProxy.Instance.OnBuildingLevelup(0, obj);

            GKFrameManager.Instance.Hide(BuildDetail.window.id);
        }
    }

    public override IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        // Only these two notifications reach this mediator.
        return new Dictionary<string, Action<SELSAVIO.MVC.INotification>>
        {
            { "worker_doing", DoingWork },
            { "resource_change", ChangeResource },
        };
    }

    void DoingWork(SELSAVIO.MVC.INotification obj)
    {
        if (nextBuildVO != null)
        {

        }
    }

    void ChangeResource(SELSAVIO.MVC.INotification noti)
    {
        // Redraws only while the view is active and FTEComplete is set, using the buildVO and
        // nextBuildVO from OnCreate.
        if (BuildDetail.gameObject.activeSelf && PlayerProxy.Instance.FTEComplete)
        {
            BuildDetail.SetData(buildVO, nextBuildVO);
        }
    }

    /// <summary>
    /// Casts the view component; gives null if it is not a BuildDetail.
    /// </summary>
    public BuildDetail BuildDetail { get { return ViewComponent as BuildDetail; } }
}
