/*
 * Notification posted under the HUD name that carries a message string, set once in the
 * constructor and read through Message.
 */
using UnityEngine;
using SELSAVIO.MVC;

public class HUDNotification : Notification
{
    public const string HUD = "ShowHudNotication";

    private string _message;
    public HUDNotification(string message) : base(HUD)
    {
        _message = message;
    }

    public string Message
    {
        get
        {
            return _message;
        }
    }
}
