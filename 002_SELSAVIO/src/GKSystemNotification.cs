/*
 * Notification that carries an error text under the fixed SYSTEM_ERROR_MSG name; Signal and
 * GKEventDescriptor send it when a handler throws.
 */
using UnityEngine;
using SELSAVIO.MVC;

public class GKSystemNotification : Notification
{
    public const string SYSTEM_ERROR_MSG = "SYSTEM_ERROR_MSG";
    public string err;

    public GKSystemNotification(string error) : base(SYSTEM_ERROR_MSG) {
        this.err = error;
    }
}
