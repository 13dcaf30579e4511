/// <summary>
/// Alliance gift level row (GDS_alliance_gift_level): the points at which a gift level ends.
/// </summary>
public class AllianceGiftLevelGDS
{
	public	int		ALLIANCE_GIFTLV	;
	public	int		END_POINT	;
}
