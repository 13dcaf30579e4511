/*
 * Represents a map cell by offset column x and row y, with its cube hex coordinate computed once
 * in the constructor using odd-row offset. Distance, addition and subtraction work in cube space
 * and convert back to offset, while equality and hashing use only x and y. GetCenterCoord lists
 * the cells within N hex steps of a centre, optionally limited to the centre's kingdom.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GK.Hex;

public struct MapCoord
{
	public readonly int x;
	public readonly int y;
	private Hex hex;

	public MapCoord(int x, int y)
	{
		this.x = x;
		this.y = y;
		hex = new OffsetCoord(x, y).RoffsetToCube(OffsetCoord.ODD);
	}

	public Hex HexCoord { get { return hex; } }


	public static MapCoord zero {
		get {
			return new MapCoord (0, 0);
		}
	}

	public int Distance(MapCoord mapCoord)
	{
		return hex.Distance(mapCoord.hex);
	}

	/// <summary>
	/// Adds cube components so b acts as a hex offset, then rebuilds the result from odd-row offset
	/// coordinates so hex stays in step with x and y.
	/// </summary>
	public static MapCoord operator +(MapCoord a, MapCoord b)
	{
		Hex ah = new Hex(a.hex.q + b.hex.q, a.hex.r + b.hex.r, a.hex.s + b.hex.s);
		OffsetCoord newCoord = OffsetCoord.RoffsetFromCube(OffsetCoord.ODD, ah);
		return new MapCoord(newCoord.col, newCoord.row);
	}
	
	public static MapCoord operator -(MapCoord a, MapCoord b)
	{
		Hex ah = new Hex(a.hex.q - b.hex.q, a.hex.r - b.hex.r, a.hex.s - b.hex.s);
		OffsetCoord newCoord = OffsetCoord.RoffsetFromCube(OffsetCoord.ODD, ah);
		return new MapCoord(newCoord.col, newCoord.row);
	}

	public static bool operator ==(MapCoord a, MapCoord b)
	{
		if (object.Equals(a, null) && object.Equals(b, null)) {
			return true;
		}
		if (object.Equals(a, null) || object.Equals(b, null)) {
			return false;
		}
		return a.x == b.x && a.y == b.y;
	}

	public static bool operator !=(MapCoord a, MapCoord b)
	{
		return !(a == b);
	}
	
	public override bool Equals(object o)
	{
		return o is MapCoord && this == (MapCoord)o;
	}
	
	/// <summary>
	/// Packs x into the low 16 bits and y into the high bits; for (3,2) that is 3 | 131072 =
	/// 131075.
	/// </summary>
	public override int GetHashCode()
	{
		return (x & 0xFFFF) | (y << 16);
	}

	public override string ToString()
	{
		return string.Format("({0},{1})", x, y);
	}
	
    /// <summary>
    /// The kingdom id is taken once for the centre; cells outside that kingdom are kept only when
    /// includeAll is set.
    /// </summary>
    public static List<MapCoord> GetCenterCoord(int x, int y, int N, bool includeAll = false)
    {
		int kid = ServerProxy.Instance.GetKingDomByWorldCoord(x, y);
        List<MapCoord> list = new List<MapCoord>();

        MapCoord mapCoord = new MapCoord(x, y);
        int center_q = mapCoord.HexCoord.q;
        int center_r = mapCoord.HexCoord.r;
        int center_s = mapCoord.HexCoord.s;

        for (int dq = -N; dq <= N; dq++)
        {
            // The dr bounds keep ds within -N..N, giving a hexagon of 3N(N+1)+1 cells: N = 1 gives
            // 7, and N = 0 gives only the centre.
            for (int dr = Mathf.Max(-N, -dq - N); dr <= Mathf.Min(N, -dq + N); dr++)
            {
                int ds = -dq - dr;

                int q = center_q + dq;
                int r = center_r + dr;
                int s = center_s + ds;

                Hex _hex = new Hex(q, r, s);
                Vector2 _vec = OffsetCoord.CubeToOdd_r(_hex.q, _hex.r);

                int world_x = (int)_vec.x;
                int world_y = (int)_vec.y;
                if (ServerProxy.Instance.GetKingDomByWorldCoord(world_x, world_y) == kid)
                {
                	list.Add(new MapCoord(world_x, world_y));
                }
                else
                {
                	if (includeAll)
                		list.Add(new MapCoord(world_x, world_y));
                }
            }
        }
        return list;
    }
}
