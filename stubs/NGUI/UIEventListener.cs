// Stand-in for the NGUI UI kit's UIEventListener: plain delegates run by the UI events that reach
// its GameObject.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    /// <summary>The listener of go, added where it has none.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }

    protected virtual void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }
}
