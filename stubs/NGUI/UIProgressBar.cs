// Stand-in for the NGUI UI kit's UIProgressBar: a value from 0 to 1 shown by its foreground
// widget (the fill of a filled sprite; the widget keeps its full size) and its thumb's place
// along it. Each change of value runs the onChange list.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public UIWidget foregroundWidget;
    public UIWidget backgroundWidget;
    public Transform thumb;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float old = mValue;
            mValue = Mathf.Clamp01(value);
            ForceUpdate();
            if (mValue != old) EventDelegate.Execute(onChange);
        }
    }

    private void ForceUpdate()
    {
        UIBasicSprite fill = foregroundWidget as UIBasicSprite;
        if (fill != null && fill.type == UIBasicSprite.Type.Filled) fill.fillAmount = mValue;
        UIWidget track = foregroundWidget != null ? foregroundWidget : backgroundWidget;
        if (thumb != null && track != null)
        {
            Vector4 r = track.localRect;
            Vector3 pos = thumb.localPosition;
            pos.x = track.transform.localPosition.x + r.x + r.z * mValue;
            thumb.localPosition = pos;
        }
    }
}
