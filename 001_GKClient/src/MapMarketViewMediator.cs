/*
 * Mediator for a MapMarket view: when the content is created it calls the view's initData, and
 * registration and removal only defer to the base class.
 */
using SELSAVIO.MVC;
using UnityEngine;

public class MapMarketViewMediator : GKContentMediator
{
    public const string NAME = "MapMarketViewMediator";

    public MapMarketViewMediator(object viewComponent)
        : base(NAME, viewComponent)
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    protected override void OnCreate(object data)
    {
        MapMarket.initData();
    }

    public MapMarket MapMarket
    {
        get { return ViewComponent as MapMarket; }
    }
}
