/// <summary>
/// Blocked-player row that reuses the search row's display and sends its player upward when
/// unblocked.
/// </summary>
public class SettingsBlockedPlayersViewListItem : SettingsSearchPlayerListItem
{
    public void OnClickUnBlock()
    {
        this.SendMessageUpwards("OnClickUnblockMessage", Player);
    }
}
