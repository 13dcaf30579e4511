/*
 * Lets the player pick a flag for the current server's king from a row of flag buttons and reports
 * the choice through OnSwitchLanguageHandler, which the registered mediator handles. InitView
 * moves the highlight onto the button named after the server's current KingFlag, falling back to
 * the "un" button, and disables Save. A button click stores the clicked object's name, enables
 * Save only when that name differs from the current flag, and moves the highlight there. OnSwitch
 * parses the stored name into FlagConstants, so button object names must spell enum member names
 * exactly.
 */
using System;
using UnityEngine;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

[ContentID("throne_select_flag")]
[SELSAVIO.MVC.RegisterAttribute(typeof (ThroneSelectFlagViewMediator))]
[RequireComponent(typeof (__RegisterMediator))]
public class ThroneSelectFlag : GKContent
{
	public Action<FlagConstants> OnSwitchLanguageHandler;
	public UISprite select_effect;
	public GameObject buttons;
	public UILabel lblSave;
	public UIButton btnSave;
	
	private string selected_language;
	
	// Use this for initialization
	private void Awake ()
	{
		lblSave.text = I18n.T("common.save");
		if(SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
		{
			UISprite[] l_Flags = buttons.GetComponentsInChildren<UISprite>();
			foreach (UISprite l_Flag in l_Flags) 
			{
				// For the Arabic version every sprite under buttons is mirrored horizontally
				// through a negative X scale.
				l_Flag.transform.localScale = new Vector3(-1,1,1);;
			}
		}
	}

	public void InitView()
	{
		Transform l_transform = buttons.transform.Find(ServerProxy.Instance.GetCurrentServerVO().KingFlag.ToString());
		if(l_transform == null)
		{
			// no flag
			l_transform = buttons.transform.Find(FlagConstants.un.ToString());
		}
		if(l_transform != null)
		{
			select_effect.transform.localPosition = l_transform.transform.localPosition;
		}
		Utils.disabledButton(btnSave);
	}

	public void OnClickLanguage(GameObject obj)
	{
		if(null != obj)
		{
			this.selected_language = obj.name;
		}
		SetSaveState();
		select_effect.transform.localPosition = obj.transform.localPosition;
	}

	private void SetSaveState()
	{
		// The comparison is against the enum's name string, so picking the flag already in force
		// keeps Save disabled.
		var buttonDisable = (this.selected_language == ServerProxy.Instance.GetCurrentServerVO().KingFlag.ToString());
		if(buttonDisable)
		{
			Utils.disabledButton(btnSave);
		}
		else
		{
			Utils.enabledButton(btnSave);
		}
	}

	public void OnSwitch()
	{
		var l_languageDefinition = ServerProxy.Instance.GetCurrentServerVO().KingFlag.ToString();
		if (this.selected_language != l_languageDefinition)
		{
			FlagConstants language = (FlagConstants)Enum
				.Parse(typeof(FlagConstants), this.selected_language.ToString());
			if (this.OnSwitchLanguageHandler != null)
			{
				this.OnSwitchLanguageHandler(language);
			}
		}
	}
}
