using System.Collections.Generic;
using SELSAVIO;

/// <summary>
/// 主页面礼包VO
/// </summary>
public class EvaGiftVO
{
    /// <summary>
    /// 玩家ID
    /// </summary>
    public int player_id;
    /// <summary>
    /// 上一次显示时间
    /// </summary>
    public int show_time;
    /// <summary>
    /// 本次结束时间
    /// </summary>
    public int end_time;
    /// <summary>
    /// 状态 1 可领取 2已领取
    /// </summary>
    public int status;
    /// <summary>
    /// 礼包内容
    /// </summary>
    public Dictionary<string, int> items;

    private GKClient.ItemVO itemVO;

    public EvaGiftVO()
    {
    }

    /// <summary>
    /// 剩余时间
    /// </summary>
    public int leftTime
    {
        get
        {
            // Goes negative after the end time, e.g. end_time 1000 with server time 940 gives 60,
            // and with 1010 gives -10.
            return end_time - Settings.ServerTime;
        }
    }

    /// <summary>
    /// 是否过期
    /// </summary>
    public bool isExpire
    {
        get
        {
            // Expired when time has run out or the gift is already claimed (status 2).
            return leftTime <= 0 || status == 2;
        }
    }

    /// <summary>
    /// 获取礼包的道具
    /// </summary>
    /// <returns></returns>
    public GKClient.ItemVO GetItem()
    {
        // Cached after the first non-null result, so later changes to items are not seen.
        if (itemVO == null)
        {    
            // With several entries only the last one enumerated is kept. An empty dictionary
            // leaves the result null, and keys that are not integers make Convert throw.
            foreach (var kvp in items)
            {
                itemVO = new GKClient.ItemVO(System.Convert.ToInt32(kvp.Key), kvp.Value);
            }
        }

        return itemVO;
    }
}
