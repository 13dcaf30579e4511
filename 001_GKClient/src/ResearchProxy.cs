/*
 * Holds the player's research levels and the research configuration, and answers questions about
 * them. Player levels arrive through SeedPlayerResearchs and are stored in one id→level dictionary
 * per research type. The type comes from GDSManager.researchGDS, and an unknown id is filed as a
 * resource research. SeedGdsResearchs builds an id→level→ResearchVO table from researchLevelGDS;
 * getResearchVO, researchState, researchPower and the name and description lookups all read that
 * table, so it must be seeded before those are called. Each level change also pushes a RESEARCH
 * property effect into PropertyProxy and sends notifications.
 */
using System.Collections.Generic;
using SELSAVIO.MVC;
using GKClient;
using UnityEngine;
using SELSAVIO.I18N;

/**
* ResearchProxy.cs
* 科技树数据控制者
*/
public class ResearchProxy : Proxy
{
    public const string NAME = "ResearchProxy";
    public const int RESEARCHTYPE_RESOURCE = 1;    // 资源科技
    public const int RESEARCHTYPE_MILITARY = 2;    // 兵种科技
    public const int RESEARCHTYPE_CITYDEV  = 3;    // 内政科技
    public const int RESEARCHTYPE_CITYDEF  = 4;    // 史诗科技
    public const int RESEARCHTYPE_ABILITIES= 5;    // 专属科技
    public const int RESEARCHTYPE_FOG      = 6;    // 迷雾科技
    public const int RESEARCHTYPE_CRAFT    = 7;    // 装备研究
    public const int RESEARCHSTATE_NORMAL  = 0;    // 科技正常
    public const int RESEARCHSTATE_LOCK    = 1;    // 第一阶段锁定-只要研究就都不满足
    public const int RESEARCHSTATE_BLOCK   = 2;    // 第二阶段头车-除当前级到下一级能研究就不满足
    /// <summary>
    /// Filled only by SeedGdsResearchs; it stays empty until that method runs.
    /// </summary>
    private Dictionary<string, Dictionary<int, ResearchVO>> __gdsResearchs;     //科技配置数据, 第一层key：科技ID; 第二层key: 科技等级
    private Dictionary<string, int> __resourceResearchs;    //玩家科技信息
    /// <summary>
    /// These six dictionaries share the id→level shape of the resource one, each holding only ids
    /// whose configured TYPE matches its constant.
    /// </summary>
    private Dictionary<string, int> __militaryResearchs;
    private Dictionary<string, int> __citydevResearchs;
    private Dictionary<string, int> __citydefResearchs;
    private Dictionary<string, int> __abilitiesResearchs;
    private Dictionary<string, int> __fogResearchs;
    private Dictionary<string, int> __craftResearchs;

    public ResearchProxy() : base(NAME, null) { }

    public override void OnRegister() { }

    public override void OnRemove() { }

    public static ResearchProxy Instance
    {
        get { return Facade.Instance.RetrieveProxy(NAME) as ResearchProxy; }
    }

    /// <summary>
    /// Each private accessor below creates its backing dictionary on first use, so callers never
    /// see null.
    /// </summary>
    private Dictionary<string, Dictionary<int, ResearchVO>> _gdsResearchs
    {
        get
        {
            if (__gdsResearchs == null)
            {
                __gdsResearchs = new Dictionary<string, Dictionary<int, ResearchVO>>();
            }
            return __gdsResearchs;
        }
    }

    private Dictionary<string, int> _resourceResearchs
    {
        get
        {
            if (__resourceResearchs == null)
            {
                __resourceResearchs = new Dictionary<string, int>();
            }
            return __resourceResearchs;
        }
    }

    private Dictionary<string, int> _militaryResearchs
    {
        get
        {
            if (__militaryResearchs == null)
            {
                __militaryResearchs = new Dictionary<string, int>();
            }
            return __militaryResearchs;
        }
    }

    private Dictionary<string, int> _citydevResearchs
    {
        get
        {
            if (__citydevResearchs == null)
            {
                __citydevResearchs = new Dictionary<string, int>();
            }
            return __citydevResearchs;
        }
    }

    private Dictionary<string, int> _citydefResearchs
    {
        get
        {
            if (__citydefResearchs == null)
            {
                __citydefResearchs = new Dictionary<string, int>();
            }
            return __citydefResearchs;
        }
    }

    private Dictionary<string, int> _abilitiesResearchs
    {
        get
        {
            if (__abilitiesResearchs == null)
            {
                __abilitiesResearchs = new Dictionary<string, int>();
            }
            return __abilitiesResearchs;
        }
    }

    private Dictionary<string, int> _fogResearchs
    {
        get
        {
            if (__fogResearchs == null)
            {
                __fogResearchs = new Dictionary<string, int>();
            }
            return __fogResearchs;
        }
    }

    private Dictionary<string, int> _craftResearchs
    {
        get
        {
            if (__craftResearchs == null)
            {
                __craftResearchs = new Dictionary<string, int>();
            }
            return __craftResearchs;
        }
    }

    //玩家的科技
    public void SeedPlayerResearchs(Dictionary<string, int> researchs, bool isInit = false)
    {
        // A null or empty input clears all seven dictionaries. A non-empty input only inserts or
        // updates entries and never removes ids that are absent from it.
        if (researchs == null || researchs.Count == 0)
        {
            _resourceResearchs.Clear();
            _militaryResearchs.Clear();
            _citydevResearchs.Clear();
            _citydefResearchs.Clear();
            _abilitiesResearchs.Clear();
            _fogResearchs.Clear();
            _craftResearchs.Clear();
        }
        else
        {
            foreach (KeyValuePair<string, int> item in researchs)
            {
                SeedPlayerResearch(item.Key, item.Value, isInit);
            }
        }

        // Sent after every call, whether the data was cleared, updated or left unchanged.
        SendNotification(new DefaultNotication("player_research_change"));
    }
    public void SeedPlayerResearch(string id, int level, bool isInit)
    {
        // Stays 0 for an id seen for the first time, so a new id at level 0 triggers no effect or
        // notification, while a new id at any other level does.
        int lastLevel = 0;
        // An id missing from researchGDS falls back to RESEARCHTYPE_RESOURCE, so it is stored in
        // the resource dictionary. A configured TYPE outside 1–7 matches no branch and is stored
        // nowhere.
        int type = getResearchType(id);
        if (type == RESEARCHTYPE_RESOURCE)
        {
            if (_resourceResearchs.ContainsKey(id))
            {
                lastLevel = _resourceResearchs[id];
                _resourceResearchs[id] = level;
            }
            else
            {
                _resourceResearchs.Add(id, level);
            }
        } else if (type == RESEARCHTYPE_MILITARY)
        {
            if (_militaryResearchs.ContainsKey(id))
            {
                lastLevel = _militaryResearchs[id];
                _militaryResearchs[id] = level;
            }
            else
            {
                _militaryResearchs.Add(id, level);
            }
        } else if (type == RESEARCHTYPE_CITYDEV)
        {
            if (_citydevResearchs.ContainsKey(id))
            {
                lastLevel = _citydevResearchs[id];
                _citydevResearchs[id] = level;
            }
            else
            {
                _citydevResearchs.Add(id, level);
            }
        } else if (type == RESEARCHTYPE_CITYDEF)
        {
            if (_citydefResearchs.ContainsKey(id))
            {
                lastLevel = _citydefResearchs[id];
                _citydefResearchs[id] = level;
            }
            else
            {
                _citydefResearchs.Add(id, level);
            }
        } else if (type == RESEARCHTYPE_ABILITIES)
        {
            if (_abilitiesResearchs.ContainsKey(id))
            {
                lastLevel = _abilitiesResearchs[id];
                _abilitiesResearchs[id] = level;
            }
            else
            {
                _abilitiesResearchs.Add(id, level);
            }
        } else if (type == RESEARCHTYPE_FOG)
        {
            if (_fogResearchs.ContainsKey(id))
            {
                lastLevel = _fogResearchs[id];
                _fogResearchs[id] = level;
            }
            else
            {
                _fogResearchs.Add(id, level);
            }
        } else if (type == RESEARCHTYPE_CRAFT)
        {
            if (_craftResearchs.ContainsKey(id))
            {
                lastLevel = _craftResearchs[id];
                _craftResearchs[id] = level;
            }
            else
            {
                _craftResearchs.Add(id, level);
            }
        }

        // Only a real change reaches PropertyProxy; reseeding the same level is a no-op apart from
        // the notification SeedPlayerResearchs sends afterwards.
        if (lastLevel != level)
        {
            // The string id is converted to int for PropertyProxy, so a non-numeric id throws
            // FormatException here.
            PropertyProxy.Instance.addUpdateEffect(System.Convert.ToInt32(id), level, PropertySourceConstants.RESEARCH);

            // isInit suppresses the finish toaster, so a bulk load at startup does not announce
            // every research.
            if (!isInit)
            {
                SendNotification(new ShowToasterNotification("show_research_finish_toaster", id));
            }

            if (GDSManager.Instance.researchLevelGDS.ContainsKey(id))
            {
                // 判断是否是提升防御工事作为英雄攻防的比例
                ResearchLevelGDS gds = GDSManager.Instance.researchLevelGDS[id][level];
                if (PropertyProxy.Instance.GetProperyEnum(gds.EFFECT_1) == PropertyConstants.CITY_DEFENSE)
                {
                    // 更新英雄攻防数据
                    SendNotification(new DefaultNotication("update_city_defense"));
                }
            }
        }
    }

    /// <summary>
    /// These getters return the live dictionaries rather than copies, so any change a caller makes
    /// alters the proxy's state.
    /// </summary>
    public Dictionary<string, int> getResourceResearchs()
    {
        return _resourceResearchs;
    }

    public Dictionary<string, int> getMilitaryResearchs()
    {
        return _militaryResearchs;
    }

    public Dictionary<string, int> getCityDevResearchs()
    {
        return _citydevResearchs;
    }

    public Dictionary<string, int> getCityDefResearchs()
    {
        return _citydefResearchs;
    }

    public Dictionary<string, int> getAbilitiesResearchs()
    {
        return _abilitiesResearchs;
    }

    public Dictionary<string, int> getFogResearchs()
    {
        return _fogResearchs;
    }

    public Dictionary<string, int> getCraftResearchs()
    {
        return _craftResearchs;
    }

    public bool isResourceResearch(string id)
    {
        return _resourceResearchs.ContainsKey(id);
    }

    /// <summary>
    /// Each level getter below returns 0 for an id the player does not have in that type's
    /// dictionary.
    /// </summary>
    public int getResourceResearchLevel(string id)
    {
        if (_resourceResearchs.ContainsKey(id))
        {
            return _resourceResearchs[id];
        }
        else
        {
            return 0;
        }
    }

    public bool isMilitaryResearch(string id)
    {
        return _militaryResearchs.ContainsKey(id);
    }

    public int getMilitaryResearchLevel(string id)
    {
        if (_militaryResearchs.ContainsKey(id))
        {
            return _militaryResearchs[id];
        }
        else
        {
            return 0;
        }
    }

    public bool isCityDevResearch(string id)
    {
        return _citydevResearchs.ContainsKey(id);
    }

    public int getCityDevResearchLevel(string id)
    {
        if (_citydevResearchs.ContainsKey(id))
        {
            return _citydevResearchs[id];
        }
        else
        {
            return 0;
        }
    }

    public bool isCityDefResearch(string id)
    {
        return _citydefResearchs.ContainsKey(id);
    }

    public int getCityDefResearchLevel(string id)
    {
        if (_citydefResearchs.ContainsKey(id))
        {
            return _citydefResearchs[id];
        }
        else
        {
            return 0;
        }
    }

    public bool isAbilitiesResearch(string id)
    {
        return _abilitiesResearchs.ContainsKey(id);
    }

    public int getAbilitiesResearchLevel(string id)
    {
        if (_abilitiesResearchs.ContainsKey(id))
        {
            return _abilitiesResearchs[id];
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// 判断玩家是否拥有迷雾研究
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool isFogResearch(string id)
    {
        return _fogResearchs.ContainsKey(id);
    }

    /// <summary>
    /// 获取迷雾研究等级
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int getFogResearchLevel(string id)
    {
        if (_fogResearchs.ContainsKey(id))
        {
            return _fogResearchs[id];
        }
        else
        {
            return 0;
        }
    }

    public bool isCraftResearch(string id)
    {
        return _craftResearchs.ContainsKey(id);
    }

    public int getCraftResearchLevel(string id)
    {
        if (_craftResearchs.ContainsKey(id))
        {
            return _craftResearchs[id];
        }
        else
        {
            return 0;
        }
    }

    public string getResearchAbilitiesName(int level)
    {
        // Builds the research id by appending the level to "510", so level 3 gives "5103" and
        // level 12 gives "51012".
        string researchId = "510" + level.ToString();
        return ResearchProxy.Instance.getResearchName(researchId);
    }

    public bool checkMatchAttackMonster(int monster_level)
    {
        string researchId = "510" + monster_level.ToString();
        // Uses the same "510" + level id as getResearchAbilitiesName; for example, monster level 4
        // checks whether "5104" is among the player's abilities researches.
        return _abilitiesResearchs.ContainsKey(researchId);
    }

    public int getPlayerResearchLevel(string id)
    {
        // Dispatches on the configured type; a type outside 1–7 returns 0, and an id missing from
        // the configuration is looked up among resource researches.
        int type = getResearchType(id);
        if (type == RESEARCHTYPE_RESOURCE)
        {
            return ResearchProxy.Instance.getResourceResearchLevel(id);
        } else if (type == RESEARCHTYPE_MILITARY)
        {
            return ResearchProxy.Instance.getMilitaryResearchLevel(id);
        } else if (type == RESEARCHTYPE_CITYDEV)
        {
            return ResearchProxy.Instance.getCityDevResearchLevel(id);
        } else if (type == RESEARCHTYPE_CITYDEF)
        {
            return ResearchProxy.Instance.getCityDefResearchLevel(id);
        } else if (type == RESEARCHTYPE_ABILITIES)
        {
            return ResearchProxy.Instance.getAbilitiesResearchLevel(id);
        } else if (type == RESEARCHTYPE_FOG)
        {
            return ResearchProxy.Instance.getFogResearchLevel(id);
        } else if (type == RESEARCHTYPE_CRAFT)
        {
            return ResearchProxy.Instance.getCraftResearchLevel(id);
        } else
        {
            return 0;
        }
    }

    public Dictionary<string, int> getResearchsByType(int type)
    {
        if (type == RESEARCHTYPE_RESOURCE)
        {
            return ResearchProxy.Instance.getResourceResearchs();
        } else if (type == RESEARCHTYPE_MILITARY)
        {
            return ResearchProxy.Instance.getMilitaryResearchs();
        } else if (type == RESEARCHTYPE_CITYDEV)
        {
            return ResearchProxy.Instance.getCityDevResearchs();
        } else if (type == RESEARCHTYPE_CITYDEF)
        {
            return ResearchProxy.Instance.getCityDefResearchs();
        } else if (type == RESEARCHTYPE_ABILITIES)
        {
            return ResearchProxy.Instance.getAbilitiesResearchs();
        } else if (type == RESEARCHTYPE_FOG)
        {
            return ResearchProxy.Instance.getFogResearchs();
        } else if (type == RESEARCHTYPE_CRAFT)
        {
            return ResearchProxy.Instance.getCraftResearchs();
        } else
        {
            // Returns null for a type outside 1–7, so callers must check the result before using
            // it.
            return null;
        }
    }

    public bool isPlayerResearch(string id)
    {
        int type = getResearchType(id);
        if (type == RESEARCHTYPE_RESOURCE)
        {
            return ResearchProxy.Instance.isResourceResearch(id);
        } else if (type == RESEARCHTYPE_MILITARY)
        {
            return ResearchProxy.Instance.isMilitaryResearch(id);
        } else if (type == RESEARCHTYPE_CITYDEV)
        {
            return ResearchProxy.Instance.isCityDevResearch(id);
        } else if (type == RESEARCHTYPE_CITYDEF)
        {
            return ResearchProxy.Instance.isCityDefResearch(id);
        } else if (type == RESEARCHTYPE_ABILITIES)
        {
            return ResearchProxy.Instance.isAbilitiesResearch(id);
        } else if (type == RESEARCHTYPE_FOG)
        {
            return ResearchProxy.Instance.isFogResearch(id);
        } else if (type == RESEARCHTYPE_CRAFT)
        {
            return ResearchProxy.Instance.isCraftResearch(id);
        } else
        {
            return false;
        }
    }

    /**配置数据**/
    //加载配置数据
    public void SeedGdsResearchs()
    {
        // Call once: Add throws ArgumentException when an id is already present, so a second run
        // with the same configuration fails.
        Dictionary<string, Dictionary<int, ResearchLevelGDS>> researchGds = GDSManager.Instance.researchLevelGDS;    //配置
        Dictionary<int, ResearchVO> levelDic = null;
        ResearchVO researchVO = null;
        foreach (KeyValuePair<string, Dictionary<int, ResearchLevelGDS>> research in researchGds)
        {
            levelDic = new Dictionary<int, ResearchVO>();
            foreach (KeyValuePair<int, ResearchLevelGDS> level in research.Value)
            {
                // Each ResearchVO is created from the id and level alone, and every configured
                // level gets its own instance.
                researchVO = new ResearchVO(research.Key, level.Key);
                levelDic.Add(level.Key, researchVO);
            }
            _gdsResearchs.Add(research.Key, levelDic);
        }
    }

    public Dictionary<string, Dictionary<int, ResearchVO>> getAllResearchGds()
    {
        return _gdsResearchs;
    }

    public ResearchVO getResearchVO(string id, int level)
    {
        // Level 0 means not researched yet, so it is mapped to level 1 to give the first level's
        // data. An id that exists but lacks the requested level throws KeyNotFoundException.
        if (level == 0)
        {
            level = 1;
        }

        if (_gdsResearchs.ContainsKey(id))
        {
            return _gdsResearchs[id][level];
        }
        else
        {
            return null;
        }
    }

    public int researchState(string id, int level)
    {
        int type = RESEARCHSTATE_NORMAL;
        // Only a research below its max level is checked; one at max, or an id with no
        // configuration (max 0), stays NORMAL.
        if (level < Instance.getResearchMaxLevel(id))
        {
            // All four prerequisite checks use the next level's data. Any failing check gives LOCK
            // at level 0 and BLOCK otherwise, so the result does not depend on which check failed.
            // For example, level 0 with a failed prerequisite gives LOCK, and level 2 gives BLOCK.
            ResearchVO researchVO = Instance.getResearchVO(id, level + 1);  //验证是否满足下一等级
            if (isBuildingLock(researchVO))
            {
                type = (level == 0 ? RESEARCHSTATE_LOCK : RESEARCHSTATE_BLOCK);
            }
            if (isScience1Lock(researchVO))
            {
                type = (level == 0 ? RESEARCHSTATE_LOCK : RESEARCHSTATE_BLOCK);
            }
            if (isScience2Lock(researchVO))
            {
                type = (level == 0 ? RESEARCHSTATE_LOCK : RESEARCHSTATE_BLOCK);
            }
            if (isScience3Lock(researchVO))
            {
                type = (level == 0 ? RESEARCHSTATE_LOCK : RESEARCHSTATE_BLOCK);
            }
        }

        return type;
    }

    //科技所需建筑
    public bool isBuildingLock(ResearchVO researchVO)
    {
        // A reqBuilding1 of 0 means no building requirement. Otherwise the level of the building
        // returned by FindCollegeBuilding, or 0 when there is none, is compared with
        // reqBuilding1LV.
        int building = researchVO.reqBuilding1;
        if (building != 0)
        {
            BuildingVO baseBuilding = CityProxy.Instance.City.FindCollegeBuilding();
            int reqLevel = baseBuilding == null ? 0 : baseBuilding.level;  // 校务部的等级
            int reqBuildingLevel = researchVO.reqBuilding1LV;
            return reqLevel < reqBuildingLevel;
        }
        return false;
    }
    //前置第一科技
    public bool isScience1Lock(ResearchVO researchVO)
    {
        // A prerequisite applies only when both its id and its required level are non-zero. For
        // example, a requirement of level 3 is locked while the player holds that research at
        // level 2.
        int science1 = researchVO.reqScience1;
        if (science1 != 0)
        {
            int science1LV = researchVO.reqScience1LV;
            if (science1LV > 0)
            {
                int reqLevel = Instance.getPlayerResearchLevel(science1.ToString());
                return reqLevel < science1LV;
            }
        }
        return false;
    }
    //前置第二科技
    public bool isScience2Lock(ResearchVO researchVO)
    {
        // Same rule as isScience1Lock, applied to the second prerequisite.
        int science2 = researchVO.reqScience2;
        if (science2 != 0)
        {
            int science2LV = researchVO.reqScience2LV;
            if (science2LV > 0)
            {
                int reqLevel = Instance.getPlayerResearchLevel(science2.ToString());
                return reqLevel < science2LV;
            }
        }
        return false;
    }
    //前置第三科技
    public bool isScience3Lock(ResearchVO researchVO)
    {
        // Same rule as isScience1Lock, applied to the third prerequisite.
        int science3 = researchVO.reqScience3;
        if (science3 != 0)
        {
            int science3LV = researchVO.reqScience3LV;
            if (science3LV > 0)
            {
                int reqLevel = Instance.getPlayerResearchLevel(science3.ToString());
                return reqLevel < science3LV;
            }
        }
        return false;
    }

    // 检查升级科技的资源是否足够，
    public int isEnoughResource(ResearchVO nextResearchVO)
    {
        // Checks wood, food, stone and ore in that order and reports only the first shortfall: 100
        // for wood, 101 for food, 102 for stone, 103 for ore. It returns 0 when all four are
        // enough.
        int errorType = 0;
        if (PlayerProxy.Instance.Wood < nextResearchVO.costWood)
        {
            errorType = 100;
        } else if (PlayerProxy.Instance.Food < nextResearchVO.costFood)
        {
            errorType = 101;
        }
        else if (PlayerProxy.Instance.Stone < nextResearchVO.costStone)
        {
            errorType = 102;
        } else if (PlayerProxy.Instance.Ore < nextResearchVO.costOre)
        {
            errorType = 103;
        }
        return errorType;
    }

    /**通过科技id判断科技类型**/
    public int getResearchType(string id)
    {
        if (GDSManager.Instance.researchGDS.ContainsKey(id))
        {
            return GDSManager.Instance.researchGDS[id].TYPE;
        }
        else
        {
            // Unknown ids fall back to the resource type; every dispatch in this class relies on
            // this default.
            return RESEARCHTYPE_RESOURCE;
        }
    }
    //科技描述
    public string getResearchDesc(string id)
    {
        if (_gdsResearchs.ContainsKey(id))
        {
            // Description and name are read from the level-1 entry. An unknown id gives "None"
            // here and an empty string in getResearchName.
            return _gdsResearchs[id][1].desc;
        } else
        {
            return "None";
        }
    }

    //科技最大等级
    public int getResearchMaxLevel(string id)
    {
        if (GDSManager.Instance.researchGDS.ContainsKey(id))
        {
            return GDSManager.Instance.researchGDS[id].MAX_LEVEL;
        } else
        {
            return 0;
        }
    }

    //科技名称（翻译后）
    public string getResearchName(string id)
    {
        if (_gdsResearchs.ContainsKey(id))
        {
            return _gdsResearchs[id][1].name;
        } else
        {
            return string.Empty;
        }
    }

    //加载icon的texture2D
    public Texture2D loadIcoTexture(ResearchVO research)
    {
        if (research == null)
        {
            return null;
        } else
        {
            // Resources.Load returns null when nothing exists at the path, and that triggers the
            // fallback to the default icon.
            Texture2D texture = loadTexture2D(research.getIcoPath());
            if (texture == null)
            {//没有读取到图片时，设为默认图片
                texture = loadTexture2D(getDefaultIcoPath);
            }
            return texture;
        }
    }

    //加载icon的texture2D
    public Texture2D loadIcoTexture(int id)
    {
        Texture2D texture = loadTexture2D(getIcoPath(id));
        if (texture == null)
        {//没有读取到图片时，设为默认图片
            texture = loadTexture2D(getDefaultIcoPath);
        }
        return texture;
    }

    //读取Resources资源的texture2D
    private Texture2D loadTexture2D(string path)
    {
        return Resources.Load<Texture2D>(path);
    }

    public string getDefaultIcoPath
    {
        get
        {
            // The default icon is whichever icon getIcoID resolves for research 1001.
            return getIcoPath(1001);
        }
    }

    public string getIcoName(int id)
    {
        return string.Format("research_ico_{0}", getIcoID(id));
    }
    
    public string getIcoPath(int id)
    {
        return string.Format("Textures/research/ico/research_ico_{0}", getIcoID(id));
    }

    //获取图片ID。
    //未解锁科技树时，显示低级图片；解锁后，显示当前科技树最大等级的图片。
    private int getIcoID(int id)
    {
        string resId = id.ToString();
        Dictionary<string, ResearchGDS> researchGDS = GDSManager.Instance.researchGDS;
        if (researchGDS.ContainsKey(resId))
        {
            ResearchGDS gds = researchGDS[resId];
            string key = gds.NAME;
            // Only a grade above 1 remaps the icon; otherwise, and for ids without configuration,
            // the id passed in is used unchanged.
            int grade = SkillProxy.getGrade(key);
            
            if (grade > 1)
            { //没有解锁的科技，等级为第一级
                string lastKey = null;//开头
                
                // Derives a name prefix by removing ".advance" or, failing that, cutting at the
                // last dot; for example, "a.b.c" becomes "a.b".
                if (key.Contains(".advance"))
                {
                    lastKey = key.Replace(".advance", string.Empty);
                }
                else
                {
                    int index = key.LastIndexOf('.');
                    lastKey = key.Substring(0, index);
                }

                if (lastKey != null)
                {
                    // Returns the id of the first configuration entry, in dictionary enumeration
                    // order, whose NAME starts with that prefix.
                    foreach (KeyValuePair<string, ResearchGDS> item in researchGDS)
                    {
                        if (item.Value.NAME.StartsWith(lastKey))
                        {
                            return item.Value.ID;
                        }
                    }
                }
            }
        }

        return id;
    }

    public int researchPower()
    {
        int power = 0;
        foreach (KeyValuePair<string, int> item in _resourceResearchs)
        {
            // Uses the VO for the player's current level, with level 0 read as level 1. This
            // requires SeedGdsResearchs to have run, because an id absent from the configuration
            // table yields a null VO here.
            ResearchVO researchVO = getResearchVO(item.Key, item.Value);
            power = power + researchVO.rewardPower;
        }
        foreach (KeyValuePair<string, int> item in _militaryResearchs)
        {
            ResearchVO researchVO = getResearchVO(item.Key, item.Value);
            power = power + researchVO.rewardPower;
        }
        foreach (KeyValuePair<string, int> item in _citydevResearchs)
        {
            ResearchVO researchVO = getResearchVO(item.Key, item.Value);
            power = power + researchVO.rewardPower;
        }
        foreach (KeyValuePair<string, int> item in _citydefResearchs)
        {
            ResearchVO researchVO = getResearchVO(item.Key, item.Value);
            power = power + researchVO.rewardPower;
        }
        foreach (KeyValuePair<string, int> item in _abilitiesResearchs)
        {
            ResearchVO researchVO = getResearchVO(item.Key, item.Value);
            power = power + researchVO.rewardPower;
        }
        foreach (KeyValuePair<string, int> item in _fogResearchs)
        {
            ResearchVO researchVO = getResearchVO(item.Key, item.Value);
            power = power + researchVO.rewardPower;
        }
        foreach (KeyValuePair<string, int> item in _craftResearchs)
        {
            ResearchVO researchVO = getResearchVO(item.Key, item.Value);
            power = power + researchVO.rewardPower;
        }

        return power;
    }

    /// <summary>
    /// Returns effect 1's value at the player's current level; it stays 0 when the player lacks the
    /// research or the type is outside 1–7.
    /// </summary>
    public float getResearchValue(string id)
    {
        float value = 0.0f;
        int type = getResearchType(id);
        if (type == RESEARCHTYPE_RESOURCE)
        {
            int level = ResearchProxy.Instance.getResourceResearchLevel(id);
            if (level > 0)
            {
                ResearchVO researchVO = getResearchVO(id, level);
                value = researchVO.reqEffect1Value;
            }
        }
        else if (type == RESEARCHTYPE_MILITARY)
        {
            int level = ResearchProxy.Instance.getMilitaryResearchLevel(id);
            if (level > 0)
            {
                ResearchVO researchVO = getResearchVO(id, level);
                value = researchVO.reqEffect1Value;
            }
        }
        else if (type == RESEARCHTYPE_CITYDEV)
        {
            int level = ResearchProxy.Instance.getCityDevResearchLevel(id);
            if (level > 0)
            {
                ResearchVO researchVO = getResearchVO(id, level);
                value = researchVO.reqEffect1Value;
            }
        }
        else if (type == RESEARCHTYPE_CITYDEF)
        {
            int level = ResearchProxy.Instance.getCityDefResearchLevel(id);
            if (level > 0)
            {
                ResearchVO researchVO = getResearchVO(id, level);
                value = researchVO.reqEffect1Value;
            }
        }
        else if (type == RESEARCHTYPE_ABILITIES)
        {
            int level = ResearchProxy.Instance.getAbilitiesResearchLevel(id);
            if (level > 0)
            {
                ResearchVO researchVO = getResearchVO(id, level);
                value = researchVO.reqEffect1Value;
            }
        } else if (type == RESEARCHTYPE_FOG)
        {
            int level = ResearchProxy.Instance.getFogResearchLevel(id);
            if (level > 0)
            {
                ResearchVO researchVO = getResearchVO(id, level);
                value = researchVO.reqEffect1Value;
            }
        } else if(type == RESEARCHTYPE_CRAFT)
        {
            int level = ResearchProxy.Instance.getCraftResearchLevel(id);
            if (level > 0)
            {
                ResearchVO researchVO = getResearchVO(id, level);
                value = researchVO.reqEffect1Value;
            }
        }
        return value;
    }
}
