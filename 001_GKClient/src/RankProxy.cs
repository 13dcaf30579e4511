/*
 * Caches server rank lists by rank type and limits refetches by UTC hour. SeedRankList copies each
 * server entry into a RankVO, stores the list together with the player's own rank, and posts
 * "update_rank_list". CanRequestServer decides whether a new request may go out, dropping a stale
 * cached entry when a refetch is allowed. StartCountDown sets the target to the next whole hour,
 * and HandleCountDown, called repeatedly, posts the remaining time and clears every cached list
 * one hour after the recorded request hour.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using GKServer;
using GKClient;
using System;

public class RankProxy : Proxy
{
    public new const String NAME = "RankProxy";


    /// <summary>
    /// Holds at most one cached list per rank type.
    /// </summary>
    Dictionary<int,RankStruct> RankDict = new Dictionary<int, RankStruct>();

    /// <summary>
    /// One UTC hour is shared by all types, so a request for any type resets the window for every
    /// other type.
    /// </summary>
    private int m_RequestHour;
    private int rankDiff;
    private bool isStart;

    public RankProxy()
        : base(NAME, null)
    {
    }

    public override void OnRegister()
    {

    }
    public override void OnRemove()
    {

    }
    public static RankProxy Instance
    {
        get
        {
            return Facade.Instance.RetrieveProxy(RankProxy.NAME) as RankProxy;
        }
    }

    public void SeedRankList(RankListServerVO response)
    {
        RankVO vo = null;
        RankStruct st = new RankStruct();
        foreach (RankServerVO rankVo in response.top_list)
        {
            vo = new RankVO();
            vo.rankType = response.type;
            vo.player_id = rankVo.player_id;
            vo.player_name = rankVo.player_name;
            vo.score = rankVo.score;
            vo.alliance_id = rankVo.alliance_id;
            vo.alliance_name = rankVo.alliance_name;
            vo.alliance_tag = rankVo.alliance_tag;
            vo.rank = rankVo.rank;
            vo.rank_delta = rankVo.rank_delta;
            vo.is_new = rankVo.is_new;
            vo.avatar = rankVo.avatar;
            vo.badge = rankVo.badge;
            vo.leader_id = rankVo.leader_id;
            vo.leader_name = rankVo.leader_name;
            st.rankList.Add(vo);
        }
        st.myRank = response.my_rank;
        // An existing entry is kept even though the notification still fires; CanRequestServer
        // removes the entry before allowing a refetch, so that the new list can be stored.
        if (!RankDict.ContainsKey(response.type))
        {
            RankDict.Add(response.type, st);
        }
        
        SendNotification(new RankNotification("update_rank_list",response.type));

    }

    public RankStruct getRankListByType(int Type)
    {
        if (RankDict.ContainsKey(Type))
        {
            return RankDict[Type];
        }
        return null;
    }

    public bool CanRequestServer(int type)
    {
        if (!RankDict.ContainsKey(type))
        {
            m_RequestHour = DateTime.UtcNow.Hour;
            return true;
        }
        else
        {
            // Needs a gap of more than one hour, e.g. requested at 14, refetch allowed from 16.
            // The hour wraps at midnight, so 23 to 1 counts as a gap of two.
            if ((DateTime.UtcNow.Hour - m_RequestHour + 24) % 24 > 1)
            {
                m_RequestHour = DateTime.UtcNow.Hour;
                RankDict.Remove(type);
                return true;
            }
        }
        return false;
    }

    public void StartCountDown()
    {
        
        // Rounds up to the next whole hour. For example, 14:37 UTC becomes "…15:00:00".
        string time = DateTime.UtcNow.AddHours(1).ToString("yyyy-MM-dd HH:00:00");
        DateTime t = DateTime.Parse(time);
        

        // This Unix timestamp is compared with Settings.ServerTime in HandleCountDown.
        rankDiff = ExtraMethods.ToUnixTime(t);
        isStart = true;
    }

    public void EndCountDown()
    {
        isStart = false;
    }

    public void HandleCountDown()
    {
        if (isStart)
        {
            // Nothing clamps this value, so once the target has passed it stays negative until
            // StartCountDown runs again.
            int showTime = rankDiff - Settings.ServerTime;
            
            SendNotification(new RankNotification("update_rank_time", Formatter.FormatTime(showTime,false)));
            // Exactly one hour after the request hour every cached list is dropped and the
            // countdown restarts; the hour wraps at midnight, so 23 to 0 counts as one.
            if ((DateTime.UtcNow.Hour - m_RequestHour + 24) % 24 == 1 && RankDict.Count > 0)
            {
                // With the cache empty, CanRequestServer returns true for every type on its next
                // call.
                RankDict.Clear();
                m_RequestHour = DateTime.UtcNow.Hour;
                StartCountDown();
                SendNotification(new RankNotification("refresh_entire_time"));
            }

        }
    }
    
}

/// <summary>
/// Pairs the top list, kept in the order of the server's top_list, with the player's own rank.
/// </summary>
public class RankStruct
{
    public List<RankVO> rankList;
    public int myRank;

    public RankStruct()
    {
        rankList = new List<RankVO>();
    }
}
