/*
 * Drives the tutorial speech bubble through the shared QuickWindow. MakeStepReady shows the bubble
 * with the current step's text. Clear hides it one frame later through a coroutine, and a later
 * MakeStepReady that has text stops that coroutine.
 */
using System.Collections;
using System.Linq;
using SELSAVIO;
using UnityEngine;

public class TutorialSpeechBox : MonoBehaviour
{
    private Coroutine clearCoroutineInstance;
    
    public void MakeStepReady()
    {
        var step = TutorialView.Instance.CurrentStep;
        var speechText = step.SpeechText;
        
        // A step without speech text returns here, so it leaves both the open window and any
        // pending clear untouched.
        if (string.IsNullOrEmpty(speechText))
        {
            return;
        }

        if (clearCoroutineInstance != null)
        {
            QuickWindow.StopCoroutine(clearCoroutineInstance);
        }

        if (!QuickWindow.IsShowUI)
        {
            QuickWindow.Show("tutorialSpeechBox", null);
        }
        
        // The OK button appears only when no highlight in the step is clickable, because clicking
        // a clickable highlight completes the step by itself.
        bool showButton = step.Highlights == null ||
            !step.Highlights.Any((arg) => arg.Clickable);
        var settings = new TutorialSpeechBoxQuickWindow.Settings {
            Text = speechText, ShowButton = showButton
        };
            
        QuickWindowSpeechBox.Show(settings, false);
    }

    public void Clear()
    {
        if (QuickWindow == null)
        {
            return;
        }
        
        clearCoroutineInstance = QuickWindow.StartCoroutine(ClearCoroutine());
    }

    private IEnumerator ClearCoroutine()
    {
        yield return null;

        // The hide is skipped when the window no longer holds a speech box child.
        if (QuickWindowSpeechBox != null)
        {
            QuickWindow.Hide();
        }
    }
    
    private QuickWindow QuickWindow
    {
        get
        {
            return global::QuickWindow.instance;
        }
    }
    
    private TutorialSpeechBoxQuickWindow QuickWindowSpeechBox
    {
        get
        {
            return QuickWindow.GetComponentInChildren<TutorialSpeechBoxQuickWindow>();
        }
    }
    
    public UIButton Button
    {
        get
        {
            return QuickWindowSpeechBox == null ? null : QuickWindowSpeechBox.Button;
        }
    }
}
