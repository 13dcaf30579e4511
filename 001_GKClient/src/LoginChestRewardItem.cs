/*
 * Shows one reward slot in the chest reward popup, using a loaded texture or an atlas sprite
 * depending on the reward, and shows an item tip on request.
 */
using UnityEngine;

public class LoginChestRewardItem : MonoBehaviour
{
    public UISprite bg;
    public UILabel lblCount;

    public UITexture itemIco;
    public UISprite itemSpr;

    public UILabel lblName;

    private LoginChestRewardsVO vo;

    public void SetData(LoginChestRewardsVO vo, int index, bool left)
    {
        this.vo = vo;
        lblCount.text = vo.count.ToString();
        lblName.text = vo.name;

        if (vo.isTexture)
        {
            itemIco.gameObject.SetActive(true);
            itemSpr.gameObject.SetActive(false);
            // The texture arrives asynchronously; in the Arabic build the icon is mirrored with a
            // negative x scale.
            Utils.LoadRewardTexture(vo.type, vo.texInfo, delegate(Texture2D tex)
            {
                itemIco.mainTexture = tex;
            });

            if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
            {
                itemIco.transform.localScale = new Vector3(-1f, 1f, 1f);
            }
        }
        else
        {
            itemIco.gameObject.SetActive(false);
            itemSpr.gameObject.SetActive(true);
            itemSpr.spriteName = vo.itemIco;
        }
    }

    public void ShowTooltip()
    {
        // Anchors the tip half the background width to the right of the slot's origin, then
        // converts it to world and screen space.
        Vector3 pos = Vector3.zero;
        pos.x += bg.width / 2f;

        pos = bg.transform.localToWorldMatrix.MultiplyPoint(pos);

        string title = lblName.text;
        string desc;

        if (vo.item == null)
        {
            // Non-item rewards use their name as the description.
            desc = title;
        }
        else
        {
            desc = vo.item.desc;
        }

        UIItemTip.Show(title, desc, 0, UICamera.current.GetComponent<Camera>().WorldToScreenPoint(pos), true, null);
    }
}
