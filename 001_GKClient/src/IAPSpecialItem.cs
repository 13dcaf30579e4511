using UnityEngine;
using GKClient;
using Spine.Unity;
using SELSAVIO.MVC;
using SELSAVIO;


/// <summary>
/// Special offer card; its only method does nothing here.
/// </summary>
public class IAPSpecialItem : IAPAdvanceItem
{
    public UITexture picTexture;
    public UILabel onlyone;

    public UISprite onlyoneBg;
    public GameObject onlyoneObj;

    public GameObject freshObj;
    public UILabel payBuilder;
    public GameObject payBuilderObj;
    public UILabel desc;
    public UISprite freshTimeBg;
    public UISprite freshTimeIcon;

    private int preTimeLabelWidth;

    public IAPSpecialItem()
    {
    }

    public void setRefreshTime()
    {
    }
}
