/*
 * Holds the ids, title and callbacks passed together. The constructor wraps the given callback.
 */
using System;
using SELSAVIO;
public class GetAndUseItemData
{
	public int[] ids;
	public object obj;
	public string title;
	public Action callback;
	public Action<int> selectItem;
	public Func<bool> customHideWindowHandler;
	public Action error;
	public bool showWarning = true;

	public GetAndUseItemData(int[] ids, object obj = null, string title = "", Action callback = null, Action error = null, Func<bool> customHideWindowHandler = null, bool showWarning = true, Action<int> selectItem = null) {
		this.ids = ids;
		this.obj = obj;
		this.title = title;
		this.error = error;
		this.showWarning = showWarning;
		this.customHideWindowHandler = customHideWindowHandler;
		this.selectItem = selectItem;

		// The stored callback runs the caller's callback, if any, then hides QuickWindow only when
		// customHideWindowHandler is set and returns true. The field is read at call time, so a
		// later reassignment takes effect.
		this.callback = delegate() {
			if(callback != null) {
				callback.Invoke();
			}

			if(this.customHideWindowHandler != null && this.customHideWindowHandler() == true) {
				QuickWindow.instance.Hide();
			}
		};
	}
}
