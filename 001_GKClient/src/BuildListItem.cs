/*
 * A recyclable list row bound to one BuildingVO. Assigning Data fills the name, icon, built count
 * and description, recomputes CanBuild and BuildTip on the value object, and hooks the icon's
 * render callback so the icon shader grays out when CanBuild is false. The info button swaps the
 * main group and the description group. Which one is showing is stored in IsInfoStatus on the
 * value object, so a recycled row restores the same view. Clicks travel upward by
 * SendMessageUpwards to the list content's OnInfoClick and OnBuildClick.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuildListItem : ViewListItem
{
    public static string TypeName = "buildListItem";
    public override string Type
    {
        get { return TypeName; }
    }
    
    public UILabel lblName;
    public UITexture imgIco;
    public UILabel lblCount;
    
    public GameObject group;
    
    public GameObject descGroup;
    public UILabel lblDesc;
    
    public UILabel lblLock;
    
    private GKClient.BuildingVO buildingVO;
    
    public GKClient.BuildingVO _BuildingVO
    {
        get { return buildingVO; }
    }
    
    public override object Data
    {
        get { return data; }
        set
        {
            data = null;
            data = value;
            // The row holds both the raw data object and the typed buildingVO; non-BuildingVO data
            // becomes null here and SetData then dereferences it.
            SetData(data as GKClient.BuildingVO);
        }
    }
    
    private void SetData(GKClient.BuildingVO vo)
    {
        buildingVO = vo;
        lblName.text = SELSAVIO.I18N.I18n.T ("building." + buildingVO.type_name + ".name");
        imgIco.mainTexture = Resources.Load<Texture2D>(buildingVO.picPath);
        // With count 2 and maxCount 5 this reads "<built>: 2/5"; when maxCount is 0 or less the
        // slash part is omitted, giving "<built>: 2".
        lblCount.text = SELSAVIO.I18N.I18n.T ("common.built") + ": " + buildingVO.count
            + (buildingVO.maxCount > 0 ? "/" + buildingVO.maxCount : string.Empty);
        
        lblDesc.text = buildingVO.Desc;
        
        // Default layout only; the IsInfoStatus lines below override it for rows that were left
        // showing their description.
        group.gameObject.SetActive(true);
        descGroup.gameObject.SetActive(false);
        
        // Must run before the render callback is assigned, because that callback reads CanBuild.
        CheckRequirements();
        imgIco.onRender = HandleOnRenderCallback;
        
        this.group.gameObject.SetActive (!vo.IsInfoStatus);
        this.descGroup.gameObject.SetActive (vo.IsInfoStatus);
        
        lblName.effectStyle = UILabel.Effect.Outline;
        
        lblName.color = NGUIText.ParseColor ("9FDCB9");
        lblCount.color = NGUIText.ParseColor ("242217");
        lblDesc.color = NGUIText.ParseColor ("242217");
        
        lblLock.gameObject.SetActive (false);
        imgIco.alpha = 1f;
        gameObject.GetComponent<UIButton>().isEnabled = true;
    }
    
    void HandleTutorialMarker ()
    {
        // Reuses an existing marker component if present, so calling this repeatedly never stacks
        // markers; the ID becomes "BuildListItem_" plus the type name.
        TutorialHighlightTargetMarker marker = this.gameObject.GetComponent<TutorialHighlightTargetMarker> ();
       
        if (marker == null) {
            marker = this.gameObject.AddComponent<TutorialHighlightTargetMarker> ();
        }
       
        marker.ID = string.Format ("BuildListItem_{0}", buildingVO.type_name);
    }
    
    private void HandleOnRenderCallback (Material mat)
    {
        // Only materials that expose _isGray are touched, so other shaders render unchanged.
        if (mat.HasProperty("_isGray")) {
            // The gray flag is 1 when CanBuild is false, so set CanBuild in CheckRequirements
            // before the material renders.
            mat.SetInt ("_isGray", buildingVO.CanBuild ? 0 : 1);
        }
    }
    
    private void CheckRequirements ()
    {

        // Reset on every bind so a recycled value object does not keep an earlier false result.
        buildingVO.CanBuild = true;
        // When the max count is reached, BuildTip is set and building is blocked. BuildTip is
        // written only in this branch, not when a requirement fails.
        if (buildingVO.ReachMaxCount)
        {
            buildingVO.BuildTip = SELSAVIO.I18N.I18n.T ("common.reachmaxcount");
            buildingVO.CanBuild = false;
        }
        else
        {
            bool needBreak = false;
            // Every required type must have at least one city building at or above the required
            // level; the first type that fails sets CanBuild false and stops the loop. For
            // example, with a requirement of type 5 at level 3 and a city holding type 5 at levels
            // 1 and 2, FindAll returns an empty list and building is blocked.
            foreach (KeyValuePair<int, int> item in buildingVO.require.buildings)
            {
                int type = item.Key;
                int level = item.Value;

                List<GKClient.BuildingVO> buildings = buildingVO.city.FindBuildingsByType(type);
                if (buildings == null)
                {
                    needBreak = true;
                }
                else
                {
                    buildings = buildings.FindAll(delegate(GKClient.BuildingVO b)
                    {
                        return b.level >= level;
                    });
                    
                    needBreak = buildings.Count == 0;
                }
                if (needBreak)
                {
                    buildingVO.CanBuild = false;
                    break;
                }
            }
        }

    }
    
    public void OnInfo()
    {
        // Each group is flipped from its current state, so repeated clicks alternate between the
        // main and the description view.
        group.gameObject.SetActive(!group.gameObject.activeInHierarchy);
        descGroup.gameObject.SetActive(!descGroup.gameObject.activeInHierarchy);
        // Sends the raw data object; the first upward component with an OnInfoClick method
        // receives it.
        SendMessageUpwards("OnInfoClick", data);
        UpdateStatus();
    }

    public void OnBuild()
    {
        SendMessageUpwards("OnBuildClick", data);
        UpdateStatus();
    }

    public void HideInfo()
    {
        group.gameObject.SetActive(true);
        descGroup.gameObject.SetActive(false);
        UpdateStatus();
    }

    private void UpdateStatus()
    {
        // Read after the toggle, so the value object records the view that is now showing.
        buildingVO.IsInfoStatus = descGroup.gameObject.activeInHierarchy;
        lblLock.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Separate from buildingVO: nothing shown here assigns _build, so this property and
    /// _BuildingVO can return different objects.
    /// </summary>
    private GKClient.BuildingVO _build;

    public GKClient.BuildingVO BuildingVO
    {
        get { return _build; }
        set { _build = value; }
    }
}
