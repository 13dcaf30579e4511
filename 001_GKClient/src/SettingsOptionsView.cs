/*
 * Options screen with music, sound and adviser toggles and a reset button. Awake fills the texts
 * and connects the list shadow. initData, called by the mediator with the saved values, sets the
 * toggles and their on/off labels. Each toggle click refreshes the labels and raises an event with
 * the new value, and the subscriber does the saving.
 */
using System;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using UnityEngine;

[ContentID("settings_options_content")]
[RegisterAttribute(typeof(SettingsOptionsViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class SettingsOptionsView : GKContent
{
	public UIToggle music;

	public UIToggle sound;

	public UILabel musicOn;

	public UILabel musicOff;

	public UILabel soundOn;

	public UILabel soundOff;

	public UILabel lblMusic;

	public UILabel lblSound;

	public UILabel lblSoundTitle;

	public UIToggle adviser;

	public UILabel adviserLabel;

	public UILabel adviserDesc;

	public UILabel adviserOn;

	public UILabel adviserOff;

	public UILabel lblReset;

	public UILabel lblResetTip;

	public UILabel lblResetBtn;

	public UIScrollView scrollView;

	public Transform content;

	public GKListViewShadow shadow;

	public event Action<bool> OnChangeMusicHandler;

	public event Action<bool> OnChnageSoundHandler;

	public event Action<bool> OnChangeAdviserHandler;

	public event Action OnResetHandler;

	private void Awake()
	{
		musicOn.text = I18n.T("common.on");
		musicOff.text = I18n.T("common.off");
		soundOn.text = I18n.T("common.on");
		soundOff.text = I18n.T("common.off");
		lblMusic.text = I18n.T("common.music");
		lblSound.text = I18n.T("common.sound");
		lblSoundTitle.text = I18n.T("settings.options.sound");
		adviserLabel.text = I18n.T("settings.options.adviser");
		adviserDesc.text = I18n.T("common.adviser.tips");
		adviserOn.text = I18n.T("common.on");
		adviserOff.text = I18n.T("common.off");
		lblReset.text = I18n.T("common.reset");
		lblResetTip.text = I18n.T("common.clear.tips");
		lblResetBtn.text = I18n.T("common.reset");
		shadow.GetTopItemY = GetTopItemY;
		shadow.GetBottomItemY = GetBottomItemY;
		shadow.GetBottomItemHeight = GetItemHeight;
	}

	/// <summary>
	/// The top edge sits 60 units above the content's y.
	/// </summary>
	private float GetTopItemY()
	{
		return content.transform.localPosition.y - 60f;
	}

	private float GetBottomItemY()
	{
		return content.transform.localPosition.y;
	}

	/// <summary>
	/// The reported height is the content's y plus 630, so it moves with scrolling: at y 0 it is
	/// 630, and at y 100 it is 730.
	/// </summary>
	private float GetItemHeight()
	{
		return content.transform.localPosition.y + 630f;
	}

	public void initData(bool _music, bool _sound, bool _adviser)
	{
		// The scroll position is reset before UpdateShadow at the end, so the shadow's getters
		// read the content at its reset position.
		scrollView.ResetPosition();
		base.window.head.lblTitle.text = I18n.T("settings.options");
		music.value = _music;
		sound.value = _sound;
		adviser.value = _adviser;
		setMusic();
		setSound();
		setAdviser();
		shadow.UpdateShadow();
	}

	public void OnClickFolder()
	{
	}

	public void OnReset()
	{
		this.OnResetHandler();
	}

	private void setMusic()
	{
		musicOn.gameObject.SetActive(music.value);
		musicOff.gameObject.SetActive(!music.value);
	}

	private void setSound()
	{
		soundOn.gameObject.SetActive(sound.value);
		soundOff.gameObject.SetActive(!sound.value);
	}

	private void setAdviser()
	{
		adviserOn.gameObject.SetActive(adviser.value);
		adviserOff.gameObject.SetActive(!adviser.value);
	}

	/// <summary>
	/// The handler gets the toggle's value at click time. Nothing is raised when there are no
	/// subscribers.
	/// </summary>
	public void OnClickMusic()
	{
		setMusic();
		if (this.OnChangeMusicHandler != null)
		{
			this.OnChangeMusicHandler(music.value);
		}
	}

	public void OnClickSound()
	{
		setSound();
		if (this.OnChnageSoundHandler != null)
		{
			this.OnChnageSoundHandler(sound.value);
		}
	}

	public void OnClickAdviser()
	{
		setAdviser();
		if (this.OnChangeAdviserHandler != null)
		{
			this.OnChangeAdviserHandler(adviser.value);
		}
	}
}
