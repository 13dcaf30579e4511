/*
 * Draws one kingdom's side of a cross-kingdom score bar: a width from its share of both scores, a
 * kingdom label, a flag, a go-to button and a scrolling texture effect.
 */
using UnityEngine;
using GKView;
using SELSAVIO.APP_VERSION;

public class ActivityKVKItem : MonoBehaviour {

	private Activity_kvkVO _vo;
	public UISprite crossleft_progress;
	public UISprite crossleft_national;
	public UILabel crossleft_score;
	public UILabel crossleft_kingdomname;
	public GameObject btngoto;
	public UITexture effect;
	private float effectTime;



	public void SetData(Activity_kvkVO vo, int enemypoint){
		_vo = vo;
		// Fixed widths cover zero scores: both zero gives 377, enemy zero 678, own zero 76.
		// Otherwise the width is the share of 754, e.g. 200 against 100 gives 503.
		if(_vo.event_point == 0 && enemypoint == 0){
			crossleft_progress.width = 377;
		}else if(enemypoint == 0){
			crossleft_progress.width = 678;
		}else if(_vo.event_point == 0){
			crossleft_progress.width = 76;
		}else{
			crossleft_progress.width = System.Convert.ToInt32(_vo.event_point*1f/(_vo.event_point+enemypoint)*754);
		}
		effect.height = crossleft_progress.width;
		crossleft_score.text = ExtraMethods.FormatWithComma(_vo.event_point);
		string tagText = string.IsNullOrEmpty(vo.alliance_tag) ? string.Empty:"(" + vo.alliance_tag + ")";
		crossleft_kingdomname.text = tagText + _vo.king_name + " #" + vo.id;
		// Flags of zero or below map to FlagConstants value 0, and the enum name is used as the
		// sprite name.
		crossleft_national.spriteName = ( (FlagConstants)(_vo.flag > 0 ? _vo.flag : 0)).ToString();

		// Places the button 30 units past the label's far end: to the left for a right-pivoted
		// label, to the right otherwise.
		if(crossleft_kingdomname.GetComponent<UIWidget>().pivot == UIWidget.Pivot.Right){
			btngoto.transform.localPosition = new Vector3(crossleft_kingdomname.transform.localPosition.x - crossleft_kingdomname.width - 30f,-175f,0f);
		}else{
			btngoto.transform.localPosition = new Vector3(crossleft_kingdomname.transform.localPosition.x + crossleft_kingdomname.width + 30f,-175f,0f);
		}

		if(!IsInvoking("UpdateEffects")){
			InvokeRepeating("UpdateEffects",0f,0.033f);
		}
	}

	public void Jump(){
		GKFrameManager.Instance.Hide("activity_dialog");
		MapProxy.Instance.GoToMap(399,399,_vo.id);
	}

	public void OnDestroy(){
		CancelInvoke("UpdateEffects");
	}

	protected void UpdateEffects(){
		if(!gameObject.activeInHierarchy){
			CancelInvoke("UpdateEffects");
			return;
		}
		Rect r = effect.uvRect;
		// effectTime grows by 0.015 per tick and is clamped, so after 67 ticks it reaches 1 and
		// restarts. At the 0.033 s interval the uv scrolls from 0 to -1 in about 2.2 seconds.
		r.y = Mathf.Lerp(0f,-1f,effectTime);
		effect.uvRect = r;
		effectTime = Mathf.Clamp01(effectTime + 0.015f);
		if(effectTime == 1f){
			effectTime = 0f;
		}
	}

}
