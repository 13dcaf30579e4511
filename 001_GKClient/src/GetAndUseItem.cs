/*
 * Drives one item tile in a list. initUI looks up and caches the child number label, select marker
 * and icon, then initData fills them from an ItemVO. initUI must run before initData, because
 * initData uses those cached fields. A click sends the tile's id, as a string, to clickItem on
 * parent objects.
 */
using System;
using SELSAVIO;
using UnityEngine;

public class GetAndUseItem : ViewListItem {

	public static string TypeName = "GetAndUseItem";
	
	UILabel number;
	Transform select;
	UIDragScrollView dragScroll;
	UITexture _ico;

	public override string Type 
	{
		get 
		{
			return TypeName;
		}
	}

	public int ID{ get; set;}

	public GKClient.ItemVO itemVO {
		get;
		set;
	}

	public override void initUI()
	{
		// Each lookup runs only while its field is null, so repeated initUI calls reuse the cached
		// components. A missing child is logged, not thrown.
		if(number == null) {
			Transform numberTransform = transform.Find("number");
			if(numberTransform != null){
				number = (UILabel) numberTransform.GetComponent(typeof(UILabel));
			}
			
			if(numberTransform == null || number == null){
				Debug.LogError("-----Can't find child 'number' in GetAndUseItem!");
			}
		}

		if(select == null) {
			select = transform.Find("select");
			
			if(select == null){
				Debug.LogError("-----Can't find child 'select' in GetAndUseItem!");
			}
		}

		if(_ico == null) {
			Transform icoTransform = transform.Find("ico");
			if(icoTransform != null){
				_ico = (UITexture) icoTransform.GetComponent(typeof(UITexture));
			}
			
			if(icoTransform == null || _ico == null){
				Debug.LogError("-----Can't find child 'ico' in PlayerItem!");
			}
		}
		
		if(dragScroll == null) {
			dragScroll = GetComponent<UIDragScrollView>();
		}

		transform.Reset();
	}

	public void initData(GKClientVO clientVO, bool isDrag)
	{
		itemVO = (GKClient.ItemVO)clientVO;
		GKClient.ItemVO playerItemVO = ItemProxy.Instance.getPlayerItemVO(itemVO.id);

		this.gameObject.name = itemVO.id.ToString();
		this.ID = itemVO.id;

		ItemProxy.Instance.loadItemIconTexture2D(itemVO.getIcoPath(), receive =>{
			_ico.mainTexture = receive;
			}, gameObject);

		
		if(SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION) {
			_ico.transform.localScale = new Vector3(-1, 1, 1);
			number.transform.localPosition = new Vector3(15, number.transform.localPosition.y, number.transform.localPosition.z);
		}

		// The count shows only when the player's own record for this id exists, and it uses the
		// player's count, not the one in clientVO.
		if(playerItemVO != null){
			number.gameObject.SetActive(true);
			setNumber(playerItemVO.count);
		}
		else{
			number.gameObject.SetActive(false);
		}
		
		setSelect(false);
		// isDrag decides whether dragging the tile scrolls its list.
		dragScroll.enabled = isDrag;
	}
	
	public void setNumber(int number)
	{
		this.number.text = number.FormatWithComma();
	}
	
	public void setSelect(bool isSelect)
	{
		select.gameObject.SetActive(isSelect);
	}

	public void onClick()
	{
		SendMessageUpwards("clickItem", ID.ToString());

	}
}
