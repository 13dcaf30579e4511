/*
 * Keeps the client's cache of the player's equipment, keyed by player equipment ID, and keeps the
 * property system in step with what is worn. Server records flow through InitPlayerEquip or
 * ChangePlayerEquip into SeedEquip, which creates, updates or drops EquipVO entries.
 * SeedEquipmentEquip then takes the worn list, removes and reapplies gem, equipment and set
 * effects through PropertyProxy, shows equip and unequip toasts, and stores the set bonus table
 * built by equipedSetBonus in currEquipedSetBonus. That table is read later by equipmentsPower and
 * getEquipSetAppointBuff, which index it directly, so SeedEquipmentEquip has to run before them.
 * The rest are helpers for icon loading with a default texture first, list sorting, crafting
 * status, gem text, and placing the gem-slot overlay over equipment icons.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using SELSAVIO;
using SELSAVIO.MVC;
using GKServer;
using GKClient;
using SELSAVIO.I18N;
using SELSAVIO.AssetBundles;

/// <summary>
/// Registered with the MVC Facade under NAME. Other code reaches the registered copy through the
/// static Instance property rather than holding its own reference.
/// </summary>
public class EquipProxy : Proxy
{
    public const string NAME = "EquipProxy";

    public EquipProxy() : base(NAME) { }

    /// <summary>
    /// Scratch list used only inside SeedEquipmentEquip. It collects the IDs that were worn before
    /// the call, is compared against the new worn list to find pieces taken off or put on, and is
    /// cleared before that method builds the set table.
    /// </summary>
    private List<long> resEquipList = new List<long>();
    /// <summary>
    /// False until the first SeedEquipmentEquip call. That first call only applies equipment
    /// effects for the worn pieces. Later calls compare old and new worn lists and show toasts for
    /// the changes.
    /// </summary>
    private bool isInitEquipment = false;

    public override void OnRegister()
    {

    }
    public override void OnRemove()
    {

    }
    public static EquipProxy Instance
    {
        get
        {
            // Looks the proxy up in the Facade on every access. The 'as' cast yields null if
            // nothing is registered under NAME or the registered proxy is of another type.
            return Facade.Instance.RetrieveProxy(EquipProxy.NAME) as EquipProxy;
        }
    }

    #region 救赎装备的处理

    //装备
    public const int CRAFT_SATUS_NORMAL = 0;
    /// <summary>
    /// Results of getSetCraftStatus: NORMAL (0) when nothing applies, CRAFTING (1) when a busy
    /// worker is making the matching equipment class, READY (2) when the materials are enough.
    /// </summary>
    public const int CRAFT_SATUS_CRAFTING = 1;
    public const int CRAFT_SATUS_READY = 2;

    /// <summary>
    /// Table from equipedSetBonus. Slot [2] holds a six-piece set as {set id, quality, template}.
    /// Slot [1] holds a four-piece set as {set id, quality, template, two-piece flag}. Slot [0]
    /// packs up to three two-piece entries as triples. It is null until SeedEquipmentEquip first
    /// runs, and it is kept so the next call can remove exactly the set effects it added.
    /// </summary>
    public int[][] currEquipedSetBonus;

    private Dictionary<long, EquipVO> __playEquips;
    /// <summary>
    /// Creates the backing dictionary on first access, so every reader gets a non-null map even
    /// before any server data arrives.
    /// </summary>
    private Dictionary<long, EquipVO> _playEquips
    {
        get
        {
            if (this.__playEquips == null)
            {
                this.__playEquips = new Dictionary<long, EquipVO>();
            }
            return this.__playEquips;
        }
    }

    public List<EquipVO> GetPlayerEquipments()
    {
        // Builds a new list on each call. Adding to or removing from it leaves the cache
        // unchanged, but the EquipVO objects are the same instances held in the cache.
        List<EquipVO> equipmnets = new List<EquipVO>();
        foreach (KeyValuePair<long, EquipVO> item in _playEquips)
        {
            equipmnets.Add(item.Value);
        }
        return equipmnets;
    }

    public Dictionary<long, EquipVO> playerEquips
    {
        get
        {
            // Hands out the live cache dictionary itself, so callers see and can change the same
            // entries SeedEquip maintains.
            return _playEquips;
        }
    }

    public void InitPlayerEquip(List<PlayerEqupment> equips)
    {
        // A null list is ignored. Each record goes through SeedEquip with its four hole and four
        // gem fields packed into arrays. No notification is sent here; ChangePlayerEquip adds
        // that.
        if (equips == null) return;
        foreach (PlayerEqupment equip in equips)
        {
            SeedEquip(equip.e_type_id, equip.id, this.getEquipInfoHoles(equip), this.getEquipInfoGems(equip), equip.status, equip.job_id, equip.job_end_time);
        }
    }


    public void ChangePlayerEquip(List<PlayerEqupment> equips)
    {
        // Same merge as InitPlayerEquip, then broadcasts player_equip_change whenever the list is
        // non-null, even if it is empty.
        InitPlayerEquip(equips);
        if (equips != null)
            this.SendNotification(new EquipNotication("player_equip_change", null));
    }

    public void ChangePlayerEquip(PlayerEqupment equip)
    {
        // Single-record form of the merge above, followed by the same change notification.
        SeedEquip(equip.e_type_id, equip.id, this.getEquipInfoHoles(equip), getEquipInfoGems(equip), equip.status, equip.job_id, equip.job_end_time);
        if (equip != null)
            this.SendNotification(new EquipNotication("player_equip_change", null));
    }

    /// <summary>
    /// Merges one server record into the cache. For a known ID, status 0 drops the entry; any other
    /// status rewrites template ID, holes, gems and job data. For an unknown ID, status 0 is
    /// ignored and any other status creates a new EquipVO. Example: a record with status 0 for a
    /// cached, worn ID first loses its GEM effect and is then removed from the dictionary.
    /// </summary>
    private void SeedEquip(int id, long playerEquipID, int[] holes, int[] gems, int status = 1, long job_id = 0, int job_end_time = 0)
    {
        if (_playEquips.ContainsKey(playerEquipID))
        {
            if (_playEquips[playerEquipID].isEquiped)
            {
                // Takes off the gem effect computed from the old holes and gems before they are
                // overwritten. When the item stays, the effect is added again below from the new
                // data.
                PropertyProxy.Instance.removeEffect(playerEquipID, 1, PropertySourceConstants.GEM);
            }
            if (status == 0)
            {
                removePlayerEquip(playerEquipID);
            }
            else
            {
                // Only a changed template ID goes through addNewPlayerEquip. Hole, gem and job
                // fields are copied on every update.
                if (_playEquips[playerEquipID].ID != id)
                {
                    _playEquips[playerEquipID].ID = id;
                    addNewPlayerEquip(_playEquips[playerEquipID]);
                }
                _playEquips[playerEquipID].Holes = holes;
                _playEquips[playerEquipID].Gems = gems;
                _playEquips[playerEquipID].JobID = job_id;
                _playEquips[playerEquipID].JobEndTime = job_end_time;
                if (_playEquips[playerEquipID].isEquiped)
                {
                    PropertyProxy.Instance.addUpdateEffect(playerEquipID, 1, PropertySourceConstants.GEM);
                }
            }
        }
        else
        {
            if (status != 0)
            {
                EquipVO equip = new EquipVO(id, playerEquipID, holes, gems, job_id, job_end_time);
                // A template ID with no buff data is logged and skipped, so every cached entry has
                // equipmentBuffGDS. Other methods read it without checking.
                if (equip.equipmentBuffGDS == null)
                {
                    Debug.LogError("Player Equip: " + id + " is not exists in gds!");
                    return;
                }
                addNewPlayerEquip(equip);
                // Added only after that check passes. Dictionary.Add would throw if the key
                // existed, but this branch is reached only for IDs not yet cached.
                _playEquips.Add(playerEquipID, equip);
            }
        }
    }

    /// <summary>
    /// Rebuilds everything that depends on which pieces are worn. Only the dictionary values
    /// (player equipment IDs) are used; the string keys are not read. A null list counts as empty,
    /// so every piece ends up unworn. The steps run in this order: remove old set effects, clear
    /// worn flags and gem effects, mark the new worn pieces, notify, handle equipment effects and
    /// toasts, then build and apply the new set table.
    /// </summary>
    public void SeedEquipmentEquip(Dictionary<string, long> equip_on_list)
    {
        if (equip_on_list == null) equip_on_list = new Dictionary<string, long>();
        //移除所有装备属性加成之和 套装加成
        if (currEquipedSetBonus != null)
        {
            // Removal mirrors how the table was applied. A six-piece set carries levels 6, 4 and
            // 2. Otherwise a four-piece set carries level 4, plus level 2 when its flag is 1, and
            // each non-zero two-piece triple carries level 2.
            int[][] set = currEquipedSetBonus;
            if (set[2] != null)
            {
                PropertyProxy.Instance.removeEffect(set[2][0], 6, PropertySourceConstants.EQUITMENT_SET);
                PropertyProxy.Instance.removeEffect(set[2][0], 4, PropertySourceConstants.EQUITMENT_SET);
                PropertyProxy.Instance.removeEffect(set[2][0], 2, PropertySourceConstants.EQUITMENT_SET);
            }
            else
            {
                if (set[1] != null)
                {
                    PropertyProxy.Instance.removeEffect(set[1][0], 4, PropertySourceConstants.EQUITMENT_SET);
                    if (set[1][3] == 1)
                    {
                        PropertyProxy.Instance.removeEffect(set[1][0], 2, PropertySourceConstants.EQUITMENT_SET);
                    }
                }
                if (set[0] != null)
                {
                    // With step 3 and bound Length - 2, a 9-element array is visited at 0, 3 and
                    // 6, the first element of each triple. A set id of 0 marks an empty or cleared
                    // triple.
                    for (int i = 0; i < set[0].Length - 2; i += 3)
                    {
                        if (set[0][i] > 0)
                        {
                            PropertyProxy.Instance.removeEffect(set[0][i], 2, PropertySourceConstants.EQUITMENT_SET);
                        }
                    }
                }
            }
        }
        //重置宝石加成
        foreach (KeyValuePair<long, EquipVO> item in _playEquips)
        {
            // Every currently worn piece is reset and remembered in resEquipList, so the
            // comparison below can tell which pieces stayed, left or arrived.
            if (item.Value.isEquiped)
            {
                PropertyProxy.Instance.removeEffect(item.Key, 1, PropertySourceConstants.GEM);
                item.Value.isEquiped = false;
                resEquipList.Add(item.Key);
            }
        }
        //添加宝石加成
        foreach (KeyValuePair<string, long> item in equip_on_list)
        {
            // setPlayerEquipOn ignores IDs not in the cache, but the gem effect call is still made
            // with that ID.
            Instance.setPlayerEquipOn(item.Value);
            PropertyProxy.Instance.addUpdateEffect(item.Value, 1, PropertySourceConstants.GEM);
        }
        //装备
        this.SendNotification(new EquipNotication("player_equip_change", null));
        if (isInitEquipment)
        {
            //卸下
            long unequip = 0;
            // A piece worn before but absent from the new list was taken off. Its equipment effect
            // is removed, and only the first one found is named in the toast. Example: old worn
            // {10, 11} and new {11, 12} remove the effect of 10 and toast its name.
            foreach (long id in resEquipList)
            {
                if (!equip_on_list.ContainsValue(id))
                {
                    if (unequip == 0) unequip = id;
                    if (getPlayerEquipVO(id) != null)
                        PropertyProxy.Instance.removeEffect(id, 1, PropertySourceConstants.EQUITMENT);
                }
            }
            if (unequip != 0)
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                EquipVO equip = getPlayerEquipVO(unequip);
                if (equip != null)
                {
                    param["name"] = equip.Name;
                    ToasterProxy.Instance.ShowToaster(I18n.T("toaster.equipment.unequip_equipment", param), "common_tanhao");
                }
            }
            //装备
            long equip_id = 0;
            foreach (KeyValuePair<string, long> item in equip_on_list)
            {
                // A piece in the new list that was not worn before was put on. Continuing the
                // example, 12 gets its equipment effect and the equip toast, while 11 is left
                // alone in both passes.
                if (!this.resEquipList.Contains(item.Value))
                {
                    if (equip_id == 0) equip_id = item.Value;
                    if (getPlayerEquipVO(item.Value) != null)
                        PropertyProxy.Instance.addUpdateEffect(item.Value, 1, PropertySourceConstants.EQUITMENT);
                }
            }
            if (equip_id != 0)
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                EquipVO equip = getPlayerEquipVO(equip_id);
                if (equip != null)
                {
                    param["name"] = equip.Name;
                    // The last argument is 1 when an unequip toast was already shown in this call
                    // and 0 otherwise.
                    ToasterProxy.Instance.ShowToaster(I18n.T("toaster.equipment.equip_equipment", param), "common_tanhao", unequip == 0 ? 0 : 1);
                }
            }
        }
        else
        {
            // First call: there is no earlier state to compare, so each worn piece found in the
            // cache gets its equipment effect and no toast is shown.
            this.isInitEquipment = true;
            foreach (KeyValuePair<string, long> item in equip_on_list)
            {
                EquipVO equip = getPlayerEquipVO(item.Value);
                if (equip != null)
                {
                    PropertyProxy.Instance.addUpdateEffect(equip.PlayerEquipID, 1, PropertySourceConstants.EQUITMENT);
                }
            }
        }
        // Cleared here so the next call starts with only the pieces it finds worn.
        this.resEquipList.Clear();
        #region 查询装备套装加成
        // Each worn piece adds its set template once. addPlayerEquipSet skips duplicates and IDs
        // without a set. The list is sorted by level ascending so that equipedSetBonus, which
        // walks it backwards, looks at higher-level sets first.
        List<EquipSetGDS> setList = new List<EquipSetGDS>();
        foreach (KeyValuePair<string, long> item in equip_on_list)
        {
            addPlayerEquipSet(item.Value, setList);
        }
        sortEquipSetList(setList);   //排序
        currEquipedSetBonus = this.equipedSetBonus(setList);
        // Applies the new table with the same levels that the removal step at the top of this
        // method takes off.
        if (currEquipedSetBonus[2] != null)
        {
            PropertyProxy.Instance.addUpdateEffect(currEquipedSetBonus[2][0], 6, PropertySourceConstants.EQUITMENT_SET);
            PropertyProxy.Instance.addUpdateEffect(currEquipedSetBonus[2][0], 4, PropertySourceConstants.EQUITMENT_SET);
            PropertyProxy.Instance.addUpdateEffect(currEquipedSetBonus[2][0], 2, PropertySourceConstants.EQUITMENT_SET);
        }
        else
        {
            if (currEquipedSetBonus[1] != null)
            {
                PropertyProxy.Instance.addUpdateEffect(currEquipedSetBonus[1][0], 4, PropertySourceConstants.EQUITMENT_SET);
                if (currEquipedSetBonus[1][3] == 1)
                {
                    PropertyProxy.Instance.addUpdateEffect(currEquipedSetBonus[1][0], 2, PropertySourceConstants.EQUITMENT_SET);
                }
            }
            if (currEquipedSetBonus[0] != null)
            {
                for (int i = 0; i < currEquipedSetBonus[0].Length - 2; i += 3)
                {
                    if (currEquipedSetBonus[0][i] > 0)
                    {
                        PropertyProxy.Instance.addUpdateEffect(currEquipedSetBonus[0][i], 2, PropertySourceConstants.EQUITMENT_SET);
                    }
                }
            }
        }
        #endregion
    }

    public EquipVO getPlayerEquipVO(long playerEquipID)
    {
        // Returns null for an ID that is not cached.
        if (_playEquips.ContainsKey(playerEquipID))
        {
            return _playEquips[playerEquipID];
        }
        return null;
    }
    public int getPlayerEquipID(long playerEquipID)
    {
        // Returns the template ID, or 0 for an unknown player equipment ID. addPlayerEquipSet
        // treats 0 as nothing to add.
        if (_playEquips.ContainsKey(playerEquipID))
        {
            return _playEquips[playerEquipID].ID;
        }
        return 0;
    }

    public void setPlayerEquipOn(long playerEquipID)
    {
        if (_playEquips.ContainsKey(playerEquipID))
        {
            // Only sets the flag. Gem, equipment and set effects are handled by
            // SeedEquipmentEquip.
            _playEquips[playerEquipID].isEquiped = true;
        }
    }
    public void addNewPlayerEquip(EquipVO equip)
    {
        if (isNewPlayerEquip(equip.ID, equip.PlayerEquipID))
        {
            equip.isNew = true;
        }
    }
    public void removePlayerEquip(long playerEquipID)
    {
        // Removes the cache entry only and does not touch property effects. SeedEquip removes the
        // gem effect before calling this.
        _playEquips.Remove(playerEquipID);
    }
    public bool isNewPlayerEquip(int id, long playerEquipID)
    {
        return false;
    }
    public string equipPrefsKey(long playerEquipID)
    {
        int playerID = PlayerProxy.Instance.playerId;
        // Builds "<playerId>_<playerEquipID>"; for example, player 7 and equipment 1001 give
        // "7_1001".
        return string.Format("{0}_{1}", playerID, playerEquipID);
    }
    public string getEquipName(int equip_class)
    {
        // Localization key "equipment.<class>", e.g. class 12 looks up "equipment.12".
        return I18n.T("equipment." + equip_class);
    }

    public List<EquipVO> getPlayerEquipsByType(EquipTypeConstants type)
    {
        List<EquipVO> equips = new List<EquipVO>();
        foreach (KeyValuePair<long, EquipVO> item in _playEquips)
        {
            // Matches on the template's EQUIP_TYPE and includes both worn and unworn pieces, in
            // dictionary order.
            if (item.Value.equipmentGDS.EQUIP_TYPE == (int)type)
            {
                equips.Add(item.Value);
            }
        }
        return equips;
    }

    public EquipVO getNewEquipVO(int id)
    {
        // A template-only view with player ID 0, no holes or gems and no job, for showing an item
        // the player does not own.
        return new EquipVO(id, 0, null, null, 0, 0);
    }

    public bool isCraftEnough(int[][] EQUIP_MATERIAL)
    {
        // A null or empty requirement list returns false rather than true.
        if (EQUIP_MATERIAL == null || EQUIP_MATERIAL.Length == 0) return false;
        bool result = true;
        foreach (int[] items in EQUIP_MATERIAL)
        {
            // Each row is read as [.., material type, needed count]. The first element is not used
            // here.
            int materialType = items[1];
            if (materialType == 0) continue;  //soul
            int needCount = items[2];
            List<MaterialGDS> itemList = GDSManager.Instance.GetMaterialsGDSByType(materialType);
            bool hasItem = false;
            // The requirement is met if any single material of the type has at least the needed
            // count; counts of different materials are not added together. Example: need 5 of type
            // 3, owned counts 2 and 4: the result is false even though the total is 6.
            foreach (MaterialGDS i in itemList)
            {
                int materialCount = ItemProxy.Instance.getPlayerItemCount(i.MATERIAL_ID);
                if (materialCount >= needCount)
                {
                    hasItem = true;
                    break;
                }
            }
            if (!hasItem)
            {
                result = false;
                break;
            }
        }
        return result;
    }   

    public void loadEquipIconTexture2D(EquipVO equip, Action<Texture2D> callback, UnityEngine.Object uobj = null)
    {
        if (equip == null) return;
        // Both template parts must exist. Otherwise the callback is never invoked, not even with
        // the default icon.
        if (equip.equipmentGDS == null || equip.equipmentBuffGDS == null) return;
        string iconName = equip.equipmentBuffGDS.ICON_NAME;
        loadEquipIconTexture2D(iconName, callback, uobj);
    }
    public void loadEquipIconTexture2D(int id, Action<Texture2D> callback, UnityEngine.Object uobj = null)
    {
        if (id <= 0) return;
        // Linear search of the buff table by EQUIP_ID. A non-positive or unknown ID returns
        // without calling back.
        EquipGDS equipGDS = GDSManager.Instance.equipmentBuffGDS.Find(delegate(EquipGDS e) { return e.EQUIP_ID == id; });
        if (equipGDS == null) return;
        string iconName = equipGDS.ICON_NAME;
        loadEquipIconTexture2D(iconName, callback, uobj);
    }
    public void loadEquipIconTexture2D(string iconName, Action<Texture2D> callback, UnityEngine.Object uobj = null)
    {
        // The callback may run twice: at once with the default icon from Resources, then again
        // when the bundle load finishes. Callers should simply replace the texture each time.
        if (callback != null)
        {
            callback(loadTexture(getEquipPath("equip_icon_default")));
        }
        // With no owner object given, MainGame.Instance.chrome is passed as the owner of the
        // bundle load.
        SELSAVIO.AssetBundles.Bundles.Instance.LoadAsset(uobj == null ? MainGame.Instance.chrome : uobj, iconName, typeof(Texture2D),
            delegate(UnityEngine.Object obj)
            {
                if (obj == null)
                {
                    // When the bundle has no such asset, falls back to Resources under
                    // Textures/Equip/<iconName>. If that is also missing, no second callback is
                    // made.
                    obj = loadTexture(getEquipPath(iconName));
                }
                else
                {
                    Debug.Log("obj.name:" + obj.name);
                }
                if (callback != null && obj != null)
                {
                    callback(obj as Texture2D);
                }
            });
    }
    public Texture2D loadEmptyEquipTexture(int type)
    {
        // Starts with the weapon placeholder, so a type not matched by any case still gets a
        // texture path.
        string path = getEquipPath("defaultWeapon");
        switch (type)
        {
            case (int)EquipTypeConstants.WEAPON:
                path = getEquipPath("defaultWeapon");
                break;
            case (int)EquipTypeConstants.HELMET:
                path = getEquipPath("defaultHelmet");
                break;
            case (int)EquipTypeConstants.ARMOR:
                path = getEquipPath("defaultArmor");
                break;
            case (int)EquipTypeConstants.ARMOR_SET:
                path = getEquipPath("defaultArmorSet");
                break;
            case (int)EquipTypeConstants.FOOT_ARMOR:
                path = getEquipPath("defaultFootArmor");
                break;
            case (int)EquipTypeConstants.ACCESSORIES:
                path = getEquipPath("defaultAccessories");
                break;
            case (int)EquipTypeConstants.SPECIAL_1:
                path = getEquipPath("defaultSpecial1");
                break;
            case (int)EquipTypeConstants.SPECIAL_2:
                path = getEquipPath("defaultSpecial2");
                break;
        }
        return loadTexture(path);
    }
    //装备图标背景
    public Texture2D loadIcoBGTexture()
    {
        return this.loadTexture(this.getEquipPath("equip_icon_bg"));
    }
    private Texture2D loadTexture(string path)
    {
        // Resources.Load returns null when nothing exists at the path.
        return Resources.Load<Texture2D>(path);
    }

    public string getEquipPath(string name)
    {
        // Resources-relative path, e.g. "equip_icon_bg" becomes "Textures/Equip/equip_icon_bg".
        return string.Format("Textures/Equip/{0}", name);
    }

    public int getSetCraftStatus(Worker worker, EquipVO equipVO)
    {
        int status = EquipProxy.CRAFT_SATUS_NORMAL;
        // CRAFTING requires a busy worker whose equip worker is making exactly this piece's class.
        // A null worker or null equipWorker skips this check.
        if (worker != null && worker.equipWorker != null && worker.equipWorker.equip_type == equipVO.EquipClass && worker.isBusy)
        {
            status = EquipProxy.CRAFT_SATUS_CRAFTING;
        }
        if (status != EquipProxy.CRAFT_SATUS_CRAFTING)
        {
            // When not crafting, the piece's own material check decides between READY and NORMAL.
            status = equipVO.isCraftEnough() ? EquipProxy.CRAFT_SATUS_READY : EquipProxy.CRAFT_SATUS_NORMAL;
        }
        return status;
    }
    public int getSetCraftStatus(Worker worker, EquipSetVO equipVO)
    {
        int status = EquipProxy.CRAFT_SATUS_NORMAL;
        // The set form only returns NORMAL or CRAFTING. It is CRAFTING when the busy worker's
        // class matches the class of any piece in any of the set's templates.
        if (worker != null && worker.equipWorker != null && worker.isBusy)
        {
            foreach (EquipSetGDS equipSetGDS in equipVO.gdsList)
            {
                int[] equipIDs = equipVO.getIncludeEquip(equipSetGDS);
                foreach (int equipID in equipIDs)
                {
                    EquipGDS equipGDS = GDSManager.Instance.equipmentBuffGDS.Find(delegate(EquipGDS e) { return e.EQUIP_ID == equipID; });
                    if (equipGDS != null && worker.equipWorker.equip_type == equipGDS.EQUIP_CLASS)
                    {
                        status = EquipProxy.CRAFT_SATUS_CRAFTING;
                        // Exits only the inner loop. The outer loop keeps going, but status is
                        // never reset, so the result stays CRAFTING.
                        break;  //已经有工匠在制作该类型的装备
                    }
                }
            }
        }
        return status;
    }
    public void switchToMaterialWindow()
    {
        // Opens the materials dialog through the frame manager, using the content and window style
        // names given here.
        GKFrameManager.Instance.Show("equip_materials_dialog", "equip_materials_content", 1, "popbigwindow");
    }
    public string getMaterialTypeName(MaterialGDS equipMaterialGDS)
    {
        // Localization key "material.<type>" built from the material's MATERIAL_TYPE.
        return I18n.T("material." + equipMaterialGDS.MATERIAL_TYPE);
    }
    public EquipVO getPlayerEquiped(EquipTypeConstants type)
    {
        EquipVO result = null;
        foreach (KeyValuePair<long, EquipVO> item in _playEquips)
        {
            EquipVO equipVO = item.Value;
            // Returns the first worn piece of the type in dictionary order, or null when none of
            // that type is worn.
            if (equipVO.equipmentGDS.EQUIP_TYPE == (int)type && equipVO.isEquiped)
            {
                result = equipVO;
                break;
            }
        }
        return result;
    }
    public void showEquipFinishToaster(int equip_class)
    {
        // Classes of 0 or below show no toast.
        if (equip_class > 0)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param["name"] = getEquipName(equip_class);
            ToasterProxy.Instance.ShowToaster(I18n.T("toaster.eqiupment.craft_finished", param), "ico_forge");
        }
    }
    public void setSilver(UILabel silverLabel, int silver)
    {
        silverLabel.text = silver.FormatWithComma();
        // The label turns red when the player's silver is below the cost. Otherwise it gets the
        // RGB colour 211,141,18 scaled into the 0 to 1 range.
        if (PlayerProxy.Instance.Silver < silver)
        {
            silverLabel.color = Color.red;
        }
        else
        {
            silverLabel.color = new Color(211f / 255, 141f / 255, 18f / 255);
        }
    }

    public bool isEquipmentSlotFull()
    {
        // Counts every cached piece, worn or not, against the player's equipment slot limit.
        // Reaching the limit exactly already counts as full.
        return Instance.playerEquips.Count >= PlayerProxy.Instance.equipSlot;
    }
    public void showStorageboxSlotUnlock()
    {
        // Opens the quick window offering the equipment-bag item returned by ItemProxy.
        GetAndUseItemData data = new GetAndUseItemData(ItemProxy.Instance.getEquipBagItem());
        QuickWindow.instance.Show("getanduse_item_content", data);
    }
    public void sorlEquipmentList(List<EquipVO> list)
    {
        if (list == null) return;
        // Worn pieces come before unworn ones. Worn pieces are ordered by EQUIP_TYPE ascending.
        // Unworn pieces go by type ascending, then level descending, then quality descending.
        // Example: two unworn weapons of level 10 with quality 3 and 5 compare as -1 * (3 - 5) =
        // 2, so quality 5 comes first.
        list.Sort(delegate(EquipVO t1, EquipVO t2)
        {
            if (t1.isEquiped && t2.isEquiped)
            {
                // This branch never returns 0: equal types return 1 whichever order the two items
                // are given in.
                if (t1.equipmentGDS.EQUIP_TYPE < t2.equipmentGDS.EQUIP_TYPE)
                    return -1;
                else
                    return 1;
            }
            else if (t1.isEquiped && !t2.isEquiped)
            {
                return -1;
            }
            else if (!t1.isEquiped && t2.isEquiped)
            {
                return 1;
            }
            else
            {
                if (t1.equipmentGDS.EQUIP_TYPE == t2.equipmentGDS.EQUIP_TYPE)
                {
                    if (t1.equipmentGDS.EQUIP_LV == t2.equipmentGDS.EQUIP_LV)
                        return -1 * (t1.equipmentBuffGDS.EQUIP_QUALITY - t2.equipmentBuffGDS.EQUIP_QUALITY);
                    else
                        return -1 * (t1.equipmentGDS.EQUIP_LV - t2.equipmentGDS.EQUIP_LV);
                }
                else
                    return t1.equipmentGDS.EQUIP_TYPE - t2.equipmentGDS.EQUIP_TYPE;
            }
        });  //总体排序
    }
    public void sorlEquipmentList(List<EquipClassGDS> list)
    {
        if (list == null) return;
        // Template lists are ordered ascending by level, then type, then class. Rows equal on all
        // three compare as 0.
        list.Sort(delegate(EquipClassGDS t1, EquipClassGDS t2)
        {
            if (t1.EQUIP_LV > t2.EQUIP_LV)
                return 1;
            else if (t1.EQUIP_LV < t2.EQUIP_LV)
                return -1;

            if (t1.EQUIP_TYPE > t2.EQUIP_TYPE)
                return 1;
            else if (t1.EQUIP_TYPE < t2.EQUIP_TYPE)
                return -1;

            if (t1.EQUIP_CLASS > t2.EQUIP_CLASS)
                return 1;
            else if (t1.EQUIP_CLASS < t2.EQUIP_CLASS)
                return -1;

            return 0;
        });
    }

    public int equipmentsPower()
    {
        // Sums REWARD_POWER of each worn piece and GEM_POWER of each non-zero gem found in the gem
        // table, then adds the set power. Example: a worn piece worth 100 with gems {201, 0, 0,
        // 0}, where gem 201 is worth 20, contributes 120.
        int result = 0;
        foreach (KeyValuePair<long, EquipVO> item in Instance.playerEquips)
        {
            EquipVO vo = item.Value;
            if (vo.isEquiped)
            {
                result += vo.equipmentBuffGDS.REWARD_POWER;
                if (vo.Gems != null)
                {
                    foreach (int gem in vo.Gems)
                    {
                        if (gem > 0)
                        {
                            EquipGemGDS gemGDS = GDSManager.Instance.equipGemGDS.Find(delegate(EquipGemGDS g) { return g.GEM_ID == gem; });
                            if (gemGDS != null)
                            {
                                result += gemGDS.GEM_POWER;
                            }
                        }
                    }
                }
            }
        }
        result += this.getEquipSetPower();
        return result;
    }

    //获取套装Power
    private int getEquipSetPower()
    {
        // Follows the same slot rules as the effects. A six-piece set adds its 2-, 4- and 6-piece
        // powers. A four-piece set adds POWER_4, plus POWER_2 when its flag is 1. Each live
        // two-piece triple adds POWER_2 of its own set. This reads currEquipedSetBonus[2]
        // directly, so the table must already exist.
        int result = 0;
        int equipSetID = 0;
        if (currEquipedSetBonus[2] != null)
        {
            equipSetID = currEquipedSetBonus[2][0];
            EquipSetGDS gds = GDSManager.Instance.equipSetGDS.Find(delegate(EquipSetGDS s) { return s.EQUIP_SET_ID == equipSetID; });
            if (gds != null)
            {
                result += gds.EQUIP_SET_POWER_2 + gds.EQUIP_SET_POWER_4 + gds.EQUIP_SET_POWER_6;
            }
        }
        else
        {
            if (currEquipedSetBonus[1] != null)
            {
                equipSetID = currEquipedSetBonus[1][0];
                EquipSetGDS gds = GDSManager.Instance.equipSetGDS.Find(delegate(EquipSetGDS s) { return s.EQUIP_SET_ID == equipSetID; });
                if (gds != null)
                {
                    result += gds.EQUIP_SET_POWER_4;
                    if (currEquipedSetBonus[1][3] == 1)
                    {
                        result += gds.EQUIP_SET_POWER_2;
                    }
                }
            }
            if (currEquipedSetBonus[0] != null)
            {
                for (int i = 0; i < currEquipedSetBonus[0].Length - 2; i += 3)
                {
                    if (currEquipedSetBonus[0][i] > 0)
                    {
                        equipSetID = currEquipedSetBonus[0][i];
                        EquipSetGDS gds = GDSManager.Instance.equipSetGDS.Find(delegate(EquipSetGDS s) { return s.EQUIP_SET_ID == equipSetID; });
                        if (gds != null)
                        {
                            result += gds.EQUIP_SET_POWER_2;
                        }
                    }
                }
            }
        }
        return result;
    }

    //装备和自动装备和锻造 匹配检测
    public bool IsMatchEquipTipsRule(EquipTypeConstants type)
    {
        //已经装备，忽略
        EquipVO equiped = getPlayerEquiped(type);
        // A worn piece of this type means no tip. The check below then needs at least one owned
        // piece of the type.
        if (equiped != null)
        {
            return false;
        }
        //matchVos:等级匹配的装备
        List<EquipVO> vos = getPlayerEquipsByType(type);
        // The level test is "at most the player level": a level-30 player matches a level-30 piece
        // but not a level-31 one.
        EquipVO match = vos.Find(delegate(EquipVO f) { return f.equipmentGDS.EQUIP_LV <= PlayerProxy.Instance.Level; });
        if (match != null)
        {
            return true;
        }
        return false;
    }

    public bool isSpecialEquip(int effectiveTime)
    {
        // Any positive effective time counts as special; 0 or negative does not.
        return effectiveTime > 0;
    }

    #region 判断铁匠铺是否在升级
    public bool IsBlacksmithUpgrade()
    {
        Worker worker = null;
        // True only when a blacksmith building exists and a worker is assigned to it. No building
        // or no worker both give false.
        BuildingVO bVo = CityProxy.Instance.City.FindBlackSmithBuilding();
        if (bVo != null)
        {
            worker = CityProxy.Instance.GetWorkerByBuilding(bVo);
        }
        return worker != null ? true : false;
    } 
    #endregion

    #region 状态栏点击装备按钮操作------------------->逻辑修改,优先级为最低，10级以上补充装备，超过10级就不显示了

    public List<EquipClassGDS> getNormalEquipList(EquipTypeConstants equipType)
    {
        return GDSManager.Instance.equipmentGDS.FindAll(delegate(EquipClassGDS e)
        {
            // Normal equipment has EQUIP_OUTER 0 (activity drops use 1). It must match the type
            // and be below player level + 10; for example, a level-20 player gets levels up to 29.
            return e.EQUIP_OUTER == 0 && e.EQUIP_TYPE == (int)equipType && e.EQUIP_LV < PlayerProxy.Instance.Level + 10; 
        });
    }
    #endregion

    public void OnBreakEquip(EquipVO equipVO, GameObject goBreak, GameObject goEquip)
    {
        // Worn pieces and active special pieces get an alert and cannot be broken down. Only the
        // remaining case opens the disassemble dialog with the VO passed along.
        if (equipVO.isEquiped)
        {
            GKAlert.Show(I18n.T("alert.warning.break.equipitem"), I18n.T("common.warning"), ALERT_LEVEL.NOTICE, 2);
        }
        else if (equipVO.isSpecialEquipActived)
        {
            GKAlert.Show(I18n.T("alert.notice.cannot.break"), I18n.T("common.notice"), ALERT_LEVEL.NOTICE, 2);
        }
        else
        {
            GKFrameManager.Instance.Show("equip_disassemble_dialog", "equip_disassemble_content", equipVO, "smalldetailwindow");

        }
    }

    #endregion


    #region 装备套装处理
    
    /// <summary>
    /// Matches the ID exactly against the parsed INCLUDE_EQUIP list.
    /// </summary>
    public EquipSetGDS getEquipSetGDS(int equip_id)
    {
        // Returns the first set in table order whose include list has the ID, or null when no set
        // contains it.
        return GDSManager.Instance.equipSetGDS.Find(delegate(EquipSetGDS e)
        {
            return Array.IndexOf(getIncludeEquip(e), equip_id) >= 0;
        });
    }

    public string getSpecialEquipName(string equip_group)
    {
        // The equipment group string is used directly as the localization key; getEquipSetDesc
        // appends ".desc" to it.
        return I18n.T(equip_group);
    }
    public string getEquipSetDesc(string equip_group)
    {
        return I18n.T(equip_group + ".desc");
    }
    public int[][] equipedSetBonus(List<EquipSetGDS> gdsList)
    {
        // Builds the set bonus table from the sorted set list. For each set, it counts included
        // template IDs that have at least one worn cached piece; quality comes from the first worn
        // match. Six matches fill slot [2], four or five fill slot [1], and two or three go into
        // slot [0]. For slots [2] and [1], only the first set found is kept.
        int len = gdsList.Count;
        //0背包内的任意两个装备相同  1佩戴了四个身上装备相同  2佩戴了六个身上装备相同
        int[][] setBonus = new int[3][];
        Dictionary<long, EquipVO> playerEquips = Instance.playerEquips;
        // Walks from the end, so after sortEquipSetList the highest-level sets are considered
        // first. The walk stops as soon as a six-piece set is recorded.
        for (int i = len - 1; i >= 0; i--)
        {
            EquipSetGDS gds = gdsList[i];
            int quality = -1;
            int equiped_count = 0;
            int[] equips = getIncludeEquip(gds);
            foreach (int equip in equips)
            {
                foreach (KeyValuePair<long, EquipVO> item in playerEquips)
                {
                    EquipVO vo = item.Value;
                    if (vo.ID == equip && vo.isEquiped)
                    {
                        equiped_count++;
                        if (quality == -1)
                        {
                            quality = vo.equipmentBuffGDS.EQUIP_QUALITY;
                        }
                        break;
                    }
                }
            }
            // Sets with no worn pieces are skipped; quality stays -1 only when nothing matched.
            if (quality == -1 || equiped_count == 0) continue;
            if (equiped_count == 6)
            {
                if (setBonus[2] == null)
                {
                    setBonus[2] = new int[3];
                    //套装id、装备品质、套装模板id
                    setBonus[2][0] = gds.EQUIP_SET_ID;
                    setBonus[2][1] = quality;
                    setBonus[2][2] = gds.EQUIP_SET;
                }
            }
            else if (equiped_count >= 4)
            {
                if (setBonus[1] == null)
                {
                    setBonus[1] = new int[4];
                    //套装id、装备品质、套装模板id、是否触发了2个相同的套装（0没触发，1触发）
                    setBonus[1][0] = gds.EQUIP_SET_ID;
                    setBonus[1][1] = quality;
                    setBonus[1][2] = gds.EQUIP_SET;
                }
            }
            else if (equiped_count >= 2)
            {
                if (setBonus[0] == null)
                {
                    setBonus[0] = new int[9];
                }
                // Two-piece triples are keyed by template (EQUIP_SET). A template already present
                // keeps whichever entry has the higher quality. A new template takes the first
                // empty triple. When all three triples hold other templates, the set is not
                // recorded.
                for (int x = 0; x < setBonus[0].Length - 2; x += 3)
                {
                    if (setBonus[0][x] > 0 && setBonus[0][x + 2] == gds.EQUIP_SET)
                    {
                        if (setBonus[0][x + 1] < quality)
                        {
                            //修改为高品质
                            setBonus[0][x] = gds.EQUIP_SET_ID;
                            setBonus[0][x + 1] = quality;
                        }
                        break;
                    }
                    if (setBonus[0][x] == 0)
                    {
                        //添加。
                        setBonus[0][x] = gds.EQUIP_SET_ID;
                        setBonus[0][x + 1] = quality;
                        setBonus[0][x + 2] = gds.EQUIP_SET;
                        break;
                    }
                }
            }
            if (setBonus[2] != null) break;
        }
        //清除2种相同套装加成
        if (setBonus[1] != null)
        {
            // Resolves a four-piece set against a two-piece triple of the same template. Example:
            // four-piece quality 3 against two-piece quality 2 sets the flag to 1 and clears that
            // triple, so the four-piece set supplies both level 4 and level 2. If the two-piece
            // quality were 4, the flag becomes 0 and the triple keeps giving level 2 for its own
            // set.
            bool has = false;
            if (setBonus[0] != null)
            {
                for (int i = 0; i < setBonus[0].Length - 2; i += 3)
                {
                    if (setBonus[0][i] > 0 && setBonus[0][i + 2] == setBonus[1][2])
                    {
                        if (setBonus[1][1] > setBonus[0][i + 1])
                        {
                            setBonus[1][3] = 1;
                            setBonus[0][i] = 0;
                        }
                        else
                        {
                            setBonus[1][3] = 0;
                        }
                        has = true;
                        break;
                    }
                }
            }
            if (!has)
            {
                // With no same-template triple, the four-piece set also supplies its two-piece
                // level.
                setBonus[1][3] = 1;
            }
        }
        return setBonus;
    }
    public int[] getIncludeEquip(EquipSetGDS gds)
    {
        int[][] data = null;
        if (gds != null)
        {
            // Parses the set's INCLUDE_EQUIP data; the first row is the list of template IDs.
            gds.ParseIncludeEquip(out data);
        }
        return data[0];
    }

    //按照等级排序
    public void sortEquipSetList(List<EquipSetGDS> gdsList)
    {
        // A null list is left alone. Sets are compared by the level of the class of their first
        // included template. Missing buff or class data compares as 0, the same as equal.
        if (gdsList == null) return;
        gdsList.Sort(delegate(EquipSetGDS s1, EquipSetGDS s2)
        {
            int[] s1_include = getIncludeEquip(s1);
            int[] s2_include = getIncludeEquip(s2);
            EquipGDS g1 = GDSManager.Instance.equipmentBuffGDS.Find(delegate(EquipGDS e) { return e.EQUIP_ID == s1_include[0]; });
            EquipGDS g2 = GDSManager.Instance.equipmentBuffGDS.Find(delegate(EquipGDS e) { return e.EQUIP_ID == s2_include[0]; });
            if (g1 == null || g2 == null) return 0;
            EquipClassGDS c1 = GDSManager.Instance.equipmentGDS.Find(delegate(EquipClassGDS e) { return e.EQUIP_CLASS == g1.EQUIP_CLASS; });
            EquipClassGDS c2 = GDSManager.Instance.equipmentGDS.Find(delegate(EquipClassGDS e) { return e.EQUIP_CLASS == g2.EQUIP_CLASS; });

            if (c1 == null || c2 == null) return 0;
            if (c1.EQUIP_LV < c2.EQUIP_LV)
                return -1;
            else if (c1.EQUIP_LV > c2.EQUIP_LV)
                return 1;
            else
                return 0;
        });
    }

    #endregion

    #region 装备套装异步加载技能BUFF获取方法

    //获取2件套装加成值
    public float[][] getSetBuff2(EquipSetGDS gds)
    {
        // Returns the parsed two-piece buff rows, or null when no set is given. getSetBuff4 and
        // getSetBuff6 do the same for their piece counts.
        float[][] data = null;
        if (gds != null)
        {
            gds.ParseSetBuff2(out data);
        }
        return data;
    }

    //获取4件套装加成值
    public float[][] getSetBuff4(EquipSetGDS gds)
    {
        float[][] data = null;
        if (gds != null)
        {
            gds.ParseSetBuff4(out data);
        }
        return data;
    }

    //获取6件套装加成值
    public float[][] getSetBuff6(EquipSetGDS gds)
    {
        float[][] data = null;
        if (gds != null)
        {
            gds.ParseSetBuff6(out data);
        }
        return data;
    }

    public void addPlayerEquipSet(long playerEquipID, List<EquipSetGDS> setList)
    {
        // Maps the cached player equipment ID to its template ID. Unknown IDs give 0, and the
        // overload below ignores that.
        int equip_id = getPlayerEquipID(playerEquipID);
        addPlayerEquipSet(equip_id, setList);
    }
    //动态添加背包内套装
    public void addPlayerEquipSet(int equip_id, List<EquipSetGDS> setList)
    {
        // Only positive template IDs that belong to a set are added. List.Contains keeps each set
        // object in the list once.
        if (equip_id > 0)
        {
            EquipSetGDS gds = getEquipSetGDS(equip_id);
            if (gds != null && !setList.Contains(gds))
            {
                setList.Add(gds);
            }
        }
    }
    #endregion

    public float getEquipSetAppointBuff(PropertyConstants property, float baseValue)
    {
        float buff = 0;
        // Adds up the value PropertyProxy reports for one property over the same source levels
        // that SeedEquipmentEquip applied. It uses the same slot rules as the effects, and it
        // reads currEquipedSetBonus directly, so that table must already exist.
        int[][] setBonus = Instance.currEquipedSetBonus;
        if (setBonus[2] != null)
        {
            buff += PropertyProxy.Instance.getSourceAppointBuff(setBonus[2][0], 6, PropertySourceConstants.EQUITMENT_SET, property, baseValue);
            buff += PropertyProxy.Instance.getSourceAppointBuff(setBonus[2][0], 4, PropertySourceConstants.EQUITMENT_SET, property, baseValue);
            buff += PropertyProxy.Instance.getSourceAppointBuff(setBonus[2][0], 2, PropertySourceConstants.EQUITMENT_SET, property, baseValue);
        }
        else
        {
            if (setBonus[1] != null)
            {
                buff += PropertyProxy.Instance.getSourceAppointBuff(setBonus[1][0], 4, PropertySourceConstants.EQUITMENT_SET, property, baseValue);
                if (setBonus[1][3] == 1)
                {
                    buff += PropertyProxy.Instance.getSourceAppointBuff(setBonus[1][0], 2, PropertySourceConstants.EQUITMENT_SET, property, baseValue);
                }
            }
            if (setBonus[0] != null)
            {
                for (int i = 0; i < setBonus[0].Length - 2; i += 3)
                {
                    if (setBonus[0][i] > 0)
                    {
                        buff += PropertyProxy.Instance.getSourceAppointBuff(setBonus[0][i], 2, PropertySourceConstants.EQUITMENT_SET, property, baseValue);
                    }
                }
            }
        }
        return buff;
    }


    #region 活动怪掉落装备

    public List<EquipClassGDS> getActivityEquipList()
    {
        return GDSManager.Instance.equipmentGDS.FindAll(delegate(EquipClassGDS e)
        {
            // Activity-drop equipment is marked by EQUIP_OUTER 1, the counterpart of the filter in
            // getNormalEquipList.
            return e.EQUIP_OUTER == 1;
        });
    }

    public int getActivityMonsterID(EquipClassGDS gds)
    {
        return getActivityMonsterID(gds.EQUIP_GROUP);
    }
    public int getActivityMonsterID(string equipGroup)
    {
        int result = 0;
        // Reads the number after the last dot in the group string, e.g. "a.b.42" gives 42. No dot
        // leaves 0, and a suffix that does not parse also gives 0, since TryParse writes 0 on
        // failure.
        int index = equipGroup.LastIndexOf(".");
        if (index >= 0)
        {
            int.TryParse(equipGroup.Substring(index + 1), out result);
        }
        return result;
    }
    #endregion

    #region 宝石
    public bool isGem(int itemID)
    {
        // Any item ID present in the gem table counts as a gem.
        return GDSManager.Instance.equipGemGDS.Find(delegate(EquipGemGDS g) { return g.GEM_ID == itemID; }) != null;

    }
    public int getGemLevel(int itemID)
    {
        // Unknown item IDs give level 0.
        int level = 0;
        EquipGemGDS equipGemGDS = GDSManager.Instance.equipGemGDS.Find(delegate(EquipGemGDS g) { return g.GEM_ID == itemID; });
        if (equipGemGDS != null)
        {
            level = getGemLevel(equipGemGDS);
        }
        return level;
    }
    public int getGemLevel(EquipGemGDS gemGDS)
    {
        return gemGDS.GEM_LEVEL;
    }
    public string getGemClassName(EquipGemGDS gds)
    {
        return I18n.T(gds.GEM_CLASS_NAME);
    }
    public string getGemName(int itemID)
    {
        // The gem name forms produce "<item name> (+<level>)", e.g. a level-3 gem shows "(+3)".
        return ItemProxy.Instance.getItemName(itemID) + " (+" + getGemLevel(itemID) + ")";
    }
    public string getGemName(EquipGemVO vo)
    {
        return ItemProxy.Instance.getItemName(vo.ID) + " (+" + vo.GemLevel + ")";
    }
    public string getGemName(EquipGemGDS gds)
    {
        return ItemProxy.Instance.getItemName(gds.GEM_ID) + " (+" + gds.GEM_LEVEL + ")";
    }
    public string getDefaultGemIconPath()
    {
        return "Textures/Equip/equip_icon_default";
    }
    public string getGemIconPath(string name)
    {
        return string.Format("Textures/Item/{0}", name);
    }
    public void loadGemIconTexture2D(int id, Action<Texture2D> callback, UnityEngine.Object uobj)
    {
        // Non-positive IDs and IDs with no item data return without any callback.
        if (id <= 0) return;
        ItemGDS itemGDS = GDSManager.Instance.GetItemGDS(id);
        if (itemGDS != null)
        {
            loadGemIconTexture2D(itemGDS, callback, uobj);
        }
    }
    public void loadGemIconTexture2D(ItemGDS gds, Action<Texture2D> callback, UnityEngine.Object uobj = null)
    {
        if (gds == null) return;
        string iconName = ItemProxy.Instance.getItemIconName(gds);
        loadGemIconTexture2D(iconName, callback, uobj);
    }
    public void loadGemIconTexture2D(string iconName, Action<Texture2D> callback, UnityEngine.Object uobj = null)
    {
        // Same two-step load as the equipment icons. The callback first gets
        // Textures/Equip/equip_icon_default; if the bundle has no asset, it falls back to
        // Textures/Item/<iconName>.
        if (callback != null)
        {
            callback(loadTexture(getDefaultGemIconPath()));
        }
        SELSAVIO.AssetBundles.Bundles.Instance.LoadAsset(uobj == null ? MainGame.Instance.chrome : uobj, iconName, typeof(Texture2D),
            delegate(UnityEngine.Object obj)
            {
                if (obj == null)
                {
                    obj = loadTexture(getGemIconPath(iconName));
                }
                else
                {
                    Debug.Log("obj.name:" + obj.name);
                }
                if (callback != null && obj != null)
                {
                    callback(obj as Texture2D);
                }
            });
    }
    public StringBuilder[] diffGemBuffsString(float[][] currBuff, float[][] nextBuff)
    {
        // Returns three builders: property names, current values and next values, one line per row
        // whose type is positive. Null input gives three empty builders.
        StringBuilder[] sbs = new StringBuilder[3];
        sbs[0] = new StringBuilder();
        sbs[1] = new StringBuilder();
        sbs[2] = new StringBuilder();
        if (currBuff == null || nextBuff == null) return sbs;

        for (int i = 0; i < currBuff.Length; i++)
        {
            float[] currProperty = currBuff[i];
            // Rows are paired by index, so nextBuff must have at least as many rows as currBuff.
            float[] nextProperty = nextBuff[i];
            int type = (int)currProperty[0];

            if (type > 0)
            {
                float currValue = currProperty[1];
                float nextValue = nextProperty[1];
                string typeName = Utils.getPropertyName(type);
                sbs[0].Append(typeName).Append(": ").Append("\n");
                // A percent sign is appended when PropertyProxy reports 0 for the type. Values use
                // N1 formatting, e.g. 12.345 becomes "12.3" with culture-dependent separators.
                string indexStr = PropertyProxy.Instance.getPercent(type) == 0 ? "%" : string.Empty;
                string curStr = string.Format("{0:N1}", currValue);
                string nextStr = string.Format("{0:N1}", nextValue);
                sbs[1].Append(curStr).Append(indexStr).Append("\n");
                sbs[2].Append(nextStr).Append(indexStr).Append("\n");
            }
        }
        return sbs;
    }
    public StringBuilder[] getEquipGemBuffsString(float[][] currBuff)
    {
        // Single-column form of the above: names go into the first builder and current values into
        // the second.
        StringBuilder[] sbs = new StringBuilder[3];
        sbs[0] = new StringBuilder();
        sbs[1] = new StringBuilder();
        if (currBuff == null) return sbs;

        for (int i = 0; i < currBuff.Length; i++)
        {
            float[] currProperty = currBuff[i];
            int type = (int)currProperty[0];

            if (type > 0)
            {
                float currValue = currProperty[1];
                string typeName = Utils.getPropertyName(type);
                sbs[0].Append(typeName).Append(": ").Append("\n");
                string indexStr = PropertyProxy.Instance.getPercent(type) == 0 ? "%" : string.Empty;
                string curStr = string.Format("{0:N1}", currValue);
                sbs[1].Append(curStr).Append(indexStr).Append("\n");
            }
        }
        return sbs;
    }
    public string[,] getGemBuffs(int id)
    {
        // Unknown gems and gems with no parsed buffs give a 0x0 array.
        EquipGemGDS equipGemGDS = GDSManager.Instance.equipGemGDS.Find(delegate(EquipGemGDS g) { return g.GEM_ID == id; });
        if (equipGemGDS == null)
            return new string[0, 0];
        float[][] buffs;
        equipGemGDS.ParseGemBuff(out buffs);
        if (buffs.Length == 0)
            return new string[0, 0];
        int len = buffs.Length;
        // One row per buff holding name and formatted value. Rows whose type is 0 or below stay
        // null in both columns.
        string[,] props = new string[len, 2];
        for (int i = 0; i < len; i++)
        {
            int index = (int)buffs[i][0];
            if (index > 0)
            {
                props[i, 0] = Utils.getPropertyName(index);
                float value = buffs[i][1];
                int percent = PropertyProxy.Instance.getPercent(index);
                props[i, 1] = string.Format("{0:N1}", value) + (percent == 0 ? "%" : string.Empty);
            }
        }
        return props;
    }
    #endregion

    #region 宝石碎槽


    #region 装备图片宝石碎槽效果
    /// <summary>
    /// Cached inlay prefab, loaded from the bundle once and reused by every later request.
    /// </summary>
    EquipInlay resEquipInlay;
    public void loadEquipInlayCompnent(Action<EquipInlay> callback)
    {
        // The first request loads asynchronously and calls back only if the asset arrives. Later
        // requests call back at once with the cached prefab.
        if (resEquipInlay == null)
        {
            string path = "Prefabs/UI/equip/EquipInlay";
            Bundles.Instance.LoadAsset(MainGame.Instance.chrome, path, typeof(EquipInlay),
                delegate(UnityEngine.Object obj)
                {
                    if (obj != null)
                    {
                        resEquipInlay = obj as EquipInlay;
                        if (callback != null)
                        {
                            callback(resEquipInlay);
                        }
                    }
                });
        }
        else
        {
            if (callback != null)
            {
                callback(resEquipInlay);
            }
        }
    }
    public void setEquipInlay(EquipMainTypeConstants type, EquipVO equipVO, UITexture ico, Action callback = null)
    {
        int[] holes = null;
        int[] gems = null;
        // Player-owned pieces use their own holes and gems. Other kinds use the template's
        // compacted holes and no gems, which later become four empty gem slots.
        if (type == EquipMainTypeConstants.PLAYER)
        {
            holes = equipVO.Holes;
            gems = equipVO.Gems;
        }
        else
        {
            holes = Instance.getEquipGDSHoles(equipVO.equipmentBuffGDS);
        }
        // An inlay already placed under the icon's parent is reused and re-enabled. Otherwise a
        // new one is instantiated and positioned.
        EquipInlay inlayObj = ico.transform.parent.GetComponentInChildren<EquipInlay>();
        if (inlayObj == null)
        {
            Instance.setEquipInlay(ico, holes, gems, callback);
        }
        else
        {
            inlayObj.gameObject.SetActive(true);
            Instance.setEquipInlay(inlayObj, holes, gems, callback);
        }
    }
    public void setEquipInlay(UITexture ico, int[] holes = null, int[] gems = null, Action callback = null)
    {
        Instance.loadEquipInlayCompnent(delegate(EquipInlay receive)
        {
            // Works on a copy of the cached prefab, parented next to the icon, so every icon gets
            // its own overlay.
            EquipInlay inlay = UnityEngine.Object.Instantiate(receive);
            inlay.transform.parent = ico.transform.parent;
            inlay.transform.Reset();
            Vector3 scale = inlay.transform.localScale;
            // Uniform scale so the overlay width matches the icon width; e.g. a 120-wide icon and
            // a 60-wide inlay give scale 2 on both axes.
            scale.x = ico.width / inlay.width;
            scale.y = scale.x;
            inlay.transform.localScale = scale;
            float holeOffset = inlay.grid.cellHeight * scale.x;  //宝石背景槽向上偏移 保证其在icon水平中间
            Vector3 icoPos = ico.transform.localPosition;
            Vector3 newPos = Vector3.zero;
            // Finds the icon's bottom-left corner from its pivot, then raises y by holeOffset.
            // Example: a Center pivot at (0, 0), a 100x100 icon and an offset of 20 give (-50,
            // -30).
            switch (ico.pivot)
            {
                #region Pivot
                case UIWidget.Pivot.Bottom:
                    newPos.x = icoPos.x - ico.width * 0.5f;
                    newPos.y = icoPos.y + holeOffset;
                    break;
                case UIWidget.Pivot.BottomLeft:
                    newPos.x = icoPos.x;
                    newPos.y = icoPos.y + holeOffset;
                    break;
                case UIWidget.Pivot.BottomRight:
                    newPos.x = icoPos.x - ico.width;
                    newPos.y = icoPos.y + holeOffset;
                    break;
                case UIWidget.Pivot.Center:
                    newPos.x = icoPos.x - ico.width * 0.5f;
                    newPos.y = icoPos.y - ico.height * 0.5f + holeOffset;
                    break;
                case UIWidget.Pivot.Left:
                    newPos.x = icoPos.x;
                    newPos.y = icoPos.y - ico.height * 0.5f + holeOffset;
                    break;
                case UIWidget.Pivot.Right:
                    newPos.x = icoPos.x - ico.width;
                    newPos.y = icoPos.y - ico.height * 0.5f + holeOffset;
                    break;
                case UIWidget.Pivot.Top:
                    newPos.x = icoPos.x - ico.width * 0.5f;
                    newPos.y = icoPos.y - ico.height + holeOffset;
                    break;
                case UIWidget.Pivot.TopLeft:
                    newPos.x = icoPos.x;
                    newPos.y = icoPos.y - ico.height + holeOffset;
                    break;
                case UIWidget.Pivot.TopRight:
                    newPos.x = icoPos.x - ico.width;
                    newPos.y = icoPos.y - ico.height + holeOffset;
                    break;
                #endregion
            }
            inlay.transform.localPosition = newPos;
            setEquipInlay(inlay, holes, gems, callback);
        });
    }

    public void setEquipInlay(EquipInlay inlay, int[] holes = null, int[] gems = null, Action callback = null)
    {
        // Missing gems become four zeros, so every slot reads as empty.
        if (gems == null)
        {
            gems = new int[4];
        }
        // With null holes the slots keep their previous state. Only the grid reposition and the
        // callback happen.
        if (holes != null)
        {
            inlay.holes = holes;
            inlay.gems = gems;
            // Assumes holes and gems have at least inlay.hole.Length entries.
            for (int i = 0; i < inlay.hole.Length; i++)
            {
                //打开/关闭碎槽
                bool show = holes[i] > 0;
                inlay.hole[i].gameObject.SetActive(show);
                inlay.icon[i].transform.parent.gameObject.SetActive(show);
                inlay.locks[i].SetActive(show);
                if (show)
                {
                    // A hole value of 100 shows the locked background and lock. Other positive
                    // values pick the sprite "o_<value>", e.g. 2 gives "o_2".
                    if (holes[i] == 100)
                    {
                        inlay.hole[i].spriteName = "hole_lock_bg";
                        inlay.locks[i].SetActive(true);
                    }
                    else
                    {
                        inlay.hole[i].spriteName = "o_" + holes[i];
                        inlay.locks[i].SetActive(false);
                    }
                    //绑定宝石图标
                    if (gems[i] > 0)
                    {
                        // The loop variable is one variable shared by all iterations, so each
                        // delayed icon callback captures its own copy to reach the right slot.
                        int index = i;
                        Instance.loadGemIconTexture2D(gems[i],
                            delegate(Texture2D receive)
                            {
                                inlay.icon[index].mainTexture = receive;
                            }, inlay.icon[i].gameObject);
                    }
                    else
                    {
                        inlay.icon[i].mainTexture = null;
                    }
                }
                else
                {
                    inlay.icon[i].mainTexture = null;
                }
            }
        }
        // Asks the grid to lay itself out again. The callback runs right after setup, before the
        // gem icons finish loading.
        inlay.grid.repositionNow = true;

        if (callback != null) callback();
    }



    public int[] getEquipGDSHoles(EquipGDS gds)
    {
        // Moves the template's positive hole values to the front, e.g. holes 0, 3, 0, 5 give {3,
        // 5, 0, 0}.
        int[] holes = new int[4];
        int index = 0;
        if (gds.HOLE_1 > 0)
        {
            holes[index] = gds.HOLE_1;
            index++;
        }
        if (gds.HOLE_2 > 0)
        {
            holes[index] = gds.HOLE_2;
            index++;
        }
        if (gds.HOLE_3 > 0)
        {
            holes[index] = gds.HOLE_3;
            index++;
        }
        if (gds.HOLE_4 > 0)
        {
            holes[index] = gds.HOLE_4;
            index++;
        }
        return holes;
    }
    


    public int[] getEquipInfoHoles(PlayerEqupment equip)
    {
        // Keeps the server's slot order with zeros in place, unlike getEquipGDSHoles which moves
        // them to the end.
        return new int[] { equip.h_1, equip.h_2, equip.h_3, equip.h_4 };
    }
    public int[] getEquipInfoGems(PlayerEqupment equip)
    {
        return new int[] { equip.g_1, equip.g_2, equip.g_3, equip.g_4 };
    }
    #endregion
    #endregion


    public bool IsLockEquipSet
    {
        get
        {
            // True while the castle level is below the configured unlock level, e.g. castle 9
            // against unlock 10 is locked.
            return CityProxy.Instance.City.getCastleBuilding().level < GameConfigGDS.equip_set_unlock_level;
        }
    }

}
