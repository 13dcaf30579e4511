/*
 * Connects the material and gem combine view to the game's services. On registration it subscribes
 * to the view's combine and refresh events, and on removal it unsubscribes, so the two must stay
 * paired. A combine request goes through VIP checks when everything should be combined, then goes
 * to NetProxy. Server results come back as notifications that start the view's effects, and the
 * view's refresh event makes the mediator reload the material or gem list. OnCreate picks material
 * or gem mode from the type of the data it receives.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using UnityEngine;
using I18N = SELSAVIO.I18N;

#endregion

public class MaterialsCombineViewMediator : GKContentMediator
{
    public const string NAME = "MaterialsCombineViewMediator";

    public MaterialsCombineViewMediator(object viewComponent)
        : base(NAME, viewComponent)
    {
    }


    /// <summary>
    /// Null whenever the view component is not a MaterialsCombineView, which is why the
    /// notification handlers check it before use.
    /// </summary>
    public MaterialsCombineView combineView
    {
        get { return ViewComponent as MaterialsCombineView; }
    }

    public override void OnRegister()
    {
        base.OnRegister();
        combineView.CombineHandler += OnCombine;
        combineView.RefreshHandler += OnRefresh;
    }

    public override void OnRemove()
    {
        base.OnRemove();
        combineView.CombineHandler -= OnCombine;
        combineView.RefreshHandler -= OnRefresh;
    }

    private void OnCombine(int itemID, bool isAll)
    {
        // Combining is handled only in material mode; in gem mode the request is dropped here.
        if (!combineView.isMaterial)
        {
            return;
        }

        if (isAll)
        {
            float vipBonus = 0;
            // Looks up the VIP service row whose level equals the player's current VIP level; with
            // no matching row the bonus stays 0 and the combine-all request is refused below.
            VIPServiceGDS vip = GDSManager.Instance.vipServiceGDS.Find(v => v.VIP_LV == PlayerProxy.Instance.VIP);
            if (vip != null)
            {
                vipBonus = VIPProxy.Instance.getVIPPropertyBonus(PropertyConstants.MATERIALS_PROCESS_ALL, 0f, vip);
            }

            // A bonus under 0.001 counts as lacking the combine-all privilege; the alert names the
            // VIP level of the first row in the table with privilege 16 set to 1, or 0 if no row
            // has it.
            if (vipBonus < 0.001f)
            {
                int viplv = 0;
                VIPServiceGDS serverGds =
                        GDSManager.Instance.vipServiceGDS.Find(v => v.VIP_PRIVILEGE_NUM_16 == 1);
                if (null != serverGds)
                {
                    viplv = serverGds.VIP_LV;
                }
                Dictionary<string, object> value = new Dictionary<string, object>();
                value.Add("viplv",viplv);
                GKAlert.Show(I18N.I18n.T("alert.notice.viplv.not.enough",value),
                              string.Empty,
                              GKClient.ALERT_LEVEL.NOTICE, 2, string.Empty, null,
                              null, string.Empty, NGUIText.Alignment.Center);
                return;
            }

            // Even with a qualifying level, combine-all needs VIP to be active; otherwise the
            // player is offered the item that activates it and no request is sent.
            if (!VIPProxy.Instance.isVipActive())
            {
                GetAndUseItemData giuData = ItemProxy.Instance.getActiveVIPItemData();
                giuData.customHideWindowHandler = () => { return true; };
                QuickWindow.instance.Show("getanduse_item_content", giuData);
                return;
            }
        }


        // Single combines and permitted combine-all requests both reach here; the indicator
        // appears over the dialog and lists the combine button in its mutex array while the
        // request runs.
        NetProxy.Instance.OnMaterialCombine(itemID, new NetIndicatorVO
        {
            trigger = combineView.gameObject,
            POS = INDICATOR_POS.DIALOG,
            mutexArray = new[]
	                {
	                    combineView.combineButton.gameObject
	                }
        },isAll);
    }

    /// <summary>
    /// Called back by the view after its combine effect; it reloads the list for the current item's
    /// material type, or for the current gem's type, so the counts reflect the result.
    /// </summary>
    private void OnRefresh(bool isSuccess)
    {
        SoundManager.Instance.PlaySound("building_levelup"); //合成时播放的声音

        //数据刷新
        if (combineView.isMaterial)
        {
            combineView.UpdateData(
            combineView.GetMaterials(
            ((GKClient.ItemVO) combineView.curItemVO).materialType));
            combineView.PlayAddNumEffect();
        }
        else
        {
            GKClient.EquipGemVO gemVO = (GKClient.EquipGemVO) combineView.curItemVO;
            combineView.UpdateData(combineView.GetGems(gemVO.gds.GemType));
        }

        // The success effect is switched on only when isSuccess is true and off otherwise, so an
        // effect left from an earlier combine is cleared.
        combineView.successEffect.gameObject.SetActive(isSuccess);
    }

    protected override void OnCreate(object data)
    {
        if (data == null)
        {
            return;
        }

        if (data is GKClient.ItemVO)
        {
            SetTitle(I18N.I18n.T("common.equipment.combine"));
            GKClient.ItemVO itemVO = (GKClient.ItemVO) data;
            // The quality doubles as the starting index, and quality 6 is clamped to 5, so a
            // quality-6 item opens with index 5 while a quality-3 item opens with 3.
            int curIndex = itemVO.quality;
            if (itemVO.quality == 6)
            {
                curIndex = 5;
            }
            combineView.InitUI(combineView.GetMaterials(itemVO.materialType),
                               1, curIndex);
        }
        else
        {
            SetTitle(I18N.I18n.T("common.fuse"));
            // Any non-null data that is not an ItemVO is cast to a gem; its gem level becomes the
            // starting index, and 2 is passed where the item branch passes 1.
            GKClient.EquipGemVO gemVO = (GKClient.EquipGemVO) data;
            combineView.InitUI(combineView.GetGems(gemVO.gds.GemType),
                               2, gemVO.GemLevel);
        }
    }

    /// <summary>
    /// Maps each notification name to its handler; the mediator reacts to only these three names.
    /// </summary>
    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string,Action<INotification>>
        { { "material_combine_update", undateMaterialCombine },
          { "gem_combine_update", undateGemCombine },
          { "CloseWindowNotication", CloseThisWindow }
        };
    }

    private void undateMaterialCombine(INotification obj)
    {
        if (combineView == null)
        {
            return;
        }

        // The handler reads the counts of the first two entries in the notification's item list,
        // so that list needs at least two items; the effect plays only in material mode.
        ItemNotication notication = obj as ItemNotication;

        List<GKClient.ItemVO> itemList = notication._itemList;
        if (combineView.isMaterial)
        {
            combineView.PlayCombineSucessStepEffect(
                new int[]
                    {
                        itemList[0].count , itemList[1].count
                    });
        }
    }

    private void undateGemCombine(INotification obj)
    {
        if (combineView == null)
        {
            return;
        }

        if (!combineView.isMaterial)
        {
            // Gem results are played from the notification's inventory, and only when the view is
            // in gem mode.
            ItemNotication notication = (ItemNotication) obj;
            combineView.PlayGemCombineEffect(notication.inventory);
        }
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public void CloseThisWindow(INotification obj)
    {
        if (combineView == null)
        {
            return;
        }

        // Several windows can receive this notification; the window is hidden only when the ID
        // matches the window this view belongs to.
        CloseWindowNotication val = (CloseWindowNotication) obj;
        if (val.ID == combineView.window.id)
        {
            GKFrameManager.Instance.Hide(combineView.window.id);
        }
    }
}
