/*
 * Spawns the city's ambient walkers a few at a time. Start schedules four repeating timers, and
 * each tick clones the next template from one of the four inspector arrays, parents it under this
 * object, places it at the matching entry of a position table and calls Init on it. The 3D and 2D
 * walkers track progress in index3D and index2D. Guards and soldiers instead use the child count
 * of a holder object made on their first tick, so each template, shown or skipped, adds one child.
 * Templates whose names are in a fixed list are skipped, and each timer cancels itself once its
 * array is used up.
 */
using UnityEngine;

public class CityWalkerManager: MonoBehaviour
{
	/// <summary>
	/// Templates are cloned in array order, and entry i is placed at PosMoving3Ds[i], so the two
	/// arrays are read with the same index.
	/// </summary>
	public PathMoving3D[] PathMoving3Ds;
	public PathMoving2D[] PathMoving2Ds;
	/// <summary>
	/// Guard templates. The tick that handles the last entry activates every child of the guards
	/// holder together.
	/// </summary>
	public PathMoving2D[] GuardGroups;
	public PathMoving2D[] SoldierGroups;

	/// <summary>
	/// Holders are created on the first guard or soldier tick. Their childCount is the index of the
	/// next entry to handle.
	/// </summary>
	private Transform guardsParent = null;
	private Transform soldiersParent = null;
	/// <summary>
	/// Next entry to examine in PathMoving3Ds and PathMoving2Ds. Each tick moves it forward by one,
	/// whether that tick spawns a walker or skips one.
	/// </summary>
	private int index3D = 0;
	private int index2D = 0;

	/// <summary>
	/// Local positions relative to this transform, read with the same index as PathMoving3Ds.
	/// </summary>
	private readonly Vector3[] PosMoving3Ds = new Vector3[] {
		new Vector3( 28.9800f, 0f,  8.3600f),
		new Vector3( 21.5200f, 0f, -12.8000f),
	};
	private readonly Vector3[] PosMoving2Ds = new Vector3[] {
		new Vector3( 19.4500f, 0,   3.3300f),
		new Vector3(-11.7960f, 0f,  5.9600f),
		new Vector3( 15.5000f, 0f,  1.5600f),
		new Vector3( 3.8900f,  0f, 11.3400f),
		new Vector3(-4.9800f,  0f,  8.5900f),
		new Vector3(-13.5200f, 0f, 13.1200f),
		new Vector3(-30.3800f, 0f,  3.2700f),
		new Vector3(10.434f, 0f,  -5.658f),
		new Vector3(9.234f,  0f,  -6.288f),
	};
	private readonly Vector3[] PosGuardGroups = new Vector3[] {
		new Vector3(-9.2810f, 0f, 5.4050f),
		new Vector3(-10.011f, 0f, 5.0230f),
		new Vector3(-8.8320f, 0f, 5.1930f),
		new Vector3(-9.5720f, 0f, 4.8130f),
		new Vector3( -8.390f, 0f, 4.9700f),
		new Vector3( -9.130f, 0f, 4.5900f),
		new Vector3( -7.942f, 0f, 4.7530f),
		new Vector3( -8.682f, 0f, 4.3730f),
	};
	/// <summary>
	/// All four soldier entries share one local position.
	/// </summary>
	private readonly Vector3[] PosSoldierGroups = new Vector3[] {
		new Vector3(15.36f, 0f, 2.02f),
		new Vector3(15.36f, 0f, 2.02f),
		new Vector3(15.36f, 0f, 2.02f),
		new Vector3(15.36f, 0f, 2.02f),
	};

	public void Start()
	{
		// The start delays and periods are staggered. For example, the 3D walkers first appear
		// after 1 s and then one every 0.7 s, while soldiers wait 4 s before their first tick.
		InvokeRepeating("ShowPathMoving3Ds", 1f, 0.7f);
		InvokeRepeating("ShowPathMoving2Ds", 1f, 0.5f);
		InvokeRepeating("ShowGuardGroups", 2f, 0.5f);
		InvokeRepeating("ShowSoldierGroups", 4f, 0.5f);
	}

	protected void ShowPathMoving3Ds()
	{
		// Cancels the repeating call once every template has been visited, so no later tick runs.
		if (null == gameObject || index3D >= PathMoving3Ds.Length) {
			CancelInvoke("ShowPathMoving3Ds");
			return;
		}
		// A disabled name advances index3D and returns, so that entry is skipped and the next tick
		// moves on to the following walker.
		if (isDisable(PathMoving3Ds[index3D].gameObject.name)) {
			index3D++;
			return;
		}
		GameObject moveGameObject = PathMoving3Ds[index3D].gameObject;
		GameObject moveObject = Instantiate(moveGameObject);
		// The clone is parented first, so the localPosition set below is relative to this object.
		moveObject.transform.parent = transform;
		moveObject.transform.Reset();
		moveObject.transform.localPosition = PosMoving3Ds[index3D];
		// Init runs before SetActive, so the walker is set up before it becomes active.
		moveObject.GetComponent<PathMoving3D>().Init();
		moveObject.SetActive(true);
		index3D++;
	}

	protected void ShowPathMoving2Ds()
	{
		if (null == gameObject || index2D >= PathMoving2Ds.Length) {
			CancelInvoke("ShowPathMoving2Ds");
			return;
		}
		// As with the 3D walkers, a disabled entry advances index2D and is skipped.
		if (isDisable(PathMoving2Ds[index2D].gameObject.name)) {
			index2D++;
			return;
		}
		GameObject moveGameObject = PathMoving2Ds[index2D].gameObject;
		GameObject moveObject = Instantiate(moveGameObject);
		moveObject.transform.parent = transform;
		moveObject.transform.Reset();
		moveObject.transform.localPosition = PosMoving2Ds[index2D];
		moveObject.GetComponent<PathMoving2D>().Init();
		moveObject.SetActive(true);
		index2D++;
	}

	protected void ShowGuardGroups()
	{
		// The holder is made once and then reused, and its children double as the progress
		// counter.
		if (null == guardsParent) {
			GameObject holder = new GameObject();
			holder.name = "guards";
			guardsParent = holder.transform;
			guardsParent.parent = transform;
			guardsParent.Reset();
		}
		// The index comes from childCount, so each tick either adds exactly one child or cancels
		// the timer.
		int index = guardsParent.childCount;
		if (null == gameObject || index >= GuardGroups.Length) {
			CancelInvoke("ShowGuardGroups");
			return;
		}
		// A disabled guard is never instantiated; an empty stand-in child keeps childCount moving
		// past it.
		if (isDisable(GuardGroups[index].gameObject.name)) {
			// Adds an empty child so childCount moves past the skipped entry. The activation loop
			// below still runs if this was the last entry.
			new GameObject().transform.parent = guardsParent;
			if (index + 1 == GuardGroups.Length) {
				for (int i = 0; i <= index; i++) {
					guardsParent.GetChild(i).gameObject.SetActive(true);
				}
			}
			return;
		}
		GameObject moveGameObject = GuardGroups[index].gameObject;
		GameObject moveObject = Instantiate(moveGameObject);
		moveObject.transform.parent = guardsParent;
		moveObject.transform.Reset();
		moveObject.transform.localPosition = PosGuardGroups[index];
		moveObject.GetComponent<PathMoving2D>().Init();
		// Children 0..index are activated only when the last entry is placed, so the whole group
		// appears at once. For example, with 8 guards the eighth tick activates all eight
		// children, including the empty ones.
		if (index + 1 == GuardGroups.Length) {
			for (int i = 0; i <= index; i++) {
				guardsParent.GetChild(i).gameObject.SetActive(true);
			}
		}
	}

	protected void ShowSoldierGroups()
	{
		if (null == soldiersParent) {
			GameObject holder = new GameObject();
			holder.name = "soldiers";
			soldiersParent = holder.transform;
			soldiersParent.parent = transform;
			soldiersParent.Reset();
		}
		int index = soldiersParent.childCount;
		if (null == gameObject || index >= SoldierGroups.Length) {
			CancelInvoke("ShowSoldierGroups");
			return;
		}
		if (isDisable(SoldierGroups[index].gameObject.name)) {
			new GameObject().transform.parent = soldiersParent;
			if (index + 1 == SoldierGroups.Length) {
				for (int i = 0; i <= index; i++) {
					soldiersParent.GetChild(i).gameObject.SetActive(true);
				}
			}
			return;
		}
		GameObject moveGameObject = SoldierGroups[index].gameObject;
		GameObject moveObject = Instantiate(moveGameObject);
		moveObject.transform.parent = soldiersParent;
		moveObject.transform.Reset();
		moveObject.transform.localPosition = PosSoldierGroups[index];
		moveObject.GetComponent<PathMoving2D>().Init();
		if (index + 1 == SoldierGroups.Length) {
			for (int i = 0; i <= index; i++) {
				soldiersParent.GetChild(i).gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Returns true for a fixed set of template names. No matching entry is ever cloned by any of
	/// the four spawners.
	/// </summary>
	private bool isDisable(string name)
	{
		if ("walker_red_female_moving" == name ||
			"walker_guard3_moving" == name ||
			"walker_soldier_moving1" == name ||
			"walker_soldier_group_moving3" == name ||
			"walker_soldier_group_moving4" == name ||
			"walker_guard_group7_moving" == name ||
			"walker_guard_group8_moving" == name ||
			"walker_general_moving1" == name) {
			return true;
		}
		return false;
	}
}
