using System;
using UnityEngine;
using GKClient;
using GKView;
using SELSAVIO.I18N;

/// <summary>
/// A chat bubble: sender icon, name, time and the text, shown translated while the message's
/// translation is on. Own messages and others' use different prefabs, told apart by side (1 own,
/// 0 others), and the lists keep them in separate reuse pools keyed TypeName + side.
/// </summary>
public class ChatMessageListItem : ViewListItem
{
	public static string TypeName = "ChatMessageListItem";

	/// <summary>
	/// 1 on the own-message prefab (right), 0 on the others' prefab (left).
	/// </summary>
	public int side;

	public UITexture icoPlayer;
	public UILabel lblName;
	public UILabel lblTime;
	public UILabel lblContent;
	public UISprite bg;
	public TranslationIcon translationIcon;
	/// <summary>
	/// The bubble's menu (copy, block the sender), on the others' prefab.
	/// </summary>
	public PrivateMessageTooltipMenu tooltipMenu;

	/// <summary>
	/// Room above and below the text in a bubble.
	/// </summary>
	public int paddingHeight = 100;

	private ITranslator translator;
	private ChatVO chatVO;
	private PrivateContent content;

	public override string Type
	{
		get { return TypeName + side; }
	}

	/// <summary>
	/// A channel chat message.
	/// </summary>
	public ChatVO Data
	{
		get { return chatVO; }
		set
		{
			chatVO = value;
			content = null;
			string name = value.player_name;
			if (!string.IsNullOrEmpty(value.alliance_name))
				name = "(" + value.alliance_name + ")" + name;
			lblName.text = name;
			lblTime.text = Utils.FormatTime(value.time);
			Show(value, value.playerIco);
		}
	}

	/// <summary>
	/// A private or alliance mail message.
	/// </summary>
	public void SetData(PrivateContent content)
	{
		chatVO = null;
		this.content = content;
		lblName.text = content.playerName;
		lblTime.text = content.formatTime();
		Show(content, content.playerIco);
	}

	private void Show(ITranslator message, string ico)
	{
		translator = message;
		PlayerProxy.Instance.loadIconTexture(ico, delegate (Texture2D obj)
		{
			icoPlayer.mainTexture = obj;
		});
		if (translationIcon != null)
		{
			translationIcon.SetData(message);
			translationIcon.RefreshUI();
		}
		UpdateText();
	}

	private void UpdateText()
	{
		lblContent.text = translator.isShowTranslation && translator.hasTranslation ? translator.translation_msg : translator.source_msg;
		if (bg != null)
			bg.height = lblContent.height + paddingHeight / 2;
	}

	/// <summary>
	/// Row height for a message, measured with this prefab's label once for the source text and
	/// once for the translation, and remembered on the message.
	/// </summary>
	public float GetItemHeight(ITranslator message)
	{
		bool translated = message.isShowTranslation && message.hasTranslation;
		float height = translated ? message.itemtranslationheight : message.itemheight;
		if (height <= 0)
		{
			lblContent.text = translated ? message.translation_msg : message.source_msg;
			height = lblContent.height + paddingHeight;
			if (translated)
				message.itemtranslationheight = height;
			else
				message.itemheight = height;
		}
		return height;
	}

	/// <summary>
	/// Switches between the text and its translation, or asks the chat window to translate it
	/// first.
	/// </summary>
	public void OnClickTranslation()
	{
		if (translator == null || translator.isTranslating)
			return;
		if (translator.hasTranslation)
		{
			translator.isShowTranslation = !translator.isShowTranslation;
			UpdateText();
			if (translationIcon != null)
				translationIcon.UpdateTranslationState();
		}
		else if (chatVO != null)
		{
			translator.isTranslating = true;
			if (translationIcon != null)
				translationIcon.PlayAnimation();
			SendMessageUpwards("OnChatTranslation", new string[] { chatVO.source_msg, chatVO.chatType.ToString(), chatVO.md5Key, chatVO.from_lang }, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// A tap on the bubble opens its menu for the message shown.
	/// </summary>
	public void OnClickBubble()
	{
		if (tooltipMenu == null)
			return;
		tooltipMenu.Init(chatVO != null ? (object)chatVO : content);
		tooltipMenu.Show();
	}
}
