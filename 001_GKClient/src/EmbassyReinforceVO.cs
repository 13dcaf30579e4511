/*
 * One reinforcement march stationed at the embassy: the sender, the march type and a troop count
 * per string key. TroopNums adds up those counts on every read.
 */
using System.Collections.Generic;

public class EmbassyReinforceVO : GKClientVO
{
    //唯一ID
    public long job_id;
    //所属部队ID
    public long march_id;
    public int player_id;
    public string player_name;
    public int player_icon;
    public int march_type;

    public Dictionary<string, int> troops;

    //局部状态
    public bool openState;

    public EmbassyReinforceVO()
    {
        this.job_id = 0;
        this.march_id = 0;
        this.player_id = 0;
        this.openState = false;

        // Starting with an empty map lets TroopNums return 0 before any troops are filled in.
        this.troops = new Dictionary<string, int>();
    }

    public int TroopNums
	{
		get {
			int total = 0;
			foreach (KeyValuePair<string, int> kvp in this.troops) {
				total += kvp.Value;
			}
			return total;
		}
	}
}
