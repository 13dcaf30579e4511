#region

using System;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using UnityEngine;
using I18N = SELSAVIO.I18N;

#endregion

public class MaterialsDecomposeViewMediator : GKContentMediator
{
    public const string NAME = "MaterialsDecomposeViewMediator";

    public MaterialsDecomposeViewMediator(object viewComponent)
        : base(NAME, viewComponent)
    {
    }


    public MaterialsDecomposeView materialsDecomposeView
    {
        get { return ViewComponent as MaterialsDecomposeView; }
    }

    public override void OnRegister()
    {
        base.OnRegister();
        materialsDecomposeView.DecomposeHandler += OnDecompose;
        materialsDecomposeView.RefreshHandler += OnRefresh;

    }

    public override void OnRemove()
    {
        base.OnRemove();
        materialsDecomposeView.DecomposeHandler -= OnDecompose;
        materialsDecomposeView.RefreshHandler -= OnRefresh;
    }

    protected override void OnCreate(object data)
    {
        if (data == null)
        {
            return;
        }

        if (data is GKClient.ItemVO)
        {
            SetTitle(I18N.I18n.T("common.breakitem"));
            GKClient.ItemVO itemVO = (GKClient.ItemVO) data;
            int curIndex = itemVO.quality;
            // Quality 1 opens on quality 2, since slot 0 has no lower slot to receive the product.
            if (itemVO.quality == 1)
            {
                curIndex = 2;
            }
            materialsDecomposeView.InitUI(GetMaterials(itemVO.materialType), curIndex);
        }
    }

    private void OnDecompose(int itemID, bool isAll)
    {
        if (isAll)
        {
            float vipBonus = 0;
            VIPServiceGDS vip = GDSManager.Instance.vipServiceGDS.Find(v => v.VIP_LV == PlayerProxy.Instance.VIP);
            if (vip != null)
            {
                vipBonus = VIPProxy.Instance.getVIPPropertyBonus(PropertyConstants.MATERIALS_PROCESS_ALL, 0f, vip);
            }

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
                value.Add("viplv", viplv);
                GKAlert.Show(I18N.I18n.T("alert.notice.viplv.not.enough", value),
                              string.Empty,
                              GKClient.ALERT_LEVEL.NOTICE, 2, string.Empty, null,
                              null, string.Empty, NGUIText.Alignment.Center);
                return;
            }

            if (!VIPProxy.Instance.isVipActive())
            {
                GetAndUseItemData giuData = ItemProxy.Instance.getActiveVIPItemData();
                giuData.customHideWindowHandler = () => { return true; };
                QuickWindow.instance.Show("getanduse_item_content", giuData);
                return;
            }
        }

        NetProxy.Instance.OnMaterialDecompose(itemID, new NetIndicatorVO
        {
            trigger = materialsDecomposeView.gameObject,
            POS = INDICATOR_POS.DIALOG,
            mutexArray = new[]
	                {
	                    materialsDecomposeView.combineButton.gameObject
	                }
        }, isAll);
    }

    private void OnRefresh()
    {
        SoundManager.Instance.PlaySound("building_levelup"); //合成时播放的声音
        //数据刷新
        materialsDecomposeView.UpdateData(GetMaterials(materialsDecomposeView.curItemVO.materialType));
    }

    private List<GKClient.ItemVO> GetMaterials(int type)
    {
        // Six slots, one per quality 1 to 6, so the grid is full even when the player owns none.
        int cout = 6;
        //默认添加6个材料，这样即使角色身上无材料，界面显示也全部是默认材料
        List<GKClient.ItemVO> ret = new List<GKClient.ItemVO>(cout);
        Dictionary<int, GKClient.ItemVO> mList = ItemProxy.Instance.GetMaterilasByType(type);

        if (mList != null)
        {
            foreach (KeyValuePair<int, GKClient.ItemVO> pair in mList)
            {
                ret.Add(pair.Value);
            }
        }

        //[1,6]
        int entryID;
        for (int i = 1; i <= cout; i++)
        {
            // Default ids follow type * 10 + quality; e.g. type 3, quality 2 gives id 32.
            entryID = type*10 + i;
            if (ret.Find(delegate(GKClient.ItemVO f) { return f.id == entryID; }) == null)
            {
                ret.Add(new GKClient.ItemVO(entryID));
            }
        }

        // Sorting by quality lines the list up with grid slots, quality 1 at slot 0.
        ret.Sort(delegate(GKClient.ItemVO x, GKClient.ItemVO y) { return x.quality - y.quality; });

        return ret;
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string,Action<INotification>>
        { { "material_decompose_update", undateMaterialDecompose },
        };
    }

    private void undateMaterialDecompose(INotification obj)
    {
        ItemNotication notication = obj as ItemNotication;

        if (materialsDecomposeView != null)
        {
            // Requires two entries in the list: [0] for the source material, [1] for the product.
            materialsDecomposeView.PlayEffect(new[] { notication._itemList[0].count , notication._itemList[1].count });
        }

    }
}
