using System;

namespace GK.Hex
{
	/// <summary>
	/// A hex cell in cube coordinates: q + r + s is always 0. The world map keys its visible cells
	/// by it, so two Hex values with the same q, r and s are equal.
	/// </summary>
	public struct Hex : IEquatable<Hex>
	{
		public readonly int q;
		public readonly int r;
		public readonly int s;

		public Hex(int q, int r, int s)
		{
			this.q = q;
			this.r = r;
			this.s = s;
		}

		/// <summary>
		/// The six neighbour offsets; direction 0 is east, then counter-clockwise.
		/// </summary>
		static readonly Hex[] directions = {
			new Hex(1, 0, -1), new Hex(1, -1, 0), new Hex(0, -1, 1),
			new Hex(-1, 0, 1), new Hex(-1, 1, 0), new Hex(0, 1, -1)
		};

		/// <summary>
		/// The neighbour in one of the six directions (0..5; other values wrap around).
		/// </summary>
		public Hex Neighbor(int direction)
		{
			Hex d = directions[((direction % 6) + 6) % 6];
			return new Hex(q + d.q, r + d.r, s + d.s);
		}

		/// <summary>
		/// Steps between two cells.
		/// </summary>
		public int Distance(Hex other)
		{
			return (Math.Abs(q - other.q) + Math.Abs(r - other.r) + Math.Abs(s - other.s)) / 2;
		}

		public bool Equals(Hex other)
		{
			return q == other.q && r == other.r && s == other.s;
		}

		public override bool Equals(object obj)
		{
			return obj is Hex && Equals((Hex)obj);
		}

		public override int GetHashCode()
		{
			return (q & 0xFFFF) | (r << 16);
		}

		public static bool operator ==(Hex a, Hex b) { return a.Equals(b); }

		public static bool operator !=(Hex a, Hex b) { return !a.Equals(b); }

		public override string ToString()
		{
			return string.Format("({0},{1},{2})", q, r, s);
		}
	}
}
