/*
 * Owns one pooled fog tile, spawned lazily and re-spawned if despawned, and uses isShow as a guard
 * so that repeated Show or Hide calls do nothing.
 */
using UnityEngine;
using GKClient;

public class HexCellFogLayer : MonoBehaviour
{	
	MapFogObj _tile;
	public MapFogObj tile 
	{
		get
		{
			if (_tile == null || !MapCache.Instance.IsSpawned(_tile.transform))
			{
				_tile = MapCache.Instance.Spawn("fogTile", 20).GetComponent<MapFogObj>();
				_tile.transform.parent = this.transform;
				_tile.transform.localPosition = Vector3.zero;
			}
			
			return _tile;
		}
	}
	
	MapCellVO vo;

	public bool isShow {
		get;
		set;
	}	
	
	public void Show(MapCellVO vo, Color color)
	{
		// While the fog is already shown, a new vo or color is ignored until Hide runs; Hide only
		// deactivates this object and keeps the tile attached.
		if (isShow)return;
		
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
		
		this.vo = vo;
		tile.Show(vo, -1);
		
		isShow = true;

		if (this.vo != null)
		{
			tile.tile.material.color = color;
		}
	}
	
	public void Hide()
	{
		if (!isShow) return;
		
		if (gameObject.activeSelf)
		{
			gameObject.SetActive(false);
		}
		
		isShow = false;
	}
}
