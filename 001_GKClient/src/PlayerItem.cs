/*
 * Represents one cell in the item grid. initUI looks up the count label and the selection marker,
 * and setData binds an ItemVO to the cell, loading its icon asynchronously and setting the count,
 * the new badge and the selection state. A click sends "clickItem" with the item id up the
 * hierarchy, where PlayerItemListView.clickItem handles it.
 */
using UnityEngine;
using SELSAVIO.I18N;
using Object = UnityEngine.Object;
using GKClient;
using SELSAVIO.APP_VERSION;


public class PlayerItem : GridItem
{
    UILabel number;
    public UILabel newItem;
    Transform select;

    public override void initUI(Transform parent)
    {
        base.initUI(parent);
        // The lookup runs only while the field is still unset, so calling initUI again on a reused
        // cell skips the search.
        if (number == null)
        {
            Transform numberTransform = body.transform.Find("number");

            if (numberTransform != null)
            {
                number = (UILabel)numberTransform.GetComponent(typeof(UILabel));
            }
            if (numberTransform == null || number == null)
            {
                Debug.LogError("-----Can't find child 'number' in PlayerItem!");
            }
        }

        if (select == null)
        {
            select = this.transform.Find("select");
            if (select == null)
            {
                Debug.LogError("-----Can't find child 'select' in PlayerItem!");
            }
        }
        newItem.text = I18n.T("common.new");
        transform.parent = parent;
        transform.Reset();
    }

    public void setData(Transform parent, GKClientVO clientVO)
    {
        this.gameObject.SetActive(true);
        this.transform.parent = parent;
        transform.Reset();

        ItemVO item = (ItemVO)clientVO;
        gameObject.name = item.id.ToString();
        Id = item.id;
        ItemProxy.Instance.loadItemIconTexture2D(item.getIcoPath(), (Texture2D receive) =>
            {
                setIco(receive);
            }, gameObject);

        // In the Arabic build the icon is mirrored horizontally and the count label is moved to x
        // = 21, keeping its y and z.
        if (AppVersion.IS_ARABIC_VERSION)
        {
            _ico.transform.localScale = new Vector3(-1, 1, 1);
            number.transform.localPosition = new Vector3(21, number.transform.localPosition.y, number.transform.localPosition.z);
        }


        setNumber(item.count);

        setNewItem(item.isNew);
        // Every cell starts unselected; the list view marks the current item again afterwards
        // through setSelect.
        setSelect(false);
    }

    public void setNumber(int number)
    {
        this.number.text = number.FormatWithComma();
    }

    public void setNewItem(bool isNew)
    {
        newItem.gameObject.SetActive(isNew);
    }

    public void setSelect(bool isSelect)
    {
        select.gameObject.SetActive(isSelect);
    }

    public void onClick()
    {
        // The id is sent as a string, and the receiver converts it back with Convert.ToInt32.
        this.SendMessageUpwards("clickItem", Id.ToString());
    }
}
