/*
 * Models rune sets and single runes as read-only views over game configuration, and exposes them
 * through RuneProxy, a proxy looked up by name in the MVC facade. RuneSet wraps one rune
 * configuration row and builds its list of Rune members and its effect tables on first use,
 * caching them for the life of the object. Rune wraps an item id and reads the player's owned
 * count from ItemProxy on every access. RuneProxy builds the full set and rune lists once from
 * GDSManager, and sends activation, forging and breaking requests through NetProxy. On a
 * successful activation it moves the RUNE_SET property effect from the old set to the new one in
 * PropertyProxy.
 */
using SELSAVIO.MVC;
using GKClient;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace GKClient
{
    /// <summary>
    /// 符文套装Item数据
    /// </summary>
    public class RuneSet : GKClientVO
    {
        /// <summary>
        /// Configuration row behind every RuneSet property; only the one-argument constructor sets
        /// it, and the parameterless constructor leaves it null.
        /// </summary>
        private RuneGDS gds;

        public RuneSet() {}

        public RuneSet(RuneGDS gds)
        {
            this.gds = gds;
        }

        /// <summary>
        /// 符文套装ID
        /// </summary>        
        public int id { get { return gds.RUNE_ID; } }

        /// <summary>
        /// 符文套装等级
        /// </summary>        
        public int level { get { return gds.LEVEL; } }

        /// <summary>
        /// 符文套装名称
        /// </summary>        
        public string name { get { return SELSAVIO.I18N.I18n.T("runeset." + id + ".name"); } }

        private List<Rune> _runeList;
        /// <summary>
        /// 组成符文套装的符文列表
        /// </summary>        
        public List<Rune> runeList 
        { 
            get
            {
                // Built once on first read and then reused, so later changes to RUNE_SET are not
                // picked up by an existing RuneSet.
                if (_runeList == null)
                {
                    _runeList = new List<Rune>();

                    // RUNE_SET is a bracketed, comma-separated id list; for example "[101,205]"
                    // becomes "101,205" and yields Runes for items 101 and 205. Any entry that is
                    // not an integer makes Convert.ToInt32 throw.
                    string[] runeList = gds.RUNE_SET.Replace("[", string.Empty).Replace("]", string.Empty).Split(',');
                    for (int i = 0; i < runeList.Length; i++)
                    {
                        _runeList.Add(new Rune(System.Convert.ToInt32(runeList[i])));
                    }
                }
                return _runeList;
            }
        }

        /// <summary>
        /// 套装条件和属性Dic
        /// </summary>        
        private Dictionary<int, float> _effectDic;
        public Dictionary<int, float> effectDic
        {
            get
            {
                if (_effectDic == null)
                {
                    _effectDic = new Dictionary<int, float>();
                    // Matches "{key,value}" pairs whose value is an optionally negative integer or
                    // decimal. For example, BUFF "{3,0.5}{7,-2}" yields key 3 → 0.5 and key 7 →
                    // -2.
                    string pattern = @"\{\d+,-?\d+\.\d+}+|\{\d+,-?\d+}+";
                    System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(pattern);
                    System.Text.RegularExpressions.MatchCollection mc = r.Matches(gds.BUFF);
                    foreach (var match in mc)
                    {
                        string[] keys = match.ToString().Replace("{", string.Empty).Replace("}", string.Empty).Split(',');
                        int keyid = System.Convert.ToInt32(keys[0]);
                        // Convert.ToSingle uses the invariant culture, so "." is always the
                        // decimal separator regardless of locale.
                        float value = System.Convert.ToSingle(keys[1], System.Globalization.CultureInfo.InvariantCulture);
                        // Assigns through the indexer rather than Add, so a key repeated in BUFF
                        // keeps its last value instead of throwing.
                        _effectDic[keyid] = value;
                    }
                }
                return _effectDic;
            }
        }

        /// <summary>
        /// 效果Dic
        /// </summary>        
        private Dictionary<int, float> _buffDic;
        /// <summary>
        /// Parsed from the same BUFF string with the same pattern as effectDic, into a separate
        /// cache of its own.
        /// </summary>
        public Dictionary<int, float> buffDic
        {
            get
            {
                if (_buffDic == null)
                {
                    _buffDic = new Dictionary<int, float>();
                    string pattern = @"\{\d+,-?\d+\.\d+}+|\{\d+,-?\d+}+";
                    System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(pattern);
                    System.Text.RegularExpressions.MatchCollection mc = r.Matches(gds.BUFF);
                    foreach (var match in mc)
                    {
                        string[] keys = match.ToString().Replace("{", string.Empty).Replace("}", string.Empty).Split(',');
                        int keyid = System.Convert.ToInt32(keys[0]);
                        float value = System.Convert.ToSingle(keys[1], System.Globalization.CultureInfo.InvariantCulture);
                        _buffDic[keyid] = value;
                    }
                }
                return _buffDic;
            }
        }

        /// <summary>
        /// 符文套装的符文战力
        /// </summary>        
        public int runePower { get { return gds.RUNE_POWER; } }

        /// <summary>
        /// 符文套装是否齐备
        /// </summary>        
        public bool IsAvaliable { get { return runeList.FindAll(r => r.count > 0).Count == runeList.Count; } }
    }

    /// <summary>
    /// 符文ItemVO
    /// </summary>
    public class Rune : GKClientVO
    {
        /// <summary>
        /// 符文Level最小值
        /// </summary>
        public const int MIN_LEVEL = 1;

        /// <summary>
        /// 符文Level最大值
        /// </summary>
        public const int MAX_LEVEL = 25;

        /// <summary>
        /// Item wrapper created with count 0; the real owned count is read from ItemProxy in count.
        /// The rune's level is derived from the id as id % 100, so item 10307 gives level 7.
        /// </summary>
        private ItemVO item;

        /// <summary>
        /// Res中的ItemID
        /// </summary>
        /// <param name="itemId"></param>
        public Rune(int itemId)
        {
            item = new ItemVO(itemId, 0);
        }

        /// <summary>
        /// 符文ID
        /// </summary>        
        public int id { get { return item.id; } }

        /// <summary>
        /// 符文Level
        /// </summary>        
        public int level { get { return item.id % 100; } }

        /// <summary>
        /// 钥石个数
        /// </summary>        
        public int count 
        {
            get 
            {
                // Queried on every read and never cached, so it always reflects the player's
                // current inventory; an item the player lacks reports 0.
                ItemVO vo = ItemProxy.Instance.getPlayerItemVO(id);
                return vo == null ? 0 : vo.count; 
            } 
        }

        /// <summary>
        /// 符文Level的文本描述
        /// </summary>        
        public string formatLevel { get { return Utils.intToRoman(level); } }

        /// <summary>
        /// 符文的Icon
        /// </summary>        
        public string ico { get { return "Textures/Item/" + item.IconName;} }

        /// <summary>
        /// 符文是否已被占用
        /// </summary>        
        public bool IsOccupy 
        { 
            get 
            { 
                // A rune is occupied only when it belongs to the set whose id equals the player's
                // activeRuneID; when no set matches that id, the result is false.
                RuneSet runeset = RuneProxy.Instance.runeSetList.Find(set => set.id == PlayerProxy.Instance.playerVO.activeRuneID);
                return runeset != null && runeset.runeList.Find(r => r.id == id) != null ? true : false;
            }
        }
    }
}

/// <summary>
/// 符文数据Proxy
/// </summary>
public class RuneProxy : Proxy
{
    /// <summary>
    /// Proxy注册名
    /// </summary>        
    public const string NAME = "RuneProxy";
    /// <summary>
    /// Registers under NAME, which is the key Instance uses with RetrieveProxy; Instance yields
    /// null until the proxy is registered.
    /// </summary>
    public RuneProxy() : base(NAME, null) { }

    public override void OnRegister() { }

    public override void OnRemove() { }

    /// <summary>
    /// 实例获取入口
    /// </summary>        
    public static RuneProxy Instance { get { return Facade.Instance.RetrieveProxy(NAME) as RuneProxy; } }

    /// <summary>
    /// 打开符文箱界面
    /// </summary>
    public void OpenRuneBoxDialog() 
    {
        GKFrameManager.Instance.Show("rune_box_dialog", "rune_dialog_use", null, "popbigwindow");
    }

    /// <summary>
    /// 打开帮助界面
    /// </summary>
    public void OpenRuneDialog()
    {
        GKFrameManager.Instance.Show("rune_dialog", "rune_dialog_content", null, "popbigwindow");
    }

    private List<RuneSet> _runeSetList;
    /// <summary>
    /// 符文套装列表
    /// </summary>        
    public List<RuneSet> runeSetList 
    { 
        get 
        {
            if (_runeSetList == null)
            {
                // Built once from GDSManager.runeGDS, skipping null rows and keeping configuration
                // order. Rune.IsOccupy, OnActivePlayerRune and AddEffect all search this same list
                // by set id.
                _runeSetList = new List<RuneSet>();
                foreach (RuneGDS gds in GDSManager.Instance.runeGDS)
			    {
			        if (gds != null)
			        {
			            RuneSet set = new RuneSet(gds);
			            _runeSetList.Add(set);
			        }
			    }
            }
            return _runeSetList; 
        }
    }

    private List<Rune> _runeList;
    /// <summary>
    /// 钥石列表
    /// </summary>        
    public List<Rune> RuneList 
    { 
        get
        {
            if (_runeList == null)
            {
                // Collects every item configuration row whose TYPE ItemProxy reports as a rune.
                // These Rune objects are separate instances from the ones held in each
                // RuneSet.runeList.
                _runeList = new List<Rune>();
                List<ItemGDS> itemList = GDSManager.Instance.itemGDS;
                foreach (ItemGDS gds in itemList)
                {
                    if (ItemProxy.Instance.IsRune(gds.TYPE))
                    { 
                        _runeList.Add(new Rune(gds.ID));
                    }
                }
            }
            return _runeList; 
        }
    }

    /// <summary>
    /// 激活符文套装
    /// </summary>
    /// <param name="set"></param>        
    public void OnActivePlayerRune(RuneSet set)
    {
        // The previous active id is read before the request so the callback can remove the effect
        // of the set that was active at the time of the call.
        int last_active_runeid = PlayerProxy.Instance.playerVO.activeRuneID;
        NetProxy.Instance.OnActivePlayerRune(set.id, () =>
        {
            // Removes the old set's effect before the new one is added; effects are keyed by set
            // id, level and the RUNE_SET source, so both sides must use the same id and level.
            if (last_active_runeid > 0)
            {
                RuneSet last_set = Instance.runeSetList.Find(s => s.id == last_active_runeid);
                PropertyProxy.Instance.removeEffect(last_set.id, last_set.level, PropertySourceConstants.RUNE_SET);
            }           
            PropertyProxy.Instance.addUpdateEffect(set.id, set.level, PropertySourceConstants.RUNE_SET);
        });
    }

    /// <summary>
    /// 增加属性加成
    /// </summary>
    public void AddEffect()
    {
        // Adds the active set's effect locally without a network call; it does nothing when
        // activeRuneID is 0 or less, and only logs when that id has no matching set.
        if (isPlayerRuneActive)
        {
            RuneSet set = Instance.runeSetList.Find(s => s.id == PlayerProxy.Instance.playerVO.activeRuneID);
            if (set != null)
            {
                PropertyProxy.Instance.addUpdateEffect(set.id, set.level, PropertySourceConstants.RUNE_SET);
            }
            else
            {
                UnityEngine.Debug.Log("Rune ID: " + PlayerProxy.Instance.playerVO.activeRuneID + " doesn't exists!");
            }
        }
    }

    /// <summary>
    /// 玩家符文套装是否已激活
    /// </summary>
    public bool isPlayerRuneActive { get { return PlayerProxy.Instance.playerVO.activeRuneID > 0; } }

    /// <summary>
    /// 取消激活符文套装
    /// </summary>
    /// <param name="set"></param>        
    public void OnUnActivePlayerRune(RuneSet set)
    {
        // Sends set id 0, the value that isPlayerRuneActive treats as no active set, and drops the
        // given set's effect once the request completes.
        NetProxy.Instance.OnActivePlayerRune(0, () =>
        {
            PropertyProxy.Instance.removeEffect(set.id, set.level, PropertySourceConstants.RUNE_SET);
        });
    }

    /// <summary>
    /// 符文锻造
    /// </summary>
    /// <param name="rune">符文</param>
    /// <param name="count">符文个数</param>
    /// <param name="error">出现错误时回调</param>
    public void RusePlayerRune(Rune rune, int count, System.Action error)
    {
        // Passes the request straight to NetProxy; no count or level check is made here, and error
        // is only forwarded.
        NetProxy.Instance.OnRusePlayerRune(rune.id, count, error);
    }

    /// <summary>
    /// 符文拆解
    /// </summary>
    /// <param name="rune">符文</param>
    /// <param name="count">符文个数（必须是10的整数倍）</param>
    /// <param name="error">出现错误时回调</param>
    public void BreakPlayerRune(Rune rune, int count, System.Action error)
    {
        // The count rule in the documentation is not enforced here; the value goes to NetProxy
        // unchanged.
        NetProxy.Instance.OnBreakPlayerRune(rune.id, count, error);
    }
}
