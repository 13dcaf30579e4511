/// <summary>
/// What the alliance member list is opened for: the member list's resource support or troop
/// support mode (AllianceMembersView.TYPE_RES_SUPPORT, TYPE_TROOP_SUPPORT).
/// </summary>
public enum AllianceMembersViewState
{
    Donation = AllianceMembersView.TYPE_RES_SUPPORT,
    Reinforce = AllianceMembersView.TYPE_TROOP_SUPPORT,
}
