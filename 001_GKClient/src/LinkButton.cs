/*
 * Shows a coordinate as a blue, outlined link, and on click passes the stored x, y and kingdom id
 * to any OnLinkHandler subscribers.
 */
using UnityEngine;
using GKClient;
using SELSAVIO.I18N;
using SELSAVIO;

public class LinkButton : MonoBehaviour {
	public UILabel lblText;
	public UIButton btn;
	
	public int x;
	public int y;
	public int kingdomId = -1;
	
	public event System.Action<int, int, int> OnLinkHandler;
	
	public void SetLinkText(int x, int y, int kingdomId = -1) {
		this.x = x;
		this.y = y;
		this.kingdomId = kingdomId;
		
		lblText.applyGradient = false;
		lblText.effectStyle = UILabel.Effect.Outline;
		lblText.effectColor = NGUIText.ParseColor("061b12", 0);

		lblText.color = NGUIText.ParseColor("52a4ff", 0);
		btn.defaultColor = NGUIText.ParseColor("52a4ff", 0);	
		btn.hover = NGUIText.ParseColor("52a4ff", 0);
						
		// A kingdom id of -1, the default, shows a two-part coordinate; any other id shows a
		// three-part one that includes the kingdom.
		if(kingdomId == -1){
			lblText.text = CoordUtils.FormatCoord2D_U(x, y);
		}else{
			lblText.text = CoordUtils.FormatCoord3D_U(kingdomId, x, y);
		}
	}
	
	public void OnLink() {
		if(OnLinkHandler != null) {
			OnLinkHandler(x, y, kingdomId);
		}
	}

	public void OnJoinAlliance(){

	}
}
