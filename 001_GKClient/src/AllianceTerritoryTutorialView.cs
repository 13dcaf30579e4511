/*
 * Shows what an alliance must meet to unlock a building: a title, a description and condition
 * rows. Each row has a text, a value, an icon and a tick that appears when the condition is met.
 * The rows are parallel arrays that share one index. Clear hides every row, and each Set call
 * shows only the row it fills. Slots are shared: SetAllianceCity uses 0, SetAlliancePower 1, and
 * SetAllianceMemberCount and SetAllianceGift both use 2, while SetAllianceTechLevel takes any
 * index. The caller's choice of calls decides which content fills each slot.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using UnityEngine;

[SELSAVIO.MVC.Register(typeof(AllianceTerritoryTutorialViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
[ContentIDAttribute("alliance_territory_tutorial_content")]
public class AllianceTerritoryTutorialView : GKContent {
    public UILabel lblTitle;
    public UILabel lblDesc;
    public UILabel[] lblDescs;
    public UILabel[] lblValues;
    public UISprite[] icons;
    public UISprite[] sprOKs;
    public FlagFloat flag;
    public UIPanel contentPanel;
    public DepthAdjust flagDepth;
    public GameObject[] conditions;
    /// <summary>
    /// Every tick starts hidden; only the setters' ok flag turns one on.
    /// </summary>
    public void Awake() {
        foreach(var item in sprOKs) {
            item.gameObject.SetActive(false);
        }
    }
    public void Clear() {
        for (int i = 0; i < conditions.Length; i++) {
            conditions[i].gameObject.SetActive(false);
        }
    }
    public void SetTitle(string title) {
        lblTitle.text = title;
    }
    public void SetDesc(string desc) {
        lblDesc.text = desc;
    }
    /// <summary>
    /// All five arrays must have an entry at index, or the call throws IndexOutOfRangeException.
    /// </summary>
    public void SetAllianceTechLevel(string text, string value, bool ok, int index = 0) {
        conditions[index].gameObject.SetActive(true);
        lblDescs[index].text = text;
        lblValues[index].text = value;
        sprOKs[index].gameObject.SetActive(ok);
        icons[index].spriteName = "alliance_tech";
    }
    public void SetAlliancePower(string text, string value, bool ok) {
        conditions[1].gameObject.SetActive(true);
        lblDescs[1].text = text;
        lblValues[1].text = value;
        sprOKs[1].gameObject.SetActive(ok);
        icons[1].spriteName = "alliance_power";
    }
    public void SetAllianceMemberCount(string text, string value, bool ok) {
        conditions[2].gameObject.SetActive(true);
        lblDescs[2].text = text;
        lblValues[2].text = value;
        sprOKs[2].gameObject.SetActive(ok);
        icons[2].spriteName = "alliance_membercount";
    }
    public void SetAllianceCity(string text, string value, bool ok) {
        conditions[0].gameObject.SetActive(true);
        lblDescs[0].text = text;
        lblValues[0].text = value;
        sprOKs[0].gameObject.SetActive(ok);
        icons[0].spriteName = "alliance_city";
    }
    public void SetAllianceGift(string text, string value, bool ok) {
        conditions[2].gameObject.SetActive(true);
        lblDescs[2].text = text;
        lblValues[2].text = value;
        sprOKs[2].gameObject.SetActive(ok);
        icons[2].spriteName = "alliance_gift";
    }
    /// <summary>
    /// Each frame this keeps the flag's render queue one below the content panel's starting queue,
    /// so 3000 gives 2999. It assigns only when the value differs.
    /// </summary>
    public void LateUpdate() {
        int queue = contentPanel.startingRenderQueue - 1;
        if (flagDepth.renderQueue != queue) {
            flagDepth.renderQueue = queue;
        }
    }
}
