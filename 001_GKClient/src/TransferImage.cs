/*
 * Shows an entering notice with the given text for two seconds. Calling Show again cancels the
 * pending Hide and restarts the wait.
 */
using UnityEngine;

public class TransferImage : MonoBehaviour {

    public UILabel lblName;
    public UILabel lblKingdom;

    public void Show(string tips) {
        gameObject.SetActive(true);
        lblName.text = SELSAVIO.I18N.I18n.T("common.entering");
        lblKingdom.text = tips;

        if(IsInvoking())
            CancelInvoke("Hide");

        Invoke("Hide", 2);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }
}
