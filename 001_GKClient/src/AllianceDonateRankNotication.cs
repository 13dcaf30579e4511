using System.Collections.Generic;
using GKServer;
using SELSAVIO.MVC;

/// <summary>
/// Carries the alliance donation leaderboard from the server reply.
/// </summary>
public class AllianceDonateRankNotication : Notification
{
	public const string UPDATE_DONATE_RANK_LIST = "UPDATE_DONATE_RANK_LIST";

	public List<AllianceDonateRankServerVO> arrs;

	public AllianceDonateRankNotication(List<AllianceDonateRankServerVO> arrs) : base(UPDATE_DONATE_RANK_LIST)
	{
		this.arrs = arrs;
	}
}
