/*
 * Shows one activity banner in a list. It loads the banner texture from an asset bundle behind a
 * loading indicator, then reveals the title and a time label refreshed every second.
 */
using UnityEngine;
using GKClient;
using SELSAVIO.I18N;
using SELSAVIO.APP_VERSION;
using SELSAVIO.AssetBundles;

public class ActivityImageItem : ViewListItem {

	public static string TypeName = "ActivityImageItem";
	public UITexture image;
	public UILabel lblTime;
	public UILabel lblTitle;
	public GameObject indicator;
	private ActivityVO vo;

	public override string Type{
		get{return TypeName;}
	}

	public override object Data{
		set{
			this.data = null;
			this.data = value;
			SetData(this.data as ActivityVO);
		}
		get{return this.data;}
	}

	public void SetData(ActivityVO vo){
		this.vo = vo;
		// The indicator is keyed by asset_name, and setBundleAssetsResult hides it with the same
		// key.
		NetIndicatorManager.Instance.ShowIndicator(vo.asset_name,new NetIndicatorVO{
			trigger = indicator,
			POS = INDICATOR_POS.CUSTOM,
			Mask = true,
			Depth = 45
		});
		// Both labels stay hidden until the texture request returns.
		lblTime.gameObject.SetActive(false);
		lblTitle.gameObject.SetActive(false);

		string imageurl = vo.asset_name;
		ResourceManager.Instance.getBundleAssets(this,imageurl, typeof(Texture2D), delegate(UnityEngine.Object result) {
			setBundleAssetsResult(result);
		});

	}

	void setBundleAssetsResult(UnityEngine.Object result)
	{
        if(result!=null)
		    image.mainTexture = result as Texture2D;
		NetIndicatorManager.Instance.HideIndicator(vo.asset_name);

		UpdateTime();
		// Cancels any earlier schedule so a reused item never runs two UpdateTime loops; the zero
		// delay runs the new one at once.
		if(IsInvoking("UpdateTime")){
			CancelInvoke("UpdateTime");
		}
		lblTime.gameObject.SetActive(true);
		lblTitle.gameObject.SetActive(true);
		this.lblTitle.text = vo.activity_name;
		InvokeRepeating("UpdateTime",0, 1.0f);
	}

	void UpdateTime(){
		// The start countdown takes priority, then remaining active time, then expired; if all
		// three are zero the text is left unchanged.
		if(lblTime.gameObject.activeInHierarchy){
			if(vo.start_left_time > 0){
				this.lblTime.text = I18n.T("event.start.time") + ": " + Formatter.FormatTime(vo.start_left_time);
				this.lblTime.color = NGUIText.ParseColor("66FF71",0);//limegreen
			}else if(vo.end_left_time > 0){
				this.lblTime.text = I18n.T("event.active.time") + ": " + Formatter.FormatTime(vo.end_left_time);
				this.lblTime.color = NGUIText.ParseColor("ff6815",0);//orange
			}else if(vo.end_show_time > 0){
				this.lblTime.text = I18n.T("common.expired");
				this.lblTime.color = NGUIText.ParseColor("999999",0);//gray
			}		
		}
	}

	public void OnClickItem(){
		// When tips_state is false, records the activity id in PlayerPrefs with value 1, then lets
		// an ancestor handle the jump.
		if(!vo.tips_state){
			PlayerPrefs.SetInt(vo.id.ToString(),1);
		}
		this.SendMessageUpwards("JumpViewFromImage",vo);
	}

	void OnDestroy(){
        // Releases the bundle texture requested under the same asset name.
        Singleton<Bundles>.Instance.UnloadAsset(vo.asset_name, typeof(Texture2D), this, true);
	}
}
