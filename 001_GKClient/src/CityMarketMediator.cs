/*
 * Handles the city market tabs. Its only work is to have the view build both market tabs when the
 * content is created.
 */
using System;
using SELSAVIO;
using SELSAVIO.MVC;
using UnityEngine;

public class CityMarketMediator : GKContentMediator
{
    public const string NAME = "CityMarketMediator";

    public CityMarketMediator(object viewComponent) : base(NAME, viewComponent)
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

	protected override void OnCreate (System.Object data)
    {
		View.initData ();
	}

	public CityMarket View
	{
		get { return (ViewComponent as CityMarket); }
	}
}
