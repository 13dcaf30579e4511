/*
 * A "load more" row that triggers itself. While Normal, Update checks whether icoLoad is visible
 * in the panel and switches to Loading when it is. In Loading, a rotation tween plays once,
 * guarded by showTween. When the tween completes, clickItemHandler is raised only if the state is
 * still Loading. Setting the state to Normal clears showTween, so the next load replays the tween.
 */
using UnityEngine;
using SELSAVIO;

public class ListViewItemMoreLoading : ViewListItem {
	public static string TypeName = "ListViewItemMoreLoading";

	public GameObject loading;
	public UIWidget icoLoad;
	public UIPanel panel;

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
				showTween = false;
			}
		}
	}

	public override string Type {
		get {
			return TypeName;
		}
	}
	public event System.EventHandler<ItemEventArgs> clickItemHandler;
	private bool showTween;

	public void SetLoadingPositionX(float x){
		// Only x is variable. The loading indicator's y is fixed at -65.
		loading.transform.localPosition = new Vector3(x,-65f,0);
	}

	public void ClickItem () {
		state = State.Loading;
	}

	void Update() {
		if (state == State.Loading) {
			if(!showTween){
				UpdateLoading();
				showTween = true;
			}
		} else {
			if(ReachLoadMore()){
				ClickItem();
			}
		}
	}
	
	void UpdateLoading() {
		// Two iterations of a 0.3-second relative 120° turn about z. The completion callback
		// checks the state again, so a row reset to Normal in the meantime raises nothing.
		Go.to(loading.transform, 0.3f, new GoTweenConfig().localRotation(Quaternion.Euler(new Vector3(0f,0f,120f)), true).setIterations(2))
			.setOnCompleteHandler(delegate(AbstractGoTween tween) {
				if(state == State.Loading){
				 	clickItemHandler (this, null);
				}
			});
	}
	
	private bool ReachLoadMore(){
		return panel.IsVisible(icoLoad);
	}
}
