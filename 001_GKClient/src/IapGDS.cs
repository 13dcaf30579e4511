/*
 * Holds one in-app purchase row and turns its bracketed string columns into jagged int arrays
 * through Utils.ParseCSVArray and JsonUtil.ToObject. Gift, start-time and end-time results are
 * kept in private fields after the first successful parse, so later edits to those string columns
 * are not seen. Audience, extra rule and both reward columns are parsed again on every call.
 * ParseGift builds on ParseReward, placing the reward rows ahead of the alliance gift rows.
 */
using System;

public class IapGDS : GKClientVO
{
	public int		iap_id;
	public string	iap_name;
	public int		iap_type;
	public string	iap_demand;
	public int		iap_gold;
	public string	audience;
	public int		iap_forward;
	public int		iap_follow;
	public int		time_type;
	public string	start_time;
	public string	end_time;
	public int		iap_refresh_time;
	public int		iap_limit;
	public string	iap_reward;
	public string	alliance_gift;
	public int		iap_value;
	public int		iap_class;
	public int		op_type;
	public string	iap_pic_p;
	public string	iap_pic_e;
    public string   extra_rule;

    public int      group_id;
    public string   iap_reward_choose;

	/// <summary>
	/// Lazy caches: null means not parsed yet, or, for the two time arrays, that the column was
	/// empty or "0".
	/// </summary>
	private int[][]	giftArray = null;
	private int[][]	startTimeArray = null;
	private int[][]	endTimeArray = null;
	
	public void ParseGift(out int[][] arr)
	{
		if (giftArray == null) {
            int[][] TempAlliance = JsonUtil.ToObject<int[][]>(Utils.ParseCSVArray(alliance_gift));

            int[][] Gift;
            ParseReward(out Gift);
            // ParseReward gives null when iap_reward is empty or does not start with '[', and its
            // row count is then taken as zero. For example, 2 reward rows and 3 alliance rows give
            // 5 rows: rewards at 0–1 and alliance gifts at 2–4.
            int exLength = Gift != null ? Gift.Length : 0;
            int totalLength = TempAlliance.Length + exLength;

            giftArray = new int[totalLength][];

            if (Gift != null) Array.Copy(Gift, 0, giftArray, 0, exLength);
            // Array.Copy copies the inner array references, so giftArray shares its rows with the
            // freshly parsed arrays.
            Array.Copy(TempAlliance, 0, giftArray, exLength, TempAlliance.Length);
		}
		arr = giftArray;
    }
		
	public void ParseAudience(out int[][] arr)
	{
		arr = JsonUtil.ToObject<int[][]>(Utils.ParseCSVArray(audience));
	}

	public void ParseStartTime(out int[][] arr)
	{
		// An empty column or "0" leaves the cache null and returns null. Because the cache stays
		// null, such a column is checked again on every call.
		if (startTimeArray == null && !string.IsNullOrEmpty(start_time) && start_time != "0") {
			startTimeArray = JsonUtil.ToObject<int[][]>(Utils.ParseCSVArray(start_time));
        }
		arr = startTimeArray;
	}

	public void ParseEndTime(out int[][] arr)
	{
		if (endTimeArray == null && !string.IsNullOrEmpty(end_time) && end_time != "0") {
			endTimeArray = JsonUtil.ToObject<int[][]>(Utils.ParseCSVArray(end_time));
        }
        arr = endTimeArray;
    }

    public void ParseExtraRule(out int[][] arr)
    {
        arr = JsonUtil.ToObject<int[][]>(Utils.ParseCSVArray(extra_rule));
    }

    public void ParseReward(out int[][] arr)
    {
        // Only a value starting with '[' is parsed. Null, empty or any other value yields null,
        // not an empty array.
        if (!string.IsNullOrEmpty(iap_reward) && iap_reward[0] == '[') {
			arr = JsonUtil.ToObject<int[][]>(Utils.ParseCSVArray(iap_reward));
        } else {
            arr = null;
        }
    }

    public void ParseRewardChoose(out int[][] arr)
    {
        if (!string.IsNullOrEmpty(iap_reward_choose) && iap_reward_choose[0] == '[') {
			arr = JsonUtil.ToObject<int[][]>(Utils.ParseCSVArray(iap_reward_choose));
        } else {
            arr = null;
        }
    }
}
