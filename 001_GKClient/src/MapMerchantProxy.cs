/*
 * Holds the merchant the player is trading with and forwards merchant requests to NetProxy.
 * SeedMerchant replaces the held merchant and seeds its items silently, while SeedMerchantItems
 * called on its own sends "update_merchant_items". RefreshMerchantItemList then relies on the held
 * obj_id. The availability checks compare an item's buy cost with the player's items and
 * resources.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using GKClient;
using GKServer;

public class MapMerchantProxy : Proxy
{
    public const string NAME = "MapMerchantProxy";
    private MapMerchantVO _merchant = new MapMerchantVO();

    public MapMerchantProxy()
        : base(NAME, null)
    {

    }

    public override void OnRegister()
    {
    }

    public override void OnRemove()
    {
    }

    public static MapMerchantProxy Instance
    {
        get
        {
            return Facade.Instance.RetrieveProxy(NAME) as MapMerchantProxy;
        }
    }

    public void GetMerchantItemListInCity(bool init, Action callback, Action error, NetIndicatorVO vo)
    {
        // Builds a placeholder cell with obj_id -1 and an OPEN merchant whose ids are -1 and whose
        // times are 0, so the map cell request can also serve the city.
        MapCellVO mapcellvo = new MapCellVO();
        mapcellvo.obj_id = -1L;
        mapcellvo.merchant = new MapMerchantVO();
        mapcellvo.merchant.id = -1;
        mapcellvo.merchant.coc_id = -1;
        mapcellvo.merchant.obj_id = -1;
        mapcellvo.merchant.status = MapMerchantStatus.OPEN;
        mapcellvo.merchant.buyRadius = 0;
        mapcellvo.merchant.startTime = 0;
        mapcellvo.merchant.endTime = 0;
        Instance.GetMerchantItemList(mapcellvo, () =>
        {
            if (callback != null)
                callback();
        }, error, init, vo);
    }

    public void SeedMerchantVOInCity(ApiMerchantInCityVO vo)
    {
        if (vo != null)
        {
            // A fresh merchant is built and sent in the notification; the held _merchant is not
            // changed.
            MapMerchantVO merchant = new MapMerchantVO();
            merchant.id = vo.gen_id;
            merchant.coc_id = vo.coc_id;
            merchant.obj_id = -1;
            merchant.status = (MapMerchantStatus)vo.status;
            merchant.startTime = vo.start_time;
            merchant.endTime = vo.end_time;
            SendNotification(new UpdateMerchantNotication(merchant));
        }
    }

    public void GetMerchantItemList(MapCellVO vo, Action callback, Action error, bool init = false, NetIndicatorVO netIndicatorVO = null)
    {
        NetProxy.Instance.OnGetMerchantItemList(vo, callback, error, init, netIndicatorVO);
    }

    public void RefreshMerchantItemList(System.Action callBack)
    {
        NetProxy.Instance.OnRefreshMerchantItemList(_merchant.obj_id, callBack);
    }

    public void SeedMerchantVO(MapMerchantVO vo)
    {
        // Only status and times are updated; the held merchant's ids, obj_id and buyRadius stay as
        // they were.
        if (vo != null && _merchant != null)
        {
            _merchant.status = vo.status;
            _merchant.startTime = vo.startTime;
            _merchant.endTime = vo.endTime;
        }
    }

    public void SeedMerchant(MapMerchantVO vo, List<ApiMerchantItemVO> items)
    {
        // Always starts from a new merchant, so a null vo leaves default fields. Items are then
        // seeded without a notification.
        _merchant = new MapMerchantVO();
        if (vo != null)
        {
            _merchant.id = vo.id;
            _merchant.coc_id = vo.coc_id;
            _merchant.obj_id = vo.obj_id;
            _merchant.status = vo.status;
            _merchant.buyRadius = vo.buyRadius;
            _merchant.startTime = vo.startTime;
            _merchant.endTime = vo.endTime;
        }
        SeedMerchantItems(items, false);
    }

    public void SeedMerchantItems(List<ApiMerchantItemVO> items, bool sendNoti = true)
    {
        // Seed's second argument is the inverse of sendNoti, so SeedMerchant's call passes true.
        _merchant.Seed(items, !sendNoti);
        if (sendNoti)
        {
            SendNotification(new DefaultNotication("update_merchant_items"));
        }
    }

    public MapMerchantVO CurrentMerchant
    {
        get
        {
            return _merchant;
        }
    }

    public string GetTabNames(int type, int tab)
    {
        // Builds the localisation key; for example, type 2 and tab 1 give
        // "merchant.type2.tab1.title".
        return I18n.T("merchant.type" + type + ".tab" + tab + ".title", null);
    }

    public void ExchangeMerchantItem(long monsterId, int id, int itemId, string itemName, int count, Vector3 position)
    {
        NetProxy.Instance.OnExchangeMerchantItem(monsterId, id, itemId, itemName, count, position);
    }

    public bool HasEnoughBuyItems(MapMerchantItemVO vo)
    {
        // Every buy item must be owned in at least the listed count. A missing item fails at once,
        // and an empty list passes.
        foreach (var item in vo.buyItems)
        {
            var itemVO = ItemProxy.Instance.getPlayerItemVO(item.id);
            if (itemVO == null || itemVO.count < item.count)
            {
                return false;
            }
        }
        return true;

    }

    public bool HasEnoughRes(MapMerchantItemVO vo)
    {
        return PlayerProxy.Instance.IsEnoughRes((ResourceConstants)vo.resType, vo.resCount);
    }
}
