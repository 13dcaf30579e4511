/*
 * Saves the options view's choices to PlayerPrefs and applies the music and sound choices to the
 * sound channels. It subscribes to the view's four events in OnRegister and drops them in
 * OnRemove. OnCreate reads the saved flags and hands them to initData. Reset clears the message
 * database and asks for a game restart.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SettingsOptionsViewMediator : GKContentMediator
{
	public new const string NAME = "SettingsOptionsViewMediator";

	public SettingsOptionsView SettingsOptionsView
	{
		get
		{
			return base.ViewComponent as SettingsOptionsView;
		}
	}

	public SettingsOptionsViewMediator(object viewComponent)
		: base("SettingsOptionsViewMediator", viewComponent)
	{
	}

	public override void OnRegister()
	{
		base.OnRegister();
		SettingsOptionsView.OnChangeMusicHandler += ChangeMusic;
		SettingsOptionsView.OnChnageSoundHandler += ChangeSound;
		SettingsOptionsView.OnChangeAdviserHandler += ChangeAdviser;
		SettingsOptionsView.OnResetHandler += ResetHandler;
	}

	public override void OnRemove()
	{
		base.OnRemove();
		SettingsOptionsView.OnChangeMusicHandler -= ChangeMusic;
		SettingsOptionsView.OnChnageSoundHandler -= ChangeSound;
		SettingsOptionsView.OnChangeAdviserHandler -= ChangeAdviser;
		SettingsOptionsView.OnResetHandler -= ResetHandler;
	}

	protected override void OnCreate(object data)
	{
		// Every flag defaults to on when its key has never been saved. A stored 0 reads as off,
		// and any other int reads as on.
		bool _music = true;
		bool _sound = true;
		bool _adviser = true;
		if (PlayerPrefs.HasKey("music_toggle"))
		{
			_music = Convert.ToBoolean(PlayerPrefs.GetInt("music_toggle"));
		}
		if (PlayerPrefs.HasKey("sound_toggle"))
		{
			_sound = Convert.ToBoolean(PlayerPrefs.GetInt("sound_toggle"));
		}
		if (PlayerPrefs.HasKey("adviser_toggle"))
		{
			_adviser = Convert.ToBoolean(PlayerPrefs.GetInt("adviser_toggle"));
		}
		SettingsOptionsView.initData(_music, _sound, _adviser);
	}

	private void ChangeMusic(bool toggle)
	{
		// Saved as 1 for on and 0 for off, matching how OnCreate reads it back.
		PlayerPrefs.SetInt("music_toggle", (!toggle) ? 0 : 1);
		// Turning music off mutes the bgm channel, and turning it on unmutes it.
		SoundManager.Instance.SetChannelMuteStatus("bgm", !toggle);
	}

	private void ChangeSound(bool toggle)
	{
		PlayerPrefs.SetInt("sound_toggle", (!toggle) ? 0 : 1);
		// Sound maps to the switch channel in the same way.
		SoundManager.Instance.SetChannelMuteStatus("switch", !toggle);
	}

	private void ChangeAdviser(bool toggle)
	{
		// The adviser choice is only saved here, and nothing else in this class reacts to it.
		PlayerPrefs.SetInt("adviser_toggle", (!toggle) ? 0 : 1);
	}

	private void ResetHandler()
	{
		cleanMessageDBRestartGame();
	}

	private void cleanMessageDBRestartGame()
	{
		// The database is cleared before the restart notification goes out.
		MessageProxy.Instance.CleanMessageDB();
		SendNotification(new DefaultNotication("restart_game"));
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, Action<INotification>>();
	}
}
