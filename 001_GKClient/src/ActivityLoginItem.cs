/*
 * Renders one reward entry for the login activity from an AttackMonsterItemVo. initData picks an
 * item texture or a resource sprite by reward type, formats the count range and tints the quality
 * frame. It also chooses between the range label and the random-count label, and adjusts the
 * layout for the Arabic build. ShowTooltip turns the icon's position into screen space for the
 * item tip.
 */
using UnityEngine;

public class ActivityLoginItem : ViewListItem
{
    public UITexture ico;
    public UISprite sprite;
    public UITexture imgQuality;
    public UILabel lblCount;
    public UILabel lblRandCount;

    public static string TypeName = "ActivityLoginItem";
    public override string Type
    {
        get
        {
            return TypeName;
        }
    }

    private AttackMonsterItemVo vo;

    public void initData(AttackMonsterItemVo vo)
    {
        this.vo = vo;

        // Only ITEM and RESOURCE change icon visibility; any other type leaves both icon widgets
        // as they were.
        switch (vo.type)
        {
            case RewardTypeConstants.ITEM:
                ico.gameObject.SetActive(true);
                ItemProxy.Instance.loadItemIconTexture2D(vo.ico, (Texture2D receive) =>
                {
                    ico.mainTexture = receive;
                }, this.gameObject);

                if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
                {
                    // A negative x scale mirrors the icon horizontally.
                    ico.transform.localScale = new Vector3(-1f, 1f, 1f);
                }

                sprite.gameObject.SetActive(false);
                break;
            case RewardTypeConstants.RESOURCE:
                ico.gameObject.SetActive(false);
                sprite.gameObject.SetActive(true);
                sprite.spriteName = vo.ico;
                break;
            default:
                break;
        }

        // The count range reads "x{sCount}~{tCount}", e.g. 2 and 5 give "x2~5"; a non-positive
        // sCount blanks the label.
        if (vo.sCount <= 0)
        {
            lblCount.text = string.Empty;
        }
        else
        {
            if(SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
            {
                // RTL conversion is switched off so the range text keeps its left-to-right order.
                lblCount.rtlConvert = false;
                lblCount.text = string.Format("x{0}~{1}", vo.sCount, vo.tCount);
            }
            else
            {
                lblCount.text = string.Format("x{0}~{1}", vo.sCount, vo.tCount);
            }
        }

        // imgQuality and lblRandCount are optional references and are checked for null before use.
        if (vo.item != null && imgQuality != null)
        {
            imgQuality.mainTexture = ItemProxy.Instance.loadIcoBGTexture(vo.item);
            imgQuality.color = Utils.getQualityColor(vo.item.quality);
        }
        else if (imgQuality != null)
        {
            imgQuality.mainTexture = null;
        }


        if (lblRandCount != null)
        {
            // A positive random count replaces the range label with lblRandCount.
            if (vo.count > 0)
            {
                lblCount.gameObject.SetActive(false);
                lblRandCount.gameObject.SetActive(true);
            }
            else
            {
                lblCount.gameObject.SetActive(true);
                lblRandCount.gameObject.SetActive(false);
            }

            lblRandCount.text = vo.count.ToString();

            if(SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
            {
                lblRandCount.transform.localPosition = new Vector3(21,lblRandCount.transform.localPosition.y, lblRandCount.transform.localPosition.z);
            }
        }
    }

    public void ShowTooltip()
    {
        // Anchors the tip one icon height above the icon, converts it to world space, then to
        // screen space through the current UI camera.
        Vector3 pos = ico.transform.localPosition;
        pos.y += ico.height;

        pos = ico.transform.localToWorldMatrix.MultiplyPoint(pos);

        string desc;

        if (vo.item == null)
        {
            desc = vo.desc;
        }
        else
        {
            desc = vo.item.desc;
        }

        UIItemTip.Show(vo.item == null ? vo.desc : vo.item.name, desc, 0, UICamera.current.GetComponent<Camera>().WorldToScreenPoint(pos), true, null);
    }
}
