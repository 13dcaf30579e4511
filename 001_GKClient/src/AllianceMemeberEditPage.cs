/*
 * Holds inspector-assigned buttons, labels and sprites for a member action menu (transfer, demote,
 * promote, kick, message, lords info, reject, accept), with no behaviour of its own.
 */
using UnityEngine;
using SELSAVIO;

public class AllianceMemeberEditPage : MonoBehaviour {
	 
	public UIButton btnTransfer;
	public UILabel lblTransfer;
	public UIButton btnDemote;
	public UILabel lblDemote;
	public UIButton btnPromote;
	public UILabel lblPromote;
	public UIButton btnKick;
	public UILabel lblKick;
	public UIButton btnMessage;
	public UILabel lblMessage;
	public UIButton btnLordsInfo;
	public UILabel lblLordsInfo;
	public UIButton btnReject;
	public UILabel lblReject;
	public UIButton btnAccept;
	public UILabel lblAccept;
	public UISprite bg;
	public UISprite triangle; 
}
