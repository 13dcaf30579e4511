/*
 * A row of the helper list that shows an entry's icon, its descriptions, and either a goto button
 * or a tip. SetData fills the row from a HelperVO. The desc and body objects are toggled together
 * so that only one of them is visible at a time. ClickGoto passes the entry up the hierarchy as a
 * "Goto" message.
 */
using UnityEngine;

using SELSAVIO;
using SELSAVIO.I18N;

using GKClient;

namespace GKView
{
    public class HelperViewItem : ViewListItem
    {
        /// <summary>
        /// Type name that the list view uses to pool and reuse these rows.
        /// </summary>
        public static string TypeName = "HelperViewItem";

        public GameObject desc;
        public UILabel lblDesc;
        public GameObject body;
        public UILabel lblGoto;
        public UITexture ico;
        public UILabel lblBodyDesc;
        public UIButton btnGoto;
        public UILabel lblTips;

        private HelperVO helpVO;

        public override string Type
        {
            get
            {
                return TypeName;
            }
        }

        void Awake()
        {
            lblGoto.text = I18n.T("common.goto");
        }

        public void SetData(HelperVO vo)
        {
            helpVO = vo;
            lblBodyDesc.text = helpVO.desc;
            lblDesc.text = helpVO.detail;
            ico.mainTexture = Resources.Load<Texture2D>(helpVO.icoPath);
            // A limited or locked entry hides the goto button and shows the tip instead. When both
            // flags are set, the limited text wins.
            if (helpVO.isLimit || helpVO.isLock)
            {
                btnGoto.gameObject.SetActive(false);
                lblTips.gameObject.SetActive(true);
            }
            else
            {
                btnGoto.gameObject.SetActive(true);
                lblTips.gameObject.SetActive(false);
            }
            if (helpVO.isLimit)
            {
                lblTips.text = I18n.T("dialog.helper.max");
            }
            else if (helpVO.isLock)
            {
                lblTips.text = I18n.T("dialog.helper.lock");
            }
        }

        public void ClickGoto()
        {
            // Reaches HelperView.Goto through Unity's SendMessageUpwards on an ancestor component.
            SendMessageUpwards("Goto", helpVO);
        }

        public void ClickDesc()
        {
            if (IsBodyVisible())
            {
                HideBody();
            }
            else
            {
                ShowBody();
            }      
        }

        /// <summary>
        /// Clicking the body only expands it; collapsing is done through ClickDesc.
        /// </summary>
        public void OnClickBody()
        {
            if (IsBodyVisible())
            {
                return;
            }
            ShowBody();
        }

        void ShowBody()
        {
            desc.gameObject.SetActive(false);
            body.SetActive(true);
        }

        void HideBody()
        {
            body.SetActive(false);
            desc.gameObject.SetActive(true);
            // The collapsed label gets its detail text in SetData and on collapse.
            lblDesc.text = helpVO.detail;
        }

        bool IsBodyVisible()
        {
            // The body's active state decides which way ClickDesc toggles.
            return body.gameObject.activeSelf;
        }
    }
}
