using UnityEngine;

/// <summary>
/// The world map's terrain tables, loaded from the resource "-MapLib": rawData gives each tile's
/// terrain type and rawDecData the decay layer's, in 80x80 blocks of 6400 entries (see
/// MapVO.GetTypeFromRawData).
/// </summary>
public class MapLib : ScriptableObject
{
	public int[] rawData;
	public int[] rawDecData;
}
