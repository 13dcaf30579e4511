/*
 * Shows and hides the masks of the resource quick-get and level-up views. Showing applies only to
 * an active view, while hiding always applies.
 */
using UnityEngine;

public class TopResAnchors : MonoBehaviour {
    public ResQuickGetListView resQuickGet;
    public PlayerLevelupView playerLevelup;

    public void showResQuickGetMask()
    {
        if (resQuickGet.gameObject.activeSelf)
        {
            resQuickGet.beShowMask();
        }
    }

    public void hideResQuickGetMask()
    {
        resQuickGet.beHideMask();
    }

    public void showPlayerLevelupMask()
    {
        if (playerLevelup.gameObject.activeSelf)
        {
            playerLevelup.mask.SetActive(true);
        }
    }

    public void hidePlayerLevelupMask()
    {   
        playerLevelup.mask.SetActive(false);
    }
}
