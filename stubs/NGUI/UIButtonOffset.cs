// Stand-in for the NGUI UI kit's UIButtonOffset: moves a button by a small offset while it is
// pressed, back to its resting place when released.
using UnityEngine;

public class UIButtonOffset : MonoBehaviour
{
    public Vector3 pressed = new Vector3(2f, -2f, 0f);
    /// <summary>Whether the resting place was taken; cleared, the next press takes it anew.</summary>
    public bool mStarted;

    private Vector3 mPos;

    protected virtual void OnPress(bool isPressed)
    {
        if (!enabled) return;
        if (!mStarted)
        {
            mStarted = true;
            mPos = transform.localPosition;
        }
        transform.localPosition = isPressed ? mPos + pressed : mPos;
    }
}
