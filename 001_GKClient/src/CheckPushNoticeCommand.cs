//--------------
//消息监听器
//--------------
using SELSAVIO.MVC;
using System;

public class CheckPushNoticeCommand : SimpleCommand
{
	public override void Execute(INotification notification)
	{
		base.Execute(notification);

        // The notification is read as a PushNoticeNotication. Its type picks the display position,
        // and its id picks the action or is handed on to a parser.
        PushNoticeNotication push = notification as PushNoticeNotication;
		switch((NoticePositionConstants)push.type){
		case NoticePositionConstants.REFRESH:
		case NoticePositionConstants.ALLIANCE_TIP:
		    // For REFRESH and ALLIANCE_TIP the id must be a numeric string: Convert.ToInt32 throws
		    // FormatException on other text and turns null into 0. Ids that match no case are
		    // ignored.
		    switch((NoticeTypeConstants)Convert.ToInt32(push.id)){
		    case (NoticeTypeConstants.ALLIANCE_HELP_INDEX):
				AllianceHelpProxy.Instance.GetAllianceHelpList(null);
				break;
		    case (NoticeTypeConstants.ALLIANCE_REINFORCE_INDEX):
				SendNotification(new EmbassyNotification());
		        break;
		    case (NoticeTypeConstants.ALLIANCE_KICK_MEMBER):
				// Alliance state is cleared on both proxies before kicked_from_alliance is sent,
				// so listeners already see the player outside the alliance.
				AllianceProxy.Instance.ClearAlliance();
                PlayerProxy.Instance.QuitAlliance();
		        SendNotification(new DefaultNotication("kicked_from_alliance"));
		        break;
		    case (NoticeTypeConstants.ALLIANCE_COMMENT_INDEX):
		        SendNotification(new DefaultNotication("update_alliance_comment"));
		        break;
		    case (NoticeTypeConstants.ALLIANCE_MEMBER_INDEX):
		        SendNotification(new DefaultNotication("update_alliance_member"));
				AllianceTipProxy.Instance.GetTipList();
		        break;
            case (NoticeTypeConstants.ALLIANCE_GIFT_INDEX):
		        SendNotification(new DefaultNotication("update_alliance_gift"));
                break;
            case (NoticeTypeConstants.ACTIVITY_NOTICE_INDEX):
		        ActivityProxy.Instance.SetActivityAttr(0);
                break;
		    case (NoticeTypeConstants.ALLIANCE_HELP_LIST_PAGE):
			// Both list pages share the same action.
			case (NoticeTypeConstants.ALLIANCE_SHOP_LIST_PAGE):
		        SendNotification(new ShowUINoticeNotication(true));
		        break;
			case (NoticeTypeConstants.ALLIANCE_TIP_RALLY):
				AllianceTipProxy.Instance.UpdateAllianceTip(AllianceTipConstants.RALLY);
		        break;
			case (NoticeTypeConstants.ALLIANCE_TIP_HELP):
				AllianceTipProxy.Instance.UpdateAllianceTip(AllianceTipConstants.HELP);
		        break;
			case (NoticeTypeConstants.ALLIANCE_TIP_MEMBER):
				AllianceTipProxy.Instance.UpdateAllianceTip(AllianceTipConstants.MEMBER);
                break;
			case (NoticeTypeConstants.ALLIANCE_TIP_GIFT):
				AllianceTipProxy.Instance.UpdateAllianceTip(AllianceTipConstants.GIFT);
                break;
			case (NoticeTypeConstants.ALLIANCE_TIP_COMMENT):
				AllianceTipProxy.Instance.UpdateAllianceTip(AllianceTipConstants.COMMENTS);
                break;
            case (NoticeTypeConstants.ACTIVITY_CROSS_INDEX):
                NetProxy.Instance.GetCrossServerList(true);
                break;
		    }
			break;
		case (NoticePositionConstants.TOASTER):
		    // Toasts and alerts get the raw id string and args; ToasterProxy does the parsing.
		    ToasterProxy.Instance.ParseToaster(push.id, push.args);
			break;
		case (NoticePositionConstants.ALERT):
			ToasterProxy.Instance.ParseAlert(push.id, push.args);
			break;
		case (NoticePositionConstants.BORADCAST):
            // Broadcasts that arrive before FTEComplete is true are dropped, not queued.
            if(PlayerProxy.Instance.FTEComplete){
				BroadcastProxy.Instance.ParseBroadcast(push.id, push.args);
            }
			break;
		}

		// Runs after the switch for every position. Any notice whose id starts with
		// broadcast.businessman refreshes the merchant view point, even a broadcast skipped above.
		if(push.id.StartsWith("broadcast.businessman")){
			MapFogProxy.Instance.UpdateMerchantViewPoint();
		}
	}
}
