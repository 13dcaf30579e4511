using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Counts a number from one value to another over the frame loop, on a label's object: set gives
/// the run, play starts it. Each step writes Value to the label, then runs onChange (where the
/// owner formats it, as WheelGame.OnJackpotChange does).
/// </summary>
public class TweenNumber : UITweener
{
    public int from;
    public int to;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    int value;

    public int Value
    {
        get { return value; }
    }

    public void set(int from, int to, float duration)
    {
        this.from = from;
        this.to = to;
        this.duration = duration;
    }

    public void play()
    {
        style = Style.Once;
        ResetToBeginning();
        PlayForward();
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = isFinished ? to : from + (int)System.Math.Round(((long)to - from) * (double)factor);
        UILabel label = GetComponent<UILabel>();
        if (label != null)
            label.text = value.ToString();
        EventDelegate.Execute(onChange);
    }
}
