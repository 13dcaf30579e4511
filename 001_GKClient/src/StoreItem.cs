/*
 * One store cell in a grid. initUI looks up its number, name and price labels once, logs an error
 * for any that is missing, and attaches the cell to a parent. setData then fills the icon, name,
 * count and price from a StoreVO. Clicking the cell or its buy button opens the same buy window
 * for the item.
 */
using UnityEngine;
using GKClient;
using SELSAVIO;
using SELSAVIO.APP_VERSION;

public class StoreItem : GridItem
{
	UILabel number;
	/// <summary>
	/// This field hides the inherited Object.name, so setData writes the object's own name through
	/// gameObject.name.
	/// </summary>
	UILabel name;
	UILabel price;
	/*UILable price可能为空*/
	public override void initUI(Transform parent){
		base.initUI(parent);
		if(number == null){
			Transform _number = body.transform.Find("number");
			if(_number != null){
				number = (UILabel)_number.GetComponent(typeof(UILabel));
			}
			if(_number == null || number == null){
				Debug.LogError("-----Can't find child 'number' in StoreItem!");
			}
		}
		if(name == null){
			// Unlike the other two labels, name is looked up under the cell's own transform rather
			// than under body.
			Transform _name = transform.Find("name");
			if(_name != null){
				this.name = (UILabel)_name.GetComponent(typeof(UILabel));
			}
			if(_name == null || this.name == null){
				Debug.LogError("-----Can't find child 'name' in StoreItem!");
			}
		}
		if(price == null){
			Transform _price = body.transform.Find("SELSAVIO-ValueButton");
			if(_price != null){
				Transform __price = _price.transform.Find("number_label");
				if(__price != null){
					price = (UILabel)__price.GetComponent(typeof(UILabel));
				}
			}
			if(_price == null || price == null){
				Debug.LogError("-----Can't find child 'SELSAVIO-ValueButton' in StoreItem!");
			}
		}
		
		this.transform.parent = parent;
		transform.Reset();
	}
	
	public void setData(Transform parent, GKClientVO clientVO){
		gameObject.SetActive(true);
		
		transform.parent = parent;

		StoreVO vo = (StoreVO) clientVO;
		gameObject.name = vo.storeGds.ID.ToString();
		
		ItemVO item = ItemProxy.Instance.getGdsItemVO(vo.storeGds.ID);
		// Id comes from the item record found by the store entry's id.
		Id = item.id;

		// The icon loads asynchronously, and the callback sets it when the texture arrives.
		ItemProxy.Instance.loadItemIconTexture2D(item.getIcoPath(), (Texture2D receive) => {
			setIco(receive);
		}, gameObject);

		//阿语版本翻转物品图片
		if(AppVersion.IS_ARABIC_VERSION){
			_ico.transform.localScale = new Vector3(-1, 1, 1);
		}
		
		setName(item.name);
		setNumber(item.count);
		setPrice(StoreProxy.Instance.getStorePrice(Id));
	}

	public void setNumber(int number){
		this.number.text = ExtraMethods.FormatWithComma(number);
	}

	public void setName(string name){
		this.name.text = name;
	}
	
	public void setPrice(int price){
		this.price.text = ExtraMethods.FormatWithComma(price);
	}

	public void onClickItem(){
		ItemProxy.Instance.showBuyItemWindow(Id);
	}

	public void onClickBuy(){
		ItemProxy.Instance.showBuyItemWindow(Id);
	}
}
