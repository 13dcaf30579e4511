/*
 * Scrolls a UILabel left until it sits one label width left of the origin, then jumps it to tail
 * and scrolls again, repeating until Stop. Speed is fixed at 60 units per second: a 300-wide label
 * starting at x 0 travels 300 units in 5 s. Each Play adds offset to tail.x again.
 */
using UnityEngine;

public class LoopText : MonoBehaviour
{
    public float wait;
    public UILabel label;
    public Vector3 head;
    public Vector3 tail;
    public float duration = 5f;
    public float offset = 5f;

    Vector3 pos;

    public void Play()
    {
        int width = label.width;
        Vector3 vPos = label.transform.localPosition;
        pos = new Vector3(-width, vPos.y, vPos.z);
        head = new Vector3(head.x, vPos.y, vPos.z);
        tail = new Vector3(tail.x + offset, vPos.y, vPos.z);
        duration = (Mathf.Abs(pos.x) + vPos.x) / 60f;
        Tween();
    }

    void Tween()
    {
        Go.to(label.transform, duration, new GoTweenConfig().localPosition(pos, false).setIterations(1)).setOnCompleteHandler(tween =>
        {
            // Every lap after the first starts from tail, so its duration uses tail.x in place of
            // the start position.
            label.transform.localPosition = tail;
            duration = (Mathf.Abs(pos.x) + tail.x) / 60f;
            Tween();
        });
    }

    public void Stop()
    {
        label.transform.localPosition = Vector3.zero;
        // The label is put back at zero before its running tweens are killed, so no further lap is
        // started.
        Go.killAllTweensWithTarget(label.transform);
    }
}
