/*
 * Notification posted under the SHOW name that carries a frame id, a content id, a style id and a
 * data object, all read-only.
 */
using UnityEngine;
using SELSAVIO.MVC;

public class ShowFrameNotication : Notification
{
    public const string SHOW = "ShowFrameNotication";
    private string _id;
    private string _styleId;
    private string _contentId;
    private object _data;

    /// <summary>
    /// The arguments are id, contentId, data, styleId, an order different from that of the fields,
    /// so positional calls must follow it.
    /// </summary>
    public ShowFrameNotication(string id,string contentId, object data,string styleId) : base(SHOW)
    {
        _id = id;
        _contentId = contentId;
        _data = data;
        _styleId = styleId;
    }

    public string ID
    {
        get
        {
            return _id;
        }
    }

    public string StyleID
    {
        get
        {
            return _styleId;
        }
    }

    public object Data
    {
        get
        {
            return _data;
        }
    }

    public string ContentId
    {
        get
        {
            return _contentId;
        }
    }
}
