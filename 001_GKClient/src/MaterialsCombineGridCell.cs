/*
 * One grid cell on a material combine, gem or decompose screen. SetData fills the icon, quality
 * background, count and level label according to the cell type code. A click is refused with a
 * toaster at quality 6 for combine and gem cells and at quality 1 for decompose cells; otherwise
 * the cell sends clickGridCell upward with Quality minus one. PlayAddEffect and PlaySubEffect
 * spawn a copy of the flytext label that moves upward and is destroyed when done.
 */
using SELSAVIO;
using SELSAVIO.I18N;

public class MaterialsCombineGridCell : UnityEngine.MonoBehaviour {
	
	public enum MATERIAL_CELL_TYPE {
		COMBINE = 1,
		GEM = 2,
		DECOMPOSE = 3
	}

	public UITexture ico;
	public UITexture quality;
	public UILabel lblNum;
	public UISprite s_select;
	/// <summary>
	/// Set from outside the cell. OnClickCell uses it for the range checks and for the index it
	/// sends upward.
	/// </summary>
	public int Quality;
	public UILabel flytext;
	
	private int type;

	public void SetData(GKClientVO vo, int type) {
		
		this.type = type;
		
		// Expects a child named "level" under the icon's parent.
		UILabel level = ico.transform.parent.Find("level").GetComponent<UILabel>();
		
		// Types 1 and 3 cast vo to ItemVO and type 2 casts it to EquipGemVO. Any other code leaves
		// the cell as it was, apart from the stored type.
		if (type == (int)MATERIAL_CELL_TYPE.COMBINE || type == (int)MATERIAL_CELL_TYPE.DECOMPOSE) {
			GKClient.ItemVO itemVO = (GKClient.ItemVO)vo;
			SetNum(itemVO.count);
			SetTexture(itemVO);
			
			level.text = string.Empty;
		} else if (type == (int)MATERIAL_CELL_TYPE.GEM) {
			
			GKClient.EquipGemVO gemVO = (GKClient.EquipGemVO)vo;
			SetNum(gemVO.count);
			SetGemTexture(gemVO);

			level.text = "+" + gemVO.GemLevel;
		}
	}
	
	private void SetNum(int num) {
		this.lblNum.text = num.FormatWithComma ();
	}
	
	private void SetTexture(GKClient.ItemVO vo) {
		
		ItemProxy.Instance.loadItemIconTexture2D (vo.getIcoPath(), delegate(UnityEngine.Texture2D receive) {
			ico.mainTexture = receive;
		}, gameObject);
		
		quality.mainTexture = ItemProxy.Instance.loadIcoBGTexture (vo);
		quality.color = Utils.getQualityColor (vo.quality);
	}

	private void SetGemTexture(GKClient.EquipGemVO vo) {
		
		EquipProxy.Instance.loadGemIconTexture2D (vo.itemGDS, delegate(UnityEngine.Texture2D receive) {
			ico.mainTexture = receive;
		}, gameObject);
		
		quality.mainTexture = ItemProxy.Instance.loadIcoBGTexture (vo.ID);
		// Gem backgrounds are tinted by gem level, not by item quality.
		quality.color = Utils.getQualityColor (vo.GemLevel);
	}
	
	public void SetSelect(bool state) {
		s_select.gameObject.SetActive (state);
	}
	
	public void OnClickCell() {
		
		if(this.type == (int)MATERIAL_CELL_TYPE.COMBINE || this.type == (int)MATERIAL_CELL_TYPE.GEM) {
			if(this.Quality == 6) {
				ToasterProxy.Instance.ShowToaster(I18n.T("toaster.material.combine.maxquality"), "common_tanhao");
				return ;
			}
		} else if(this.type == (int)MATERIAL_CELL_TYPE.DECOMPOSE) {
			if(this.Quality == 1) {
				ToasterProxy.Instance.ShowToaster(I18n.T("toaster.material.decompose.minquality"), "common_tanhao");
				return ;
			}
		}
		
		// For example, Quality 3 sends index 2 to the parent's clickGridCell handler.
		base.SendMessageUpwards("clickGridCell", this.Quality - 1);
	}
	
	public void PlayAddEffect(int count) {
		var entry = Create();
		entry.text = "+" + count.FormatWithComma();
		entry.color = ColorConstants.COST_GREEN_COLOR_TINT;
		setConfig(entry);
	}
	
	public void PlaySubEffect(int count) {
		var entry = Create();
		// Unlike PlayAddEffect, no plus sign is prefixed.
		entry.text = count.FormatWithComma();
		entry.color = ColorConstants.COST_RED_COLOR_TINT;
		setConfig(entry);
	}
	
	private void setConfig(UILabel entry) {
		
		GoTweenConfig config = new GoTweenConfig();
		// Moves the label from the spawn point (78, -82) to (78, 6) in 0.6 s, linearly and once,
		// then destroys it.
		config.localPosition(new UnityEngine.Vector3(78, 6, 0), false);
		config.setIterations(1);
		config.setEaseType(GoEaseType.Linear);
		config.onComplete(delegate(AbstractGoTween tween) {
			UnityEngine.Object.Destroy(entry.gameObject);
		});
		Go.to(entry.gameObject.transform, 0.6f, config);
	}
	
	private UILabel Create() {
		// The copy is parented to this cell, given unit scale, placed at the spawn point and
		// activated.
		var item = UnityEngine.Object.Instantiate(this.flytext) as UILabel;
		item.transform.parent = this.transform;
		item.transform.localScale = UnityEngine.Vector3.one;			
		item.transform.localPosition = new UnityEngine.Vector3(78, -82, 0);
		item.gameObject.SetActive(true);
		return item;
	}
}
