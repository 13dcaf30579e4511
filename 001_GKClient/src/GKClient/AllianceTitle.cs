namespace GKClient
{
    /// <summary>
    /// The officer titles a leader appoints (AllianceMembersView's appoint buttons, a title's tid).
    /// The lowercased name is the text key: "common.alliance.mars", "dialogs.message.appointreport.tutor".
    /// MAX follows the last title.
    /// </summary>
    public enum AllianceTitle
    {
        MARS = 1,
        DIPLOMAT = 2,
        TUTOR = 3,
        HROFFICER = 4,
        MAX,
    }
}
