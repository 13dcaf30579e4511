/*
 * Singleton tutorial overlay that holds the current step and passes it to the speech box and the
 * highlights handler. A step completes when a clickable highlight is clicked, when the mouse is
 * released on a step whose highlights are all non-clickable, or on a direct call. Completion
 * blocks all UI camera input for one frame, clears the step, then raises OnCompleteStep. When
 * IsTaskAbordable is set, a mouse release that did not hit a clickable highlight raises
 * OnTaskAbort one frame later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SELSAVIO.MVC;
using UnityEngine;
using SELSAVIO.I18N;

[RequireComponent(typeof(__RegisterMediator))]
[Register(typeof(TutorialViewMediator))]
public class TutorialView : MonoBehaviour
{
    #region Types
    
    [Serializable]
    public struct HighlightPrefab
    {
        public string ID;
        public GameObject Prefab;
        public bool IsDefault;
    }
    
    #endregion
    
    #region FIELDS

    public List<HighlightPrefab> HighlightPrefabs = new List<HighlightPrefab>();

    /// <summary>
    /// When this is false, the highlights handler disables every collider except the speech box
    /// button and the ignore list. When it is true, mouse releases can abort the task.
    /// </summary>
    public bool IsTaskAbordable;

    #endregion

    #region PRIVATE FIELDS

    private static TutorialView instance;

    /// <summary>
    /// Set by a click on a clickable highlight and reset on every mouse press, so HandleClickAbort
    /// can tell whether the release hit a target.
    /// </summary>
    private bool lastClickWasClickableHighlight;
    
    private bool isStepReady;
    
    private TutorialStepVO currentStep;

    public TutorialSpeechBox SpeechBox;
    private TutorialHighlightsHandler highlightsHandler;

    private bool completeStepOnMouseButtonUp;
    
    private bool isInteractivityEnabled = true;
    
    #endregion
    #region Properties And Events
    
    public static TutorialView Instance
    {
        get
        {
            return instance;
        }
    }
    
    public TutorialStepVO CurrentStep
    {
        get
        {
            return currentStep;
        }
    }
    
    public event EventHandler OnCompleteStep;

    public TutorialHighlightsHandler HighlightsHandler
    {
        get
        {
            return highlightsHandler;
        }
    }

    public event Action OnTaskAbort;

    public bool IsInteractivityEnabled
    {
        get
        {
            return isInteractivityEnabled;
        }
        set
        {
            isInteractivityEnabled = value;

            foreach (UICamera uiCamera in UICamera.list)
            {
                // Mouse and touch on every UICamera follow this flag, so setting it to false
                // blocks all NGUI input.
                uiCamera.useMouse = uiCamera.useTouch = value;
            }
        }
    }

    #endregion
    
    #region MonoBehaviour interface

    protected virtual void Awake()
    {
        instance = this;
        highlightsHandler = gameObject.AddComponent<TutorialHighlightsHandler>();

        SpeechBox.Clear();

        if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    #endregion

    #region Public methods
    
    public void OnClickHighlightTargetMarker(TutorialHighlightTargetMarker marker, bool isPreClick = false)
    {
        if (currentStep.Highlights == null)
        {
            return;
        }
        
        // Only clickable highlights whose TargetID matches the marker count, so clicks on any
        // other marker are ignored.
        var isOfCurrentStep = currentStep.Highlights.Any((arg) => arg.Clickable && arg.TargetID == marker.ID);
        
        if (isOfCurrentStep)
        {
            lastClickWasClickableHighlight = true;
            
            if (!isPreClick)
            {
                CompleteCurrentStep();
            }
        }
    }
    
    public void CompleteCurrentStep()
    {
        // Completion is skipped while this object is inactive, because a coroutine cannot be
        // started on it.
        if (gameObject.activeSelf)
        {
            StartCoroutine(CompleteCurrentStepCoroutine());
        }
    }
    
    private IEnumerator CompleteCurrentStepCoroutine()
    {
        // Clearing isStepReady first stops HandleMouseClick from arming another completion during
        // the frame this one waits.
        isStepReady = false;
        
        IsInteractivityEnabled = false;

        yield return null;

        IsInteractivityEnabled = true;
        
        // The view's step is reset before OnCompleteStep handlers run.
        Clear();

        if (OnCompleteStep != null)
        {
            OnCompleteStep(this, EventArgs.Empty);
        }
    }
    
    public void Clear()
    {
        currentStep = default(TutorialStepVO);
        
        highlightsHandler.Clear();
        SpeechBox.Clear();
    }

    public void MakeStepReady(TutorialStepVO step)
    {
        // isStepReady lets a mouse press arm completion in HandleMouseClick only after the step is
        // ready.
        isStepReady = true;
        
        currentStep = step;

        SpeechBox.MakeStepReady();
        highlightsHandler.MakeStepReady();
    }

    protected virtual void Update()
    {
        HandleMouseClick();
    }

    private void HandleMouseClick()
    {
        if (Input.GetMouseButtonDown(0) && isStepReady)
        {
            if (currentStep.Highlights != null)
            {
                // This is true when no highlight is clickable, and only then does a press arm
                // completion on the next release.
                var areAllTargetsClickable =
                    currentStep.Highlights.All(
                        (arg) => !arg.Clickable);
                if (areAllTargetsClickable)
                {
                    completeStepOnMouseButtonUp = true;
                }
            }
        }
        
        if (Input.GetMouseButtonUp(0) && completeStepOnMouseButtonUp)
        {
            completeStepOnMouseButtonUp = false;
            CompleteCurrentStep();
        }
        
        // Each press starts a new click, so an earlier clickable hit no longer counts.
        if (Input.GetMouseButtonDown(0))
        {
            lastClickWasClickableHighlight = false;
        }

        if (Input.GetMouseButtonUp(0) && IsTaskAbordable)
        {
            // The highlights are captured now. The coroutine waits a frame so a target's click
            // handler can set lastClickWasClickableHighlight first.
            StartCoroutine(HandleClickAbort(currentStep.Highlights));
        }
    }

    private IEnumerator HandleClickAbort(List<TutorialStepVO.HighlightVO> highlights)
    {
        yield return null;

        if (highlights == null)
        {
            yield break; // tutorial step probably has already been completed
        }
        
        if (lastClickWasClickableHighlight)
        {
            yield break; // Expected behaviour
        }
        
        if (OnTaskAbort != null)
        {
            OnTaskAbort();
        }
    }
    
    #endregion

}
