/*
 * Shows the growth fund's castle-level achievements as a scrolling list, with an optional purchase
 * banner above it. initData takes the static achievement definitions and a server response. It
 * decides whether the banner appears: the player must not own the growth gift and must match every
 * audience rule of the fund's purchase config. It then sizes the list's collider, clip region and
 * position to fit, builds one row VO per definition with server status merged in, sorts the rows
 * and reloads the list. The mediator drives rebuilds through updateCastleAchievementList, and
 * polls checkIAPInitializ so the price can be filled in once in-app purchasing is ready.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using SELSAVIO.AssetBundles;

[RequireComponent (typeof(__RegisterMediator))]
[ContentID("castlelevelachievementview_content")]
[Register (typeof(CastleLevelAchievementViewMediator))]
public class CastleLevelAchievementView : BaseListView 
{
    public UITexture banner;
    
    public UILabel lblFundDesc;
    public UILabel lblPrice;
    
    public UILabel lblMultiple;
    public GameObject indicator;

    private int depth;
    private UIPanel panel;

    private GKClient.IapVO iapVO;

    private int growth_multiple;
    private bool isShowMultiple;
    public bool isShowBanner;
    private bool isAudience;

    private GKServer.CastleAchievementListVO castleAchievementListVO;

    public void Awake()
    {
        base.Awake();
        // initData only appends to this list. A rebuild must clear it first, which
        // updateCastleAchievementList does through clearData.
        datas = new List<GKClientVO>();
    }

    public void initData(List<LevelAchievementGDS> list, GKServer.CastleAchievementListVO castleAchievementListVO)
    {
        base.initUI();

        // The panel is looked up from the list's drag panel on the first call and reused on later
        // calls. Row depth in ItemForRowAtIndexPath is derived from it.
        if (panel == null) {
            panel = listView.dragPanel.GetComponent<UIPanel>();
        }

        this.castleAchievementListVO = castleAchievementListVO;
        // This stays null when the response is null, its iap_cfg is null, or no config has the
        // GBOWTH type. A null here rules out the banner.
        IapGDS glowthFundIapGDS = null;
        int[][] audience = null;
        if (castleAchievementListVO != null) {
            if (castleAchievementListVO.iap_cfg != null) {
                glowthFundIapGDS = castleAchievementListVO.iap_cfg.Find(i => i.iap_type == (int)IAPCfgType.GBOWTH);
            }
            // isShowMultiple is only reassigned when a response is present. With a null response
            // it keeps the value from the previous call.
            isShowMultiple = castleAchievementListVO.have_growth_gift > 0;
        }

        growth_multiple = GameConfigGDS.growth_found_multy;
        // Audience rules are parsed only when the gift is not owned. Otherwise audience stays null
        // and isAudience stays false.
        if (!isShowMultiple && glowthFundIapGDS != null) {
            glowthFundIapGDS.ParseAudience(out audience);
        }


        // Each rule is [limit type, compare type, value]; the player qualifies only when every
        // rule matches. Example: rules LOWER 10 and HIGHER 3 with castle level 5 give metRules = 2 =
        // Length, so true.
        isAudience = false;
        if (audience != null) {
            int curCastleLevel = CityProxy.Instance.City.getCastleBuilding ().level;
            int metRules = 0;
            foreach (int[] a in audience) {
                // A rule with another limit type, or an unknown compare type, never increments
                // metRules, so its presence makes isAudience false. An empty rule array gives 0 ==
                // 0, which is true.
                if (a [0] == (int)LimitType.CITY_LEVEL) {
                    if (a [1] == (int)CompareType.NOT_EQUAL) {
                        if (curCastleLevel != a [2]) {
                            metRules++;
                        }
                    } else if (a [1] == (int)CompareType.EQUAL) {
                        if (curCastleLevel == a [2]) {
                            metRules++;
                        }
                    } else if (a [1] == (int)CompareType.HIGHER) {
                        if (curCastleLevel > a [2]) {
                            metRules++;
                        }
                    } else if (a [1] == (int)CompareType.LOWER) {
                        if (curCastleLevel < a [2]) {
                            metRules++;
                        }
                    }
                }
            }
            isAudience = metRules == audience.Length;
        }

        // The current collider, position and clip region are read first so that only their y
        // components are changed below.
        BoxCollider boxCollider = listView.GetComponent<BoxCollider>();
        Vector3 size = boxCollider.size;
        Vector3 center = boxCollider.center;
        Vector3 localPosition = listView.transform.localPosition;
        Vector4 clipRegion = panel.baseClipRegion;

        // Example: gift not owned, castle level 5 matches all rules, and a GBOWTH config exists,
        // so the banner is shown. Owning the gift hides it regardless of the rules.
        this.isShowBanner = !this.isShowMultiple && this.isAudience && glowthFundIapGDS != null;

        if (this.isShowBanner) {
            // This VO is what setPrice and OnClickPaymentBuy use. It is only created on the banner
            // path, so it stays null or stale otherwise.
            this.iapVO = new GKClient.IapVO(glowthFundIapGDS.iap_id, 0, 0, glowthFundIapGDS, -1);

            lblFundDesc.transform.parent.gameObject.SetActive (true);

            // The indicator covers the banner while its texture loads. It is hidden only when the
            // load returns a texture.
            NetIndicatorManager.Instance.ShowIndicator ("kingdom_dev_banner", new NetIndicatorVO () {
                trigger = banner.gameObject,
                POS = INDICATOR_POS.CUSTOM
            });
            Bundles.Instance.LoadAsset (this, glowthFundIapGDS.iap_pic_p + "_m", typeof(UnityEngine.Texture2D), (obj) => {
                if (obj != null) {
                    banner.mainTexture = obj as Texture2D;
                    NetIndicatorManager.Instance.HideIndicator ("kingdom_dev_banner");
                }
            });
            var dic = new Dictionary<string, object> ();
            // This path needs at least two audience rules, because the level shown is the value of
            // the second rule. Example: rules [CITY_LEVEL, HIGHER, 3] and [CITY_LEVEL, LOWER, 10]
            // put 10 in the description.
            dic ["level"] = audience [1] [2];
            dic ["multiple"] = this.growth_multiple;
            dic ["gold"] = glowthFundIapGDS.iap_gold;
            lblFundDesc.text = I18n.T (glowthFundIapGDS.iap_name + ".desc", dic);

            lblMultiple.text = this.growth_multiple + "x";

            setPrice ();

            // Banner layout: the collider is 358 tall and centered at -179, and the clip region
            // uses the same height and center. The list moves to y -203 and its bottom shadow to
            // -358, which leaves the top area for the banner.
            size.y = 358;
            boxCollider.size = size;
            center.y = -size.y * 0.5f;
            boxCollider.center = center;
            clipRegion.w = size.y;
            clipRegion.y = center.y;
            panel.baseClipRegion = clipRegion;
            localPosition.y = -203;
            listView.transform.localPosition = localPosition;
            localPosition = listView.shadow.bottomshadow.transform.localPosition;
            localPosition.y = -size.y;
            listView.shadow.bottomshadow.transform.localPosition = localPosition;
        } else {
            lblFundDesc.transform.parent.gameObject.SetActive (false);

            // Without the banner, the list is 500 tall with its center at -250, sits at y -63 and
            // puts its bottom shadow at -500.
            size.y = 500;
            boxCollider.size = size;
            center.y = -size.y * 0.5f;
            boxCollider.center = center;
            clipRegion.w = size.y;
            clipRegion.y = center.y;
            panel.baseClipRegion = clipRegion;
            localPosition.y = -63;
            listView.transform.localPosition = localPosition;
            localPosition = listView.shadow.bottomshadow.transform.localPosition;
            localPosition.y = -size.y;
            listView.shadow.bottomshadow.transform.localPosition = localPosition;
        }

        // With a null response, as on the mediator's first call, no rows are added and the list
        // reloads with whatever datas already holds.
        if (castleAchievementListVO != null) {
            foreach (LevelAchievementGDS data in list) {
                GKClient.CastleLevelAchievementVO vo = new GKClient.CastleLevelAchievementVO(data.ID, data);

                if (castleAchievementListVO.achievement_list != null) {
                    // A definition with no matching server entry keeps the VO's default status and
                    // progress values.
                    var model = castleAchievementListVO.achievement_list.Find(v => v.aid == data.ID);
                    if (model != null) {
                        vo.Status = model.status;
                        vo.Type = model.mtype;
                        vo.Target = model.target;
                        vo.Val = model.val;
                        vo.Cval = model.cval;
                    }
                }

                datas.Add(vo);
            }

            // Rows are ordered CAN_NOT_RECEIVE first, then RECEIVABLE, then RECEIVED, with
            // ascending Level inside each status. Example: RECEIVED L1, CAN_NOT L5, RECEIVABLE L3,
            // CAN_NOT L2 sort to CAN_NOT L2, CAN_NOT L5, RECEIVABLE L3, RECEIVED L1. Other
            // statuses compare as equal, and List.Sort does not keep the order of equal rows.
            datas.Sort(delegate (GKClientVO t1, GKClientVO t2) {
                var first = (GKClient.CastleLevelAchievementVO)t1;
                var second = (GKClient.CastleLevelAchievementVO)t2;
                if (first.Status == (int)AchievementStatus.RECEIVABLE && second.Status == (int)AchievementStatus.CAN_NOT_RECEIVE) {
                    return 1;
                } else if (first.Status == (int)AchievementStatus.RECEIVABLE && second.Status == (int)AchievementStatus.RECEIVED) {
                    return -1;
                } else if (first.Status == (int)AchievementStatus.CAN_NOT_RECEIVE && second.Status == (int)AchievementStatus.RECEIVED) {
                    return -1;
                } else if (first.Status == (int)AchievementStatus.CAN_NOT_RECEIVE && second.Status == (int)AchievementStatus.RECEIVABLE) {
                    return -1;
                } else if (first.Status == (int)AchievementStatus.RECEIVED && second.Status == (int)AchievementStatus.RECEIVABLE) {
                    return 1;
                } else if (first.Status == (int)AchievementStatus.RECEIVED && second.Status == (int)AchievementStatus.CAN_NOT_RECEIVE) {
                    return 1;
                } else if (first.Status == (int)AchievementStatus.RECEIVABLE && second.Status == (int)AchievementStatus.RECEIVABLE) {
                    if (first.Level > second.Level) {
                        return 1;
                    } else if (first.Level < second.Level) {
                        return -1;
                    }
                } else if (first.Status == (int)AchievementStatus.CAN_NOT_RECEIVE && second.Status == (int)AchievementStatus.CAN_NOT_RECEIVE) {
                    if (first.Level > second.Level) {
                        return 1;
                    } else if (first.Level < second.Level) {
                        return -1;
                    }
                } else if (first.Status == (int)AchievementStatus.RECEIVED && second.Status == (int)AchievementStatus.RECEIVED) {
                    if (first.Level > second.Level) {
                        return 1;
                    } else if (first.Level < second.Level) {
                        return -1;
                    }
                }
                return 0;
            });
        }

        listView.ReloadData();
    }

    public override ViewListItem ItemForRowAtIndexPath (GKListView listView, int index)
    {
        var item = base.ItemForRowAtIndexPath(listView, index) as CastleLevelAchievementItem;
        // Rows draw one depth above the list panel. They receive the multiple only when the gift
        // is owned, and 0 otherwise.
        item.initData(datas[index] as GKClient.CastleLevelAchievementVO, panel.depth + 1, isShowMultiple ? growth_multiple : 0, isAudience);
        return item;
    }

    /// <summary>
    /// This replaces only the achievement list of the response kept from the last initData. It
    /// needs that response to be non-null.
    /// </summary>
    public void RefreshCastleAchievementList(List<GKServer.CastleAchievementVO> castleAchievementList) {

        castleAchievementListVO.achievement_list = castleAchievementList;

        updateCastleAchievementList(castleAchievementListVO);

    }

    public void updateCastleAchievementList(GKServer.CastleAchievementListVO castleAchievementListVO)
    {
        clearData();

        initData(GDSManager.Instance.levelAchievementGDS, castleAchievementListVO);

    }


    // 点击支付
    public void OnClickPaymentBuy() {
        // This relies on iapVO, which is only created when the banner was shown.
        PaymentProxy.Instance.BuyProductID(PaymentProxy.Instance.getPrefabProductID(iapVO), iapVO.IapId, iapVO);
    }

    public void setPrice() {
        // The price is shown only once purchasing is initialized and a fund VO exists. Otherwise
        // the price label's parent is hidden.
        bool status = PaymentProxy.Instance.isIAPInitialized () && iapVO != null;
        if (status) {
            // 购买
            lblPrice.transform.parent.gameObject.SetActive (true);
            string ProductID = PaymentProxy.Instance.getPrefabProductID(iapVO);
            lblPrice.rtlConvert = false;
            lblPrice.text =  PaymentProxy.Instance.localizedPriceString(ProductID);
        } else {
            lblPrice.transform.parent.gameObject.SetActive (false);
        }
    }

    public void OnDestroy() {
        // If price polling is still running, its wait indicator is hidden before every pending
        // invoke on this view is cancelled.
        if (IsInvoking ("checkIAPInitializ")) {
            HIdeDialogIndicator ();
        }
        this.CancelInvoke ();
    }

    public void ShowDialogIndicator() {
        GameObject page = null;
        GameObject trigger = null;
        // Unity's overloaded null check treats a destroyed view as null, so a destroyed view
        // passes null page and trigger objects.
        page = this != null ? this.gameObject : null;
        trigger = this != null ? this.indicator : null;
        NetIndicatorManager.Instance.ShowCustomIndicator("GLOWTHFUND_INDICATOR", page, trigger);
    }

    public void HIdeDialogIndicator() {
        GameObject page = null;
        page = this != null ? this.gameObject : null;
        NetIndicatorManager.Instance.HIdeCustomIndicator("GLOWTHFUND_INDICATOR", page);
    }

    /// <summary>
    /// Repeated by the mediator every 0.1 s. The first time purchasing reports ready, it hides the
    /// wait indicator, fills the price and stops its own repetition.
    /// </summary>
    public void checkIAPInitializ () {
        if (PaymentProxy.Instance.isIAPInitialized ()) {
            HIdeDialogIndicator ();
            setPrice ();
            this.CancelInvoke ("checkIAPInitializ");
        }
    }
}
