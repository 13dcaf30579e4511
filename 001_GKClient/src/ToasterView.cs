/*
 * Shows one toast: it sets the message and icon and slides the toast into place. After a pause it
 * fades the panel to half alpha and destroys itself.
 */
using UnityEngine;

public class ToasterView : MonoBehaviour {
	public UILabel lblMsg;
	public UITexture icon_t;
    public UISprite icon_s;
	public UIPanel panel;
	public int offsetX;
	public int offsetY;
    public UISprite bg = null;

	public void Show(string msg, string icon) {
		lblMsg.text = msg;
        // Paths containing Textures/Item/ are loaded asynchronously as a texture; any other value
        // is used as a sprite name.
        if (icon.Contains("Textures/Item/"))
        {
            icon_s.gameObject.SetActive(false);
            icon_t.gameObject.SetActive(true);
            ItemProxy.Instance.loadItemIconTexture2D(icon, (receive) =>
            {
                this.icon_t.mainTexture = receive;
            }, null);

        }
        else
        {
            icon_s.gameObject.SetActive(true);
            icon_t.gameObject.SetActive(false);
            icon_s.spriteName = icon;
        }

        GoTweenConfig cfg = new GoTweenConfig();
        GKScreen.Instance.setToasterPosition(cfg, offsetX);
		cfg.setIterations(1);
		cfg.setEaseType(GoEaseType.CircInOut);
		// After the 0.5 s slide, the toast waits 1 s, fades over 0.5 s, then deletes itself.
		cfg.onComplete(
            (AbstractGoTween tween) => {
			    Go.to(panel, 0.5f, new GoTweenConfig()
			        .floatProp("alpha", 0.5f, false)
					.setDelay(1f)
			         .setEaseType(GoEaseType.Linear)
			    	.setIterations(1)
			        .onComplete(tweenFinished)
			    );
		    }
        );
		Go.to(gameObject.transform, 0.5f, cfg);
	}

	private void tweenFinished(AbstractGoTween tween) {
		Delete();
	}

	public void Delete() {
		// Unity's overloaded equality makes a destroyed component compare equal to null, so an
		// already destroyed toast is skipped.
		if(null != this) {
			gameObject.transform.localPosition = new Vector3(this.offsetX, this.offsetY, 0);
			panel.alpha = 1;
			Destroy(this.gameObject);
		}
	}
}
