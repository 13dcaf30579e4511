using System.Collections.Generic;
using UnityEngine;
using GK.Hex;
using GKClient;

/// <summary>
/// The outline of a territory on the world map: the outer edges of the hex cells in a
/// DrawLineVO's mergeList, drawn by line, with more copies of line when the cells form more than
/// one piece. Positions are in the map's layout space, so the layer holding the line sets where
/// it shows. Own alliance, other alliances and merchant stations get their own colour.
/// </summary>
public class DrawLine : MonoBehaviour
{
	public LineRenderer line;
	public Color selfColor = Color.green;
	public Color otherColor = Color.red;
	public Color merchantColor = Color.yellow;

	private readonly List<LineRenderer> extraLines = new List<LineRenderer>();

	public void Draw(DrawLineVO data)
	{
		Color color = data.vo.IsMapMerchantStation ? merchantColor
			: data.vo.alliance_id != 0 && data.vo.alliance_id == PlayerProxy.Instance.allianceID ? selfColor : otherColor;
		List<List<Vector3>> loops = Outline(data.mergeList);
		for (int i = 0; i < loops.Count || i < extraLines.Count + 1; i++)
		{
			LineRenderer renderer = i == 0 ? line : GetExtraLine(i - 1);
			List<Vector3> loop = i < loops.Count ? loops[i] : new List<Vector3>();
			renderer.gameObject.SetActive(loop.Count > 0);
			renderer.startColor = renderer.endColor = color;
			renderer.positionCount = loop.Count;
			for (int k = 0; k < loop.Count; k++)
				renderer.SetPosition(k, loop[k]);
		}
	}

	private LineRenderer GetExtraLine(int index)
	{
		while (extraLines.Count <= index)
		{
			LineRenderer copy = Instantiate(line);
			copy.transform.parent = line.transform.parent;
			copy.transform.localPosition = line.transform.localPosition;
			copy.transform.localRotation = line.transform.localRotation;
			copy.transform.localScale = line.transform.localScale;
			copy.useWorldSpace = line.useWorldSpace;
			extraLines.Add(copy);
		}
		return extraLines[index];
	}

	/// <summary>
	/// The closed loops round the cells: every cell side whose neighbour is not in the set, joined
	/// end to end. Each loop ends on its first point.
	/// </summary>
	private static List<List<Vector3>> Outline(List<MapCoord> cells)
	{
		MapLayout layout = MapProxy.Instance.Layout;
		float radius = layout.layout.size.x + layout.layout.border;
		HashSet<Hex> set = new HashSet<Hex>();
		foreach (MapCoord c in cells)
			set.Add(c.HexCoord);

		// Each outer side runs clockwise from one corner to the next. A corner is keyed by the
		// three cells that meet there (the sum of their cube coordinates), so the two cells
		// sharing it agree exactly.
		Dictionary<long, long> next = new Dictionary<long, long>();
		Dictionary<long, Vector3> points = new Dictionary<long, Vector3>();
		foreach (MapCoord c in cells)
		{
			Hex h = c.HexCoord;
			Vector3 center = layout.MapCoordToWorldPosition(c.x, c.y);
			for (int d = 0; d < 6; d++)
			{
				Hex n = h.Neighbor(d);
				if (set.Contains(n))
					continue;
				// Direction d points at -60*d degrees (y up); its side joins the corner 30 degrees
				// anticlockwise of it (shared with neighbour d-1) to the one 30 degrees clockwise
				// (shared with neighbour d+1).
				long from = CornerKey(h, n, h.Neighbor(d + 5));
				long to = CornerKey(h, n, h.Neighbor(d + 1));
				points[from] = Corner(center, radius, -60 * d + 30);
				points[to] = Corner(center, radius, -60 * d - 30);
				next[from] = to;
			}
		}

		List<List<Vector3>> loops = new List<List<Vector3>>();
		while (next.Count > 0)
		{
			long point = 0;
			foreach (long key in next.Keys) { point = key; break; }
			List<Vector3> loop = new List<Vector3>();
			long to;
			loop.Add(points[point]);
			while (next.TryGetValue(point, out to))
			{
				next.Remove(point);
				loop.Add(points[to]);
				point = to;
			}
			loops.Add(loop);
		}
		return loops;
	}

	private static long CornerKey(Hex a, Hex b, Hex c)
	{
		long q = a.q + b.q + c.q;
		long r = a.r + b.r + c.r;
		return (q << 32) ^ (r & 0xFFFFFFFFL);
	}

	/// <summary>
	/// A cell corner at angle degrees (y up) from the centre, in map space (x, 0, -y).
	/// </summary>
	private static Vector3 Corner(Vector3 center, float radius, float angle)
	{
		float rad = angle / Mathf.Rad2Deg;
		return new Vector3(center.x + radius * Mathf.Cos(rad), center.y, center.z - radius * Mathf.Sin(rad));
	}
}
