/*
 * Holds a player's profile, resources, combat statistics and alliance state as public fields that
 * other code writes. allianceID is the one member whose setter has a side effect, and reset
 * returns every field to its starting value.
 */
using System.Collections.Generic;

namespace GKClient
{
    public class PlayerVO : GKClientVO
    {
        /// <summary> Channels of the block list (its "channel"): 1 is chat. </summary>
        public enum PlayerBlockedChannel
        {
            chat = 1,
        }

        public int id;
        public string name;
        public int title;
        public int avatar;
        public int level;
        public long totalExp;
        public long power;
        public int vip;
        public int vip_continu_day = 1; //连续升级vip天数
        public int gold;
        public long food;
        public long wood;
        public long stone;
        public long ore;
        public int silver;
        public int status;
        public int monsterLevel;
        public int skillPointNormal;
        public int skillPointMonster;
        public int stamina;
        public int staminaTime;
        public int activeRuneID;
        public long dragonPower;
        private long _allianceID;
        public int createTime;
        public int levelupTime;
        public int alliancePos;
        public int loyalty;
        public int fte_step;
        public int attacks_won;

        public int attacks_lost;

        public int defenses_won;

        public int defenses_lost;

        public int scout_count;

        public int troops_killed;

        public int troops_lost;

        public int troops_healed;

        public int traps_detroyed;

        public int traps_lost;

        public int monsters_killed;

        public int vip_exp;
        public int currentViewPoint;

        public int last_view_update_time;
        public List<int> states;
        public int equip_max_slot;
        public bool haveInvite = false;

        public int campsite_action;
        public int campsite_atk_level;
        public int campsite_action_time;
        public int alliance_campsite_attack;

        /// <summary>
        /// Once Settings.InitDone is true, the alliance tip list is requested again whenever the id
        /// crosses between &lt;= 0 and &gt; 0. Example: 0 to 123 triggers a request, 123 to 456
        /// does not, and 123 to 0 does.
        /// </summary>
        public long allianceID
        {
            get { return _allianceID; }
            set
            {
                long oldId = _allianceID;
                _allianceID = value;
                if (Settings.InitDone)
                {
                    if (oldId <= 0 && _allianceID > 0 ||
                        oldId > 0 && _allianceID <= 0)
                    {
                        AllianceTipProxy.Instance.GetTipList();
                    }
                }
            }
        }

        /// <summary>
        /// Title 1 is the king; HasTitle accepts any title from 1 to 17, so the king also counts as
        /// titled.
        /// </summary>
        public bool IsKing
        {
            get { return title == 1; }
        }

        public bool HasTitle
        {
            get { return title >= 1 && title <= 17; }
        }

        /// <summary>
        /// Writes _allianceID directly instead of through the property, so clearing the player
        /// never triggers the alliance tip request. vip_continu_day goes back to 1, matching its
        /// initializer, and states goes to null rather than an empty list.
        /// </summary>
        public void reset()
        {
            id = 0;
            name = null;
            title = 0;
            avatar = 0;
            level = 0;
            totalExp = 0;
            power = 0;
            vip = 0;
            gold = 0;
            food = 0;
            wood = 0;
            stone = 0;
            ore = 0;
            silver = 0;
            status = 0;
            monsterLevel = 0;
            skillPointNormal = 0;
            skillPointMonster = 0;
            stamina = 0;
            staminaTime = 0;
            activeRuneID = 0;
            dragonPower = 0;
            _allianceID = 0;
            createTime = 0;
            levelupTime = 0;
            alliancePos = 0;
            loyalty = 0;
            fte_step = 0;
            attacks_won = 0;
            attacks_lost = 0;
            defenses_won = 0;
            defenses_lost = 0;
            scout_count = 0;
            troops_killed = 0;
            troops_lost = 0;
            troops_healed = 0;
            traps_detroyed = 0;
            traps_lost = 0;
            monsters_killed = 0;
            vip_exp = 0;
            vip_continu_day = 1;
            currentViewPoint = 0;
            last_view_update_time = 0;
            states = null;
            equip_max_slot = 0;
            haveInvite = false;

            campsite_action = 0;
            campsite_atk_level = 0;
            campsite_action_time = 0;
            alliance_campsite_attack = 0;
        }
    }
}
