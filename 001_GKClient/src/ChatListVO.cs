using System.Collections.Generic;

/// <summary>
/// Server reply to 12010, as the client reads it.
/// </summary>
public class ChatListVO : GKServerVO
{
    public List<ChatServerVO> world;
    public List<ChatServerVO> alliance;
    public List<ChatServerVO> alliance_dyn;
    public List<ChatServerVO> cross_kingdom;
    public int world_max_count;
    public int alliance_max_count;
    public int alliance_dyn_max_count;
    public int cross_kingdom_max_count;
}
