
/// <summary>
/// Plain data row for one mission: level range, type and target count, the next mission link, and
/// fixed rewards in resources and currencies plus up to four item id and count pairs. Nothing is
/// parsed here; every field is read as stored.
/// </summary>
public class TaskGDS : GKClientVO
{
	public int mission_id;
	public int on_off;
	public int start_lv;
	public int end_lv;
	public int classification;
	public int classification_first;
	public int mission_type;
	public int mission_next;
	public int type_target;
	public int count;
	public int cycle;
	public int mission_time;
	public string script;
	public string mission_name;
	public int mission_lv;
	public int reward_exp;
	public int reward_food;
	public int reward_wood;
	public int reward_stone;
	public int reward_ore;
	public int reward_silver;
	public int reward_gold;
	public int reward_clan;
	public int item_id1;
	public int item_count1;
	public int item_id2;
	public int item_count2;
	public int item_id3;
	public int item_count3;
	public int item_id4;
	public int item_count4;
}
