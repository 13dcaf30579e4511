/*
 * Drives tutorial playback by holding the running task and the index of its current step. It sends
 * a notification to show each step and reports finished step numbers to the game server. StartTask
 * resets the index and announces the start, then each TriggerNextStep call advances the index,
 * skipping steps that share the notification that completed the previous one. When the index runs
 * past the end, or StopCurrentTask is called, the task is cleared and StopTutorial is sent
 * carrying the task that ended.
 */
using System;
using System.Collections.Generic;

using SELSAVIO.MVC;
using SELSAVIO.Net;
using GKServer;

public class TutorialProxy : SELSAVIO.MVC.Proxy {
	public const string NAME = "Tutorial";

	private static System.Action<ApiPlayerConfig> cxp;
	public TutorialProxy() : base(NAME, null) {
    }

    public override void OnRemove()
    {
        // initFTE is static, so it outlives this instance; clearing it on removal means a newly
        // registered proxy starts from false.
        initFTE = false;
    }

	/// <summary>
	/// -1 means no step has been shown yet; the first TriggerNextStep moves it to 0.
	/// </summary>
	private int currentStepIndex = -1;
	private TutorialTaskVO currentTask;
	public static bool initFTE = false;
	/// <summary>
	/// Example with the first-time tutorial: index 0 shows step 1. The next call moves to index 1,
	/// reports step 1 as done, then shows step 2.
	/// </summary>
	public void TriggerNextStep(bool isPrevStepCompletedByNotification = false) {
		if (currentTask == null)
			return;
		
		currentStepIndex++;

		if (isPrevStepCompletedByNotification) {
			string completeStepIfReceivedValue;
			var prevStepIndex = currentStepIndex - 1;
			var prevStep = currentTask [prevStepIndex];
			completeStepIfReceivedValue = prevStep.Notifications.CompleteStepIfReceived;
			// Steps right after the completed one that name the same CompleteStepIfReceived value
			// are skipped too. Skipping stops at the first step that differs or at the end of the
			// list.
			for(int i = currentStepIndex; i < currentTask.Count; i++) {
				var step = currentTask [i];
				if(step.Notifications.CompleteStepIfReceived == completeStepIfReceivedValue) {
					currentStepIndex++;
				} else {
					break;
				}
			}
		}

		// The reported step is the one just before the new index, so after a skip only the last
		// skipped step's number is sent. Steps whose number is not above zero are not reported.
		if (currentStepIndex > 0 && currentStepIndex <= currentTask.Count) {
			if (currentTask [currentStepIndex - 1].step > 0) {
				Dictionary<string,object> param = new Dictionary<string,object> ();
				param.Add ("step", currentTask [currentStepIndex - 1].step);
				// The reply callback does nothing.
				GKNet.Instance.Send<ApiPlayerConfig>(NetAPI.GAME_SERVER, 13108, param, delegate(ApiPlayerConfig receive) {
				});
			}
		}
		if (currentStepIndex < currentTask.Count) {
			var step = currentTask[currentStepIndex];
			SendNotification(new TriggerTutorialStepNotification(step));
		} else {
			// Running past the end stops the task the same way an explicit stop does.
			StopCurrentTask();
		}
	}
	
	
	public void StartTask(TutorialTaskVO task, bool isTaskAbordable = false)
    {
		currentTask = task;
		// Resetting to -1 means the first TriggerNextStep shows index 0 and reports nothing.
		currentStepIndex = -1;
		
		// StartTutorial goes out before the first step, so listeners know whether the task may be
		// aborted before any step arrives.
		SendNotification(new StartTutorialNotification(isTaskAbordable));
		TriggerNextStep();
	}
	
	public TutorialTaskVO CurrentTask
    {
		get { return currentTask; }
	}

    public int GetCurrentStepIndex()
    {
        return currentStepIndex;
    }

    public void StopCurrentTask() {
		var prevTask = currentTask;
		// Clearing the task before sending makes any later TriggerNextStep return at once; the old
		// task travels with the notification.
		currentTask = null;
		
		SendNotification(new Notification("StopTutorial", prevTask));
	}
}
