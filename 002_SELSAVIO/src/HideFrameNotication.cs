/*
 * Notification posted under the HIDE name that carries a frame id, set once in the constructor and
 * read through ID.
 */
using UnityEngine;
using SELSAVIO.MVC;

public class HideFrameNotication : Notification 
{
    public const string HIDE = "HideFrameNotication";

    private string _id;
    public HideFrameNotication(string id) : base(HIDE)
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
