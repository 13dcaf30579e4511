/// <summary>
/// Message types (0 to 26, MessageContentType) by the template that MessageList opens for each.
/// A private mail (category 2) opens as MAILBOX_PRIVATE and an alliance mass mail (category 7) as
/// ALLIANCEMESSAGE_TOALL.
/// </summary>
public enum Templates
{
    NEWS_SYSTEM = MessageContentType.SYSTEM,
    NEWS_GATHERING = MessageContentType.GATHERING,
    REPORT_MONSTER = MessageContentType.MONSTER,
    REPORT_BE_SCOUT = MessageContentType.BESCOUT,
    REPORT_SELF_SCOUT = MessageContentType.SCOUT,
    REPORT_RESIDE = MessageContentType.RESIDE,
    MAILBOX_PRIVATE = MessageContentType.PRIVATE,
    REPORT_BATTLE = MessageContentType.PVP_REPORT,
    MAILBOX_ALLIANCE = MessageContentType.ALLIANCE_REPORT,
    ALLIANCEMESSAGE_TOALL = MessageContentType.ALLIANCE_TOALL,
    REPORT_TRANSPORT = MessageContentType.TRANSPORT,
    NEWS_RALLY_CANCEL = MessageContentType.RALLY_DISMISSED,
    REPORT_TOWER = MessageContentType.VIEWTOWER_ATTACKED,
    REPORT_CAP_TOWER = MessageContentType.VIEWTOWER_DESTROYED,
    NEWS_OPERATION = MessageContentType.SYSTEM_SECRET_GIFT,
    REPORT_TROOPS_CAPACITY = MessageContentType.REPORT_TROOPS_RETURN_FOR_THRONE_CAPACITY,
    REPORT_HEALING = MessageContentType.REPORT_HEALING,
    REPORT_BUILDING_UNLOCK = MessageContentType.REPORT_ALLIANCE_BUILDING_UNLOCKED,
    REPORT_BUILDING_DESTROY = MessageContentType.REPORT_ALLIANCE_BUILDING_DESTROYED,
    NEWS_MERCHANT_STATION_INCOME = MessageContentType.MERCHANT_STATION_INCOME,
    REPORT_APPOINT = MessageContentType.REPORT_ALLIANCE_APPOINT,
    REPORT_POINT_STAR = MessageContentType.PVE_REPORT,
}
