/*
 * Renders an alliance building on the map. Show runs the base display, then resets the
 * construction and attack animations and rebuilds the name, badge, status text and flags from
 * vo.building through showName. Size and tile texture come from LayoutWithMove and DisplayPath,
 * which read the building's type and damaged state. Hide returns the labels and effects to their
 * hidden defaults and hands the transform back to MapCache, so each Show on a reused object starts
 * from what Hide and Show reset.
 */
using UnityEngine;
using GKClient;

public class MapBuildingObj : MapRenderObj 
{
	public GameObject animBuilding;
	public GameObject animRepairing;
	
	public UILabel lblName;
	public UILabel lblStatusName;

	public UISprite icoFlag;
	public AllianceBadge badge;
	public UISprite flagSprite;
	public UITexture towerSickle;
	public GameObject sideEffect;
	public GameObject flags;

	
	/// <summary>
	/// The flag sprite and the alliance side effect both start hidden, and Show turns the side
	/// effect on only when it is needed.
	/// </summary>
	public void Awake()
	{
		flagSprite.gameObject.SetActive(false);
		sideEffect.gameObject.SetActive(false);
	}
	
	public override void Show(MapCellVO vo, int moveState = -1) {

		base.Show(vo, moveState);

		// The flag sprite is only switched off here, never on. It is hidden whenever the cell is
		// neither in view nor under dragon view.
		if (!vo.IsView &&  !vo.HaveDragonView && flagSprite.gameObject.activeSelf) {
			flagSprite.gameObject.SetActive(false);
		}

		// Both animations are cleared before showName, which activates one only when it is
		// inactive. Without this reset, a reused object would keep the previous building's
		// animation.
		if(animBuilding.activeSelf){
			animBuilding.SetActive(false);
		}

		if(animRepairing.activeSelf){
			animRepairing.SetActive(false);
		}

		showName();

		// Only towers and cities of the player's own alliance keep the side effect. The early
		// return skips the shutdown below, and every other case falls through to it.
		if(vo.building != null && vo.building.IsSameAlliance)
		{
			if(vo.building.IsTower || vo.building.IsCity)
			{
				if(!sideEffect.gameObject.activeSelf)
				{
					sideEffect.gameObject.SetActive(true);
				}
                return;
			}
		}

        if(sideEffect.gameObject.activeSelf)
        {
            sideEffect.gameObject.SetActive(false);
        }
	}

    /// <summary>
    /// Reads the inherited vo field and expects vo.building to be set, since it reads it
    /// throughout.
    /// </summary>
    private void showName()
    {
        
        if(!lblName.gameObject.activeSelf){
            lblName.gameObject.SetActive(true);
        }

        if(!badge.gameObject.activeSelf){
            badge.gameObject.SetActive(true);
        }

        if(icoFlag.gameObject.activeSelf)
        {
            icoFlag.gameObject.SetActive(false);
        }

        // The flags object shows only for a city that is not damaged.
        flags.gameObject.SetActive(vo.building.IsCity && !vo.building.IsDamaged);

        if(vo.IsSameAlliance)
        {
            lblName.effectColor = NGUIText.ParseColor("061b12",0);
            lblName.color = NGUIText.ParseColor("d38d12",0);
        }
        else
        {
            lblName.effectColor = NGUIText.ParseColor("071B27",0);
            lblName.color = NGUIText.ParseColor("8fafc1",0);
        }

        // BUILDING and REPAIRING share the construction animation, and BE_ATTACK uses the
        // animRepairing object. Any other status leaves both off after the reset in Show. The
        // variant follows the building kind: big for a city, middle for a tower, normal for
        // anything else.
        switch(vo.building.CurrentStatus)
        {
            case AllianceBuildingStatus.BUILDING:
            case AllianceBuildingStatus.REPAIRING:
                if(!animBuilding.activeSelf)
                {
                    animBuilding.SetActive(true);
                    AnimElement ele = animBuilding.GetComponent<AnimElement>();
                    if(vo.building.IsCity)
                    {
                        ele.big.gameObject.SetActive(true);
                        ele.middle.gameObject.SetActive(false);
                        ele.normal.gameObject.SetActive(false);
                    }
                    else if(vo.building.IsTower)
                    {
                        ele.big.gameObject.SetActive(false);
                        ele.middle.gameObject.SetActive(true);
                        ele.normal.gameObject.SetActive(false);
                    }
                    else
                    {
                        ele.big.gameObject.SetActive(false);
                        ele.middle.gameObject.SetActive(false);
                        ele.normal.gameObject.SetActive(true);
                    }
                }
                break;
            case AllianceBuildingStatus.BE_ATTACK:
                if(!animRepairing.activeSelf)
                {
                    animRepairing.SetActive(true);
                    AnimElement ele = animRepairing.GetComponent<AnimElement>();
                    if(vo.building.IsCity)
                    {
                        ele.big.gameObject.SetActive(true);
                        ele.normal.gameObject.SetActive(false);
                    }
                    else
                    {
                        ele.big.gameObject.SetActive(false);
                        ele.normal.gameObject.SetActive(true);
                    }
                }
                break;
        }

        lblName.text = Utils.AddBrackets(vo.alliance_tag,vo.building.buildingName);
		lblStatusName.text = vo.building.statusDesc;

        Vector3 statusPos = lblStatusName.transform.localPosition;
        // Offsets the status label by half the width difference of the two labels. For a 200-wide
        // name and an 80-wide status, x = -(200 - 80) * 0.5 = -60.
        statusPos.x = -(lblName.width - lblStatusName.width) * 0.5f;
        lblStatusName.transform.localPosition = statusPos;

        Vector3 namePos = lblName.transform.localPosition;
        // Cities move the name to z -130 and other buildings to -110, and Hide restores -100.
        if(vo.building.IsCity){
            namePos.z = -130f;
        }else{
            namePos.z = -110f;
        }
        lblName.transform.localPosition = namePos;


        badge.SetBadge(new AllianceBadgeVO(vo.alliance_icon));
        
        // AllianceTerritoryProxy decides the tower sickle texture for this building.
        AllianceTerritoryProxy.Instance.SetTowerSickle(towerSickle,vo.building);
    }

    /// <summary>
    /// Writes into the inherited scale and pos fields. Cities are 400 with x 6, towers 280 and
    /// other buildings 300, both with x -10.
    /// </summary>
    protected override void LayoutWithMove()
    {
        if (vo.building.IsCity)
        {
            scale.x = scale.z = 400f;
            pos.x = 6f;
        }
        else if (vo.building.IsTower)
        {
            scale.x = scale.z = 280f;
            pos.x = -10;
        }
        else
        {
            scale.x = scale.z = 300f;
            pos.x = -10;
        }

        // pos.z is set to 0.2 for every moveState except 1, where it keeps its current value.
        if (moveState != 1)
        {
            pos.z = 0.2f;
        }

    }
	
	protected override void DisplayPath() {
        // The icon path depends on both type id and damaged state, so a damaged building gets its
        // own texture.
        tilePath = AllianceTerritoryProxy.Instance.GetBuildingIco(vo.building.typeid,vo.building.IsDamaged);
    }

    protected override void DisplayTexture()
    {
        base.DisplayTexture();
    }
	
	public override void Hide() 
	{
        base.Hide();
		
		// Resets the name depth to -100, the value that showName replaces with -110 or -130.
		Vector3 namePos = lblName.transform.localPosition;
		namePos.z = -100;
		lblName.transform.localPosition = namePos;
		
		if(lblName.gameObject.activeSelf)
		{
			lblName.gameObject.SetActive(false);
		}

		lblStatusName.text = string.Empty;
		
		if(sideEffect.gameObject.activeSelf)
		{
			sideEffect.gameObject.SetActive(false);
		}

		if(badge.gameObject.activeSelf)
		{
			badge.gameObject.SetActive(false);
		}

        if(flags.gameObject.activeSelf)
        {
            flags.gameObject.SetActive(false);
        }

		// Returns the transform to MapCache for reuse, so the next Show sees only the state reset
		// here.
		MapCache.Instance.DeSpawn(transform);
	}
}
