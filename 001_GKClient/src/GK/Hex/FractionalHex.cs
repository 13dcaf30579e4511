using System;
using System.Collections.Generic;

namespace GK.Hex
{
	/// <summary>
	/// A point in cube coordinates that need not be a cell centre, as a pixel maps to or a line
	/// passes through; HexRound gives the cell that holds it.
	/// </summary>
	public struct FractionalHex
	{
		public readonly double q;
		public readonly double r;
		public readonly double s;

		public FractionalHex(double q, double r, double s)
		{
			this.q = q;
			this.r = r;
			this.s = s;
		}

		/// <summary>
		/// The cell holding this point: each coordinate is rounded, and the one that moved most is
		/// recomputed from the other two so that q + r + s stays 0.
		/// </summary>
		public Hex HexRound()
		{
			int qi = (int)Math.Round(q);
			int ri = (int)Math.Round(r);
			int si = (int)Math.Round(s);
			double qd = Math.Abs(qi - q);
			double rd = Math.Abs(ri - r);
			double sd = Math.Abs(si - s);
			if (qd > rd && qd > sd)
				qi = -ri - si;
			else if (rd > sd)
				ri = -qi - si;
			else
				si = -qi - ri;
			return new Hex(qi, ri, si);
		}

		/// <summary>
		/// The cells on the straight line from a to b, both ends included, one per step: a cell
		/// distance of N gives N + 1 cells.
		/// </summary>
		public static List<Hex> HexLinedraw(Hex a, Hex b)
		{
			int n = a.Distance(b);
			// Nudging both ends off the cell edges keeps points that fall exactly between two
			// cells rounding to the same side along the whole line.
			FractionalHex from = new FractionalHex(a.q + 1e-6, a.r + 1e-6, a.s - 2e-6);
			FractionalHex to = new FractionalHex(b.q + 1e-6, b.r + 1e-6, b.s - 2e-6);
			List<Hex> results = new List<Hex>(n + 1);
			double step = 1.0 / Math.Max(n, 1);
			for (int i = 0; i <= n; i++)
			{
				double t = step * i;
				results.Add(new FractionalHex(from.q + (to.q - from.q) * t,
				                              from.r + (to.r - from.r) * t,
				                              from.s + (to.s - from.s) * t).HexRound());
			}
			return results;
		}
	}
}
