/*
 * Describes one equipment set by its set id. The constructor gathers every set config row with
 * that id. The getters derive the set's group, level, open flag and order from the first included
 * equipment of the first row, and cache each in its own field with a not-yet-resolved sentinel.
 * The three set buff tables come from EquipProxy, and getEquipBuffsString joins them into one text
 * block.
 */
using System.Collections.Generic;
using SELSAVIO;

namespace GKClient
{
    public class EquipSetVO : GKClientVO
    {
        /// <summary>
        /// FindAll gives an empty list, not null, when no row has this set id.
        /// </summary>
        public List<EquipSetGDS> gdsList;
        /// <summary>
        /// Cache sentinels: _equipGroup null, _equipLv 0, _isOpen -1 and _equipOrder -1 mean not
        /// resolved yet.
        /// </summary>
        private int _equip_set = 0;
        private string _equipGroup = null;
        private int _equipLv = 0;
        private int _isOpen = -1;
        private int _equipOrder = -1;

        public EquipSetVO(int equip_set)
        {
            // A new object has _equip_set 0, so for id 0 nothing is looked up and gdsList stays
            // null. EquipGroup is then null, EquipLV 0, IsOpen false and EquipOrder -1.
            if(_equip_set != equip_set)
            {
                _equip_set = equip_set;
                gdsList = GDSManager.Instance.equipSetGDS.FindAll(e=>e.EQUIP_SET == equip_set);
                _equipGroup = null;
                _equipLv = 0;
                _isOpen = -1;
                _equipOrder = -1;
            }
        }

        public int[] getIncludeEquip(EquipSetGDS gds)
        {
            return EquipProxy.Instance.getIncludeEquip(gds);
        }

        public float[][] getSetBuff2(EquipSetGDS gds)
        {
            return EquipProxy.Instance.getSetBuff2(gds);
        }

        public float[][] getSetBuff4(EquipSetGDS gds)
        {
            return EquipProxy.Instance.getSetBuff4(gds);
        }

        public float[][] getSetBuff6(EquipSetGDS gds)
        {
            return EquipProxy.Instance.getSetBuff6(gds);
        }

        /// <summary>
        /// Joins the three buff tables in order 2, 4, 6 and skips any that are null. Every line
        /// from getBuffString ends with a newline.
        /// </summary>
        public string getEquipBuffsString(EquipSetGDS gds)
        {
            string effect = string.Empty;
            if (gds != null)
            {
                float[][] buffs = getSetBuff2(gds);
                if (buffs != null)
                {
                    effect += getBuffString(buffs);
                }
                buffs = getSetBuff4(gds);
                if (buffs != null)
                {
                    effect += getBuffString(buffs);
                }
                buffs = getSetBuff6(gds);
                if (buffs != null)
                {
                    effect += getBuffString(buffs);
                }

                if (effect.Length > 0)
                {
                    // Only the final newline is removed; for example, "A  5.0%\nB  3.0\n" becomes
                    // "A  5.0%\nB  3.0".
                    effect = effect.Substring(0, effect.Length - 1);
                }
            }            
            return effect;
        }

        public int EquipSet
        {
            get
            {
                return _equip_set;
            }
        }

        public string SetName
        {
            get
            {
                return EquipProxy.Instance.getSpecialEquipName(EquipGroup);
            }
        }

        public string SetDesc
        {
            get
            {
                return EquipProxy.Instance.getEquipSetDesc(EquipGroup);
            }
        }

        /// <summary>
        /// Lookup chain: the first set row gives its included equipment ids. The first id finds its
        /// EquipGDS in equipmentBuffGDS, whose EQUIP_CLASS finds the EquipClassGDS in equipmentGDS,
        /// and that supplies EQUIP_GROUP. If any step finds nothing, the cache stays null and the
        /// chain runs again on the next read.
        /// </summary>
        public string EquipGroup
        {
            get
            {
                if(_equipGroup == null && this.gdsList != null)
                {
                    int[] includes = getIncludeEquip(gdsList[0]);
                    EquipGDS equipment = GDSManager.Instance.equipmentBuffGDS.Find(e => e.EQUIP_ID == includes[0]);
                    if(equipment != null)
                    {
                        EquipClassGDS eq = GDSManager.Instance.equipmentGDS.Find(e => e.EQUIP_CLASS == equipment.EQUIP_CLASS);
                        if (eq != null)
                        {
                            _equipGroup = eq.EQUIP_GROUP;
                        }
                    }
                }
                return _equipGroup;
            }
        }

        /// <summary>
        /// Same lookup chain as EquipGroup. Because 0 is also the sentinel, a real level of 0 is
        /// looked up again on every read.
        /// </summary>
        public int EquipLV
        {
            get
            {
                if (_equipLv == 0 && this.gdsList != null)
                {
                    int[] includes = getIncludeEquip(gdsList[0]);
                    EquipGDS equipment = GDSManager.Instance.equipmentBuffGDS.Find(e => e.EQUIP_ID == includes[0]);
                    if (equipment != null)
                    {
                        EquipClassGDS eq = GDSManager.Instance.equipmentGDS.Find(e => e.EQUIP_CLASS == equipment.EQUIP_CLASS);
                        if (eq != null)
                        {
                            _equipLv = eq.EQUIP_LV;
                        }
                    }
                }
                return _equipLv;
            }
        }

        public bool IsOpen
        {
            get
            {
                // Caches the class's IS_OPEN value. Only 1 counts as open, so an unresolved -1 or
                // any other value gives false.
                if (_isOpen == -1 && this.gdsList != null)
                {
                    int[] includes = getIncludeEquip(gdsList[0]);
                    EquipGDS equipment = GDSManager.Instance.equipmentBuffGDS.Find(e => e.EQUIP_ID == includes[0]);
                    if (equipment != null)
                    {
                        EquipClassGDS eq = GDSManager.Instance.equipmentGDS.Find(e => e.EQUIP_CLASS == equipment.EQUIP_CLASS);
                        if (eq != null)
                        {
                            _isOpen = eq.IS_OPEN;
                        }
                    }
                }
                return _isOpen == 1;
            }
        }

        public int EquipOrder
        {
            get
            {
                // Same chain again. A resolved order equal to -1 cannot be told apart from
                // unresolved, so it is looked up again on every read.
                if (_equipOrder == -1 && this.gdsList != null)
                {
                    int[] includes = getIncludeEquip(gdsList[0]);
                    EquipGDS equipment = GDSManager.Instance.equipmentBuffGDS.Find(e => e.EQUIP_ID == includes[0]);
                    if (equipment != null)
                    {
                        EquipClassGDS eq = GDSManager.Instance.equipmentGDS.Find(e => e.EQUIP_CLASS == equipment.EQUIP_CLASS);
                        if (eq != null)
                        {
                            _equipOrder = eq.EQUIP_GROUP_ORDER;
                        }
                    }
                }
                return _equipOrder;
            }
        }

        /// <summary>
        /// Each row is [property type, value], and types of 0 or less are skipped. A line reads
        /// name, two spaces, then the value with one decimal, plus "%" when getPercent is 0. For
        /// example, value 2.5 for a percentage property gives "&lt;name&gt;  2.5%\n".
        /// </summary>
        private string getBuffString(float[][] buffs)
        {
            string buffText = string.Empty;
            for (var i = 0; i < buffs.Length; i++)
            {
                var kv = buffs[i];
                int key = (int)kv[0];
                if (key > 0)
                {
                    float value = kv[1];                   
                    string propertyName = Utils.getPropertyName(key);                    
                    int percent = PropertyProxy.Instance.getPercent(key);
                    buffText += propertyName + "  " + string.Format("{0:N1}", value) + (percent == 0 ? "%\n" : "\n");
                }
            }
            return buffText;
        }
    }
}
