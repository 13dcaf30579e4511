/*
 * Connects TutorialView to the notification facade. TriggerStep shows the view and stores the
 * step. From the step's settings it may add two temporary interests: one that readies the step
 * when a wait notification arrives, and one that completes the step when a given notification
 * arrives, optionally filtered by worker type. Every change to the interests removes and then
 * re-registers the mediator. Completing a step asks the proxy for the next one. An abort or a
 * camera drag stops the task. StopTutorial hides everything and restores the three base interests.
 */
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using UnityEngine;
using SELSAVIO.MVC;

public class TutorialViewMediator : Mediator
{
    #region CONSTANTS
    
    public const string NAME = "TutorialView";
    
    #endregion
    
    #region FIELDS
    
    private Dictionary<string, System.Action<INotification>> m_noteInterests;

    /// <summary>
    /// Holds the complete-if-received notification name that ended the last step, or null. The next
    /// TriggerStep reads it once and then clears it.
    /// </summary>
    private string receivedCompleteStepNoteName;
    
    private TutorialStepVO currentStep;
    
    #endregion

    public TutorialViewMediator(object view) : base(NAME, view)
    {
        // Starts in the stopped state: speech window hidden, view inactive, and only the base
        // interests.
        StopTutorial();
    }

    #region Convenience Properties
    
    protected TutorialView TutorialView
    {
        get
        {
            return m_viewComponent as TutorialView;
        }
    }
    
    private TutorialProxy TutorialProxy
    {
        get
        {
            return Facade.RetrieveProxy("Tutorial") as TutorialProxy;
        }
    }
    
    #endregion
    
    #region Convenience Methods

    #region View Event Handling
    
    private void OnViewCompleteStep(object sender, System.EventArgs e)
    {
        var noteInterest = CurrentStepNotifications.CompleteStepIfReceived;
        
        // The completion interest belongs only to the step that added it, so it is dropped here;
        // the wait interest removes itself.
        if (!string.IsNullOrEmpty(noteInterest))
        {
            RemoveNoteInterest(noteInterest);
        }
        
        // Passes whether a complete-if-received notification ended the step.
        TutorialProxy.TriggerNextStep(!string.IsNullOrEmpty(receivedCompleteStepNoteName));
    }
    
    private void RegisterViewEventHandlers()
    {
        TutorialView.OnCompleteStep += OnViewCompleteStep;
        TutorialView.OnTaskAbort += StopCurrentTask;
        TouchCamera.OnDrag += StopCurrentTask;
    }
    
    private void UnRegisterViewEventHandlers()
    {
        TutorialView.OnCompleteStep -= OnViewCompleteStep;
        TutorialView.OnTaskAbort -= StopCurrentTask;
        TouchCamera.OnDrag -= StopCurrentTask;
    }

    private void StopCurrentTask()
    {
        TutorialProxy.StopCurrentTask();
        TutorialView.Clear();
    }

    #endregion

    #region Mediator methods
    
    public override void OnRegister()
    {
        base.OnRegister();
        RegisterViewEventHandlers();
    }
    
    public override void OnRemove()
    {
        base.OnRemove();
        UnRegisterViewEventHandlers();
    }

    #region Notification

    public override IDictionary<string, System.Action<INotification>> ListNotificationInterests()
    {
        // The caller gets a copy, so later Add or Remove calls on m_noteInterests do not change
        // the dictionary it was handed.
        return new Dictionary<string, System.Action<INotification>>(NoteInterests);
    }

    private Dictionary<string, System.Action<INotification>> NoteInterests
    {
        get
        {
            if (m_noteInterests == null)
            {
                ResetNoteInterests();
            }
            
            return m_noteInterests;
        }
    }
    
    private void ResetNoteInterests(bool reRegisterMediator = false)
    {
       if (reRegisterMediator)
        {
            Facade.RemoveMediator(NAME);
        }
        
        // Replacing the dictionary drops every per-step interest and keeps only the three base
        // ones.
        m_noteInterests = new Dictionary<string, System.Action<INotification>>
        {
            { "TriggerTutorialStep", TriggerStep },
            { "StopTutorial", (_) => StopTutorial() },
            { "StartTutorial", OnStartTaskNote }
        };

        if (reRegisterMediator)
        {
            Facade.RegisterMediator(this);
        }
    }

    private void AddNoteInterest(string noteName, System.Action<INotification> note)
    {
        // Add throws if noteName is already an interest, for example when a step's wait
        // notification and completion notification have the same name.
        Facade.RemoveMediator(NAME);
        
        NoteInterests.Add(noteName, note);
        
        Facade.RegisterMediator(this);
    }

    private void RemoveNoteInterest(string noteName)
    {
        if (string.IsNullOrEmpty(noteName))
        {
            return;
        }
        
        Facade.RemoveMediator(NAME);
        
        NoteInterests.Remove(noteName);
        
        Facade.RegisterMediator(this);
    }

    private void StepReady()
    {
        TutorialView.IsInteractivityEnabled = true;
        TutorialView.MakeStepReady(currentStep);
    }

    private void TriggerStep(INotification note)
    {
        TutorialView.gameObject.SetActive(true);
        
        currentStep = (note as TriggerTutorialStepNotification).Step;

        // Input stays blocked until StepReady turns it back on, either at the end of this method
        // or when the wait notification arrives.
        TutorialView.IsInteractivityEnabled = false;
        
        TutorialStepVO.NotificationsVO notifications;
        
        notifications = CurrentStepNotifications;

        var waitBeforeStepReadyNoteName = notifications.WaitBeforeStepReady;
        // Waiting is skipped when the wait notification is the one that just ended the previous
        // step. For example, if step one ends on X and step two waits for X, step two becomes
        // ready at once.
        var isWaitingForStepReady =
            !string.IsNullOrEmpty(waitBeforeStepReadyNoteName) && waitBeforeStepReadyNoteName != receivedCompleteStepNoteName;
        
        receivedCompleteStepNoteName = null;
        
        if (isWaitingForStepReady)
        {
            // The handler starts a coroutine on the view, which removes this interest and readies
            // the step one frame later.
            AddNoteInterest(waitBeforeStepReadyNoteName, (arg) => TutorialView.StartCoroutine(StepReadyByWaitNoteCoroutine()));
        }
        
        var completeStepIfReceivedNoteName = notifications.CompleteStepIfReceived;
        var workerType = notifications.WorkerType;
        
        if (!string.IsNullOrEmpty(completeStepIfReceivedNoteName))
        {
            AddNoteInterest(completeStepIfReceivedNoteName, (arg) =>
            {
                if (arg is WorkerNotication)
                {
                    var wNote = arg as WorkerNotication;
                    
                    // A worker type of zero or less accepts any worker notification; otherwise
                    // only a matching worker type completes the step.
                    if (workerType <= 0)
                    {
                        receivedCompleteStepNoteName = completeStepIfReceivedNoteName;

                        global::TutorialView.Instance.CompleteCurrentStep();
                    }
                    else if ((int)wNote.worker.type == workerType)
                    {
                        receivedCompleteStepNoteName = completeStepIfReceivedNoteName;

                        global::TutorialView.Instance.CompleteCurrentStep();       
                    }
                }
                else
                {
                    // A notification that is not a WorkerNotication completes the step whatever
                    // workerType is.
                    receivedCompleteStepNoteName = completeStepIfReceivedNoteName;

                    global::TutorialView.Instance.CompleteCurrentStep();
                }
            });
        }
        var sendOnStartStep = notifications.SendOnStepStart;
        
        if (sendOnStartStep != null)
        {
            // This is sent while input is still blocked, before the step is made ready.
            SendNotification(sendOnStartStep);
        }

        if (!isWaitingForStepReady)
        {
            StepReady();
        }
    }
    
    private IEnumerator StepReadyByWaitNoteCoroutine()
    {
        RemoveNoteInterest(currentStep.Notifications.WaitBeforeStepReady);
        
        yield return null;
        
        StepReady();
    }
    
    private void StopTutorial()
    {
        // The shared window is hidden only when it shows the tutorial speech box, so other content
        // stays open.
        if (null != QuickWindow.instance && QuickWindow.instance.CurrentContentId == "tutorialSpeechBox")  
        {
            QuickWindow.instance.Hide();
        }
        
        TutorialView.gameObject.SetActive(false);
        // Dropping the per-step interests means a pending wait or completion notification no
        // longer reaches a stopped tutorial.
        ResetNoteInterests(true);
        TutorialView.IsInteractivityEnabled = true;
    }

    private void OnStartTaskNote(INotification note)
    {
        TutorialView.IsTaskAbordable = (note as StartTutorialNotification).IsTaskAbordable;
    }
    
    private TutorialStepVO.NotificationsVO CurrentStepNotifications
    {
        get
        {
            return currentStep.Notifications;
        }
    }
    
    #endregion

    #endregion
    
    #endregion
}
