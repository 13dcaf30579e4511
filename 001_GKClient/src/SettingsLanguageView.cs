/*
 * Lets the player pick a language from the child buttons of buttons, each named after a language,
 * and keeps a selection marker and the Save button in step with the pick. InitView moves the
 * marker to the current language and disables Save. Picking a different language enables Save, and
 * picking the current one disables it again. OnSwitch goes back when nothing new was picked.
 * Otherwise it parses the name into LanguageConstants, stores it in LanguageManager and raises
 * OnSwitchLanguageHandler.
 */
using System;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using UnityEngine;

[RequireComponent(typeof (__RegisterMediator))]
[ContentID("settings_language")]
[RegisterAttribute(typeof(SettingsLanguageViewMediatoer))]
public class SettingsLanguageView : GKContent
{
    public System.Action OnSwitchLanguageHandler;

	public UIToggle translation;
	public UILabel lblTranslation;
	public UISprite select_effect;
	public GameObject buttons;
	public UILabel lblOn;
	public UILabel lblOff;
	public UILabel lblSave;
	public UIButton btnSave;
	private string selected_language = null;
	void Awake ()
	{
		lblTranslation.text = I18n.T("common.autotranslation");
		lblOn.text = I18n.T("common.on");
		lblOff.text = I18n.T("common.off");
		lblSave.text = I18n.T("common.save");
		var items = buttons.GetComponentsInChildren<UIButton> ();
		if (null != items) {
			foreach (var item in items) {
				var item_label = item.GetComponentInChildren<UILabel> ();
				// Button object names double as language keys, so each child's name must be known
				// to LanguageManager.GetLangName and parse as LanguageConstants once lowercased.
				item_label.text = LanguageManager.GetLangName (item.name);
			}
		}
	}

	public void InitView ()
	{
		// The marker is left where it is if no child is named after the current language.
		var current_tran = buttons.transform.Find (LanguageManager.currentLanguage.ToString ());
		if (null != current_tran) {
			select_effect.transform.localPosition = current_tran.transform.localPosition;
		}

		SetToggle ();
		Utils.disabledButton(btnSave);
        
	}

	public void OnClickToggle()
	{
		SetToggle ();
	}

	public void OnClickLanguage(GameObject obj)
	{
		if (null != obj) {
			selected_language = obj.name;
		}
		SetSaveState ();
		select_effect.transform.localPosition = obj.transform.localPosition;
	}

	void SetSaveState ()
	{
		bool isSelectedCurLanguage = selected_language == LanguageManager.currentLanguage.ToString ();
	
		if (isSelectedCurLanguage) {
			Utils.disabledButton(btnSave);
		} else {
			Utils.enabledButton(btnSave);
		}
	}

	void SetToggle ()
	{
		// Exactly one of the on and off labels is visible, matching translation.value.
		lblOn.gameObject.SetActive (translation.value);
		lblOff.gameObject.SetActive (!translation.value);
	}

	public void OnSwitch ()
	{
		string curLanguage = LanguageManager.currentLanguage.ToString ();
		// With nothing picked, or the current language picked again, the window goes back without
		// changing the language or raising the handler.
		if (string.IsNullOrEmpty (selected_language) || curLanguage == selected_language) {
			window.BackWindow ();
			return;
		}

		if (selected_language != curLanguage) {
			// The name is lowercased before Enum.Parse, so matching members must be lowercase; a
			// name with no match makes Enum.Parse throw ArgumentException.
			LanguageManager.currentLanguage = (LanguageConstants)Enum.Parse (typeof(LanguageConstants), selected_language.ToLower ());
			if (null != OnSwitchLanguageHandler) {
				OnSwitchLanguageHandler ();
			}
		}
	}

}
