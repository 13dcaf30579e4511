/*
 * Defines the two notifications the tutorial proxy sends: StartTutorial, which carries whether the
 * task may be aborted, and TriggerTutorialStep, which carries the step to show.
 */
using UnityEngine;
using SELSAVIO.MVC;

public class StartTutorialNotification : Notification {
	private bool m_IsTaskAbordable;
	
	public bool IsTaskAbordable {
		get {
			return m_IsTaskAbordable;
		}
	}
	
	public StartTutorialNotification(bool isTaskAbordable = false) : base("StartTutorial") {
		m_IsTaskAbordable = isTaskAbordable;
	}
}

public class TriggerTutorialStepNotification : Notification {
	private TutorialStepVO step;
	
	public TriggerTutorialStepNotification (TutorialStepVO step) : base("TriggerTutorialStep") {
		this.step = step;
	}
	
	public TutorialStepVO Step {
		get {
			return step;
		}
	}
}
