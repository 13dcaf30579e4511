/*
 * Plain data for one reward shown by ActivityLoginItem, holding fields only, with no behaviour.
 */
using GKClient;

public class AttackMonsterItemVo : GKClientVO
{
    public ItemVO item;

    public string ico;

    // Count
    public int count;

    public int sCount;
    public int tCount;

    public string desc;

    public RewardTypeConstants type;
}
