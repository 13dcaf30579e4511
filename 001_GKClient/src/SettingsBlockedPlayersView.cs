/*
 * Paged list of blocked players. Rows send their player up by message name to
 * OnClickUnblockMessage, which raises OnClickUnblock again for the mediator. After each page is
 * added, the header is refreshed with the count of items loaded so far.
 */
using System;
using System.Collections;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

[ContentID("settings_blockedPlayers")]
[Register(typeof(SettingsBlockedPlayersMediator))]
public class SettingsBlockedPlayersView : SimpleListView
{
    public UILabel HeaderLabel;

    public event Action<GKClient.PlayerVO> OnClickUnblock;

    void OnClickUnblockMessage(GKClient.PlayerVO player)
    {
        if (OnClickUnblock != null)
        {
            OnClickUnblock(player);
        }
    }

    public override void AddItemsPage(IList items, int totalNumItemsOnServer)
    {
        base.AddItemsPage(items, totalNumItemsOnServer);

        // ListData.Count counts loaded rows, not totalNumItemsOnServer, so the header grows as
        // pages arrive.
        HeaderLabel.text = string.Format(I18n.T("alliance.block.players") + " ({0})", ListData.Count);
    }
}
