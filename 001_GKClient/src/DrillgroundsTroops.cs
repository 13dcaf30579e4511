using UnityEngine;

/// <summary>
/// The soldiers standing on the drill grounds: one more figure for every troopsPerFigure troops
/// in the city, up to all the figures there are. A troop change redraws them after a short delay,
/// so that several changes in a row redraw once.
/// </summary>
public class DrillgroundsTroops : MonoBehaviour
{
	public DrillgroundsTroop[] troops;
	public int troopsPerFigure = 1000;
	public float delay = 0.5f;

	void Start()
	{
		UpdateTroops();
	}

	public void delayUpdateTroops()
	{
		CancelInvoke("UpdateTroops");
		Invoke("UpdateTroops", delay);
	}

	public void UpdateTroops()
	{
		int total = CityProxy.Instance.getTotalCityTroop();
		int shown = troopsPerFigure > 0 ? Mathf.Min(troops.Length, Mathf.CeilToInt(total / (float)troopsPerFigure)) : troops.Length;
		for (int i = 0; i < troops.Length; i++)
			troops[i].gameObject.SetActive(i < shown);
	}
}
