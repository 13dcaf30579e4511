/*
 * Shows a loading indicator over the UI object this component is attached to, while
 * NetIndicatorManager decides which object holds each mutex key. Show stores the request and
 * instantiates the indicator prefab on first use. It then parents, sizes and layers the prefab
 * next to this object, blocks touches on this object and the listed mutex objects, and reveals it
 * after vo.delay seconds through DelayShow. Hide cancels pending timers, hides the indicator and
 * restores touches. The FULL_SCREEN key also turns this object itself on and off.
 */
using UnityEngine;

public class NetIndicator : MonoBehaviour
{
	private Indicator indicator;
	private string mutexName;
	private NetIndicatorVO indicatorVO;
	
    void CreateIndicator() {
		// Loaded from Resources and kept hidden until DelayShow; later Show calls on this
		// component reuse the same instance.
		GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/UI/Indicator/netIndicator")) as GameObject;
		indicator = go.GetComponent<Indicator>();
		indicator.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Order matters: adjustPivot adds its offset to the local position that adjustTransform has
	/// just copied from this object.
	/// </summary>
	void AjustIndicator() {
		adjustTransform();
		adjustTouchState(false);
		adjustPivot();
		adjustDepth();
		if(mutexName == "FULL_SCREEN") {
			this.gameObject.SetActive(true);
		}
	}
	
	public void Show(string Mutex, NetIndicatorVO vo) {
		// A request made while the indicator is visible is ignored, so its VO and key don't
		// replace the ones being shown.
		if(indicator != null && indicator.gameObject.activeSelf) {
			return;
		}
		indicatorVO = vo;
		mutexName = Mutex;
		if(indicator == null) {
			CreateIndicator();
		}
		AjustIndicator();
		// Cancelling first means a repeated Show before the delay ends restarts the delay instead
		// of adding a second reveal.
		if (IsInvoking("DelayShow"))	CancelInvoke("DelayShow");
		Invoke("DelayShow",vo.delay);
	}
	
	public void Hide() {
		if(indicator == null) {
			return;
		}
		// Both timers are cancelled so that a pending reveal or the spin can't act after the hide.
		if (IsInvoking("DelayShow"))	CancelInvoke("DelayShow");
		if (IsInvoking("LoopAnimation"))	CancelInvoke("LoopAnimation");
		indicator.gameObject.SetActive(false);
		adjustTouchState(true);
		if(mutexName == "FULL_SCREEN") {
			this.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// True re-enables touch and false blocks it. LIST toggles this object's BoxCollider, BUTTON
	/// goes through Utils on its UIButton, and other positions leave this object alone. Each mutex
	/// object has its UIButton toggled, or its BoxCollider when it has no UIButton.
	/// </summary>
	private void adjustTouchState(bool state) {
		if(indicatorVO.POS == INDICATOR_POS.LIST) {
			this.gameObject.GetComponent<BoxCollider>().enabled = state;
		} else if(indicatorVO.POS == INDICATOR_POS.BUTTON) {
			if(state) {
				Utils.enabledButton(this.gameObject.GetComponent<UIButton>());
			} else {
				Utils.disabledButton(this.gameObject.GetComponent<UIButton>());
			}
		}
		
		foreach (GameObject mutes in indicatorVO.mutexArray) {
			if(mutes.GetComponent<UIButton>() != null) {
				mutes.GetComponent<UIButton>().enabled = state;
			} else {
				mutes.GetComponent<BoxCollider>().enabled = state;
			}
		}
	}
	
	private void DelayShow() {
		CancelInvoke("DelayShow");
		indicator.gameObject.SetActive(true);
		indicator.mask.gameObject.SetActive(indicatorVO.Mask);
		indicator.indiCollider.enabled = indicatorVO.isCollider;
		if (IsInvoking("LoopAnimation"))	CancelInvoke("LoopAnimation");
		// With isNet the net graphic shows. Otherwise the circle shows and LoopAnimation starts
		// spinning it after 0.1 seconds.
		if(indicatorVO.isNet) {
			indicator.circle.gameObject.SetActive(false);
			indicator.net.gameObject.SetActive(true);
		} else {
			indicator.circle.gameObject.SetActive(true);
			indicator.net.gameObject.SetActive(false);
			InvokeRepeating("LoopAnimation",0.1f,0.025f);
		}
	}
	
    /// <summary>
    /// For each listed position the indicator becomes a sibling of this object, at unit scale and
    /// at this object's local position.
    /// </summary>
    private void adjustTransform() {
		switch(indicatorVO.POS) {
			case INDICATOR_POS.BUTTON:
			case INDICATOR_POS.CUSTOM:
			case INDICATOR_POS.LIST:
			case INDICATOR_POS.DIALOG:
			case INDICATOR_POS.SCREEN:
				indicator.transform.parent = this.gameObject.transform.parent.transform;
				indicator.transform.localScale = Vector3.one;
				indicator.transform.localPosition = this.gameObject.transform.localPosition;
				break;
		}
    }

	private void adjustPivot() {
		int maskWidth = 0;
		int maskHeight = 0;
		Vector3 colliderSize = indicator.indiCollider.size;
		Vector3 colliderCenter = indicator.indiCollider.center;
		// The collider stays centred on the indicator for every position; only its x and y size
		// change.
		colliderCenter.y = colliderCenter.x = 0;
		switch(indicatorVO.POS) {
		case INDICATOR_POS.DIALOG:
			ReportLayout panel = this.gameObject.GetComponent<ReportLayout>();
			if(null != panel) {
				colliderSize.y = panel.height;
				colliderSize.x = panel.width;
				
				maskWidth = panel.width;
				maskHeight = panel.height;
				// Each sized case moves the indicator right by half the width and down by half the
				// height. For example, a 400 by 300 panel at (0, 0) places it at (200, -150).
				indicator.transform.localPosition = new Vector3(indicator.transform.localPosition.x + panel.width * 0.5f, indicator.transform.localPosition.y - panel.height * 0.5f, indicator.transform.localPosition.z);

			}
			break;
		case INDICATOR_POS.LIST:
			UIPanel listPanel = this.gameObject.GetComponentInChildren<UIPanel>();
			maskWidth = (int)listPanel.baseClipRegion.z;
			maskHeight = (int)listPanel.baseClipRegion.w;
			colliderSize.x = maskWidth;
			colliderSize.y = maskHeight;
			indicator.transform.localPosition = new Vector3(indicator.transform.localPosition.x + listPanel.baseClipRegion.z * 0.5f, indicator.transform.localPosition.y - listPanel.baseClipRegion.w * 0.5f, indicator.transform.localPosition.z);
			break;
		case INDICATOR_POS.CUSTOM:
			UIWidget widget = this.gameObject.GetComponent<UIWidget>();
			maskWidth = widget.width;
			maskHeight = widget.height;
			colliderSize.y = widget.height;
			colliderSize.x = widget.width;
			indicator.transform.localPosition = new Vector3(indicator.transform.localPosition.x + widget.width * 0.5f, indicator.transform.localPosition.y - widget.height * 0.5f, indicator.transform.localPosition.z);
			break;
		case INDICATOR_POS.SCREEN:
			UIWidget widgetScreen = this.gameObject.GetComponent<UIWidget>();
			// SCREEN uses a fixed 2000 by 2000 mask and collider, but the position shift still
			// uses this object's widget size.
			maskWidth = 2000;
			maskHeight = 2000;
			colliderSize.y = 2000;
			colliderSize.x = 2000;
			indicator.transform.localPosition = new Vector3(indicator.transform.localPosition.x + widgetScreen.width * 0.5f, indicator.transform.localPosition.y - widgetScreen.height * 0.5f, indicator.transform.localPosition.z);
			break;
		}
		// For BUTTON, or any position not handled above, the mask becomes 0 by 0 and the collider
		// keeps its earlier x and y size.
		indicator.mask.width = maskWidth;
		indicator.mask.height = maskHeight;
		
		indicator.indiCollider.size = colliderSize;
		indicator.indiCollider.center = colliderCenter;
		
	}
	
	private void adjustDepth() {
			switch(indicatorVO.POS) {
			case INDICATOR_POS.LIST:
				UIPanel listPanel = this.gameObject.GetComponentInChildren<UIPanel>();
				// One depth above the list's own panel, so the indicator is drawn over the list
				// contents.
				indicator.GetComponent<UIPanel>().depth = listPanel.depth + 1;
				break;
			case INDICATOR_POS.CUSTOM:
			case INDICATOR_POS.DIALOG:
			case INDICATOR_POS.SCREEN:
				indicator.GetComponent<UIPanel>().depth = indicatorVO.Depth;
				break;
			case INDICATOR_POS.BUTTON:
				indicator.GetComponent<UIPanel>().depth = 1;
				break;
		}
		
	}
	private void LoopAnimation()
	{
		// Each call turns the circle by 0.025 * 180 = 4.5 degrees. At one call every 0.025
		// seconds, that is 180 degrees per second.
		indicator.circle.transform.Rotate(Vector3.forward*0.025f*180);
	}
	void OnDestroy() {
		if(null != indicator) {
			// UnSubscribe removes the manager's entry under this key, whichever component that
			// entry maps to.
			NetIndicatorManager.Instance.UnSubscribe(mutexName);
			Destroy(indicator.gameObject);
		}
	}
}
