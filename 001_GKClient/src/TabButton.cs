using UnityEngine;

/// <summary>
/// One tab of a TabNavigation: a toggle with a title, sized by Width and Height (its background
/// and collider follow), with a badge showing a count (SetFlag).
/// </summary>
public class TabButton : MonoBehaviour
{
    /// <summary>
    /// What an overlaid tab shares with its neighbour.
    /// </summary>
    public const int OVERLAY = 68;

    public UILabel lblTitle;
    public UIToggle toggle;
    public UISprite bg;
    public UISprite checkSprite;
    public GameObject flag;
    public UILabel lblFlag;

    public bool isOverlay;
    public bool isHorizontal = true;

    private int width;
    private int height;

    public int Width
    {
        get { return width; }
        set
        {
            width = value;
            Resize();
        }
    }

    public int Height
    {
        get { return height; }
        set
        {
            height = value;
            Resize();
        }
    }

    private void Awake()
    {
        if (width == 0 && bg != null)
        {
            width = bg.width;
        }
        if (height == 0 && bg != null)
        {
            height = bg.height;
        }
    }

    public int OverlayWidth()
    {
        return isOverlay ? Width - OVERLAY : Width;
    }

    public int OverlayHeight()
    {
        return isOverlay ? Height - OVERLAY : Height;
    }

    /// <summary>
    /// Shows the badge with count, or hides it for 0 or less.
    /// </summary>
    public void SetFlag(int count)
    {
        if (flag != null)
        {
            flag.SetActive(count > 0);
        }
        if (lblFlag != null)
        {
            lblFlag.text = count.ToString();
        }
    }

    /// <summary>
    /// Depths of an unselected tab: its dark cover over the background.
    /// </summary>
    public void setDepth1(int depth)
    {
        SetDepth(depth, depth + 1);
    }

    /// <summary>
    /// Depths of the selected tab: the check sprite with the background.
    /// </summary>
    public void setDepth2(int depth)
    {
        SetDepth(depth, depth);
    }

    private void SetDepth(int bgDepth, int checkDepth)
    {
        if (bg != null)
        {
            bg.depth = bgDepth;
        }
        if (checkSprite != null)
        {
            checkSprite.depth = checkDepth;
        }
        if (lblTitle != null)
        {
            lblTitle.depth = bgDepth + 1;
        }
    }

    private void Resize()
    {
        if (bg != null)
        {
            if (width > 0)
            {
                bg.width = width;
            }
            if (height > 0)
            {
                bg.height = height;
            }
        }
        BoxCollider box = GetComponent<BoxCollider>();
        if (box != null)
        {
            Vector3 size = box.size;
            if (width > 0)
            {
                size.x = width;
            }
            if (height > 0)
            {
                size.y = height;
            }
            box.size = size;
        }
    }
}
