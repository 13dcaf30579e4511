/*
 * Lazily spawns one pooled base tile under this cell, and re-spawns it if the pool reports it
 * despawned. On Show it activates itself, draws the cell data and tints the tile's material.
 */
using UnityEngine;
using GKClient;

public class HexCellBaseLayer : MonoBehaviour
{	
	MapTileObj _tile;
	public MapTileObj tile 
	{
		get
		{
			if (_tile == null || !MapCache.Instance.IsSpawned(_tile.transform))
			{
				_tile = MapCache.Instance.Spawn("baseTile", 1).GetComponent<MapTileObj>();
				_tile.transform.parent = this.transform;
				_tile.transform.localPosition = Vector3.zero;
			}
			
			return _tile;
		}
	}
	
	public void Show(MapCellVO vo, Color color)
	{
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
		
		tile.Show(vo, -1);
		tile.tile.material.color = color;
	}
}
