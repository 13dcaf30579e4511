/*
 * Loads the game's design tables, which are CSV text, and exposes each one as a typed list or
 * dictionary; the class is registered as a Proxy under NAME and reached through Instance. Load
 * stores a completion callback, creates the shared CSV mapper and calls CheckUpgradeGDS, which
 * either starts the polling loader at once or first downloads every table flagged for download.
 * OnComplete writes each download to the cache and starts the loader when the last pending
 * download arrives. Table text comes from GetGDS, which reads a cached file when the version entry
 * is marked local and a bundled Resources asset otherwise. Most tables are parsed on first access
 * to their property and kept in their field, while the language and word-filter tables are parsed
 * when LoadGDS is called with their names; Load must run before any property that uses the shared
 * mapper is read.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.MVC;
using SELSAVIO.Net;
using LumenWorks.Framework.IO.Csv;

public class GDSManager : Proxy
{
    /// <summary>
    /// Key under which this proxy is registered and looked up by Instance; `new` hides the base
    /// class's constant of the same name.
    /// </summary>
    public new const string NAME = "GDSManager";

    /// <summary>
    /// Shared column mapper used by every GetGDS&lt;T&gt; call. It is created in Load, so any table
    /// property that calls defineColumns before Load has run throws a NullReferenceException.
    /// defineColumns configures this one object for the next load, so each defineColumns call must
    /// stay directly before its matching GetGDS&lt;T&gt;.
    /// </summary>
    private BestCSVMap csv = null;

    private List<BuffGDS> _buffGDS = null;

    private List<BuildingLevelGDS> _buildingLevelGDS = null;

    private List<BuildingGDS> _buildingGDS = null;

    private List<HeroGDS> _heroGDS = null;

    private List<HeroAttackStreakGDS> _heroAttackStreakGDS = null;
 
    private List<ItemGDS> _itemGDS = null;

    private Dictionary<int, MonsterGDS> _monsterGDS = null;

    private Dictionary<string, ResearchGDS> _researchGDS = null;

    /// <summary>
    /// Outer key is a research ID as decimal text and inner key is a level number;
    /// InitResearchLevelGDS fills it by grouping consecutive rows that share an ID.
    /// </summary>
    private Dictionary<string, Dictionary<int, ResearchLevelGDS>> _researchLevelGDS = null;

    private List<ResourcesLevelGDS> _resourceLevelGDS = null;

    private List<ResourcesGDS> _resourceGDS = null;

    /// <summary>
    /// Filled together with _resourceGDS by InitResourceGDS, which maps resource IDs 1 to 6 onto
    /// the matching constants; reading either property loads both.
    /// </summary>
    private Dictionary<ResourceConstants, ResourcesGDS> _gatheringResource = null;

    private List<ScoutCostGDS> _scoutCostList = null;

    private Dictionary<string, SkillGDS> _skillGDS = null;

    /// <summary>
    /// Same two-level layout as _researchLevelGDS: skill ID as text, then level, built by grouping
    /// consecutive rows.
    /// </summary>
    private Dictionary<string, Dictionary<int, SkillLevelGDS>> _skillLevelGDS = null;

    private List<StoreGDS> _storeGDS = null;

    private List<TimeResGoldGDS> _timeResGoldGDS = null;

    private List<UnitsGDS> _unitsGDS = null;

    private List<WishingTreeGDS> _wishingGDS = null;

    private List<AllianceStoreGDS> _allianceStoreGDS = null;

    private List<VIPServiceGDS> _vipServiceGDS = null;

    private List<VIPLoginPointGDS> _vipLoginPointGDS = null;

    /// <summary>
    /// Maps the integer in column 0 of the config table to the text in column 2; stays null if the
    /// table name has no version entry.
    /// </summary>
    private Dictionary<int, string> _gameconfigGDS = null;

    private List<AllianceGiftLevelGDS> _allianceGiftLevelGDS = null;

    private List<ViewConfigGDS> _viewPointsGDS = null;

    private List<EquipClassGDS> _equipmentGDS = null;

    private List<EquipGDS> _equipmentBuffGDS = null;

    private Dictionary<int, MaterialGDS> _equipmentMaterialGDS = null;

    private List<EquipSetGDS> _equipSetGDS = null;

    private List<EquipGemGDS> _equipGemGDS = null;

    private Dictionary<int, FieldBuildingGDS> _fieldBuildingGDS = null;

    private List<MerchantGDS> _merchantGDS = null;

    private List<AdviserGDS> _adviserGDS = null;

    private List<IapRandomGDS> _iapRandomGDS = null;

    private List<ChestGDS> _chestGDS = null;

    private List<KingChestGDS> _kingChestGDS = null;

    private Dictionary<int, TitleGDS> _titleGDS = null;

    private List<AllianceBuildingGDS> _allianceBuildingGDS = null;

    private List<AllianceFlagCost> _allianceFlagCostGDS = null;

    private List<ResearchGDS> _allianceResearchGDS = null;

    private List<AllianceResearchLevelGDS> _allianceResearchLevelGDS = null;

    private List<LevelAchievementGDS> _levelAchievementGDS = null;

    private List<MerchantStationRewardGDS> _merchantStationRewardGDS = null;

    private List<DragonGDS> _dragonGDS = null;

    private List<RuneGDS> _runeGDS = null;

    private List<DragonTalentGDS> _dragonTalentGDS = null;

    private List<DragonSkillGDS> _dragonSkillGDS = null;

    private List<DragonStepGDS> _dragonStepGDS = null;

    private Dictionary<int, CampsiteGDS> _campsiteGDS = null;


    public delegate void OnComplateCallBack();
    /// <summary>
    /// Completion callback handed to the polling loader in StartLoadAllGDS; set by Load before any
    /// download or load starts.
    /// </summary>
    private Action m_ComplateCallBack;
    /// <summary>
    /// Registers under NAME with no data object for the base Proxy.
    /// </summary>
    public GDSManager() : base(NAME, null)
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }


    public override void OnRemove()
    {
        base.OnRemove();
    }

    public void Load(Action callback)
    {
        // Stored first because CheckUpgradeGDS may call StartLoadAllGDS synchronously when nothing
        // needs downloading, and that call passes this field on.
        m_ComplateCallBack = callback;
        // The cache directory must exist before OnComplete writes downloaded tables into it.
        FileSystem.CreateCacheDir(FileSystem.sub_root_gds);
        csv = new BestCSVMap();
        // The bool this returns is not used here; loading or downloading proceeds on its own from
        // this call.
        CheckUpgradeGDS();
    }

    public void LoadGDS(string fileName)
    {
        // Only two table names trigger work here; for any other name this method does nothing,
        // since those tables are parsed later by their properties on first access.
        switch (fileName)
        {
            case "GDS_filter_char":
                InitWordFilter();
                break;
            default:
                // The language table name comes from the GDS constant rather than a literal, so it
                // is compared with == in the default branch instead of a case label.
                if (fileName == GDS.GDS_language)
                {
                    InitI18n();
                }
                break;
        }
    }

    private void InitI18n()
    {
        // Reports a startup step to StartUpProxy before parsing, so progress is recorded even if
        // parsing then throws.
        StartUpProxy.Instance.ProcessDynamicStep();
        string text = GetGDS(GDS.GDS_language);
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        // The reader is told the first row is a header, so that row is skipped and records start
        // with the first data row.
        using (CsvReader csvReader = new CsvReader(new StringReader(text), true))
        {
            while (csvReader.ReadNextRecord())
            {
                // Column 0 is the lookup key and column 1 the localized text; Dictionary.Add
                // throws ArgumentException if a key repeats, which aborts the whole language load.
                dictionary.Add(csvReader[0], csvReader[1]);
            }
        }
        // The finished dictionary is handed to the I18n system in one call after the whole file is
        // read.
        SELSAVIO.I18N.I18n.Init(dictionary);
    }

    public List<BuffGDS> buffGDS
    {
        get
        {
            // Every table property follows this pattern: the first access parses the file and
            // later accesses return the same object, so changes a caller makes to the returned
            // collection are seen by every later caller.
            if (_buffGDS == null)
            {
                InitBuffGDS();
            }
            return _buffGDS;
        }
    }

    private void InitBuffGDS()
    {
        // Configures the shared mapper for BuffGDS columns; must come immediately before the
        // GetGDS<T> call that uses it.
        csv.defineColumns(typeof(BuffGDS));
        _buffGDS = this.GetGDS<BuffGDS>("GDS_buffs");
    }

    public List<BuildingLevelGDS> buildingLevelGDS
    {
        get
        {
            if (_buildingLevelGDS == null)
            {
                InitBuildingLevelGDS();
            }
            return _buildingLevelGDS;
        }
    }

    //BuildingLevel
    private void InitBuildingLevelGDS()
    {
        // Parsed by column position rather than through the mapper, so the file's column order
        // must match these indexes exactly. Row order is kept as in the file; GetBuildingLevelGDS
        // and GetBuildingLevels depend on each building type's levels being contiguous and sorted
        // from level 1.
        string text = GetGDS("GDS_building_levels");
        _buildingLevelGDS = new List<BuildingLevelGDS>();
        BuildingLevelGDS obj = null;
        using (CsvReader csvReader = new CsvReader(new StringReader(text), true))
        {
            while (csvReader.ReadNextRecord())
            {
                obj = new BuildingLevelGDS();
                obj.ID = Convert.ToInt32(csvReader[0]);
                obj.TYPE = csvReader[1];
                obj.LEVEL = Convert.ToInt32(csvReader[2]);
                obj.INSTANT_BUILD = Convert.ToInt32(csvReader[3]);
                obj.COST_TIME = Convert.ToInt32(csvReader[4]);
                // The four resource costs are read as 64-bit values, while every other numeric
                // column here is 32-bit; a cost column over Int32.MaxValue still parses.
                obj.COST_FOOD = Convert.ToInt64(csvReader[5]);
                obj.COST_WOOD = Convert.ToInt64(csvReader[6]);
                obj.COST_STONE = Convert.ToInt64(csvReader[7]);
                obj.COST_ORE = Convert.ToInt64(csvReader[8]);
                obj.COST_ITEM = Convert.ToInt32(csvReader[9]);
                obj.COST_ITEM_CNT = Convert.ToInt32(csvReader[10]);
                obj.REQ_BUILDING1 = Convert.ToInt32(csvReader[11]);
                obj.REQ_BUILDING1_LV = Convert.ToInt32(csvReader[12]);
                obj.REQ_BUILDING2 = Convert.ToInt32(csvReader[13]);
                obj.REQ_BUILDING2_LV = Convert.ToInt32(csvReader[14]);
                obj.REWARD_XP = Convert.ToInt32(csvReader[15]);
                obj.REWARD_POWER = Convert.ToInt32(csvReader[16]);
                obj.EFFECT_1 = Convert.ToInt32(csvReader[17]);
                obj.EFFECT_1_VALUE = Convert.ToInt32(csvReader[18]);
                obj.EFFECT_2 = Convert.ToInt32(csvReader[19]);
                obj.EFFECT_2_VALUE = Convert.ToInt32(csvReader[20]);
                obj.EFFECT_3 = Convert.ToInt32(csvReader[21]);
                obj.EFFECT_3_VALUE = Convert.ToInt32(csvReader[22]);
                obj.EFFECT_4 = Convert.ToInt32(csvReader[23]);
                obj.EFFECT_4_VALUE = Convert.ToInt32(csvReader[24]);
                // EFFECTS and UNLOCK are kept as raw strings; any structure inside them is left to
                // the code that reads them.
                obj.EFFECTS = csvReader[25];
                obj.UNLOCK = csvReader[26];
                obj.COST_ITEM_2 = Convert.ToInt32(csvReader[27]);
                obj.COST_ITEM_CNT_2 = Convert.ToInt32(csvReader[28]);
                _buildingLevelGDS.Add(obj);
            }
        }
    }

    public List<BuildingGDS> buildingGDS
    {
        get
        {
            if (_buildingGDS == null)
            {
                InitBuildingGDS();
            }
            return _buildingGDS;
        }
    }

    private void InitBuildingGDS()
    {
        csv.defineColumns(typeof(BuildingGDS));
        _buildingGDS = this.GetGDS<BuildingGDS>("GDS_buildings");
    }

    public List<HeroGDS> heroGDS
    {
        get
        {
            if (_heroGDS == null)
            {
                InitHeroGDS();
            }
            return _heroGDS;
        }
    }

    private void InitHeroGDS()
    {
        csv.defineColumns(typeof(HeroGDS));
        _heroGDS = this.GetGDS<HeroGDS>("GDS_hero");
    }

    public List<HeroAttackStreakGDS> heroAttackStreakGDS
    {
        get
        {
            if (_heroAttackStreakGDS == null)
            {
                InitHeroAttackStreakGDS();
            }
            return _heroAttackStreakGDS;
        }
    }

    private void InitHeroAttackStreakGDS()
    {
        csv.defineColumns(typeof(HeroAttackStreakGDS));
        _heroAttackStreakGDS = this.GetGDS<HeroAttackStreakGDS>("GDS_hero_attack_streak");
    }

    //item
    public List<ItemGDS> itemGDS
    {
        get
        {
            if (_itemGDS == null)
            {
                InitItemGDS();
            }
            return _itemGDS;
        }
    }

    //以GDS_开头为GDS表
    private void InitItemGDS()
    {
        // Hand-parsed by position, with int.Parse on the numeric columns, so an empty numeric cell
        // throws FormatException and stops the load of this table.
        string text = GetGDS("GDS_items");
        _itemGDS = new List<ItemGDS>();
        ItemGDS cc = null;
        using (CsvReader csvReader = new CsvReader(new StringReader(text), true))
        {
            while (csvReader.ReadNextRecord())
            {
                cc = new ItemGDS();
                cc.ID = int.Parse(csvReader[0]);
                cc.TYPE = int.Parse(csvReader[1]);
                // The value and the three price columns stay as raw strings rather than numbers.
                cc.VALUE = csvReader[2];
                cc.NAME = csvReader[3];
                cc.ICON_NAME = csvReader[4];
                cc.ICON_BG = csvReader[5];
                cc.ORG_PRICE = csvReader[6];
                cc.STORE_PRICE = csvReader[7];
                cc.ALLIANCE_PRICE = csvReader[8];
                cc.UNLOCK_LEVEL = int.Parse(csvReader[9]);
                cc.USEABLE = int.Parse(csvReader[10]);
                cc.MULTIPLE_USE = int.Parse(csvReader[11]);
                cc.LINK_FROM = csvReader[12];
                cc.LINK_NUM = int.Parse(csvReader[13]);
                cc.HIDE_PACK = int.Parse(csvReader[14]);
                _itemGDS.Add(cc);
            }
        }
    }


    //Monster
    public Dictionary<int, MonsterGDS> monsterGDS
    {
        get
        {
            if (_monsterGDS == null)
            {
                InitMonsterGDS();
            }
            return _monsterGDS;
        }
    }

    private void InitMonsterGDS()
    {
        // Rows are keyed by their parsed ID; Dictionary.Add throws on a repeated ID, so monster
        // IDs in the file must be unique.
        string text = GetGDS("GDS_monster");
        MonsterGDS obj = null;
        _monsterGDS = new Dictionary<int, MonsterGDS>();
        using (CsvReader csvReader = new CsvReader(new StringReader(text), true))
        {
            while (csvReader.ReadNextRecord())
            {
                obj = new MonsterGDS();
                obj.ID = int.Parse(csvReader[0]);
                obj.TYPE = int.Parse(csvReader[1]);
                obj.LEVEL = int.Parse(csvReader[2]);
                obj.AVATAR = int.Parse(csvReader[3]);
                obj.NAME = csvReader[4];
                obj.BUY_RADIUS = int.Parse(csvReader[5]);
                obj.HP_MAX = int.Parse(csvReader[6]);
                obj.LIFE_TIME = int.Parse(csvReader[7]);
                obj.DEFENSE = int.Parse(csvReader[8]);
                obj.STAMINA_COST = int.Parse(csvReader[9]);
                obj.HP_PERCENT_H = int.Parse(csvReader[10]);
                obj.HP_PERCENT_L = int.Parse(csvReader[11]);
                obj.EXP_H = int.Parse(csvReader[12]);
                obj.EXP_L = int.Parse(csvReader[13]);
                obj.BUILD_COST = csvReader[14];
                obj.ITEM_DROP = csvReader[15];
                obj.RANDOM_DROP = csvReader[16];
                obj.H_NUM_DROP1 = csvReader[17];
                obj.L_NUM_DROP1 = csvReader[18];
                obj.H_PER_DROP1 = int.Parse(csvReader[19]);
                obj.L_PER_DROP1 = int.Parse(csvReader[20]);
                obj.MATERIAL_ID = int.Parse(csvReader[21]);
                obj.MATERIAL_NUM = int.Parse(csvReader[22]);
                obj.MATERIAL_RANDOM = int.Parse(csvReader[23]);
                obj.ALLIANCE_GIFT = csvReader[24];
                _monsterGDS.Add(obj.ID, obj);
            }
        }
    }

    //ResearchGDS
    public Dictionary<string, ResearchGDS> researchGDS
    {
        get
        {
            if (_researchGDS == null)
            {
                InitResearchGDS();
            }
            return _researchGDS;
        }
    }

    private void InitResearchGDS()
    {
        // Keyed by the raw text of column 0, not by the parsed ID, so a lookup must use the exact
        // text in the file: a cell written "007" is found only under "007", not "7".
        string text = GetGDS("GDS_research");
        _researchGDS = new Dictionary<string, ResearchGDS>();
        ResearchGDS obj = null;
        using (CsvReader csvReader = new CsvReader(new StringReader(text), true))
        {
            while (csvReader.ReadNextRecord())
            {
                obj = new ResearchGDS();
                obj.ID =  int.Parse(csvReader[0]);
                obj.TYPE = int.Parse(csvReader[1]);
                obj.NAME = csvReader[2];
                obj.MAX_LEVEL = int.Parse(csvReader[3]);
                _researchGDS.Add(csvReader[0], obj);
            }
        }
    }

    public Dictionary<string, Dictionary<int, ResearchLevelGDS>> researchLevelGDS
    {
        get
        {
            if (_researchLevelGDS == null)
            {
                InitResearchLevelGDS();
            }
            return _researchLevelGDS;
        }
    }

    private void InitResearchLevelGDS()
    {
        // Groups consecutive rows by ID into one level dictionary per ID. For rows with IDs
        // 101,101,101,102,102 at levels 1,2,3,1,2, the result is "101" → {1,2,3} and "102" →
        // {1,2}. Rows for one ID must be adjacent: if an ID reappears after a different one, its
        // second group is added again under the same key and Dictionary.Add throws.
        string text = GetGDS("GDS_research_levels");
        int type_id = 0;
        ResearchLevelGDS obj = null;
        _researchLevelGDS = new Dictionary<string, Dictionary<int, ResearchLevelGDS>>();
        Dictionary<int, ResearchLevelGDS> levelData = new Dictionary<int, ResearchLevelGDS>();
        using (CsvReader csvReader = new CsvReader(new StringReader(text), true))
        {
            while (csvReader.ReadNextRecord())
            {
                obj = new ResearchLevelGDS();
                obj.ID = int.Parse(csvReader[0]);
                obj.TYPE = int.Parse(csvReader[1]);
                obj.NAME = csvReader[2];
                obj.LEVEL = int.Parse(csvReader[3]);
                obj.INSTANT_BUILD = int.Parse(csvReader[4]);
                obj.COST_TIME = int.Parse(csvReader[5]);
                obj.COST_FOOD = int.Parse(csvReader[6]);
                obj.COST_WOOD = int.Parse(csvReader[7]);
                obj.COST_STONE = int.Parse(csvReader[8]);
                obj.COST_ORE = int.Parse(csvReader[9]);
                obj.REQ_BUILDING1 = int.Parse(csvReader[10]);
                obj.REQ_BUILDING1_LV = int.Parse(csvReader[11]);
                obj.REQ_SCIENCE1 = int.Parse(csvReader[12]);
                obj.REQ_SCIENCE1_LV = int.Parse(csvReader[13]);
                obj.REQ_SCIENCE2 = int.Parse(csvReader[14]);
                obj.REQ_SCIENCE2_LV = int.Parse(csvReader[15]);
                obj.REQ_SCIENCE3 = int.Parse(csvReader[16]);
                obj.REQ_SCIENCE3_LV = int.Parse(csvReader[17]);
                obj.REWARD_XP = int.Parse(csvReader[18]);
                obj.REWARD_POWER = int.Parse(csvReader[19]);
                obj.EFFECT_1 = int.Parse(csvReader[20]);
                // InvariantCulture makes "1.5" parse as one and a half on every device, whatever
                // the user's locale decimal separator is.
                obj.EFFECT_1_VALUE = float.Parse(csvReader[21], System.Globalization.CultureInfo.InvariantCulture);
                obj.EFFECTS = csvReader[22];
                obj.UNLOCK = csvReader[23];
                // A type_id of 0 marks that no group has started yet, so the first row opens the
                // first group.
                if (type_id == 0) type_id = obj.ID;
                if (type_id == obj.ID)
                    levelData.Add(obj.LEVEL, obj);
                else
                {
                    // When the ID changes, the finished group is stored under the previous ID,
                    // then a new group is started with the current row.
                    _researchLevelGDS.Add(type_id.ToString(), levelData);
                    type_id = obj.ID;
                    levelData = new Dictionary<int, ResearchLevelGDS>();
                    // A repeated LEVEL within one ID throws here or in the branch above, since
                    // levels are dictionary keys.
                    levelData.Add(obj.LEVEL, obj);
                }
            }
        }
        // The loop only stores a group when the next ID appears, so the last group is stored here;
        // an empty table leaves the outer dictionary empty.
        if (levelData.Count > 0)
            _researchLevelGDS.Add(type_id.ToString(), levelData);
    }

    //ResourceLevel
    public List<ResourcesLevelGDS> resourceLevelGDS
    {
        get
        {
            if (_resourceLevelGDS == null)
            {
                InitResourceLevelGDS();
            }
            return _resourceLevelGDS;
        }
    }

    private void InitResourceLevelGDS()
    {
        csv.defineColumns(typeof(ResourcesLevelGDS));
        _resourceLevelGDS = this.GetGDS<ResourcesLevelGDS>("GDS_resource_levels");
    }

    public List<ResourcesGDS> resourceGDS
    {
        get
        {
            if (_resourceGDS == null)
            {
                InitResourceGDS();
            }
            return _resourceGDS;
        }
    }

    public Dictionary<ResourceConstants, ResourcesGDS> gatheringResource
    {
        get
        {
            if (_gatheringResource == null)
            {
                // Reads through the shared initializer, so whichever of resourceGDS or
                // gatheringResource is read first fills both fields.
                InitResourceGDS();
            }
            return _gatheringResource;
        }
    }

    private void InitResourceGDS()
    {
        csv.defineColumns(typeof(ResourcesGDS));
        _resourceGDS = this.GetGDS<ResourcesGDS>("GDS_resources");
        _gatheringResource = new Dictionary<ResourceConstants, ResourcesGDS>();

        // Reads the property, but _resourceGDS was assigned on the line before, so this does not
        // re-enter InitResourceGDS.
        foreach (var item in resourceGDS)
        {
            // Only IDs 1 to 6 go into the gathering map; rows with any other ID stay in the list
            // only. Two rows with the same ID from 1 to 6 would make Add throw.
            switch (item.ID)
            {
                case 1: _gatheringResource.Add(ResourceConstants.FOOD, item); break;
                case 2: _gatheringResource.Add(ResourceConstants.WOOD, item); break;
                case 3: _gatheringResource.Add(ResourceConstants.STONE, item); break;
                case 4: _gatheringResource.Add(ResourceConstants.ORE, item); break;
                case 5: _gatheringResource.Add(ResourceConstants.SLIVER, item); break;
                case 6: _gatheringResource.Add(ResourceConstants.GOLD, item); break;
                default: break;
            }
        }
    }

    //ScoutCost
    public List<ScoutCostGDS> scoutCostList
    {

        get
        {
            if (_scoutCostList == null)
            {
                InitScoutCostGDS();
            }
            return _scoutCostList;
        }
    }

    private void InitScoutCostGDS()
    {
        csv.defineColumns(typeof(ScoutCostGDS));
        _scoutCostList = this.GetGDS<ScoutCostGDS>("GDS_scoutCost");
    }

    //skill
    public Dictionary<string, SkillGDS> skillGDS
    {
        get
        {
            if (_skillGDS == null)
            {
                InitSkillGDS();
            }
            return _skillGDS;
        }
    }

    private void InitSkillGDS()
    {
        csv.defineColumns(typeof(SkillGDS));
        List<SkillGDS> list = this.GetGDS<SkillGDS>("GDS_skill");
        _skillGDS = new Dictionary<string, SkillGDS>();
        foreach (SkillGDS value in list)
        {
            // Keys are the ID's decimal text, so skill 12 is looked up as "12".
            _skillGDS.Add(value.ID.ToString(), value);
        }
    }

    public Dictionary<string, Dictionary<int, SkillLevelGDS>> skillLevelGDS
    {
        get
        {
            if (_skillLevelGDS == null)
            {
                InitSkillLevelGDS();
            }
            return _skillLevelGDS;
        }
    }

    private void InitSkillLevelGDS()
    {
        // Same grouping as InitResearchLevelGDS: consecutive rows sharing an ID form one level
        // dictionary keyed by LEVEL, and the last group is stored after the loop.
        string text = GetGDS("GDS_skill_levels");
        int type_id = 0;
        SkillLevelGDS obj = null;
        _skillLevelGDS = new Dictionary<string, Dictionary<int, SkillLevelGDS>>();
        Dictionary<int, SkillLevelGDS> levelData = new Dictionary<int, SkillLevelGDS>();
        using (CsvReader csvReader = new CsvReader(new StringReader(text), true))
        {
            while (csvReader.ReadNextRecord())
            {
                obj = new SkillLevelGDS();
                obj.ID = int.Parse(csvReader[0]);
                obj.TYPE = int.Parse(csvReader[1]);
                obj.NAME = csvReader[2];
                obj.LEVEL = int.Parse(csvReader[3]);
                obj.SKILL_TYPE = int.Parse(csvReader[4]);
                obj.REQ_SKILL1 = int.Parse(csvReader[5]);
                obj.REQ_SKILL_LV1 = int.Parse(csvReader[6]);
                obj.REQ_SKILL2 = int.Parse(csvReader[7]);
                obj.REQ_REQ_SKILL2_LV = int.Parse(csvReader[8]);
                obj.EFFECT_1 = int.Parse(csvReader[9]);
                // Parsed with the invariant culture so the decimal point is always '.'.
                obj.EFFECT_1_VALUE = float.Parse(csvReader[10], System.Globalization.CultureInfo.InvariantCulture);
                obj.EFFECTS = csvReader[11];
                obj.UNLOCK = csvReader[12];
                // Zero means no group is open yet; the first row's ID starts the first group.
                if (type_id == 0) type_id = obj.ID;
                if (type_id == obj.ID)
                    levelData.Add(obj.LEVEL, obj);
                else
                {
                    // Closes the previous skill's group when a new ID starts, then opens a fresh
                    // group for the current row.
                    _skillLevelGDS.Add(type_id.ToString(), levelData);
                    type_id = obj.ID;
                    levelData = new Dictionary<int, SkillLevelGDS>();
                    levelData.Add(obj.LEVEL, obj);
                }
            }
        }
        // Stores the final group, which the loop itself never reaches because no later ID follows
        // it.
        if (levelData.Count > 0)
            _skillLevelGDS.Add(type_id.ToString(), levelData);
    }

    //store
    public List<StoreGDS> storeGDS
    {
        get
        {
            if (_storeGDS == null)
            {
                InitStoreGDS();
            }
            return _storeGDS;
        }
    }

    private void InitStoreGDS()
    {
        csv.defineColumns(typeof(StoreGDS));
        _storeGDS = this.GetGDS<StoreGDS>("GDS_store");
    }

    //timeresogold
    public List<TimeResGoldGDS> timeResGoldGDS
    {

        get
        {
            if (_timeResGoldGDS == null)
            {
                InitTimeResGoldGDS();
            }
            return _timeResGoldGDS;
        }
    }

    private void InitTimeResGoldGDS()
    {
        csv.defineColumns(typeof(TimeResGoldGDS));
        _timeResGoldGDS = this.GetGDS<TimeResGoldGDS>("GDS_time_reso_begold");
    }

    //Units
    public List<UnitsGDS> unitsGDS
    {
        get
        {
            if (_unitsGDS == null)
            {
                // The getter calls InitUnitsLevels, and the file read is GDS_units_levels, not a
                // file named after the property.
                InitUnitsLevels();
            }
            return _unitsGDS;
        }
    }

    private void InitUnitsLevels()
    {
        csv.defineColumns(typeof(UnitsGDS));
        _unitsGDS = this.GetGDS<UnitsGDS>("GDS_units_levels");
    }

    //WishingTree
    public List<WishingTreeGDS> wishingGDS
    {
        get
        {
            if (_wishingGDS == null)
            {
                InitWishingTreeGDS();
            }
            return _wishingGDS;
        }
    }

    private void InitWishingTreeGDS()
    {
        csv.defineColumns(typeof(WishingTreeGDS));
        _wishingGDS = this.GetGDS<WishingTreeGDS>("GDS_wishtree");
    }

    public List<AllianceStoreGDS> allianceStoreGDS
    {
        get
        {
            if (_allianceStoreGDS == null)
            {
                InitAllianceStoreGDS();
            }
            return _allianceStoreGDS;
        }
    }

    private void InitAllianceStoreGDS()
    {
        csv.defineColumns(typeof(AllianceStoreGDS));
        _allianceStoreGDS = this.GetGDS<AllianceStoreGDS>("GDS_alliance_store");
    }

    public List<VIPServiceGDS> vipServiceGDS
    {
        get
        {
            if (_vipServiceGDS == null)
            {
                InitVIPServiceGDS();
            }
            return _vipServiceGDS;
        }
    }

    private void InitVIPServiceGDS()
    {
        csv.defineColumns(typeof(VIPServiceGDS));
        _vipServiceGDS = this.GetGDS<VIPServiceGDS>("GDS_vip_service");
    }

    public List<VIPLoginPointGDS> vipLoginPointGDS
    {
        get
        {
            if (_vipLoginPointGDS == null)
            {
                InitVIPLoginPointGDS();
            }
            return _vipLoginPointGDS;
        }
    }
    //GDS_vip_cwlogin_point

    private void InitVIPLoginPointGDS()
    {
        csv.defineColumns(typeof(VIPLoginPointGDS));
        // The property name and the file name differ: this reads GDS_vip_cwlogin_point.
        _vipLoginPointGDS = this.GetGDS<VIPLoginPointGDS>("GDS_vip_cwlogin_point");
    }

    public Dictionary<int, string> gameconfigGDS
    {
        get
        {
            if (_gameconfigGDS == null)
            {
                InitGameConfig();
            }
            return _gameconfigGDS;
        }
    }

    private void InitGameConfig()
    {
        string text = GetGDS("GDS_gameconfig");
        // GetGDS returns null when the table has no version entry; in that case the field stays
        // null, the getter returns null, and each later access tries again.
        if (text != null)
        {
            _gameconfigGDS = new Dictionary<int, string>();
            using (CsvReader csvReader = new CsvReader(new StringReader(text), true))
            {
                while (csvReader.ReadNextRecord())
                {
                    // Column 1 is skipped; only the numeric key in column 0 and the text in column
                    // 2 are kept. A repeated key throws.
                    _gameconfigGDS.Add(int.Parse(csvReader[0]), csvReader[2]);
                }
            }
        }
    }

    public List<AllianceGiftLevelGDS> allianceGiftLevelGDS
    {
        get
        {
            if (_allianceGiftLevelGDS == null)
            {
                InitAllianceGiftLevel();
            }
            return _allianceGiftLevelGDS;
        }
    }

    private void InitAllianceGiftLevel()
    {
        csv.defineColumns(typeof(AllianceGiftLevelGDS));
        _allianceGiftLevelGDS = this.GetGDS<AllianceGiftLevelGDS>("GDS_alliance_gift_level");
    }

    public List<ViewConfigGDS> viewPointsGDS
    {
        get
        {
            if (_viewPointsGDS == null)
            {
                InitMapViewPointConfig();
            }
            return _viewPointsGDS;
        }
    }

    //GDS_view_config
    private void InitMapViewPointConfig()
    {
        csv.defineColumns(typeof(ViewConfigGDS));
        // Property, method and file names differ here: viewPointsGDS is filled by
        // InitMapViewPointConfig from GDS_view_config.
        _viewPointsGDS = this.GetGDS<ViewConfigGDS>("GDS_view_config");
    }

    public List<EquipClassGDS> equipmentGDS
    {
        get
        {
            if (_equipmentGDS == null)
            {
                InitEquipment();
            }
            return _equipmentGDS;
        }
    }

    private void InitEquipment()
    {
        // Hand-parsed because the last columns may be empty or absent, which the mapper path would
        // not tolerate in the same way.
        string text = GetGDS("GDS_equip_class");
        _equipmentGDS = new List<EquipClassGDS>();
        EquipClassGDS obj = null;
        using (CsvReader csvReader = new CsvReader(new StringReader(text), true))
        {
            while (csvReader.ReadNextRecord())
            {
                obj = new EquipClassGDS();
                obj.EQUIP_CLASS = int.Parse(csvReader[0]);
                obj.EQUIP_TYPE = int.Parse(csvReader[1]);
                obj.EQUIP_LV = int.Parse(csvReader[2]);
                obj.EQUIP_NAME = csvReader[3];
                obj.EQUIP_TIME = int.Parse(csvReader[4]);
                obj.EQUIP_SLIVER = int.Parse(csvReader[5]);
                obj.EQUIP_MATERIAL = csvReader[6];
                obj.EQUIP_OUTER = int.Parse(csvReader[7]);
                obj.EQUIP_GROUP = csvReader[8];
                // Empty group-order and is-open cells are treated as 0 instead of being passed to
                // int.Parse, which would throw on an empty string.
                if (string.IsNullOrEmpty(csvReader[9]))
                {
                    obj.EQUIP_GROUP_ORDER = 0;
                }
                else
                {
                    obj.EQUIP_GROUP_ORDER = int.Parse(csvReader[9]);
                }
                if (string.IsNullOrEmpty(csvReader[10]))
                {
                    obj.IS_OPEN = 0;
                }
                else
                {
                    obj.IS_OPEN = int.Parse(csvReader[10]);
                }

                // Column 11 is optional: a file with only 11 columns leaves EFFECTIVE_TIME at its
                // default, and a 12-column file with an empty cell sets it to 0.
                if (csvReader.FieldCount >= 12)
                {
                    if (string.IsNullOrEmpty(csvReader[11]))
                    {
                        obj.EFFECTIVE_TIME = 0;
                    }
                    else
                    { 
                        obj.EFFECTIVE_TIME = int.Parse(csvReader[11]);
                    }
                }
                _equipmentGDS.Add(obj);
            }
        }
    }

    public List<EquipGDS> equipmentBuffGDS
    {
        get
        {
            if (_equipmentBuffGDS == null)
            {
                InitEquipmentBuff();
            }
            return _equipmentBuffGDS;
        }
    }

    private void InitEquipmentBuff()
    {
        // Despite the property name, this reads the equipment table GDS_equip; each row's buff
        // text is kept raw in EQUIP_BUFF.
        string text = GetGDS("GDS_equip");
        _equipmentBuffGDS = new List<EquipGDS>();
        EquipGDS obj = null;
        using (CsvReader csvReader = new CsvReader(new StringReader(text), true))
        {
            while (csvReader.ReadNextRecord())
            {
                obj = new EquipGDS();
                obj.EQUIP_ID = int.Parse(csvReader[0]);
                obj.EQUIP_CLASS = int.Parse(csvReader[1]);
                obj.EQUIP_QUALITY = int.Parse(csvReader[2]);
                obj.ICON_NAME = csvReader[3];
                obj.ICON_BG = csvReader[4];
                obj.EQUIP_BUFF = csvReader[5];
                obj.REWARD_TYPE = csvReader[6];
                obj.EQUIP_DECOMPOSE_REWARD = csvReader[7];
                obj.REWARD_POWER = int.Parse(csvReader[8]);
                obj.EQUIP_SET_ID = int.Parse(csvReader[9]);
                // The four hole columns must all be numeric; an empty cell throws FormatException.
                obj.HOLE_1 = int.Parse(csvReader[10]);
                obj.HOLE_2 = int.Parse(csvReader[11]);
                obj.HOLE_3 = int.Parse(csvReader[12]);
                obj.HOLE_4 = int.Parse(csvReader[13]);
                _equipmentBuffGDS.Add(obj);
            }
        }
    }

    public Dictionary<int, MaterialGDS> equipmentMaterialGDS
    {
        get
        {
            if (_equipmentMaterialGDS == null)
            {
                InitEquipmentMaterial();
            }
            return _equipmentMaterialGDS;
        }
    }

    private void InitEquipmentMaterial()
    {
        csv.defineColumns(typeof(MaterialGDS));
        // Loaded as a list through the mapper, then re-keyed by MATERIAL_ID for direct lookup.
        List<MaterialGDS> list = this.GetGDS<MaterialGDS>("GDS_equip_material");
        _equipmentMaterialGDS = new Dictionary<int, MaterialGDS>();
        foreach (MaterialGDS value in list)
        {
            // A repeated MATERIAL_ID makes Add throw, so material IDs must be unique in the file.
            _equipmentMaterialGDS.Add(value.MATERIAL_ID, value);
        }
    }

    public List<EquipSetGDS> equipSetGDS
    {
        get
        {
            if (_equipSetGDS == null)
            {
                InitEquipSet();
            }
            return _equipSetGDS;
        }
    }

    private void InitEquipSet()
    {
        csv.defineColumns(typeof(EquipSetGDS));
        _equipSetGDS = this.GetGDS<EquipSetGDS>("GDS_equip_set");
    }

    public List<EquipGemGDS> equipGemGDS
    {
        get
        {
            if (_equipGemGDS == null)
            {
                InitEquipGem();
            }
            return _equipGemGDS;
        }
    }

    private void InitEquipGem()
    {
        csv.defineColumns(typeof(EquipGemGDS));
        _equipGemGDS = this.GetGDS<EquipGemGDS>("GDS_equip_gem");
    }
    
    public Dictionary<int, FieldBuildingGDS> fieldBuildingGDS
    {
        get
        {
            if(_fieldBuildingGDS == null)
            {
                InitFieldBuilding();
            }
            return _fieldBuildingGDS;
        }
    }

    private void InitFieldBuilding()
    {
        csv.defineColumns(typeof(FieldBuildingGDS));
        // Loaded as a list first, then indexed by FIELD_BUILDING_ID; IDs must be unique or Add
        // throws.
        List<FieldBuildingGDS> list = this.GetGDS<FieldBuildingGDS>("GDS_field_building");
        _fieldBuildingGDS = new Dictionary<int, FieldBuildingGDS>();
        foreach (FieldBuildingGDS value in list)
        {
            _fieldBuildingGDS.Add(value.FIELD_BUILDING_ID, value);
        }
    }

    //merchant
    public List<MerchantGDS> merchantGDS
    {
        get
        {
            if (_merchantGDS == null)
            {
                InitMerchantGDS();
            }
            return _merchantGDS;
        }
    }

    private void InitMerchantGDS()
    {
        csv.defineColumns(typeof(MerchantGDS));
        _merchantGDS = this.GetGDS<MerchantGDS>("GDS_merchant");
    }

    //adviser
    public List<AdviserGDS> adviserGDS
    {
        get
        {
            if (_adviserGDS == null)
            {
                InitAdviserGDS();
            }
            return _adviserGDS;
        }
    }

    private void InitAdviserGDS()
    {
        csv.defineColumns(typeof(AdviserGDS));
        _adviserGDS = this.GetGDS<AdviserGDS>("GDS_adviser");
    }

    public List<IapRandomGDS> iapRandomGDS
    {
        get
        {
            if (_iapRandomGDS == null)
            {
                InitIapRandomGDS();
            }
            return _iapRandomGDS;
        }
    }

    private void InitIapRandomGDS()
    {
        csv.defineColumns(typeof(IapRandomGDS));
        _iapRandomGDS = this.GetGDS<IapRandomGDS>("GDS_iap_random");
    }

    public List<ChestGDS> chestGDS
    {
        get
        {
            if (_chestGDS == null)
            {
                InitGDSChest();
            }
            return _chestGDS;
        }
    }

    private void InitGDSChest()
    {
        csv.defineColumns(typeof(ChestGDS));
        _chestGDS = this.GetGDS<ChestGDS>("GDS_chest");
    }

    public List<KingChestGDS> kingChestGDS
    {
        get
        {
            if (_kingChestGDS == null)
            {
                InitGDSKingChest();
            }
            return _kingChestGDS;
        }
    }

    private void InitGDSKingChest()
    {
        csv.defineColumns(typeof(KingChestGDS));
        _kingChestGDS = this.GetGDS<KingChestGDS>("GDS_king_chest");
    }

    public Dictionary<int, TitleGDS> titleGDS
    {
        get
        {
            if (_titleGDS == null)
            {
                InitTitleGDS();
            }
            return _titleGDS;
        }
    }

    private void InitTitleGDS()
    {
        csv.defineColumns(typeof(TitleGDS));
        List<TitleGDS> list = this.GetGDS<TitleGDS>("GDS_title");
        _titleGDS = new Dictionary<int, TitleGDS>();
        // Re-keys the loaded list by title ID; an index loop is used, with the same effect as
        // foreach here.
        for (int u = 0; u < list.Count; u++)
        {
            _titleGDS.Add(list[u].ID, list[u]);
        }
    }

    //GDS_alliance_building
    public List<AllianceBuildingGDS> allianceBuildingGDS
    {
        get
        {
            if (_allianceBuildingGDS == null)
            {
                InitAllianceBuildingGDS();
            }
            return _allianceBuildingGDS;
        }
    }

    private void InitAllianceBuildingGDS()
    {
        csv.defineColumns(typeof(AllianceBuildingGDS));
        _allianceBuildingGDS = this.GetGDS<AllianceBuildingGDS>("GDS_alliance_building");
    }

    public List<AllianceFlagCost> allianceFlagCostGDS
    {
        get
        {
            if (_allianceFlagCostGDS == null)
            {
                InitAllianceFlagCostGDS();
            }
            return _allianceFlagCostGDS;
        }
    }

    private void InitAllianceFlagCostGDS()
    {
        csv.defineColumns(typeof(AllianceFlagCost));
        _allianceFlagCostGDS = this.GetGDS<AllianceFlagCost>("GDS_alliance_flag_cost");
    }

    public List<ResearchGDS> allianceResearchGDS
    {
        get
        {
            if(_allianceResearchGDS == null)
            {
                InitAllianceResearchGDS();
            }
            return _allianceResearchGDS;
        }
    }
    

    private void InitAllianceResearchGDS()
    {
        // Reuses the ResearchGDS column mapping for a different file and keeps the rows as a plain
        // list, separate from the research dictionary.
        csv.defineColumns(typeof(ResearchGDS));
        _allianceResearchGDS = this.GetGDS<ResearchGDS>("GDS_alliance_research");
    }

    public List<AllianceResearchLevelGDS> allianceResearchLevelGDS
    {
        get
        {
            if (_allianceResearchLevelGDS == null)
            {
                InitAllianceResearchLevelGDS();
            }
            return _allianceResearchLevelGDS;
        }
    }

    private void InitAllianceResearchLevelGDS()
    {
        // Unlike the research and skill level tables, these rows are kept in file order in a flat
        // list with no grouping by ID.
        string text = GetGDS("GDS_alliance_research_level");
        _allianceResearchLevelGDS = new List<AllianceResearchLevelGDS>();
        AllianceResearchLevelGDS obj = null;
        using (CsvReader csvReader = new CsvReader(new StringReader(text), true))
        {
            while (csvReader.ReadNextRecord())
            {
                obj = new AllianceResearchLevelGDS();
                obj.ID =  int.Parse(csvReader[0]);
                obj.TYPE = int.Parse(csvReader[1]);
                obj.LEVEL = int.Parse(csvReader[2]);
                obj.RESEARCH_TIME = int.Parse(csvReader[3]);
                // Donation and reward columns are kept as raw strings; only the counts and limits
                // are parsed as integers.
                obj.DONATION_RESOURCE = csvReader[4];
                obj.DONATION_GOLD = int.Parse(csvReader[5]);
                obj.SCHEDULE_UPPER_LIMIT = int.Parse(csvReader[6]);
                obj.SCHEDULE_RESOURCE = int.Parse(csvReader[7]);
                obj.SCHEDULE_GOLD = int.Parse(csvReader[8]);
                obj.REWARD_RESOURCE = csvReader[9];
                obj.REWARD_GOLD = csvReader[10];
                obj.EFFECTS = csvReader[11];
                _allianceResearchLevelGDS.Add(obj);
            }
        }
    }

    public List<LevelAchievementGDS> levelAchievementGDS
    {
        get
        {
            if (_levelAchievementGDS == null)
            {
                InitLevelAchievementGDS();
            }
            return _levelAchievementGDS;
        }
    }

    private void InitLevelAchievementGDS()
    {
        csv.defineColumns(typeof(LevelAchievementGDS));
        _levelAchievementGDS = this.GetGDS<LevelAchievementGDS>("GDS_level_achievement");
    }

    //GDS_guard_reward
    public List<MerchantStationRewardGDS> merchantStationRewardGDS
    {
        get
        {
            if (_merchantStationRewardGDS == null)
            {
                InitMerchantStationRewardGDS();
            }
            return _merchantStationRewardGDS;
        }
    }

    private void InitMerchantStationRewardGDS()
    {
        csv.defineColumns(typeof(MerchantStationRewardGDS));
        // The property is named for merchant station rewards but reads GDS_guard_reward.
        _merchantStationRewardGDS = this.GetGDS<MerchantStationRewardGDS>("GDS_guard_reward");
    }

    public List<DragonGDS> dragonGDS
    {
        get
        {
            if(_dragonGDS == null)
            {
                InitDragonGDS();
            }
            return _dragonGDS;
        }
    }

    private void InitDragonGDS()
    {
        csv.defineColumns(typeof(DragonGDS));
        _dragonGDS = this.GetGDS<DragonGDS>("GDS_dragon");
    }

    public List<RuneGDS> runeGDS
    {
        get
        {
            if(_runeGDS == null)
            {
                InitRuneGDS();
            }
            return _runeGDS;
        }
    }

    private void InitRuneGDS()
    {
        csv.defineColumns(typeof(RuneGDS));
        _runeGDS = this.GetGDS<RuneGDS>("GDS_rune");
    }

    public List<DragonTalentGDS> dragonTalentGDS
    {
        get
        {
            if(_dragonTalentGDS == null)
            {
                InitDragonTalentGDS();
            }
            return _dragonTalentGDS;
        }
    }

    private void InitDragonTalentGDS()
    {
        csv.defineColumns(typeof(DragonTalentGDS));
        _dragonTalentGDS = this.GetGDS<DragonTalentGDS>("GDS_dragon_talent");
    }

    public List<DragonSkillGDS> dragonSkillGDS
    {
        get
        {
            if(_dragonSkillGDS == null)
            {
                InitDragonSkillGDS();
            }
            return _dragonSkillGDS;
        }
    }

    private void InitDragonSkillGDS()
    {
        csv.defineColumns(typeof(DragonSkillGDS));
        _dragonSkillGDS = this.GetGDS<DragonSkillGDS>("GDS_dragon_skill");
    }

    public List<DragonStepGDS> dragonStepGDS
    {
        get
        {
            if(_dragonStepGDS == null)
            {
                InitDragonStepGDS();
            }
            return _dragonStepGDS;
        }
    }

    private void InitDragonStepGDS()
    {
        csv.defineColumns(typeof(DragonStepGDS));
        // The property is named for steps, but the file read is GDS_dragon_stage.
        _dragonStepGDS = this.GetGDS<DragonStepGDS>("GDS_dragon_stage");
    }

    public Dictionary<int, CampsiteGDS> campsiteGDS
    {
        get
        {
            if(_campsiteGDS == null)
            {
                InitCampsiteGDS();
            }
            return _campsiteGDS;
        }
    }

    private void InitCampsiteGDS()
    {
        // Only columns 0 to 4 and column 8 are read; columns 5 to 7 are ignored.
        string text = GetGDS("GDS_campsite");
        _campsiteGDS = new Dictionary<int, CampsiteGDS>();
        CampsiteGDS obj = null;
        using (CsvReader csvReader = new CsvReader(new StringReader(text), true))
        {
            while (csvReader.ReadNextRecord())
            {
                obj = new CampsiteGDS();
                obj.ID = int.Parse(csvReader[0]);
                obj.LEVEL = int.Parse(csvReader[1]);
                obj.ACTION = int.Parse(csvReader[2]);
                obj.TROOPS_SET = csvReader[3];
                obj.COMMON_REWARDS_CLIENT = csvReader[4];
                // CLASS is optional: if column 8 is missing or not a number, the exception is
                // swallowed and CLASS keeps its default value.
                try
                {
                    obj.CLASS = int.Parse(csvReader[8]);
                }
                catch(Exception)
                {
                }
                
                // Campsites are keyed by ID; a repeated ID throws from Add.
                _campsiteGDS.Add(obj.ID, obj);
            }
        }
    }

    //Word Filter
    private void InitWordFilter()
    {
        // Reports a startup step, as InitI18n does, before reading the filter table.
        StartUpProxy.Instance.ProcessDynamicStep();
        string text = GetGDS("GDS_filter_char");
        using (CsvReader csvReader = new CsvReader(new StringReader(text), true))
        {
            while (csvReader.ReadNextRecord())
            {
                // Only column 1 of each row is used as a filtered word; column 0 is ignored.
                WordFilterSystem.Ins.AddWord(csvReader[1]);
            }
        }
    }

    public MaterialGDS GetMaterialGDS(int ItemID)
    {
        // Reading the property here loads the material table on first use; an unknown ID returns
        // null instead of throwing.
        if (equipmentMaterialGDS.ContainsKey(ItemID))
        {
            return equipmentMaterialGDS[ItemID];
        }

        return null;
    }

    public List<MaterialGDS> GetMaterialsGDSByType(int type)
    {
        // Scans every material on each call and builds a new list; returns an empty list when no
        // material has the given type.
        return equipmentMaterialGDS.Where(entry => entry.Value.MATERIAL_TYPE == type).Select(entry => entry.Value).ToList();
    }

    public string FindBuildingType(int type_id)
    {
        // Linear search over the building list by ID.
        BuildingGDS building = buildingGDS.Find(delegate (BuildingGDS g)
        {
            return g.ID == type_id;
        });

        // Known types return their TYPE text in lower case; an unknown ID falls back to the GROUND
        // constant's name in lower case, so callers always get a string.
        if(building != null)
            return building.TYPE.ToLower();
        return BuildingConstants.GROUND.ToString().ToLower();
    }

    public BuildingLevelGDS GetBuildingLevelGDS(int type_id, int level)
    {
        // Levels are clamped to 1..40, so 0 reads level 1 and 50 reads level 40.
        level = Mathf.Clamp(level, 1, 40);
        // Finds the level-1 row of this building type and then steps forward by position. For
        // example, if that row is at index 80 and level is 5, the result is the row at 84. This
        // relies on each type's rows being contiguous and in ascending level order.
        int index = buildingLevelGDS.FindIndex(delegate (BuildingLevelGDS g)
        {
            return g.ID == type_id && g.LEVEL == 1;
        });
        return buildingLevelGDS[index + (level - 1)];
    }

    //获取单个建筑类型下的等级数据集合
    public List<BuildingLevelGDS> GetBuildingLevels(int type_id)
    {
        List<BuildingLevelGDS> levels = new List<BuildingLevelGDS>();
        int index = buildingLevelGDS.FindIndex(delegate (BuildingLevelGDS g)
        {
            return g.ID == type_id && g.LEVEL == 1;
        });

        // Collects up to 40 consecutive rows starting at the level-1 row, skipping any position
        // past the end of the list. Rows are chosen by position alone, so the result holds 40 rows
        // whenever at least 40 rows follow the start.
        for(int i = 1; i <= 40; i++ )
        {
            int ind = index + (i - 1);
            if (ind < buildingLevelGDS.Count)
                levels.Add(buildingLevelGDS[ind]);
        }
        return levels;
    }

    public BuildingGDS GetBuildingGDS(int type_id)
    {
        // Returns null when no building has this ID.
        return buildingGDS.Find(delegate (BuildingGDS g)
        {
            return g.ID == type_id;
        });
    }

    public ItemGDS GetItemGDS(int id)
    {
        // Returns null when no item has this ID; the item table is parsed on the first call.
        return itemGDS.Find(delegate (ItemGDS i)
        {
            return i.ID == id;
        });
    }

    public StoreGDS GetStoreGDS(int id)
    {
        return storeGDS.Find(delegate (StoreGDS g)
        {
            return g.ID == id;
        });
    }

    public BuffGDS GetBuffGDS(int index)
    {
        // The argument is a list position, not a buff ID; a position outside the list throws
        // ArgumentOutOfRangeException.
        return buffGDS[index];
    }

    public TitleGDS GetTitleGDS(int title)
    {
        // Unknown titles return null rather than throwing.
        if(titleGDS.ContainsKey(title))
        {
            return titleGDS[title];
        }
        return null;
    }

    private bool CheckUpgradeGDS()
    {
        // With no pending downloads, loading starts at once.
        if(VersionSystem.Instance.gds_download_count == 0)
        {
            return StartLoadAllGDS();
        }
        // Otherwise a download is started for every table flagged for download; loading starts
        // later, in OnComplete, once the counter has been counted down to zero.
        foreach (KeyValuePair<string, GDSAttr> attr in VersionSystem.Instance.GetGDSAttr)
        {
            if (attr.Value.isDownload != 0)
            {
                // The table name is carried as the request tag so OnComplete can find the matching
                // version entry.
                var request = new DownLoadRequest
                {
                    Type = DownLoadType.BINARY,
                    tag = attr.Key,
                    headers = new Dictionary<string, string>(),
                };
                // All downloads report to OnComplete, which counts them down.
                CoroutineSystem.Instance.SyncDownload(attr.Value.URL, OnComplete, request, false);
            }
        }
        return true;
    }

    public void OnComplete(DownLoadResponse response)
    {
        // A nonzero result marks success; any failure sends a network error and leaves the pending
        // count unchanged, so loading does not start from that response.
        if (response.result != 0)
        {
            GDSAttr attr = null;
            // A response whose tag has no version entry is ignored and is not counted.
            if (VersionSystem.Instance.GetGDSAttr.TryGetValue(response.tag, out attr))
            {
                // The downloaded bytes are decoded as UTF-8 and written to the entry's cache path,
                // the same path GetGDS reads when the entry is local.
                FileSystem.WriteToCacheFile(attr.Path, System.Text.Encoding.UTF8.GetString(response.data as byte[]), string.Empty, false);
                // Updates the version entry for this table after the file is written.
                VersionSystem.Instance.ReplaceAttr(response.tag);
                if (StartUpProxy.Instance != null)
                {
                    StartUpProxy.Instance.ProcessDynamicStep();
                }
                // The counter is decremented before the comparison. With three pending tables, the
                // third successful response brings it to 0, starts the load and saves the version
                // file.
                if ((--VersionSystem.Instance.gds_download_count) <= 0)
                {
                    StartLoadAllGDS();
                    VersionSystem.Instance.SaveVersionFile();
                }
            }
        }
        else
        {
            SendNotification(new NetErrorNotication(null, GKWebSocketErrors.NetworkException, null));
        }
    }

    private bool StartLoadAllGDS()
    {
        // Hands the stored completion callback to the polling loader; from here the loader drives
        // the rest of the load.
        CoroutineSystem.Instance.PollingLoadGDS(m_ComplateCallBack);
        return true;
    }

    private string GetGDS(string gds)
    {
        // Only names present in the version table can be read; any other name logs a message and
        // returns null.
        if (VersionSystem.Instance.GetGDSAttr.ContainsKey(gds))
        {
            GDSAttr attr = VersionSystem.Instance.GetGDSAttr[gds];
            // A nonzero isLocal means the table lives in the cache written by OnComplete;
            // otherwise the path names a TextAsset bundled under Resources.
            if (attr.isLocal != 0)
            {
                return FileSystem.ReadAllText(attr.Path);
            }
            // Resources.Load takes the path without a file extension; the cast assumes the asset
            // at that path is a TextAsset.
            return ((TextAsset)Resources.Load(attr.Path, typeof(TextAsset))).text;
        }
        Debug.Log("GDS: " + gds + " not find!");
        return null;
    }

    private List<T> GetGDS<T> (string gds)
    {
        // Unlike GetGDS, this indexes the version table directly, so a name missing from it throws
        // KeyNotFoundException instead of returning null.
        GDSAttr attr = VersionSystem.Instance.GetGDSAttr[gds];
        if (attr.isLocal != 0)
        {
            string data = FileSystem.ReadAllText(attr.Path);
            // Cached tables are read as text and parsed from the string; bundled tables are handed
            // to the mapper by path.
            return csv.loadCsvFromString<T>(data);
        }
        return csv.loadCsvFromFile<T>(attr.Path);
    }

    public new static GDSManager Instance
    {
        // Looks the proxy up in the Facade registry on every access; the result is null if no
        // proxy is registered under NAME or if the registered proxy is not a GDSManager.
        get { return Facade.Instance.RetrieveProxy(NAME) as GDSManager; }
    }
}
