/*
 * Describes one equipment gem. The constructor looks up the gem config and the item config in
 * GDSManager by gem id. Name, class name, description and icon are built lazily on first read and
 * cached in private fields. getGemBuffsString turns the gem's buff table into two aligned text
 * columns, names and values.
 */
using System.Linq;
using System.Text;
using SELSAVIO;

namespace GKClient
{
    public class EquipGemVO : GKClientVO
    {
        public ItemGDS itemGDS;
        public EquipGemGDS gds;

        private int _equip_gem_id;
        private int _count;
        private string _name;
        private string _className;
        private string _desc;
        private string _iconName;

        public EquipGemVO(int equip_gem_id, int count = 0)
        {
            this.count = count;
            // _equip_gem_id is 0 in a new object, so the lookups are skipped only when the id
            // passed in is 0; gds and itemGDS then stay null.
            if (_equip_gem_id != equip_gem_id)
            {
                _equip_gem_id = equip_gem_id;
                // Find gives null when no gem has this id. GemLevel then returns 0, and
                // getGemBuffsString returns empty columns.
                gds = GDSManager.Instance.equipGemGDS.Find(e => e.GEM_ID == equip_gem_id);
                itemGDS = GDSManager.Instance.GetItemGDS(equip_gem_id);
                _name = null;
                _desc = null;
                _iconName = null;
            }
        }

        public int ID
        {
            get
            {
                return _equip_gem_id;
            }
        }

        public int count
        {
            get
            {
                return _count;
            }
            set
            {
                _count = value;
            }
        }

        public int GemLevel 
        {
            get
            {
                if (gds != null)
                {
                    return gds.GEM_LEVEL;
                }
                return 0;
            }
        }

        public string name
        {
            get
            {
                // null means not cached. If the proxy returns null, the lookup is repeated on the
                // next read.
                if (_name == null)
                {
                    _name = EquipProxy.Instance.getGemName(this);
                }
                return _name;
            }
        }

        public string ClassName
        {
            get
            {
                if (_className == null)
                {
                    _className = EquipProxy.Instance.getGemClassName(gds);
                }
                return _className;
            }
        }

        public string desc
        {
            get
            {
                if (_desc == null)
                {
                    // Without item config, the description is cached as an empty string, so the
                    // lookup is not retried. Otherwise the key is the item NAME plus ".desc".
                    if (itemGDS != null)
                    {
                        _desc = SELSAVIO.I18N.I18n.T(itemGDS.NAME + ".desc");
                    }
                    else
                    {
                        _desc = string.Empty;
                    }
                }
                return _desc;
            }
        }

        public string IconName
        {
            get
            {
                if (_iconName == null)
                {
                    _iconName = ItemProxy.Instance.getItemIconName(itemGDS);
                }
                return _iconName;
            }
        }

        public StringBuilder[] getGemBuffsString()
        {
            // Both builders are always created, so callers get two columns even when gds is null.
            StringBuilder[] resArray = new StringBuilder[2];
            resArray[0] = new StringBuilder();
            resArray[1] = new StringBuilder();

            if (this.gds == null)
            {
                return resArray;
            }

            float[][] buffs;

            this.gds.ParseGemBuff(out buffs);

            foreach (float[] buff in buffs)
            {
                // Rows whose property type is 0 or less add no line to either column.
                int propertyType = (int)buff[0];
                if (propertyType > 0)
                {
                    float propertyValue = buff[1];
                    string name = Utils.getPropertyName(propertyType);
                    // getPercent returning 0 marks a percentage property, which gets "%"; any
                    // other value shows a bare number.
                    string unit = PropertyProxy.Instance.getPercent(propertyType) == 0 ? "%" : string.Empty;
                    // N1 gives one decimal with group separators under the current culture; for
                    // example, 1234.56 becomes "1,234.6" in en-US.
                    string value = string.Format("{0:N1}", propertyValue);

                    // Every kept row adds exactly one line to each column, so line i of the names
                    // matches line i of the values.
                    resArray[0].Append(name).Append("\n");
                    resArray[1].Append(value).Append(unit).Append("\n");
                }
            }

            return resArray;
        }
    }
}
