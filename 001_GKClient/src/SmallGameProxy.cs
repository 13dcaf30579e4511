/*
 * Holds the client side of the cave monster mini-game: a monster config list keyed by
 * monster_type, the current monster paired with its config, and the sword and free-attack counts.
 * Requests go out through NetProxy, and SeedMonsterInfo merges whichever part of the state a
 * response carries. The checks below read CaveInfo.api, so they need at least one seed with
 * monster data first.
 */
using SELSAVIO.MVC;
using SELSAVIO.Net;
using GKClient;
using GKServer;
using GKView;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using SELSAVIO.I18N;

public class SmallGameProxy : SELSAVIO.MVC.Proxy
{
    public const string NAME = "SmallGameProxy";

    private List<MonsterGameGDS> gdsList = new List<MonsterGameGDS>();
    private CaveMonsterInfo currentMonster = new CaveMonsterInfo();         // 当前怪物的信息;

    public int swords;                                      // 道具剑的数量
    public int free_attack_count;                           // 是否免费

    public SmallGameProxy()
        : base(NAME, null)
    {

    }

    public override void OnRegister() { }

    public override void OnRemove() { }

    public static SmallGameProxy Instance
    {
        get
        {
            return Facade.Instance.RetrieveProxy(NAME) as SmallGameProxy;
        }
    }

    #region - 请求与回到

    public void GetMonsterInfo(int type, Action showIndicator, Action hideIndicator)
    {
        NetProxy.Instance.GetCaveMonsterInfo(type, showIndicator, hideIndicator);
    }

    /// <summary>
    /// int.MinValue marks a count that was not sent, so 0 is stored as a real value. Configs are
    /// upserted by monster_type: a known type is replaced at its index and a new one is appended.
    /// </summary>
    public void SeedMonsterInfo(ApiCaveMonsterVO caveInfo, List<MonsterGameGDS> cfg_monster_game, int swords = int.MinValue, int free_attack_count = int.MinValue)
    {
        if (cfg_monster_game != null) //可能没值
        { 
            foreach (var gds in cfg_monster_game)
            {
                var find = gdsList.Find((m) => m.monster_type == gds.monster_type);
                if (find == null)
                {
                    gdsList.Add(gds);
                }
                else
                {
                    int index = gdsList.IndexOf(find);
                    gdsList[index] = gds;
                }
            }
        }

        if (caveInfo != null) // 设置当前怪物信息;
        {
            currentMonster.Seed(caveInfo,gdsList);
        }
        else if (cfg_monster_game != null && currentMonster.api != null)
        {
            currentMonster.Seed(currentMonster.api, gdsList);
        }

        if (swords != int.MinValue)
        {
            this.swords = swords;
        }

        if (free_attack_count != int.MinValue)
        {
            this.free_attack_count = free_attack_count;
        }
    }

    #endregion

    #region - 只能读取的属性

    public CaveMonsterInfo CaveInfo { get { return currentMonster; } }  // 屏蔽所有set;

    /// <summary>
    /// 读取怪物的GDS列表;
    /// </summary>
    public List<MonsterGameGDS> GameGdsList { get { return gdsList; } }

    #endregion

    public string GameBoardItemName(int monsterType) // 名字请直接显示, 不要任何处理;
    {
        return I18n.T("dungeon.monster." + monsterType + ".name");
    }

    /// <summary>
    /// Avatar 0 is used when monster_type has no entry, and the result always passes through
    /// getRealAvatar.
    /// </summary>
    public int getMonsterAvatar(int monster_type)
    {
		int avatar = 0;
		if (GDSManager.Instance.monsterGDS.ContainsKey(monster_type)) {
			avatar = GDSManager.Instance.monsterGDS[monster_type].AVATAR;
		}
        avatar = MonsterProxy.Instance.getRealAvatar(avatar);
        return avatar;
    }

    #region - 操作请求

    public void Attack(int type, Action<Dictionary<string,int>> callback, Action<ServerPacket.Error> error)
    {
        NetProxy.Instance.AttackCaveMonster(type, callback, error);
    }

    public void SwitchMode(int mode, int type, Action callback, Action<ServerPacket.Error> error)
    {
        NetProxy.Instance.SwitchAttackCaveMode(mode,type,callback,error);
    }
    /// <param name="type">怪物类型</param>
    /// <param name="callback">成功回调</param>
    /// <param name="error">错误回调</param>
    public void Claim(int type, Action callback, Action<Dictionary<string,int>> rewardCallback, Action<ServerPacket.Error> error)
    {
        NetProxy.Instance.ClaimCaveMonstReward(type, callback, rewardCallback, error);
    }

    /// <summary>
    /// 打开箱子, 奖励时间为打开箱子的时候;
    /// </summary>
    /// <param name="no">箱子的编号， 0~2</param>
    /// <param name="slot_id">箱子的id, 难度, 道具简写,[blue:  2 bs; purpel: 3 ps
    ///，orange: 4 os;]</param>
    /// <param name="callback">回调</param>
    public void OpenChest(int no, int slot_id, int type, Action callback, Action<ServerPacket.Error> error)
    {
        NetProxy.Instance.OpenCaveMonstChest(no, slot_id, type, callback, error);
    }

    #endregion

    #region - 容的属性

    public bool isFree()
    {
        return free_attack_count > 0;
    }

    /// <summary>
    /// True when the current monster's attack_mode is 1; hpPercent uses this to pick the advanced
    /// maximum HP.
    /// </summary>
    public bool isAdvanceMode()
    {
        return CaveInfo.api.attack_mode == 1;
    }

    public bool isAdvanceModeActived()
    {
        if (PlayerProxy.Instance.playerVO.states == null) // 可能没值;
        { return false; }
        // Tests for the state value 5 in the player's states.
        return PlayerProxy.Instance.playerVO.states.Contains(5);
    }

    public bool isCanAttackMonster()
    {
        return CaveInfo.api.rewards == null || CaveInfo.api.rewards.Count == 0; // rewards里面有东西, 那么就代表怪物死了不能打了;
    }

    public bool isCanClaim()
    {
        // can_claim must equal exactly 1.
        return CaveInfo.api.can_claim == 1;
    }

    #endregion

    #region - 道具数量

    public int SwordCount { get { return 0; } }

    public int KeyCount { get { return 0; } }

    public List<ItemVO> GetItemList { get { return new List<ItemVO>(); } }

    #endregion
}

#region - 服务器信息相关

/// <summary>
/// Pairs the server's monster data with its config so views can read both together.
/// </summary>
public class CaveMonsterInfo
{
    public MonsterGameGDS gds;
    public ApiCaveMonsterVO api;

    public CaveMonsterInfo() { }

    /// <summary>
    /// 怪物血量百分比
    /// </summary>
    public float hpPercent
    {
        // Returns a 0..1 ratio, not a percent: mon_hp 250 against hp_junior 1000 gives 0.25.
        // Returns 0 when no config matched the monster type.
        get
        {
            if (this.gds == null)
            {
                return 0f;
            }
            if (SmallGameProxy.Instance.isAdvanceMode())
            {
                return this.api.mon_hp * 1f / this.gds.hp_advanced;
            }
            return this.api.mon_hp * 1f / this.gds.hp_junior;
        }
    }

    public void Seed(ApiCaveMonsterVO info, List<MonsterGameGDS> gdsList)
    {
        // gds becomes null when gdsList has no entry for mon_type_id.
        gds = gdsList.Find((MonsterGameGDS t) => t.monster_type == info.mon_type_id);

        api = info;
    }
}

#endregion
