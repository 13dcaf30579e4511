using GKClient;
using System;
using UnityEngine;
using SELSAVIO.I18N;

/// <summary>
/// Displays one found player (avatar, name and power) and raises the invite or info event with that
/// player's id.
/// </summary>
public class AllianceInvitesItem : MonoBehaviour
{
    public event Action<int> OnInviteHandler;

    public event Action<int> OnCheckPlayerInfoHandler;

    [SerializeField]
    public UITexture ico;

    [SerializeField]
    public UILabel lblName;

    [SerializeField]
    public UILabel lblPower;

    [SerializeField]
    public UILabel lblInvite;

    [SerializeField]
    public UIButton btnInvite;

    private PlayerVO player;

    public void Awake()
    {
    }

    public void OnInvite()
    {
        if (OnInviteHandler != null)
        {
            // Disabled at the click. After a successful invite, the mediator sets haveInvite, so
            // SetData keeps the button disabled when the list reloads.
            btnInvite.disabledButton();
            OnInviteHandler(player.id);
        }
    }

    public void OnCheckPlayerInfo()
    {
        if (OnCheckPlayerInfoHandler != null)
        {
            OnCheckPlayerInfoHandler(player.id);
        }
    }

    public void SetData(PlayerVO player)
    {
        this.player = player;
        PlayerProxy.Instance.loadIconTexture(player.avatar, delegate (Texture2D obj)
        {
            ico.mainTexture = obj;
        });
        lblName.text = player.name;
        lblPower.text = I18n.T("common.power") + ": " + player.power.FormatWithComma();
        // The button state is set from haveInvite every time, so a reused row shows its current
        // player's state, not an earlier player's.
        if (player.haveInvite)
        {
            btnInvite.disabledButton();
        }
        else
        {
            btnInvite.enabledButton();
        }
    }
}
