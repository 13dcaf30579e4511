/*
 * Describes one inventory item by id and count, loading its item config, and for material items
 * its material config, whenever the id changes. Display text, icon path and reward lists are
 * fetched lazily from ItemProxy, EquipProxy or the config and cached in fields that the id setter
 * clears, so Seed can reuse one instance for another item. Type checks such as IsMaterial, IsGem
 * and IsChooseBox go through ItemProxy, using type 1 when no config exists.
 */
using SELSAVIO;

namespace GKClient
{
    public class ItemVO : GKClientVO
    {
        /// <summary>
        /// Because _id starts at -1, constructing with id -1 loads no config and leaves every
        /// config-backed getter without data.
        /// </summary>
        public ItemVO(int id,int count)
        {
            this.id = id;
            this.count = count;
        }
        /// <summary>
        /// Reassigns id and count in place; the id setter decides which caches are dropped.
        /// </summary>
        public void Seed(int id, int count)
        {
            this.id = id;
            this.count = count;
        }
        private int _id = -1;
        public int id
        {
            get
            {
                return _id;
            }
            // Setting the same ID again keeps every cache. A new ID reloads the config and clears
            // the name, description and icon caches, and the reward cache when a config is found.
            // When no config is found, the old material data is kept.
            set
            {
                if (_id != value)
                {
                    _id = value;
                    _name = null;
                    _desc = null;
                    _iconName = null;
                    _icoPath = null;
                    _itemgds = GDSManager.Instance.GetItemGDS(_id);
                    if (_itemgds != null)
                    {
                        _valueReward = null;
                        // IsMaterial reads type from the config just loaded, so this check has to
                        // come after that assignment.
                        if (IsMaterial)
                        {
                            _materialGDS = GDSManager.Instance.GetMaterialGDS(_id);
                        }
                    }
                }
            }
        }
        //数量
        private int _count;
        public int count
        {
            get { return _count; }
            set { _count = value; }
        }

        private ItemGDS _itemgds;
        /// <summary>
        /// 物品配置数据模型-定义见ItemGDS.cs
        /// </summary>
        public ItemGDS itemGDS
        {
            get { return _itemgds; }
        }

        public int type
        {
            get
            {
                if (_itemgds != null)
                {
                    return _itemgds.TYPE;
                }
                // Fallback type when no config was found for the id.
                return 1;
            }
        }

        //数值
        public int value
        {
            // Not cached: each read asks ItemProxy again.
            get { return ItemProxy.Instance.getItemValue(id); }
        }

        private int[][] _valueReward;
        public int[][] valueReward
        {
            get
            {
                // Only choose-box items keep a reward list; for any other type the cache is
                // cleared and null is returned.
                if (IsChooseBox)
                {
                    if (_valueReward == null)
                    {
                        _itemgds.ParseValueReward(out _valueReward);
                    }
                }
                else
                {
                    _valueReward = null;
                }
                return _valueReward;
            }
        }
        
        private string _name;
        public string name
        {
            get
            {
                // Gems take their name from EquipProxy and everything else from ItemProxy; the
                // result stays cached until the id changes.
                if (_name==null)
                {
                    //宝石
                    if (IsGem)
                    {
                        _name = EquipProxy.Instance.getGemName(id);
                    }
                    else //道具
                    {
                        _name=ItemProxy.Instance.getItemName(id);
                    }
                }
                return _name;
            }
        }

        private string _desc;
        public string desc
        {
            get
            {
                if (_desc==null)
                {
                    _desc = ItemProxy.Instance.getItemDesc(id);
                }
                return _desc;
            }
        }
        bool IsRune
        {
            get
            {
                return ItemProxy.Instance.IsRune(type);
            }
        }
        public bool IsChooseBox
        {
            get
            {
                    return ItemProxy.Instance.IsChooseBox(type);
            }
        }
        private string _iconName;
        public string IconName
        {
            get
            {
                if (_iconName==null)
                {
                    // Reads the config directly, so unlike getIcoPath there is no fallback when no
                    // config exists.
                    _iconName = _itemgds.ICON_NAME;
                }
                return _iconName;
            }
        }

        public int unlockLevel
        {
            get { return _itemgds.UNLOCK_LEVEL; }
        }

        public int useable
        {
            get { return _itemgds.USEABLE; }
        }

        public int multipleUse
        {
            get { return _itemgds.MULTIPLE_USE; }
        }

        public int display_attr
        {
            // Exposes the config's HIDE_PACK field under this name.
            get { return _itemgds.HIDE_PACK; }
        }

        public int quality
        {
            get
            {
                // Material quality is checked before gem level, and any other item has quality 0.
                if (IsMaterial)
                {
                    return _materialGDS.MATERIAL_QUALITY;
                }
                if (IsGem)
                {
                    return EquipProxy.Instance.getGemLevel(id);
                }
                return 0;
            }
        }

        private bool _isNew;

        public bool isNew
        {
            get { return _isNew; }
            set { _isNew = value; }
        }

        private string _icoPath;
        public string getIcoPath()
        {
            // Items without a config get the default texture path, which is cached the same way as
            // a real one.
            if (_icoPath==null)
            {
                if (_itemgds!=null)
                {
                    _icoPath = ItemProxy.Instance.getItemIconPath(_itemgds.ICON_NAME);
                }
                else
                {
                    _icoPath = "Textures/Item/default";
                }
            }
            return _icoPath;
            
        }
        public bool IsMaterial
        {
            get
            {
                return ItemProxy.Instance.IsMaterial(type);
            }
        }
        /// <summary>
        /// Set only when a config is found and the item is a material; the material getters below
        /// read it directly.
        /// </summary>
        MaterialGDS _materialGDS;
        public int materialType
        {
            get { return _materialGDS.MATERIAL_TYPE; }
        }
        public int ComposeID
        {
            get
            {
                // Id of the material this one composes into; GetComposeItemQuality looks up that
                // material's config.
                return _materialGDS.COMPOSE_TO_ID;
            }
        }
        public int DecomposeID
        {
            get
            {
                // The decompose target is the previous material id, for example 5010 gives 5009.
                return _materialGDS.MATERIAL_ID - 1;
            }
        }
        public int GetComposeItemQuality
        {
            get
            {
                return GDSManager.Instance.GetMaterialGDS(ComposeID).MATERIAL_QUALITY;
            }
        }
        public int GetDecomposeItemQuality
        {
            get
            {
                return GDSManager.Instance.GetMaterialGDS(DecomposeID).MATERIAL_QUALITY;
            }
        }
        public string MaterialTypeName
        {
            get
            {
                // The translation key is "material." followed by the material type, for example
                // material.3.
                return SELSAVIO.I18N.I18n.T("material."+materialType);
            }
        }
        public bool IsGem
        {
            get { return ItemProxy.Instance.isGem(type); }
        }
    }
}
