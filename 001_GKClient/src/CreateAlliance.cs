using System;
using SELSAVIO;
using GKClient;
using UnityEngine;

/// <summary>
/// A new alliance: its name, tag, language and badge (the badge picked on the picker's wheels, the
/// language on toggles named after the languages, as the alliance settings pick them). Create
/// checks the name and the tag as the settings do and raises OnCreateHandler for the mediator.
/// </summary>
[ContentID("create_alliance")]
[RequireComponent(typeof(__RegisterMediator))]
[SELSAVIO.MVC.Register(typeof(CreateAllianceMediator))]
public class CreateAlliance : GKContent
{
	/// <summary>(name, tag, language, badge)</summary>
	public event Action<string, string, string, string> OnCreateHandler;

	public UIInput txtAllianceName;
	public UIInput txtAllianceTag;
	public UIToggle[] cbxLangs;
	public AllianceBadge badge;
	public DataPickerList picker;

	private readonly AllianceBadgeVO badgeVO = new AllianceBadgeVO();

	void Start()
	{
		int i = 0;
		foreach (var name in Enum.GetNames(typeof(LanguageConstants)))
		{
			if (name == LanguageConstants.ar.ToString() || name == LanguageConstants.fa.ToString() || i == cbxLangs.Length)
			{
				continue;
			}
			cbxLangs[i].name = name;
			cbxLangs[i].value = name == LanguageManager.currentLanguage.ToString();
			i++;
		}
		picker.OnLeftSelect += index => { badgeVO.border = index; badge.SetBadge(badgeVO); };
		picker.OnMidSelect += index => { badgeVO.deco = index; badge.SetBadge(badgeVO); };
		picker.OnRightSelect += index => { badgeVO.ico = index; badge.SetBadge(badgeVO); };
		picker.SetData(badgeVO);
		badge.SetBadge(badgeVO);
	}

	public void OnClickCreate()
	{
		string name = txtAllianceName.value.Trim();
		string tag = txtAllianceTag.value.Trim();
		if (!AllianceProxy.Instance.VerifyAllianceName(name) || !AllianceProxy.Instance.VerifyAllianceTag(tag))
		{
			return;
		}
		string language = LanguageManager.currentLanguage.ToString();
		foreach (UIToggle cbx in cbxLangs)
		{
			if (cbx.value)
			{
				language = cbx.name;
				break;
			}
		}
		OnCreateHandler(name, tag, language, badgeVO.Encode());
	}
}
