/*
 * Drives the big ship building. It loads its own texture and shows a glow while a time card or
 * seven-day login reward is claimed. On tap it moves the camera and then opens a circle menu of
 * three reward dialogs. Tap highlighting runs through a FadeInAndOut that is created on first use,
 * and LateUpdate advances it each frame until it finishes.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using UnityEngine;

[RegisterAttribute(typeof(BigShipMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class BigShip : BaseBuilding
{
    public GameObject effectGO;
    
    //Hit Effect
    private FadeInAndOut hitEffect;
    private bool isHitted;
    
    protected override void Awake()
    {
        base.Awake();
        // This runs after base.Awake, which fills material from the child mesh renderer.
        material.mainTexture = Resources.Load<Texture2D>("Textures/Building/bigShip/bigShip");
    }

    public void UpdateClaimEffect()
    {
        // ShowBigShipEffect is invoked by method name after one second, so renaming it silently
        // stops the update.
        Invoke("ShowBigShipEffect", 1);
    }

    protected void ShowBigShipEffect()
    {
    	if (PaymentProxy.Instance == null)
    	{
    		return;
    	}
    	
        bool active = PaymentProxy.Instance.isTimeCardClaim();
        bool sevenDayActive = SevenDaysLoginProxy.Instance.isSevenDaysLoginClaimed;
        // Either claim alone is enough to show the glow, and CityProxy receives the same flag.
        effectGO.SetActive(active || sevenDayActive);
        CityProxy.Instance.CheckBigshipPeddlerFlag(active || sevenDayActive); 
    }
    
    public void hideMenu()
    {
    	RemoveHightLight(renderSlot);
    }
    
    public void onClick()
    {
        GKView.MenuListItemVO itemvo = new GKView.MenuListItemVO();

        itemvo.Add(new GKView.MenuItemVO(I18n.T("common.seven_days"), string.Empty, "ico_sevendays", () => {
            GKFrameManager.Instance.Show("sevendays_login_dialog", "sevendays_login_content");
        }));

        itemvo.Add(new GKView.MenuItemVO(I18n.T("ship.income.name"), string.Empty, "ico_monthcard", () => {
        	GKFrameManager.Instance.Show("weekmonthcardview_dialog", "weekmonthcardview_content", styleId: "popbigwindow");//weekmonthcard 
        }));

	        itemvo.Add(new GKView.MenuItemVO(I18n.T("iap.name.growthfund"), string.Empty, "ico_castle_rewards", () => {
	        	GKFrameManager.Instance.Show("castlelevelachievementview_dialog", "castlelevelachievementview_content", styleId: "popbigwindow");
	        }));
	        
	        City city = MainGame.Instance.city;
	        if (city != null)
			{
				Vector3 pos = MainGame.Instance.city.getCameraPositionForMenu(city.bigShip.transform);
				// The menu opens only after the 0.3 second camera move ends.
				city.MoveCameraByPos(pos, 0.3f, delegate() {
					//显示菜单
					CircleMenuProxy.Instance.ShowMenu(itemvo, city.bigShip.transform.position, BuildingConstants.DRILLGROUNDS);
				}, false);
			}
		// This runs even when no city exists, so the tap still gets its highlight.
		AddHitEffect(renderSlot);
    }
    
	public void AddHitEffect(GameObject hitObj)
	{
		if (hitEffect == null) {
			hitEffect = new FadeInAndOut();
		}
	
		isHitted = true;
		hitEffect.AddHightLight(hitObj);
	}
	
	void LateUpdate()
	{
		if (hitEffect != null && isHitted)
		{
			hitEffect.Update();
			if (hitEffect.finished())
			{
				isHitted = false;
			}
		}
	}
	
	public void RemoveHightLight(GameObject hitObj)
	{
		// The effect is also created here so that hideMenu works before any tap.
		if (hitEffect == null) {
			hitEffect = new FadeInAndOut();
		}
	
		hitEffect.RemoveHightLight(hitObj);
		isHitted = false;
	}

}
