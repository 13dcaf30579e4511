/*
 * Drives one row of an alliance member list: it shows a member record's icon, name and power, and
 * decides which status labels and action buttons the viewer sees. The choice depends on the
 * viewer's alliance rank, whether the row belongs to the viewer's own alliance, whether it is the
 * viewer's own row, and a type mode: 0 for member management, 1 for resource help, 2 for
 * reinforcement. Two popups, a member menu and an appoint menu, are laid out by stacking only the
 * visible buttons 60 units apart and sizing a background to match. Every action is passed to a
 * parent object through SendMessageUpwards, carrying the member record or its id. initData must
 * run before any click handler, because the handlers read the stored record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.APP_VERSION;


public class AllianceMembersItem : ViewListItem
{
	/// <summary>
	/// Returned by the Type override, so every row of this kind reports the same key.
	/// </summary>
	public static string TypeName = "AllianceMembersItem";
	
	
	public UITexture playerIco;
	public UILabel playerName;
	public UILabel playerPower;
	public UILabel playerStatus;
	public UILabel lblResHelp;
	public UILabel lblReinforce;
	public UILabel lblImpeach;
	public UISprite playerStatusPoint;
	public UIButton messageButton;
	public UIButton menuButton;
	public UIButton appointButton;
	public UIButton resButton;
	public UIButton reinforceButton;
	public UIButton impeachButton;
	/// <summary>
	/// Popup holding message, kick, promote, demote, transfer, accept, reject and info buttons; its
	/// labels are filled only when initData runs with type 0.
	/// </summary>
	public AllianceMemeberEditPage allianceMemeberEditPage;
	public AllianceMembersAppointEditPage appointPage;
	/// <summary>
	/// Set by initData. It may be an AllianceApplyVO, which SendMessageCallBack checks for and
	/// OnLordsInfo casts to.
	/// </summary>
	GKServer.AllianceMemberVO allianceMember;
	int index;
	
	public override string Type{
		get{
			return TypeName;
		}
	}
	
	/// <summary>
	/// Sets only the transform and the three fixed button captions; member-dependent content comes
	/// later from initData.
	/// </summary>
	public override void initUI()
	{
		this.transform.Reset();
		lblResHelp.text = SELSAVIO.I18N.I18n.T("common.help");
		lblReinforce.text = SELSAVIO.I18N.I18n.T("common.reinforce");
		lblImpeach.text = SELSAVIO.I18N.I18n.T("common.impeach");
	}

	/// <summary>
	/// Fills the row, then picks buttons in two stages: first the status display, then a button set
	/// based on own row, same alliance and type.
	/// </summary>
	public void initData(GKServer.AllianceMemberVO allianceMember, int index, int type = 0)
	{
		this.allianceMember = allianceMember;
		this.index = index;
		this.playerIco.mainTexture = PlayerProxy.Instance.loadIcoTexture(allianceMember.avatar);
		playerName.text = allianceMember.name;
		playerPower.text = SELSAVIO.I18N.I18n.T("common.power")+": "+allianceMember.power.FormatWithComma();
		// Rank 2 and above may see online status, but the management menu below needs a rank above
		// 2, so a rank 2 viewer sees status plus only a message button.
		bool isLeader = PlayerProxy.Instance.alliancePos >= 2;
		if(isLeader && allianceMember.alliance_id == PlayerProxy.Instance.allianceID)
		{
			playerStatus.gameObject.SetActive(true);
			playerStatusPoint.gameObject.SetActive(true);
			// online_flag equal to 1 means online and shows green; any other value shows
			// last_update through Utils.FormatTime in blue, with a dark red dot.
			if (allianceMember.online_flag == 1)
			{
				playerStatus.text = SELSAVIO.I18N.I18n.T("common.online");
				playerStatus.color = ColorConstants.COST_GREEN_COLOR_TINT;
				playerStatusPoint.color = ColorConstants.COST_GREEN_COLOR_TINT;
			}else{
				
				playerStatus.text = Utils.FormatTime(allianceMember.last_update);
				playerStatus.color = ColorConstants.BLUE_COLOR_TIME;
				playerStatusPoint.color = ColorConstants.DARK_RED_COLOR;
			}

			// Places the dot 9 units left of the label. With label x 100 and width 80, the Arabic
			// layout gives 100 - 40 - 9 = 51 and the other layout gives 100 - 80 - 9 = 11.
			if (AppVersion.IS_ARABIC_VERSION) {
				playerStatusPoint.transform.localPosition = new Vector3(playerStatus.transform.localPosition.x - playerStatus.width / 2 - 9, playerStatusPoint.transform.localPosition.y, 0);
			}
			else {
				playerStatusPoint.transform.localPosition = new Vector3(playerStatus.transform.localPosition.x - playerStatus.width - 9, playerStatusPoint.transform.localPosition.y, 0);
			}
		}else{
			playerStatus.gameObject.SetActive(false);
			playerStatusPoint.gameObject.SetActive(false);
		}
		if (allianceMember.alliance_id == PlayerProxy.Instance.allianceID) {
			// The viewer's own row shows no action buttons at all.
			if (allianceMember.id == PlayerProxy.Instance.playerId) {
				menuButton.gameObject.SetActive (false);
				appointButton.gameObject.SetActive (false);
				messageButton.gameObject.SetActive (false);
				resButton.gameObject.SetActive (false);
				reinforceButton.gameObject.SetActive (false);
				impeachButton.gameObject.SetActive (false);

			} else {

				if (type == 0) {

					// Ranks above 2 get the menu. The appoint button additionally needs the viewer
					// at rank 5 and the member above rank 0, since rank 0 rows get the applicant
					// menu in showMenu.
					if (PlayerProxy.Instance.alliancePos > 2) {
						menuButton.gameObject.SetActive (true);
						appointButton.gameObject.SetActive (PlayerProxy.Instance.alliancePos == 5 && allianceMember.alliance_pos > 0);
						RefreshAppointStatus ();
						messageButton.gameObject.SetActive (false);
					} else {
						menuButton.gameObject.SetActive (false);
						appointButton.gameObject.SetActive (false);
						messageButton.gameObject.SetActive (true);
					}
					// Impeach is offered on the row of a rank 5 member, for any viewer in the same
					// alliance and in type 0.
					if (this.allianceMember.alliance_pos == 5) {
						impeachButton.gameObject.SetActive (true);
					} else {
						impeachButton.gameObject.SetActive (false);
					}
					resButton.gameObject.SetActive (false);
					reinforceButton.gameObject.SetActive (false);
				} else if (type == 1) {
					menuButton.gameObject.SetActive (false);
					appointButton.gameObject.SetActive (false);
					messageButton.gameObject.SetActive (false);
					resButton.gameObject.SetActive (true);
					reinforceButton.gameObject.SetActive (false);
					impeachButton.gameObject.SetActive (false);
				} else if (type == 2) {
					menuButton.gameObject.SetActive (false);
					appointButton.gameObject.SetActive (false);
					messageButton.gameObject.SetActive (false);
					resButton.gameObject.SetActive (false);
					reinforceButton.gameObject.SetActive (true);
					impeachButton.gameObject.SetActive (false);
				}
			}
		} else {
			// Members of other alliances can only be messaged.
			menuButton.gameObject.SetActive (false);
			appointButton.gameObject.SetActive (false);
			impeachButton.gameObject.SetActive (false);
			messageButton.gameObject.SetActive (true);
			resButton.gameObject.SetActive (false);
			reinforceButton.gameObject.SetActive (false);

		}
		// Popup captions are translated only in management mode, the only mode in which the menu
		// and appoint buttons can appear.
		if (type == 0) {
			this.allianceMemeberEditPage.lblMessage.text = SELSAVIO.I18N.I18n.T("common.message");
			this.allianceMemeberEditPage.lblKick.text = SELSAVIO.I18N.I18n.T("common.kick");
			this.allianceMemeberEditPage.lblPromote.text = SELSAVIO.I18N.I18n.T("common.promote");
			this.allianceMemeberEditPage.lblDemote.text = SELSAVIO.I18N.I18n.T("common.demote");
			this.allianceMemeberEditPage.lblTransfer.text = SELSAVIO.I18N.I18n.T("common.transfer.leadership");
			this.allianceMemeberEditPage.lblReject.text = SELSAVIO.I18N.I18n.T("common.reject");
			this.allianceMemeberEditPage.lblAccept.text = SELSAVIO.I18N.I18n.T("common.accept");
			this.allianceMemeberEditPage.lblLordsInfo.text = SELSAVIO.I18N.I18n.T("common.userinfo");


			this.appointPage.lblMars.text = SELSAVIO.I18N.I18n.T("common.alliance.mars");
			this.appointPage.lblDiplomat.text = SELSAVIO.I18N.I18n.T("common.alliance.diplomat");
			this.appointPage.lblTutor.text = SELSAVIO.I18N.I18n.T("common.alliance.tutor");
			this.appointPage.lblHrofficer.text = SELSAVIO.I18N.I18n.T("common.alliance.hrofficer");
		}
    }
	
	/// <summary>
	/// Builds the prompt with the member name put in as playername, then opens the send-message
	/// window with SendMessageCallBack as its handler.
	/// </summary>
	public void onClickMessage()
	{
        var dic = new System.Collections.Generic.Dictionary<string, object> ();
		dic ["playername"] = allianceMember.name;
		GKView.SendMessageVO vo = new GKView.SendMessageVO(SELSAVIO.I18N.I18n.T ("common.sendmessage", dic), SendMessageCallBack, string.Empty, string.Empty, string.Empty, 0);
		TopWindow.instance.Show("sendmessage_content", vo);		
	}
	
	/// <summary>
	/// Returns false for an empty or whitespace-only message and does not send; otherwise sends and
	/// returns true.
	/// </summary>
	bool SendMessageCallBack(string message)
	{
	    if (message.Trim().Length > 0) {
	        // Applicant records carry the target in player_id; other records use their own id
	        // converted to Int32.
	        var receiverId = allianceMember is GKServer.AllianceApplyVO ? ((GKServer.AllianceApplyVO) allianceMember).player_id : Convert.ToInt32(this.allianceMember.id);
	        MessageProxy.Instance.SendMessage(receiverId, message, true, null);
	        return true;
	    }
	    else
	        return false;
	}
	
	/// <summary>
	/// Toggles the popup. When it opens, the parent is asked to close every row's menus; showMenu
	/// then reactivates this one, so the order still leaves this menu open. Unlike the action
	/// messages, this request uses the default option that expects a receiver.
	/// </summary>
	public void onClickMenuButton()
	{
		allianceMemeberEditPage.gameObject.SetActive(!allianceMemeberEditPage.gameObject.activeSelf);

		if(allianceMemeberEditPage.gameObject.activeSelf){
			SendMessageUpwards("hideAllMemberMenus");
			showMenu(PlayerProxy.Instance.alliancePos);
		}else{
			hideMenu();
		}
	}
	
	/// <summary>
	/// When the member already holds a title, the click sends a cancel request instead of opening
	/// the title picker.
	/// </summary>
	public void onClickAppointButton()
	{
		if(AllianceProxy.Instance.HasAppointTitle(allianceMember.id)){
			SendMessageUpwards("hideAllMemberMenus");
			SendMessageUpwards("OnCancelAppoint", allianceMember, SendMessageOptions.DontRequireReceiver);
		}else{
			appointPage.gameObject.SetActive (!appointPage.gameObject.activeSelf);
			if (appointPage.gameObject.activeSelf) {
				SendMessageUpwards("hideAllMemberMenus");
				showAppointMenu();
			}else{ 
				hideMenu ();
			}
		}
	}

	public void OnClickHelpResourceButton()
	{
		// A positive travel_to_world_id blocks the action with a notice and nothing is sent.
		if (allianceMember.travel_to_world_id > 0) {
			GKAlert.Show (SELSAVIO.I18N.I18n.T ("alert.notice.server.14016"), SELSAVIO.I18N.I18n.T ("common.notice"),GKClient.ALERT_LEVEL.NOTICE,GKAlert.YES_NO,string.Empty,null,null,string.Empty,NGUIText.Alignment.Center);
			return;
		}
		// Help is sent only when the viewer's own city has a market building; otherwise a warning
		// is shown.
		if (CityProxy.Instance.City.FindBuildingByType((int)(BuildingConstants.MARKET)) != null)
		{
			SendMessageUpwards("CheckMarket", new MarketHelpInfo() { PlayerID = Convert.ToInt32(this.allianceMember.id), name = this.allianceMember.name });
		}
	else
        {
			GKAlert.Show(SELSAVIO.I18N.I18n.T("alert.warning.no.market"), string.Empty, GKClient.ALERT_LEVEL.NOTICE, GKAlert.YES_NO, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
        }
	}

	/// <summary>
	/// Same travel check as resource help, then the parent opens reinforcement with the member id
	/// as Int32.
	/// </summary>
	public void OnClickReinforceButton()
	{
		if (allianceMember.travel_to_world_id > 0) {
			GKAlert.Show (SELSAVIO.I18N.I18n.T ("alert.notice.server.14016"), SELSAVIO.I18N.I18n.T ("common.notice"),GKClient.ALERT_LEVEL.NOTICE,GKAlert.YES_NO,string.Empty,null,null,string.Empty,NGUIText.Alignment.Center);
			return;
		}
			SendMessageUpwards("OpenReinforce", Convert.ToInt32(this.allianceMember.id));
	}
	
	/// <summary>
	/// Keeps btnHrofficer at its own y and stacks the others above it: Tutor +60, Diplomat +120,
	/// Mars +180. The background height is 60 * 4 = 240.
	/// </summary>
	public void showAppointMenu(){
		
		appointPage.gameObject.SetActive(true);
		Vector3 pos = Vector3.zero;
		int interval = 60;
        int cnt = 4;		
		appointPage.btnMars.gameObject.SetActive(true);
		appointPage.btnTutor.gameObject.SetActive (true);
		appointPage.btnDiplomat.gameObject.SetActive (true);
		appointPage.btnHrofficer.gameObject.SetActive (true);
		float btnY = appointPage.btnHrofficer.transform.localPosition.y;
		btnY += interval;
		
		pos = appointPage.btnTutor.transform.localPosition;
		pos.y = btnY;
		appointPage.btnTutor.transform.localPosition = pos;
		
		btnY += interval;
		pos = appointPage.btnDiplomat.transform.localPosition;
		pos.y = btnY;
		appointPage.btnDiplomat.transform.localPosition = pos;
		
		btnY += interval;
		pos = appointPage.btnMars.transform.localPosition;
		pos.y = btnY;
		appointPage.btnMars.transform.localPosition = pos;

		appointPage.bg.height = interval * cnt;
		pos = appointPage.transform.localPosition;
		// The popup goes 153 units left of the appoint button and is centred on it vertically: y =
		// button y - 120 when the height is 240.
		pos.x = appointButton.transform.localPosition.x-153;
		pos.y = appointButton.transform.localPosition.y-(appointPage.bg.height>>1);
		appointPage.transform.localPosition = pos;
		
		// Puts the pointer at x 114 and half the height up, and mirrors it horizontally with a
		// scale of -1 so it faces the button.
		pos = appointPage.triangle.transform.localPosition;
		pos.x = 114;
		pos.y = appointPage.bg.height>>1;
		appointPage.triangle.transform.localPosition = pos;
		Vector3 scale= appointPage.triangle.transform.localScale;
		scale.x = -1;
		appointPage.triangle.transform.localScale = scale;
	}
	
	/// <summary>
	/// Starts every stack at btnMessage's y and adds 60 for each visible button, so hidden buttons
	/// leave no gaps. cnt counts the visible buttons to size the background.
	/// </summary>
	public void showMenu(int position){
		
		allianceMemeberEditPage.gameObject.SetActive(true);
		menuButton.normalSprite = "alliance_menu_rank_btn";
		Vector3 pos = Vector3.zero;
		int interval = 60;
		int cnt = 0;
		// Members above rank 0 get management actions. For a viewer rank other than 3, 4 or 5, no
		// branch runs and buttons and background keep their previous state.
		if (allianceMember.alliance_pos > 0) {
			allianceMemeberEditPage.btnAccept.gameObject.SetActive(false);
			allianceMemeberEditPage.btnReject.gameObject.SetActive(false);
			allianceMemeberEditPage.btnLordsInfo.gameObject.SetActive(false);

			// Rank 5 viewer. Kick needs the viewer to outrank the member, promote needs a gap of
			// at least 2, demote needs the member above 1 and outranked, and transfer is always
			// shown. For a rank 3 member all of these show: 5 buttons and a height of 300.
			if (position == 5) {
				cnt = 0;
				float btnY = allianceMemeberEditPage.btnMessage.transform.localPosition.y;
				allianceMemeberEditPage.btnMessage.gameObject.SetActive(true);
				cnt++;
				if (position > allianceMember.alliance_pos) {
					allianceMemeberEditPage.btnKick.gameObject.SetActive(true);
					cnt++;
					btnY += interval;
					pos = allianceMemeberEditPage.btnKick.transform.localPosition;
					pos.y = btnY;
					allianceMemeberEditPage.btnKick.transform.localPosition = pos;
				} else {
					allianceMemeberEditPage.btnKick.gameObject.SetActive(false);
				}	
				
				if (position > allianceMember.alliance_pos + 1) {
					allianceMemeberEditPage.btnPromote.gameObject.SetActive(true);
					cnt++;
					btnY += interval;
					pos = allianceMemeberEditPage.btnPromote.transform.localPosition;
					pos.y = btnY;
					allianceMemeberEditPage.btnPromote.transform.localPosition = pos;
				} else {
					allianceMemeberEditPage.btnPromote.gameObject.SetActive(false);
				}
				
				if (allianceMember.alliance_pos > 1 && position > allianceMember.alliance_pos) {
					allianceMemeberEditPage.btnDemote.gameObject.SetActive(true);
					cnt++;
					btnY += interval;
					pos = allianceMemeberEditPage.btnDemote.transform.localPosition;
					pos.y = btnY;
					allianceMemeberEditPage.btnDemote.transform.localPosition = pos;
				} else {
					allianceMemeberEditPage.btnDemote.gameObject.SetActive(false);
				}

				allianceMemeberEditPage.btnTransfer.gameObject.SetActive(true);
				
				cnt++;
				btnY += interval;
				pos = allianceMemeberEditPage.btnTransfer.transform.localPosition;
				pos.y = btnY;
				allianceMemeberEditPage.btnTransfer.transform.localPosition = pos;
				
				allianceMemeberEditPage.bg.height = interval * cnt;
				
			} else if (position == 4) {
				cnt = 0;
				float btnY = allianceMemeberEditPage.btnMessage.transform.localPosition.y;
				allianceMemeberEditPage.btnMessage.gameObject.SetActive(true);
				cnt++;
				if (position > allianceMember.alliance_pos) {
					allianceMemeberEditPage.btnKick.gameObject.SetActive(true);
					cnt++;
					btnY += interval;
					pos = allianceMemeberEditPage.btnKick.transform.localPosition;
					pos.y = btnY;
					allianceMemeberEditPage.btnKick.transform.localPosition = pos;

				} else {
					allianceMemeberEditPage.btnKick.gameObject.SetActive(false);
				}	
				
				if (position > allianceMember.alliance_pos + 1) {
					allianceMemeberEditPage.btnPromote.gameObject.SetActive(true);
					cnt++;
					btnY += interval;
					pos = allianceMemeberEditPage.btnPromote.transform.localPosition;
					pos.y = btnY;
					allianceMemeberEditPage.btnPromote.transform.localPosition = pos;

				} else {
					allianceMemeberEditPage.btnPromote.gameObject.SetActive(false);
				}
				
				if (allianceMember.alliance_pos > 1 && position > allianceMember.alliance_pos) {
					allianceMemeberEditPage.btnDemote.gameObject.SetActive(true);
					cnt++;
					btnY += interval;
					pos = allianceMemeberEditPage.btnDemote.transform.localPosition;
					pos.y = btnY;
					allianceMemeberEditPage.btnDemote.transform.localPosition = pos;

				} else {
					allianceMemeberEditPage.btnDemote.gameObject.SetActive(false);
				}
				allianceMemeberEditPage.btnTransfer.gameObject.SetActive(false);
				allianceMemeberEditPage.bg.height = interval * cnt;
				
			}  else if (position == 3) {
				cnt = 0;
				float btnY = allianceMemeberEditPage.btnMessage.transform.localPosition.y;
				allianceMemeberEditPage.btnMessage.gameObject.SetActive(true);
				cnt++;
				
				allianceMemeberEditPage.btnKick.gameObject.SetActive(false);
				
				if (position > allianceMember.alliance_pos + 1) {
					allianceMemeberEditPage.btnPromote.gameObject.SetActive(true);
					cnt++;
					btnY += interval;
					pos = allianceMemeberEditPage.btnPromote.transform.localPosition;
					pos.y = btnY;
					allianceMemeberEditPage.btnPromote.transform.localPosition = pos;

				} else {
					allianceMemeberEditPage.btnPromote.gameObject.SetActive(false);
				}
				
				if (allianceMember.alliance_pos > 1 && position > allianceMember.alliance_pos) {
					allianceMemeberEditPage.btnDemote.gameObject.SetActive(true);
					cnt++;
					btnY += interval;
					pos = allianceMemeberEditPage.btnDemote.transform.localPosition;
					pos.y = btnY;
					allianceMemeberEditPage.btnDemote.transform.localPosition = pos;

				} else {
					allianceMemeberEditPage.btnDemote.gameObject.SetActive(false);
				}
				
				allianceMemeberEditPage.btnTransfer.gameObject.SetActive(false);
				
				allianceMemeberEditPage.bg.height = interval * cnt;
			}
		} else {
			
			// A rank 0 record is treated as an applicant: message, accept, reject and info are
			// shown, giving 4 * 60 = 240.
			allianceMemeberEditPage.btnKick.gameObject.SetActive(false);
			allianceMemeberEditPage.btnPromote.gameObject.SetActive(false);
			allianceMemeberEditPage.btnDemote.gameObject.SetActive(false);
			allianceMemeberEditPage.btnTransfer.gameObject.SetActive(false);
			cnt = 0;
			float btnY = allianceMemeberEditPage.btnMessage.transform.localPosition.y;
			allianceMemeberEditPage.btnMessage.gameObject.SetActive(true);
			cnt++;
			allianceMemeberEditPage.btnAccept.gameObject.SetActive(true);
			cnt++;
			btnY += interval;
			pos = allianceMemeberEditPage.btnAccept.transform.localPosition;
			pos.y = btnY;
			allianceMemeberEditPage.btnAccept.transform.localPosition = pos;

			allianceMemeberEditPage.btnReject.gameObject.SetActive(true);
			cnt++;
			btnY += interval;
			pos = allianceMemeberEditPage.btnReject.transform.localPosition;
			pos.y = btnY;
			allianceMemeberEditPage.btnReject.transform.localPosition = pos;

			allianceMemeberEditPage.btnLordsInfo.gameObject.SetActive(true);
			cnt++;
			btnY += interval;
			pos = allianceMemeberEditPage.btnLordsInfo.transform.localPosition;
			pos.y = btnY;
			allianceMemeberEditPage.btnLordsInfo.transform.localPosition = pos;
			
			allianceMemeberEditPage.bg.height = interval * cnt;
		}
		// Same placement as the appoint popup, relative to the menu button; >>1 halves the integer
		// height.
		pos = allianceMemeberEditPage.transform.localPosition;
		pos.x = menuButton.transform.localPosition.x-153;
		pos.y = menuButton.transform.localPosition.y-(allianceMemeberEditPage.bg.height>>1);
		allianceMemeberEditPage.transform.localPosition = pos;
		
		pos = allianceMemeberEditPage.triangle.transform.localPosition;
		pos.x = 114;
		pos.y = allianceMemeberEditPage.bg.height>>1;
		allianceMemeberEditPage.triangle.transform.localPosition = pos;
		Vector3 scale= allianceMemeberEditPage.triangle.transform.localScale;
		scale.x = -1;
		allianceMemeberEditPage.triangle.transform.localScale = scale;
	}
	
	/// <summary>
	/// Closes both popups and restores the closed-menu sprite that showMenu replaced.
	/// </summary>
	public void hideMenu()
	{
		allianceMemeberEditPage.gameObject.SetActive(false);
		appointPage.gameObject.SetActive (false);
		menuButton.normalSprite = "alliance_menu_ranknew_btn";
	}
	
	/// <summary>
	/// Switches the appoint button between its cancel and appoint icons, depending on whether the
	/// member currently holds a title.
	/// </summary>
	public void RefreshAppointStatus()
	{
		if(AllianceProxy.Instance.HasAppointTitle(allianceMember.id)){
			appointButton.normalSprite = "ico_cancel_title";
		}else{
			appointButton.normalSprite = "ico_appoint_title";
		}
	}
	
	/// <summary>
	/// Each title handler passes the record upward without requiring a receiver, then closes the
	/// popups.
	/// </summary>
	public void OnMars()
	{
		SendMessageUpwards("OnAppointMars", allianceMember, SendMessageOptions.DontRequireReceiver);
		hideMenu();
	}
	
	public void OnDiplomat()
	{
		SendMessageUpwards("OnAppointDiplomat", allianceMember, SendMessageOptions.DontRequireReceiver);
		hideMenu();
	}
	
	public void OnTutor()
	{
		SendMessageUpwards("OnAppointTutor", allianceMember, SendMessageOptions.DontRequireReceiver);
		hideMenu();
	}
	
	public void OnHrofficer()
	{
		SendMessageUpwards("OnAppointHrofficer", allianceMember, SendMessageOptions.DontRequireReceiver);
		hideMenu();
	}

	public void OnTransfer()
	{
		SendMessageUpwards("OnTransferAllianceMember", allianceMember, SendMessageOptions.DontRequireReceiver);
		hideMenu();
	}
	
	public void OnDemote()
	{
		SendMessageUpwards("OnDemoteAllianceMember", allianceMember, SendMessageOptions.DontRequireReceiver);
		hideMenu();
	}
	
	public void OnPromte()
	{
		SendMessageUpwards("OnPromoteAllianceMember", allianceMember, SendMessageOptions.DontRequireReceiver);
		hideMenu();
	}

	public void OnKick()
	{
		SendMessageUpwards("OnKickAllianceMember", allianceMember, SendMessageOptions.DontRequireReceiver);
		hideMenu();
	}
	
	/// <summary>
	/// Opens the message dialog first, then closes the popups.
	/// </summary>
	public void OnMessage()
	{
		onClickMessage();
		hideMenu();
	}
	
	/// <summary>
	/// The record must be an AllianceApplyVO here, because the explicit cast throws otherwise. The
	/// info button appears only in the rank 0 branch of showMenu.
	/// </summary>
	public void OnLordsInfo()
	{
		SendMessageUpwards("OnLordsInfoAllianceMember", ((GKServer.AllianceApplyVO)allianceMember).player_id, SendMessageOptions.DontRequireReceiver);
		hideMenu();
	}
	
	/// <summary>
	/// Accept and reject send only the member id, not the whole record.
	/// </summary>
	public void OnReject()
	{
		SendMessageUpwards("OnRejectAllianceMember", allianceMember.id, SendMessageOptions.DontRequireReceiver);
		hideMenu();
	}
	
	public void OnAccept()
	{
		SendMessageUpwards("OnAcceptAllianceMember", allianceMember.id, SendMessageOptions.DontRequireReceiver);
		hideMenu();
	}

	/// <summary>
	/// Sends the member's last_update time, not the record, using the default options, and leaves
	/// the popups as they are.
	/// </summary>
	public void OnImpeach()
	{
		SendMessageUpwards("ShowImpeachAlert", allianceMember.last_update);
	}
}
