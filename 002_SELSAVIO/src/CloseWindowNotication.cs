/*
 * Notification posted under the CLOSE name that carries the id of the window to close, exposed
 * read-only through ID.
 */
using UnityEngine;
using SELSAVIO.MVC;

public class CloseWindowNotication : Notification
{
    public const string CLOSE = "CloseWindowNotication";

    private string _id;
    public CloseWindowNotication(string id) : base(CLOSE)
    {
        _id = id;
    }

    public string ID
    {
        get
        {
            return _id;
        }
    }
}
