/*
 * Renders the king's castle cell. Layout turns on a large safety mask, and Show displays the tile,
 * tip, king name and badge, then starts one of two one-second timers. UpdateTime runs while the
 * throne is in peace and shows the next battle time. Once that time is not positive, it switches
 * to battle status and asks ThroneBattleProxy to start the battle. UpdateOccupyTime then shows the
 * throne's occupy time and stops itself once occupyTime is not positive. Hide cancels both timers
 * before despawning, so a reused object does not keep ticking.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using GKClient;

public class MapKingCastleObj : MapRenderObj 
{
    public MeshRenderer safeMask;
    public GameObject peace;

    public GameObject tip;
    public UILabel lblDesc;
    public UILabel lblTime;

    public UILabel lblKingName;
    public AllianceBadge badge;

    public GameObject kingSafetyEffect;
	
	/// <summary>
	/// The tile starts hidden, and Show turns it on.
	/// </summary>
	public void Awake()
	{
		if (tile.gameObject.activeSelf) {
            tile.gameObject.SetActive(false);
        }
	}

    protected override void Layout()
    {
        // 王城显示安全区
        if (!safeMask.gameObject.activeSelf) {
            safeMask.gameObject.SetActive(true);
        }
        MapProxy.Instance.setMainTexture(safeMask.material, "Textures/Map/map_king_safety");
        
        // The king mask is 700 by 700 units, against 256 for a protected player castle.
        safeMask.transform.localPosition = new Vector3(-20f, 2, 42f);
        safeMask.transform.localScale = new Vector3(700, 1, 700);

    }

    protected override void DisplayName() {
        base.DisplayName();
        base.name = "king";
    }

	protected override void DisplayPath() {
    }

    protected override void DisplayTexture()
    {
        MapProxy.Instance.setMainTexture(tile.material, "Textures/Map/king");
    }

    public override void UpdateColor(Color color)
    {
        this.safeMask.material.color = color;
    }

    public override void Show(MapCellVO vo, int moveState = -1)
    {
        base.Show(vo, moveState);
        // 显示散地背景
        if (!this.tile.gameObject.activeSelf)
        {
            this.tile.gameObject.SetActive(true);
        }

        if (!tip.gameObject.activeSelf)
        {
            tip.gameObject.SetActive(true);
        }

        // Peace and not-open both show the peace object and the safety mask. Not-open replaces the
        // tip and timer with a fixed "coming soon" text and stops UpdateTime.
        if (this.vo != null && (this.vo.throne.IsPeace || this.vo.throne.IsNotOpen))
        {

            if (!peace.activeSelf)
            {
                peace.SetActive(true);
            }

            if (!safeMask.gameObject.activeSelf)
            {
                safeMask.gameObject.SetActive(true);
            }

            if (this.vo.throne.IsNotOpen)
            {
                if (tip.gameObject.activeSelf)
                {
                    tip.gameObject.SetActive(false);
                }
                lblDesc.text = I18n.T("common.comingsoon");
                lblTime.text = string.Empty;

                if (IsInvoking("UpdateTime"))
                {
                    CancelInvoke("UpdateTime");
                }
            }
            else if (!IsInvoking("UpdateTime"))
            {
                InvokeRepeating("UpdateTime", 0, 1.0f);
            }
        }
        else
        {
            UpdateBattleStatus();
        }

        if (this.vo != null && this.vo.throne.king != null)
        {
            lblKingName.text = Utils.AddBrackets(this.vo.throne.king.allianceTag, this.vo.throne.king.playerName);
            if (!badge.gameObject.activeSelf)
            {
                badge.gameObject.SetActive(true);
            }
            this.badge.SetBadge(this.vo.throne.king.badgeVO);
        }
        else
        {
            lblKingName.text = string.Empty;
            if (badge.gameObject.activeSelf)
            {
                badge.gameObject.SetActive(false);
            }
        }

        if (!kingSafetyEffect.activeSelf) {
            kingSafetyEffect.SetActive(true);
        }
    }

    private void UpdateBattleStatus()
    {
        if (!peace.activeSelf)
        {
            peace.SetActive(true);
        }
        // The mask stays on only while the throne is in peace.
        safeMask.gameObject.SetActive(this.vo != null && this.vo.throne != null && this.vo.throne.IsPeace);
        if (!IsInvoking("UpdateOccupyTime"))
        {
            InvokeRepeating("UpdateOccupyTime", 0, 1.0f);
        }

    }

    private void UpdateOccupyTime()
    {
        if (this.vo != null && this.vo.throne != null && this.vo.throne.occupyTime > 0)
        {
            lblDesc.text = I18n.T("common.throneopenstate");
            // Shows the time when a king with a positive player id exists or the cell is occupied.
            // Otherwise it shows the no-king text.
            if ((this.vo.throne.king != null && this.vo.throne.king.playerId > 0) || this.vo.IsOccupy)
            {
                lblTime.text = Formatter.FormatTime(this.vo.throne.occupyTime);
            }
            else
            {
                lblTime.text = I18n.T("common.nokingoccupy");
            }
        }
        else
        {
            lblDesc.text = I18n.T("common.throneopenstate");
            lblTime.text = string.Empty;
            CancelInvoke("UpdateOccupyTime");
        }
    }

    private void UpdateTime()
    {
        if (this.vo != null && this.vo.throne != null && this.vo.throne.nextBattleTime > 0)
        {
            if (this.vo.throne.IsPrepare)
            {
                lblDesc.text = I18n.T("common.thronepreparestate");
            }
            else
            {
                lblDesc.text = I18n.T("common.throneclosestate");
            }
            lblTime.text = Formatter.FormatTime(this.vo.throne.nextBattleTime);
        }
        else
        {
            // Once nextBattleTime is not positive, the cell moves to battle status, which starts
            // UpdateOccupyTime, and this timer cancels itself.
            lblTime.text = string.Empty;
            UpdateBattleStatus();
            ThroneBattleProxy.Instance.StartThroneBattle();
            CancelInvoke("UpdateTime");
        }
    }

	public override void Hide() 
	{
		base.Hide();

        if (this.safeMask.gameObject.activeSelf)
        {
            this.safeMask.gameObject.SetActive(false);
        }

        if (this.badge.gameObject.activeSelf)
        {
            this.badge.gameObject.SetActive(false);
        }

        this.CancelInvoke("UpdateTime");
        this.CancelInvoke("UpdateOccupyTime");

		MapCache.Instance.DeSpawn( transform );
	}
}
