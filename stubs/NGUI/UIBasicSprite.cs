// Stand-in for the NGUI UI kit's UIBasicSprite: the base of the image widgets (UISprite,
// UI2DSprite, UITexture), keeping how the image would be drawn: type, flip, fill.
using UnityEngine;

public class UIBasicSprite : UIWidget
{
    public enum Type
    {
        Simple,
        Filled,
    }

    public enum Flip
    {
        Nothing,
        Horizontally,
        Vertically,
    }

    public enum FillDirection
    {
        Radial360,
    }

    public Type type = Type.Simple;
    public Flip flip = Flip.Nothing;
    public FillDirection fillDirection = FillDirection.Radial360;
    public bool invert;

    [SerializeField] private float mFillAmount = 1f;

    /// <summary>The part shown of a filled image, from 0 to 1.</summary>
    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}
