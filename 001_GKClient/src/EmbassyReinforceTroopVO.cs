/// <summary>
/// Display data for one reinforcing troop entry: a count and an icon.
/// </summary>
public class EmbassyReinforceTroopVO : GKClientVO
{
    public int troopNum;
    public string ico;

    public EmbassyReinforceTroopVO()
    {

    }
}
