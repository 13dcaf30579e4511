/*
 * One selectable gem cell: initData stores the EquipGemVO and, when it is not null, fills icon,
 * level, count and quality frame, then clears the selection mark. A click sends ClickItem with the
 * VO up the hierarchy.
 */
using UnityEngine;
using GKClient;
using SELSAVIO;
using SELSAVIO.APP_VERSION;

public class GemSelectItem : GridItem {

	public UILabel number;
	public GameObject select;
	public UILabel gemLevel;
	public UITexture quality;

	public EquipGemVO vo{ get; set;}

	public override void initUI(Transform parent)
	{
		base.initUI (parent);
		this.transform.parent = parent;
		this.transform.Reset ();
	}

	public UITexture Ico{
		get { 
			return _ico;
		}
	}

	public void initData(EquipGemVO vo){
		this.vo = vo;
		// A null VO leaves the earlier visuals and selection as they were.
		if(vo == null)
			return;
		setData ();
		setSelect (false);

	}

	public void setData(){
		Id = vo.ID;
		gameObject.name = vo.ID.ToString ();

		// The icon texture arrives through a callback tied to this GameObject and is set when it
		// comes.
		EquipProxy.Instance.loadGemIconTexture2D(vo.itemGDS, delegate(Texture2D receive) {
			this._ico.mainTexture = receive;
		}, this.gameObject);

		gemLevel.text = "+" + vo.GemLevel;
		// Arabic builds mirror the icon horizontally.
		if(AppVersion.IS_ARABIC_VERSION){
			_ico.transform.localScale = new Vector3(-1f, 1f, 1f);
		}

		//count
		number.text = ExtraMethods.FormatWithComma(vo.count);
		
		quality.mainTexture = ItemProxy.Instance.loadIcoBGTexture(vo.ID);
		// The frame tint comes from the gem level.
		quality.color = Utils.getQualityColor(vo.GemLevel);

	}
	
	public void setSelect(bool isSelect){
		select.SetActive (isSelect);
	}
	
	public  void onItemClick(){
		this.SendMessageUpwards ("ClickItem", vo);
	}

}
