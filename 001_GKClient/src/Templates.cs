/// <summary>
/// Message types 0 to 26 as the server sends them in a message's type; MessageList opens the
/// template of each. A private mail (category 2) opens as MAILBOX_PRIVATE (6) and an alliance mail
/// (category 7) as MAILBOX_ALLIANCE (12); gathering news is type 1 and transport reports type 24.
/// </summary>
public enum Templates
{
    NEWS_SYSTEM = 0,
    NEWS_GATHERING = 1,
    NEWS_OPERATION = 2,
    REPORT_MONSTER = 3,
    REPORT_BE_SCOUT = 4,
    REPORT_SELF_SCOUT = 5,
    MAILBOX_PRIVATE = 6,
    REPORT_RESIDE = 7,
    REPORT_POINT_STAR = 8,
    REPORT_BATTLE = 9,
    ALLIANCEMESSAGE_TOALL = 10,
    NEWS_MERCHANT_STATION_INCOME = 11,
    MAILBOX_ALLIANCE = 12,
    NEWS_RALLY_CANCEL = 13,
    REPORT_TOWER = 14,
    REPORT_CAP_TOWER = 15,
    REPORT_TROOPS_CAPACITY = 16,
    REPORT_HEALING = 17,
    REPORT_BUILDING_UNLOCK = 18,
    REPORT_BUILDING_DESTROY = 19,
    REPORT_APPOINT = 20,
    REPORT_TRANSPORT = 24,
}
