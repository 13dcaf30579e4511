// Stand-in for the GoKit tween library, not the library: a tween's clock. It runs forward or
// backward through its delay and its iterations (-1: for ever), applies itself at each step, and
// calls its update and complete handlers; a completed tween reached its end (or, played backwards,
// its start).
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class AbstractGoTween
{
    protected float delay;
    protected int iterations = 1;
    protected float elapsed;
    bool m_Paused;
    Action<AbstractGoTween> m_OnUpdate;
    Action<AbstractGoTween> m_OnComplete;

    public bool isReversed { get; private set; }

    /// <summary>
    /// The length of one iteration.
    /// </summary>
    public abstract float duration { get; }

    public float totalDuration
    {
        get { return iterations < 0 ? float.PositiveInfinity : delay + duration * iterations; }
    }

    public AbstractGoTween setOnUpdateHandler(Action<AbstractGoTween> onUpdate)
    {
        m_OnUpdate = onUpdate;
        return this;
    }

    public AbstractGoTween setOnCompleteHandler(Action<AbstractGoTween> onComplete)
    {
        m_OnComplete = onComplete;
        return this;
    }

    public void play()
    {
        m_Paused = false;
        Go.addTween(this);
    }

    public void pause()
    {
        m_Paused = true;
    }

    public void playForward()
    {
        isReversed = false;
        play();
    }

    public void playBackwards()
    {
        isReversed = true;
        if (elapsed <= 0f && iterations > 0)
            elapsed = totalDuration;
        play();
    }

    /// <summary>
    /// Moves the clock on by deltaTime; true once the tween has completed.
    /// </summary>
    internal bool update(float deltaTime)
    {
        if (m_Paused)
            return false;
        elapsed += isReversed ? -deltaTime : deltaTime;
        bool done = isReversed ? elapsed <= 0f : elapsed >= totalDuration;
        elapsed = Mathf.Clamp(elapsed, 0f, totalDuration);
        goTo(elapsed);
        if (m_OnUpdate != null)
            m_OnUpdate(this);
        if (!done)
            return false;
        m_Paused = true;
        if (m_OnComplete != null)
            m_OnComplete(this);
        return true;
    }

    /// <summary>
    /// Applies the tween at the time given from its start, delay included.
    /// </summary>
    internal void goTo(float time)
    {
        float active = time - delay;
        if (active < 0f || duration <= 0f)
        {
            applyAt(active < 0f ? 0f : duration);
            return;
        }
        if (iterations > 0 && active >= duration * iterations)
        {
            applyAt(duration);
            return;
        }
        applyAt(active % duration == 0f && active > 0f ? duration : active % duration);
    }

    /// <summary>
    /// Applies one iteration at the given time within it.
    /// </summary>
    protected abstract void applyAt(float iterationTime);
}

/// <summary>
/// Tweens the properties that its config names on one target.
/// </summary>
public class GoTween : AbstractGoTween
{
    readonly float m_Duration;
    readonly GoEaseType m_EaseType;
    readonly List<GoTweenProperty> m_Properties = new List<GoTweenProperty>();
    bool m_Prepared;

    public GoTween(object target, float duration, GoTweenConfig config)
    {
        this.target = target;
        m_Duration = duration;
        delay = config.delay;
        iterations = config.iterations;
        m_EaseType = config.easeType;
        foreach (GoTweenProperty property in config.properties)
            m_Properties.Add(property.CopyFor(target));
        if (config.onCompleteHandler != null)
            setOnCompleteHandler(config.onCompleteHandler);
    }

    public object target { get; private set; }

    public override float duration { get { return m_Duration; } }

    protected override void applyAt(float iterationTime)
    {
        if (!m_Prepared)
        {
            foreach (GoTweenProperty property in m_Properties)
                property.Prepare();
            m_Prepared = true;
        }
        float t = GoTweenConfig.Ease(m_EaseType, m_Duration <= 0f ? 1f : iterationTime / m_Duration);
        foreach (GoTweenProperty property in m_Properties)
            property.Apply(t);
    }
}

public class GoTweenCollectionConfig
{
    public int iterations = 1;

    public GoTweenCollectionConfig setIterations(int iterations)
    {
        this.iterations = iterations;
        return this;
    }
}

/// <summary>
/// Tweens that run on one clock, each from its own start time.
/// </summary>
public class GoTweenFlow : AbstractGoTween
{
    protected readonly List<KeyValuePair<float, AbstractGoTween>> tweens = new List<KeyValuePair<float, AbstractGoTween>>();

    public GoTweenFlow(GoTweenCollectionConfig config)
    {
        iterations = config.iterations;
    }

    public override float duration
    {
        get
        {
            float end = 0f;
            foreach (var entry in tweens)
                end = Mathf.Max(end, entry.Key + entry.Value.totalDuration);
            return end;
        }
    }

    public GoTweenFlow insert(float startTime, AbstractGoTween tween)
    {
        tweens.Add(new KeyValuePair<float, AbstractGoTween>(startTime, tween));
        return this;
    }

    protected override void applyAt(float iterationTime)
    {
        foreach (var entry in tweens)
            entry.Value.goTo(Mathf.Clamp(iterationTime - entry.Key, 0f, entry.Value.totalDuration));
    }
}

/// <summary>
/// Tweens that run one after the other.
/// </summary>
public class GoTweenChain : GoTweenFlow
{
    float m_End;

    public GoTweenChain(GoTweenCollectionConfig config) : base(config)
    {
    }

    public override float duration { get { return m_End; } }

    public GoTweenChain append(AbstractGoTween tween)
    {
        insert(m_End, tween);
        m_End += tween.totalDuration;
        return this;
    }

    public GoTweenChain appendDelay(float delay)
    {
        m_End += delay;
        return this;
    }
}
