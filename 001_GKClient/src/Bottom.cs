/*
 * Raises arrow and chat events when OnArrow and OnChat are called, mirrors the arrow's parent
 * horizontally for the Arabic build, and toggles a bookmark together with its search button.
 */
using UnityEngine;
using SELSAVIO;
using System;

public class Bottom : MonoBehaviour
{

    public event Action OnArrowClickHandler;
    public event Action OnChatClckHandler;

    public UnityEngine.GameObject arrowGroup;
    public UnityEngine.GameObject arrow;
    public UILabel lblDistance;

    public GameObject bookmark;
    public UILabel lblCoord;
    public BottomChatView bottemChatView;

	void Awake() {
        if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
        {
            arrow.transform.parent.localScale = new Vector3(-1, 1, 1);
        }
	}

    public void OnArrow()
    {
        if (OnArrowClickHandler != null)
        {
            OnArrowClickHandler();
        }
    }

    public void OnChat()
    {
        if (OnChatClckHandler != null)
        {
            OnChatClckHandler();
        }
    }

    public void SetBookMark(bool isActive)
    {
        // Compares against activeInHierarchy, so nothing changes when the bookmark already
        // matches; the child btnSearch is always toggled along with it.
        if (isActive != bookmark.activeInHierarchy)
        {
            bookmark.SetActive(isActive);
            bookmark.transform.Find("btnSearch").gameObject.SetActive(isActive);

        }
    }
}
