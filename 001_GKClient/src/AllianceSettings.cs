/*
 * Alliance settings panel with five foldable sections: name, tag, badge, language and recruitment.
 * SetData copies the alliance's current values into the inputs, a working badge copy and the
 * toggles; edits update the save buttons through OnTextChange, and save or toggle actions raise
 * events that the mediator turns into proxy requests. Each fold toggle calls OnFolder and then
 * Layout, which stacks the sections top to bottom from their current heights and resizes the
 * scroll collider so the shadow and scrolling match the content.
 */
using System;
using SELSAVIO;
using GKClient;
using UnityEngine;
using SELSAVIO.I18N;
using SELSAVIO.APP_VERSION;
[ContentID ("alliance_settings")]
[RequireComponent (typeof (__RegisterMediator))]
[SELSAVIO.MVC.Register(typeof (AllianceSettingsMediator))]
public class AllianceSettings : GKContent
{
	/// <summary>
	/// Raised by the save and toggle handlers without a null check, so a subscriber must be
	/// attached before the user can press anything.
	/// </summary>
	public event Action<string> OnChangeNameHandler;
	public event Action<string> OnChangeTagHandler;
	public event Action<string> OnChangeBadgeHandler;
	public event Action<string> OnChangeLanguageHandler;
	public event Action<int> OnRecruitmentHandler;
	
	public GameObject allianceName;
	public UILabel lblAllianceName;
	public UISprite lblAllianceNameBg;
	public UIInput txtAllianceName;
	public UILabel lblNameTip;
	public UILabel lblChangeName;
	public UIButton btnChangeName;
	public UILabel lblChangeNameGold;
	public UISprite imgChangeNameGold;
	public UISprite changeNameFolder;
	public UISprite changeNameBg;
	public UISprite changeNameBorder;
	public GameObject changeNameGroup;
	/// <summary>
	/// Full expanded height of each section's border, captured in Start before the first fold
	/// overwrites it; OnFolder and Layout use it to restore and to space the sections.
	/// </summary>
	private int changeNameHeight;
	
	
	public GameObject allianceTag;
	public UILabel lblAllianceTag;
	public UISprite lblAllianceTagBg;
	public UIInput txtAllianceTag;
	public UILabel lblTagTip;
	public UILabel lblChangeTag;
	public UIButton btnChangeTag;
	public UILabel lblChangeTagGold;
	public UISprite imgChangeTagGold;
	public UISprite changeTagFolder;
	public UISprite changeTagBg;
	public UISprite changeTagBorder;
	public GameObject changeTagGroup;
	private int changeTagHeight;

	public GameObject allianceBadge;
	public UILabel lblBadge;
	public UISprite lblBadgeBg;
	public AllianceBadge badge;
	public DataPickerList picker;
	public UILabel lblChangeBadge;
	public UIButton btnChangeBadge;
	public UILabel lblChangeBadgeGold;
	public UISprite imgChangeBadgeGold;
	public UISprite changeBadgeFolder;
	public UISprite changeBadgeBg;
	public UISprite changeBadgeBorder;
	public GameObject changeBadgeGroup;
	
	public UIPanel left;
	public UIPanel middle;
	public UIPanel right;
	
	private int changeBadgeHeight;
	
	public GameObject allianceLang;
	public UILabel lblLang;
	public UISprite lblLangBg;
	public UILabel[] lblLangs;
	public UIToggle[] cbxLangs;
	public UISprite changeLanFolder;
	public UISprite changeLanBg;
	public UISprite changeLanBorder;
	public GameObject changeLanGroup;
	private int changeLanHeight;
	
	public GameObject recruitment;
	public UILabel lblRecuitment;
	public UISprite lblRecuitmentBg;
	public UILabel lblOn;
	public UILabel lblOff;
	public UIToggle cbxon;
	public UISprite changeCheckFolder;
	public UISprite changeCheckBg;
	public UISprite changeCheckBorder;
	public GameObject changeCheckGroup;
	private int changeCheckHeight;
	
	public UILabel lblDesc;
	
	public UIScrollView scrollView;
	public GKListViewShadow shadow;
	public Transform content;
	
	private AllianceVO alliance;
	/// <summary>
	/// Working copy of the alliance badge that the picker edits, so alliance.badge keeps the saved
	/// value to compare against.
	/// </summary>
	private AllianceBadgeVO badgeVO;
	
	/// <summary>
	/// True means the section is folded. All five start false and are flipped to true by the
	/// OnFolder calls in Start.
	/// </summary>
	private bool FolderNameStatus;
	private bool FolderTagStatus;
	private bool FolderBadgeStatus;
	private bool FolderLanStatus;
	private bool FolderCheckStatus;
	private int offsetY = 10;
	
	void Start()
	{
		//-------------- 国际化文本-----------------
		lblOn.text = I18n.T("common.on");
		lblOff.text = I18n.T("common.off");
		
		lblAllianceName.text = I18n.T("alliance.settings.changenametitle");
		// Each title background is sized from its label's rendered width plus fixed padding, so it
		// follows the translated text length.
		lblAllianceNameBg.width = lblAllianceName.width + 127;
		lblNameTip.text = I18n.T("alliance.settings.changenametip");
		lblChangeName.text = I18n.T("common.save");
		
		lblAllianceTag.text = I18n.T("alliance.settings.changetagtitle");
		lblAllianceTagBg.width = lblAllianceTag.width + 127;
		lblTagTip.text = I18n.T("alliance.settings.changetagtip");
		lblChangeTag.text = I18n.T("common.save");
		
		lblBadge.text = I18n.T("alliance.settings.changebadgetitle");
		lblBadgeBg.width = lblBadge.width + 130;
		lblChangeBadge.text = I18n.T("common.save");
		
		lblLang.text = I18n.T("alliance.settings.changelantitle");
		lblLangBg.width = lblLang.width + 130;
		int i = 0;
		// Names ar and fa are skipped, so the i-th label and toggle map to the i-th remaining enum
		// name and both arrays need at least that many entries. Each toggle's name becomes the
		// enum name, which OnChangeLanguage and SetData match against.
		foreach(var name in Enum.GetNames(typeof(LanguageConstants)))
		{
			if(name == LanguageConstants.ar.ToString() || name == LanguageConstants.fa.ToString())
			{
				continue;
			}
			lblLangs[i].text = LanguageManager.GetLangName(name);
			cbxLangs[i].name = name;
			i++;
		}
		
		lblRecuitment.text = I18n.T("alliance.settings.openrecruitment");
		lblRecuitmentBg.width = lblRecuitment.width + 130;
		
		lblDesc.text = I18n.T("alliance.settings.openrecruitmentdesc");
		
		picker.OnLeftSelect += Picker_OnLeftSelect;
		picker.OnRightSelect += Picker_OnRightSelect;
		picker.OnMidSelect += Picker_OnMidSelect;
		
		// Heights must be read before the OnFolder calls below, because folding sets each border
		// to 58.
		changeNameHeight = changeNameBorder.height;
		changeTagHeight = changeTagBorder.height;
		changeBadgeHeight = changeBadgeBorder.height;
		changeLanHeight = changeLanBorder.height;
		changeCheckHeight = changeCheckBorder.height;
		
		// Since each status starts false, these calls fold every section, so the panel opens fully
		// collapsed.
		OnFolder(ref FolderNameStatus, changeNameFolder, changeNameGroup, changeNameBg, changeNameBorder, changeNameHeight);
		OnFolder(ref FolderTagStatus, changeTagFolder, changeTagGroup, changeTagBg, changeTagBorder, changeTagHeight);
		OnFolder(ref FolderBadgeStatus, changeBadgeFolder, changeBadgeGroup, changeBadgeBg, changeBadgeBorder, changeBadgeHeight);
		OnFolder(ref FolderLanStatus, changeLanFolder, changeLanGroup, changeLanBg, changeLanBorder, changeLanHeight);
		OnFolder(ref FolderCheckStatus, changeCheckFolder, changeCheckGroup, changeCheckBg, changeCheckBorder, changeCheckHeight);
		
		// The badge picker panels are hidden while the badge section is folded and shown while it
		// is open.
		left.alpha = right.alpha = middle.alpha = (FolderBadgeStatus ? 0 : 1);
		
		Layout();
	}
	
	public void OnChangeName()
	{
		// The trimmed text must pass the proxy's name rules before the event is raised; on failure
		// nothing is sent.
		if (AllianceProxy.Instance.VerifyAllianceName(txtAllianceName.value.Trim()))
		{
			OnChangeNameHandler(txtAllianceName.value.Trim());
		}
	}
	
	public void OnChangeTag()
	{
		if (AllianceProxy.Instance.VerifyAllianceTag(txtAllianceTag.value.Trim()))
		{
			OnChangeTagHandler(txtAllianceTag.value.Trim());
		}			
	}
	
	public void OnChangeBadge()
	{
		// The badge is sent in the string form produced by Encode, which the mediator turns back
		// into an AllianceBadgeVO.
		OnChangeBadgeHandler(badgeVO.Encode());
	}
	
	public void OnTextChange()
	{
		// Each save button is enabled only when its value differs from the alliance's stored one;
		// the name button is also disabled while PlayerProxy reports the player silenced.
		btnChangeName.isEnabled = (AllianceProxy.Instance.alliance.Name != txtAllianceName.value.Trim() && !PlayerProxy.Instance.CheckIsSilence());
		btnChangeTag.isEnabled = (AllianceProxy.Instance.alliance.tag != txtAllianceTag.value.Trim());
		btnChangeBadge.isEnabled = (AllianceProxy.Instance.alliance.badge != badgeVO);
	}
	
	public void OnChangeLanguage()
	{
		// The first checked toggle's name is sent; toggle names were set to language enum names in
		// Start.
		string selectedLang = string.Empty;
		foreach(var cbx in cbxLangs)
		{
			if(cbx.value)
			{
				selectedLang = cbx.name;
				break;
			}
		}
		OnChangeLanguageHandler(selectedLang);
	}
	
	public void OnRecruitment()
	{
		// cbxon holds the inverse of alliance.recruitment (see SetData): checked sends 0,
		// unchecked sends 1, and the mediator reads 0 as recruitment off.
		lblOn.gameObject.SetActive(cbxon.value);
		lblOff.gameObject.SetActive(!cbxon.value);
		OnRecruitmentHandler(cbxon.value ? 0 : 1);
	}
	
	/// <summary>
	/// The left, middle and right picker columns set border, deco and ico; each change redraws the
	/// preview and rechecks the save buttons.
	/// </summary>
	void Picker_OnLeftSelect (int index)
	{
		badgeVO.border = index;
		badge.SetBadge(badgeVO);
		OnTextChange();
	}
	
	void Picker_OnMidSelect (int index)
	{
		badgeVO.deco = index;
		badge.SetBadge (badgeVO);
		OnTextChange();
	}
	
	void Picker_OnRightSelect (int index)
	{
		badgeVO.ico = index;
		badge.SetBadge(badgeVO);
		OnTextChange();
	}
	
	public void SetData(AllianceVO alliance)
	{
		this.alliance = alliance;
		// A new AllianceBadgeVO is filled field by field so picker edits go to badgeVO and not to
		// alliance.badge.
		badgeVO = new AllianceBadgeVO();
		badgeVO.ico = this.alliance.badge.ico;
		badgeVO.border = this.alliance.badge.border;
		badgeVO.deco = this.alliance.badge.deco;
		
		txtAllianceName.value = alliance.Name;
		txtAllianceTag.value = alliance.tag;
		badge.SetBadge(alliance.badge);
		picker.SetData (alliance.badge);
		
		lblChangeNameGold.text = alliance.ChangeNameGold.ToString();
		lblChangeTagGold.text = alliance.ChangeTagGold.ToString();
		lblChangeBadgeGold.text = alliance.ChangeBadgeGold.ToString();
		
		string language = string.Empty;
		// The alliance's language is kept only if it equals an enum name; the next loop checks the
		// toggle with that name and unchecks the rest.
		foreach(var name in Enum.GetNames(typeof(LanguageConstants)))
		{
			if(name == alliance.Language)
			{
				language = name;
				break;
			}
		}
		
		foreach(UIToggle cbx in cbxLangs)
		{
			if(cbx.name == language)
			{
				cbx.value = true;
				continue;
			}
			cbx.value = false;
		}
		
		// The recruitment toggle is set to the opposite of alliance.recruitment, and one of the
		// on/off labels is shown to match it.
		cbxon.value = !alliance.recruitment;
		lblOn.gameObject.SetActive(cbxon.value);
		lblOff.gameObject.SetActive(!cbxon.value);
		
		Utils.ConnectLabelAndIco (0, imgChangeNameGold, lblChangeNameGold, 0);
		Utils.ConnectLabelAndIco (0, imgChangeTagGold, lblChangeTagGold, 0);
		Utils.ConnectLabelAndIco (0, imgChangeBadgeGold, lblChangeBadgeGold, 0);
		
		OnTextChange();
		
		// The shadow callbacks are attached only on the first SetData, detected by GetTopItemY
		// still being null.
		if(shadow.GetTopItemY == null)
		{
			shadow.GetTopItemY = GetTopItemY;
			shadow.GetBottomItemY = GetBottomItemY;
			shadow.GetBottomItemHeight = GetBottomItemHeight;
		}
	}
	
	public void OnFolderName()
	{
		OnFolder(ref FolderNameStatus, changeNameFolder, changeNameGroup, changeNameBg, changeNameBorder, changeNameHeight);
		Layout();
	}
	
	public void OnFolderTag()
	{
		OnFolder(ref FolderTagStatus, changeTagFolder, changeTagGroup, changeTagBg, changeTagBorder, changeTagHeight);
		Layout();
	}
	
	public void OnFolderBadge()
	{
		OnFolder(ref FolderBadgeStatus, changeBadgeFolder, changeBadgeGroup, changeBadgeBg, changeBadgeBorder, changeBadgeHeight);
		left.alpha = right.alpha = middle.alpha = (FolderBadgeStatus ? 0 : 1);
		Layout();
	}
	
	public void OnFolderLan()
	{
		OnFolder(ref FolderLanStatus, changeLanFolder, changeLanGroup, changeLanBg, changeLanBorder, changeLanHeight);
		Layout();
	}
	
	public void OnFolderCheck()
	{
		OnFolder(ref FolderCheckStatus, changeCheckFolder, changeCheckGroup, changeCheckBg, changeCheckBorder, changeCheckHeight);
		Layout();
	}
	
	/// <summary>
	/// Folding keeps only the 58-unit header: the background drops to 0, the border to 58, the icon
	/// turns 90 degrees and the group moves to x -1500. Unfolding restores the border to height and
	/// the background to height - 58, e.g. 300 and 242.
	/// </summary>
	private void OnFolder(ref bool status, UISprite folderico, GameObject folder, UISprite bg, UISprite border, int height)
	{
		if(status)
		{
			status = false;
			folderico.transform.localRotation = Quaternion.identity;
			bg.height = height - 58;
			border.height = height;
			folder.transform.localPosition = Vector3.zero;
		}
		else
		{
			status = true;
			folderico.transform.localRotation = Quaternion.Euler(new Vector3(0,0,90));
			bg.height = 0;
			border.height = 58;
			folder.transform.localPosition = new Vector3(-1500,0,0);
		}
	}
	
	/// <summary>
	/// Each section is placed below the previous one at its y minus its current height minus
	/// offsetY: with the name section at y 0 and 200 tall, the tag section goes to -210 when open
	/// and to -68 when folded.
	/// </summary>
	private void Layout()
	{
		// When AppVersion.IS_ARABIC_VERSION is set, the language section is hidden and recruitment
		// is stacked directly below the badge.
		if(SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
		{
			allianceLang.SetActive(false);
			
			if(!FolderNameStatus)
			{
				allianceTag.transform.localPosition = new Vector3(allianceName.transform.localPosition.x, allianceName.transform.localPosition.y - changeNameHeight - offsetY, allianceName.transform.localPosition.z);
			}
			else
			{
				allianceTag.transform.localPosition = new Vector3(allianceName.transform.localPosition.x, allianceName.transform.localPosition.y - 58 - offsetY, allianceName.transform.localPosition.z);
			}
			
			if(!FolderTagStatus)
			{
				allianceBadge.transform.localPosition = new Vector3(allianceTag.transform.localPosition.x, allianceTag.transform.localPosition.y - changeTagHeight - offsetY, allianceTag.transform.localPosition.z);
			}
			else
			{
				allianceBadge.transform.localPosition = new Vector3(allianceTag.transform.localPosition.x, allianceTag.transform.localPosition.y - 58 - offsetY, allianceTag.transform.localPosition.z);
			}
			
			if(!FolderBadgeStatus)
			{
				recruitment.transform.localPosition = new Vector3(allianceBadge.transform.localPosition.x, allianceBadge.transform.localPosition.y - changeBadgeHeight - offsetY, allianceBadge.transform.localPosition.z);
			}
			else
			{
				recruitment.transform.localPosition = new Vector3(allianceBadge.transform.localPosition.x, allianceBadge.transform.localPosition.y - 58 - offsetY, allianceBadge.transform.localPosition.z);
			}
		}
		else
		{
			if(!FolderNameStatus)
			{
				allianceTag.transform.localPosition = new Vector3(allianceName.transform.localPosition.x, allianceName.transform.localPosition.y - changeNameHeight - offsetY, allianceName.transform.localPosition.z);
			}
			else
			{
				allianceTag.transform.localPosition = new Vector3(allianceName.transform.localPosition.x, allianceName.transform.localPosition.y - 58 - offsetY, allianceName.transform.localPosition.z);
			}
			 
			if(!FolderTagStatus)
			{
				allianceBadge.transform.localPosition = new Vector3(allianceTag.transform.localPosition.x, allianceTag.transform.localPosition.y - changeTagHeight - offsetY, allianceTag.transform.localPosition.z);
			}
			else
			{
				allianceBadge.transform.localPosition = new Vector3(allianceTag.transform.localPosition.x, allianceTag.transform.localPosition.y - 58 - offsetY, allianceTag.transform.localPosition.z);
			}
			
			if(!FolderBadgeStatus)
			{
				allianceLang.transform.localPosition = new Vector3(allianceBadge.transform.localPosition.x, allianceBadge.transform.localPosition.y - changeBadgeHeight - offsetY, allianceBadge.transform.localPosition.z);
			}
			else
			{
				allianceLang.transform.localPosition = new Vector3(allianceBadge.transform.localPosition.x, allianceBadge.transform.localPosition.y - 58 - offsetY, allianceBadge.transform.localPosition.z);
			}
			 
			if(!FolderLanStatus)
			{
				recruitment.transform.localPosition = new Vector3(allianceLang.transform.localPosition.x, allianceLang.transform.localPosition.y - changeLanHeight - offsetY, allianceLang.transform.localPosition.z);
			}
			else
			{
				recruitment.transform.localPosition = new Vector3(allianceLang.transform.localPosition.x, allianceLang.transform.localPosition.y - 58 - offsetY, allianceLang.transform.localPosition.z);
			}
		}
		
		UpdateScrollView();
	}
	
	/// <summary>
	/// Top and bottom item y both report the content root's y; together with GetBottomItemHeight
	/// they describe the whole content as one item for the shadow.
	/// </summary>
	private float GetTopItemY()
	{
		return content.transform.localPosition.y;
	}
	
	private float GetBottomItemY()
	{
		return content.transform.localPosition.y;
	}
	
	/// <summary>
	/// Total content height, written by UpdateScrollView and read by the shadow through
	/// GetBottomItemHeight.
	/// </summary>
	private float height = 0;
	private float GetBottomItemHeight()
	{
		return height;
	}
	
	private void UpdateScrollView()
	{
		float topY = allianceName.transform.localPosition.y;
		// The bottom is recruitment's y minus its header height when folded, or minus its border
		// height when open.
		float bottomY = recruitment.transform.localPosition.y - 58;
		if(!FolderCheckStatus)
			bottomY = recruitment.transform.localPosition.y - changeCheckBorder.height;
		// With name at 0 and recruitment at -500, open and 120 tall, height is |(-620) - 0| = 620.
		height = Mathf.Abs(bottomY - topY);
		
		BoxCollider box = content.GetComponent<BoxCollider>();
		Vector3 size = box.size;
		size.y = height;
		box.size = size;
		Vector3 center = box.center;
		// The collider is centred at -height/2 so it spans from the content origin downward,
		// matching the sections stacked below it.
		center.y = -size.y * 0.5f;
		box.center = center;
		
		shadow.UpdateShadow();
	}
}
