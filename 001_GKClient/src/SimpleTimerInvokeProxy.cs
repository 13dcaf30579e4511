/*
 * Runs delayed callbacks on a coarse tick of just over a second, driven by BestHTTP's heartbeat
 * while the proxy is registered. Each task holds a tick count that drops by one per tick and fires
 * once it is zero or below.
 */
using System;
using SELSAVIO.MVC;
using UnityEngine;
using System.Collections.Generic;
using BestHTTP.Extensions;

public class SimpleTimerInvokeProxy : Proxy, IHeartbeat
{
    public const string NAME = "SimpleTimerInvokeProxy";

    private float m_lastHeartBeat = 0.0f;
    private List<TimerTask> m_timerList = new List<TimerTask>();

    public SimpleTimerInvokeProxy()
        : base(NAME, null)
    {
        
    }

    public override void OnRegister()
    {
        BestHTTP.HTTPManager.Heartbeats.Subscribe(this);
    }

    public override void OnRemove()
    {
        BestHTTP.HTTPManager.Heartbeats.Unsubscribe(this);
    }

    public static SimpleTimerInvokeProxy Instance
    {
        get
        {
            return Facade.Instance.RetrieveProxy(NAME) as SimpleTimerInvokeProxy;
        }
    }

    public void OnHeartbeatUpdate(TimeSpan diff)
    {
        float now = Time.time;
        // Abs keeps ticks going even if Time.time falls below the stored value, and the strict > 1
        // keeps ticks more than a second apart.
        if (Mathf.Abs(now - m_lastHeartBeat) > 1)
        {
            // Fired tasks return true and are dropped in the same pass. AddTimerTask(3, cb) counts
            // 3 to 0 over three ticks and fires on the fourth; a count of 0 fires on the next
            // tick.
            m_timerList.RemoveAll((i) =>ExecuteCountDown(i));
            m_lastHeartBeat = now;
        }
    }

    public void AddTimerTask(int time, Action callback)
    {
        m_timerList.Add(new TimerTask() { m_count = time, m_callBack = callback});
    }

    private bool ExecuteCountDown(TimerTask Task)
    {
        if (Task.m_count <= 0)
        {
            Task.m_callBack();
            return true;
        }
        Task.m_count--;
        return false;
    }


    public void OnDispose()
    {
        base.Facade.RemoveProxy(ProxyName);
    }

}

public class TimerTask
{
    public int m_count;
    public Action m_callBack;

    public TimerTask()
    {
        
    }
}
