using System;
using UnityEngine;

/// <summary>
/// The emoji picker under a chat input: a grid of the emoji sprites, built on first Init; a tap
/// hands the emoji's sprite name, the text that stands for it in a message, to clickEmoji.
/// </summary>
public class ChatEmojiPanel : MonoBehaviour
{
	public UIGrid grid;
	public UISprite itemTemplate;
	public string[] emojiNames;

	public Action<string> clickEmoji;

	private bool built;

	public void Init()
	{
		if (built)
			return;
		built = true;
		foreach (string name in emojiNames)
		{
			UISprite item = Instantiate(itemTemplate);
			item.spriteName = name;
			item.gameObject.name = name;
			grid.AddChild(item.transform);
			item.transform.localScale = Vector3.one;
			item.gameObject.SetActive(true);
			string emoji = name;
			UIEventListener.Get(item.gameObject).onClick = (GameObject go) =>
			{
				if (clickEmoji != null)
					clickEmoji(emoji);
			};
		}
		grid.Reposition();
	}
}
