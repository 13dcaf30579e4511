using UnityEngine;

/// <summary>
/// The flag over a locked area of the city, shown once the castle is high enough to open it. A tap
/// asks the city to unlock the area (City.UnLockSlots, which confirms first).
/// </summary>
public class UnlockFlag : MonoBehaviour
{
	/// <summary>
	/// The area's key in the city's locked slots ("4", "5" or "6").
	/// </summary>
	public int areaId;

	public void OnClick()
	{
		SendMessageUpwards("UnLockSlots", areaId, SendMessageOptions.DontRequireReceiver);
	}
}
