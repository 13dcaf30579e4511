/*
 * Draws one market slot from a PeddlerItem and handles buying it. The slot shows a reward icon, a
 * quality frame for materials and gems, discount and count badges, and a gold or resource price.
 * SetData parses the price and reward arrays and builds itemVO. SetBuyInfo, ShowTooltip and
 * setExchange depend on that state. A purchase reply is sent up the hierarchy so that the parent
 * panel redraws every slot.
 */
using UnityEngine;
using GKServer;
using GKClient;
using SELSAVIO;
using SELSAVIO.I18N;

public class CityWhiteMarketItem : MonoBehaviour {
	public GameObject	itemGroup;
	public GameObject	promo;
	public UISprite		icoPromo;
	public UILabel		lblPromo;
	
	public UITexture	icoItem;
	
	public GameObject	number;
	public UILabel		lblNumber;
	public UISprite		spNumberBG;
	public UISprite		bg;
	public UITexture	icoQuality;
	
	public GameObject	btnGoldGroup;
	public UISprite		icoGold;
	public UILabel		lblPrice;
	public UILabel		lblResPrice;
	public GameObject	btnExchangeGroup;
	public UISprite		icoRes;
	public UILabel		lblResCount;
	public GameObject	goSold;
	public UILabel		lblSold;
	
	private PeddlerItem vo;
	private UIButton btnExchange;
	private int[][] priceArr;
	private int[][] rewardArr;
	private ItemVO itemVO;
	private TweenRotation rotation;
	
	public event System.Action<MapMerchantItemVO, Vector3> clickHandler;
	
	public void Awake() {
		itemGroup.gameObject.SetActive(true);
		icoQuality.gameObject.SetActive(false);
		
		lblPromo.text = I18n.T("common.merchantvalue");
		// The badge is sized and placed from the localized label width: a 40-wide label gives an
		// icon 68 wide and an x of 49 + 20 + 6 = 75.
		icoPromo.width = lblPromo.width + 28;
		Vector3 tempPos = promo.transform.localPosition;
		tempPos.x = 49 + (lblPromo.width >> 1) + 6;
		promo.transform.localPosition = tempPos;
		
		lblSold.text = I18n.T("common.eliteshop.soldout");
		
		btnExchange = btnGoldGroup.transform.parent.GetComponentInChildren<UIButton>();
		rotation = GetComponentInChildren<TweenRotation>();
	}

	public void SetData(PeddlerItem vo) {
		this.vo = vo;
		vo.ParsePrice(out priceArr);
		vo.ParseItemReward(out rewardArr);
		
		// 奖励物品
		int typeId = rewardArr[0][1];
		// Only the first reward entry is shown; its second and third fields are taken as the item
		// type id and the count.
		int itemCount = rewardArr[0][2];
		itemVO = new ItemVO(typeId, itemCount);
		
		ItemProxy.Instance.loadItemIconTexture2D(itemVO.getIcoPath(), delegate(Texture2D receive) {
			icoItem.mainTexture = receive;
		}, this.gameObject );
		
		if (itemVO == null) {
			icoQuality.gameObject.SetActive(false);
		} else {
			// 代替方式获取物品品质
			if (itemVO.IsMaterial || itemVO.IsGem) {
				icoQuality.gameObject.SetActive(true);
				icoQuality.mainTexture = ItemProxy.Instance.loadIcoBGTexture(itemVO);
				icoQuality.color = Utils.getQualityColor(itemVO.quality);
			} else {
				icoQuality.gameObject.SetActive(false);
			}
		}
		
		SetBuyInfo();
		// Badges appear only for a positive discount and for counts above one; the count badge is
		// 18 wider than its text.
		promo.gameObject.SetActive(vo.discount > 0);
		number.SetActive(itemCount > 1);
		if (number.activeSelf) {
			lblNumber.text = itemCount.FormatWithComma();
			spNumberBG.width = lblNumber.width + 18;
		}
		
		setExchange();
	}
	
	void SetBuyInfo(){
		// Price entries are read as spend type, money type and amount. Only spend type 2 gets a
		// price button. A gold money type picks the gold button, which also shows old_price.
		int spendType = priceArr[0][0];
		// 只判断2-金币购买 和 2-暗金币（大理石）
		if(spendType == 2){
			int moneyType = priceArr[0][1];
			// 金币购买
			if (moneyType == (int)ResourceConstants.GOLD) {
				btnGoldGroup.gameObject.SetActive(true);
				btnExchangeGroup.gameObject.SetActive(false);
				lblPrice.text = priceArr[0][2].FormatWithComma();
				lblResPrice.text = vo.old_price.FormatWithComma();
			}else{	//除去金币购买之外，只能用物资或大理石购买
				btnGoldGroup.gameObject.SetActive(false);
				btnExchangeGroup.gameObject.SetActive(true);
				lblResCount.text = priceArr[0][2].FormatWithComma();
				// Any other money type shows that resource's own sprite, looked up through
				// ResourceManager.
				string url = ResourceManager.Instance.GetResourceIco((ResourceConstants)moneyType);
				icoRes.spriteName = url;
			}
		}else{		//其它购买方式则什么都不显示
			btnGoldGroup.gameObject.SetActive(false);
			btnExchangeGroup.gameObject.SetActive(false);
		}
	}
	
	public void OnClickExchange() {
		Utils.disabledButton(btnExchange);
		
		// The button stays disabled until the reply arrives; success and failure both end in
		// setExchange, which re-enables it unless the item is now sold out.
		NetProxy.Instance.BuyPeddlerItem(vo.iid, icoItem.transform.position, delegate(BuyPeddlerItemVO receive) {
			// 避免添加延迟调用后view被删除的情况
			if(btnExchange == null){
				return;
			}
			// DontRequireReceiver lets the message pass silently when no ancestor defines
			// RefreshPeddlerItemList.
			SendMessageUpwards("RefreshPeddlerItemList", receive.time_limit_shop, SendMessageOptions.DontRequireReceiver);
			setExchange();
		}, delegate(){
			if(btnExchange == null)
				return;
			setExchange();
		} );
	}
	
	public void ShowTooltip() {
		// 获得tip需要显示的信息
		string itemName = itemVO.name;
		string itemDesc = itemVO.desc;
		
		// 计算背景的世界坐标
		Vector3 pos = bg.transform.localPosition;
		pos = bg.transform.localToWorldMatrix.MultiplyPoint(pos);
		
		// 显示tip
		UIItemTip.Show(itemName, itemDesc, 0, UICamera.current.GetComponent<Camera>().WorldToScreenPoint(pos), false, null);
	}
	
	public void OnDestroy() {
		CancelInvoke();
	}
	
	private void setExchange() {
		// The slot counts as sold out once buy_count reaches limit, e.g. limit 3 after three
		// purchases; the button is then disabled and the icon grayed.
		if (vo.buy_count >= vo.limit) {
			goSold.gameObject.SetActive(true);
			
			Utils.disabledButton(btnExchange);
			ImageEffect.TurnGray(icoItem);
		} else {
			goSold.gameObject.SetActive(false);
			Utils.enabledButton(btnExchange);
			ImageEffect.TurnNormal(icoItem);
		}
	}
	
	public void playAnimation() {
		// Looping keeps the tween spinning until stopAnimation switches it back to a single pass.
		rotation.style = TweenRotation.Style.Loop;
		rotation.Play();
	}
	
	public void stopAnimation() {
		rotation.style = TweenRotation.Style.Once;
		rotation.Play();
	}
}
