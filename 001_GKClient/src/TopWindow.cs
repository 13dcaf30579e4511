/*
 * QuickWindow variant with its own static instance and the id "top_window"; it gets no vertical
 * shift in full screen, and only its right panel tween is disabled and played.
 */
using UnityEngine;

using SELSAVIO;
using SELSAVIO.MVC;

[RequireComponent(typeof(__RegisterMediator))]
[RegisterAttribute(typeof(TopWindowMediator))]
public class TopWindow : QuickWindow
{
	[HideInInspector]
	public static TopWindow instance;
	public TopWindow():base()
	{
	}

    public override void Awake()
    {
        base.Awake();
    }

    protected override int AdjustHeight
    {
        get { return 0; }
    }

    protected override void init()
    {
		instance = this;
		rightTween.enabled = false;
        id = "top_window";
    }

    protected override void showTween(bool forward)
    {
        rightTween.Play(forward);
    }
}
