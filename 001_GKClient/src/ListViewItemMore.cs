/*
 * A "load more" row. ClickItem switches to Loading and raises clickItemHandler. While in Loading,
 * Update animates trailing dots on the label. Setting state back to Normal restores the "load
 * more" text.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;

public class ListViewItemMore : ViewListItem
{
	public static string TypeName = "ListViewItemMore";

	public UILabel loadMoreLabel;

    public enum State
	{
		Normal,
		Loading,
	}

	private State currentState;
	public State state {
		get { return currentState; } 
		set {
			currentState = value;
			if (currentState == State.Normal) {
				loadMoreLabel.text = I18n.T ("common.loadmore");
			}
		}
	}

	private string loadingStr;
	private float time;

	public override string Type {
		get {
			return TypeName;
		}
	}

	public event System.EventHandler<ItemEventArgs> clickItemHandler;

    public void Awake() {
        loadingStr = I18n.T("common.loading");
        currentState = State.Normal;
	}

	public void ClickItem () {
		state = State.Loading;
		clickItemHandler (this, null);
	}

	void Update() {
		if (state == State.Loading) {
			UpdateLoadingText();	
		}
	}

	/// <summary>
	/// The dot count follows a 2-second cycle: none below 0.5 s, one dot below 1.0 s, two below 1.5
	/// s, then three. Subtracting 2 instead of zeroing keeps the leftover time, so the phase does
	/// not drift.
	/// </summary>
	void UpdateLoadingText() {
		string dot = string.Empty;
		if (time < 0.5f) {
			dot = string.Empty;
		} else if (time < 1.0f) {
			dot = ".";
		} else if (time < 1.5f) {
			dot = "..";
		} else {
			dot = "...";
		}
		loadMoreLabel.text = loadingStr + dot;
		time += Time.deltaTime;
		if(time >= 2.0f){
			time -= 2.0f;
		}
	}
}
