/*
 * Connects ActivityBuilding to the MVC facade. It subscribes to the view's events on register and
 * unsubscribes on removal. On a click it pans the city camera to the building, and it maps
 * activity notifications onto view calls.
 */
using UnityEngine;
using System.Collections;
using System;
using SELSAVIO.MVC;
using System.Collections.Generic;

public class ActivityBuildingMediator : Mediator {
    public const string NAME = "ActivityBuildingMediator";

    public ActivityBuildingMediator(object viewComponent)
        : base(NAME, viewComponent) {
    }

    public override void OnRegister() {
        base.OnRegister();
        view.UpdateCityTipHandler += UpdateCityTipHandler;
        view.ClickActivityBuildingHandler += ClickActivityBuildingHandler;
    }

    /// <summary>
    /// 点击活动界面按钮
    /// </summary>
    private void ClickActivityBuildingHandler() {
        // Finds the city through its mediator; the camera moves over 0.3 seconds and the dialog
        // opens only in the move's completion callback.
        City city = (Facade.RetrieveMediator("CityMediator") as CityMediator).City;
        Vector3 pos = city.getCameraPositionForMenu(view.gameObject.transform, 0f);
        city.MoveCameraByPos(pos, 0.3f, () => {
            GKFrameManager.Instance.Show("activity_dialog", "activity_content", null, "popbigwindow");
        }, false);
    }

    private void UpdateCityTipHandler(bool obj) {

    }

    public override void OnRemove() {
        base.OnRemove();
        view.UpdateCityTipHandler -= UpdateCityTipHandler;
        view.ClickActivityBuildingHandler -= ClickActivityBuildingHandler;
    }

    /// <summary>
    /// 关闭活动界面
    /// </summary>
    /// <param name="noti"></param>
    public void CloseView(INotification noti) {
        view.OnCloseView();
    }

    public void UpdateState(INotification noti) {
        view.CheckState();
    }

    private void MoveBuilding(INotification noti) {
        // Answers a tip click by broadcasting the building's local position in a
        // MovePosNotification.
        this.SendNotification(new MovePosNotification(view.gameObject.transform.localPosition, 1f, true));
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests() {
        return new Dictionary<string, Action<INotification>>(){
			{"close_activity_view", CloseView},
			{"update_activity_state", UpdateState},
			{"click_activity_tip", MoveBuilding},
			{"showCityNotification",(INotification arg) => {
				view.CheckState();
			}},
		};
    }

    #region other funs
    public ActivityBuilding view {
        // Null when the view component is not an ActivityBuilding.
        get { return base.ViewComponent as ActivityBuilding; }
    }
    #endregion
}
