// Stand-in for the NGUI UI kit's UIPlayTween: plays the tweens of a target object (its own by
// default), and of the target's children where includeChildren is set, from their beginning.
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public bool includeChildren;

    public void Play(bool forward)
    {
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
        foreach (UITweener tw in tweens)
        {
            tw.Play(forward);
            tw.ResetToBeginning();
        }
    }
}
