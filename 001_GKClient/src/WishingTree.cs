/*
 * Shows the wishing tree building in the city and links it to the game through a mediator.
 * CityWishTree shows either a shaking free label or the tree level. It blocks clicks below the
 * castle unlock level and plays a highlight after each accepted click. CityWishMediator is
 * registered through the attributes and subscribes to the view's events. It requests wish info
 * from the server on register and routes named notifications to view updates or to the
 * dialog-opening click path.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKClient;
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(__RegisterMediator))]
[Register(typeof(CityWishMediator))]
public class CityWishTree : MonoBehaviour
{
    private WishingTreeVO vo;

    public event Action OnClickWishTree;
    public event Action<int,int> OnClickWishIcon;

    public UILabel lblLevel;

    /// <summary>
    /// Free wishes take priority. With total_free_count 2 the label shows the free text and shakes.
    /// With 0 it shows the level prefix plus wish_level, and any shake is removed.
    /// </summary>
    public void UpdateWishTree(WishingTreeVO _vo)
    {
        vo = _vo;
        if (vo.total_free_count > 0)
        {
            lblLevel.text = I18n.T("common.free");
            PlayShake();
        }
        else
        {
            lblLevel.text = I18n.T("common.lv") + _vo.wish_level.ToString();
            StopShake();
        }
    }
    public void ClickTree()
    {
        // Below the unlock level only a warning alert appears. The event and the highlight are
        // both skipped.
        if (CityProxy.Instance.City.getCastleBuilding().level < WishingTreeProxy.UnlockLevel())
        {
            GKAlert.Show(I18n.T("alert.warning.wishtree.limitlevel"), I18n.T("common.warning"), ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
            return;
        }

        if (this.OnClickWishTree != null)
        {
            this.OnClickWishTree();
        }
        AddHitEffect(this.gameObject);
    }

    public void OnCloseWishView()
    {
        RemoveHightLight(this.gameObject);
    }

    /// <summary>
    /// Shared by every CityWishTree and created lazily. isHitted belongs to each instance and
    /// decides whether LateUpdate advances the effect.
    /// </summary>
    private static FadeInAndOut hitEffect;

    bool isHitted = false;

    public void AddHitEffect(GameObject hitObj)
    {
        if (hitEffect == null)
        {
            hitEffect = new FadeInAndOut();
        }
        isHitted = true;
        hitEffect.AddHightLight(hitObj, true);
    }

    /// <summary>
    /// Advances the highlight each frame after a click until it reports finished.
    /// </summary>
    void LateUpdate()
    {
        if (hitEffect != null && isHitted)
        {
            hitEffect.Update();
            if (hitEffect.finished())
            {
                isHitted = false;
            }
        }
    }

    public void RemoveHightLight(GameObject hitObj)
    {
        if (hitEffect == null)
        {
            hitEffect = new FadeInAndOut();
        }
        hitEffect.RemoveHightLight(hitObj);
        isHitted = false;
    }

    public void StopShake()
    {
        // Removes both tween components that may drive the label, so PlayShake always adds one
        // fresh TweenShake.
        TweenShake tween = this.lblLevel.gameObject.GetComponent<TweenShake>();
        if (null != tween) Destroy(tween);
        iTween iTweenshake = this.lblLevel.gameObject.GetComponent<iTween>();
        if (null != iTweenshake) Destroy(iTweenshake);
    }

    public void PlayShake()
    {
        // Shakes only after UpdateWishTree has supplied a VO with free wishes left. Before that,
        // the city notification has no effect.
        if (vo != null)
        {
            if (vo.total_free_count > 0)
            {
                StopShake();
                this.lblLevel.transform.gameObject.AddComponent<TweenShake>();
            }
        }
    }
}

public class CityWishMediator : Mediator
{
    public new const string NAME = "CityWishingMediator";

    public CityWishTree CityWishingTree
    {
        get
        {
            return ViewComponent as CityWishTree;
        }
    }

    public CityWishMediator(object viewComponent)
        : base(NAME, viewComponent)
    {

    }

    /// <summary>
    /// The two subscriptions made here are undone in OnRemove.
    /// </summary>
    public override void OnRegister()
    {
        base.OnRegister();
        this.CityWishingTree.OnClickWishTree += ClickTree;
        this.CityWishingTree.OnClickWishIcon += OnClickIcon;
        NetProxy.Instance.OnGetWishInfo();
    }

    public override void OnRemove()
    {
        base.OnRemove();
        this.CityWishingTree.OnClickWishTree -= ClickTree;
        this.CityWishingTree.OnClickWishIcon -= OnClickIcon;
    }

    private void ClickTree()
    {
        // The dialog opens from the callback carried by the notification, together with the tree's
        // local position.
        this.SendNotification(new MovePosNotification(CityWishingTree.gameObject.transform.localPosition, 0.5f, true, () =>
        {
            GKFrameManager.Instance.Show("wishing_tree_dialog", "wishing_tree_content",null,"popwishwindow");
        }));
    }

    void OnMovetoWishtree(INotification noti)
    {
        ClickTree();
    }

    void OnClickIcon(int type, int gold)
    {
        NetProxy.Instance.OnRequestWish(type, gold);
    }

    void UpdateWishTree(INotification noti)
    {
        CityWishingTree.UpdateWishTree(WishingTreeProxy.Instance.wishVO);
    }

    void ShowCircleWish(INotification noti)
    {
        
    }

    void OnCloseWishingTreeView(INotification noti)
    {
        CityWishingTree.OnCloseWishView();
    }

    /// <summary>
    /// move_to_wishtree reuses the click path, and showCityNotification re-runs PlayShake.
    /// </summary>
    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>()
        {
            {"update_wishing_tree",UpdateWishTree},
            {"show_city_circle_wish",ShowCircleWish},
            {"close_wish_view",OnCloseWishingTreeView},
            {"move_to_wishtree",OnMovetoWishtree},
            {"showCityNotification",(INotification)=>
                {
                    CityWishingTree.PlayShake();
                }},
        };
    }
}
