/// <summary>
/// What the alliance member list is opened for.
/// </summary>
public enum AllianceMembersViewState
{
    Donation = 1,
    Reinforce = 2,
}
