/*
 * Draws one rally member's avatar with a selection highlight, and clicking sends the member's tag
 * to OnClickRallyAvatar up the hierarchy.
 */
using UnityEngine;

public class WatchTowerRallyItem : ViewListItem {

	public static string TypeName = "WatchTowerRallyItem";
	
	public override string Type
	{
		get { return TypeName; }
	}



	public UITexture ico;
	public GameObject selectEffect;

	private WatchTowerRallyPlayerVO playervo;
	public void SetData(WatchTowerRallyPlayerVO vo)
	{
		playervo = vo;
		selectEffect.SetActive(vo.isSelect);
		// The texture arrives through the callback, possibly after SetData has returned.
		PlayerProxy.Instance.loadIconTexture(vo.avatar, (texture) => {
			ico.mainTexture = texture;
		});
	}

	public void OnClick()
	{
		SendMessageUpwards("OnClickRallyAvatar",playervo.tag);
	}
}

public class WatchTowerRallyPlayerVO
{
	public int avatar;
	public int tag;
	public string name;
	
	public bool isSelect;
}
