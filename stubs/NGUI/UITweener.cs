// Stand-in for the NGUI UI kit's UITweener: the base of the tweens. Once started it moves its
// value from "from" to "to" over duration seconds of the engine's frame time, after delay; plays
// once, in a loop or ping-pong; runs onFinished when a single play ends, then turns itself off.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    /// <summary>The play directions, also reachable as UITweener.Direction.</summary>
    public static class Direction
    {
        public const AnimationOrTween.Direction Forward = AnimationOrTween.Direction.Forward;
        public const AnimationOrTween.Direction Reverse = AnimationOrTween.Direction.Reverse;
    }

    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    /// <summary>Shapes the move over time (its value at the time's fraction); null: a straight line.</summary>
    public AnimationCurve animationCurve;

    private float mFactor;
    private float mAmountPerDelta = 1000f;
    private bool mStarted;
    private float mDelayLeft;

    /// <summary>The way it plays now, or last played.</summary>
    public AnimationOrTween.Direction direction
    {
        get { return amountPerDelta < 0f ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; }
    }

    /// <summary>How far along it is, from 0 ("from") to 1 ("to").</summary>
    public float tweenFactor
    {
        get { return mFactor; }
        set { mFactor = Mathf.Clamp01(value); Sample(mFactor, false); }
    }

    private float amountPerDelta
    {
        get
        {
            float speed = duration > 0f ? 1f / duration : 1000f;
            if (Mathf.Abs(mAmountPerDelta) != speed) mAmountPerDelta = mAmountPerDelta < 0f ? -speed : speed;
            return mAmountPerDelta;
        }
    }

    public void Play()
    {
        Play(true);
    }

    /// <summary>Plays forward (true) or back, from where it stands.</summary>
    public void Play(bool forward)
    {
        float speed = Mathf.Abs(amountPerDelta);
        mAmountPerDelta = forward ? speed : -speed;
        enabled = true;
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>Goes back to the start of the current direction and waits its delay again.</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = amountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    /// <summary>Runs callback when a single play ends.</summary>
    public void AddOnFinished(EventDelegate.Callback callback)
    {
        onFinished.Add(new EventDelegate(callback));
    }

    /// <summary>Gets or adds the T of go and starts it from its beginning, over duration (the
    /// caller sets from and to).</summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.style = Style.Once;
        comp.delay = 0f;
        comp.duration = duration;
        comp.mStarted = false;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
        comp.enabled = true;
        return comp;
    }

    protected virtual void Update()
    {
        float delta = Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= delta;
            if (mDelayLeft > 0f) return;
            delta = -mDelayLeft;
        }

        mFactor += amountPerDelta * delta;
        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= (float)System.Math.Floor(mFactor);
            else if (mFactor < 0f) mFactor += (float)System.Math.Ceiling(-mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - (float)System.Math.Floor(mFactor));
                mAmountPerDelta = -mAmountPerDelta;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= (float)System.Math.Floor(mFactor);
                mAmountPerDelta = -mAmountPerDelta;
            }
        }

        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    /// <summary>Sets the value at a factor from 0 to 1.</summary>
    public void Sample(float factor, bool isFinished)
    {
        factor = Mathf.Clamp01(factor);
        OnUpdate(animationCurve != null ? animationCurve.Evaluate(factor) : factor, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}
