/*
 * Renders decorative tiles whose texture is picked by dectype. Types listed in
 * MapConstants.stonetypes get a larger, offset tile and a render queue that follows their list
 * order.
 */
using UnityEngine;
using GKClient;

public class MapDecoObj : MapRenderObj 
{
	public DepthAdjust storeDepth;

	protected override void Layout() {
		
		Vector3 pos = tile.transform.localPosition;
		bool found = MapConstants.stonetypes.Contains(vo.dectype);

		// 由于图片不标准，目前要对这些裝饰物进行坐标调整
		pos.x = found ? 173 : 0;
		pos.z = found ? 50 : 0;
		tile.transform.localPosition = pos;
		tile.transform.localScale = found ? new Vector3(519, 1, 400) : new Vector3(173, 1, 200);
	}
	
	protected override void Display()
	{
		int type = vo.dectype;
		// Only dectype 31 to 51 and 58 to 77 are drawn. Any other type is hidden and returned to
		// MapCache at once.
		if ( type >= 31 && type <= 51 || type >= 58 && type <= 77 )
		{
			 base.Display();
		}
		else 
		{
			Hide ();
		}
	}

	protected override void DisplayName()
	{
		tile.name = vo.dectype.ToString();
	}

	protected override void DisplayPath() {
		tilePath = "Textures/Map/tile/deco/" + vo.dectype;
	}
	
	protected override void DisplayTexture() {
		base.DisplayTexture ();

		int index = MapConstants.stonetypes.FindIndex(t => { return t == vo.dectype; });
		if (index >= 0)
		{
			// Stones are queued at 3010 plus their index in stonetypes, so the third stone gets
			// 3012 and draws after the first two. Every other deco uses 3010.
			storeDepth.renderQueue = 3010 + index;
		}
		else
		{
			storeDepth.renderQueue = 3010;
		}
	}

    public override void Hide()
    {
        base.Hide();
        MapCache.Instance.DeSpawn(transform);
    }
}
