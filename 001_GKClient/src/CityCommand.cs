/// <summary>
/// Switches the game to the city view. If the world map is active, it sends a hideMapNotification
/// cloud notification and does the rest in its callback: hide the circle menu, start the city
/// music, show the city, then call randomShowPaymentDialog. Otherwise it shows the city at once and
/// swaps the map music for the city music.
/// </summary>
public class CityCommand : SELSAVIO.MVC.SimpleCommand
{
	public override void Execute(SELSAVIO.MVC.INotification notification)
	{
		base.Execute(notification);
		
		if(MainGame.Instance.map.gameObject.activeInHierarchy)
        {
			SendNotification(new CloudNotication("hideMapNotification", () => {
				CircleMenuProxy.Instance.HideMenu();
				SoundManager.Instance.PlaySound("mx_city", "bgm", 0, true);
				SendNotification(new DefaultNotication("showCityNotification"));
				PaymentProxy.Instance.randomShowPaymentDialog();
			}));
		}else
        {
			SendNotification(new DefaultNotication("showCityNotification"));
			CircleMenuProxy.Instance.HideMenu();
			SoundManager.Instance.StopSound("mx_map");
			SoundManager.Instance.PlaySound("mx_city", "bgm", 0, true);
		}
	}
}
