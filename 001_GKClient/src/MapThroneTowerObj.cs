/*
 * Draws the throne tower cell and its timers. Show runs the base layout and display, then shows
 * either the peace view or the battle view. The peace view shows a countdown to the next battle.
 * The battle view shows the occupation time. Each view is refreshed once a second through
 * InvokeRepeating. When the peace countdown reaches zero, the display switches to battle and
 * ThroneBattleProxy is told to start the battle. Hide cancels both timers, unloads the tile
 * texture and returns the object to MapCache.
 */
using SELSAVIO;
using GKClient;
using UnityEngine;

public class MapThroneTowerObj : MapRenderObj
{
    public UILabel lblTime;
    public UILabel lblKingName;
    public MeshRenderer safeMask;
    public AllianceBadge badge;
    public GameObject peace;

    public void Awake()
    {
        // The tile stays hidden until Show turns it on after the base layout and display have run.
        if (tile.gameObject.activeSelf)
        {
            tile.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Replaces the base Layout: the tile's scale and position are left as they are. Only the
    /// 256-unit safety mask is set up, and the battle view hides it again.
    /// </summary>
    protected override void Layout()
    {
        if (!safeMask.gameObject.activeSelf)
        {
            safeMask.gameObject.SetActive(true);
        }
        MapProxy.Instance.setMainTexture(safeMask.material, "Textures/Map/map_resourcesite_safety");
        safeMask.transform.localPosition = new Vector3(4.4f, 2f, 70f);
        safeMask.transform.localScale = new Vector3(256,1,256);
    }

    protected override void DisplayName()
    {
        base.DisplayName();
        // Renames this GameObject after the base has named the tile.
        name = "thronetower";
    }

    protected override void DisplayPath()
    {
        
    }

    /// <summary>
    /// Always uses the tower texture, so the empty DisplayPath has no effect.
    /// </summary>
    protected override void DisplayTexture()
    {
        MapProxy.Instance.setMainTexture(tile.material, "Textures/Map/thronetower/attack_tower");
    }
    
    public override void UpdateColor(Color color)
    {
        // Tints the safety mask rather than the tile.
        safeMask.material.color = color;
    }

    public override void Show(MapCellVO vo, int moveState = -1)
    {
        base.Show(vo, moveState);
        if (!tile.gameObject.activeSelf)
        {
            tile.gameObject.SetActive(true);
        }
        if (vo.throne.IsPeace)
        {
            if (!peace.activeSelf)
            {
                peace.SetActive(true);
            }
            if (!safeMask.gameObject.activeSelf)
            {
                safeMask.gameObject.SetActive(true);
            }
            UpdateTime();
            // Any running countdown is cancelled before a new one starts, so showing the tower
            // again does not stack timers.
            if (IsInvoking("UpdateTime")) 
            {
                CancelInvoke("UpdateTime");
            }
            InvokeRepeating("UpdateTime", 0, 1);
        }
        else 
        {
            UpdateBattleStatus();
        }

        // Without a king, the name is cleared and the badge hidden, so a reused object shows no
        // old owner.
        if (vo.throne.king != null)
        {
            lblKingName.text = Utils.AddBrackets(vo.throne.king.allianceTag, vo.throne.king.playerName);
            if (!badge.gameObject.activeSelf)
            {
                badge.gameObject.SetActive(true);
            }
            badge.SetBadge(vo.throne.king.badgeVO);
        }
        else
        {
            lblKingName.text = string.Empty;
            if (badge.gameObject.activeSelf)
            {
                badge.gameObject.SetActive(false);
            }
        }
    }

    private void UpdateBattleStatus()
    {
        if (peace.activeSelf)
        {
            peace.SetActive(false);
        }
        if (safeMask.gameObject.activeSelf)
        {
            safeMask.gameObject.SetActive(false);
        }
        UpdateOccupyTime();
        // UpdateOccupyTime is called once directly, then repeated every second from now; any
        // earlier repeat is cancelled first.
        if (IsInvoking("UpdateOccupyTime"))
        {
            CancelInvoke("UpdateOccupyTime");
        }
        InvokeRepeating("UpdateOccupyTime", 0, 1);
    }

    private void UpdateOccupyTime()
    {
        // While occupyTime is positive both lines are shown; at zero or below only the open-state
        // line remains and the repeat stops itself.
        if (vo.throne.occupyTime > 0)
        {
            lblTime.text = SELSAVIO.I18N.I18n.T("common.throneopenstate") + "\n" + SELSAVIO.I18N.I18n.T("common.occupythronetime") + ": " + Formatter.FormatTime(vo.throne.occupyTime);
        }
        else
        {
            lblTime.text = SELSAVIO.I18N.I18n.T("common.throneopenstate");
            CancelInvoke("UpdateOccupyTime");
        }
    }

    private void UpdateTime()
    {
        if (vo.throne.nextBattleTime > 0)
        {
            lblTime.text = SELSAVIO.I18N.I18n.T("common.throneclosestate") + "\n" + Formatter.FormatTime(vo.throne.nextBattleTime);
        }
        else
        {
            // The countdown stops itself, the display switches to battle and its own timer, and
            // the battle is started.
            CancelInvoke("UpdateTime");
            UpdateBattleStatus();
            ThroneBattleProxy.Instance.StartThroneBattle();
        }
    }

    public override void Hide()
    {
        base.Hide();
        // The tile texture is unloaded and cleared on hide, so each Show loads it again.
        if (tile.material.mainTexture != null)
        {
            Resources.UnloadAsset(tile.material.mainTexture);
            tile.material.mainTexture = null;
        }
        if (safeMask.gameObject.activeSelf)
        {
            safeMask.gameObject.SetActive(false);
        }
        if (badge.gameObject.activeSelf)
        {
            badge.gameObject.SetActive(false);
        }
        CancelInvoke("UpdateTime");
        CancelInvoke("UpdateOccupyTime");
        MapCache.Instance.DeSpawn(transform);
    }
}
