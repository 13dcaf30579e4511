/*
 * Hands a donation ranking list to listeners under UPDATE_DONATE_RANK_LIST.
 */
using System.Collections.Generic;
using SELSAVIO.MVC;
using GKServer;

/// <summary>
/// A new alliance donation ranking.
/// </summary>
public class AllianceDonateRankNotication : Notification
{
    public const string UPDATE_DONATE_RANK_LIST = "UPDATE_DONATE_RANK_LIST";

    /// <summary>
    /// Stored as passed rather than copied, and the constructor does not check it, so it may be
    /// null.
    /// </summary>
    public List<AllianceDonateRankServerVO> arrs;

    public AllianceDonateRankNotication(List<AllianceDonateRankServerVO> arrs) : base(UPDATE_DONATE_RANK_LIST)
    {
        this.arrs = arrs;
    }
}
