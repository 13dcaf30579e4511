/*
 * Show and Hide both activate the mask, then play its TweenAlpha from 0 to 0.5 over 0.5 s, forward
 * to show or reversed to hide.
 */
using UnityEngine;

public class GKFrameMask : GKUI
{
    public void Show()
    {
        gameObject.SetActive(true);

        MaskTweenAlpha(true);
    }

    public void Hide()
    {
        MaskTweenAlpha(false);
    }

    private void MaskTweenAlpha(bool fadein)
    {
        gameObject.SetActive(true);

        TweenAlpha ta = GetComponent<TweenAlpha>();
        ta.duration = 0.5f;
        ta.from = 0.0f;
        ta.to = 0.5f;
        ta.Play(fadein);
    }
}
