using UnityEngine;

/// <summary>
/// The progress bar over a building at work in the city: the job's icon, progress and time left,
/// set by InCityUI.
/// </summary>
public class CityWorkerBar : MonoBehaviour
{
	public UISprite ico;
	public UISlider slider;
	public UILabel lblTime;
}
