/*
 * A building with a level label and an upgrade icon. The icon starts hidden, and only ShowUpgrade
 * toggles it.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.APP_VERSION;

public class BuildingElement : BaseBuilding
{
    public UILabel lblLevel;
    public UISprite upgradeIco;
    
    protected override void Awake()
    {
        base.Awake();
        //workaround, Arabic version, need move some offset
        if (AppVersion.IS_ARABIC_VERSION) {
            // Tighter letter spacing is applied only in the Arabic build.
            lblLevel.spacingX = -6;
        }
        
        upgradeIco.gameObject.SetActive(false);
    }

    public override void UpdateStatus(int level, BuildingState state)
    {
        base.UpdateStatus(level, state);

        //change level
        lblLevel.text = level.ToString();

        // The label and its parent badge get the same camera-facing rotation; the badge gets it
        // through RelaceLevelPic.
        lblLevel.transform.localRotation=Quaternion.Euler(new Vector3(36,-55,-41));
        RelaceLevelPic(lblLevel.transform.parent);
    }
    
    public override void ShowUpgrade(bool show)
    {
        base.ShowUpgrade(show);
        upgradeIco.gameObject.SetActive(show);
    }
}
