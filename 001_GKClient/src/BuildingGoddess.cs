/*
 * Drives the rune building in the city: it shows the active rune set as icons orbiting the
 * building and opens the rune menu when tapped. ShowEffect runs once three seconds after Start and
 * again whenever the mediator below receives "player_status_change"; it sets length and the icon
 * textures, which LateUpdate then animates every frame. A tap first checks the castle level, then
 * highlights the slot, moves the camera and opens a two-item circle menu once the camera stops.
 * The highlight helper is static, so every instance shares it, while isHitted is per instance and
 * blocks new taps until that highlight finishes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using SELSAVIO;
using SELSAVIO.MVC;
using GKView;
using GKClient;
using SELSAVIO.I18N;

[SELSAVIO.MVC.Register(typeof(BuildingGoddessMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class BuildingGoddess : MonoBehaviour
{
	public GameObject effect;

	public UITexture[] icoRunes;
	public Transform effectRotation1;
	public Transform effectRotation2;
	/// <summary>
	/// Per-icon phase in the range 0 to 1. The staggered starts keep icons apart on the orbit, and
	/// LateUpdate advances and wraps each one.
	/// </summary>
	private float[] pointT = new float[]{0.1f,0.6f,0.25f,0.9f};
	/// <summary>
	/// Created lazily by AddHitEffect or RemoveHightLight, so it may still be null when LateUpdate
	/// first runs.
	/// </summary>
	static FadeInAndOut hitEffect;
	private int length;
	/// <summary>
	/// Id of the rune set whose icons are loaded, so a repeated notification for the same set does
	/// no reloading.
	/// </summary>
	private int currRuneID;
	private bool isHitted;
	public void Start(){
		Invoke("ShowEffect",3f);
	}

	public void ShowEffect ()
	{
		// The effect follows the active flag on every call, but icons are rebuilt only when the
		// active set id has changed.
		effect.SetActive(RuneProxy.Instance.isPlayerRuneActive);
		int runeID = PlayerProxy.Instance.playerVO.activeRuneID;
		if(RuneProxy.Instance.isPlayerRuneActive && currRuneID != runeID){
			RuneSet set = RuneProxy.Instance.runeSetList.Find(delegate(RuneSet r) {
				return r.id == runeID;
			});
			if(set != null){
				currRuneID = runeID;
				List<Rune> runeList = set.runeList;
				length = runeList.Count;
				for(int i = 0; i < icoRunes.Length; i++){
					// Declared inside the loop so each async icon callback gets its own texture
					// rather than the last one.
					UITexture tex = icoRunes[i];
					if(i < length){
						tex.gameObject.SetActive(true);
						ItemProxy.Instance.loadItemIconTexture2D(runeList[i].ico,delegate(Texture2D obj) {
							tex.mainTexture = obj;	
						}, tex.gameObject);
					}
					else{
						tex.gameObject.SetActive(false);
						tex.mainTexture = null;
					}
				}
			}
			else{
				// An unknown set id hides and clears every icon, and the zero length stops
				// LateUpdate from moving any of them.
				length = 0;
				for(int j = 0; j < icoRunes.Length; j++){
					icoRunes[j].gameObject.SetActive(false);
					icoRunes[j].mainTexture = null;
				}
			}
		}
	}

	public void OnClick() {


        // Ignores taps while the previous highlight is still fading.
        if (isHitted ) return;
			
		if( CityProxy.Instance.City.getCastleBuilding().level < GameConfigGDS.rune_unlock_level ){
			GKAlert.Show(I18n.T("alert.warning.rune.limitlevel"), I18n.T("common.warning"), ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
			return;
		}		

        City city = (Facade.Instance.RetrieveMediator("CityMediator") as CityMediator).City;
		AddHitEffect(transform.Find("Slot").gameObject);
		Vector3 goalPosition = city.getCameraPositionForMenu(this.transform, 0);
		// The menu opens and the highlight is removed only after the 0.3 camera move completes.
		city.MoveCameraByPos(goalPosition, 0.3f, ()=>{
			this.OnClickSlot();
			RemoveHightLight(transform.Find("Slot").gameObject);
		}, false);
	}
	
	void OnClickSlot() {

		MenuListItemVO menuList = new MenuListItemVO();

		menuList.Add(new MenuItemVO(I18n.T("common.rune.box"), string.Empty, "ico_rune_box", (()=>{
				RuneProxy.Instance.OpenRuneBoxDialog();
			}), true, null, "47FDFFFF"));
		menuList.Add(new MenuItemVO(I18n.T("common.rune.spells"), string.Empty, "ico_rune_spell", (()=>{
				RuneProxy.Instance.OpenRuneDialog();
			}), true, null, "47FDFFFF"));
		CircleMenuProxy.Instance.ShowMenu(menuList, transform.position, BuildingConstants.DRILLGROUNDS );
	}

    public void AddHitEffect(GameObject hitObj) {
        if (hitEffect == null)
            hitEffect = new FadeInAndOut();
        isHitted = true;
        hitEffect.AddHightLight(hitObj, true);
	}

	void LateUpdate(){
        if (hitEffect != null && isHitted)
        {
            hitEffect.Update();
            // Clearing isHitted once the fade is finished lets OnClick respond again.
            if (hitEffect.finished()) {
                isHitted = false;
            }
        }
		if(effect.activeSelf){
			Transform runeTrans = null;
			// Three runes use the first rotator and any other count uses the second. Each index
			// below length must exist in pointT (four entries), in icoRunes and among the
			// rotator's children.
			if(length == 3){
				effectRotation1.Rotate(new Vector3(0,0,1.6f), Space.Self);
				runeTrans = effectRotation1;
			}
			else{
				effectRotation2.Rotate(new Vector3(0,0,1.6f), Space.Self);
				runeTrans = effectRotation2;
			}
			for(int i = 0; i < length; i ++){
				Transform runeObj = runeTrans.GetChild(i);
				// Phase becomes an angle and then depth. For example, pointT 0.25 gives π/2, so z
				// is 2, and 0.75 gives z of -2.
				float radians = Mathf.Lerp(0, 2 * Mathf.PI, pointT[i]);
				float moveZ = (Mathf.Sin(radians)* 2);
				Vector3 pos = runeObj.localPosition;
				pos.z = moveZ;
				runeObj.localPosition = pos;
				icoRunes[i].transform.position = runeObj.position;
				
				// PingPong over 0.6 makes alpha swing between 0.4 and 1.0.
				float ping = Mathf.PingPong(Time.time,0.6f);
				icoRunes[i].GetComponentInChildren<UISprite>().alpha = 0.4f + ping; 
				
				// Phase grows by one per second and wraps at 1, so each icon completes one depth
				// cycle per second.
				pointT[i] += UnityEngine.Time.deltaTime;
				
				if(pointT[i] >= 1.0f) {
					pointT[i] = pointT[i] - 1.0f;
				} 
			}
		}
	}
	
	public void RemoveHightLight(GameObject hitObj) {
        if (hitEffect == null)
            hitEffect = new FadeInAndOut();
        // Clearing isHitted here as well as in LateUpdate re-enables taps straight after the menu
        // opens.
        hitEffect.RemoveHightLight(hitObj);
        isHitted = false;
    }
}


public class BuildingGoddessMediator : Mediator
{

		new public const string NAME = "BuildingGoddessMediator";
		
		public BuildingGoddessMediator(object viewComponent):base("BuildingGoddessMediator",viewComponent)
		{
		}

		public override IDictionary<string,Action<INotification>> ListNotificationInterests ()
        {
        Dictionary<string,Action<INotification>> dict = new Dictionary<string,Action<INotification>>();
		// Maps the notification name to its handler and rebuilds the rune icons through
		// ShowEffect.
		dict.Add("player_status_change", delegate (INotification arg) {
				view.ShowEffect();
        });

        return dict;
		}

		
		public BuildingGoddess view{
			// Null if the registered view component is not a BuildingGoddess.
			get { return ViewComponent as BuildingGoddess; }
		}

}
