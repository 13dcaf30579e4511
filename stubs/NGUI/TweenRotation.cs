// Stand-in for the NGUI UI kit's TweenRotation: tweens its object's local rotation, given as
// Euler angles in degrees.
using UnityEngine;

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localRotation = Quaternion.Euler(from * (1f - factor) + to * factor);
    }
}
