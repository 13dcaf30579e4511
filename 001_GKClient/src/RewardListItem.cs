/*
 * Displays one reward cell for a RewardVO and can show a tooltip for it. A reward with an item
 * gets an icon loaded through a callback, a quality background and color, and a level label when
 * the item is a gem. A reward without an item shows a sprite named by item_ico instead. The value
 * is kept in vo so that ShowTooltip can later read its name and description.
 */
using UnityEngine;
using SELSAVIO.I18N;
using SELSAVIO.APP_VERSION;
using GKClient;

public class RewardListItem : ViewListItem {
	public static string TypeName="RewardListItem";
	public GameObject firstreward;//首通奖励板
	public UILabel lblFirstblood;//首通显示文字
	public UITexture  ico_item;
	public UILabel lblNumber;
	public UILabel lblDesc;
	public UITexture qualityTexture;
	public UISprite configReward;
	public override string Type
	{
		get
		{
			return TypeName;
		}
	}
	public void Awake()
	{
		if(lblDesc != null)
		{
			lblDesc.gameObject.SetActive(false);
		}
	}
	public RewardVO vo{get;set;}

	public void SetData(RewardVO rewardVO){
		vo = rewardVO;
 		// Find returns null when there is no child with this name, so each use below checks for
 		// it.
 		Transform lvTransform = transform.Find ("gem_level"); 
		if (rewardVO.item != null) {
            // The icon is assigned inside a callback, so it can appear after SetData has returned.
            ItemProxy.Instance.loadItemIconTexture2D(rewardVO.item.getIcoPath(), (Texture2D receive) =>
            {
                ico_item.mainTexture = receive;
            },this.gameObject);
            
			// In the Arabic build the icon is mirrored horizontally and the count label is moved
			// to x = 15, keeping its y and z.
			if (AppVersion.IS_ARABIC_VERSION)
			{
				ico_item.transform.localScale = new Vector3(-1,1,1);
				lblNumber.transform.localPosition = new Vector3 (15, lblNumber.transform.localPosition.y, lblNumber.transform.localPosition.z);
			}
			qualityTexture.mainTexture = ItemProxy.Instance.loadIcoBGTexture (rewardVO.item);
			qualityTexture.color = Utils.getQualityColor(rewardVO.item.quality);
			if (EquipProxy.Instance.isGem (rewardVO.item.id))
			{
				if(lvTransform != null)
				{
					lvTransform.gameObject.SetActive(true);
					lvTransform.GetComponent<UILabel>().text = "+" + EquipProxy.Instance.getGemLevel(rewardVO.item.id);
				}
			}
			else
			{
				if(lvTransform != null)
				{
					lvTransform.gameObject.SetActive(false);
				}
			}	

			if(configReward != null)
			{
				configReward.gameObject.SetActive(false);
			}
		}
		else
		{
			// Clears both textures so that a reused cell shows no item art from its previous
			// reward.
			ico_item.mainTexture = null;
			qualityTexture.mainTexture = null;
			if(lvTransform != null)
			{
				lvTransform.gameObject.SetActive(true);
			}
			if(configReward != null)
			{
				configReward.gameObject.SetActive(true);
				configReward.spriteName =  rewardVO.item_ico;
			}
			if (AppVersion.IS_ARABIC_VERSION)
			{
				configReward.transform.localScale = new Vector3(-1,1,1);
				lblNumber.transform.localPosition = new Vector3 (15, lblNumber.transform.localPosition.y, lblNumber.transform.localPosition.z);
			}
		}
		lblNumber.text = rewardVO.itemCount.ToString ();
		// An itemCount of -1 hides the count label. The text is still written first, so a later
		// non-negative count only needs the label reactivated.
		if (rewardVO.itemCount == -1) {
			lblNumber.gameObject.SetActive(false);
		} else {
			lblNumber.gameObject.SetActive(true);
		}
		// Both first-clear objects are optional. When both exist, the panel is shown only for
		// rewards flagged isFirst.
		if (null != firstreward && null != lblFirstblood) {
			firstreward.SetActive (rewardVO.isFirst);
			lblFirstblood.text =I18n.T("common.firstblood");
		}
	}
	public void ShowTooltip(bool isChangeWidth = true)
	{
		Vector3 toolTipPosition = transform.localPosition;
		toolTipPosition.x += ico_item.width / 2f;
        // The tip is anchored at this cell's screen position as seen by the current UI camera, and
        // it reads vo, so SetData must have run first.
        UIItemTip.Show(vo.itemName, vo.itemDesc, ico_item.width, UICamera.current.GetComponent<Camera>().WorldToScreenPoint(transform.position),isChangeWidth);
		// Lets any ancestor that has SetSpecialShowTooltipPos adjust the tip. If no object handles
		// it, nothing happens.
		SendMessageUpwards("SetSpecialShowTooltipPos",SendMessageOptions.DontRequireReceiver);
	}
    public void ShowTooltip1()
    {
        ShowTooltip(false);
    }
}
