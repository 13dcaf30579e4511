/*
 * The constructor picks the name: with tips it posts SHOW_TRANSFER_ICON, and with no arguments it
 * posts HIDE_TRANSFER_ICON and tips stays null.
 */
using UnityEngine;
using SELSAVIO.MVC;


public class TransferIconNotification : Notification
{	
	public static string SHOW_TRANSFER_ICON = "show_transfer_icon";
	public static string HIDE_TRANSFER_ICON = "hide_transfer_icon";

	public TransferIconNotification(string tips):base(SHOW_TRANSFER_ICON)
	{
		this.tips = tips;
	}

    public TransferIconNotification():base(HIDE_TRANSFER_ICON)
    {

    }

	public string tips;
}
