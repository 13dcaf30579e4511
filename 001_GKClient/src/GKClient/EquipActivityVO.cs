/*
 * Groups the equipment classes of one activity. Group-wide values come from the first entry of
 * equips, and each falls back to 0 or an empty string when the list is null or empty. Name
 * localizes the group key. MonsterAvatar resolves the avatar of the monster tied to that group
 * through EquipProxy and the monster config, then caches it.
 */
using System.Collections.Generic;
using SELSAVIO;
using I18N = SELSAVIO.I18N;

namespace GKClient
{
    public class EquipActivityVO : GKClientVO
    {
        public List<EquipClassGDS> equips;
        public bool isOpen;
        /// <summary>
        /// 0 means the avatar has not been resolved yet.
        /// </summary>
        private int _monsterAvatar = 0;
        public EquipActivityVO()
        {

        }

        public int EquipOuter
        {
            get
            {
                if (this.equips != null && equips.Count > 0)
                {
                    return equips[0].EQUIP_OUTER;
                }

                return 0;
            }
        }

        public string EquipGroup
        {
            get
            {
                if (this.equips != null && equips.Count > 0)
                {
                    return equips[0].EQUIP_GROUP;
                }
                return string.Empty;
            }
        }

        public int EquipGroupOrder
        {
            get
            {
                if (this.equips != null && equips.Count > 0)
                {
                    return equips[0].EQUIP_GROUP_ORDER;
                }
                return 0;
            }
        }

        public string Name
        {
            get
            {
                return I18N.I18n.T(EquipGroup);
            }
        }

        public int MonsterAvatar
        {
            get
            {
                // While the cached value is 0, the lookup runs again on every read, for example
                // when no monster id is found or monsterGDS has no entry for it.
                if (_monsterAvatar == 0)
                {
                    int monsterID = EquipProxy.Instance.getActivityMonsterID(EquipGroup);
                    if (monsterID > 0 && GDSManager.Instance.monsterGDS.ContainsKey(monsterID))
                    {
                        MonsterGDS gds = GDSManager.Instance.monsterGDS[monsterID];
                        _monsterAvatar = gds.AVATAR;
                    }
                }
                return _monsterAvatar;
            }
        }
    }
}
