/*
 * Quick window that lets a member ask the alliance for a catalog item. SetData fills in the
 * description, the icon and an optional warning from the BuyItemVO. SendRequest builds a chat
 * payload from a fixed request key plus the item ID and raises HandlerSendApplyStoreRequest with
 * it.
 */
using System;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using GKClient;

[ContentID ("alliance_store_request_window")]
[Register (typeof(AllianceStoreRequestWindowMediator))]
[RequireComponent (typeof(__RegisterMediator))]
public class AllianceStoreRequestWindow : GKContent {

	public event Action<string> HandlerSendApplyStoreRequest;

	public UITexture icoTexture;
	public UILabel descText;
	public UILabel lblWarning;
	public UILabel askText;
	public UILabel lblRequest;
	private BuyItemVO vo;

	public void SetData (BuyItemVO vo) {
		this.vo = vo;

		askText.text = I18n.T("alliancestore.buyitem.warning");
		descText.text = ItemProxy.Instance.getItemDesc (vo.itemId);

		ItemVO iVO = ItemProxy.Instance.getGdsItemVO (vo.itemId);
		ItemProxy.Instance.loadItemIconTexture2D (iVO.getIcoPath (), (receive) => {
			this.icoTexture.mainTexture = receive;
		}, null);

		// A null or empty warning leaves the label blank, which is the case for items whose number
		// is -1.
		lblWarning.text = string.IsNullOrEmpty (vo.warning) ? string.Empty : vo.warning;
		lblRequest.text = I18n.T ("common.request");
	}

	public void SendRequest () {		
		if (HandlerSendApplyStoreRequest != null) {
			string msg = Utils.CreatePushChat (new string[] { "system.chat.request.alliance.item", vo.itemId.ToString () });
			HandlerSendApplyStoreRequest (msg);
		}
	}
}
