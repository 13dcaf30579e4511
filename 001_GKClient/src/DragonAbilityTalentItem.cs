/*
 * A slot for one dragon talent. SetData loads the talent's icon through ItemProxy, optionally
 * shows the lock marker and shows the short requirement text. ShowTooltip shows the name and
 * description, prefixed by a green status line while the talent is active or cooling down.
 */
using GKClient;
using SELSAVIO;
using UnityEngine;
using I18N = SELSAVIO.I18N;


public class DragonAbilityTalentItem : ViewListItem
{
    public static string TypeName = "DragonAbilityTalentItem";
    public override string Type
    {
        get { return TypeName; }
    }

    public UITexture icon;

    public UILabel name;

    public GameObject locker;

    private DragonTalentVO talent;

    private int preDragonType = -1;

    public void SetData(DragonTalentVO talent, bool isShowUnlocker)
    {
        this.talent = talent;

        ItemProxy.Instance.loadItemIconTexture2D(this.talent.icoPath, texture =>
        {
            if ((this.gameObject) != null)
            {
                icon.mainTexture = texture;
            }
        }, this.gameObject);

        // When isShowUnlocker is false the locker keeps its previous state; DragonAbility passes
        // false.
        if (isShowUnlocker)
        {
            locker.SetActive(talent.isLock);
        }

        name.text = talent.reqDescSimple;
    }

    public void ShowTooltip()
    {
        string activeStr = string.Empty;
        // Active takes precedence over cooldown. When neither holds, activeStr stays empty and the
        // description still follows a leading newline.
        if (talent.IsActive)
        {
            // NGUI colour markup: the text between the hex tag and [-] is drawn green.
            activeStr = "[66FF71]" + I18N.I18n.T("common.dragontalent.activing") + "[-]";
        }
        else if (talent.IsCoolDown)
        {
            activeStr = "[66FF71]" + I18N.I18n.T("common.dragontalent.cooldowning") + "[-]";
        }

        Vector3 worldPos = icon.transform.position;
        worldPos.y = transform.position.y;
        UIItemTip.Show(talent.name, activeStr + "\n" + talent.desc, 0,
            UICamera.current.GetComponent<Camera>().WorldToScreenPoint(worldPos));

    }
}
