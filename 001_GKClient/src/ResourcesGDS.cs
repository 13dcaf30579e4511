/// <summary>
/// Plain data row for one resource type's unlock level, weight and base gathering speed.
/// </summary>
public class ResourcesGDS
{
	public	int		ID;
    public string    NAME;
	public	int		UNLOCK_LEVEL;
	public	int		WEIGHT;
	public	int		BASE_HOURLY_GETHERING_SPEED;
}
