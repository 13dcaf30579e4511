/*
 * Draws a resource cell. The inherited Show flow sets the tile size, texture path and texture,
 * then this class updates the overlays. Those overlays are an occupation flag coloured by
 * occupant, an alliance tag and alliance site display, and a safety mask shown when the cell's
 * states include 2. Awake and Hide turn the overlays off. A pooled object therefore starts each
 * Show with only what the current cell turns on.
 */
using SELSAVIO;
using GKClient;
using UnityEngine;

public class MapResObj : MapDataObj
{
    public UISprite flagSprite;
    public MeshRenderer safeMask;
    
    public GameObject alliace_tag;
    public MapAllianceSite alliance_site;

    public GameObject levelgroup;
    public UITexture dragon;

    public void Awake()
    {
        if (flagSprite.gameObject.activeSelf)
        {
            flagSprite.gameObject.SetActive(false);
        }

        if (safeMask.gameObject.activeSelf)
        {
            safeMask.gameObject.SetActive(false);
        }

        if (alliace_tag.gameObject.activeSelf)
        {
            alliace_tag.gameObject.SetActive(false);
        }

        if (dragon.gameObject.activeSelf)
        {
            dragon.gameObject.SetActive(false);
        }
    }

    public override void Show(MapCellVO vo, int moveState = -1)
    {
        base.Show(vo, moveState);
    }

    protected override void LayoutWithMove()
    {
        if (vo.isAllianceResourceSite)
        {
            // Alliance resource sites are 180 units square; gold is 256 wide on x and z; other
            // resources use 191 by 159.5. The level group is scaled to match each size.
            scale.x = scale.y = scale.z = 180;
            levelgroup.transform.localScale = new Vector3(0.006f, 0.006f, 0.006f);
        }
        else if (vo.obj_type == (int)MapTypeConstants.GOLD)
        {
            scale.x = scale.z = 256;
            levelgroup.transform.localScale = new Vector3(0.0044f, 0.0044f, 0.0044f);
        }
        else
        {
            scale.x = 191;
            scale.z = 159.5f;
            levelgroup.transform.localScale = new Vector3(0.006f, 0.006f, 0.007f);
        }
        
        pos.x = -1;
        // In the raised state (moveState 1) z keeps its current value, so the raise is not undone;
        // otherwise the tile sits at z 0.2.
        if (moveState != 1)
        {
            pos.z = 0.2f;
        }
    }

    protected override void DisplayPath()
    {
        // Only the five listed types set a path; for any other type tilePath keeps its previous
        // value.
        switch ((MapTypeConstants)vo.obj_type)
        {
            case MapTypeConstants.FOOD:
                tilePath = "Textures/Map/map_food/map_food";
                break;
            case MapTypeConstants.WOOD:
                tilePath = "Textures/Map/map_wood/map_wood";
                break;
            case MapTypeConstants.STONE:
                tilePath = "Textures/Map/map_stone/map_stone";
                break;
            case MapTypeConstants.ORE:
                tilePath = "Textures/Map/map_ore/map_ore";
                break;
            case MapTypeConstants.GOLD:
                tilePath = "Textures/Map/map_gold";
                break;
        }

        // A monster-drop resource uses its own texture whatever its type.
        if (vo.isMonsterDropRes)
        {
            tilePath = "Textures/Map/mon_res";
        }
    }
    
    protected override void DisplayTexture()
    {
        // Alliance sites get a material by resource type; monster-drop and gold cells load the
        // texture by path with the offset reset to 0 and the scale to 1, so the whole image shows;
        // all other cells use the base path-based lookup.
        if (vo.isAllianceResourceSite)
        {
            MapProxy.Instance.SetMapAllianceResMaterial(tile.material, (MapTypeConstants)vo.obj_type);
            alliance_site.ShowSite(vo.obj_type);

        }
        else if (vo.isMonsterDropRes || vo.obj_type == (int)MapTypeConstants.GOLD) 
        {
            MapProxy.Instance.setMainTexture(tile.material, tilePath);
            tile.material.mainTextureOffset = new Vector2(0,0);
            tile.material.mainTextureScale = new Vector2(1, 1);
        }
        else
        {
            base.DisplayTexture();
        }      
    
        // The flag shows only on an occupied resource: green-style for your own, the alliance icon
        // for allies, the third icon for everyone else. Any other cell hides the flag and the
        // dragon texture.
        if (vo.isResource && vo.IsOccupy)
        {
            if (!flagSprite.gameObject.activeSelf)
            {
                flagSprite.gameObject.SetActive(true);
            }
            if (vo.IsBySelfOccupy)
            {
                flagSprite.spriteName = "ico_gather_tip2";
            }
            else if (vo.IsSameAlliance)
            {
                flagSprite.spriteName = "ico_gather_tip1";
            }
            else
            {
                flagSprite.spriteName = "ico_gather_tip3";
            }
        }
        else
        {
            if (flagSprite.gameObject.activeSelf)
            {
                flagSprite.gameObject.SetActive(false);
            }
            if (dragon.gameObject.activeSelf)
            {
                dragon.gameObject.SetActive(false);
            }
        }

        alliace_tag.gameObject.SetActive(vo.isAllianceResourceSite);

        setStates();
    }

    public void setStates()
    {
        // The mask is hidden first, then shown again only if some state equals 2; the loop stops
        // at the first match.
        if (vo.states != null && vo.states.Count > 0)
        {
            if (safeMask.gameObject.activeSelf)
            {
                safeMask.gameObject.SetActive(false);
            }
            foreach (int state in vo.states)
            {
                if (state == 2)
                {
                    if (!safeMask.gameObject.activeSelf)
                    {
                        safeMask.gameObject.SetActive(true);
                    }
                    MapProxy.Instance.setMainTexture(safeMask.material, "Textures/Map/map_resourcesite_safety");
                    safeMask.transform.localPosition = new Vector3(4.4f, 2f, 1.2f);
                    // The mask is 220 units square, wider than the 191-wide tile, so it extends
                    // past the tile.
                    safeMask.transform.localScale = new Vector3(220f, 1, 220f);// width 220
                    break;
                }
            }
        }
        else
        {
            if (safeMask.gameObject.activeSelf)
            {
                safeMask.gameObject.SetActive(false);
            }
        }
    }

    public override void Hide()
    {
        base.Hide();
        if (flagSprite.gameObject.activeSelf)
        {
            flagSprite.gameObject.SetActive(false);
        }
        if (safeMask.gameObject.activeSelf)
        {
            safeMask.gameObject.SetActive(false);
        }
        if (alliace_tag.gameObject.activeSelf)
        {
            alliace_tag.gameObject.SetActive(false);
        }
        if (dragon.gameObject.activeSelf)
        {
            dragon.gameObject.SetActive(false);
        }
        // The alliance site display is hidden even when this cell was not a site.
        alliance_site.Hide();
    }
}
