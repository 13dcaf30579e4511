/*
 * Shows one resource line of a report: the title, then the lost amount with comma grouping after
 * the prefix the caller passes. The Arabic build converts only the number and switches off the
 * label's own RTL conversion.
 */
using UnityEngine;
using SELSAVIO;

using System;
using GKClient;
public class ReportResourceItem : MonoBehaviour {
    public UILabel lblTitle;
    public UILabel lblNumber;

    public void Awake()
    {
        this.lblNumber.color = Color.white;
    }
    public void SetData(ReportResourceVO vo,string prefix)
    {
        this.lblTitle.text = vo.title;
        if(SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
        {
            this.lblNumber.rtlConvert = false;
            this.lblNumber.text = prefix + GKRTL.Convert(vo.lost.FormatWithComma());
        }
        else
        {
            this.lblNumber.text = prefix + vo.lost.FormatWithComma();
        }
    }
}
