/*
 * Shows a transport message: the summary as its title, the formatted transport time, a hidden
 * coordinate link, and the resource box in its transport style.
 */
using System;

using SELSAVIO;
using UnityEngine;

using GKClient;

public class TransportListItem : ViewListItem
{
    public static string TypeName = "TransportListItem";
    public UILabel lblTitle;
    public UILabel lblTime;
    public LinkButton linkCoord;
    public ResourceReport resource;

    public override string Type
    {
        get { return TransportListItem.TypeName; }
    }

    public void Awake()
    {

    }

    public void SetData(TransportContent transportContent)
    {
        this.lblTitle.text = transportContent.summary;
        this.linkCoord.gameObject.SetActive(false);
        this.lblTime.text = transportContent.formatTransportTime();
        this.resource.SetData(transportContent);
    }
}
