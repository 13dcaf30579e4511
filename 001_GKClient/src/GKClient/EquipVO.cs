/*
 * Represents one equipment piece with an optional player item id, gem holes, gems and a timed job.
 * Setting ID finds the buff config for that id and, through its EQUIP_CLASS, the class config.
 * Their material buffs and crafting materials are parsed into the public arrays the methods read.
 * isCraftEnough checks the player's items against the crafting materials. The getEquipBuffs*
 * methods format MATERIAL_BUFFS as text, either adding PropertyProxy's extra effect value or
 * coloring a comparison against another buff table. The special-equip state compares JobEndTime
 * with Settings.ServerTime.
 */
using System;
using System.Text;
using SELSAVIO;
using UnityEngine;

namespace GKClient
{
    public class EquipVO : GKClientVO
    {
        private EquipClassGDS _equipmentGDS;

        private EquipGDS _equipmentBuffGDS;

        /// <summary>
        /// Rows of [property type, value], filled by the ID setter; null until an id with buff
        /// config is set.
        /// </summary>
        public float[][] MATERIAL_BUFFS;

        /// <summary>
        /// Crafting requirement rows filled by the ID setter; isCraftEnough reads element 1 as
        /// material type and element 2 as required count.
        /// </summary>
        public int[][] EQUIP_MATERIAL;

        private long _playerEquipID = 0;
        private int[] _holes;
        private int[] _gems;
        /// <summary>
        /// JobID above 0 marks an equip with a running or finished job; JobEndTime is an absolute
        /// server time.
        /// </summary>
        public long JobID = 0;
        public int JobEndTime = 0;

        private int _id = 0;
        private bool _isNew = false;
        private bool _isEquiped = false;

        public EquipVO()
        {
    
        }

        /// <summary>
        /// ID is assigned through its setter, which runs the config lookups. For id 0 the setter
        /// sees no change, so all config fields stay null.
        /// </summary>
        public EquipVO(int id, long playerEquipID, int[] holes = null, int[] gems = null, long job_id = 0, int job_end_time = 0)
        {
            _playerEquipID = playerEquipID;
            this.ID = id;
            _holes = holes;
            _gems = gems;
            this.JobID = job_id;
            this.JobEndTime = job_end_time;
        }

        public int ID
        {
            get
            {
                return _id;
            }
            set
            {
                // An unchanged id skips the lookups. When no buff config matches a new id, the
                // arrays and class config parsed earlier are left as they were.
                if (_id != value)
                {
                    _id = value;
                    _equipmentBuffGDS = GDSManager.Instance.equipmentBuffGDS.Find(v => v.EQUIP_ID == _id);
                    if (_equipmentBuffGDS != null)
                    {
                        _equipmentBuffGDS.ParseMaterialBuff(out MATERIAL_BUFFS);
                        // The class config is found only through the buff config's EQUIP_CLASS, so
                        // equipmentGDS is set only when a buff config exists.
                        _equipmentGDS = GDSManager.Instance.equipmentGDS.Find(e => e.EQUIP_CLASS == _equipmentBuffGDS.EQUIP_CLASS);
                        if (_equipmentGDS != null)
                        {
                            _equipmentGDS.ParseMaterial(out EQUIP_MATERIAL);
                        }
                    }
                }
            }
        }

        public long PlayerEquipID
        {
            get
            {
                return _playerEquipID;
            }
            set
            {
                _playerEquipID = value;
            }
        }

        public int[] Holes
        {
            get
            {
                return _holes;
            }
            set
            {
                _holes = value;
            }
        }

        public int[] Gems
        {
            get
            {
                return _gems;
            }
            set
            {
                _gems = value;
            }
        }

        public bool isNew
        {
            get
            {
                return _isNew;
            }
            set
            {
                _isNew = value;
            }
        }

        public string Name
        {
            get
            {
                // EquipClass would be 0 without class config, so this guard returns an empty name
                // instead.
                if(equipmentGDS != null)
                {
                    return EquipProxy.Instance.getEquipName(this.EquipClass);
                }
                return string.Empty;
            }
        }

        public bool isSpecialEquip
        {
            get
            {
                if (_equipmentGDS != null)
                {
                    // EquipProxy decides whether the piece is special from the class config's
                    // EFFECTIVE_TIME.
                    return EquipProxy.Instance.isSpecialEquip(this._equipmentGDS.EFFECTIVE_TIME);
                }
                return false;
            }
        }

        public bool isSpecialEquipActived
        {
            get
            {
                // With JobID 0, both this and isSpecialEquipDisabled are false. With a job,
                // exactly one of them is true, depending on whether time remains.
                return  this.JobID > 0 && this.LeftTime > 0;
            }
        }

        public bool isSpecialEquipDisabled
        {
            get
            {
                return this.JobID > 0 && this.LeftTime <= 0;
            }
        }

        public int LeftTime
        {
            get
            {
                // Clamped at 0; for example, end 500 and server time 620 give Max(-120, 0) = 0.
                return Math.Max(this.JobEndTime - Settings.ServerTime, 0);
            }
        }

        public bool isEquiped
        {
            get
            {
                return _isEquiped;
            }
            set
            {
                _isEquiped = value;
            }
        }

        public EquipGDS equipmentBuffGDS
        {
            get
            {
                return _equipmentBuffGDS;
            }
        }

        public EquipClassGDS equipmentGDS
        {
            get
            {
                return _equipmentGDS;
            }
        }

        public int EquipClass
        {
            get
            {
                return equipmentGDS != null ? equipmentGDS.EQUIP_CLASS : 0;
            }
        }

        public bool isCraftEnough()
        {
            // No crafting materials counts as not craftable, not as trivially enough.
            if (this.EQUIP_MATERIAL == null || this.EQUIP_MATERIAL.Length == 0)
            {
                return false;
            }

            bool isCraftEnough = true;

            foreach (int[] mat in this.EQUIP_MATERIAL)
            {
                int matType = mat[1];

                // Rows with material type 0 carry no requirement.
                if (matType == 0)
                {
                    continue;
                }

                int matCount = mat[2];
                // A requirement is met if any single material of that type has at least the
                // required count; counts across materials are not added. For example, needing 5
                // while holding 3 of one and 4 of another fails.
                var materials = GDSManager.Instance.GetMaterialsGDSByType(matType);
                bool found = false;
                foreach (var material in materials)
                {
                    var playerCount = ItemProxy.Instance.getPlayerItemCount(material.MATERIAL_ID);
                    if (playerCount >= matCount)
                    {
                        found = true;
                        break;
                    }
                }
                // The first unmet requirement ends the scan with false.
                if (!found)
                {
                    isCraftEnough = false;
                    break;
                }
            }

            return isCraftEnough;
        }

        /// <summary>
        /// Returns one row per buff, aligned with MATERIAL_BUFFS. Rows with type 0 or less stay
        /// null in both columns, and an empty table gives a 0×0 array.
        /// </summary>
        public string[,] getEquipBuffs(bool isShowBuff)
        {
            if (this.MATERIAL_BUFFS == null || this.MATERIAL_BUFFS.Length == 0)
            {
                return new string[0, 0];
            }
            int length = this.MATERIAL_BUFFS.Length;
            string[,] resArray = new string[length, 2];

            for (int i = 0; i < length; i++)
            {
                int propertyType = (int)this.MATERIAL_BUFFS[i][0];
                if (propertyType > 0)
                {
                    resArray[i, 0] = Utils.getPropertyName(propertyType);

                    float propertyValue = MATERIAL_BUFFS[i][1];

                    if (isShowBuff)
                    {
                        // The proxy's bonus is computed from this equip and the base value and
                        // added to it; for example, base 10 with bonus 2 shows "12.0".
                        propertyValue += PropertyProxy.Instance.getEquipEffectValue(this, propertyValue);
                    }

                    int percent = PropertyProxy.Instance.getPercent(propertyType);

                    // Column 1 holds the value with one decimal, plus "%" when getPercent returns
                    // 0.
                    resArray[i, 1] = string.Format("{0:N1}", propertyValue) + (percent == 0 ? "%" : string.Empty);
                }
            }

            return resArray;
        }

        /// <summary>
        /// Single-text version: one "name value" line per buff with type above 0, with the same
        /// optional bonus and "%" rule as getEquipBuffs.
        /// </summary>
        public StringBuilder getEquipBuffsString(bool isShowBuff)
        {
            StringBuilder desc = new StringBuilder();
            if (this.MATERIAL_BUFFS == null || this.MATERIAL_BUFFS.Length == 0)
            {
                return desc;
            }

            foreach (float[] buff in this.MATERIAL_BUFFS)
            {
                int propertyType = (int)buff[0];
                if (propertyType > 0)
                {
                    float propertyValue = buff[1];

                    if (isShowBuff)
                    {
                        propertyValue += PropertyProxy.Instance.getEquipEffectValue(this, propertyValue);
                    }

                    string name = Utils.getPropertyName(propertyType);
                    string unit = PropertyProxy.Instance.getPercent(propertyType) == 0 ? "%" : string.Empty;

                    string value = string.Format("{0:N1}", propertyValue);

                    desc.Append(name).Append(" ").Append(value).Append(unit).Append("\n");
                }
            }

            return desc;
        }

        /// <summary>
        /// Two-column version that always includes the proxy bonus; line i of the names matches
        /// line i of the values.
        /// </summary>
        public StringBuilder[] getEquipBuffsString1()
        {
            StringBuilder[] resArray = new StringBuilder[2];
            resArray[0] = new StringBuilder();
            resArray[1] = new StringBuilder();

            if (this.MATERIAL_BUFFS == null || this.MATERIAL_BUFFS.Length == 0)
            {
                return resArray;
            }

            foreach (float[] buff in this.MATERIAL_BUFFS)
            {
                int propertyType = (int)buff[0];
                if (propertyType > 0)
                {
                    float propertyValue = buff[1] + PropertyProxy.Instance.getEquipEffectValue(this, buff[1]);
                    string name = Utils.getPropertyName(propertyType);
                    string unit = PropertyProxy.Instance.getPercent(propertyType) == 0 ? "%" : string.Empty;

                    string value = string.Format("{0:N1}", propertyValue);

                    resArray[0].Append(name).Append("\n");
                    resArray[1].Append(value).Append(unit).Append("\n");
                }
            }

            return resArray;
        }

        /// <summary>
        /// Compares this equip's buffs with another table resBuffs. Column 0 gets tagged name lines
        /// and column 1 the tagged differences. Unlike the other formatters, it returns null when
        /// this equip has no buffs.
        /// </summary>
        public StringBuilder[] getEquipBuffsString(float[][] resBuffs)
        {
            if (this.MATERIAL_BUFFS == null || this.MATERIAL_BUFFS.Length == 0)
            {
                return null;
            }

            StringBuilder[] resArray = new StringBuilder[2];
            resArray[0] = new StringBuilder();
            resArray[1] = new StringBuilder();

            foreach (float[] buff in this.MATERIAL_BUFFS)
            {
                int type = (int)buff[0];
                if (type > 0)
                {
                    float value = buff[1];
                    string propertyName = Utils.getPropertyName(type);
                    string unit = PropertyProxy.Instance.getPercent(type) == 0 ? "%" : string.Empty;

                    string resValue = string.Format("{0:N1}", value);

                    float resValueNum = 0;
                    // resValueNum stays 0 when resBuffs is null or has no row of this type.
                    if (resBuffs != null)
                    {
                        foreach (float[] resBuff in resBuffs)
                        {
                            if (type == (int)resBuff[0])
                            {
                                resValueNum = resBuff[1];
                                break;
                            }
                        }
                        
                    }

                    float diffValueNum = value - resValueNum;

                    // Differences within 0.001 count as equal. The value column then gets an empty
                    // line, so both columns stay in step.
                    if (Mathf.Abs(diffValueNum) > 0.001f)
                    {
                        // Same sign: shows the change in magnitude, using the "+" tag for growth
                        // and the "-" tag for shrinkage. Value 8 against 5 gives "+3.0". Value -2
                        // against -5 gives "-3.0", because |-2| is smaller than |-5|.
                        if ((resValueNum >= 0f && value >= 0f) || (resValueNum < 0f && value < 0f))
                        {
                            resArray[1].Append(Mathf.Abs(value) > Mathf.Abs(resValueNum) ? "[66FF71]+" : "[E12E14]-").Append(string.Format("{0:N1}", Mathf.Abs(diffValueNum)));
                        }
                        else
                        {
                            // Opposite signs: shows the signed difference, using the gain tag when
                            // it is positive or when there is no comparison table. Value 4 against
                            // -1 gives "+5.0"; value -3 against 2 gives "-5.0".
                            resArray[1].Append(diffValueNum > 0f || resBuffs == null ? "[66FF71]" : "[E12E14]")
                            .Append(diffValueNum > 0f ? "+" : string.Empty)
                            .Append(string.Format("{0:N1}", diffValueNum));
                        }
                        resArray[1].Append(unit).Append("\n");

                        // The name tag differs depending on whether the compared table has a
                        // non-zero value for this property.
                        resArray[0].Append(Mathf.Abs(resValueNum) > 0.001f ? "[242217]" : "[446044]").Append(propertyName).Append(" ").Append(resValue).Append(unit).Append("\n");
                    }
                    else
                    {
                        // An empty value line keeps the two columns aligned.
                        resArray[1].Append("\n");

                        resArray[0].Append("[242217]").Append(propertyName).Append(" ").Append(resValue).Append(unit).Append("\n");
                    }


                }
            }

            // Also lists properties that only the compared table has, as losses on lines appended
            // after this equip's buffs.
            if (resBuffs != null)
            {
                foreach (float[] resBuff in resBuffs)
                {
                    int type = (int)resBuff[0];
                    float resValueNum = resBuff[1];
                    bool found = false;
                    foreach (float[] buff in this.MATERIAL_BUFFS)
                    {
                        if ((int)buff[0] == type)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        string propertyName = Utils.getPropertyName(type);
                        string unit = PropertyProxy.Instance.getPercent(type) == 0 ? "%" : string.Empty;

                        // The compared value is negated; for example, 4.0 there shows as "-4.0"
                        // under the loss tag.
                        resArray[1].Append("[E12E14]").Append(string.Format("{0:N1}", -resValueNum)).Append(unit).Append("\n");

                        resArray[0].Append("[604444]").Append(propertyName).Append(" ").Append(string.Format("{0:N1}", resValueNum)).Append(unit).Append("\n");
                    }
                }
            }

            return resArray;
        }
    }
}
