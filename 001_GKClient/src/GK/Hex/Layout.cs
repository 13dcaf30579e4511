using System;
using UnityEngine;

namespace GK.Hex
{
	/// <summary>
	/// Places hex cells on a plane: cell centres lie size + border apart (size is the centre to
	/// corner distance, border the gap between cells), from origin. PixelToHex is the inverse of
	/// the placement.
	/// </summary>
	public class Layout
	{
		/// <summary>
		/// Pointy-top cells: rows run horizontally, each row half a cell from the next.
		/// </summary>
		public static readonly Orientation pointy = new Orientation(
			Math.Sqrt(3.0), Math.Sqrt(3.0) / 2.0, 0.0, 3.0 / 2.0,
			Math.Sqrt(3.0) / 3.0, -1.0 / 3.0, 0.0, 2.0 / 3.0);

		public readonly Orientation orientation;
		public readonly Vector2 size;
		public readonly Vector2 origin;
		public readonly float border;

		public Layout(Orientation orientation, Vector2 size, Vector2 origin, float border)
		{
			this.orientation = orientation;
			this.size = size;
			this.origin = origin;
			this.border = border;
		}

		/// <summary>
		/// The centre of a cell.
		/// </summary>
		public Vector2 HexToPixel(Hex h)
		{
			Orientation m = orientation;
			double x = (m.f0 * h.q + m.f1 * h.r) * (size.x + border);
			double y = (m.f2 * h.q + m.f3 * h.r) * (size.y + border);
			return new Vector2((float)(x + origin.x), (float)(y + origin.y));
		}

		/// <summary>
		/// The centre of the odd-r offset cell (x = col, y = row).
		/// </summary>
		public Vector2 OffsetToPixel(int x, int y)
		{
			return HexToPixel(new OffsetCoord(x, y).RoffsetToCube(OffsetCoord.ODD));
		}

		/// <summary>
		/// The point in cube coordinates under a pixel; HexRound gives its cell.
		/// </summary>
		public FractionalHex PixelToHex(Vector2 p)
		{
			Orientation m = orientation;
			double px = (p.x - origin.x) / (size.x + border);
			double py = (p.y - origin.y) / (size.y + border);
			double q = m.b0 * px + m.b1 * py;
			double r = m.b2 * px + m.b3 * py;
			return new FractionalHex(q, r, -q - r);
		}
	}
}
