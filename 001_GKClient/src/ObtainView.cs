using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;

/// <summary>
/// The items just obtained (a chest's contents, a reward): the title, a row per item and the
/// confirm button, shown only when the caller asks for it, which runs the caller's callback and
/// closes the window.
/// </summary>
[ContentID("obtain_content")]
[Register(typeof(ObtainViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class ObtainView : GKContent {
	public UILabel lblTitle;
	public UIButton btnConfirm;
	public UILabel lblConfirm;
	public GKListView listView;
	public ObtainItem itemTemplate;
	private GKView.ObtainViewVO vo;

	void Awake() {
		listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;
		listView.numOfRows = GetTotalNum;
	}

	public void InitUI(GKView.ObtainViewVO vo) {
		this.vo = vo;
		lblTitle.text = vo.title;
		lblConfirm.text = vo.btnLabel;
		btnConfirm.gameObject.SetActive(vo.displayButton);
		listView.ReloadData();
	}

	public IListItem ItemForRowAtIndexPath(GKListView listView, int index) {
		ObtainItem itemCell = listView.DequeueReusableItem(ObtainItem.TypeName) as ObtainItem;
		if (itemCell == null) {
			itemCell = listView.CreateNewItem(itemTemplate) as ObtainItem;
		}
		itemCell.SetData(vo.items[index], index);
		return itemCell;
	}

	public int GetTotalNum(GKListView listView) {
		return vo == null || vo.items == null ? 0 : vo.items.Count;
	}

	public void OnConfirm() {
		if (vo.callBack != null) {
			vo.callBack();
		}
		window.CloseWindow();
	}
}
