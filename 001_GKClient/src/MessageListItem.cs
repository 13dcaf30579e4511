using System;
using UnityEngine;
using SELSAVIO;
using GKClient;

/// <summary>
/// One row of the message summary list, with swipe-to-reveal delete and an edit mode where rows are
/// checked for multi-select.
/// </summary>
public class MessageListItem : ViewListItem
{
    public static string TypeName = "MessageListItem";
    public MessageList messageList;

    public override string Type { get { return TypeName; } }

    public UISprite ico_type;
    public UITexture ico_tex_type;//头像
	public UISprite ico_reward;
	public GameObject newMailNumber;
	public GameObject newMailTip;
	public UISprite ico_tip;
    public UILabel lblNum;
	public UILabel lblTitle;
	public UILabel lblTime;
	public UILabel lblSummary;
    public TweenPosition tween;
    public UIButtonOffset offset;
    public UIButton deleteButton;
    public UILabel lblDelete;

	public UIToggle cbxEdit;
	private MessageSummaryVO messageVO;
    private Boolean editMode;
	private Boolean selectAll;

    private UICamera.ControlScheme scheme;

	/// <summary>
	/// The delete button starts collapsed to zero width with its collider off, so it cannot be
	/// tapped until a swipe finishes opening it.
	/// </summary>
	public void Awake()
    {
        lblDelete.text = SELSAVIO.I18N.I18n.T("common.delete");
        deleteButton.GetComponent<BoxCollider>().enabled = false;
        deleteButton.transform.localScale = new Vector3(0, 1, 1);
	}

	/// <summary>
	/// With selectAll in edit mode every row shows as checked regardless of messageVO.isCheck;
	/// outside edit mode the box is always cleared.
	/// </summary>
	public void SetData(MessageSummaryVO messageVO,Boolean editMode = false,Boolean selectAll = false)
	{
		this.messageVO = messageVO;
		SetNewFlag();
        // A name found in the sprite atlas is drawn as a sprite; otherwise the same name is loaded
        // as a texture from Resources.
        if(ico_type.atlas.GetSprite(messageVO.msgIco) != null)
        {
            ico_tex_type.gameObject.SetActive(false);
            ico_type.gameObject.SetActive(true);
            ico_type.spriteName = messageVO.msgIco;
        }
        else
        {
            ico_tex_type.gameObject.SetActive(true);
            ico_type.gameObject.SetActive(false);
            ico_tex_type.mainTexture = Resources.Load<Texture2D>(messageVO.msgIco);
        }
	
		lblTitle.text = messageVO.summaryTitle;
		lblTime.text = messageVO.formatTime();
		// The reward icon shows only while a reward remains unclaimed and LeftTime is zero or
		// more.
		if(messageVO.hasReward && !messageVO.hasCollect && messageVO.LeftTime >= 0)
		{
			ico_reward.gameObject.SetActive(true);
		}else
		{
			ico_reward.gameObject.SetActive(false);
		}

		lblSummary.text = messageVO.summary;

		this.editMode = editMode;
		this.selectAll = selectAll;
		if(editMode)
		{
			if(selectAll)
			{
				cbxEdit.value = true;
			}else
			{
				cbxEdit.value = messageVO.isCheck;
			}
		}else{
			cbxEdit.value = false;
		}
        
    }
    void SetNewFlag()
    {
        // Grouped rows show an unread count badge, hidden when the count is zero; single rows show
        // only the isNew tip.
        if (messageVO.IsGrouped())
        {
            newMailNumber.gameObject.SetActive(true);
            newMailTip.gameObject.SetActive(false);
            if (messageVO.unReadCount > 0)
            {
                lblNum.text = messageVO.unReadCount.ToString();
            }
            else
            {
                newMailNumber.gameObject.SetActive(false);
            }
        }
        else
        {
            newMailNumber.gameObject.SetActive(false);
            newMailTip.gameObject.SetActive(messageVO.isNew);
        }

        // Sizes the badge background to the count label plus 26 of padding.
        ico_tip.width = lblNum.width + 26;
    }
	/// <summary>
	/// 点击单个消息
	/// </summary>
	public void ClickMessage()
	{
		// In edit mode a tap toggles the checkbox rather than opening the message.
		if(editMode)
		{
			cbxEdit.value = !cbxEdit.value;
			OnClickEdit();
		}else
		{
            // A tap while the delete menu is open closes it (positive x delta) instead of opening
            // the message.
            if (showMenu)
            {
                DragSwipMenu(new Vector2(1, 0));
            }
            else
            {
                if (clickMessageHandler != null)
                {
                    clickMessageHandler(messageVO);
                }
            }
            newMailTip.gameObject.SetActive(false);
            newMailNumber.gameObject.SetActive(false);
		}
	}

    public void DeleteMessage()
    {
        if (deleteMessageHandler != null)
        {
            deleteMessageHandler(messageVO);
        }
    }

    public event Action<MessageSummaryVO> clickMessageHandler;
    public event Action<MessageSummaryVO> deleteMessageHandler;
    public event Action<MessageSummaryVO> selectMessageHandler;
    public event Action<MessageSummaryVO> deselectMessageHandler;


    public override bool UseSwipeMenu
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// A negative x delta opens the menu and any other value closes it; the button offset effect
    /// stays off until the tween completes.
    /// </summary>
    public override void DragSwipMenu(Vector2 delta)
    {
        tweenPlaying = true;
        tween.Play(delta.x < 0);
        showMenu = delta.x < 0;
        offset.enabled = false;
    }

    bool tweenPlaying = false;
    bool showMenu = false;

    /// <summary>
    /// Scales the delete button with the row's slide, so 75 of 150 units slid gives half width.
    /// </summary>
    public void Update()
    {
        //滚动接收不到TweenComplete消息，要手动更新删除按钮
        if (tweenPlaying)
        {
            Vector3 localPos = tween.transform.localPosition;
            if (Mathf.Abs(localPos.x) < Mathf.Epsilon)
            {
                deleteButton.transform.localScale = new Vector3(0, 1, 1);
            }
            else
            {
                deleteButton.transform.localScale = new Vector3(Mathf.Abs(localPos.x) / 150, 1, 1);
            }
        }
    }

    /// <summary>
    /// Stores the menu state on the summary so a recycled row can restore it via UpdateMenu.
    /// </summary>
    public void TweenComplete()
    {
        messageVO.showDelete = showMenu;
        deleteButton.GetComponent<BoxCollider>().enabled = showMenu;
        deleteButton.transform.localScale = new Vector3(showMenu ? 1 : 0, 1, 1);
        tweenPlaying = false;
        offset.enabled = !showMenu;
    }

    public void UpdateMenu()
    {
        TweenComplete();
        // -150 matches the full slide width used to scale the delete button in Update.
        tween.transform.localPosition = new Vector3(showMenu ? -150 : 0, 0, 0);
        offset.enabled = !showMenu;
    }

	/// <summary>
	/// 编辑模式下点选
	/// </summary>
	public void OnClickEdit()
	{
		// Writes the check state back to the summary before notifying, so later rebinds keep the
		// selection.
		messageVO.isCheck = cbxEdit.value;
		if(cbxEdit.value)
		{
			if(selectMessageHandler != null)
			{
				selectMessageHandler(messageVO);
			}
		}else
		{
            if (deselectMessageHandler != null)
            {
                deselectMessageHandler(messageVO);
            }
		}
	}
}
