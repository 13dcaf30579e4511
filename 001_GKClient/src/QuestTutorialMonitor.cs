/*
 * Runs two repeating timers with Unity's Invoke so the tutorial can react to an idle player. The
 * inactivity timer fires every 6 seconds, but only once the player has finished the first-time
 * tutorial; the claim monitor fires every 3 seconds after StartClaimMonitor. A left click, or any
 * frame with an open window, restarts both timers, so neither fires while the player keeps
 * interacting. The invoked methods are looked up by name strings, so renaming them stops the
 * timers.
 */
using UnityEngine;
using SELSAVIO.MVC;
using System;
using SELSAVIO;

/// <summary>
/// Used to monitor whether or not the player is inactive, so they can be given a reminder on what to do next
/// </summary>
[Register(typeof(QuestTutorialMonitorMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class QuestTutorialMonitor : MonoBehaviour
{
	public event System.Action OnInactivityTimeElapsed;
	public event System.Action OnInactivityMonitorElapsed;

    private bool startClaimMonitor=false;

	protected virtual void Start()
	{
		ResetInactivityTimer();
	}

	public void StartClaimMonitor()
	{
		startClaimMonitor = true;
		ResetInactivityMonitor();
	}

	void ResetInactivityMonitor()
	{
		CancelInvoke("RaiseOnInactivityMonitorElapsed");
		if(startClaimMonitor == true )
		{
			InvokeRepeating("RaiseOnInactivityMonitorElapsed", 3f, 3f);
		}
	}

	public void StopClaimMonitor()
	{
		if( startClaimMonitor == true )
		{
			// Only an active claim monitor stops the running tutorial task and clears the view;
			// otherwise the call only cancels the timer.
			startClaimMonitor = false;
			(Facade.Instance.RetrieveProxy(TutorialProxy.NAME) as TutorialProxy).StopCurrentTask();
			TutorialView.Instance.Clear ();
		}
		CancelInvoke("RaiseOnInactivityMonitorElapsed");
	}

	public void ModifyFTERate()
	{
		CancelInvoke("RaiseOnInactivityTimerElapsed");
		// Fires at once and then every second. A later reset brings back the 6-second rate only if
		// the first-time tutorial is complete.
		InvokeRepeating("RaiseOnInactivityTimerElapsed", 0f, 1f);
	}
	
	private void ResetInactivityTimer()
	{
		if (null == PlayerProxy.Instance)
			return;
		if (!PlayerProxy.Instance.FTEComplete)
			return;
		
		CancelInvoke("RaiseOnInactivityTimerElapsed");
		InvokeRepeating("RaiseOnInactivityTimerElapsed", 6f, 6f);
	}
	
	private void RaiseOnInactivityTimerElapsed()
	{
		if (null != OnInactivityTimeElapsed)
			OnInactivityTimeElapsed();
	}

	private void RaiseOnInactivityMonitorElapsed()
	{
		if( null != OnInactivityMonitorElapsed)
			OnInactivityMonitorElapsed();
	}
	
	protected virtual void Update()
	{
		if (Input.GetMouseButtonDown (0) || MainGame.Instance.frame.HaveOpenWindows) {
			ResetInactivityTimer ();
			ResetInactivityMonitor();
		}
	}
}
