/*
 * Starts AppsFlyer tracking through a lazily created singleton. Both public methods do nothing
 * unless GKVersion.IsProdEnv is true and GKPlatformConsts.isAppsFlayerOpen is set.
 */
using UnityEngine;

public class AppsFlyerProxy {

	private static AppsFlyerProxy instance;

	public AppsFlyerProxy() {}

	public static AppsFlyerProxy Instance {
		get {
			if (instance == null) {
				instance = new AppsFlyerProxy ();
			}
			return instance;
		}
	}

	public void InitAppsFlyer() {
		if (!GKVersion.IsProdEnv) {
			return;
		}

		if (GKPlatformConsts.isAppsFlayerOpen) {
			InitAppsFlyer1 ();
		}
	}
	public void setCustomerUserID(string PlayerID) {
		if (!GKVersion.IsProdEnv) {
			return;
		}

		if (GKPlatformConsts.isAppsFlayerOpen) {
			AppsFlyer.setCustomerUserID(PlayerID);
		}
	}
	/// <summary>
	/// Sets the key, the Android app id and debug mode from GKVersion.IsDev, then routes conversion
	/// data to the "AppsFlyerTrackerCallbacks" object through the two named callback methods.
	/// </summary>
	private void InitAppsFlyer1(){
		Debug.Log("AppsFlyerTrackerCallbacks on Start");
		AppsFlyer.init(GKPlatformConsts.APPSFLYER_KEY);
		AppsFlyer.setAppID (GKPlatformConsts.APPSFLYER_APPID_ANDROID);
		AppsFlyer.setIsDebug (GKVersion.IsDev);
		AppsFlyer.loadConversionData ("AppsFlyerTrackerCallbacks", "didReceiveConversionData", "didReceiveConversionDataWithError");
	}
}
