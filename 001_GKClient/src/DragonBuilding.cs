/*
 * Shows the dragon building in the city and switches between the egg and the grown dragon. Show
 * stores a DragonVO and activates the object only when the dragon has a building. In the egg state
 * the egg mesh is shown with its type's texture, plus either the tap hand or a countdown ticking
 * once a second. Otherwise the egg is hidden and a flag is set so that Update loads the dragon
 * model onto the city's dragon point. ShowTransforming plays a timed Invoke sequence between the
 * two states. Clicks pass through the slot's hit effect and then go to the handler that matches
 * the dragon state.
 */
using UnityEngine;
using System;

[SELSAVIO.MVC.Register(typeof(DragonBuildingMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class DragonBuilding : BaseBuilding
{
    public Action<DragonVO> OnStartEggHandler;

    public Action<DragonVO> ClickHandler;

    public Action<DragonVO> OpenDragonEggHandler;

    public MeshRenderer mesh;

    public Slot slot;
    
    public GameObject countDownGroup;
    public UILabel lblCountDown;
    
    public UILabel lblLevel;

    public DragonVO dragon
    {
        get;
        set;
    }

    public GameObject hand;

    public GameObject eggGlowEffect;
    public GameObject dragonBirthEffect;
    
    private DragonPoint dragonPoint;
    private bool isShowDragon;
    public int preDragonType = -1;


	protected override void Awake ()
	{
		// Starts hidden; only Show activates it, and only for a dragon that has a building.
		this.gameObject.SetActive (false);
        hand.gameObject.SetActive(false);
    }

	public override void UpdateColor (Color color)
	{
		base.UpdateColor (color);
	}

    public void Show(DragonVO dragon)
	{
        this.dragon = dragon;

		// A null dragon also hides the building, so the rest of the class can assume dragon is set
		// while active.
		if (this.dragon != null && this.dragon.HaveBuilding)
		{
			this.gameObject.SetActive (true);
            UpdateStatus();
		}
        else
		{
			this.gameObject.SetActive (false);
        }
	}
    
    private void UpdateStatus()
	{
        if (DragonProxy.Instance.isShowEgg(dragon))
		{
            ShowDragonEgg();
        }
        else
		{
            // Stops the countdown before showing the dragon, because its final tick would turn the
            // hand back on.
            if (IsInvoking ("updatetime"))
                CancelInvoke("updatetime");
            
            ShowDragon();
        }
    }
    
    private void ShowDragonEgg()
	{
		// 未培育
        MainGame.Instance.city.dragonPoint.SetActive(false);
        
        mesh.gameObject.SetActive(true);
        
		// 根据type显示对应的龙蛋
        DragonProxy.Instance.loadEggTexture2D(dragon.DragonType, (obj) => {
            // The texture arrives through a callback, so the check runs when it is delivered
            // rather than when it is requested.
            if (this.gameObject != null) {
                mesh.material.mainTexture = obj;
            }
        }, this.gameObject);

		// 倒计时
        if (IsInvoking("updatetime"))
            CancelInvoke("updatetime");
        
		// An unopened egg shows the hand only after the player has finished FTE and shows no
		// countdown; an opened egg starts ticking instead.
		if (dragon.IsNotOpen)
        {
            hand.gameObject.SetActive(PlayerProxy.Instance.FTEComplete);
            countDownGroup.gameObject.SetActive(false);
        }
		else
        {
            hand.gameObject.SetActive(false);
            // Delay 0 and period 1: the first tick runs immediately, then once every second.
            InvokeRepeating("updatetime", 0, 1);
        }
        lblLevel.text = string.Empty;
    }

    // 龙蛋倒计时
    private void updatetime()
    {
        // Once bornTime is 0 or less, the countdown stops, the hand appears and the dragon is
        // moved to its prepare state.
        if (dragon.bornTime > 0)
        {
            countDownGroup.gameObject.SetActive(true);
            lblCountDown.text = SELSAVIO.I18N.I18n.T("common.hatching") + ": " + Formatter.FormatTime(dragon.bornTime);
        }
        else
        {
            CancelInvoke("updatetime");
            countDownGroup.gameObject.SetActive(false);
            hand.gameObject.SetActive(true);
            dragon.changePrepare();
        }
    }


    /// <summary>
    /// Timeline from the call: the hand, colliders and dragon point are turned off and the glow
    /// starts at 0s; the egg fades at 3s; the birth effect appears at 4.2s; UpdateStatus runs at
    /// 6s; the dragon scales in and the birth effect ends at 8s; the colliders return at 9s.
    /// </summary>
    public void ShowTransforming()
    {
        hand.gameObject.SetActive(false);
        // This calls the DragonVO's own transform method, not the Unity Transform, and it runs
        // before the timed steps that read the dragon's state.
        dragon.transform();

        disableDragonPointCollider();

        mesh.transform.GetComponent<BoxCollider>().enabled = false;

        eggGlowEffect.SetActive(true);

        hideDragonPoint();

        Invoke("tweenHideDragonEgg", 3f);
        Invoke("showDragonBirthEffect", 4.2f);
        Invoke("showDragonPoint", 6f);
        Invoke("tweenScaleDragon", 8f);
        Invoke("enableDragonPointCollider", 9f);
    }

    private void hideDragonPoint()
    {
        GameObject point = MainGame.Instance.city.dragonPoint;
        var tween = point.GetComponent<TweenScale>();
        // The scale is reset to the tween's start value so the later Play grows the point from its
        // initial size.
        point.transform.localScale = tween.from;
        point.SetActive(false);
    }

    private void tweenHideDragonEgg()
    {
        eggGlowEffect.SetActive(false);
        mesh.transform.GetComponent<TweenAlpha>().Play();
    }

    private void showDragonBirthEffect()
    {
        dragonBirthEffect.SetActive(true);
    }

    private void showDragonPoint()
    {
        UpdateStatus();
    }

    private void tweenScaleDragon()
    {
        MainGame.Instance.city.dragonPoint.GetComponent<TweenScale>().Play();
        dragonBirthEffect.SetActive(false);
    }

    /// <summary>
    /// 显示龙
    /// </summary>
    private void ShowDragon()
    {
        mesh.gameObject.SetActive(false);
        hand.gameObject.SetActive(false);
        countDownGroup.gameObject.SetActive(false);

        lblLevel.text = dragon.level.FormatWithComma();

        GameObject point = MainGame.Instance.city.dragonPoint;
      
        if (!point.activeSelf)
            point.SetActive(true);

        if (dragonPoint == null)
        {
            dragonPoint = point.GetComponent<DragonPoint>();
        }

        // The flag is read by Update, which loads the model on a later frame.
        isShowDragon = true;
    }
    
    public void Update(){
        if (isShowDragon) {
            // preDragonType starts at -1, so the first dragon always loads. The flag is cleared
            // once a load is requested; while dragonMoving is playing, the check repeats every
            // frame. A matching type clears the flag without reloading.
            if (preDragonType != dragon.DragonType) {
                if(!dragonPoint.dragonMoving.isPlaying()){
                    DragonProxy.Instance.loadDragonPrefab(dragon.DragonType, dragonPoint.gameObject, obj => {
                        if (dragonPoint != null) {
                            // 清除原有动画
                            if (dragonPoint.dragonAni != null) {
                                // The old model is destroyed immediately, so only the new one
                                // remains under the moving object.
                                UnityEngine.Object.DestroyImmediate(dragonPoint.dragonAni.gameObject);
                                dragonPoint.dragonAni = null;
                            }

                            GameObject dragonGo = Instantiate(obj);

                            dragonGo.SetActive(true);

                            dragonGo.transform.parent = dragonPoint.dragonMoving.moveObject;

                            // The layer is set on the root and on the skinned mesh child
                            // separately, because a GameObject's layer does not propagate to its
                            // children.
                            dragonGo.layer = LayerMask.NameToLayer("Dragon");

                            SkinnedMeshRenderer mesh = dragonGo.GetComponentInChildren<SkinnedMeshRenderer>();
                            mesh.gameObject.layer = LayerMask.NameToLayer ("Dragon");

                            ExtraMethods.Reset(dragonGo.transform);
                            dragonGo.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));

                            TweenRotation rotate = dragonGo.GetComponent<TweenRotation>();
                            // Setting from and to to the same 180° value keeps the rotation tween
                            // from turning the model away from the facing set above.
                            rotate.from = new Vector3(0f, 180f, 0f);
                            rotate.to = new Vector3(0f, 180f, 0f);

                            dragonPoint.dragonAni = dragonGo.GetComponent<Animator>();
                            
                            // Updated only after the model is placed, so a load that never calls
                            // back leaves the type mismatch in place.
                            preDragonType = dragon.DragonType;
                        }
                    });
                    isShowDragon = false;
                }
            }
            else{
                isShowDragon = false;
            }
        }
    }

    // 打开龙的碰撞
    private void enableDragonPointCollider()
    {
        setDragonPointCollider(true);
    }

    private void disableDragonPointCollider()
    {
        setDragonPointCollider(false);
    }

    private void setDragonPointCollider(bool isEnable)
    {
        // Reaches the collider through the city's dragon point, its DragonPoint component and that
        // component's dragonSlot.
        BoxCollider collider = MainGame.Instance.city.dragonPoint.gameObject.GetComponent<DragonPoint>().dragonSlot.GetComponent<BoxCollider>();
        collider.enabled = isEnable;
    }

    public void onClick()
    {
        slot.AddHitEffect(this.gameObject, false, () => {
			// Nothing happens if ClickHandler is unset, even on the branches that call other
			// handlers.
			if (ClickHandler != null) {
				if (dragon.IsNotOpen) {
					// FTE
					DragonProxy.Instance.StartDragonFTE();
				} else {
					// An egg or prepared dragon with a born time goes to the open-egg handler;
					// without one it goes to ClickHandler. Every other state also goes to
					// ClickHandler.
					if (dragon.IsEgg || dragon.IsPrePare)
					{
						// 开启，直接孵化
						if (dragon.HasBornTime) {
							if (OpenDragonEggHandler != null) {
								OpenDragonEggHandler (dragon);
							}
						}
						else {
							// 打开孵化界面
							ClickHandler (dragon);
						}
					}
					else 
					{
						ClickHandler (dragon); 
					}
				}
			}
        });
    }
}
