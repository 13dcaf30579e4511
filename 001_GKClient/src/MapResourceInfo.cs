/*
 * Fills one label with a localized description of a map cell, picked by the cell's kind. Fog is
 * checked before the cell type. The five resource types share one text. Monster-type cells are
 * split further into fog tower, merchant, merchant station or plain monster. Throne towers also
 * retitle the window and build a percentage description of their effect from field-building data.
 * Any other type leaves the label unchanged.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKClient;
using UnityEngine;

[Register(typeof(MapResourceInfoMediator))]
[ContentID("map_resource_info")]
[RequireComponent(typeof(__RegisterMediator))]
public class MapResourceInfo : GKContent
{
    public UILabel lblContent;

    public void SetData(MapCellVO mapCell)
    {
        // Fog takes priority, whatever the cell's type.
        if (mapCell.IsFog)
        {
            lblContent.text = I18n.T("mapres.fog.detail");
            return;
        }

        switch ((MapTypeConstants)mapCell.obj_type)
        {
            case MapTypeConstants.FOOD:
            case MapTypeConstants.WOOD:
            case MapTypeConstants.STONE:
            case MapTypeConstants.ORE:
            case MapTypeConstants.GOLD:
                    lblContent.text = I18n.T("mapres.res.detail");
                break;
            case MapTypeConstants.MONSTER:
                // The tower and merchant checks run before the station check, so a cell with
                // several flags shows the first match.
                if (mapCell.IsFogTower)
                {
                    lblContent.text = I18n.T("mapres.tower.detail");
                    break;
                }
                if (mapCell.IsMapMerchant)
                {
                    lblContent.text = I18n.T("mapres.merchant.detail");
                    break;
                }
                if (mapCell.IsMapMerchantStation)
                {
                    lblContent.text = I18n.T("mapres.merchant.station.detail");
                }
                else
                {
                    lblContent.text = I18n.T("mapres.monster.detail");
                }
                break;
            case MapTypeConstants.THRONE_TOWER:
                    // This overrides the generic title the mediator sets just before calling
                    // SetData.
                    window.head.title = I18n.T("dialogs.thronetowerdetails.title");
                    var effect = GDSManager.Instance.fieldBuildingGDS[mapCell.obj_typeid].EFFECT_1;
                    var value = GDSManager.Instance.fieldBuildingGDS[mapCell.obj_typeid].EFFECT_1_VALUE;
                    // The effect text and value come from the fieldBuildingGDS row indexed by
                    // obj_typeid.
                    var p = PropertyProxy.Instance.GetProperyEnum(effect);
                var desc = string.Empty;
                // The value gets a percent sign, so 10 is shown as "10%". Any effect other than
                // attack, defense or HP leaves desc empty, which clears the label.
                switch (p)
                {       
                    case PropertyConstants.TROOP_ATTACK:
                        desc = I18n.T("common.attacktower.desc", new Dictionary<string, object> { { "value", (value + "%") }});
                        break;
                    case PropertyConstants.TROOP_DEFENSE:
                        desc = I18n.T("common.defensetower.desc", new Dictionary<string, object> { { "value", (value + "%") } });
                        break;
                    case PropertyConstants.TROOP_HP:
                        desc = I18n.T("common.lifetower.desc", new Dictionary<string, object> { { "value", (value + "%") } });
                        break;
                }
                lblContent.text = desc; 
                break;
        }

       
    }
}
