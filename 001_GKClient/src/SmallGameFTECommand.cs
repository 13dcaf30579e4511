/*
 * Handles goto_smallgame_position_fte by starting the small-game tutorial and moving the city
 * camera to the hole slot. Only the highlight prefab AbordableDefault stays marked as default,
 * then SmallGameTutorialTask starts as an abortable task. Its single step waits for the _OK
 * notification, which is sent from the camera move's completion callback.
 */
using UnityEngine;
using SELSAVIO.MVC;


public class SmallGameFTECommand : SimpleCommand
{
	public static class NotificationNames
	{
		public const string GOTO_SMALLGAME_POSITION_FTE = "goto_smallgame_position_fte";
		public const string GOTO_SMALLGAME_POSITION_FTE_OK = "goto_smallgame_position_fte_ok";
	}

	public SmallGameFTECommand () : base()
	{
	}

	#region implemented abstract members of SimpleCommand

	public override void Execute (INotification notification)
	{
		base.Execute (notification);

		switch (notification.Name) {
		case NotificationNames.GOTO_SMALLGAME_POSITION_FTE:
			GotoSmallgamePositionFTE ();
			break;
		}
	}

	#endregion

	void GotoSmallgamePositionFTE()
	{
		TutorialView.Instance.Clear();
		for (int i = 0; i < TutorialView.Instance.HighlightPrefabs.Count; ++i) {
			// Each prefab is copied out, changed and written back by index, so the change reaches
			// the list.
			TutorialView.HighlightPrefab prefab = TutorialView.Instance.HighlightPrefabs [i];
			prefab.IsDefault = prefab.ID == "AbordableDefault";
			TutorialView.Instance.HighlightPrefabs [i] = prefab;
		}
		var tutorialProxy = Facade.RetrieveProxy(TutorialProxy.NAME) as TutorialProxy;
		tutorialProxy.StartTask(new SmallGameTutorialTask(), true);

		var localPos = MainGame.Instance.city.holeSlot.transform.localPosition;
		CityProxy.Instance.SendNotification(new MovePosNotification(localPos, 0.5f, true, delegate() {
			SendNotification(new DefaultNotication(NotificationNames.GOTO_SMALLGAME_POSITION_FTE_OK));
		}));

	}


}
