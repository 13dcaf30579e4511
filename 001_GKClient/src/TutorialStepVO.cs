using System.Collections.Generic;
using SELSAVIO.MVC;

/// <summary>
/// One step of a tutorial task: the speech shown, the targets highlighted and the notes that
/// start, ready and complete it.
/// </summary>
public struct TutorialStepVO
{
    public int step;
    public string SpeechText;
    public List<HighlightVO> Highlights;
    public NotificationsVO Notifications;

    public struct HighlightVO
    {
        public string TargetID;
        public string PrefabID;
        public bool Clickable;
        public bool UseWidgetBounds;
        public bool IsMeshRenderer;
        public float Angle;
    }

    public struct NotificationsVO
    {
        public INotification SendOnStepStart;
        public string WaitBeforeStepReady;
        public string CompleteStepIfReceived;
        public int WorkerType;
    }
}
