using UnityEngine;

namespace GK.Hex
{
	/// <summary>
	/// A hex cell in offset coordinates (col, row) with pointy-top rows: the map's own x and y.
	/// Every other row is shoved half a cell; ODD shoves the odd rows right ("odd-r"), EVEN the even
	/// rows.
	/// </summary>
	public struct OffsetCoord
	{
		public const int EVEN = 1;
		public const int ODD = -1;

		public readonly int col;
		public readonly int row;

		public OffsetCoord(int col, int row)
		{
			this.col = col;
			this.row = row;
		}

		/// <summary>
		/// This cell in cube coordinates; offset is ODD or EVEN.
		/// </summary>
		public Hex RoffsetToCube(int offset)
		{
			int q = col - (row + offset * (row & 1)) / 2;
			int r = row;
			return new Hex(q, r, -q - r);
		}

		/// <summary>
		/// The offset cell of a cube cell; offset is ODD or EVEN.
		/// </summary>
		public static OffsetCoord RoffsetFromCube(int offset, Hex h)
		{
			int col = h.q + (h.r + offset * (h.r & 1)) / 2;
			return new OffsetCoord(col, h.r);
		}

		/// <summary>
		/// The odd-r offset cell (x = col, y = row) of the cube cell with these q and r.
		/// </summary>
		public static Vector2 CubeToOdd_r(int q, int r)
		{
			OffsetCoord c = RoffsetFromCube(ODD, new Hex(q, r, -q - r));
			return new Vector2(c.col, c.row);
		}
	}
}
