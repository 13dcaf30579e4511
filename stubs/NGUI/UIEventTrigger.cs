// Stand-in for the NGUI UI kit's UIEventTrigger: runs an EventDelegate list on the UI events that
// reach its GameObject.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    protected virtual void OnClick()
    {
        EventDelegate.Execute(onClick);
    }
}
