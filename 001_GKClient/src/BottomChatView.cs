using System.Collections.Generic;
using UnityEngine;
using GKView;

/// <summary>
/// The chat strip at the bottom of the chrome: the newest message of the current channel.
/// </summary>
public class BottomChatView : MonoBehaviour
{
	public UILabel lblName;
	public UILabel lblMsg;

	public void Display(bool show)
	{
		gameObject.SetActive(show);
		if (show)
			Refresh();
	}

	public void Refresh()
	{
		List<ChatVO> list = ChatProxy.Instance.GetChatCacheList((int)ChatProxy.Instance.currentChatType);
		bool any = list != null && list.Count > 0;
		lblName.text = any ? list[0].player_name : string.Empty;
		lblMsg.text = any ? list[0].chatMSG : string.Empty;
	}
}
