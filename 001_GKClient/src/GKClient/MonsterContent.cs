/*
 * Presents a monster-attack report. The JSON content becomes a MonsterJson, and the titles,
 * summary, hit counts, health ratios and loot are derived from it; the monster's name and avatar
 * are looked up in GDSManager's monster table by typeid. Whether the monster was killed, hit
 * critically or has disappeared decides which localized text is used. content must be set before
 * any getter runs, since all of them read details.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
namespace GKClient
{
    public class MonsterContent : MessageContentVO
    {
        /// <summary>
        /// Mirrors the report JSON; fields missing from the payload keep these defaults.
        /// </summary>
        private class MonsterJson
        {
            public string player_name;
            public string alliance_tag;
            public int monster_level = 0;
            public int x = 0;
            public int y = 0;
            /// <summary>
            /// When the stored id is not a key of the monster table, the getter stores 101 in its
            /// place and returns it, so later reads return the same value. An unset id of -1 takes
            /// the same path.
            /// </summary>
            public int typeid
            {
                get
                {
                    if (!GDSManager.Instance.monsterGDS.ContainsKey(_typeid))
                    {
                        _typeid = 101;
                    }
                    return _typeid;
                }
                set
                {
                    _typeid = value;
                }
            }
            public int monster_hp_max = 0;
            public int monster_hp_delta = 0;
            public int monster_hp_current = 0;
            public int normal_hits = 0;
            public int critical_hits = 0;
            public int streak_level = 0;
            public int attack_bonus = 0;
            public int exp = 0;
            public Dictionary<string, int> looted_items;
            public int done_time = 0;
            private int _typeid = -1;
        }
        private MonsterJson details;

        public MonsterContent()
        {
        }

        public override string msgIco
        {
            get { return "ico_mail_monster"; }
        }

        public override string SummaryTitle
        {
            get { return I18n.T("dialogs.message.monster.summarytitle"); }
        }

        /// <summary>
        /// A critical hit takes precedence over a kill, and its text takes no level or name.
        /// Otherwise the kill or attack text is filled with the level and name.
        /// </summary>
        public override string summary
        {
            get
            {
                string result = string.Empty;
                Dictionary<string, object> paramDic = new Dictionary<string, object>()
                {
                    {"level",level},
                    {"name",monsterName}
                };
                if (isCriticalHit)
                {
                    result = I18n.T("common.criticalmonster");
                }
                else if (isKilled)
                {
                    result = I18n.T("common.killmonster", paramDic);
                }
                else
                {
                    result = I18n.T("common.attackmonster", paramDic);
                }
                return result;
            }
        }

        /// <summary>
        /// The title only tells a kill from an attack; critical hits do not change it.
        /// </summary>
        public override string title
        {
            get
            {
                string result = string.Empty;
                Dictionary<string, object> paramDic = new Dictionary<string, object>()
                {
                    {"level",level},
                    {"name",monsterName}
                };
                if (isKilled)
                {
                    result = I18n.T("dialogs.message.killmonster", paramDic);
                }
                else
                {
                    result = I18n.T("dialogs.message.attackmonster", paramDic);
                }
                return result;
            }
            set
            {
                base.title = value;
            }
        }

        /// <summary>
        /// 是否发生了暴击
        /// </summary>
        private bool isCriticalHit
        {
            get
            {
                return details.critical_hits > 0;
            }
        }

        /// <summary>
        /// 是否杀死怪兽
        /// </summary>
        private bool isKilled
        {
            get
            {
                // Zero or negative current health counts as killed. This includes a payload
                // without that field, since it defaults to 0.
                return details.monster_hp_current <= 0;
            }
        }

        public string monsterName
        {
            get
            {
                return I18n.T("monster.name." + GDSManager.Instance.monsterGDS[details.typeid].NAME);
            }
        }

        public bool hasDisappear
        {
            get
            {
                // A done_time of -1 marks a disappeared monster.
                return details.done_time == -1;
            }
        }

        public int xp
        {
            get
            {
                return details.exp;
            }
        }

        public int x
        {
            get
            {
                return details.x;
            }
        }

        public int y
        {
            get
            {
                return details.y;
            }
        }

        public string level
        {
            get
            {
                // For a disappeared monster, the level is read from MonsterProxy.getMonster(0,
                // typeid) instead of from the report.
                if (hasDisappear)
                {
                    MonsterVO mv = MonsterProxy.Instance.getMonster(0, details.typeid);
                    return mv.level.ToString();
                }
                else
                {
                    return details.monster_level.ToString();
                }
            }
        }

        public int monsterLevel
        {
            get
            {
                return details.monster_level;
            }
        }

        public float percent
        {
            get
            {
                // Damage dealt as a fraction of maximum health: delta 250 and max 1000 give 0.25.
                return (float)(details.monster_hp_delta * 1.0f / details.monster_hp_max);
            }
        }

        public float hppercent
        {
            get
            {
                // Remaining health as a fraction: current 600 of max 1000 gives 0.6.
                return (float)(details.monster_hp_current * 1.0f / details.monster_hp_max);
            }
        }

        public string normalHit
        {
            get
            {
                return I18n.T("common.attackmonster.normal", new Dictionary<string, object>()
                {
                    {"num",details.normal_hits}
                });
            }
        }

        public string criticalHit
        {
            get
            {
                return I18n.T("common.attackmonster.critial", new Dictionary<string, object>()
                {
                    {"num",details.critical_hits}
                });
            }
        }

        /// <summary>
        /// Builds a new list on each read. Each looted key is converted to an item id and resolved
        /// through ItemProxy for the icon, name and description, and the looted amount becomes the
        /// count.
        /// </summary>
        public List<RewardVO> rewardList
        {
            get
            {
                List<RewardVO> list = new List<RewardVO>();
                if (details.looted_items != null)
                {
                    foreach (KeyValuePair<string, int> kv in details.looted_items)
                    {
                        RewardVO item = new RewardVO();
                        ItemVO gds = ItemProxy.Instance.getGdsItemVO(System.Convert.ToInt32(kv.Key));
                        item.item_ico = gds.getIcoPath();
                        item.itemCount = kv.Value;
                        item.itemName = gds.name;
                        item.itemDesc = gds.desc;
                        item.item = gds;
                        list.Add(item);
                    }
                }
                return list;
            }
        }

        public bool hasLoot
        {
            get
            {
                // True only when there is at least one looted entry.
                return (details.looted_items != null && details.looted_items.Count>0);
            }
        }

        public int ico
        {
            get
            {
                return GDSManager.Instance.monsterGDS[details.typeid].AVATAR;
            }
        }

        public string attackBuff
        {
            get
            {
                // Built by concatenation: attack_bonus 15 gives "+15% " followed by the localized
                // attack word.
                return "+" + details.attack_bonus + "% " + I18n.T("common.attack");
            }
        }

        public string attack
        {
            get
            {
                return I18n.T("attack.monster.streak_level", new Dictionary<string, object>()
                {
                    {
                        "level",details.streak_level
                    }
                });
            }
        }

        public string resType
        {
            get
            {
                return string.Empty;
            }
        }

        public string PlayerName
        {
            get
            {
                string name = string.Empty;
                // With no player_name in the report, the local player's name is used, wrapped with
                // the current alliance tag when there is an alliance. Otherwise the report's own
                // tag and name are combined.
                if (string.IsNullOrEmpty(details.player_name))
                {
                    if (AllianceProxy.Instance.alliance != null)
                        name = Utils.AddBrackets(AllianceProxy.Instance.alliance.tag, PlayerProxy.Instance.Name);
                    else
                        name = PlayerProxy.Instance.Name;
                }
                else
                {
                    name = Utils.AddBrackets(details.alliance_tag, details.player_name);
                }
                return name;
            }
        }

        protected override void ParseContent(string content)
        {
            // Every "[]" in the text becomes "{}", anywhere in the string, so an empty JSON array
            // can be read into a dictionary field such as looted_items.
            content = content.Replace("[]", "{}");
            details = JsonUtil.ToObject<MonsterJson>(content);
        }

        /// <summary>
        /// Leaves defaults in place: typeid falls back to 101, and a current health of 0 makes the
        /// report read as a kill.
        /// </summary>
        protected override void ParseFail()
        {
            details = new MonsterJson();
        }
    }
}
