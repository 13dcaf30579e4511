/*
 * Renders one reward entry as a list cell. Item rewards get a texture icon that loads
 * asynchronously, plus an optional quantity label; resource rewards get a named sprite with a
 * count label. Whenever the entry carries an item, a quality background is tinted. initUI finds
 * the 'ico' child when that field was left unassigned, then resets the transform. ShowTooltip
 * reads the entry and border flag stored by initData, so it does something only after initData ran
 * with displayBorder true.
 */
using System;
using SELSAVIO;
using UnityEngine;

public class AttackMonsterItem : ViewListItem {
	/// <summary>
	/// Returned by Type to identify this cell kind.
	/// </summary>
	public static string TypeName = "AttackMonsterItem";
	
	public UITexture _ico;
	public UISprite _sprite;
	public UILabel lblCount;
	public UILabel lblNumber;
	public UISprite border;
	public UITexture imgQuality;

	/// <summary>
	/// Stored by initData for ShowTooltip, which takes the item's name and description from it.
	/// </summary>
	private AttackMonsterItemVo vo;
	private bool displayBorder;
	
	public AttackMonsterItem() {
	}

	public override string Type {
		get {
			return TypeName;
		}
	}

	public override void initUI() {
		// The child is searched only when the field was left unassigned. If the child or its
		// UITexture is missing, an error is logged and the method carries on.
		if (this._ico == null) {
			Transform tempIcoTransform = this.transform.Find("ico");
			if (tempIcoTransform != null) {
				this._ico = tempIcoTransform.GetComponent(typeof(UITexture)) as UITexture;
			}
			if (tempIcoTransform == null || this._ico == null) {
				Debug.LogError("-----Can't find child 'ico' in AttackMonsterItem!");
			}
		}
		
		ExtraMethods.Reset (this.transform);
	}
	
	public void initData(AttackMonsterItemVo vo, bool displayBorder = false, bool displayCount = false) {
		this.vo = vo;
		this.displayBorder = displayBorder;
		
		// lblNumber is optional. It starts hidden, and only item rewards with displayCount set
		// show it.
		if (this.lblNumber != null) this.lblNumber.gameObject.SetActive(false);
		this.border.gameObject.SetActive(displayBorder);
		// Item rewards load their icon asynchronously, and the callback assigns the texture when
		// it arrives. For any type other than item or resource, neither branch runs, so the icon
		// and sprite keep their earlier visibility.
		if (vo.type == RewardTypeConstants.ITEM) {
			this._ico.gameObject.SetActive(true);
			
			ItemProxy.Instance.loadItemIconTexture2D(vo.ico, delegate(Texture2D receive) {
				this._ico.mainTexture = receive;
			}, this.gameObject);
			
			// Arabic builds mirror the icon horizontally with a negative x scale.
			if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION) {
				this._ico.transform.localScale = new Vector3 (-1 , 1, 1);
			}
			this._sprite.gameObject.SetActive(false);
			
			if (this.lblNumber != null) {
				if (displayCount) {
					this.lblNumber.gameObject.SetActive(true);
					this.lblNumber.text = vo.count.FormatWithComma();

					if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION) {
						this.lblNumber.transform.localPosition = new Vector3 (0, this.lblNumber.transform.localPosition.y, this.lblNumber.transform.localPosition.z);
					}
				} else {
					this.lblNumber.gameObject.SetActive(false);
				}
			}
			
			this.lblCount.gameObject.SetActive(false);
			
		} else if (vo.type == RewardTypeConstants.RESOURCE) {
			// Resource rewards hide the texture, show the sprite named by vo.ico, and always show
			// the comma-formatted count.
			this._ico.gameObject.SetActive(false);
			this._sprite.gameObject.SetActive(true);
			this._sprite.spriteName = vo.ico;
			
			this.lblCount.gameObject.SetActive(true);
			this.lblCount.text = vo.count.FormatWithComma();
		} else {

		}
		
		// The quality background depends only on whether the entry has an item, not on the reward
		// type. Without an item, its texture is cleared.
		if (vo.item != null && imgQuality != null) {
			this.imgQuality.mainTexture = ItemProxy.Instance.loadIcoBGTexture(vo.item);
			this.imgQuality.color = Utils.getQualityColor(vo.item.quality);
		} else if (imgQuality != null) {
			this.imgQuality.mainTexture = null;
		}
	}
	
	public void ShowTooltip() {
		if (displayBorder) {
			Vector3 position = _ico.transform.localPosition;
			// Anchors the tip at the icon's right edge. Half the width is added to the local x,
			// then the point goes to world space and then to screen space through the current UI
			// camera.
			position.x += _ico.width / 2f;
			position = _ico.transform.localToWorldMatrix.MultiplyPoint(position);

			// An entry without an item still shows a tip, with an empty title and description.
			string desc = vo.item == null ? string.Empty : vo.item.desc;
			UIItemTip.Show(vo.item == null ? string.Empty : vo.item.name, desc, 0, UICamera.current.GetComponent<Camera>().WorldToScreenPoint(position));
		}
	}
}
