/*
 * Mediator for SearchMap. When registered it subscribes to the view's two events. OnCreate sets
 * the title, fills the kingdom field with the current kid and X and Y from the Vector2 center
 * passed as data, and sets the open bookmark flag. Go sends a SearchMapNotification and hides
 * searchmapdialog. The bookmark button shows bookmark_dialog and then hides searchmapdialog. No
 * notifications are listened for.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SearchMapMediator : GKContentMediator {
    public new const string NAME = "SearchMapMediator";

    public SearchMapMediator(object viewComponent): base(NAME, viewComponent)
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();

        // Subscribed on register, so the view must already exist when the mediator is registered.
        SearchMap.SearchMapHandler  += SearchMapHandler;
        SearchMap.OpenBookMarkHandler += OpenBookMarkHandler;
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    public SearchMap SearchMap {
        get{
            return (ViewComponent as SearchMap);
        }
    }

    List<GKView.BookMarkVO> bookmarklist;

    private bool isEdit = false;

    protected override void OnCreate(object data)
    {
        // 设置界面的标题
        this.SetTitle(I18n.T("dialogs.bookmark.title"));

        // The data must be a boxed Vector2; the unboxing cast throws for any other type.
        Vector2 center = (Vector2)data;
        //默认显示当前地图x y坐标

        SearchMap.txtKingDom.value = GKGameVO.CurrentKid.ToString();

        SearchMap.txtX.value = center.x.ToString();
        SearchMap.txtY.value = center.y.ToString();
        GKPrefs.SetOpenBookMarkFlag(true);
    }

    private void SearchMapHandler(int x,int y,int kid)
    {
        this.SendNotification(new SearchMapNotification(x, y, kid));
        GKFrameManager.Instance.Hide("searchmapdialog");
    }

    private void OpenBookMarkHandler()
    {
        // The bookmark dialog is shown before the search dialog is hidden.
        GKFrameManager.Instance.Show("bookmark_dialog", "bookmark_navigation",null, "popwindow");
        GKFrameManager.Instance.Hide("searchmapdialog");
    }



    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>();
    }
}
