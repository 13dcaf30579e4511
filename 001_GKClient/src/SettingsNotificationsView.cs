/*
 * Shows the push notification settings as eight on/off toggles. Each toggle has an on label and an
 * off label, and only the one that matches its state is visible. initData, called by the mediator,
 * copies the current switches from PushNotificationProxy into the toggles, refreshes every label
 * pair and sets the height the list shadow reads. The timer toggle is written straight onto the
 * proxy. Each of the other seven sends OnSNSSettings with only its own position set, then re-reads
 * the proxy's switch in the callback, so after the request the toggle matches the stored value.
 */
using System;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using UnityEngine;
using Object = UnityEngine.Object;

[ContentID("settings_notifications")]
[RegisterAttribute(typeof(SettingsNotificationsViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class SettingsNotificationsView : GKContent
{
	/// <summary>
	/// Each category has a toggle, an on and off label pair, and a title and description whose
	/// texts are set once in Awake.
	/// </summary>
	public UIToggle timerToggle;

	public UILabel timerOn;

	public UILabel timerOff;

	public UILabel lblTimerDesc;

	public UILabel lblTimerTitle;

	public UIToggle worldMapToggle;

	public UILabel worldMapOn;

	public UILabel worldMapOff;

	public UILabel lblWorldMapDesc;

	public UILabel lblWorldMapTitle;

	public UIToggle allianceToggle;

	public UILabel allianceOn;

	public UILabel allianceOff;

	public UILabel lblAllianceDesc;

	public UILabel lblAllianceTitle;

	public UIToggle allianceWarToggle;

	public UILabel allianceWarOn;

	public UILabel allianceWarOff;

	public UILabel lblAllianceWarDesc;

	public UILabel lblAllianceWarTitle;

	public UIToggle resourceToggle;

	public UILabel resourceOn;

	public UILabel resourceOff;

	public UILabel lblResourceDesc;

	public UILabel lblResourceTitle;

	public UIToggle socialToggle;

	public UILabel socialOn;

	public UILabel socialOff;

	public UILabel lblSocialDesc;

	public UILabel lblSocialTitle;

	public UIToggle eventToggle;

	public UILabel eventOn;

	public UILabel eventOff;

	public UILabel lblEventDesc;

	public UILabel lblEventTitle;

	public UIToggle bonusToggle;

	public UILabel bonusOn;

	public UILabel bonusOff;

	public UILabel lblBonusDesc;

	public UILabel lblBonusTitle;

	public GKListViewShadow shadow;

	public Transform content;

	/// <summary>
	/// Content height handed to the shadow. It stays 0 until initData sets it.
	/// </summary>
	private float height;

	private void Awake()
	{
		timerOn.text = I18n.T("common.on");
		timerOff.text = I18n.T("common.off");
		lblTimerDesc.text = I18n.T("settings.notifications.timer.desc");
		lblTimerTitle.text = I18n.T("settings.notifications.timer.title");
		worldMapOn.text = I18n.T("common.on");
		worldMapOff.text = I18n.T("common.off");
		lblWorldMapDesc.text = I18n.T("settings.notifications.worldmap.desc");
		lblWorldMapTitle.text = I18n.T("settings.notifications.worldmap.title");
		allianceOn.text = I18n.T("common.on");
		allianceOff.text = I18n.T("common.off");
		lblAllianceDesc.text = I18n.T("settings.notifications.alliance.desc");
		lblAllianceTitle.text = I18n.T("settings.notifications.alliance.title");
		allianceWarOn.text = I18n.T("common.on");
		allianceWarOff.text = I18n.T("common.off");
		lblAllianceWarDesc.text = I18n.T("settings.notifications.alliance_war.desc");
		lblAllianceWarTitle.text = I18n.T("settings.notifications.alliance_war.title");
		resourceOn.text = I18n.T("common.on");
		resourceOff.text = I18n.T("common.off");
		lblResourceDesc.text = I18n.T("settings.notifications.resource.desc");
		lblResourceTitle.text = I18n.T("settings.notifications.resource.title");
		socialOn.text = I18n.T("common.on");
		socialOff.text = I18n.T("common.off");
		lblSocialDesc.text = I18n.T("settings.notifications.social.desc");
		lblSocialTitle.text = I18n.T("settings.notifications.social.title");
		eventOn.text = I18n.T("common.on");
		eventOff.text = I18n.T("common.off");
		lblEventDesc.text = I18n.T("settings.notifications.event.desc");
		lblEventTitle.text = I18n.T("settings.notifications.event.title");
		bonusOn.text = I18n.T("common.on");
		bonusOff.text = I18n.T("common.off");
		lblBonusDesc.text = I18n.T("settings.notifications.bonus.desc");
		lblBonusTitle.text = I18n.T("settings.notifications.bonus.title");
		// The shadow reads list positions and height through these delegates whenever it updates,
		// as initData makes it do.
		shadow.GetTopItemY = GetTopItemY;
		shadow.GetBottomItemY = GetBottomItemY;
		shadow.GetBottomItemHeight = GetBottomItemHeight;
	}

	/// <summary>
	/// Top and bottom both report the content's own y position.
	/// </summary>
	private float GetTopItemY()
	{
		return content.transform.localPosition.y;
	}

	private float GetBottomItemY()
	{
		return content.transform.localPosition.y;
	}

	private float GetBottomItemHeight()
	{
		return height;
	}

	public void initData()
	{
		// Switches in snsSwitch are ints where 1 means on. Any other value leaves the toggle off.
		timerToggle.value = PushNotificationProxy.Instance.isTimerNotification;
		worldMapToggle.value = PushNotificationProxy.Instance.snsSwitch[(int)PushNotificationProxy.switchIndex.WORLDMAP] == 1;
		allianceToggle.value = PushNotificationProxy.Instance.snsSwitch[(int)PushNotificationProxy.switchIndex.ALLIANCE] == 1;
		allianceWarToggle.value = PushNotificationProxy.Instance.snsSwitch[(int)PushNotificationProxy.switchIndex.ALLIANCEWAR] == 1;
		resourceToggle.value = PushNotificationProxy.Instance.snsSwitch[(int)PushNotificationProxy.switchIndex.RESOURCE] == 1;
		socialToggle.value = PushNotificationProxy.Instance.snsSwitch[(int)PushNotificationProxy.switchIndex.SOCIAL] == 1;
		eventToggle.value = PushNotificationProxy.Instance.snsSwitch[(int)PushNotificationProxy.switchIndex.EVENT] == 1;
		bonusToggle.value = PushNotificationProxy.Instance.snsSwitch[(int)PushNotificationProxy.switchIndex.BONUS] == 1;
		// The label pairs are refreshed after all toggles are set, because each setter reads its
		// toggle's value.
		setTimer();
		setWorldMap();
		setAlliance();
		setAllianceWar();
		setResource();
		setSocial();
		setEvent();
		setBonus();
		// Height must be set before UpdateShadow, which reads it through GetBottomItemHeight.
		height = 1050f;
		shadow.UpdateShadow();
	}

	/// <summary>
	/// Shows the on label when the toggle is on and the off label otherwise. Every category repeats
	/// this pattern.
	/// </summary>
	private void setTimer()
	{
		timerOn.gameObject.SetActive(timerToggle.value);
		timerOff.gameObject.SetActive(!timerToggle.value);
	}

	/// <summary>
	/// Updates the labels first, then stores the toggle's current value.
	/// </summary>
	public void OnClickTimer()
	{
		setTimer();
		ChangeTimer(timerToggle.value);
	}

	/// <summary>
	/// Unlike the other categories, the timer switch is kept only on the proxy, with no server
	/// request.
	/// </summary>
	private void ChangeTimer(bool toggle)
	{
		PushNotificationProxy.Instance.isTimerNotification = timerToggle.value;
	}

	private void setWorldMap()
	{
		worldMapOn.gameObject.SetActive(worldMapToggle.value);
		worldMapOff.gameObject.SetActive(!worldMapToggle.value);
	}

	public void OnClickWorldMap()
	{
		setWorldMap();
		ChangeWorldMap();
	}

	/// <summary>
	/// The world map value goes in the first int position of OnSNSSettings, and the other six
	/// positions get -1. Turning it off sends 0, -1, -1, -1, -1, -1, -1.
	/// </summary>
	private void ChangeWorldMap()
	{
		NetProxy.Instance.OnSNSSettings(string.Empty, (!worldMapToggle.value) ? 0 : 1, -1, -1, -1, -1, -1, -1, delegate
		{
			// The callback may run after the view is destroyed. Unity's overloaded null check on
			// this then skips the toggle update.
			if (this != null && worldMapToggle != null)
			{
				// The toggle is reset from the proxy's stored switch, so if the stored value did
				// not change, the toggle flips back.
				worldMapToggle.value = PushNotificationProxy.Instance.snsSwitch[(int)PushNotificationProxy.switchIndex.WORLDMAP] == 1;
			}
		});
	}

	private void setAlliance()
	{
		allianceOn.gameObject.SetActive(allianceToggle.value);
		allianceOff.gameObject.SetActive(!allianceToggle.value);
	}

	public void OnClickAlliance()
	{
		setAlliance();
		ChangeAlliance();
	}

	private void ChangeAlliance()
	{
		// Alliance uses the second int position. The others get -1.
		NetProxy.Instance.OnSNSSettings(string.Empty, -1, (!allianceToggle.value) ? 0 : 1, -1, -1, -1, -1, -1, delegate
		{
			if (this != null && allianceToggle != null)
			{
				allianceToggle.value = PushNotificationProxy.Instance.snsSwitch[(int)PushNotificationProxy.switchIndex.ALLIANCE] == 1;
			}
		});
	}

	private void setAllianceWar()
	{
		allianceWarOn.gameObject.SetActive(allianceWarToggle.value);
		allianceWarOff.gameObject.SetActive(!allianceWarToggle.value);
	}

	public void OnClickAllianceWar()
	{
		setAllianceWar();
		ChangeAllianceWar();
	}

	private void ChangeAllianceWar()
	{
		// Alliance war uses the third int position.
		NetProxy.Instance.OnSNSSettings(string.Empty, -1, -1, (!allianceWarToggle.value) ? 0 : 1, -1, -1, -1, -1, delegate
		{
			if (this != null && allianceWarToggle != null)
			{
				allianceWarToggle.value = PushNotificationProxy.Instance.snsSwitch[(int)PushNotificationProxy.switchIndex.ALLIANCEWAR] == 1;
			}
		});
	}

	private void setResource()
	{
		resourceOn.gameObject.SetActive(resourceToggle.value);
		resourceOff.gameObject.SetActive(!resourceToggle.value);
	}

	public void OnClickResource()
	{
		setResource();
		ChangeResource();
	}

	private void ChangeResource()
	{
		// Resource uses the fourth int position.
		NetProxy.Instance.OnSNSSettings(string.Empty, -1, -1, -1, (!resourceToggle.value) ? 0 : 1, -1, -1, -1, delegate
		{
			if (this != null && resourceToggle != null)
			{
				resourceToggle.value = PushNotificationProxy.Instance.snsSwitch[(int)PushNotificationProxy.switchIndex.RESOURCE] == 1;
			}
			// This runs even when the view is gone. It adds the collect-resource notification
			// whenever the stored switch is on.
			if (PushNotificationProxy.Instance.snsSwitch[(int)PushNotificationProxy.switchIndex.RESOURCE] == 1)
			{
				PushNotificationProxy.Instance.AddCollectResourceNotification();
			}
		});
	}

	private void setSocial()
	{
		socialOn.gameObject.SetActive(socialToggle.value);
		socialOff.gameObject.SetActive(!socialToggle.value);
	}

	public void OnClickSocial()
	{
		setSocial();
		ChangeSocial();
	}

	private void ChangeSocial()
	{
		// Social uses the fifth int position.
		NetProxy.Instance.OnSNSSettings(string.Empty, -1, -1, -1, -1, (!socialToggle.value) ? 0 : 1, -1, -1, delegate
		{
			if (this != null && socialToggle != null)
			{
				socialToggle.value = PushNotificationProxy.Instance.snsSwitch[(int)PushNotificationProxy.switchIndex.SOCIAL] == 1;
			}
		});
	}

	private void setEvent()
	{
		eventOn.gameObject.SetActive(eventToggle.value);
		eventOff.gameObject.SetActive(!eventToggle.value);
	}

	public void OnClickEvent()
	{
		setEvent();
		ChangeEvent();
	}

	private void ChangeEvent()
	{
		// Event uses the sixth int position.
		NetProxy.Instance.OnSNSSettings(string.Empty, -1, -1, -1, -1, -1, (!eventToggle.value) ? 0 : 1, -1, delegate
		{
			if (this != null && eventToggle != null)
			{
				eventToggle.value = PushNotificationProxy.Instance.snsSwitch[(int)PushNotificationProxy.switchIndex.EVENT] == 1;
			}
		});
	}

	private void setBonus()
	{
		bonusOn.gameObject.SetActive(bonusToggle.value);
		bonusOff.gameObject.SetActive(!bonusToggle.value);
	}

	public void OnClickBonus()
	{
		setBonus();
		ChangeBonus();
	}

	private void ChangeBonus()
	{
		// Bonus uses the seventh and last int position.
		NetProxy.Instance.OnSNSSettings(string.Empty, -1, -1, -1, -1, -1, -1, (!bonusToggle.value) ? 0 : 1, delegate
		{
			if (this != null && bonusToggle != null)
			{
				bonusToggle.value = PushNotificationProxy.Instance.snsSwitch[(int)PushNotificationProxy.switchIndex.BONUS] == 1;
				Debug.Log(bonusToggle.value);
			}
		});
	}
}
