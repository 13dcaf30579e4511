using UnityEngine;

/// <summary>
/// The head of a GKWindow: its title, the back button (shown while the window has a page to go
/// back to) and the close button, which step back in or close the window.
/// </summary>
public class GKHead : MonoBehaviour
{
    public UILabel lblTitle;
    public UISprite bg;
    public UIButton backButton;
    public UIButton closeButton;

    private void Start()
    {
        GKWindow window = GetComponentInParent<GKWindow>();
        if (window == null)
        {
            return;
        }
        if (backButton != null)
        {
            UIEventListener.Get(backButton.gameObject).onClick = go => window.OnBack();
        }
        if (closeButton != null)
        {
            UIEventListener.Get(closeButton.gameObject).onClick = go => window.OnClose();
        }
    }

    public string title
    {
        get { return lblTitle != null ? lblTitle.text : null; }
        set
        {
            if (lblTitle != null)
            {
                lblTitle.text = value;
            }
        }
    }

    public void SetSize(int width, int height)
    {
        if (bg != null)
        {
            bg.width = width;
        }
    }

    public void ShowBackButton()
    {
        if (backButton != null)
        {
            backButton.gameObject.SetActive(true);
        }
    }

    public void HideBackButton()
    {
        if (backButton != null)
        {
            backButton.gameObject.SetActive(false);
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
