/*
 * A silver version of BronzeLoginChest. It adds a silver key count label and icon and sets the
 * silver description. Its UpdateUI labels the open button as free or open and starts or stops the
 * chest effect to match. ItemCount is virtual, so subclasses can count a different key.
 */
using GKClient;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using GKServer;
using SELSAVIO.MVC;

public class SilverLoginChest : BronzeLoginChest {
    public UILabel lblCount;
    public UISprite imgKey;

    public override void Awake() {
        base.Awake();
    }

    public override void SetData(LoginChestVO chest) {
        base.SetData(chest);
        UpdateItemCount();
        lblStatus.text = I18n.T("dialogs.loginchest.silverdesc");
        // Must run after UpdateItemCount, because the layout depends on the label's new width.
        AdjustImg();
    }

    public void UpdateItemCount() {
        lblCount.text = "X " + ItemCount;
    }

    protected virtual int ItemCount {
        get {
            ItemVO itemVO = ItemProxy.Instance.getPlayerItemVO(CommConst.PROP_SILVERKEY_ID);
            return itemVO == null ? 0 : itemVO.count;
        }
    }

    /// <summary>
    /// Keeps the count label's right edge at x 230 and puts the key icon just to its left. Example:
    /// a label 40 wide goes to x 210, and an icon 30 wide goes to 210 - 35 = 175.
    /// </summary>
    protected void AdjustImg() {
        Vector3 pos = lblCount.transform.localPosition;
        pos.x = 230  - lblCount.width * 0.5f;
        lblCount.transform.localPosition = pos;

        pos = imgKey.transform.localPosition;
        pos.x = lblCount.transform.localPosition.x - (lblCount.width + imgKey.width) * 0.5f;
        imgKey.transform.localPosition = pos;
    }

    protected override void UpdateUI() {
        // CancelInvoke stops any pending Invoke calls of UpdateUI on this component before the
        // button is refreshed.
        CancelInvoke("UpdateUI");
        Utils.enabledButton(btnOpen);
        if (chest.IsFreeOpen) {
            lblBtnOpen.text = I18n.T("common.freeopen");
            PlayChestEffect();
        } else {
            lblBtnOpen.text = I18n.T("common.open");
            StopChestEffect();
        }
    }
}
