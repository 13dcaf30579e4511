/*
 * Shows one help request, meaning one half of a list row. SetData fills the avatar, name,
 * description and progress from an AllianceHelpVO and keeps it, so OnHelp can report its workerId
 * and button to helpHandler.
 */
using GKClient;
using System;
using UnityEngine;
using SELSAVIO.I18N;

public class AllianceHelpListItem : ViewListItem
{
    /// <summary>
    /// Key the list view uses to pool and reuse items of this kind, returned by Type.
    /// </summary>
    public static string TypeName = "AllianceHelpListItem";

    public Action<long, UIButton> helpHandler;

    [SerializeField]
    public UITexture icoPlayer;

    [SerializeField]
    public UILabel lblName;

    [SerializeField]
    public UILabel lblDesc;

    [SerializeField]
    public UILabel lblProgress;

    [SerializeField]
    public UISlider slider;

    [SerializeField]
    public UILabel lblHelp;

    [SerializeField]
    public UIButton btnHelp;

    private AllianceHelpVO vo;

    public override string Type
    {
        get
        {
            return TypeName;
        }
    }

    public void Awake()
    {
        lblHelp.text = I18n.T("common.alliancehelp");
    }

    public void SetData(AllianceHelpVO helpVO)
    {
        vo = helpVO;
        // The avatar arrives later through the callback, while the text fields below are set at
        // once.
        PlayerProxy.Instance.loadIconTexture(helpVO.avatarPath, delegate (Texture2D obj)
        {
            icoPlayer.mainTexture = obj;
        });
        lblName.text = helpVO.name;
        lblDesc.text = helpVO.desc;
        lblProgress.text = helpVO.current + "/" + helpVO.total;
        slider.value = ((float)helpVO.current) / helpVO.total;
        // The player's own requests have no help button.
        btnHelp.gameObject.SetActive(!helpVO.isSelf);
    }

    /// <summary>
    /// Passes the stored request's workerId together with this item's button, so the handler can
    /// disable it during the request.
    /// </summary>
    public void OnHelp()
    {
        if (helpHandler != null)
        {
            helpHandler(vo.workerId, btnHelp);
        }
    }
}
