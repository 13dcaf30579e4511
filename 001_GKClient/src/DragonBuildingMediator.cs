/*
 * Mediator that connects DragonBuilding's delegates to DragonProxy calls and removes them again on
 * unregister. The "StopTutorial" notification re-shows the view with the default dragon. Opening
 * an egg, once the proxy calls back, sends "update_dragon_gift" with the gift of the same dragon
 * type (DragonChestMediator listens for it) and then starts the view's transform sequence.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DragonBuildingMediator : SELSAVIO.MVC.Mediator {
    public const string NAME = "DragonBuildingMediator";

    public DragonBuildingMediator(object viewComponent) : base(NAME, viewComponent)
	{
	}

	public override void OnRegister ()
	{
		base.OnRegister ();
        
        // These are public delegate fields rather than events; OnRemove subtracts the same
        // methods, so re-registering does not add handlers twice.
        View.ClickHandler += ClickHandler;
        View.OpenDragonEggHandler += OpenDragonEggHandler;
        View.OnStartEggHandler += OnStartEggHandler;
	}

	public override void OnRemove ()
	{
        View.ClickHandler -= ClickHandler;
        View.OpenDragonEggHandler -= OpenDragonEggHandler;
        View.OnStartEggHandler -= OnStartEggHandler;
        
		base.OnRemove ();
	}
    
	public override IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests ()
	{
		return new Dictionary<string, Action<SELSAVIO.MVC.INotification>> () {
			{"StopTutorial", ShowDragon},
		};
	}

    private void ShowDragon(SELSAVIO.MVC.INotification noti)
    {
        View.Show(DragonProxy.Instance.getDefaultDragon());
    }
    
    // 开始孵化
	private void OpenDragonEggHandler (DragonVO dragon)
	{
        // Both the notification and the transform animation wait for the proxy's callback, and the
        // notification is sent before the animation starts.
        DragonProxy.Instance.OpenDragonEgg(dragon.DragonType, () => {
            // 打开宝箱
            DragonGiftVO gift = DragonProxy.Instance.getDragonGiftVOByType(dragon.DragonType);
			SendNotification (new DragonUpgradeNotication (gift, "update_dragon_gift"));
            // 转变动画
            View.ShowTransforming();
        });
    }

    private void ClickHandler(DragonVO dragon){
        // 打开对话界面
        DragonProxy.Instance.OpenDragonDialog(dragon);
    }

	private void OnStartEggHandler (DragonVO dragon)
	{
        // 点击开始孵化
        DragonProxy.Instance.StartEgg(dragon);
    }

	public DragonBuilding View
	{
		get { return ViewComponent as DragonBuilding; }
	}
}
