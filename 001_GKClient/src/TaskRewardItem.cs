/*
 * One reward slot in a task row, showing either an item texture with an optional quality tint or a
 * resource sprite, plus a "+amount" label. Awake caches the position, alpha and scale tweens of
 * the icon, the resource icon and the label. initData fills the slot and resets those tweens, and
 * playAnimation runs them. OnAnimationFinished then sends the slot index up so the next slot can
 * play. In the Arabic version, some scale tweens are mirrored on x.
 */
using GKClient;
using UnityEngine;

public class TaskRewardItem : MonoBehaviour
{
    #region UI Component

    public UITexture ico;
    public UILabel number;
    public UISprite icoRes;
    public GameObject icoBg;
    public GameObject icoResBg;
    public UITexture quality;

    #endregion UI Component

    #region Tween Cache

    private TweenPosition tweenPosIco;
    private TweenAlpha tweenAlphaIco;
    private TweenScale tweenScaleIco;

    private TweenPosition tweenPosIcoRes;
    private TweenAlpha tweenAlphaIcoRes;
    private TweenScale tweenScaleIcoRes;

    private TweenPosition tweenPosIcoNumber;
    private TweenAlpha tweenAlphaIcoNumber;
    private TweenScale tweenScaleIcoNumber;

    #endregion Tween Cache

    /// <summary>
    /// Slot position set by initData and sent back in OnAnimationFinished.
    /// </summary>
    private int index;

    public void Awake()
    {
        // The tween components are looked up here and reused by playAnimation and resetAnimation.
        if(tweenPosIco == null)
        {
            tweenPosIco = ico.gameObject.GetComponent<TweenPosition>();
            tweenAlphaIco = ico.gameObject.GetComponent<TweenAlpha>();
            tweenScaleIco = ico.gameObject.GetComponent<TweenScale>();

            tweenPosIcoRes = icoRes.gameObject.GetComponent<TweenPosition>();
            tweenAlphaIcoRes = icoRes.gameObject.GetComponent<TweenAlpha>();
            tweenScaleIcoRes = icoRes.gameObject.GetComponent<TweenScale>();

            tweenPosIcoNumber = number.gameObject.GetComponent<TweenPosition>();
            tweenAlphaIcoNumber = number.gameObject.GetComponent<TweenAlpha>();
            tweenScaleIcoNumber = number.gameObject.GetComponent<TweenScale>();

            if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
            {
                // Negating the absolute value mirrors the label on x, and the value stays negative
                // if this runs again.
                tweenScaleIcoNumber.from.x = -Mathf.Abs(tweenScaleIcoNumber.from.x);
                tweenScaleIcoNumber.to.x = -Mathf.Abs(tweenScaleIcoNumber.to.x);
            }
        }
    }

    public void initData(int number, TaskRewardType type, int index, int id = 0)
    {
        this.index = index;
        ItemVO itemVO = null;
        switch (type)
        {
            // Item and alliance gift rewards look up an item by id and load its icon into ico
            // through a callback; every other type uses a resource sprite instead.
            case TaskRewardType.ITEM:
            case TaskRewardType.ALLIANCE_GIFT:
                itemVO = ItemProxy.Instance.getGdsItemVO(id);
                ico.gameObject.SetActive(true);
                icoBg.SetActive(true);
                ItemProxy.Instance.loadItemIconTexture2D(itemVO.getIcoPath(), (receive) => {
                        ico.mainTexture = receive;
                }, this.gameObject);
                icoRes.gameObject.SetActive(false);
                icoResBg.SetActive(false);
                // The quality overlay is shown only for a material or gem, and hidden for any
                // other item.
                if (itemVO.IsMaterial || itemVO.IsGem)
                {
                    quality.gameObject.SetActive(true);
                    quality.color = Utils.getQualityColor(itemVO.quality);
                }
                else
                {
                    quality.gameObject.SetActive(false);
                }
                break;
            default:
                ico.gameObject.SetActive(false);
                icoBg.SetActive(false);
                icoRes.gameObject.SetActive(true);
                icoResBg.SetActive(true);
                quality.gameObject.SetActive(false);
                icoRes.spriteName = TaskProxy.Instance.getRewardIcoString(type);
                // In the Arabic version the XP sprite is mirrored; using -Mathf.Abs keeps the
                // tween's x negative across repeated initData calls instead of flipping it back.
                if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION && icoRes.spriteName == "ico_xp")
                {
                    icoRes.transform.localScale = new Vector3(-1, 1, 1);
                    tweenScaleIcoRes.from.x = -Mathf.Abs(tweenScaleIcoRes.from.x);
                    tweenScaleIcoRes.to.x = -Mathf.Abs(tweenScaleIcoRes.to.x);
                }
                break;
        }
        // The amount is shown with a leading plus sign.
        this.number.text = string.Format("+{0}", number.FormatWithComma());

        // This runs after the active objects are chosen, because resetAnimation touches only the
        // objects that are active.
        resetAnimation();
    }

    #region Animation

    /// <summary>
    /// Sends this slot's index up so taskItemAnimationFinished can start the next slot.
    /// </summary>
    public void OnAnimationFinished()
    {
        SendMessageUpwards("taskItemAnimationFinished", this.index);
    }

    /// <summary>
    /// Raises each active part from its resting depth of 8 to 20 while its tweens play forward.
    /// </summary>
    public void playAnimation()
    {
        if (ico.gameObject.activeSelf)
        {
            ico.depth = 20;
            tweenPosIco.PlayForward();
            tweenAlphaIco.PlayForward();
            tweenScaleIco.PlayForward();
        }
        if (icoRes.gameObject.activeSelf)
        {
            icoRes.depth = 20;
            tweenPosIcoRes.PlayForward();
            tweenAlphaIcoRes.PlayForward();
            tweenScaleIcoRes.PlayForward();
        }
        if (number.gameObject.activeSelf)
        {
            number.depth = 20;
            tweenPosIcoNumber.PlayForward();
            tweenAlphaIcoNumber.PlayForward();
            tweenScaleIcoNumber.PlayForward();
        }
    }

    /// <summary>
    /// Puts each active part back at depth 8, with its tweens at their starting values.
    /// </summary>
    private void resetAnimation()
    {
        if (ico.gameObject.activeSelf)
        {
            ico.depth = 8;
            tweenPosIco.ResetToBeginning();
            tweenAlphaIco.ResetToBeginning();
            tweenScaleIco.ResetToBeginning();
        }
        if (icoRes.gameObject.activeSelf)
        {
            icoRes.depth = 8;
            tweenPosIcoRes.ResetToBeginning();
            tweenAlphaIcoRes.ResetToBeginning();
            tweenScaleIcoRes.ResetToBeginning();
        }
        if (number.gameObject.activeSelf)
        {
            number.depth = 8;
            tweenPosIcoNumber.ResetToBeginning();
            tweenAlphaIcoNumber.ResetToBeginning();
            tweenScaleIcoNumber.ResetToBeginning();
        }
    }

    #endregion Animation
}
