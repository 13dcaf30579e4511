/*
 * Places the left and right sprites offset units beyond each edge of the title label, so a label
 * 100 wide with offset 10 puts them at -60 and 60.
 */
using UnityEngine;
using SELSAVIO;


public class HeadTitle : MonoBehaviour {
	public UISprite left;
	
	public UILabel lblTitle;
	
	public UISprite right;
	
	public int offset = 10;
	
	
	public void Awake() {
		SetTitle("ok");
	}

	public void SetTitle(string title) {
		lblTitle.text = title;
		int w = lblTitle.width;

		left.transform.localPosition = new Vector3(-w / 2f - offset , 0, 0);
		right.transform.localPosition = new Vector3(w / 2f + offset, 0, 0);
	}
}
