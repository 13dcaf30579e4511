/*
 * Shows the dragon chest building. Awake loads the closed-chest texture. Show stores a gift value
 * and activates the object only when the proxy says the chest should be shown. A click plays the
 * slot's hit effect and then passes the stored gift to ClickHandler.
 */
using System;
using UnityEngine;

[SELSAVIO.MVC.Register(typeof(DragonChestMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class DragonChest : BaseBuilding
{
    public Action<DragonGiftVO> ClickHandler;

    public MeshRenderer mesh;

    public Slot slot;

    private DragonGiftVO dragonGift;

    protected override void Awake()
    {
        // Awake only sets the texture; whether the chest is visible is decided later by Show.
        mesh.material.mainTexture = Resources.Load<Texture2D>("Textures/Dragon/chest_close");
    }

    public override void UpdateColor(Color color)
	{
        base.UpdateColor(color);
    }

    public void Show(DragonGiftVO dragonGift)
	{
        this.dragonGift = dragonGift;
        this.gameObject.SetActive(DragonProxy.Instance.isShowDragonChest(dragonGift));
    }

    /// <summary>
    /// Click
    /// </summary>
    public void onClick(){
        slot.AddHitEffect(this.gameObject, false, () => {
			if (ClickHandler != null) {
				 // Passes whatever Show stored last, which is still null if Show has not run.
				 ClickHandler (dragonGift);
			 }
        });
    }
}
