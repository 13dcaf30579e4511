/*
 * CoordUtils.cs
 *    coordinary as [u]x[/u], [u]y[/u], [u]k[/u] format 
 */

public class CoordUtils {

	/**
	 * x, y format Coord 
	 */
	public static string FormatCoord2D(int x, int y) {
		return string.Format("X:{0} Y:{1}", x, y);
	}

	/**
	 * k, x, y format Coord
	 */
	public static string FormatCoord3D(int kid, int x, int y) {
		return string.Format("K:{0} X:{1} Y:{2}", kid, x, y);
	}

	/**
	 * x, y format Coord, underline
	 */
	public static string FormatCoord2D_U(int x, int y) {
		// [u]...[/u] is NGUI underline markup; e.g. (3, 7) gives "[u]X:3 Y:7[/u]".
		return string.Format("[u]X:{0} Y:{1}[/u]", x, y);
	}

	/**
	 * k, x, y format Coord, underline
	 */
	public static string FormatCoord3D_U(int kid, int x, int y) {
		return string.Format("[u]K:{0} X:{1} Y:{2}[/u]", kid, x, y);
	}

}
