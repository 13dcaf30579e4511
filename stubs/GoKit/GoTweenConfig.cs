// Stand-in for the GoKit tween library, not the library: what a tween changes (transform values,
// a named float or int member of any object, a renderer's material colour), its ease, delay,
// iterations and complete handler.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class GoTweenConfig
{
    internal readonly List<GoTweenProperty> properties = new List<GoTweenProperty>();
    internal float delay;
    internal int iterations = 1;
    internal GoEaseType easeType = GoEaseType.Linear;
    internal Action<AbstractGoTween> onCompleteHandler;

    public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false)
    {
        return add(t => ((Transform)t).localPosition, (t, v) => ((Transform)t).localPosition = v, endValue, isRelative);
    }

    public GoTweenConfig localRotation(Quaternion endValue, bool isRelative = false)
    {
        return add(t => ((Transform)t).localEulerAngles, (t, v) => ((Transform)t).localEulerAngles = v, endValue.eulerAngles, isRelative);
    }

    public GoTweenConfig rotation(Vector3 endValue, bool isRelative = false)
    {
        return add(t => ((Transform)t).eulerAngles, (t, v) => ((Transform)t).eulerAngles = v, endValue, isRelative);
    }

    public GoTweenConfig scale(float endValue, bool isRelative = false)
    {
        return scale(new Vector3(endValue, endValue, endValue), isRelative);
    }

    public GoTweenConfig scale(Vector3 endValue, bool isRelative = false)
    {
        return add(t => ((Transform)t).localScale, (t, v) => ((Transform)t).localScale = v, endValue, isRelative);
    }

    /// <summary>
    /// Unlike GoKit, which sets the colour named by colorName on the material, this stub ignores
    /// colorName and always tweens Material.color.
    /// </summary>
    public GoTweenConfig materialColor(Color endValue, string colorName = "_Color")
    {
        properties.Add(new GoTweenProperty(
            t => Material(t).color,
            (start, end, f) => Color.Lerp((Color)start, (Color)end, f),
            (t, v) => Material(t).color = (Color)v,
            endValue, null));
        return this;
    }

    public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false)
    {
        properties.Add(new GoTweenProperty(
            t => Convert.ToSingle(Member(t, propertyName).Get(t)),
            (start, end, f) => (float)start + ((float)end - (float)start) * f,
            (t, v) => Member(t, propertyName).Set(t, v),
            endValue, isRelative ? (Func<object, object, object>)((s, e) => (float)s + (float)e) : null));
        return this;
    }

    public GoTweenConfig intProp(string propertyName, int endValue, bool isRelative = false)
    {
        properties.Add(new GoTweenProperty(
            t => Convert.ToInt32(Member(t, propertyName).Get(t)),
            (start, end, f) => (int)Math.Round((int)start + ((int)end - (int)start) * f),
            (t, v) => Member(t, propertyName).Set(t, v),
            endValue, isRelative ? (Func<object, object, object>)((s, e) => (int)s + (int)e) : null));
        return this;
    }

    public GoTweenConfig setEaseType(GoEaseType easeType)
    {
        this.easeType = easeType;
        return this;
    }

    public GoTweenConfig setIterations(int iterations)
    {
        this.iterations = iterations;
        return this;
    }

    public GoTweenConfig setDelay(float seconds)
    {
        delay = seconds;
        return this;
    }

    public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete)
    {
        onCompleteHandler = onComplete;
        return this;
    }

    GoTweenConfig add(Func<object, Vector3> get, Action<object, Vector3> set, Vector3 endValue, bool isRelative)
    {
        properties.Add(new GoTweenProperty(
            t => get(t),
            (start, end, f) => Vector3.Lerp((Vector3)start, (Vector3)end, f),
            (t, v) => set(t, (Vector3)v),
            endValue, isRelative ? (Func<object, object, object>)((s, e) => (Vector3)s + (Vector3)e) : null));
        return this;
    }

    static Material Material(object target)
    {
        return ((Component)target).GetComponent<Renderer>().material;
    }

    /// <summary>
    /// The public property or field of that name on the target, set with the member's own type.
    /// </summary>
    static GoTweenMember Member(object target, string name)
    {
        PropertyInfo property = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
        if (property != null)
            return new GoTweenMember(t => property.GetValue(t, null), (t, v) => property.SetValue(t, Convert.ChangeType(v, property.PropertyType), null));
        FieldInfo field = target.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
        if (field == null)
            throw new MissingMemberException(target.GetType().Name, name);
        return new GoTweenMember(field.GetValue, (t, v) => field.SetValue(t, Convert.ChangeType(v, field.FieldType)));
    }

    /// <summary>
    /// Only CircIn, CircOut, CircInOut and CubicOut have curves here. Every other ease type takes
    /// the default case and runs linear, unlike GoKit, which gives each ease type its own curve.
    /// </summary>
    internal static float Ease(GoEaseType easeType, float t)
    {
        t = Mathf.Clamp01(t);
        switch (easeType)
        {
            case GoEaseType.CircIn:
                return 1f - (float)Math.Sqrt(1f - t * t);
            case GoEaseType.CircOut:
                return (float)Math.Sqrt(1f - (t - 1f) * (t - 1f));
            case GoEaseType.CircInOut:
                return t < 0.5f ? (1f - (float)Math.Sqrt(1f - 4f * t * t)) / 2f : ((float)Math.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f)) + 1f) / 2f;
            case GoEaseType.CubicOut:
                return 1f - (1f - t) * (1f - t) * (1f - t);
            default:
                return t;
        }
    }
}

class GoTweenMember
{
    public readonly Func<object, object> Get;
    public readonly Action<object, object> Set;

    public GoTweenMember(Func<object, object> get, Action<object, object> set)
    {
        Get = get;
        Set = set;
    }
}

/// <summary>
/// One value that a tween moves: read at the tween's first step, then set between its start and
/// its end (the end added to the start where it is relative).
/// </summary>
class GoTweenProperty
{
    readonly Func<object, object> m_Get;
    readonly Func<object, object, float, object> m_Lerp;
    readonly Action<object, object> m_Set;
    readonly object m_EndValue;
    readonly Func<object, object, object> m_Relative;
    object m_Target;
    object m_Start;
    object m_End;

    public GoTweenProperty(Func<object, object> get, Func<object, object, float, object> lerp, Action<object, object> set, object endValue, Func<object, object, object> relative)
    {
        m_Get = get;
        m_Lerp = lerp;
        m_Set = set;
        m_EndValue = endValue;
        m_Relative = relative;
    }

    public GoTweenProperty CopyFor(object target)
    {
        return new GoTweenProperty(m_Get, m_Lerp, m_Set, m_EndValue, m_Relative) { m_Target = target };
    }

    public void Prepare()
    {
        m_Start = m_Get(m_Target);
        m_End = m_Relative == null ? m_EndValue : m_Relative(m_Start, m_EndValue);
    }

    public void Apply(float t)
    {
        m_Set(m_Target, m_Lerp(m_Start, m_End, t));
    }
}
