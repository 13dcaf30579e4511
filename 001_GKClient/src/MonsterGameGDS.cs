/*
 * Holds one monster game row; ParseRewardsDisplay parses rewards_display into jagged int rows. It
 * returns a new outer array that holds the same row references.
 */
using System;

public class MonsterGameGDS : GKClientVO
{
	public int		monster_type;
	public int		unlock_level;
	public int		cost_junior;
	public int		cost_advanced;		
	public int		hp_junior;
	public int		hp_advanced;
	public int		deduction_junior;
	public int		deduction_advanced;
	public string	rewards_display;
	public int		rewards_junior;	
	public int		rewards_advanced;
	public int		rewards_end_junior;	
	public int		rewards_end_advanced;	
	
	public void ParseRewardsDisplay(out int[][] arr)
	{
		int[][] tempArr = JsonUtil.ToObject<int[][]>(Utils.ParseCSVArray(rewards_display));
		
        // Both lengths equal the parsed row count, so the result has exactly as many rows as the
        // source.
        int exLength = tempArr.Length;
        int totalLength = exLength;

        arr = new int[totalLength][];

        Array.Copy(tempArr, 0, arr, 0, tempArr.Length);
	}
}
