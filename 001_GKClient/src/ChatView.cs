using System;
using System.Timers;
using System.Collections.Generic;
using GKServer;
using UnityEngine;
using GKView;
using SELSAVIO.I18N;

/// <summary>
/// Base list view for one chat channel. Newest messages are at index 0; a trailing "load more" row
/// appears while the server reports more messages than have been loaded.
/// </summary>
public abstract class ChatView : GKContent
{
    #region 属性 and 变量
    public Chat chat;

    protected int totalCount;
    protected int currentCount;
    /// <summary>
    /// Page size used to turn the remaining message count into a page number.
    /// </summary>
    protected const int Limit = 10;
    private List<ChatVO> _ChatList = new List<ChatVO>();

    private IosNativeInput iosNativeInput;
    private float resButtonLocalPosX;
    #endregion

    #region unity callbacks
    private void Awake()
    {
        chat.lblSendText.text = "common.send".T();

        chat.listview.heightForRowAtIndexPath = GetHeight;
        chat.listview.itemForRowAtIndexPath = ItemForRowAtIndexPath;
        chat.listview.numOfRows = GetTotalNum;

        // The iOS native input starts disabled.
        chat.inputTxt.GetComponent<IosNativeInput>().enabled = false;
        resButtonLocalPosX = chat.lblSendText.transform.localPosition.x;

        OnCreate += OnShow;
    }
    #endregion

    #region virtual
    public abstract void SendMsg(GameObject trigger);
    public abstract void Active();
    #endregion
    #region method
    /// <summary>
    /// Message rows come from two reuse pools, own messages and others', keyed by TypeName plus 1
    /// or 0; any index past the list is the load-more row.
    /// </summary>
    private IListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        if (index < _ChatList.Count)
        {
            ChatVO data = _ChatList[index];
            ChatMessageListItem sprite = null;
            if (data.isSelf)
            {
                sprite = listView.DequeueReusableItem(ChatMessageListItem.TypeName + (1)) as ChatMessageListItem;
                if (sprite == null)
                {
                    sprite = listView.CreateNewItem(chat.selfCellPrefabs) as ChatMessageListItem;
                }
            }
            else
            {
                sprite = listView.DequeueReusableItem(ChatMessageListItem.TypeName + (0)) as ChatMessageListItem;
                if (sprite == null)
                {
                    sprite = listView.CreateNewItem(chat.cellPrefabs) as ChatMessageListItem;
                }
            }
            sprite.Data = data;
            return sprite;
        }
        // The template is briefly activated so the instantiated copy starts active, then hidden
        // again.
        chat.itemMoreTemplate.gameObject.SetActive(true);
        ListViewItemMoreLoading cellMor = listView.DequeueReusableItem(ListViewItemMoreLoading.TypeName) as ListViewItemMoreLoading;
        if (cellMor == null)
        {
            cellMor = listView.CreateNewItem(chat.itemMoreTemplate) as ListViewItemMoreLoading;
            cellMor.SetLoadingPositionX(524);
            cellMor.panel = listView.dragPanel.panel;
            cellMor.clickItemHandler += OnClickLoadMoreHandler;
        }
        cellMor.state = ListViewItemMoreLoading.State.Normal;
        chat.itemMoreTemplate.gameObject.SetActive(false);
        return cellMor;
    }

    private void OnClickLoadMoreHandler(object sender, ViewListItem.ItemEventArgs e)
    {
        OnLoadMore((sender as ListViewItemMoreLoading).gameObject);
    }

    private float GetHeight(GKListView listView, int index)
    {
        if (index < _ChatList.Count)
        {
            // Height always comes from the other-player prefab, even for own messages.
            return chat.cellPrefabs.GetItemHeight(_ChatList[index]);
        }
        return 120f;
    }

    private int GetTotalNum(GKListView listView)
    {
        // The extra row exists only while totalCount exceeds currentCount.
        if (totalCount <= currentCount) return _ChatList.Count;
        return _ChatList.Count + 1;
    }

    public int GetPage() {
        // Remaining pages, rounded up: 25 total, 10 loaded gives ceil(15/10) = 2.
        return Mathf.CeilToInt((totalCount - currentCount) / (float)Limit);
    }

    public string vipstr {
        get {
            if (VIPProxy.Instance.isVipActive())
            {
                // Marker prefixed to the outgoing text for an active VIP.
                return "{#&vip&#}";
            }
            else {
                return string.Empty;
            }
        }
    }

    public string sendMsg {
        get {
            return vipstr + chat.inputTxt.value;
        } 
    }

    public void ClickHead(int PlayerID)
    {
        NetProxy.Instance.OnGetOtherPlayerInfo(PlayerID, null);
    }

    public virtual void OnSend() {
        // Emojis are stripped first, so input of only emojis counts as empty and nothing is sent.
        chat.inputTxt.value = Utils.FilterEmoji(chat.inputTxt.value);

        if (chat.inputTxt.value.Trim().Length == 0)
        {
            return;
        }


        // Text that CheckChat flags is cleared without sending.
        if (Utils.CheckChat(chat.inputTxt.value))
        {
            OnClear();
            return;
        }
        // The send button stays busy until AddChatMsg or CancelDoSearching resets it.
        doSearching(true);
        SendMsg(chat.sendButton.gameObject);
        OnClear();
    }

    public virtual void OnClear() {
        chat.inputTxt.value = string.Empty;
        if (TextField.enable)
        {
            TextField.setText(string.Empty);

            InitIOSInput();
            iosNativeInput.CloseNativeInput();
        }
    }
    public virtual void OnLoadMore(GameObject trigger)
    {

    }
    #endregion

    public virtual void OnShow(object data)
    {
    }
    public virtual void OnUpdate(List<ChatVO> srcList, int maxCount)
    {
        // The absolute difference makes the first page set totalCount to maxCount when it starts
        // at 0.
        totalCount = Math.Abs(totalCount - maxCount);
        // currentCount counts received messages, blocked ones included, so paging stays aligned
        // with the server.
        currentCount += srcList.Count;
        _ChatList.AddRange(FilterBlockedPlayers(srcList));
        chat.listview.ReloadData();
    }
    public virtual void AddChatMsg(ChatVO data)
    {
        // Counts advance and the busy state clears even when the message is then dropped as
        // blocked.
        totalCount++;
        currentCount++;
        doSearching(false);
        if (FilterBlockedPlayers(data) == null) return;
        _ChatList.Insert(0, data);

        if (data.isSelf)
        {
            chat.listview.ResetPosition();
        }

        // When scrolled away from the newest message, the panel shifts by the new row's height so
        // the visible rows stay put, and the unread badge counts up.
        if (isTop)
        {
            if (chat.lblMsgCount.gameObject.activeSelf)
            {
                chat.lblMsgCount.gameObject.SetActive(false);
                unread = 0;
            }
        }
        else
        {
            float height = chat.cellPrefabs.GetItemHeight(data);

            chat.listview.dragPanel.gameObject.transform.localPosition
                    = new Vector3(0f, chat.listview.dragPanel.transform.localPosition.y + height, 0f);

            chat.listview.dragPanel.panel.clipOffset = new Vector2(0f, -Math.Abs(chat.listview.dragPanel.gameObject.transform.localPosition.y));

            if (!chat.lblMsgCount.gameObject.activeSelf)
            {
                chat.lblMsgCount.gameObject.SetActive(true);
            }
            unread++;

            // unread is clamped at 99, so the badge shows "99+" from there on.
            string moreMark = unread == 99 ? "+" : string.Empty;
            chat.lblMsgCount.text = unread.ToString() + moreMark;
        }

        chat.listview.ReloadData();
    }

    public virtual void Translation(string md5, string msg)
    {
        // Only the first message with a matching md5 key gets the translation.
        ChatVO cvo = _ChatList.Find(f => f.md5Key == md5);

        if (cvo != null)
        {
            cvo.translation_msg = msg;
        }

        chat.listview.ReloadData();
    }

    public void UpdateMessageHeight()
    {
        chat.listview.ReloadData();
    }

    private int _unread = 0;
    public int unread {
        get { return _unread; }
        set {
            _unread = value; 
            if(_unread >= 99)
            {
                _unread = 99;
            }
        }
    }

    private bool isTop = false;
    public void ScrollValueChange() {
        // Scroll bar values under 0.01 count as being at the newest message, which clears the
        // badge.
        isTop = chat.bar.value < 0.01f ? true : false;
        if (isTop)
        {
            if (chat.lblMsgCount.gameObject.activeSelf)
            {
                chat.lblMsgCount.gameObject.SetActive(false);
                unread = 0;
            }
        }
    }

    public void TweenToOrigin() {
        chat.listview.Focus(0, 0.3f, false);
    }

    protected void RefreshView()
    {
        _ChatList = FilterBlockedPlayers(_ChatList);
        chat.listview.ReloadData();
    }

    protected List<ChatVO> FilterBlockedPlayers(List<ChatVO> src)
    {
        return BlockListProxy.Instance.FilterBlockedPlayers(src);
    }

    protected ChatVO FilterBlockedPlayers(ChatVO src)
    {
        return BlockListProxy.Instance.FilterBlockedPlayers(src);
    }

    #region searching注释
    private bool isButtonDoing = false;
    public void CancelDoSearching()
    {
        doSearching(false);
    }


    public void updateButtonDoing()
    {
        if (isButtonDoing) {
            Utils.updateDoingText(chat.lblSendText);
        }
    }
    protected void doSearching(bool isButtonDoing)
    {

        this.isButtonDoing = isButtonDoing;

        if (this.isButtonDoing)
        {
            Utils.disabledButton(chat.sendButton);
            // Animates the busy text every half second until doSearching(false).
            InvokeRepeating("updateButtonDoing", 0, 0.5f);
        }
        else
        {
            if (IsInvoking())
            {
                // CancelInvoke with no arguments stops every invoke on this component, not only
                // the button animation.
                CancelInvoke();
            }

            Utils.enabledButton(chat.sendButton);
            Utils.resetDoingText(chat.lblSendText, "common.send".T(), resButtonLocalPosX);
        }
    }
    #endregion

    private void InitIOSInput()
    {
        IosNativeInput iosInput = chat.inputTxt.GetComponent<IosNativeInput>();

        if (iosInput != null && iosNativeInput == null)
        {
            iosNativeInput = iosInput;

            iosInput.mKeyboardWillHideHandler += OnKeyboardHide;
            iosInput.mKeyboardWillShowHandler += OnKeyboardShow;
            iosInput.mKeyboardChangeHandler += OnKeyboardShow;
        }
    }

    public void OnKeyboardShow(float keyboardHeight)
    {
    }

    public void OnKeyboardHide()
    {
    }

    public void DisplayEmojiPanel() { 
        chat.emojiPanel.gameObject.SetActive(true);
        chat.emojiPanel.Init();
        chat.emojiPanel.clickEmoji = ClickEmoji;
    }
    public void HideEmojiPanel() { 
        chat.emojiPanel.gameObject.SetActive(false);
    }
    public void ClickEmoji(string spriteName)
    {    
        chat.inputTxt.value += spriteName;
    }
    public void OnDestory() {
        OnCreate -= OnShow;
    }
    
}


public class _chatSendVO
{
    public int CMD;
    public string chatMSG;
    public GameObject target;
}

public class _chatLoadMoreVO
{
    public int ChatType;
    public int Page;
    public GameObject target;
}
