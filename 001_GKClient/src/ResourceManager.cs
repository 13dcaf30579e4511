/*
 * Central lookup for asset paths and names: resource icons, trap and troop textures, castle
 * textures chosen by level, building upgrade sounds and gift textures. Most methods are plain
 * string mapping. getBundleAssets hands loading to the SELSAVIO asset bundle singleton,
 * GetAllianceGiftIco loads straight from Resources, and showUnlockToaster joins game data,
 * translation and the toaster. The instance is built lazily under a lock, while several helpers
 * are static and need no instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.AssetBundles;
public class ResourceManager
{

    /// <summary>
    /// Volatile, so a thread outside the lock never sees a reference to a half-built instance.
    /// </summary>
    static volatile ResourceManager m_instance;
    static readonly object m_staticSyncRoot;

    /// <summary>
    /// The static constructor creates the lock object before any code can reach Instance.
    /// </summary>
    static  ResourceManager() {
        m_staticSyncRoot = new object ();
    }
    /// <summary>
    /// Singleton instance.获取ResourceManager的唯一实例
    /// </summary>
    public static  ResourceManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                lock(m_staticSyncRoot)
                {
                    // Checked again inside the lock, because another thread may have created the
                    // instance while this one waited.
                    if (m_instance == null)
                        m_instance = new ResourceManager();
                }
            }
            return m_instance;
        }
    }

    public string GetMapResourceIco(MapTypeConstants type)
    {
        // Types without a case fall through and return an empty string.
        var path = string.Empty;
        switch (type)
        {
            case MapTypeConstants.WOOD:
                path = "ico_wood";
                break;
            case MapTypeConstants.FOOD:
                path = "ico_food";
                break;
            case MapTypeConstants.STONE:
                path = "ico_stone";
                break;
            case MapTypeConstants.ORE:
                path = "ico_ore";
                break;
            case MapTypeConstants.GOLD:
                path = "ico_gold";
                break;
        }
        return path;
    }

    public string GetResourceIco(ResourceConstants type)
    {
        // Same names as GetMapResourceIco but keyed by ResourceConstants; types without a case
        // also return an empty string.
        var path = string.Empty;
        switch (type)
        {
            case ResourceConstants.WOOD:
                path = "ico_wood";
                break;
            case ResourceConstants.FOOD:
                path = "ico_food";
                break;
            case ResourceConstants.STONE:
                path = "ico_stone";
                break;
            case ResourceConstants.ORE:
                path = "ico_ore";
                break;
            case ResourceConstants.GOLD:
                path = "ico_gold";
                break;
        }
        return path;
    }
    //解析获取原神袁图标
    public string GetMsgNPCIco()
    {
        // Always returns the player proxy's icon path for index 0.
        return PlayerProxy.Instance.getIcoPath(0);
    }
    //陷阱图标解析
    public string GetTrapIcon(int id = 101)
    {
        // With the default id the result is Textures/troop/ico/troop_ico_101, the same string
        // getTroopIcoPath gives for that id.
        return String.Format("Textures/troop/ico/troop_ico_{0}", id);
    }
    //陷阱的交易图标解析
    public string GetTrapAvataIcon(int id = 101)
    {
        // Same format as getTroopAvatarPath, so the two agree for equal ids.
        return String.Format("Textures/troop/avatar/troop_avatar_{0}", id);
    }
    //城堡建筑贴图解析,外部城堡的建筑会根据等级切换不同的贴图
    public int GetCityBuildingTextureIndexByLevel(int level)
    {
        // Bands: level 5 or less gives 1, 6 to 11 gives 2, 12 to 17 gives 3, and 18 and up gives
        // 4. For example, level 12 fails the first two tests and returns 3. Zero and negative
        // levels give 1.
        var index = 1;
        if (level <= 5)
        {
            index = 1;	
            
        }
        else if (level < 12)
        {
            index = 2;
        }
        else if (level < 18)
        {
            index = 3;
        }
        else {
            index = 4;
        }
        
        return index;
    }
    //主城升级对应对应的主图贴图
    public string GetMapCastleTextureByLevel(int level)
    {
        var path = "Textures/Map/map_city/map_city_";
        var index = 1;
        // Bands: below 6 gives 1, 6 to 11 gives 2, 12 to 17 gives 3, 18 to 23 gives 4, 24 to 28
        // gives 5, exactly 29 gives 6, and 30 and up gives 7. For example, level 29 returns
        // Textures/Map/map_city/map_city_6.
        if (level < 6)
        {
            index = 1;
            
        }
        else if (level < 12)
        {
            index = 2;
        }
        else if (level < 18)
        {
            index = 3;
        }
        else if (level < 24)
        {
            index = 4;
        }
        else if (level < 29)
        {
            index = 5;
        }
        else if (level < 30)
        {
            index = 6;
        }
        else {
            index = 7;
        }
        
        return path + index;
    }

    //建筑升级的声音
    public static string GetSoundByType(int type_id)
    {

        var name = string.Empty;
        // The int is cast straight to the enum, so an id with no matching case returns an empty
        // string.
        switch ((BuildingConstants)type_id)
        {
            case BuildingConstants.CASTLE:
                name = "sfx_castle";
                break;
            case BuildingConstants.WALLS:
                name = "sfx_walls";
                break;
            case BuildingConstants.BLACKSMITH:
                name = "sfx_blacksmith";
                break;
            case BuildingConstants.DRILLGROUNDS:
                name = "sfx_drillgrounds";
                break;
            case BuildingConstants.WATCHTOWER:
                name = "sfx_watchtower";
                break;
            case BuildingConstants.HALLOFWAR:
                name = "sfx_hallofwar";
                break;
            case BuildingConstants.EMBASSY:
                name = "sfx_embassy";
                break;
            case BuildingConstants.COLLEGE:
                name = "sfx_college";
                break;
            case BuildingConstants.RANGE:
                name = "sfx_range";
                break;
            case BuildingConstants.BARRACKS:
                name = "sfx_barracks";
                break;
            case BuildingConstants.STABLES:
                name = "sfx_stables";
                break;
            case BuildingConstants.CHARIOT:
                name = "sfx_chariot";
                break;
            case BuildingConstants.MARKET:
                name = "sfx_market";
                break;
            case BuildingConstants.HOSPITAL:
                name = "sfx_hospital";
                break;
            case BuildingConstants.DEPOT:
                name = "sfx_depot";
                break;
            case BuildingConstants.FARM:
                name = "sfx_farm";
                break;
            case BuildingConstants.LOGGINGCAMP:
                name = "sfx_loggingcamp";
                break;
            case BuildingConstants.QUARRY:
                name = "sfx_quarry";
                break;
            case BuildingConstants.MINE:
                name = "sfx_mine";
                break;
            // MIRACLE is matched but leaves the name empty.
            case BuildingConstants.MIRACLE:
                break;

        }
        return name;
    }

    /// <summary>
    /// 部队大头像路径（没有处理Avata,Head）
    /// </summary>
    /// <param name="type_id"></param>
    /// <returns></returns>
    public static string getTroopIcoPath(int type_id)
    {
        // type_id is formatted in as given, with no range check.
        return String.Format("Textures/troop/ico/troop_ico_{0}", type_id);
    }
    /// <summary>
    /// 部队小头像路径（没有处理Avata,Head）
    /// </summary>
    /// <param name="type_id"></param>
    /// <returns></returns>
    public static string getTroopAvatarPath(int type_id)
    {
        return String.Format("Textures/troop/avatar/troop_avatar_{0}", type_id);
    }
    /// <summary>
    /// 提取Assetbundle内容
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="asset_name"></param>
    /// <param name="type"></param>
    /// <param name="callBack"></param>
    /// <param name="proxyName"></param>
    /// <param name="isProxy"></param>
    public void getBundleAssets(UnityEngine.Object obj, string asset_name, Type type, Action<UnityEngine.Object> callBack, string proxyName = "", bool isProxy = false)
    {
        // Only forwards its arguments; the bundle system does the loading and invokes the
        // callback.
        Singleton<SELSAVIO.AssetBundles.Bundles>.Instance.LoadAsset(obj, asset_name, type, callBack, proxyName, isProxy);
    }

    /// <summary>
    /// 非assetbundle包资源获取
    /// </summary>
    /// <returns></returns>
    public Texture2D GetAllianceGiftIco(int gift_id)
    {
        string path = "Textures/gift/" + gift_id;
        // Resources.Load returns null when no texture exists at the path, so callers get null for
        // a gift id without a texture.
        return Resources.Load<Texture2D>(path);
    }

    public void showUnlockToaster(string key, ResourceConstants resource) {
        // The resource's unlock level is passed to the translation as its level parameter.
        int gatherNum = GDSManager.Instance.gatheringResource[resource].UNLOCK_LEVEL;
        
        Dictionary<string, object> param = new Dictionary<string, object>();
        param["level"] = gatherNum;
        ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T(key, param), "common_tanhao");
    }
}
