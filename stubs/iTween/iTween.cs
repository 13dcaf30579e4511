// Stand-in for the iTween plug-in, not the plug-in: ValueTo puts a component on the GameObject
// that moves a number from "from" to "to" over "time" after "delay" on the engine's frame loop,
// sends it each frame to the "onupdate" method (on "onupdatetarget", else that GameObject), then
// calls "oncomplete" (on "oncompletetarget", else that GameObject) and removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }

    public enum LoopType { none }

    Hashtable m_Args;
    float m_From;
    float m_To;
    float m_Time;
    float m_Delay;
    float m_Elapsed;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.m_Args = args;
        tween.m_From = Convert.ToSingle(args["from"]);
        tween.m_To = Convert.ToSingle(args["to"]);
        tween.m_Time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.m_Delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
            Destroy(tween);
    }

    public static void StopByName(GameObject target, string name)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            if (tween.m_Args != null && Equals(tween.m_Args["name"], name))
                Destroy(tween);
        }
    }

    void Update()
    {
        if (m_Args == null)
            return;
        m_Elapsed += Time.deltaTime;
        if (m_Elapsed < m_Delay)
            return;
        float t = m_Time <= 0f ? 1f : Mathf.Clamp01((m_Elapsed - m_Delay) / m_Time);
        Send("onupdate", "onupdatetarget", m_From + (m_To - m_From) * t);
        if (t < 1f)
            return;
        Hashtable args = m_Args;
        m_Args = null;
        Destroy(this);
        if (args.ContainsKey("oncomplete"))
            Target(args, "oncompletetarget").SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
    }

    void Send(string method, string target, float value)
    {
        if (m_Args.ContainsKey(method))
            Target(m_Args, target).SendMessage((string)m_Args[method], value, SendMessageOptions.DontRequireReceiver);
    }

    GameObject Target(Hashtable args, string key)
    {
        return args.ContainsKey(key) ? (GameObject)args[key] : gameObject;
    }
}
