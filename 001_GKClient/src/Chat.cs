using UnityEngine;

/// <summary>
/// The parts of a chat channel page that ChatView drives: the message list and its templates,
/// the input with its send button, the unread count, the scroll bar and the emoji picker.
/// </summary>
public class Chat : MonoBehaviour
{
	public GKListView listview;
	public ChatMessageListItem cellPrefabs;
	public ChatMessageListItem selfCellPrefabs;
	public ListViewItemMoreLoading itemMoreTemplate;
	public UIInput inputTxt;
	public UIButton sendButton;
	public UILabel lblSendText;
	public UILabel lblMsgCount;
	public UIScrollBar bar;
	public ChatEmojiPanel emojiPanel;
}
