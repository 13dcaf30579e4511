/*
 * Sets an NGUI sprite to an inverted radial 360 fill on wake and shows progress as its fill
 * fraction, clamped to 0–1 and starting empty.
 */
using UnityEngine;

public class CircleProgress : MonoBehaviour
{
    public UISprite circle;

    public void Awake()
    {
        circle.type = UIBasicSprite.Type.Filled;
        circle.flip = UISprite.Flip.Nothing;

        circle.fillDirection = UIBasicSprite.FillDirection.Radial360;
        circle.invert = true;

        SetPercent(0f);
    }

    public void SetPercent(float percent)
    {
        circle.fillAmount = Mathf.Clamp01(percent);
    }
}
