/*
 * Highlights the object under the pointer. It remembers the current hit object, moves its HexCell
 * with Move when it is entered or left, and places the selectCell marker over it. Show must call
 * HideObj before it reassigns currentObj, because the cell property reads the field, not the
 * method parameter.
 */
using UnityEngine;

public class SelectCell : MonoBehaviour
{

    public Material material;
    public GameObject selectCell;
    static FadeInAndOut hitEffect;
    public float time = 0.1f;
    public float height = 10f;
    GameObject currentObj;
    public void Init(MapLayout layout)
    {

    }

    public void Show(GameObject hitObj)
    {

        // Repeated calls with the same object, including repeated nulls, change nothing.
        if (currentObj == hitObj) return;

        if (currentObj != null)
        {
            HideObj(currentObj);
        }

        currentObj = hitObj;

        if (hitObj == null)
        {
            selectCell.gameObject.SetActive(false);
        }
        else if (hitObj != null && hitObj.transform.parent != null)
        {
            this.ShowObj(hitObj);
            selectCell.gameObject.SetActive(true);
            Vector3 position = selectCell.transform.localPosition;
            // The marker takes x and z from the hit object's grandparent and keeps its own y.
            position.x = hitObj.transform.parent.parent.localPosition.x;
            position.z = hitObj.transform.parent.parent.localPosition.z;
            selectCell.transform.localPosition = position;
        }
    }

    void HideObj(GameObject currentObj)
    {
        if (null != cell && cell.needMove)
        {
            // Move gets 0 when the cell is left and 1 in ShowObj when it is entered, with the same
            // time and height.
            cell.Move(0, time, height);
        }
    }

    void ShowObj(GameObject currentObj)
    {
        if (cell != null && cell.needMove)
        {
            cell.Move(1, time, height);
        }
    }

    HexCell cell
    {
        get
        {
            // Searches the current object and its ancestors for a HexCell.
            return currentObj.GetComponentInParent<HexCell>();
        }
    }


    void LateUpdate()
    {
    }
}
