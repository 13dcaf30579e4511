/*
 * Tags a scene object with an ID for tutorial highlighting. On Refresh it hooks one cached click
 * delegate onto the nearest collider's UIEventTrigger, and that delegate reports clicks to
 * TutorialView.Instance.
 */
using System;
using UnityEngine;

public class TutorialHighlightTargetMarker : MonoBehaviour
{
    public string ID;
    private EventDelegate m_onClickEventTrigger;

    protected void RaiseTutorialClick (bool isPressClick = false)
    {
        TutorialView.Instance.OnClickHighlightTargetMarker(this, isPressClick);
    }

    public EventDelegate OnClickEventTrigger {
        get {
            // The delegate is created once and reused, so Refresh can tell whether this exact
            // delegate is already in onClick.
            if (m_onClickEventTrigger == null) {
                m_onClickEventTrigger = new EventDelegate (() => {
                    RaiseTutorialClick();
                });
            }
            return m_onClickEventTrigger;
        }
    }
	
    public Collider Collider { get {  
        Collider col = GetComponentInChildren<Collider>();
        
        // A collider on this object or its children wins, and the parent chain is searched only
        // when none is found.
        return col == null ? GetComponentInParent<Collider>() : col; } }
    
    public virtual void Refresh()
    {
        Collider col = Collider;
        
        if (col == null)
        {
            return;
        }
        
        UIEventTrigger trigger = col.GetComponent<UIEventTrigger>();

        if (trigger == null)
        {
            trigger = col.gameObject.AddComponent<UIEventTrigger>();
        }

        EventDelegate triggerDelegate = OnClickEventTrigger;
        
        if (!trigger.onClick.Contains(triggerDelegate))
        {
            trigger.onClick.Add(triggerDelegate);
        }
    }
}
