//----------
//建筑升级命令
//----------
using System.Collections.Generic;
using GKClient;
using UnityEngine;

public class CheckUpgradeCommand : SELSAVIO.MVC.SimpleCommand
{
	public override void Execute(SELSAVIO.MVC.INotification notification)
	{
		base.Execute(notification);

		// One list for buildings that now pass CheckRequirements and one for those that now fail,
		// each reported in a single notification.
		List<long> buildingsIds = new List<long>();
        List<long> removeBuildingsIds = new List<long>();
		
		foreach(BuildingVO building in CityProxy.Instance.City.Buildings)
		{
            bool isOk = building.CheckRequirements();

            if (isOk)
		    {
                // A passing building is reported only while its status is 0, and its status is
                // then set to CAN_UPGRADE. The else branch does the same for failing buildings
                // whose status is 1. Buildings with any other status are not reported.
                if (building.currentCheckStatus == 0)
				{
					buildingsIds.Add(building.id);
					building.currentCheckStatus = BuildingStatus.CAN_UPGRADE;
				}
			}
            else 
            {
                if (building.currentCheckStatus == 1)
				{
                    removeBuildingsIds.Add(building.id);
					building.currentCheckStatus = BuildingStatus.CAN_NOT_UPGRADE;
				}
			}
		}
		
		// Each notification is sent only when its list is non-empty: true for the upgradable set,
		// false for the set to remove.
		if(buildingsIds.Count > 0)
			SendNotification(new CheckBuildingUpgradeNotification(buildingsIds, true));
		if(removeBuildingsIds.Count > 0)
            SendNotification(new CheckBuildingUpgradeNotification(removeBuildingsIds, false));

        if(PlayerProxy.Instance.FTEComplete)
            CheckClaimTask();
	}
	
    private void CheckClaimTask()
	{
        PlayerVO playerInfo = PlayerProxy.Instance.playerVO;
		// Stone and ore that the city does not display are treated as exactly max, so they never
		// count as low. Example: wood 300, food 900, stone hidden; 300 < 500, so the claim monitor
		// starts if a claim task exists.
		long max = 500;
		
		QuestTutorialMonitorMediator monistor = Facade.RetrieveMediator("questTutorialMonitor") as QuestTutorialMonitorMediator;
		long wood = playerInfo.wood;
		long food = playerInfo.food;
		long stone = CityProxy.Instance.IsResDisplay(ResourceConstants.STONE) ? playerInfo.stone : max;
		long ore = CityProxy.Instance.IsResDisplay(ResourceConstants.ORE) ? playerInfo.ore : max;
	    // Nothing happens when the mediator or its view is missing, or the view is not a
	    // QuestTutorialMonitor.
	    if(monistor != null && monistor.ViewComponent != null) {
			QuestTutorialMonitor view = monistor.ViewComponent as QuestTutorialMonitor;
			if(view == null) {
				return;
			}
            if((wood < max || food < max || stone < max || ore < max) && TaskProxy.Instance.HaveClaimTask) {
					view.StartClaimMonitor();
	        } else {
				view.StopClaimMonitor();
			}
		}
	}
}
