/*
 * Shows the alliance management buttons that the player's alliance position allows. Awake
 * localizes the labels and records each button's designed local position as a slot. SetData hides
 * the buttons the position cannot use and moves the rest up into the earliest slots, so no gaps
 * appear. Awake must run before SetData, because SetData reuses the slot positions captured there
 * on every call.
 */
using UnityEngine;
using I18N = SELSAVIO.I18N.I18n;

public class AlliancePageTwoItem : ViewListItem
{
    public static string TypeName = "AlliancePageTwoItem";
    public UILabel lblSettings;
    public UILabel lblInvites;
    public UILabel lblBlock;
    public UILabel lblRank;
    public UILabel lblDonate;
    public UILabel lblQuit;
    public UIButton btnSettings;
    public UIButton btnInvites;
    public UIButton btnBlock;
    public UIButton btnRank;
    public UIButton btnDonateRank;
    public UIButton btnQuit;

    /// <summary>
    /// Slot positions taken from the prefab layout, in display order: settings, invites, block,
    /// rank, donation rank, quit. SetData assigns buttons to these slots instead of computing
    /// coordinates.
    /// </summary>
    private Vector3 settingPos;
    private Vector3 sendPos;
    private Vector3 blockPos;
    private Vector3 rankPos;
    private Vector3 donateRankPos;
    private Vector3 quitPos;

    public override string Type { get { return TypeName; } }

    public void Awake()
    {
        lblSettings.text = I18N.T("common.alliancesettings");
        lblInvites.text = I18N.T("common.sendinvites");
        lblBlock.text = I18N.T("common.manageblock");
        lblRank.text = I18N.T("common.viewrank");
        lblDonate.text = I18N.T("dialogs.alliancedonation.title");
        lblQuit.text = I18N.T("common.quit");

        settingPos = btnSettings.transform.localPosition;
        sendPos = btnInvites.transform.localPosition;
        blockPos = btnBlock.transform.localPosition;
        rankPos = btnRank.transform.localPosition;
        donateRankPos = btnDonateRank.transform.localPosition;
        quitPos = btnQuit.transform.localPosition;
    }

    public void SetData(GKClient.AlliancePosition position)
    {
        // R5 sees Disband in place of Quit; every other position sees Quit.
        lblQuit.text = position == GKClient.AlliancePosition.R5 ? I18N.T("common.disband") : I18N.T("common.quit");
        if (position == GKClient.AlliancePosition.R5)
        {
            btnSettings.gameObject.SetActive(true);
            btnInvites.gameObject.SetActive(true);
            btnBlock.gameObject.SetActive(true);
            btnRank.gameObject.SetActive(true);
            btnDonateRank.gameObject.SetActive(true);
            btnQuit.gameObject.SetActive(true);

            // R5 shows every button, so buttons moved by a lower rank are put back in their own
            // slots. Settings is never moved, so it needs no reset.
            btnInvites.transform.localPosition = sendPos;
            btnBlock.transform.localPosition = blockPos;
            btnRank.transform.localPosition = rankPos;
            btnDonateRank.transform.localPosition = donateRankPos;
            btnQuit.transform.localPosition = quitPos;
        }
        else if (position == GKClient.AlliancePosition.R4)
        {
            btnSettings.gameObject.SetActive(false);
            btnInvites.gameObject.SetActive(true);
            btnBlock.gameObject.SetActive(true);
            btnRank.gameObject.SetActive(true);
            btnDonateRank.gameObject.SetActive(true);
            btnQuit.gameObject.SetActive(true);

            // R4 loses Settings, so each later button shifts up one slot: invites takes the
            // settings slot, block the invites slot, and so on, leaving the quit slot empty.
            btnInvites.transform.localPosition = settingPos;
            btnBlock.transform.localPosition = sendPos;
            btnRank.transform.localPosition = blockPos;
            btnDonateRank.transform.localPosition = rankPos;
            btnQuit.transform.localPosition = donateRankPos;
        }
        else
        {
            btnSettings.gameObject.SetActive(false);
            btnInvites.gameObject.SetActive(false);
            btnBlock.gameObject.SetActive(false);
            btnRank.gameObject.SetActive(true);
            btnDonateRank.gameObject.SetActive(true);
            btnQuit.gameObject.SetActive(true);

            // Any other position keeps only rank, donation rank and quit, which move into the
            // first three slots.
            btnRank.transform.localPosition = settingPos;
            btnDonateRank.transform.localPosition = sendPos;
            btnQuit.transform.localPosition = blockPos;
        }
    }
}
