using System.Collections.Generic;

/// <summary>
/// Alliance building row (GDS_alliance_building): the building's value (its durability) and the
/// effects it grants and the debuffs it lays on enemies, held as text rows of
/// {effect code, value}.
/// </summary>
public class AllianceBuildingGDS
{
	public	int		ID	;
	public	int		BUILDING_VALUE	;
	public	string	EFFECTS	;
	public	string	DEBUFFS	;

	public void ParseEffects(out Dictionary<int, int> effects)
	{
		effects = ParsePairs(EFFECTS);
	}

	public void ParseDebuffs(out Dictionary<int, int> debuffs)
	{
		debuffs = ParsePairs(DEBUFFS);
	}

	/// <summary>
	/// Rows {effect code, value} keyed by code; empty text gives an empty dictionary.
	/// </summary>
	private static Dictionary<int, int> ParsePairs(string text)
	{
		var result = new Dictionary<int, int>();
		if (string.IsNullOrEmpty(text) || text[0] != '[')
			return result;
		foreach (int[] row in JsonUtil.ToObject<int[][]>(Utils.ParseCSVArray(text)))
		{
			result[row[0]] = row[1];
		}
		return result;
	}
}
