/*
 * Carries everything an alert dialog needs: text, buttons, icons, alignment and callbacks. flag
 * combines the button bits below, and a blank confirm label falls back to the localised
 * "common.ok" text.
 */
using System;
using GKClient;
using SELSAVIO;
using SELSAVIO.I18N;

namespace GKClient {
    public class AlertVO : GKClientVO
    {
        /// <summary>
        /// Powers of two so they can be combined, e.g. CONFIRM_BIT | CANCEL_BIT gives 6.
        /// </summary>
        public const int NO_BUTTON_BIT = 1;
        public const int CONFIRM_BIT = 2;
        public const int CANCEL_BIT = 4;
      
        
        public int flag;
        public string title;
        public string desc;
        public string confirmLabel;
        public string cancelLabel;
        public Action confirmCallBack;
        public Action cancelCallback;
        public ALERT_LEVEL level;
        public NGUIText.Alignment alignment;
        public string confirmIcon;
        public string cancelIcon; 
        public AlertVO(string desc, string title = "", ALERT_LEVEL alertLevel = ALERT_LEVEL.NOTICE, int flag = CONFIRM_BIT,
            string confirmLabel = "", Action confirmCallback = null, Action cancelCallback = null, 
            string cancelLabel = "" , NGUIText.Alignment alignment = NGUIText.Alignment.Center,
            string confirmIcon = "" , string cancelIcon = "" )
        {
            this.desc = desc;
            this.title = title;
            this.flag = flag;
            this.confirmLabel = string.IsNullOrEmpty(confirmLabel) ? I18n.T("common.ok") : confirmLabel;
            // Unlike the confirm label, an empty cancel label stays empty.
            this.cancelLabel = cancelLabel;
            this.confirmCallBack = confirmCallback;
            this.cancelCallback = cancelCallback;
            this.level = alertLevel;
            this.alignment = alignment;
            this.confirmIcon = confirmIcon;
            this.cancelIcon = cancelIcon;
        }

    }
}
