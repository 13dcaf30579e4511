/*
 * Drives the world-map view: it switches into and out of the map with a scale tween, forwards data
 * and camera requests to the hex and draw layers, and keeps the menu-list title updated with live
 * counters. ShowMap and HideMap each run an iTween named CameraScale that feeds tweenUpdate every
 * frame. When the tween completes, ShowMap's posts hide_cloud, and HideMap's swaps back to the
 * city and runs the stored callback. The resource, building and castle-skin counters share resCell
 * and lastLeftRes. They are driven by InvokeRepeating and CancelInvoke with method names as
 * strings, so each Update/Stop pair must use the same name.
 */
using SELSAVIO;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using SELSAVIO.MVC;
using GK.Hex;

[RequireComponent(typeof(__RegisterMediator))]
[Register(typeof(MapMediator))]
public class Map : MonoBehaviour {

	private bool isPopFteMapInfo = false;
	private Action callBack;
	/// <summary>
	/// Scale the map tweens to when hiding and from when ShowMap is called with isScale.
	/// </summary>
	private float cameraScale = 0.2f;

	public InMapUI mapUI;
	public MapDragLayer dragLayer;
	public MapDrawLayer drawLayer;
	public HexLayer hexLayer;
	public CityCamera mapCamera;
	
	/// <summary>
	/// Reused by each ShowMap call; Seed fills its world coordinates from the local position and
	/// kingdom id.
	/// </summary>
	private GKClient.MapCellVO coord = new GKClient.MapCellVO();
	
	/// <summary>
	/// The current scale is saved in d before the jump to ScaleMax, so RecenterMap runs at maximum
	/// scale. Without isScale the saved scale is put back. With isScale the view grows from
	/// cameraScale to ScaleMin over 0.3 s.
	/// </summary>
	public void ShowMap(int localX, int localY, int kid, bool isScale, bool isTween = false, bool fromUI = false) {
		GKGameVO.CurrentKid = kid;
		coord.Seed(localX, localY, kid);
		
		float d = hexLayer.scale;
		hexLayer.TweenScale(hexLayer.ScaleMax);
		hexLayer.RecenterMap(coord.worldx, coord.worldy, isTween, null, true, 0.5f);
		
		if (isScale) {
			hexLayer.TweenScale(cameraScale);
			iTween.ValueTo(gameObject,
				iTween.Hash("name", "CameraScale", "from", cameraScale, "to", hexLayer.ScaleMin, "time", 0.3f, "easetype", iTween.EaseType.linear,
				"onupdate", "tweenUpdate", "oncomplete", "tweenShowFinished"));
		} else {
			hexLayer.TweenScale(d);
		}
		
        GKScreen.Instance.HideTrans();
		
		isPopFteMapInfo = false;
	}

	/// <summary>
	/// Cancels any pending popmapinfo before restarting it, so a click restarts the 15-second wait
	/// instead of stacking a second repeating call.
	/// </summary>
	private void ResetPop()
	{
		if (IsInvoking("popmapinfo"))
			CancelInvoke("popmapinfo");
		
		InvokeRepeating("popmapinfo", 15f, 15f);
	}
	
	private void popmapinfo()
	{
		if(!NoOtherMenu) return;
		
	}

	private string firstEnterMapKey
	{
		get
		{
			return PlayerProxy.Instance.playerId + "_mapinfo";
		}
	}
	
	/// <summary>
	/// A left click restarts the popmapinfo timer only while isPopFteMapInfo is true.
	/// </summary>
	public void Update () {
        if (Input.GetMouseButtonDown(0)){
			if(isPopFteMapInfo)
				ResetPop();
		}
	}

	private bool NoOtherMenu
	{
		get { return !MainGame.Instance.currentMenuList.Visible && !MainGame.Instance.frame.HaveOpenWindows;}
	}

	/// <summary>
	/// Tweens from the current scale down to cameraScale and also stops the popmapinfo timer.
	/// callBack is invoked in tweenHideFinished without a null check, so it must be set.
	/// </summary>
	public void HideMap(Action callBack) {
		this.callBack = callBack;
		iTween.ValueTo(gameObject,
				iTween.Hash("name", "CameraScale", "from", hexLayer.scale, "to", cameraScale, "time", 0.3f, "easetype", iTween.EaseType.linear,
				"onupdate", "tweenUpdate", "oncomplete", "tweenHideFinished"));
        GKScreen.Instance.ShowTrans();
		if(IsInvoking("popmapinfo"))
		{
			CancelInvoke("popmapinfo");
		}
	}

	/// <summary>
	/// Receives each interpolated scale from the CameraScale tweens started by ShowMap and HideMap.
	/// </summary>
	private void tweenUpdate(float dt) {
		hexLayer.TweenScale(dt);
	}

	private void tweenShowFinished() {
        Facade.Instance.SendNotification(new CloudNotication("hide_cloud", null));
    }

	/// <summary>
	/// The hex layer is hidden and reset to scale 1 before the city is reactivated, the map is
	/// deactivated and the cached map data is cleared; callBack runs last, after the switch.
	/// </summary>
	private void tweenHideFinished() {
		hexLayer.Hide();
		hexLayer.TweenScale(1f);
		MainGame.Instance.city.gameObject.SetActive(true);
		MainGame.Instance.map.gameObject.SetActive(false);
		MapProxy.Instance.MapVO.Clear();
		callBack.Invoke();
	}

	public void UpdateMapData(List<GKClient.MapCellVO> updataList)
	{
		hexLayer.UpdateMapData(updataList);
		drawLayer.DrawData();
	}
	
	public void UpdateMapFogData()
	{
	}

	public void FollowMarchLine(MarchLine marchline)
	{
		hexLayer.FollowMarchLine(marchline, true);
	}
	
	public void StopFollowMarchLine()
	{
		hexLayer.StopFollowMarchLine();
	}

	//resource

	private GKClient.MapCellVO resCell;
	/// <summary>
	/// Value last shown by TweenResource and the start of its next one-second tween; zero means
	/// there is no previous value.
	/// </summary>
	private int lastLeftRes;
	/// <summary>
	/// Shows the cell's remaining resource at once. Only when troops are on the cell does it start
	/// a once-a-second TweenResource loop. StopUpdateResourceCount first clears any earlier loop
	/// and lastLeftRes.
	/// </summary>
	public void UpdateResourcesCount(GKClient.MapCellVO mapcell)
	{
		resCell = mapcell;
		UpdateResource(resCell.extraInfo.leftRes);
		StopUpdateResourceCount();
		if(mapcell.extraInfo.troops != null && mapcell.extraInfo.troops.Count > 0)
		{
			TweenResource();
			InvokeRepeating("TweenResource", 0, 1.0f);
		}
	}

	/// <summary>
	/// Same as UpdateResourcesCount but for an alliance building, and the loop starts whether or
	/// not troops are present.
	/// </summary>
	public void UpdateAllianceBuildingValue(GKClient.MapCellVO mapcell)
	{
		resCell = mapcell;
		UpdateBuildingValue(mapcell.extraInfo.leftBuildValue);
		StopUpdateResourceCount();
		TweenResource();
		InvokeRepeating("TweenResource", 0, 1.0f);
	}
	
	public void UpdateCastleSkinLeftTime(GKClient.MapCellVO mapcell)
	{
		resCell = mapcell;
		StopUpdateCastleSkinLeftTime();
		InvokeRepeating("UpdateCastleSkinValue", 0f,1.0f);
	}

	/// <summary>
	/// Called each second by InvokeRepeating. Once the skin time reaches zero it stops the loop,
	/// but it still sends a title holding only the coordinates.
	/// </summary>
	public void UpdateCastleSkinValue()
	{
		int time = BuffProxy.Instance.getCastleSkinLeftTime();
		var list = new List<string>();
		list.Add(CoordUtils.FormatCoord2D(resCell.localX, resCell.localY));
		if(time>0)
		{
			list.Add(Formatter.FormatTime(time, false));
		}else
		{
			StopUpdateCastleSkinLeftTime();
		}
		Facade.Instance.SendNotification(new UpdateMenuListTitleNotification(list));
	}

	public void StopUpdateCastleSkinLeftTime()
	{
		if (IsInvoking("UpdateCastleSkinValue")){
			CancelInvoke("UpdateCastleSkinValue");
		}
	}

	/// <summary>
	/// Resetting lastLeftRes makes the next loop start from the fresh value.
	/// iTween.Stop(gameObject) halts every tween on this object, including a running CameraScale
	/// tween.
	/// </summary>
	public void StopUpdateResourceCount()
	{
		lastLeftRes = 0;
		if(IsInvoking("TweenResource"))
		{	
			iTween.Stop(gameObject);
			CancelInvoke("TweenResource");
		}
	}
	
	/// <summary>
	/// Uses the remaining resource for resource cells and the remaining build value otherwise, then
	/// animates from lastLeftRes to it over one second through onupdate. The first call after a
	/// reset tweens from the value to itself. For example, with last 500 and now 480, onupdate gets
	/// values from 500 down to 480. A negative value ends the loop.
	/// </summary>
	private void TweenResource()
	{	
		int left = resCell.isResource ? resCell.extraInfo.leftRes : resCell.extraInfo.leftBuildValue;
		if(left >= 0)
		{
			if(lastLeftRes == 0)
			{
				lastLeftRes = left;
			}
			Hashtable hash = new Hashtable();
			hash["from"] = lastLeftRes;
			hash["to"] = left;
			hash["time"] = 1.0f;
			hash["easetype"] = iTween.EaseType.linear;
			hash["looptype"] = iTween.LoopType.none;
			hash["onupdate"] = "onupdate";
			hash["onupdatetarget"] = this.gameObject;
			iTween.ValueTo(gameObject, hash);
			lastLeftRes = left;
		}else
		{
			StopUpdateResourceCount();
		}
	}
	
	/// <summary>
	/// A cell flagged both as resource and as alliance building gets both titles sent, the building
	/// one last.
	/// </summary>
	private void onupdate(int d)
	{
		if(resCell.isResource)
		{
			UpdateResource(d);
		}
		if(resCell.isAllianceBuilding)
		{
			UpdateBuildingValue(d);
		}
	}
	
	private void UpdateResource(int d)
	{
		var list = new List<string>();
		list.Add(CoordUtils.FormatCoord2D(resCell.localX, resCell.localY));
		list.Add(ExtraMethods.FormatWithComma(d));
		Facade.Instance.SendNotification(new UpdateMenuListTitleNotification(list));
	}

	/// <summary>
	/// The value is added only when IsSameAlliance holds and IsOccupyByOther does not; otherwise
	/// the title holds just the coordinates. While leftTime is positive the animated d is shown,
	/// otherwise the fixed buildingValue.
	/// </summary>
	private void UpdateBuildingValue(int d)
	{
		var list = new List<string>();
		list.Add(CoordUtils.FormatCoord2D(resCell.localX, resCell.localY));
		if(!resCell.building.IsOccupyByOther && resCell.IsSameAlliance)
		{
			if(resCell.extraInfo.leftTime > 0)
			{
				list.Add(resCell.building.FormatValue(d));
			}else
			{
				list.Add(resCell.building.FormatValue(resCell.building.buildingValue));
			}
		}

		Facade.Instance.SendNotification(new UpdateMenuListTitleNotification(list));
	}

	/// <summary>
	/// Runs each time the map object is enabled: hex settings are initialized before the water
	/// manager starts at ScaleMax.
	/// </summary>
	public void OnEnable()
	{
		hexLayer.initSetting();
		hexLayer.waterManager.play(hexLayer.ScaleMax);
	}
	
	public void OnDisable()
	{
		hexLayer.waterManager.stop();
	}

	/// <summary>
	/// Projects a world point to the screen with the hex layer's camera, zeroes the depth, and
	/// unprojects it with the NGUI camera, giving a UI-space position over the 3D point.
	/// </summary>
	public Vector3 convert3D2NGUIPosition(Vector3 icoPos)
    {
        var camera3D = hexLayer.curCamera;
        var pos = camera3D.WorldToScreenPoint(icoPos);
        pos.z = 0;
        return UICamera.mainCamera.ScreenToWorldPoint(pos);
	}


	public event System.EventHandler OnMenuListCompleteShow;
	private void OnMenuListCompleteShowMessage()
	{
		if(OnMenuListCompleteShow != null)
			OnMenuListCompleteShow(this, EventArgs.Empty);
	}

	public void Refresh()
    {
        hexLayer.Refresh();
        drawLayer.DrawData();
    }

    public void Explore(int x, int y, int r, System.Action callback = null, float delay = 0)
    {
		hexLayer.Explore(x, y, r, callback, delay);
    }

    public void collectDropItems(int[][] drops)
    {
        StartCoroutine(delayCollectDropItems(drops));
    }

    /// <summary>
    /// Does nothing for an empty array. Otherwise, after five seconds it toasts only the first
    /// drop, read as item id then count, and then passes the whole array to MapProxy.
    /// </summary>
    IEnumerator delayCollectDropItems(int[][] drops)
    {
        if(drops.Length > 0)
        {
            yield return new WaitForSeconds(5);
            var args = new Dictionary<string, object>();
            args["items"] = ItemProxy.Instance.getItemName(drops[0][0]);
            args["num"] = drops[0][1];
            ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.drop.dropped", args), "ico_drop_item", 0);
            MapProxy.Instance.collectDropItems(drops);
        }
    }

	/// <summary>
	/// Hex gestures stay disabled from here until ExitPlaceMode re-enables them.
	/// </summary>
	public void EnterPlaceMode(GKClient.AllianceBuildingVO vo, int localX, int localY)
	{
		hexLayer.SetGestureEnabled(false);
		dragLayer.EnterPlace(vo, localX, localY);
	}

	public void ExitPlaceMode(GKClient.AllianceBuildingVO vo, int localX, int localY)
	{
		hexLayer.SetGestureEnabled(true);
		dragLayer.ExitPlace(vo, localX, localY);
	}
}
