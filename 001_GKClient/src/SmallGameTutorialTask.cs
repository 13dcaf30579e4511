/*
 * Defines a one-step tutorial that highlights a clickable target once the small-game camera move
 * reports done. The step sets no step number.
 */
using System.Collections.Generic;

public class SmallGameTutorialTask: TutorialTaskVO {
	public SmallGameTutorialTask(): base() {
		Add (new TutorialStepVO () {
			Highlights = new List<TutorialStepVO.HighlightVO>() {
				new TutorialStepVO.HighlightVO() {
					TargetID = "5176235",
					Clickable = true
				}
			},
			Notifications = new TutorialStepVO.NotificationsVO () {
				WaitBeforeStepReady = "goto_smallgame_position_fte_ok",
			}
		});
	}
}
