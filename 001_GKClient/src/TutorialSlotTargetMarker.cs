/*
 * Raises tutorial clicks for a slot. ClickSlot raises a normal click whatever slot ID it gets, and
 * PreClick raises a pre-click at most once per frame.
 */
using UnityEngine;

public class TutorialSlotTargetMarker : TutorialHighlightTargetMarker {
	
	private int m_LastPreClickFrameCount = 0;
	
	private void ClickSlot(int slotID)
	{
		RaiseTutorialClick(false);
	}

	private void PreClick()
	{
		var frameCount = Time.frameCount;
		if (frameCount != m_LastPreClickFrameCount)
			RaiseTutorialClick(true);
		m_LastPreClickFrameCount = frameCount;
	}
}
