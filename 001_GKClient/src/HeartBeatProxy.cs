/*
 * Drives the client's periodic checks from BestHTTP's heartbeat loop: it subscribes on register,
 * unsubscribes on remove, and on each callback runs a fixed series of city, map, buff, monster,
 * network, rank, fog, data-reload and push-notification checks at most about once per second.
 */
using BestHTTP.Extensions;
using SELSAVIO;
using GKClient;
using System;
using UnityEngine;

public class HeartBeatProxy : SELSAVIO.MVC.Proxy, BestHTTP.Extensions.IHeartbeat
{
    public new const string NAME = "HeartBeatProxy";

    public HeartBeatProxy()
        : base(NAME) { }

    public override void OnRegister()
    {
        BestHTTP.HTTPManager.Heartbeats.Subscribe(this);
    }

    public override void OnRemove()
    {
        BestHTTP.HTTPManager.Heartbeats.Unsubscribe(this);
    }

    public void OnHeartbeatUpdate(TimeSpan diff)
    {
        float curTime = Time.time;
        // Throttles on Unity's Time.time rather than the diff argument; since the stored time
        // starts at 0, the first run waits until Time.time passes 1 second, and any gap above 1 in
        // either direction triggers a run.
        if (Mathf.Abs(curTime - _lastHeartBeat) > 1)
        {
            CityProxy.Instance.CheckResources();
            MapProxy.Instance.UpdateMarchLines();
            CityProxy.Instance.CheckWorkers();
            BuffProxy.Instance.CheckWorkers();
            MonsterProxy.Instance.CheckMonsterProgress();
            CityProxy.Instance.CheckDefense();
            SocketProxy.Instance.CheckNetSignal();
            RankProxy.Instance.HandleCountDown();
            MapFogProxy.Instance.UpdatePoint();
            MapFogProxy.Instance.UpdateExplorePoint();
            ResetDataSystem.instance.CheckDataReload();
            PushNotificationProxy.Instance.CheckPushNotification();
            _lastHeartBeat = curTime;
        }
    }

    public static HeartBeatProxy Instance
    {
        get { return SELSAVIO.MVC.Facade.Instance.RetrieveProxy(NAME) as HeartBeatProxy; }
    }

    private float _lastHeartBeat = 0;
}
