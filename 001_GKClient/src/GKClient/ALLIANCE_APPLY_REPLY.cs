namespace GKClient
{
    /// <summary>
    /// A leader's answer to a join application: the status that OnApplyAllianceMember sends.
    /// </summary>
    public enum ALLIANCE_APPLY_REPLY
    {
        ACCEPT = 1,
        REJECT = 2,
    }
}
