// Stand-in for the GoKit tween library, not the library: Go runs the tweens that it was handed on
// the engine's frame loop (its own GameObject's Update, with Time.deltaTime) and drops them once
// they complete.
using System.Collections.Generic;
using UnityEngine;

public class Go : MonoBehaviour
{
    static Go s_Instance;
    readonly List<AbstractGoTween> m_Tweens = new List<AbstractGoTween>();

    static Go instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new GameObject("GoKit").AddComponent<Go>();
                DontDestroyOnLoad(s_Instance.gameObject);
            }
            return s_Instance;
        }
    }

    public static GoTween to(object target, float duration, GoTweenConfig config)
    {
        var tween = new GoTween(target, duration, config);
        addTween(tween);
        return tween;
    }

    internal static void addTween(AbstractGoTween tween)
    {
        if (!instance.m_Tweens.Contains(tween))
            instance.m_Tweens.Add(tween);
    }

    public static void removeTween(AbstractGoTween tween)
    {
        if (s_Instance != null)
            s_Instance.m_Tweens.Remove(tween);
        tween.pause();
    }

    public static void killAllTweensWithTarget(object target)
    {
        if (s_Instance == null)
            return;
        foreach (AbstractGoTween tween in s_Instance.m_Tweens.ToArray())
        {
            var goTween = tween as GoTween;
            if (goTween != null && Equals(goTween.target, target))
                removeTween(tween);
        }
    }

    /// <summary>
    /// Every tween here advances only in this Update by Time.deltaTime, whereas the GoKit library
    /// can also run a tween in LateUpdate or FixedUpdate, as its update type asks.
    /// </summary>
    void Update()
    {
        foreach (AbstractGoTween tween in m_Tweens.ToArray())
        {
            if (tween.update(Time.deltaTime))
                m_Tweens.Remove(tween);
        }
    }
}

public enum GoEaseType
{
    Linear,
    CircIn,
    CircOut,
    CircInOut,
    CubicOut
}
