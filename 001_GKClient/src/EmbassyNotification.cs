using System.Collections.Generic;
using SELSAVIO.MVC;

/// <summary>
/// Embassy news: the reinforcements in the city, a reinforcement recalled by its owner (job id),
/// or, with no arguments, a push saying that the reinforcements changed and are to be fetched
/// again.
/// </summary>
public class EmbassyNotification : Notification
{
	public const string UPDATE_REINFORCE_LIST = "UPDATE_REINFORCE_LIST";
	public const string RECALL_PLAYER_REINFORCE = "RECALL_PLAYER_REINFORCE";
	public const string REFRESH_REINFORCE_LIST = "REFRESH_REINFORCE_LIST";

	public List<EmbassyReinforceVO> reinforceList;
	public long jobId;

	public EmbassyNotification() : base(REFRESH_REINFORCE_LIST)
	{
	}

	public EmbassyNotification(string notiName, List<EmbassyReinforceVO> reinforceList) : base(notiName)
	{
		this.reinforceList = reinforceList;
	}

	public EmbassyNotification(string notiName, long jobId) : base(notiName)
	{
		this.jobId = jobId;
	}
}
