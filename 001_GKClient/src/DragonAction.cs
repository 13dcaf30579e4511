/// <summary>
/// Actions of a dragon that NetProxy.SetDragonInfo sends.
/// </summary>
public class DragonAction
{
	public const int CLOSE_ADD = 1;
	public const int WORKER_EXP = 2;
	public const int WORKER_STEP = 3;
}
