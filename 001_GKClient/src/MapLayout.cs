/*
 * Wraps a pointy-top hex layout to convert between odd-r offset coordinates and pixel or world
 * positions, negating the layout's y.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;
using Hex = GK.Hex;

public class MapLayout {
	public Hex.Layout layout;
	public MapLayout(Vector2 tileSize, Vector2 origin, float tileBorder) {
		layout = new Hex.Layout(Hex.Layout.pointy, tileSize, origin, tileBorder);
	}

	/// <summary>
	/// Rhombus clears and returns this one shared list, so callers must copy it before the next
	/// call.
	/// </summary>
	static List<MapCoord> coordList = new List<MapCoord>();
	
	/// <summary>
	/// Fills row by row, inclusive: Rhombus(0,1,0,1) gives (0,0),(1,0),(0,1),(1,1); the list is
	/// empty if a minimum exceeds its maximum.
	/// </summary>
	public static List<MapCoord > Rhombus(int minQ, int maxQ, int minR, int maxR) {
		coordList.Clear ();
		for (int r=minR; r<=maxR; r++) {
			for (int q=minQ; q<=maxQ; q++) {
				coordList.Add(new MapCoord(q, r));
			}
		}
		
		return coordList;
	}

	public Vector2 MapCoordToPixel(int x, int y) {
		Vector2 pixel = layout.OffsetToPixel (x, y);
		return new Vector2 (pixel.x, -pixel.y);
	}

	public Vector3 MapCoordToWorldPosition(int x, int y) {
		Vector2 pixel = layout.OffsetToPixel (x, y);
		return new Vector3 (pixel.x, 0, -pixel.y);
	}
	
	public MapCoord PixelToMapCoord(Vector2 point) {
		// Undoes the y flip, rounds to the nearest hex, then converts cube q,r to odd-r offsets.
		Hex.Hex hex = layout.PixelToHex (new Vector2(point.x, -point.y)).HexRound ();
		Vector2 offset = Hex.OffsetCoord.CubeToOdd_r (hex.q, hex.r);
		return new MapCoord((int)offset.x, (int)offset.y);
	}

	public int[] PixelToMapCoord(Vector3 point) {
		Hex.Hex hex = layout.PixelToHex (new Vector2(point.x, -point.z)).HexRound ();
		Vector2 offset = Hex.OffsetCoord.CubeToOdd_r (hex.q, hex.r);
		return new int[] {(int)offset.x, (int)offset.y};
	}
}
