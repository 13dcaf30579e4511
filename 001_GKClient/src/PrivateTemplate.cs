/*
 * Shows a private chat thread in a paged list and sends replies. Show loads the first page and
 * asks MessageProxy for the thread's total count. While fewer messages are loaded than that total,
 * GetTotal adds a trailing 'more' row, and clicking it runs ListEndHandler to append the next
 * page. OnSend filters and checks the text, locks the send button through UpdateSend, and starts a
 * once-per-second timer that unlocks it after SEND_TIME_OUT ticks. Translation, tooltip and block
 * requests are passed on through events and delegates.
 */
using GKClient;
using System;
using System.Collections.Generic;
using SELSAVIO;
using UnityEngine;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKClient;

[RegisterAttribute(typeof(PrivateTemplateMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class PrivateTemplate : BaseMessageContentTemplate {
	
	/// <summary>
	/// Fetched by InitIOSInput from the input's game object the first time it is found; stays null
	/// where the input has no such component.
	/// </summary>
	private IosNativeInput iosNativeInput;
	public System.Action<string[]> OnTranslationMsgHandler;
	
	/// <summary>
	/// Empty keyboard handlers that InitIOSInput subscribes once to the native input.
	/// </summary>
	private static KeyboardWillHideEvent keyboardWillHide = (() => {
	});
	
	private static KeyboardWillShowEvent keyboardWillShow = ((float h) => {
	});
	
	private static KeyboardChangeEvent keyboardChange = ((float h) => {
	});
	
	public ChatMessageListItem leftItemTemplate;
	public ChatMessageListItem rightItemTemplate;
	public ListViewItemMoreLoading itemMoreTemplate;
	public GKListView listView;
	public UIInput txtContent;
	public UIButton btnSend;
	public UILabel lblSend;
	public ChatEmojiPanel emojiPanel;
	private List<MessageContentVO> privateList;
	/// <summary>
	/// 1-based page index. Show resets it to 1, and ListEndHandler increments it before fetching.
	/// </summary>
	private int currentPage = 1;
	private long type;
	/// <summary>
	/// Message count for this thread type as reported by MessageProxy. GetTotal compares it with
	/// the loaded count to decide whether the 'more' row is shown.
	/// </summary>
	private int totalCount;
	
	private bool isSending;
	/// <summary>
	/// Number of one-second UpdateTime ticks before the send button is unlocked, which is 15
	/// seconds.
	/// </summary>
	private const int SEND_TIME_OUT = 15;
	/// <summary>
	/// Starting x of the send label, passed back when the animated text is reset.
	/// </summary>
	private float resButtonLocalPosX;
	/// <summary>
	/// Ticks counted by UpdateTime since the last send.
	/// </summary>
	private int sendCount;
	
	public event Action<PrivateMessageTooltipMenu> OnShowTooltipMenu;
	
	void ShowPrivateMessageTooltipMenuMessage(PrivateMessageTooltipMenu menu) {
		if (this.OnShowTooltipMenu != null)
			this.OnShowTooltipMenu(menu);
	}
	
	public event Action<PrivateContent> OnBlockPlayer;
	
	void PrivateMessageBlockMessage(PrivateContent message) {
		if (this.OnBlockPlayer != null)
			this.OnBlockPlayer(message);
	}

	public void Awake() {
		this.lblSend.text = I18n.T("common.send");
		
		// Hooks up the list's data-source delegates. They read privateList, so Show must set it
		// before any reload.
		this.listView.heightForRowAtIndexPath = new GKListView.ItemHeight(this.GetHeight);
		this.listView.itemForRowAtIndexPath = new GKListView.GetItem(this.GetItems);
		this.listView.numOfRows = new GKListView.NumOfRows(this.GetTotal);
		
		this.txtContent.defaultText = I18n.T("common.sendmessage.default");
		
		this.resButtonLocalPosX = this.lblSend.gameObject.transform.localPosition.x;
	}
	
	public void ClickChatMsgHead(int playerid) {
		NetProxy.Instance.OnGetOtherPlayerInfo(playerid);
	}
	
	public long GetMessageType {
		get {
			return this.type;
		}
	}

	public override void Show(MessageSummaryVO message) {	
		base.Show(message);
		
		Utils.HideWindowPaper(this.window);
		
		this.type = message.type;
		this.SetTitle(message.summaryTitle);
		this.privateList = message.contentList;
		this.currentPage = 1;
		this.totalCount = MessageProxy.Instance.GetMessageCountByCategoryAndType(
			MessageContentVO_Category.PRIVATE, this.type);
		
		// With no messages, the list is neither reset nor reloaded.
		if (this.privateList == null || this.privateList.Count == 0) {
		} else {
			this.listView.ResetPosition();
			this.listView.ReloadData();
		}
	}
	
	private void InitIOSInput() {
		IosNativeInput tempIosNativeInput = this.txtContent.gameObject.GetComponent<IosNativeInput>();
		// Handlers are added only on the first successful lookup, so repeated calls from OnClear
		// don't subscribe again.
		if (tempIosNativeInput != null && this.iosNativeInput == null) {
			this.iosNativeInput = tempIosNativeInput;
			this.iosNativeInput.mKeyboardWillHideHandler += new KeyboardWillHideEvent(keyboardWillHide);
			this.iosNativeInput.mKeyboardWillShowHandler += new KeyboardWillShowEvent(keyboardWillShow);
			this.iosNativeInput.mKeyboardChangeHandler += new KeyboardChangeEvent(keyboardChange);
		}
	}
	
	private IListItem GetItems(GKListView listView, int index) {
	  IListItem tempListItem = null;
	  // Indices past the loaded messages map to the trailing 'more' row that GetTotal adds.
	  if (index < this.privateList.Count) {
		  PrivateContent tempMessage = this.privateList[index] as PrivateContent;
		  // Other players' messages use the left template and own messages use the right one. The
		  // reuse keys append 0 or 1 to the type name, which keeps the two kinds of row apart.
		  if (tempMessage.isSelf == false) {
			  tempListItem = listView.DequeueReusableItem(ChatMessageListItem.TypeName + 0) as ChatMessageListItem;
			  if (tempListItem == null) {
				  tempListItem = listView.CreateNewItem(this.leftItemTemplate) as ChatMessageListItem;
			  }
		  } else {
			  tempListItem = listView.DequeueReusableItem(ChatMessageListItem.TypeName + 1) as ChatMessageListItem;
			  if (tempListItem == null) {
				  tempListItem = listView.CreateNewItem(this.rightItemTemplate) as ChatMessageListItem;
			  }
		  }
		  (tempListItem as ChatMessageListItem).SetData(tempMessage);
	  } else {
		tempListItem = listView.DequeueReusableItem(ListViewItemMoreLoading.TypeName) as ListViewItemMoreLoading;
		// Setup and click subscription happen only for a newly created 'more' row, so a reused row
		// keeps its single handler. Its state is set back to Normal every time.
		if (tempListItem == null) {
		  tempListItem = listView.CreateNewItem(this.itemMoreTemplate) as ListViewItemMoreLoading;
		  (tempListItem as ListViewItemMoreLoading).SetLoadingPositionX(524);
		  (tempListItem as ListViewItemMoreLoading).panel = this.listView.dragPanel.panel;
		  (tempListItem as ListViewItemMoreLoading).clickItemHandler 
			  += new EventHandler<ViewListItem.ItemEventArgs>(this.ListEndHandler);
		}
		(tempListItem as ListViewItemMoreLoading).state = 
			ListViewItemMoreLoading.State.Normal;
	  }
	  
	  return tempListItem;
	}
	
	private void ListEndHandler (object sender, ViewListItem.ItemEventArgs e) {
		// Example: with page 1 shown, a click fetches page 2 and appends it. The count is fetched
		// again, so GetTotal drops the 'more' row once the loaded count reaches it.
		this.currentPage++;
		
		this.totalCount = MessageProxy.Instance.GetMessageCountByCategoryAndType(
			MessageContentVO_Category.PRIVATE, this.type);
		List<MessageContentVO> subList = MessageProxy.Instance.GetMessageListByType(
			MessageContentVO_Category.PRIVATE, this.type, this.currentPage);
		this.privateList.AddRange(subList);
		
		this.listView.ReloadData();
	}

	private float GetHeight(GKListView listView, int index) {
		if (index < privateList.Count) {
			// Every message row is measured with the left template, whichever side it shows on.
			// The 'more' row is a fixed 120.
			return leftItemTemplate.GetItemHeight(privateList[index] as ITranslator);
		}
		return 120;
	}
	
	private int GetTotal(GKListView listView) {
		int total = 0;
		if (this.privateList == null) {
		  total = 0;
		} else if (this.privateList.Count < this.totalCount) {
		  total = this.privateList.Count + 1;
		} else {
		  total = privateList.Count;
		}
		return total;
	}
	
	//========================================发送按钮相关
	public void UpdateSend(bool isSending) {
		this.isSending = isSending;
		// While sending, the button is disabled and UpdateSearching animates its label every half
		// second until UpdateSend(false) cancels it.
		if (this.isSending == true) {
			Utils.disabledButton(this.btnSend);
			this.InvokeRepeating("UpdateSearching", 0, 0.5f);
		}
		else {
			if (this.IsInvoking("UpdateSearching")) {
				this.CancelInvoke("UpdateSearching");
			}
			Utils.enabledButton(this.btnSend);
			Utils.resetDoingText(this.lblSend, I18n.T("common.send"), 
				this.resButtonLocalPosX);
		}
	}

	public void UpdateSearching() {
		if (this.isSending == true) {
			Utils.updateDoingText(this.lblSend);
		}
	}
	//========================================发送按钮相关
	
	public void OnSend() {
		this.txtContent.value = Utils.FilterEmoji(txtContent.value);
		// After emoji filtering, text that is empty or only whitespace is ignored.
		if (txtContent.value.Trim().Length == 0) {
		  return;
		}
		// When CheckChat returns true, the text is cleared and nothing is sent.
		if (Utils.CheckChat(txtContent.value) == true) {
			this.OnClear();
			return;
		} 
		
		this.UpdateSend(true);
		// A repeat send restarts the timeout from zero instead of adding a second timer.
		if (this.IsInvoking("UpdateTime")) {
			this.CancelInvoke("UpdateTime");
		}
		this.sendCount = 0;
		this.InvokeRepeating("UpdateTime", 0f, 1f);
		
		String message = txtContent.value;
		// The recipient is the playerid of the first loaded message, so at least one message must
		// be loaded.
		MessageContentVO vo = privateList[0];
		PrivateContent privateMsg = vo as PrivateContent;
		int playerId = privateMsg.playerid;
		MessageProxy.Instance.SendMessage(playerId, message, false);
		
		this.OnClear();
	}

	private void UpdateTime() {
		this.sendCount++;
		// After 15 ticks the button is unlocked even if no reply arrived, and the timer cancels
		// itself.
		if (this.sendCount >= SEND_TIME_OUT) {
			this.UpdateSend(false);
			this.sendCount = 0;
			this.CancelInvoke("UpdateTime");
		}
	}

	private void OnClear() {
		this.txtContent.value = string.Empty;
		
		// When the native text field is on, it is cleared and closed too, once iosNativeInput is
		// found on the input.
		if (TextField.enable == true) {
			TextField.setText(string.Empty);
			this.InitIOSInput();
			if (this.iosNativeInput != null) {
				this.iosNativeInput.CloseNativeInput();
			}
		}
	}
	
	
	public void DisplayEmojiPanel() {
		this.emojiPanel.gameObject.SetActive(true);
		this.emojiPanel.Init();
		// Assigning the callback replaces any one set earlier.
		this.emojiPanel.clickEmoji = this.ClickEmoji;
	}
	
	public void HideEmojiPanel() {
		this.emojiPanel.gameObject.SetActive(false);
	}
	
	public void ClickEmoji(String spriteName)
	{
		// The emoji's sprite name is appended at the end of the text.
		this.txtContent.value = txtContent.value + spriteName;
	}
	
	public void ClickTranslation(String[] data) {
		if (this.OnTranslationMsgHandler != null)
			this.OnTranslationMsgHandler(data);
	}
	
	public void UpdateMessageHeight() {
		this.listView.ReloadData();
	}
	
	public void UpdateTranslation(long id, String msg) {
		
		// Finds the message by id among those loaded. If none matches, the list is still reloaded.
		MessageContentVO voMsg = this.privateList.Find(delegate(MessageContentVO f) {
			return f.id == id;
		});
		
		if (voMsg != null) {
			(voMsg as PrivateContent).translation_msg = msg;
		}
		this.listView.ReloadData();
	}
	
	public void OnDisable() {
		// Undoes the HideWindowPaper call made in Show.
		Utils.ShowWindowPaper(this.window);
	}
}
