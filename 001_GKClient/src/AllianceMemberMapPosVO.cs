/// <summary>
/// A row of AllianceMemberListMapPosVO.member_pos_list: an id, alliance_pos and an x, y point.
/// </summary>
public class AllianceMemberMapPosVO : GKServerVO
{
    public long id;
    public int alliance_pos;
    public int x;
    public int y;
}
