/*
 * Runs the dragon tutorial. The goto notification clears the tutorial view and makes the
 * "AbordableDefault" highlight prefab the only default one. It then starts a DragonTutorialTask
 * and registers a new DragonFTECommand for "StopTutorial". On StopTutorial it removes both
 * notification registrations and starts the egg that DragonProxy returns for this tutorial.
 */
using UnityEngine;
using SELSAVIO.I18N;
using SELSAVIO.MVC;


public class DragonFTECommand : SimpleCommand
{
	public static class NotificationNames
	{
		public const string GOTO_DRAGON_POSITION_FTE = "goto_dragon_position_fte";
		public const string GOTO_DRAGON_POSITION_FTE_OK = "goto_dragon_position_fte_ok";

	}

	public override void Execute( INotification notification )
	{
		base.Execute( notification );
		switch(notification.Name )
		{
			case NotificationNames.GOTO_DRAGON_POSITION_FTE:
				GotoDragonPositionFTE();
				break;
			case "StopTutorial":
				OnStopTutorial();
				break;
			case "CloseWindowNotication":
				break;
		}

	}

	private void GotoDragonPositionFTE(){
		TutorialProxy tutorialProxy = (TutorialProxy)Facade.RetrieveProxy("Tutorial");
		TutorialView.Instance.Clear();
		for(int i = 0; i< TutorialView.Instance.HighlightPrefabs.Count;i++){
			TutorialView.HighlightPrefab prefab = TutorialView.Instance.HighlightPrefabs[i];
			prefab.IsDefault = (prefab.ID == "AbordableDefault");
			// The element is written back by index so the change reaches the list even when
			// HighlightPrefab is a value type.
			TutorialView.Instance.HighlightPrefabs[i] = prefab;
		}
		tutorialProxy.StartTask( new DragonTutorialTask() );
		// StopTutorial is registered only after the task has started, so a fresh DragonFTECommand
		// instance handles it.
		Facade.RegisterCommand( "StopTutorial", ()=>{return new DragonFTECommand();} );
	}

	private void OnStopTutorial(){
		Facade.RemoveCommand( "StopTutorial" );
		Facade.RemoveCommand( NotificationNames.GOTO_DRAGON_POSITION_FTE );
		DragonProxy.Instance.StartEgg( DragonProxy.Instance.getFTEEggDragon() );
	}







}
