/*
 * Toggles the building model for an alliance resource site, one child object per resource type.
 */
using SELSAVIO;
using UnityEngine;

public class MapAllianceSite : MonoBehaviour
{
    public GameObject farm;
    public GameObject sawmill;
    public GameObject quarry;
    public GameObject mine;
    public GameObject gold;

    /// <summary>
    /// Hide runs first and also switches off this object, which is why SetActive(true) has to
    /// follow it. A type with no case leaves only the empty root showing. The gold model is
    /// optional and null-checked.
    /// </summary>
    public void ShowSite(int type)
    {
        Hide();
        this.gameObject.SetActive(true);
        switch ((MapTypeConstants)type)
        {
            case MapTypeConstants.FOOD:
                farm.SetActive(true);
                break;
            case MapTypeConstants.WOOD:
                sawmill.SetActive(true);
                break;
            case MapTypeConstants.STONE:
                quarry.SetActive(true);
                break;
            case MapTypeConstants.ORE:
                mine.SetActive(true);
                break;
            case MapTypeConstants.GOLD:
                if (gold != null)
                    gold.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Switches off every site model and this object. The activeSelf checks avoid redundant
    /// SetActive calls.
    /// </summary>
    public void Hide()
    {
        if (farm.activeSelf) farm.SetActive(false);
        if (sawmill.activeSelf) sawmill.SetActive(false);
        if (quarry.activeSelf) quarry.SetActive(false);
        if (mine.activeSelf) mine.SetActive(false);
        if (gold != null && gold.activeSelf) gold.SetActive(false);
        if (this.gameObject.activeSelf)
            this.gameObject.SetActive(false);
    }

}
