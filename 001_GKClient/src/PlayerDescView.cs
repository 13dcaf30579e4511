/*
 * Fills a player-profile panel with a power block and a combat-statistics block, each made of
 * caption and value label pairs, and lays the two blocks out. initLocal runs once to remember
 * where both blocks were placed and to set the localized captions. initUI calls initLocal, then
 * either shows both blocks in place or hides the power block and slides the combat block into its
 * slot. initData writes the formatted numbers and points the scroll shadow at the content
 * transform, and setEquipmentPower later patches two of the power values.
 */
using UnityEngine;
using SELSAVIO.I18N;
using GKServer;

public class PlayerDescView : MonoBehaviour
{
    private const int LINE_TITLE = 40;
    private const int LINE_HEIGHT = 30;

    //the power info
    public GameObject Desc_power_panel;
    public UILabel powerTitle;
    public UILabel TotalPower;
    public UILabel LordPower;
    public UILabel TroopPower;
    public UILabel BuildingPower;
    public UILabel SciencePower;
    public UILabel TrapPower;
    public UILabel EquipmentPower;
    public UILabel DragonPower;
    /// <summary>
    /// Each value label pairs with the caption label of the same name above; captions are set in
    /// initLocal, values in initData and setEquipmentPower.
    /// </summary>
    public UILabel TotalPower_value;
    public UILabel LordPower_value;
    public UILabel TroopPower_value;
    public UILabel BuildingPower_value;
    public UILabel SciencePower_value;
    public UILabel TrapPower_value;
    public UILabel EquipmentPower_value;
    public UILabel DragonPower_value;

    //the combat info
    public GameObject Desc_combat_panel;
    public UILabel combatTitle;
    public UILabel BattlesWon;
    public UILabel BattlesLost;
    public UILabel AttacksWon;
    public UILabel AttacksLost;
    public UILabel DefensesWon;
    public UILabel DefensesLost;
    public UILabel VictoryRate;
    public UILabel ScoutCount;
    public UILabel TroopsKilled;
    public UILabel TroopsLost;
    public UILabel TrapsDestroyed;
    public UILabel TrapsLost;
    public UILabel HealedTroops;
    public UILabel MonstersKilled;
    /// <summary>
    /// Combat value labels, written on every initData call no matter whose profile is shown.
    /// </summary>
    public UILabel BattlesWon_value;
    public UILabel BattlesLost_value;
    public UILabel AttacksWon_value;
    public UILabel AttacksLost_value;
    public UILabel DefensesWon_value;
    public UILabel DefensesLost_value;
    public UILabel VictoryRate_value;
    public UILabel ScoutCount_value;
    public UILabel TroopsKilled_value;
    public UILabel TroopsLost_value;
    public UILabel TrapsDestroyed_value;
    public UILabel TrapsLost_value;
    public UILabel HealedTroops_value;
    public UILabel MonstersKilled_value;

    //scroll list
    public Transform content;
    /// <summary>
    /// Scroll shadow whose three position callbacks are assigned in initData; all of them read from
    /// content.
    /// </summary>
    public GKListViewShadow shadow;

    //start pos
    private Vector3 desc_power_pos;
    /// <summary>
    /// Together with desc_power_pos, these are the layout positions captured on the first
    /// initLocal; initUI restores them for the own profile and otherwise reuses desc_power_pos as
    /// the combat block's slot.
    /// </summary>
    private Vector3 desc_combat_pos;

    /// <summary>
    /// Guards initLocal so positions are captured only once, before any initUI call has moved a
    /// panel; capturing again after a non-own layout would record the shifted combat position as
    /// its home, and the own layout could no longer restore it.
    /// </summary>
    private bool isInitLocal = false;

    /// <summary>
    /// The first call records positions and writes captions from I18n.T keys, and later calls
    /// return at once; panel and caption references must be assigned before that first call.
    /// </summary>
    public void initLocal()
    {
        if (isInitLocal) return;
        isInitLocal = true;

        //record the start pos
        desc_power_pos = Desc_power_panel.transform.localPosition;
        desc_combat_pos = Desc_combat_panel.transform.localPosition;

        //power
        powerTitle.text = I18n.T("common.power");
        TotalPower.text = I18n.T("player.desc.totalpower");
        LordPower.text = I18n.T("player.desc.lordpower");
        TroopPower.text = I18n.T("player.desc.trooppower");
        BuildingPower.text = I18n.T("player.desc.buildingpower");
        SciencePower.text = I18n.T("player.desc.sciencepower");
        TrapPower.text = I18n.T("player.desc.trappower");
        EquipmentPower.text = I18n.T("player.desc.equipmentpower");
        DragonPower.text = I18n.T("player.desc.dragonpower");

        //combat
        combatTitle.text = I18n.T("player.desc.combatstats");
        BattlesWon.text = I18n.T("player.desc.battleswon");
        BattlesLost.text = I18n.T("player.desc.battleslost");
        AttacksWon.text = I18n.T("player.desc.attackswon");
        AttacksLost.text = I18n.T("player.desc.attackslost");
        DefensesWon.text = I18n.T("player.desc.defenseswon");
        DefensesLost.text = I18n.T("player.desc.defenseslost");
        VictoryRate.text = I18n.T("player.desc.victoryrate");
        ScoutCount.text = I18n.T("player.desc.scoutcount");
        TroopsKilled.text = I18n.T("player.desc.troopskilled");
        TroopsLost.text = I18n.T("player.desc.troopslost");
        TrapsDestroyed.text = I18n.T("player.desc.trapsdestroyed");
        TrapsLost.text = I18n.T("player.desc.trapslost");
        HealedTroops.text = I18n.T("player.desc.healedtroops");
        MonstersKilled.text = I18n.T("player.desc.monsterskilled");
    }

    /// <summary>
    /// Own profile: the power block is shown and both blocks return to their recorded positions,
    /// undoing any earlier shift. Other player: the power block is hidden and the combat block
    /// takes the power block's position, so no blank gap is left above it.
    /// </summary>
    public void initUI(bool isOwn)
    {
        initLocal();
        //reset the UI
        if (isOwn)
        {
            Desc_power_panel.SetActive(true);
            Desc_power_panel.transform.localPosition = desc_power_pos;
            Desc_combat_panel.transform.localPosition = desc_combat_pos;
        }
        else
        {
            Desc_power_panel.SetActive(false);
            Desc_combat_panel.transform.localPosition = desc_power_pos;
        }
    }

    /// <summary>
    /// Whether power values are written is decided here by comparing the VO's id with the local
    /// player id, separately from the isOwn flag given to initUI; for another player the power
    /// value labels keep whatever text they already had.
    /// </summary>
    public void initData(ApiPlayerInfoVO apivo)
    {
        bool isMe = apivo.id == PlayerProxy.Instance.playerId;
        if (isMe)
        {
            //power
            TotalPower_value.text = apivo.TotalPower.FormatWithComma();
            LordPower_value.text = apivo.LordPower.FormatWithComma();
            TroopPower_value.text = apivo.TroopPower.FormatWithComma();
            BuildingPower_value.text = apivo.BuildingPower.FormatWithComma();
            SciencePower_value.text = apivo.SciencePower.FormatWithComma();
            TrapPower_value.text = apivo.TrapPower.FormatWithComma();
            EquipmentPower_value.text = apivo.EquipmentPower.FormatWithComma();
            DragonPower_value.text = apivo.DragonPower.FormatWithComma();
        }

        //combat
        BattlesWon_value.text = apivo.battles_won.FormatWithComma();
        BattlesLost_value.text = apivo.battles_lost.FormatWithComma();
        AttacksWon_value.text = apivo.attacks_won.FormatWithComma();
        AttacksLost_value.text = apivo.attacks_lost.FormatWithComma();
        DefensesWon_value.text = apivo.defenses_won.FormatWithComma();
        DefensesLost_value.text = apivo.defenses_lost.FormatWithComma();
        // Victory rate is shown as the raw value plus a percent sign, without the comma formatting
        // used for the counts; for example 57 becomes 57%.
        VictoryRate_value.text = apivo.victory_rate + "%";
        ScoutCount_value.text = apivo.scout_count.FormatWithComma();
        TroopsKilled_value.text = apivo.troops_killed.FormatWithComma();
        TroopsLost_value.text = apivo.troops_lost.FormatWithComma();
        TrapsDestroyed_value.text = apivo.traps_detroyed.FormatWithComma();
        TrapsLost_value.text = apivo.traps_lost.FormatWithComma();
        HealedTroops_value.text = apivo.troops_healed.FormatWithComma();
        MonstersKilled_value.text = apivo.monsters_killed.FormatWithComma();

        //scroll list
        shadow.GetTopItemY = GetLeftItemY;
        shadow.GetBottomItemY = GetRightItemY;
        shadow.GetBottomItemHeight = GetRightItemHeight;
        shadow.UpdateShadow();
    }

    private float GetLeftItemY()
    {
        if (content != null)
        {
            return content.transform.localPosition.y;
        }
        return 0;
    }

    /// <summary>
    /// Gives the same result as GetLeftItemY: content's local y, or 0 when content is unassigned.
    /// </summary>
    private float GetRightItemY()
    {
        if (content != null)
        {
            return content.transform.localPosition.y;
        }
        return 0;
    }

    private float GetRightItemHeight()
    {
        if (content != null)
        {
            // The height comes from the BoxCollider on content, so content needs that component;
            // the null check above covers only an unassigned content.
            return content.GetComponent<BoxCollider>().size.y;
        }
        return 0;
    }

    /// <summary>
    /// Updates only the equipment and total power labels and leaves the other power values as they
    /// are; the mediator calls it on a player status change for the own profile.
    /// </summary>
    public void setEquipmentPower(int EquipmentPower, long totalPower)
    {
        //power
        EquipmentPower_value.text = EquipmentPower.FormatWithComma();
        TotalPower_value.text = totalPower.FormatWithComma();
    }
}
