/*
 * Raises OnInactivityTimeElapsed repeatedly once the first-time experience is complete, restarting
 * the countdown every frame while a window is open.
 */
using UnityEngine;
using System;
using SELSAVIO.MVC;
using GKClient;

[RegisterAttribute(typeof(SmallFTEMonitorMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class SmallFTEMonitor : MonoBehaviour {

  public event Action OnInactivityTimeElapsed;
  private int time = 5;

  void Start() {
    ResetInactivityTimer();
  }

  void Update() {
    if(MainGame.Instance.frame.HaveOpenWindows) ResetInactivityTimer();
  }

  private void ResetInactivityTimer() {
    if(PlayerProxy.Instance == null) {
      return;
    }
    if(!PlayerProxy.Instance.FTEComplete) {
      return;
    }
    CancelInvoke("RaiseOnInactivityTimerElapsed");
    InvokeRepeating("RaiseOnInactivityTimerElapsed",time, time);
  }

  private void RaiseOnInactivityTimerElapsed() {
	// After the first raise the delay drops from 5 to 2 seconds, but only timers restarted later
	// use it.
	time = 2;
    if(OnInactivityTimeElapsed != null) {
      OnInactivityTimeElapsed();
    }
  }
}
