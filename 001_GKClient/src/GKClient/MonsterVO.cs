/*
 * Wraps one monster's static game-data record, looked up by typeId in GDSManager's monsterGDS, and
 * exposes its stats, localized text and parsed cost as read-only properties. Setting typeId, from
 * the constructor or from Seed, is the only path that loads the record, and most stat getters then
 * read it with no null check. The description and both cost forms are built on first read and
 * cached until a new type is loaded.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.I18N;

namespace GKClient
{
    // 只存一份monster的数据, 不同monster指向同一份
    public class MonsterVO : GKClientVO
    {
        public MonsterVO(long id, int typeId)
        {
            this.id = id;
            this.typeId = typeId;
        }

        /// <summary>
        /// Re-points an existing instance at another monster; the record is reloaded only if the
        /// type actually changes.
        /// </summary>
        public void Seed(long id, int typeId)
        {
            this.id = id;
            this.typeId = typeId;
        }

        public long id { get; set; }

        private MonsterGDS _monstergds;
        private int _typeId;
        /// <summary>
        /// The setter does nothing when the value is unchanged, so a new instance given typeId 0,
        /// equal to the field's default, never loads a record and _monstergds stays null. When the
        /// type is found, the record is swapped and the three caches are cleared so desc, cost and
        /// costDic are rebuilt from the new record on their next read.
        /// </summary>
        public int typeId
        {
            get { return _typeId; }
            set
            {
                if (_typeId != value)
                {
                    _typeId = value;
                    if (GDSManager.Instance.monsterGDS.ContainsKey(_typeId))
                    {
                        _monstergds = GDSManager.Instance.monsterGDS[_typeId];
                        _desc = null;
                        _cost = null;
                        _costDic = null;
                    }
                    else
                    {
                        Debug.Log("Monster: " + _typeId + " not found in GDS!");
                    }
                }
            }
        }

        public string name
        {
            get { return MonsterProxy.Instance.getMonsterName(_monstergds); }
        }

        private string _desc;
        public string desc
        {
            get
            {
                if (_desc == null)
                {
                    _desc = I18n.T("monster.desc." + _monstergds.NAME);
                }
                return _desc;
            }
        }

        public int level { get { return _monstergds.LEVEL; } }

        public int type { get { return _monstergds.TYPE; } }

        public int maxHP { get { return _monstergds.HP_MAX; } }

        /// <summary>
        /// Unlike the other stat getters, this one checks for a missing record: it logs an error
        /// and returns 10 instead of throwing.
        /// </summary>
        public int avatar
        {
            get
            {
                if (_monstergds != null)
                {
                    return _monstergds.AVATAR;
                }
                else
                {
                    Debug.LogError("Monster id: " + id + ", type: " + typeId + " GDS not found!");
                    return 10;
                }
            }
        }

        public int lifeTime { get { return _monstergds.LIFE_TIME; } }

        public int defense { get { return _monstergds.DEFENSE; } }

        public int staminaCost { get { return _monstergds.STAMINA_COST; } }

        public string itemDrop { get { return _monstergds.ITEM_DROP; } }

        /// <summary>
        /// An endTime of 0 makes the end startTime + lifeTime. Example: startTime 1000, lifeTime
        /// 300 and ServerTime 1200 give 100; endTime 1500 at ServerTime 1600 gives -100, which is
        /// clamped to 0.
        /// </summary>
        public int getLeftTime(int startTime, int endTime)
        {
            return Mathf.Max(0, endTime == 0 ? startTime + lifeTime - Settings.ServerTime : endTime - Settings.ServerTime);
        }

        private List<long[]> _cost;
        public List<long[]> cost
        {
            get
            {
                if (_cost == null)
                {
                    // The record's ParseCost overload fills the list once, and later reads return
                    // the cached list until typeId changes.
                    _monstergds.ParseCost(out _cost);
                }
                return _cost;
            }
        }

        private Dictionary<CostConstants, long> _costDic;
        public Dictionary<CostConstants, long> costDic
        {
            get
            {
                if (_costDic == null)
                {
                    _monstergds.ParseCost(out _costDic);
                }
                return _costDic;
            }
        }

        /// <summary>
        /// The null check comes first because type reads the record and would throw without one.
        /// </summary>
        public bool isFogTower { get { return _monstergds != null && type == (int)MonsterType.FOG_TOWER; } }

        public bool isMerchant { get { return _monstergds != null && type == (int)MonsterType.MERCHANT; } }

        public bool isMerchantStation { get { return _monstergds != null && type == (int)MonsterType.MERCHANT_STATION; } }
    }
}
