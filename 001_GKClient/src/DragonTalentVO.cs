/*
 * Combines one dragon talent's static config with the dragon's live talent state for display. The
 * constructor looks up the talent's entry in the dragon's talentEffects, keyed by the talent id as
 * a string. Parse turns the matching sub-object into typed fields: resources, a buff, protection
 * or an end time. Getters then work out lock state from the dragon's stage, cooldown from the
 * dragon's talent rows and Settings.ServerTime, and active time from those parsed fields or from
 * DragonProxy flags. Each value is recomputed on every read, so it follows the server clock
 * without a refresh.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SELSAVIO;
using I18N = SELSAVIO.I18N;

public class DragonTalentVO
{

    /// <summary>
    /// Static config row for this talent; its DRAGON_TALENT_ID drives every lookup and switch
    /// below.
    /// </summary>
    public DragonTalentGDS gds;

    public DragonVO dragon;

    /// <summary>
    /// Set by Parse only for HARVEST and never read inside this class; stays null for other
    /// talents.
    /// </summary>
    public PlayerResource resource;

    /// <summary>
    /// Set by Parse only for GATHERING; ActiveTime reads its end_time.
    /// </summary>
    public PlayerBuff buff;

    /// <summary>
    /// Set by Parse only for DEPOT_PROTECT; ActiveTime reads its end_time.
    /// </summary>
    public WareHouseProtect protect;

    /// <summary>
    /// This and the other *EndTime fields are absolute server times filled by Parse; 0 means no
    /// effect was parsed, and ActiveTime then reports 0.
    /// </summary>
    public int battleFuryEndTime;

    public int mudMarchEndTime;

    public int doubleHospitalEndTime;

    public int ImmortalGatheringEndTime;
    
    public int massRallyEndTime;

    public DragonTalentVO(DragonVO dragon, DragonTalentGDS gds)
    {
        this.gds = gds;
        this.dragon = dragon;
        // If talentEffects is null or has no entry for this id, every effect field keeps its
        // default, so timed talents report inactive.
        if (this.dragon.talentEffects != null && this.dragon.talentEffects.ContainsKey(this.gds.DRAGON_TALENT_ID.ToString()))
        {
            object content = this.dragon.talentEffects[this.gds.DRAGON_TALENT_ID.ToString()];
            // A value that is not a dictionary becomes null through the as-cast, and Parse returns
            // at once.
            Parse(content as Dictionary<string, object>);
        }
    }
    public int talent_id
    {
        get{
            return gds.DRAGON_TALENT_ID;
         }
    }

    public string icoPath
    {
        get {
            return DragonProxy.Instance.getDragonTalentIconPath(gds.DRAGON_TALENT_ID);
         }
    }

    public string name
    {
        get {
            return I18N.I18n.T("dragontalent." + gds.DRAGON_TALENT_ID + ".name");
         }
    }

    public string desc
    {
        get {
            return I18N.I18n.T("dragontalent."+gds.DRAGON_TALENT_ID+".desc");
        }
    }

    public bool isLock 
    {
        get
        {
            // The unlock stage is the STAGE of the first nextStepList entry whose UNLOCK_TALENT is
            // this talent. The talent stays locked while the dragon's stage is lower than that.
            int unLockStage = dragon.nextStepList.Find(d => d.UNLOCK_TALENT == gds.DRAGON_TALENT_ID).STAGE;
            return dragon.stage < unLockStage;
        }

    }
    public string reqDesc
    {
        get
        {
            Dictionary<string,object> content = new Dictionary<string, object>();
            // The localized stage name from reqDescSimple fills the "stage" parameter of the
            // unlock template.
            content["stage"] = this.reqDescSimple;
            return I18N.I18n.T("dragontalent.unlock.stage", content);
        }
    }
    public string reqDescSimple
    {
        get
        {
            int unLockStage = dragon.nextStepList.Find(d => d.UNLOCK_TALENT == gds.DRAGON_TALENT_ID).STAGE;
            // The localization key is built from the raw stage number of the same entry that
            // isLock uses.
            return I18N.I18n.T("common.dragonstage." + unLockStage);
        }
    }
    public int LeftTime {
        get {
            int cd = 0;
            // Looks for the talent row whose element 0 is this id and takes element 3 as the
            // cooldown end time. With no match, cd stays 0, the result is negative, and IsCoolDown
            // is false.
            foreach (long[] talent in dragon.talent) {
                if (talent [0] == gds.DRAGON_TALENT_ID) {
                    cd = Convert.ToInt32(talent [3]);
                    break;
                }
            }
            // Seconds of cooldown left; for example, end 1000 and server time 940 give 60. The
            // value goes negative once the cooldown has passed.
            return cd - Settings.ServerTime;
        }
    }

    public float percent {
        get {
            if (IsCoolDown) {
                // Fraction of the cooldown already elapsed. With USE_COOL_DOWN 300 and LeftTime
                // 60, (300 - 60) / 300 = 0.8. The 1f factor forces float division.
                return (gds.USE_COOL_DOWN - LeftTime * 1f) / gds.USE_COOL_DOWN;
            } else {
                return 0;
            }
        }
    }

    public bool IsActive {
        get {
            // Any positive ActiveTime counts, including the sentinel 1 used for flag-style
            // talents.
            return ActiveTime > 0;
        }
    }

    /// <summary>
    /// Remaining active seconds for talents with an end time. For talents whose state comes from a
    /// DragonProxy flag, it is 1 as an on marker. HARVEST and any id not listed here give 0.
    /// </summary>
    public int ActiveTime {
        get {
            int time = 0;
            switch ((DragonTalentID)this.gds.DRAGON_TALENT_ID) {
                case DragonTalentID.HARVEST:
                    time = 0;
                    break;
                case DragonTalentID.GATHERING:
                    if (buff != null) {
                        // Becomes negative after expiry; IsActive treats zero or less as inactive.
                        time = buff.end_time - Settings.ServerTime;
                    }
                    break;
                case DragonTalentID.DEPOT_PROTECT:
                    if (protect != null) {
                        time = protect.end_time - Settings.ServerTime;
                    }
                    break;
                case DragonTalentID.BATTLE_FURY:
                    if (battleFuryEndTime != 0) {
                        time = battleFuryEndTime - Settings.ServerTime;
                    }
                    break;
                case DragonTalentID.INFANTRY_OVERKILL:
                    // The 1 here means "on", not a duration; isShowActiveTime hides the countdown
                    // for these talents.
                    if (DragonProxy.Instance.isInfantrySmartAttackActived()) {
                        time = 1;
                    }
                    break;
                case DragonTalentID.ATTACK_RESCUE:
                    if (DragonProxy.Instance.isAttackRescueActived()) {
                        time = 1;
                    }
                    break;
                case DragonTalentID.MUD_MARCH:
                    if (mudMarchEndTime != 0) {
                        time = mudMarchEndTime - Settings.ServerTime;
                    }
                    break;
                case DragonTalentID.CAVALRY_OVERKILL:
                    if (DragonProxy.Instance.isCavalrySmartAttackActived()) {
                        time = 1;
                    }
                    break;
                case DragonTalentID.MASSACRE:
                    if (DragonProxy.Instance.isMassacreActived()) {
                        time = 1;
                    }
                    break;
                case DragonTalentID.SECRET_SCOUT:
                    if (DragonProxy.Instance.isSecretScoutActived()) {
                        time = 1;
                    }
                    break;
                case DragonTalentID.ARCHER_OVERKILL:
                    if (DragonProxy.Instance.isArcherOverkillActived()) {
                        time = 1;
                    }
                    break;
                case DragonTalentID.DOUBLE_HOSPITAL:
                    if (doubleHospitalEndTime != 0) {
                        time = doubleHospitalEndTime - Settings.ServerTime;
                    }
                    break;
                case DragonTalentID.IMMORTAL_GATHERING:
                    if (ImmortalGatheringEndTime != 0) {
                        time = ImmortalGatheringEndTime - Settings.ServerTime;
                    }
                    break;
                case DragonTalentID.VEHICLE_OVERKILL:
                    if (DragonProxy.Instance.isSiegeOverkillActived()) {
                        time = 1;
                    }
                    break;
                case DragonTalentID.MASS_RALLY:
                    if (massRallyEndTime != 0) {
                        time = massRallyEndTime - Settings.ServerTime;
                    }
                    break;
            }
            return time;
        }
    }

    /// <summary>
    /// Returns false for HARVEST and for every talent whose ActiveTime is only a 1/0 flag, so a
    /// countdown is shown only where ActiveTime is real seconds.
    /// </summary>
    public bool isShowActiveTime {
        get {
            DragonTalentID id = (DragonTalentID)gds.DRAGON_TALENT_ID;
            if (id == DragonTalentID.HARVEST
                || id == DragonTalentID.INFANTRY_OVERKILL
                || id == DragonTalentID.ATTACK_RESCUE
                || id == DragonTalentID.CAVALRY_OVERKILL
                || id == DragonTalentID.MASSACRE
                || id == DragonTalentID.SECRET_SCOUT
                || id == DragonTalentID.ARCHER_OVERKILL
                || id == DragonTalentID.VEHICLE_OVERKILL) {
                return false;
            }
            return true;
        }
    }

    public bool IsCoolDown {
        get {
            return LeftTime > 0;
        }
    }

    /// <summary>
    /// Each talent reads its own key from the effect payload. Three talents share "talent_buffs",
    /// and MUD_MARCH and IMMORTAL_GATHERING borrow WareHouseProtect only for its end_time. Talents
    /// not listed leave all effect fields unset.
    /// </summary>
    private void Parse(Dictionary<string, object> content) {
        if (content == null) {
            return;
        }
        Dictionary<string, object> talentContent = null;
        switch ((DragonTalentID)this.gds.DRAGON_TALENT_ID) {
            case DragonTalentID.HARVEST:
                talentContent = content ["player_resource"] as Dictionary<string, object>;
                resource = GetContent<PlayerResource>(talentContent);
                break;
            case DragonTalentID.GATHERING:
                talentContent = content ["player_buff"] as Dictionary<string, object>;
                buff = GetContent<PlayerBuff>(talentContent);
                break;
            case DragonTalentID.DEPOT_PROTECT:
                talentContent = content ["warehouse_protect"] as Dictionary<string, object>;
                protect = GetContent<WareHouseProtect>(talentContent);
                break;
            case DragonTalentID.BATTLE_FURY:
                talentContent = content ["talent_buffs"] as Dictionary<string, object>;
                battleFuryEndTime = this.GetContent<TalentBuffs>(talentContent).end_time;
                break;
            case DragonTalentID.MUD_MARCH:
                talentContent = content ["mud_march"] as Dictionary<string, object>;
                mudMarchEndTime = this.GetContent<WareHouseProtect>(talentContent).end_time;
                break;
            case DragonTalentID.DOUBLE_HOSPITAL:
                talentContent = content ["talent_buffs"] as Dictionary<string, object>;
                doubleHospitalEndTime = this.GetContent<TalentBuffs>(talentContent).end_time;
                break;
            case DragonTalentID.IMMORTAL_GATHERING:
                talentContent = content ["talent_effect_job"] as Dictionary<string, object>;
                ImmortalGatheringEndTime = this.GetContent<WareHouseProtect>(talentContent).end_time;
                break;
            case DragonTalentID.MASS_RALLY:
                talentContent = content ["talent_buffs"] as Dictionary<string, object>;
                massRallyEndTime = this.GetContent<TalentBuffs>(talentContent).end_time;
                break;
        }
    }


    /// <summary>
    /// Serializes the sub-dictionary back to JSON and deserializes it into T, which converts
    /// loosely typed payload values into a typed object.
    /// </summary>
    private T GetContent<T>(Dictionary<string, object> content) {
        string jsonStr =JsonUtil.ToJson(content);
        return JsonUtil.ToObject<T>(jsonStr);
    }

    /// <summary>
    /// PlayerResource, PlayerBuff, WareHouseProtect and TalentBuffs are the target shapes for
    /// GetContent.
    /// </summary>
    public class PlayerResource {
        public int wood;
        public int stone;
        public int ore;
        public int food;
    }

    public class PlayerBuff {
        public int type;
        public int sub_type;
        public int status;
        public int start_time;
        public int is_show;
        public int end_time;
        public int buff_id;
    }

    public class WareHouseProtect {
        public int end_time;
    }

    public class TalentBuffs {
        public int end_time;
        public List<PlayerBuff> buff_list;
    }
}
