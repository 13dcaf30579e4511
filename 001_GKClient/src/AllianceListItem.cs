using System;
using UnityEngine;
using GKClient;

/// <summary>
/// A row of alliance mail: an invite, a rejection or a removal, with the inviter's icon, the text
/// and the time. View, accept and reject raise events for the template; accept and reject show
/// only while the invite is open.
/// </summary>
public class AllianceListItem : ViewListItem
{
	public static string TypeName = "AllianceListItem";

	public event Action<AllianceContent> OnViewHandler;
	public event Action<AllianceContent> OnRejectHandler;
	public event Action<AllianceContent> OnAcceptHandler;

	public UITexture icoPlayer;
	public UILabel lblTitle;
	public UILabel lblDesc;
	public UILabel lblTime;
	public UIButton btnView;
	public UIButton btnAccept;
	public UIButton btnReject;

	private AllianceContent content;

	public override string Type
	{
		get { return TypeName; }
	}

	public void SetData(AllianceContent content)
	{
		this.content = content;
		lblTitle.text = content.title;
		lblDesc.text = content.desc;
		lblTime.text = content.formatTime();
		PlayerProxy.Instance.loadIconTexture(content.PlayerIco, delegate (Texture2D obj)
		{
			icoPlayer.mainTexture = obj;
		});
		btnAccept.gameObject.SetActive(content.haveButtons);
		btnReject.gameObject.SetActive(content.haveButtons);
	}

	public void OnView()
	{
		if (OnViewHandler != null)
			OnViewHandler(content);
	}

	public void OnAccept()
	{
		if (OnAcceptHandler != null)
			OnAcceptHandler(content);
	}

	public void OnReject()
	{
		if (OnRejectHandler != null)
			OnRejectHandler(content);
	}
}
