/*
 * Base for the message detail templates: Show keeps the summary in a protected field for
 * subclasses to read, and SetTitle writes to the assigned window's header.
 */
using GKClient;
using UnityEngine;

public class BaseMessageContentTemplate : MonoBehaviour, IMessageContentTemplate
{
    public GKWindow window;

	protected MessageSummaryVO message;
	public virtual void Show(MessageSummaryVO message)
	{
		this.message = message;
	}

	public void SetTitle(string title)
	{
		window.head.title = title;
	}


}
