/// <summary>
/// Kinds of the server's push notices (the push id); each refreshes its own list or badge.
/// </summary>
public enum NoticeTypeConstants
{
    ALLIANCE_HELP_INDEX = 1,
    ALLIANCE_REINFORCE_INDEX = 2,
    ALLIANCE_KICK_MEMBER = 3,
    ALLIANCE_COMMENT_INDEX = 4,
    ALLIANCE_MEMBER_INDEX = 5,
    ALLIANCE_GIFT_INDEX = 6,
    ACTIVITY_NOTICE_INDEX = 7,
    ALLIANCE_HELP_LIST_PAGE = 8,
    ALLIANCE_SHOP_LIST_PAGE = 9,
    ALLIANCE_TIP_RALLY = 10,
    ALLIANCE_TIP_HELP = 11,
    ALLIANCE_TIP_MEMBER = 12,
    ALLIANCE_TIP_GIFT = 13,
    ALLIANCE_TIP_COMMENT = 14,
    ACTIVITY_CROSS_INDEX = 15,
}
