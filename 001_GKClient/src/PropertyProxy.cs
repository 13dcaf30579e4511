/*
 * Keeps a running table of stat bonuses that buildings, research, skills, buffs, equipment, gems,
 * rune sets and dragons grant, and turns those bonuses into final property values. Callers
 * register or drop a source with addUpdateEffect and removeEffect, which read the source's bonus
 * list from the game data tables through getSourceEffects and file each bonus in effectDic by
 * property, source kind and source ID. Readers such as GetBuff, GetProperty and
 * getSourceAppointBuff sum the stored entries through getEffectTotalValue and
 * getSourceEffectsValue, split into percent and flat parts, and combine them with a base value in
 * getPropertyValue. OnRegister must run before any of this, since it creates effectDic.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using UnityEngine;
using System.Collections.Generic;
using System;

public class PropertyProxy : Proxy
{
    /// <summary>
    /// Hides the base proxy name; Instance uses it to find this proxy in the facade registry.
    /// </summary>
    new public const string NAME = "PropertyProxy";

    public const int BASEID = 6;
    
    /// <summary>
    /// Dictionary (property(effectid), Dictionary(source(building, research), Dictionary(sourceID, [param1, param2, param3]) ))
    /// param1: level, param2: effect, param3:value
    /// </summary>
    Dictionary<PropertyConstants, Dictionary<PropertySourceConstants, Dictionary<long, float[]>>> effectDic;

    public PropertyProxy()
        : base(NAME)
    { 
    }

    /// <summary>
    /// The `as` cast gives null when the object registered under NAME is not a PropertyProxy.
    /// </summary>
    public static PropertyProxy Instance
    {
        get { return Facade.Instance.RetrieveProxy(NAME) as PropertyProxy; }
    }

    /// <summary>
    /// Every add, remove and lookup dereferences effectDic, so they all need this to have run
    /// first.
    /// </summary>
    public override void OnRegister()
    {
        // The custom comparer decides how enum keys are hashed and compared in the top-level map;
        // nested source maps are given a matching comparer when addUpdateEffect creates them.
        effectDic = new Dictionary<PropertyConstants, Dictionary<PropertySourceConstants, Dictionary<long, float[]>>>(new PropertyConstantsComparer());
    }

    public override void OnRemove()
    {
        // The dictionary object is emptied rather than dropped, so a later lookup finds no bonuses
        // instead of a null map.
        effectDic.Clear();
    }

    /// <summary>
    /// 更新effect值
    /// </summary>
    /// <param name="sourceID"></param>
    /// <param name="level"></param>
    /// <param name="source"></param>
    public void addUpdateEffect(long sourceID, int level, PropertySourceConstants source)
    {
        // Level 0 means the source grants nothing, so the method returns before any lookup and
        // sends no notification.
        if (level == 0)
        {
            return;
        }

        // Each item is a [code, value] pair from the data tables; entries with a code of 999999 or
        // below, or a zero value, are already filtered out.
        List<float[]> effectList = getSourceEffects(sourceID, level, source);

        foreach (float[] effect in effectList)
        {
            // The stored property key drops the code's last digit: code 1234561 is filed under
            // property 123456.
            PropertyConstants effectID = getEffectID((int)effect[0]);

            // getSourceEffects has already dropped these, so this guard only matters if that
            // filter changes.
            if (effectID == PropertyConstants.NONE)
            {
                continue;
            }

            //添加effect
            if (effectDic.ContainsKey(effectID))
            {
                Dictionary<PropertySourceConstants, Dictionary<long, float[]>> sourceEffectDic = effectDic[effectID];

                if (sourceEffectDic.ContainsKey(source))
                {
                    Dictionary<long, float[]> sourceInfoDic = sourceEffectDic[source];

                    // Entries are keyed by sourceID alone, so if one source lists two codes that
                    // map to the same property (say 1234560 and 1234561), the later one overwrites
                    // the earlier one's code and value.
                    if (sourceInfoDic.ContainsKey(sourceID))
                    {//更新

                        // The existing array is written in place. Slot 0 keeps the level, slot 1
                        // keeps the full code so its last digit can later tell percent from flat,
                        // and slot 2 keeps the value.
                        sourceInfoDic[sourceID][0] = level;
                        sourceInfoDic[sourceID][1] = effect[0];
                        sourceInfoDic[sourceID][2] = effect[1];
                    }
                    else
                    {//缺新source
                        // A fresh three-slot array is created, so the stored entry never shares
                        // storage with the data-table arrays that getSourceEffects may return.
                        sourceInfoDic.Add(sourceID, new float[3] { level, effect[0], effect[1] });
                    }
                }
                else
                {//缺新source类型（资源，研究，建筑）
                    Dictionary<long, float[]> sourceInfoDic = new Dictionary<long, float[]>(); ;
                    sourceInfoDic.Add(sourceID, new float[3] { level, effect[0], effect[1] });
                    sourceEffectDic.Add(source, sourceInfoDic);
                }
            }
            else
            {//缺新effect类型
                // The new source map gets its own comparer, matching the one the top-level map was
                // built with.
                Dictionary<PropertySourceConstants, Dictionary<long, float[]>> sourceEffectDic = new Dictionary<PropertySourceConstants, Dictionary<long, float[]>>(new PropertySourceConstantsComparer());
                Dictionary<long, float[]> sourceInfoDic = new Dictionary<long, float[]>(); ;
                sourceInfoDic.Add(sourceID, new float[3] { level, effect[0], effect[1] });
                sourceEffectDic.Add(source, sourceInfoDic);
                effectDic.Add(effectID, sourceEffectDic);
            }
        }

        // 用于UI刷新
        SendNotification(new EffectUpdateNotication((PropertyConstants)(int)sourceID));
    }

    /// <summary>
    /// 移除指定href类型的指定source的effect
    /// </summary>
    /// <param name="sourceID"></param>
    /// <param name="level"></param>
    /// <param name="source"></param>
    public void removeEffect(long sourceID, int level, PropertySourceConstants source)
    {
        if (level == 0)
        {
            return;
        }

        // The bonus list is rebuilt from the data tables for the given level. A caller must pass
        // the level that was added, or properties that appear only at the other level keep a stale
        // entry.
        List<float[]> effectList = getSourceEffects(sourceID, level, source);

        foreach (float[] effect in effectList)
        {
            PropertyConstants effectID = getEffectID((int)effect[0]);

            if (effectID == PropertyConstants.NONE)
            {
                continue;
            }

            if (effectDic.ContainsKey(effectID))
            {
                Dictionary<PropertySourceConstants, Dictionary<long, float[]>> sourceEffectDic = effectDic[effectID];

                if (sourceEffectDic.ContainsKey(source))
                {
                    // Only the sourceID entry is removed; emptied source maps and property maps
                    // stay in effectDic and simply add nothing to the totals.
                    sourceEffectDic[source].Remove(sourceID);
                }
            }
        }
        // 用于UI刷新
        SendNotification(new EffectUpdateNotication((PropertyConstants)(int)sourceID));
    }

    /// <summary>
    /// Gives the stored value of one source for the property that the effect code names. The entry
    /// counts only if its stored code has the same last-digit parity as the requested code, so a
    /// flat request never returns a percent entry.
    /// </summary>
    private float getEffectValue(int sourceID, int level, PropertySourceConstants source, int effect)
    {
        if (level == 0)
        {
            return 0f;
        }

        PropertyConstants effectID = getEffectID(effect);

        if (effectID == PropertyConstants.NONE)
        {
            return 0f;
        }

        // 0 selects the percent entries and 1 the flat ones, matching getPercent.
        int percent = getPercent(effect);

        return getSourceEffectsValue(sourceID, level, source, effectID, percent);
    }

    public List<float[]> getSourceAllEffects(int sourceID, int level, PropertySourceConstants source)
    {
        if (level == 0)
        {
            // Callers get null rather than an empty list when the level is 0; any other level
            // gives a list, which may be empty.
            return null;
        }

        return getSourceEffects(sourceID, level, source);
    }

    /// <summary>
    ///  斩获的属性直接从GDS 获取
    /// </summary>
    /// <param name="sourceID"></param>
    /// <param name="level"></param>
    /// <param name="source"></param>
    /// <param name="effectID"></param>
    /// <returns></returns>
    public float getSourceEffectsGDSValue(int sourceID, int level, PropertySourceConstants source, PropertyConstants effectID)
    {
        // Unlike the stored-entry readers, this method reads the data tables directly and needs no
        // prior addUpdateEffect. It also ignores whether a code is percent or flat.
        if (level == 0)
        {
            return 0f;
        }

        if (effectID == PropertyConstants.NONE)
        {
            return 0f;
        }

        float value = 0f;

        switch (source)
        {
            case PropertySourceConstants.BUILDING:
                // sourceID is compared with the table ID as given here, whereas getSourceEffects
                // first resolves a building instance to its type ID.
                BuildingLevelGDS buildingLevelGDS = GDSManager.Instance.buildingLevelGDS.Find(b => b.ID == sourceID && b.LEVEL == level);
                // This is an else-if chain, so only the first slot that maps to the property adds
                // its value, even if a later slot maps to it too.
                if (effectID == getEffectID(buildingLevelGDS.EFFECT_1)) { value += buildingLevelGDS.EFFECT_1_VALUE; }
                else if (effectID == getEffectID(buildingLevelGDS.EFFECT_2)) { value += buildingLevelGDS.EFFECT_2_VALUE; }
                else if (effectID == getEffectID(buildingLevelGDS.EFFECT_3)) { value += buildingLevelGDS.EFFECT_3_VALUE; }
                else if (effectID == getEffectID(buildingLevelGDS.EFFECT_4)) { value += buildingLevelGDS.EFFECT_4_VALUE; }
                
                break;
            case PropertySourceConstants.RESEARCH:
                // The research and skill tables are indexed by the ID as a string and then by
                // level, and only the first effect slot is checked.
                ResearchLevelGDS researchLevelGDS = GDSManager.Instance.researchLevelGDS[sourceID.ToString()][level];
                if (effectID == getEffectID(researchLevelGDS.EFFECT_1)) { value += researchLevelGDS.EFFECT_1_VALUE; }
                break;
            case PropertySourceConstants.ALLIANCE_RESEARCH:
                AllianceResearchLevelGDS allianceResearchLevelGDS = GDSManager.Instance.allianceResearchLevelGDS.Find(a => a.ID == sourceID && a.LEVEL == level);
                float[][] effects;
                allianceResearchLevelGDS.ParseEffects(out effects);
                // Every matching alliance-research pair is added, so two entries for one property
                // sum.
                foreach (float[] effect in effects)
                {
                    if (effectID == getEffectID(Convert.ToInt32(effect[0])))
                    {
                        value += effect[1];
                    }
                }
                break;
            case PropertySourceConstants.SKILL:
                SkillLevelGDS skillLevelGDS = GDSManager.Instance.skillLevelGDS[sourceID.ToString()][level];
                if (effectID == getEffectID(skillLevelGDS.EFFECT_1)) { value += skillLevelGDS.EFFECT_1_VALUE; }
                break;
            case PropertySourceConstants.BUFF:
            case PropertySourceConstants.TITLE:
                // Buffs and titles share the buff table and use independent ifs, so every matching
                // slot adds: slots 1 and 3 with values 5 and 10 for one property give 15.
                BuffGDS buffGDS = GDSManager.Instance.buffGDS.Find(b => b.ID == sourceID);
                if (effectID == getEffectID(buffGDS.EFFECT_1)) { value += buffGDS.EFFECT_1_VALUE; }
                if (effectID == getEffectID(buffGDS.EFFECT_2)) { value += buffGDS.EFFECT_2_VALUE; }
                if (effectID == getEffectID(buffGDS.EFFECT_3)) { value += buffGDS.EFFECT_3_VALUE; }
                if (effectID == getEffectID(buffGDS.EFFECT_4)) { value += buffGDS.EFFECT_4_VALUE; }
                if (effectID == getEffectID(buffGDS.EFFECT_5)) { value += buffGDS.EFFECT_5_VALUE; }
                break;
            case PropertySourceConstants.EQUITMENT:
                // Builds a fresh equipment object from the ID, unlike getSourceEffects, which
                // looks up the player's own equipment. Only the first matching material buff is
                // counted.
                GKClient.EquipVO equipVO = new GKClient.EquipVO(sourceID, 0, null, null, 0L, 0);
                foreach (float[] mb in equipVO.MATERIAL_BUFFS)
                {
                    if (effectID == getEffectID(Convert.ToInt32(mb[0])))
                    {
                        value += mb[1];
                        break;
                    }
                }
                break;
            case PropertySourceConstants.EQUITMENT_SET:
                EquipSetGDS equipSetGDS = GDSManager.Instance.equipSetGDS.Find(e => e.EQUIP_SET_ID == sourceID);
                if (equipSetGDS != null)
                {
                    float[][] setBuff;
                    // The level picks the set bonus tier: 6 uses the six-piece bonus, 4 the
                    // four-piece bonus, and any other level the two-piece bonus.
                    if (level == 6)
                    {
                        setBuff = EquipProxy.Instance.getSetBuff6(equipSetGDS);
                    }
                    else if (level == 4)
                    {
                        setBuff = EquipProxy.Instance.getSetBuff4(equipSetGDS);
                    }
                    else
                    {
                        setBuff = EquipProxy.Instance.getSetBuff2(equipSetGDS);
                    }

                    foreach (float[] sb in setBuff)
                    {
                        if (effectID == getEffectID(Convert.ToInt32(sb[0])))
                        {
                            value += sb[1];
                            break;
                        }
                    }
                }

                break;
            case PropertySourceConstants.GEM:
                //获得宝石属性，传进来的参数是EQUIP_ID
                equipVO = EquipProxy.Instance.getPlayerEquipVO(sourceID);
                if (equipVO != null)
                {
                    int[] gems = equipVO.Gems;
                    foreach (int gemID in gems)
                    {
                        // Gem IDs of zero or below mark empty sockets and are skipped.
                        if (gemID <= 0)
                            continue;
                        EquipGemGDS gemGDS = GDSManager.Instance.equipGemGDS.Find(g => g.GEM_ID == gemID);
                        if (gemGDS != null)
                        {
                            gemGDS.ParseGemBuff(out effects);
                            foreach (float[] gemBuff in effects)
                            {
                                // Each gem adds at most its first matching buff, but several gems
                                // can each add to the same property.
                                if (effectID == getEffectID((int)gemBuff[0]))
                                {
                                    value += gemBuff[1];
                                    break;
                                }
                            }
                        }
                        else
                        {
                            Debug.Log("GEM GDS: " + gemID + "is not exist!");
                        }


                    }
                }
                else
                {
                    Debug.Log("GEM buff: " + sourceID + "is not exist!");
                }

                break;
            case PropertySourceConstants.RUNE_SET:
                // The rune set comes from the rune proxy's live list, not from a data table; if
                // the ID is missing, the method returns 0.
                GKClient.RuneSet runeSet = RuneProxy.Instance.runeSetList.Find(s => s.id == sourceID);
                if (runeSet != null)
                {
                    foreach (KeyValuePair<int, float> pair in runeSet.buffDic)
                    {
                        if (effectID == getEffectID(pair.Key))
                        {
                            value += pair.Value;
                            break;
                        }
                    }
                }
                break;
            case PropertySourceConstants.DRAGON_SKILL:
                // The dragon skill table is indexed from zero, so level 1 reads index 0.
                int skillLevelIndex = level - 1;
                Dictionary<int, float> dragonSkillBuffDic = DragonProxy.Instance.buffDic(GDSManager.Instance.dragonSkillGDS, sourceID, skillLevelIndex);
                foreach (KeyValuePair<int, float> pair in dragonSkillBuffDic)
                {
                    if (effectID == getEffectID(pair.Key))
                    {
                        value += pair.Value;
                        break;
                    }
                }
                break;
            case PropertySourceConstants.DRAGON_STEP:
                // The level packs stage and step as stage * 10 + step: level 23 means stage 2,
                // step 3. A negative level gives a negative step, and that case is skipped.
                int stage = level / 10;
                int step = level % 10;
                if (step >= 0)
                {
                    DragonStepGDS dragonStepGDS = GDSManager.Instance.dragonStepGDS.Find(d => d.DRAGON_TYPE == sourceID && d.STAGE == stage && d.STEP == step);
                    if (dragonStepGDS != null)
                    {
                        float[][] effectTable;
                        dragonStepGDS.ParseEffects(out effectTable);
                        if (effectTable != null)
                            foreach (float[] effectData in effectTable)
                            {
                                if (effectID == getEffectID((int)effectData[0]))
                                {
                                    value += effectData[1];
                                    break;
                                }
                            }
                    }
                }
                break;
            case PropertySourceConstants.DRAGON_LEVEL:
                if (level > 0)
                {
                    // The dragon level table is matched on dragon type and exact level, and a
                    // missing row contributes nothing.
                    DragonGDS dragonGDS = GDSManager.Instance.dragonGDS.Find(d => d.DRAGON_TYPE == sourceID && d.DRAGON_LEVEL == level);
                    if (dragonGDS != null)
                    {
                        float[][] effectTable;
                        dragonGDS.ParseEffects(out effectTable);
                        if (effectTable != null)
                            foreach (float[] effectData in effectTable)
                            {
                                if (effectID == getEffectID((int)effectData[0]))
                                {
                                    value += effectData[1];
                                    break;
                                }
                            }
                    }
                }
                break;
            // VIP bonuses are not kept here. GetBuff reads them from VIPProxy.
            case PropertySourceConstants.VIP:
                break;
        }

        return value;
    }



    /// <summary>
    /// 获取源的effect列表
    /// </summary>
    /// <param name="sourceID"></param>
    /// <param name="level"></param>
    /// <param name="source"></param>
    /// <returns>[effect1(int), value1(float), effect2,value2,...]</returns>
    private List<float[]> getSourceEffects(long sourceID, int level, PropertySourceConstants source)
    {
        // Builds the list that addUpdateEffect and removeEffect file and unfile. Each item starts
        // with the raw code as a float, followed by the value.
        List<float[]> effectData = new List<float[]>();

        int typeID = 0;

        switch (source)
        {
            case PropertySourceConstants.BUILDING:
                // For buildings, sourceID is a building instance in the city. It is resolved to
                // its type ID because the level table is keyed by type.
                typeID = CityProxy.Instance.City.FindBuildingById(sourceID).type_id;
                BuildingLevelGDS buildingLevelGDS = GDSManager.Instance.buildingLevelGDS.Find(b => b.ID == typeID && b.LEVEL == level);
                if (getEffectID(buildingLevelGDS.EFFECT_1) != PropertyConstants.NONE && buildingLevelGDS.EFFECT_1_VALUE != 0)
                {
                    // Each of the four slots is added only if its code maps to a property and its
                    // value is non-zero, so an unused slot adds nothing.
                    effectData.Add(new float[2] { buildingLevelGDS.EFFECT_1, buildingLevelGDS.EFFECT_1_VALUE });
                }

                if (getEffectID(buildingLevelGDS.EFFECT_2) != PropertyConstants.NONE && buildingLevelGDS.EFFECT_2_VALUE != 0)
                {
                    effectData.Add(new float[2] { buildingLevelGDS.EFFECT_2, buildingLevelGDS.EFFECT_2_VALUE });
                }

                if (getEffectID(buildingLevelGDS.EFFECT_3) != PropertyConstants.NONE && buildingLevelGDS.EFFECT_3_VALUE != 0)
                {
                    effectData.Add(new float[2] { buildingLevelGDS.EFFECT_3, buildingLevelGDS.EFFECT_3_VALUE });
                }

                if (getEffectID(buildingLevelGDS.EFFECT_4) != PropertyConstants.NONE && buildingLevelGDS.EFFECT_4_VALUE != 0)
                {
                    effectData.Add(new float[2] { buildingLevelGDS.EFFECT_4, buildingLevelGDS.EFFECT_4_VALUE });
                }
                break;
            case PropertySourceConstants.RESEARCH:
                ResearchLevelGDS researchLevelGDS = GDSManager.Instance.researchLevelGDS[sourceID.ToString()][level];
                if (getEffectID(researchLevelGDS.EFFECT_1) != PropertyConstants.NONE && researchLevelGDS.EFFECT_1_VALUE != 0f)
                {
                    effectData.Add(new float[2] { researchLevelGDS.EFFECT_1, researchLevelGDS.EFFECT_1_VALUE });
                }
                break;
            case PropertySourceConstants.ALLIANCE_RESEARCH:
                AllianceResearchLevelGDS allianceResearchLevelGDS = GDSManager.Instance.allianceResearchLevelGDS.Find(a => a.ID == sourceID && a.LEVEL == level);
                float[][] effects;
                allianceResearchLevelGDS.ParseEffects(out effects);
                foreach(float[] effect in effects)
                {
                    if (getEffectID((int)effect[0]) != PropertyConstants.NONE && effect[1] != 0f)
                    {
                        // The parsed table arrays are added as they are, not copied. Callers that
                        // keep them must copy, as addUpdateEffect does.
                        effectData.Add(effect);
                    }
                }
                break;
            case PropertySourceConstants.SKILL:
                SkillLevelGDS skillLevelGDS = GDSManager.Instance.skillLevelGDS[sourceID.ToString()][level];
                if (getEffectID(skillLevelGDS.EFFECT_1) != PropertyConstants.NONE && skillLevelGDS.EFFECT_1_VALUE != 0f)
                {
                    effectData.Add(new float[2] { skillLevelGDS.EFFECT_1, skillLevelGDS.EFFECT_1_VALUE });
                }
                break;
            case PropertySourceConstants.BUFF:
            case PropertySourceConstants.TITLE:
                BuffGDS buffGDS = GDSManager.Instance.buffGDS.Find(b => b.ID == sourceID);
                if (getEffectID(buffGDS.EFFECT_1) != PropertyConstants.NONE && buffGDS.EFFECT_1_VALUE != 0)
                {
                    effectData.Add(new float[2] { buffGDS.EFFECT_1, buffGDS.EFFECT_1_VALUE });
                }

                if (getEffectID(buffGDS.EFFECT_2) != PropertyConstants.NONE && buffGDS.EFFECT_2_VALUE != 0)
                {
                    effectData.Add(new float[2] { buffGDS.EFFECT_2, buffGDS.EFFECT_2_VALUE });
                }

                if (getEffectID(buffGDS.EFFECT_3) != PropertyConstants.NONE && buffGDS.EFFECT_3_VALUE != 0)
                {
                    effectData.Add(new float[2] { buffGDS.EFFECT_3, buffGDS.EFFECT_3_VALUE });
                }

                if (getEffectID(buffGDS.EFFECT_4) != PropertyConstants.NONE && buffGDS.EFFECT_4_VALUE != 0)
                {
                    effectData.Add(new float[2] { buffGDS.EFFECT_4, buffGDS.EFFECT_4_VALUE });
                }

                if (getEffectID(buffGDS.EFFECT_5) != PropertyConstants.NONE && buffGDS.EFFECT_5_VALUE != 0)
                {
                    effectData.Add(new float[2] { buffGDS.EFFECT_5, buffGDS.EFFECT_5_VALUE });
                }
                break;
            case PropertySourceConstants.EQUITMENT:
                // Uses the player's own equipment object, so a piece that is not in the player's
                // equipment yields an empty list.
                GKClient.EquipVO equipVO = EquipProxy.Instance.getPlayerEquipVO(sourceID);
                if (equipVO != null)
                {
                    foreach (float[] mb in equipVO.MATERIAL_BUFFS)
                    {
                        if (getEffectID(Convert.ToInt32(mb[0])) != PropertyConstants.NONE && mb[1] != 0f)
                        {
                            effectData.Add(mb);
                        }
                    }
                }
                break;
            case PropertySourceConstants.EQUITMENT_SET:
                EquipSetGDS equipSetGDS = GDSManager.Instance.equipSetGDS.Find(e => e.EQUIP_SET_ID == sourceID);
                if (equipSetGDS != null)
                {
                    float[][] setBuff;
                    // The same 6, 4 and other tiers as in getSourceEffectsGDSValue select which
                    // set bonus is read.
                    if (level == 6)
                    {
                        setBuff = EquipProxy.Instance.getSetBuff6(equipSetGDS);
                    }
                    else if (level == 4)
                    {
                        setBuff = EquipProxy.Instance.getSetBuff4(equipSetGDS);
                    }
                    else
                    {
                        setBuff = EquipProxy.Instance.getSetBuff2(equipSetGDS);
                    }

                    foreach (float[] sb in setBuff)
                    {
                        if (getEffectID(Convert.ToInt32(sb[0])) != PropertyConstants.NONE && sb[1] != 0f)
                        {
                            effectData.Add(sb);
                        }
                    }
                }

                break;
            case PropertySourceConstants.GEM:
                //获得宝石属性，传进来的参数是EQUIP_ID
                equipVO = EquipProxy.Instance.getPlayerEquipVO(sourceID);
                if (equipVO != null)
                {
                    int[] gems = equipVO.Gems;
                    foreach (int gemID in gems)
                    {
                        // Empty sockets, with a gem ID of zero or below, are skipped. A missing
                        // gem row is only logged, and the other gems still contribute.
                        if (gemID <= 0)
                            continue;
                        EquipGemGDS gemGDS = GDSManager.Instance.equipGemGDS.Find(g => g.GEM_ID == gemID);
                        if (gemGDS != null)
                        {
                            gemGDS.ParseGemBuff(out effects);
                            foreach (float[] gemBuff in effects)
                            {
                                if (getEffectID((int)gemBuff[0]) != PropertyConstants.NONE && gemBuff[1] != 0f)
                                {
                                    effectData.Add(gemBuff);
                                }
                            }
                        }
                        else
                        {
                            Debug.Log("GEM GDS: " + gemID + "is not exist!");
                        }
                        

                    }
                }
                else
                {
                    Debug.Log("GEM buff: " + sourceID + "is not exist!");
                }

                break;
            case PropertySourceConstants.RUNE_SET:
                GKClient.RuneSet runeSet = RuneProxy.Instance.runeSetList.Find(s => s.id == sourceID);
                if (runeSet != null)
                {
                    foreach (KeyValuePair<int, float> pair in runeSet.buffDic)
                    {
                        if (getEffectID(pair.Key) != PropertyConstants.NONE && pair.Value != 0f)
                        {
                            // Rune and dragon skill maps hold integer codes; they are widened to
                            // floats here so that every item has the same [code, value] shape.
                            effectData.Add(new float[2] { pair.Key, pair.Value });
                        }
                    }
                }
                break;
            case PropertySourceConstants.DRAGON_SKILL:
                int skillLevelIndex = level - 1;
                Dictionary<int, float> dragonSkillBuffDic = DragonProxy.Instance.buffDic(GDSManager.Instance.dragonSkillGDS, sourceID, skillLevelIndex);
                foreach (KeyValuePair<int, float> pair in dragonSkillBuffDic)
                {
                    if (getEffectID(pair.Key) != PropertyConstants.NONE && pair.Value != 0f)
                    {
                        effectData.Add(new float[2] { pair.Key, pair.Value });
                    }
                }
                break;
            case PropertySourceConstants.DRAGON_STEP:
                // Same stage and step unpacking as in getSourceEffectsGDSValue: level 47 looks up
                // stage 4, step 7.
                int stage = level / 10;
                int step = level % 10;
                if (step >= 0)
                {
                    DragonStepGDS dragonStepGDS = GDSManager.Instance.dragonStepGDS.Find(d => d.DRAGON_TYPE == sourceID && d.STAGE == stage && d.STEP == step);
                    if (dragonStepGDS != null)
                    {
                        float[][] effectTable;
                        dragonStepGDS.ParseEffects(out effectTable);
                        if (effectTable != null)
                            foreach (float[] effect in effectTable)
                            {
                                if (getEffectID((int)effect[0]) != PropertyConstants.NONE && effect[1] != 0)
                                {
                                    effectData.Add(new float[2] { effect[0], effect[1] });
                                }
                            }
                    }
                }
                break;
            case PropertySourceConstants.DRAGON_LEVEL:
                if (level > 0)
                {
                    DragonGDS dragonGDS = GDSManager.Instance.dragonGDS.Find(d => d.DRAGON_TYPE == sourceID && d.DRAGON_LEVEL == level);
                    if (dragonGDS != null)
                    {
                        float[][] effectTable;
                        dragonGDS.ParseEffects(out effectTable);
                        if (effectTable != null)
                            foreach (float[] effect in effectTable)
                            {
                                if (getEffectID((int)effect[0]) != PropertyConstants.NONE && effect[1] != 0)
                                {
                                    effectData.Add(new float[2] { effect[0], effect[1] });
                                }
                            }
                    }
                }
                break;
            case PropertySourceConstants.VIP:
                // VIP sources produce no entries; GetBuff adds VIP bonuses separately.
                break;
        }

        return effectData;
    }

    /// <summary>
    /// Walks property, then source kind, then sourceID. The entry counts only when the last-digit
    /// parity of its stored code equals percent. The level argument plays no part in the lookup.
    /// </summary>
    private float getSourceEffectsValue(long sourceID, int level, PropertySourceConstants source, PropertyConstants effectID, int percent)
    {
        float value = 0f;

        if (effectDic.ContainsKey(effectID))
        {
            Dictionary<PropertySourceConstants, Dictionary<long, float[]>> sourceEffectDic = effectDic[effectID];

            if (sourceEffectDic.ContainsKey(source))
            {
                Dictionary<long, float[]> sourceInfoDic = sourceEffectDic[source];

                if (sourceInfoDic.ContainsKey(sourceID) && getPercent((int)sourceInfoDic[sourceID][1]) == percent)
                {
                    value += sourceInfoDic[sourceID][2];

                    // Equipment entries also get their slot and general equipment boosts, applied
                    // with the stored value as the base. A weapon entry of 50 with a 10% weapon
                    // boost therefore yields 50 + 5.
                    if (source == PropertySourceConstants.EQUITMENT)
                    {
                        value += getEquipEffectValue(sourceID, sourceInfoDic[sourceID][2]);
                    }
                }
            }
        }

        return value;
    }


    #region 取effect类型和原始加值
    /// <summary>
    /// Like getEffectID for large codes: 1234561 gives 123456. Codes of 999999 or below are cast
    /// unchanged instead of becoming NONE; GetIcoPath relies on this.
    /// </summary>
    public PropertyConstants GetProperyEnum(int effect)
    {
        if (effect > 999999)
        {
            return (PropertyConstants)(effect / 10);
        }

        return (PropertyConstants)effect;
    }

    /// <summary>
    /// Only codes above 999999 carry a property. The last digit is dropped by integer division, so
    /// 1234560 and 1234561 both give property 123456.
    /// </summary>
    public PropertyConstants getEffectID(int effect)
    {
        if (effect > 999999)
        {
            return (PropertyConstants)(effect / 10);
        }

        return PropertyConstants.NONE;
    }


    /// <summary>
    /// 0为百分比
    /// </summary>
    /// <param name="effect"></param>
    /// <returns></returns>
    public int getPercent(int effect)
    {
        // Parity of the whole code: 1234560 gives 0 (percent), 1234561 gives 1 (flat). C# keeps
        // the sign of the dividend, so a negative odd code would give -1 and match neither kind.
        return effect % 2;
    }
    #endregion

    #region 取effect总值
    /// <summary>
    /// 获取effect总量
    /// </summary>
    /// <param name="effectID"></param>
    /// <param name="percent"></param>
    /// <returns></returns>
    public float getEffectTotalValue(PropertyConstants effectID, int percent)
    {
        // Sums every stored source of the property, filtered by percent or flat. A property with
        // no entries gives 0.
        float value = 0f;

        if (effectDic.ContainsKey(effectID))
        {
            Dictionary<PropertySourceConstants, Dictionary<long, float[]>> sourceEffectDic = effectDic[effectID];

            foreach (KeyValuePair<PropertySourceConstants, Dictionary<long, float[]>> pair in sourceEffectDic)
            {
                PropertySourceConstants source = pair.Key;
                Dictionary<long, float[]> sourceInfoDic = pair.Value;

                foreach (KeyValuePair<long, float[]> pair2 in sourceInfoDic)
                {
                    // Slot 0 of the entry supplies its stored level. Equipment entries include
                    // their equipment boosts through getSourceEffectsValue.
                    value += getSourceEffectsValue(pair2.Key, (int)pair2.Value[0], source, effectID, percent);
                }
            }
        }

        return value;
    }
    #endregion

    /// <summary> 获取指定属性效果 </summary>
    public float GetProperty(PropertyConstants property, float baseVal)
    {
        // Example for an ordinary property: base 100, 20% and +5 flat give a buff of 25, so this
        // returns 125. For speed properties the buff is negative, so the result is a reduced time.
        return baseVal + GetBuff(property, baseVal);
    }
    public float GetBuff(PropertyConstants property, float baseVal = 0f)
    {
        // Percent entries are summed separately from flat ones because getPropertyValue scales
        // only the percent total by the base.
        float percentTotal = getEffectTotalValue(property, 0);
        float flatTotal = getEffectTotalValue(property, 1);
        float val = getPropertyValue(property, baseVal, percentTotal, flatTotal);

        // A specific property such as FOOD_INCOME also collects the bonuses of its group property,
        // RESOURCE_INCOME here. Other properties have no group.
        PropertyConstants relevantP = getRelevantProperty(property);

        if (VIPProxy.Instance.isVipActive())
        {
            // The VIP bonus needs both an active VIP state and a service row for the player's
            // current VIP level; if either is missing, no VIP amount is added.
            VIPServiceGDS vipService = GDSManager.Instance.vipServiceGDS.Find(v => v.VIP_LV == PlayerProxy.Instance.VIP);
            if (vipService != null)
            {
                val += VIPProxy.Instance.getVIPPropertyBonus(property, baseVal, vipService);
                if (relevantP != PropertyConstants.NONE)
                {
                    val += VIPProxy.Instance.getVIPPropertyBonus(relevantP, baseVal, vipService);
                }
            }
        }

        if (relevantP != PropertyConstants.NONE)
        {
            percentTotal = getEffectTotalValue(relevantP, 0);
            flatTotal = getEffectTotalValue(relevantP, 1);

            // The group bonus is computed on the same base and added to the specific one, so 10%
            // food income plus 5% resource income on base 100 gives 15.
            val += getPropertyValue(relevantP, baseVal, percentTotal, flatTotal);
        }

        return val;
    }

    public float GetAbsBuff(PropertyConstants property, float baseVal)
    {
        // Speed buffs come out negative (time removed); this returns the size, so 100 with 25%
        // speed gives 20.
        return (Mathf.Abs(GetBuff(property, baseVal)));
    }


    /// <summary>
    /// Computes the bonus of one registered source alone, from its stored entry rather than from
    /// the data tables.
    /// </summary>
    public float getSourceAppointBuff(long sourceID, int level, PropertySourceConstants source, PropertyConstants effectID, float baseValue)
    {
        if (level == 0)
        {
            return 0f;
        }

        if (effectID == PropertyConstants.NONE)
        {
            return 0f;
        }

        float percentValue = getSourceEffectsValue(sourceID, level, source, effectID, 0);
        float flatValue = getSourceEffectsValue(sourceID, level, source, effectID, 1);
        float value = getPropertyValue(effectID, baseValue, percentValue, flatValue);

        // add gem effect to normal equip
        if (source == PropertySourceConstants.EQUITMENT)
        {
            // Gems are filed under the equipment ID, so the same sourceID reaches the gem entry.
            // The level passed here is not part of the lookup.
            PropertySourceConstants source2 = PropertySourceConstants.GEM;
            percentValue = getSourceEffectsValue(sourceID, 1, source2, effectID, 0);
            flatValue = getSourceEffectsValue(sourceID, 1, source2, effectID, 1);
            value += getPropertyValue(effectID, baseValue, percentValue, flatValue);
        }


        return value;
    }

    /// <summary>
    /// 获取effect的实际值
    /// </summary>
    /// <param name="property"></param>
    /// <param name="baseValue"></param>
    /// <param name="percent"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    private float getPropertyValue(PropertyConstants property, float baseValue, float percent, float value)
    {
        // The base passes through getBaseValue unchanged.
        float val = getBaseValue(baseValue);

        switch (property)
        {
            case PropertyConstants.BUILDING_SPEED:
            case PropertyConstants.RESEARCH_SPEED:
            case PropertyConstants.FORGING_SPEED:
            case PropertyConstants.HEALING_SPEED:
            case PropertyConstants.TRAINING_SPEED:
            case PropertyConstants.INFANTRY_TRAINING_SPEED:
            case PropertyConstants.ARCHER_TRAINING_SPEED:
            case PropertyConstants.CAVALRY_TRAINING_SPEED:
            case PropertyConstants.VEHICLE_TRAINING_SPEED:
            case PropertyConstants.TRAP_BUILD_SPEED:
                // For speed properties, the percent shortens time and the flat value is subtracted
                // from it. Base 100 at 25% gives 100 / 1.25 = 80, so the result is -20; with 5
                // flat as well, it is -25.
                val = timeCalculate(val, percent) - val - value;
                break;
            default:
                // For all other properties, the percent total applies to the base and the flat
                // total is added: base 200, 10% and +3 give 23.
                val = val * percent * 0.01f + value;
                if(property == PropertyConstants.TRAINING_VOLUME)
                {
                    // TRAINING_VOLUME also adds the starting volume from PlayerInit. Any caller
                    // asking for it, including the group lookup in GetBuff, gets it again.
                    val += PlayerInit.TRAINING_VOLUME;
                }
                break;
        }

        return val;
    }

    /// <summary>
    /// Handles a single code and value pair. The code's last digit decides whether the value is
    /// passed as a percent or as a flat amount.
    /// </summary>
    public float getAppointEffectValue(int effect, float value, float baseValue)
    {
        PropertyConstants property = getEffectID(effect);

        if (property == PropertyConstants.NONE)
        {
            return 0f;
        }

        float val = 0f;

        int percent = getPercent(effect);

        if (percent == 0)
        {
            // Code 1234560 with value 10 on base 200 is a percent, so an ordinary property yields
            // 20.
            val = getPropertyValue(property, baseValue, value, 0f);
        }
        else
        {
            val = getPropertyValue(property, baseValue, 0f, value);
        }

        return val;
    }

    /// <summary>
    /// Maps each specific resource, training speed or training volume property to its group
    /// property. Any other property gets NONE, and GetBuff then adds no group bonus.
    /// </summary>
    public PropertyConstants getRelevantProperty(PropertyConstants property)
    {

        PropertyConstants p = PropertyConstants.NONE;

        if (property == PropertyConstants.FOOD_INCOME
            || property == PropertyConstants.WOOD_INCOME
            || property == PropertyConstants.STONE_INCOME
            || property == PropertyConstants.ORE_INCOME)
        {
            p = PropertyConstants.RESOURCE_INCOME;
        }
        else if (property == PropertyConstants.FOOD_PROTECTION
            || property == PropertyConstants.WOOD_PROTECTION
            || property == PropertyConstants.STONE_PROTECTION
            || property == PropertyConstants.ORE_PROTECTION)
        {
            p = PropertyConstants.RESOURCE_PROTECTION;
        }
        else if (property == PropertyConstants.FOOD_GETHERING_SPEED
            || property == PropertyConstants.WOOD_GETHERING_SPEED
            || property == PropertyConstants.STONE_GETHERING_SPEED
            || property == PropertyConstants.ORE_GETHERING_SPEED
            || property == PropertyConstants.GOLD_GETHERING_SPEED)
        {
            p = PropertyConstants.RESOURCE_GETHERING_SPEED;
        }
        else if (property == PropertyConstants.INFANTRY_TRAINING_SPEED
            || property == PropertyConstants.ARCHER_TRAINING_SPEED
            || property == PropertyConstants.CAVALRY_TRAINING_SPEED
            || property == PropertyConstants.VEHICLE_TRAINING_SPEED)
        {
            p = PropertyConstants.TRAINING_SPEED;
        }
        else if (property == PropertyConstants.INFANTRY_TRAINING_VOLUME
            || property == PropertyConstants.ARCHER_TRAINING_VOLUME
            || property == PropertyConstants.CAVALRY_TRAINING_VOLUME
            || property == PropertyConstants.VEHICLE_TRAINING_VOLUME)
        {
            p = PropertyConstants.TRAINING_VOLUME;
        }
        else if (property == PropertyConstants.FOOD_CAPACITY
            || property == PropertyConstants.WOOD_CAPACITY
            || property == PropertyConstants.STONE_CAPACITY
            || property == PropertyConstants.ORE_CAPACITY)
        {
            p = PropertyConstants.RESOURCE_CAPACITY;
        }

        return p;
    }

    private float getBaseValue(float baseVal)
    {
        return baseVal;
    }
    #region toolTip
    public string GetIcoPath(int effectId, PropertySourceConstants source)
    {
        // Builds a resource path from the lowercase source name and the property number. Code
        // 1234561 with source BUILDING gives "Textures/Property/building/123456".
        string basepath = "Textures/Property/";
        return basepath + source.ToString().ToLower() + "/" + (int)GetProperyEnum(effectId);
    }
    #endregion
    public float getRallyJoinSpeedProperty(float baseVal)
    {
        return GetProperty(PropertyConstants.TROOP_MARCH_SPEED, baseVal);
    }

    public float getTroopMarchSpeedProperty(float baseVal)
    {
        // Takes the troop march value and subtracts what the alliance research proxy reports for
        // the same base.
        return getRallyJoinSpeedProperty(baseVal) - AllianceResearchProxy.Instance.getAllianceTroopMarchSpeedValue(baseVal);
    }

    public float getAllianceResHelpSpeedProperty(float baseVal)
    {
        // Starts from the march value, which already has the alliance march amount removed, and
        // adds the alliance help amount instead.
        return getTroopMarchSpeedProperty(baseVal) + AllianceResearchProxy.Instance.getAllianceSourceHelpSpeedValue(baseVal);
    }


    /// <summary>
    /// 获取装备效果
    /// </summary>
    /// <returns></returns>
    private float getEquipEffectValue(long sourceID, float effectValue)
    {
        // The player may not own this equipment. A null result is passed on, and the overload then
        // applies only the general equipment boost.
        GKClient.EquipVO equipVO = EquipProxy.Instance.getPlayerEquipVO(sourceID);
        return getEquipEffectValue(equipVO, effectValue);
    }

    /// <summary>
    /// 获取装备效果
    /// </summary>
    /// <returns></returns>
    public float getEquipEffectValue(GKClient.EquipVO equipVO, float effectValue)
    {
        // Returns only the extra amount; effectValue acts as the base that the slot and general
        // boosts apply to. With a weapon value of 50, a 10% weapon boost and a 20% general boost,
        // it returns 5 + 10 = 15.
        float value = 0f;
        float percentTotal = 0f;
        float flatTotal = 0f;
        PropertyConstants property = PropertyConstants.NONE;

        if (equipVO != null)
        {
            // An equipment type with no case here leaves property at NONE, so no slot boost is
            // added.
            switch (equipVO.equipmentGDS.EQUIP_TYPE)
            {
                case (int)EquipTypeConstants.WEAPON:
                    property = PropertyConstants.WEAPONS_PROPERTY;
                    break;
                case (int)EquipTypeConstants.HELMET:
                    property = PropertyConstants.HELMETS_PROPERTY;
                    break;
                case (int)EquipTypeConstants.ARMOR:
                    property = PropertyConstants.ARMOR_PROPERTY;
                    break;
                case (int)EquipTypeConstants.ARMOR_SET:
                    property = PropertyConstants.LEGARMOR_PROPERTY;
                    break;
                case (int)EquipTypeConstants.FOOT_ARMOR:
                    property = PropertyConstants.FOOTARMOR_PROPERTY;
                    break;
                case (int)EquipTypeConstants.ACCESSORIES:
                    property = PropertyConstants.ACCESSORIES_PROPERTY;
                    break;
            }

            if (property != PropertyConstants.NONE)
            {
                percentTotal = getEffectTotalValue(property, 0);
                flatTotal = getEffectTotalValue(property, 1);
                value += getPropertyValue(property, effectValue, percentTotal, flatTotal);
            }
        }

        // Special equipment gets its slot boost but not the general equipment boost; a null
        // equipment object gets only the general boost.
        if (equipVO == null || !equipVO.isSpecialEquip)
        {
            //通用装备
            property = PropertyConstants.EQUIP_PROPERTY;
            percentTotal = getEffectTotalValue(property, 0);
            flatTotal = getEffectTotalValue(property, 1);
            value += getPropertyValue(property, effectValue, percentTotal, flatTotal);
        }

        return value;
    }

    #region 属性计算
    /// <summary>
    /// 效率时间计算公式，根据原始效率值计算最终时间,百分比这样计算不差分母0
    /// </summary>
    /// <param name="baseValue"></param>
    /// <param name="percent"></param>
    /// <returns></returns>
    public float timeCalculate(float baseValue, float percent)
    {
        // A 100% speed bonus halves the time (100 / 2 = 50) and 0% leaves it unchanged. The time
        // shrinks more slowly as the percent grows and never reaches zero for positive percents.
        return baseValue / (1 + percent * 0.01f);
    }

    #endregion

}
