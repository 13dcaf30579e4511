/*
 * Sets its heading and search labels from localized keys on Awake, shows or hides its own
 * GameObject, and on search only logs the entered player name.
 */
using UnityEngine;

public class SearchPlayer : MonoBehaviour {
	public UILabel lblHead;
	public UIInput txtInput;
	public UIButton btnSearch;
	public UILabel lblSearch;

	public SearchPlayer() {
	}

	public void Awake()
	{
		lblHead.text = SELSAVIO.I18N.I18n.T("common.searchplayer");
		lblSearch.text = SELSAVIO.I18N.I18n.T("common.reply"); 
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void OnSearch()
	{
		// An empty or whitespace name is not rejected here and is logged unchanged.
		string playerName = txtInput.value;
		UnityEngine.Debug.Log ("playerName:==>" + playerName);
	}

}
