/*
 * Drives one map cell as three stacked child layers (base tile, data object, fog), feeding each
 * the same cell data. Data arrives directly through Show(vo, noFog), or is stored with Seed for
 * the parameterless Show or for ShowBaseFogLayer. ShowBaseFogLayer draws base and fog now and only
 * queues the cell on MapProxy's data layer queue, while ShowDataLayer draws the data object on its
 * own. setWorldCoord must run before any show call, since the fog rule looks up the kingdom or
 * owner at worldx and worldy.
 */
using UnityEngine;
using GKClient;

public class HexCell : MonoBehaviour
{
	public HexCellBaseLayer baseLayer;
	public HexCellDataLayer dataLayer;
	public HexCellFogLayer fogLayer;
	
	public Vector3 worldPos;
	
	private MapCoord worldCoord;
	private MapCellVO vo;
	/// <summary>
	/// Set only by Seed and read by the parameterless Show and ShowBaseFogLayer; Show(vo, noFog)
	/// uses its parameter and leaves this field unchanged.
	/// </summary>
	private bool noFog;
	
	private Color normalColor = Color.white;
	private Color grayColor = new Color(0, 0, 0, 0.58f);
			
	public bool isChange { get; set; }
	
	public void Show(MapCellVO vo, bool noFog = false)
	{
		this.vo = vo;
		baseLayer.Show(vo, normalColor);
		dataLayer.Show(vo, normalColor);
		
		bool isLevel5Res = MapFogProxy.Instance.IsLevel5ResBound(vo.localX, vo.localY);
		
		int kid = ServerProxy.Instance.GetKingDomOrOwnByWorldCoord(worldx, worldy);
		bool isShow = CityProxy.Instance.canShowFog();
		
		// Fog shows if the cell is out of view and fog is not suppressed, or if it is in view but
		// maps to a kingdom other than GKGameVO.kid while canShowFog is false. For example, a
		// lookup of 3 against a player kid of 5 fogs the cell. Cells on a level-5 resource bound
		// always fall through to Hide.
		if (!vo.IsView && !noFog || (vo.IsView && kid != GKGameVO.kid && !isShow))
		{
			if (!isLevel5Res)
			{
				fogLayer.Show(vo, grayColor);
				return;
			}
		}

		fogLayer.Hide();
	}
	
	public void Seed(MapCellVO vo, bool noFog = false)
	{
		this.vo = vo;
		this.noFog = noFog;
	}
	
	public void Show()
	{
		baseLayer.Show(vo, normalColor);
		dataLayer.Show(vo, normalColor);

		bool isLevel5Res = MapFogProxy.Instance.IsLevel5ResBound(vo.localX, vo.localY);
		
		int kid = ServerProxy.Instance.GetKingDomOrOwnByWorldCoord(worldx, worldy);
		bool isShow = CityProxy.Instance.canShowFog();
		
		if (!vo.IsView && !noFog || (vo.IsView && kid != GKGameVO.kid && !isShow))
		{
			if (!isLevel5Res)
			{
				fogLayer.Show(vo, grayColor);
				return;
			}
		}
		fogLayer.Hide();
	}	
	
	public void ShowBaseFogLayer()
	{
		baseLayer.Show(vo, normalColor);
		bool isLevel5Res = MapFogProxy.Instance.IsLevel5ResBound(vo.localX, vo.localY);
		
		int kid = ServerProxy.Instance.GetKingDomOrOwnByWorldCoord(worldx, worldy);
		bool isShow = CityProxy.Instance.canShowFog();
		
		if ((!vo.IsView && !noFog || (vo.IsView && kid != GKGameVO.kid && !isShow)) && !isLevel5Res)
		{
			fogLayer.Show(vo, grayColor);
		}
		else
		{
			fogLayer.Hide();
		}
		
		// The data layer is not drawn here; the cell is queued instead, and ShowDataLayer is the
		// method that reactivates and draws it.
		MapProxy.Instance.dataLayerQueue.Enqueue(this);
	}
	
	public void ShowDataLayer()
	{
		if (!dataLayer.gameObject.activeSelf)
		{
			dataLayer.gameObject.SetActive(true);
		}
		dataLayer.Show(vo, normalColor);
	}
	
	public MapCellVO VO 
	{
		get
		{
			return vo;
		}
	}
	
	public void ResetTeleportAnim()
	{
		dataLayer.ResetTeleportAnim();
	}
	
	public void ResetAllianceBuildingAnim()
	{
		dataLayer.ResetAllianceBuildingAnim();
	}
	
	public void ResetInvokeAllianceBuildingAnim()
	{
		dataLayer.ResetInvokeAllianceBuildingAnim();
	}
	
	public int localX
	{
		get
		{
			// int.MinValue stands for no data yet; kid, isMonster, obj_type and needMove read vo
			// directly, so they need Seed or Show first.
			return (vo == null) ? int.MinValue : vo.localX;
		}
	}
	
	public int localY
	{
		get
		{
			return (vo == null) ? int.MinValue : vo.localY;
		}
	}
	
	public int kid
	{
		get
		{
			return vo.kid;
		}
	}
	
	public bool isMonster
	{
		get
		{
			return vo.isMonster;
		}
	}
	
	public int obj_type
	{
		get
		{
			return vo.obj_type;
		}
	}
	
	public MapCoord WorldCoord
	{
		get
		{
			return worldCoord;
		}
	}
	
	public void setWorldCoord(MapCoord worldCoord)
	{
		this.worldCoord = worldCoord;
	}

	public void setWorldCoord(int worldX, int worldY) {
		worldCoord = new MapCoord(worldX, worldY);
	}
	
	public int worldx
	{
		get 
		{
			return worldCoord.x;
		}
	}
	
	public int worldy
	{
		get
		{
			return worldCoord.y;
		}
	}
	
	/// <summary>
	/// Only these object kinds, and resides, take part in the move animation.
	/// </summary>
	public bool needMove
	{
		get 
		{
			return vo.isThroneTower || vo.isMonster || vo.isResource || vo.isCity || vo.obj_type == (int)MapTypeConstants.RESIDE;
		}
	}
	
	public GameObject tile 
	{
		get { return baseLayer.tile.gameObject; }
	}
	
	public void Move(int state, float time = 0.3f, float height = 10.0f)
	{
		dataLayer.Move(state, time, height);
	}
	
	public void HideCastleState()
	{
		dataLayer.HideCastleState();
	}
	
	public void ShowCastleState()
	{
		dataLayer.ShowCastleState();
	}
	
	public void PlayTeleportAnim()
	{
		dataLayer.PlayTeleportAnim();
	}
	
	public void PlayAllianceBuildingAnim()
	{
		dataLayer.PlayAllianceBuildingAnim();
	}
	
	public void PlayInvokeAllianceBuildingAnim()
	{
		dataLayer.PlayInvokeAllianceBuildingAnim();
	}
	
	public void SetMonsterState(int startX, int startY, int state)
	{
		dataLayer.SetMonsterState(startX, startY, state);
	}
	public void setMonsterProgress()
	{
		dataLayer.setMonsterProgress();
	}
}
