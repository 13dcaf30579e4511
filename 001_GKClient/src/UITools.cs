/// <summary>
/// Measures between UI units and the world units of the screen's UI root.
/// </summary>
public class UITools
{
	/// <summary>
	/// A distance in UI units as world units under the UI root (its scale times the distance).
	/// </summary>
	public static float OffsetInUIRoot(float offset)
	{
		return offset * Utils.root.transform.localScale.y;
	}
}
