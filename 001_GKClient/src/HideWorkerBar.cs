using UnityEngine;

/// <summary>
/// The fold button under the worker bars on the right of the screen: it shows only when there are
/// more bars than fit, and a tap folds or unfolds the list (Chrome.HideWorkBar).
/// </summary>
public class HideWorkerBar : MonoBehaviour
{
	public UISprite icoArrow;

	private bool isFolder = true;

	/// <summary>
	/// True while only the first bars are shown.
	/// </summary>
	public bool IsFolder
	{
		get { return isFolder; }
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	public void OnClick()
	{
		isFolder = !isFolder;
		if (icoArrow != null)
			icoArrow.flip = isFolder ? UIBasicSprite.Flip.Nothing : UIBasicSprite.Flip.Vertically;
		SendMessageUpwards("HideWorkBar", isFolder, SendMessageOptions.DontRequireReceiver);
	}
}
