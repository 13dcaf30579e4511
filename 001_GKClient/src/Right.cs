/*
 * Holds references to the worker bar widgets and sets the table title to a localized text on wake;
 * Layout has an empty body.
 */
using UnityEngine;

public class Right : MonoBehaviour {
    public GameObject limitedOffer;
    public GameObject builder;
	public WorkerBar workerBarPrefab;
    public TweenPosition workerBarTabel;
    public UISprite workerBarTabelBg;
    public UILabel workerBarTabelTitle;
    public UILabel workerBarTabelNumber;
	public HideWorkerBar hideWorkerButton;

	public void Awake() {
        workerBarTabelTitle.text = SELSAVIO.I18N.I18n.T("common.total.marching");
	}

	public void Layout() {
	}
}
