/*
 * Plain data for a dragon stage: its level limit and a requirements map.
 */
using System.Collections.Generic;

public class DragonStage
{
    public int dragonType;
    public string name;
    public int limitLevel;
    public Dictionary<int, int> requirements;

	public DragonStage()
	{
	}
}
