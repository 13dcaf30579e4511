/*
 * Keeps the wishing tree state in one WishingTreeVO, created in OnRegister, so Seed works only
 * after registration. Seed copies the server snapshot into it and then notifies views with
 * "update_wishing_tree". Static helpers read the unlock level and the ratio list from game config,
 * with defaults when a key is missing.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using GKClient;

public class WishingTreeProxy : Proxy
{

    // Definition
    public const string NAME = "WishingTreeProxy";

    //Data
    public WishingTreeVO wishVO;


    public WishingTreeProxy() : base(NAME, null)
    {

    }

    public override void OnRegister()
    {
        wishVO = new WishingTreeVO();
    }
    public override void OnRemove()
    {

    }

    public static WishingTreeProxy Instance
    {
        get
        {
            return Facade.Instance.RetrieveProxy(NAME) as WishingTreeProxy;
        }
    }

    //初始化数据
    public void Seed(GKServer.WishTreeVO vo,int rate = 0)
    {
        //Logic info
        wishVO.last_wish_time = vo.last_wish_time;
        wishVO.wish_exp = vo.wish_exp;
        // Must be set before the loop, which copies wish_level into each resource entry.
        wishVO.wish_level = vo.wish_level;
        wishVO.free_count = vo.free_count;

        wishVO.item_count = vo.item_count;

        foreach (GKServer.WishTypeVO typeVO in vo.wish_content)
        {
            // Updates entries already in resource_list rather than adding them; a server type with
            // no matching entry leaves _resVO null and throws.
            WishingTreeResourceVO _resVO = wishVO.resource_list.Find(delegate (WishingTreeResourceVO f) { return f.type == typeVO.t; });
            _resVO.type = typeVO.t;
            _resVO.free = typeVO.f;
            _resVO.gold = typeVO.g;
            _resVO.item = typeVO.i;
            _resVO.level = wishVO.wish_level;
            // Every resource shares the tree-wide free count instead of getting a count of its
            // own.
            _resVO.left_free_times = wishVO.total_free_count;
        }
        
        wishVO.reward_rate = rate;

        SendNotification(new WishingTreeNotifaction("update_wishing_tree"));
    }

    //最低解锁等级
    public static int UnlockLevel()
    {
		if (GDSManager.Instance.gameconfigGDS.ContainsKey(104009))
        {
            return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[104009]);
        }
        // Falls back to 4 when the config key is absent.
        return 4;
    }


    //是否第一次付费教学
    public bool IsFirstPayTutorial()
    {
        // Any stored value other than GLOBAL.FALSE, including one written by SetFirstPayTutorial,
        // returns true.
        if (UnityEngine.PlayerPrefs.GetInt("wishtree_pay_tutorial") == (int)GLOBAL.FALSE)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    //设置第一次已教学
    public void SetFirstPayTutorial()
    {
        UnityEngine.PlayerPrefs.SetInt("wishtree_pay_tutorial", (int)GLOBAL.TRUE);
    }

    public static int[] wish_tree_ratio
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(108001))
            {
                string _str = GDSManager.Instance.gameconfigGDS[108001];
                return JsonUtil.ToObject<int[]>(_str);
            }

            // Without the config entry, five equal ratios of 1 are returned.
            return new int[] { 1, 1, 1, 1, 1 };
        }
    }
}
