using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using SELSAVIO.I18N;
using SELSAVIO.Net;
using GKClient;

/// <summary>
/// The game's shared helpers: buttons and label layout, window paper, names and colours of
/// properties, resources and rewards, the gold a resource or time costs, text checks, hashes and
/// the clock (all times are Unix seconds; the server clock is Settings.ServerTime, in UTC).
/// </summary>
public static class Utils
{
	#region Screen
	/// <summary>
	/// The UI root of the screen, set by StartUp and GKScreen when they wake.
	/// </summary>
	public static UIRoot root;

	/// <summary>
	/// The screen's height in UI units.
	/// </summary>
	public static int screenHeight
	{
		get { return root.activeHeight; }
	}

	/// <summary>
	/// The screen's width in UI units: the UI height times the screen's aspect.
	/// </summary>
	public static int screenWidth
	{
		get { return Mathf.RoundToInt(root.activeHeight * (float)Screen.width / Screen.height); }
	}

	/// <summary>
	/// How much the chrome's UI root scales UI units into world units.
	/// </summary>
	public static float getChromeUIRootScale()
	{
		return MainGame.Instance.chrome.transform.root.localScale.x;
	}

	/// <summary>
	/// A point seen by a scene camera (city or map), as the same point in the chrome's UI space.
	/// </summary>
	public static Vector3 convert3D2NGUIPosition(Vector3 position, Camera camera)
	{
		Vector3 screenPoint = camera.WorldToScreenPoint(position);
		Vector3 uiPoint = MainGame.Instance.chrome.chromeCamera.ScreenToWorldPoint(screenPoint);
		uiPoint.z = 0f;
		return uiPoint;
	}

	public static void setMotionBlur(bool enabled)
	{
		MainGame.Instance.chrome.motionBlur.enabled = enabled;
	}
	#endregion

	#region Buttons and labels
	public static void enabledButton(this UIButton button)
	{
		if (button != null)
		{
			button.isEnabled = true;
		}
	}

	public static void disabledButton(this UIButton button)
	{
		if (button != null)
		{
			button.isEnabled = false;
		}
	}

	/// <summary>
	/// Puts the second label right after the first (left-pivoted labels of one parent), space
	/// units apart; vertical puts it below the first instead. offset moves it along the other axis.
	/// </summary>
	public static void ConnectLabel(UILabel first, UILabel second, int space = 0, bool vertical = false, int offset = 0)
	{
		Vector3 pos = first.transform.localPosition;
		if (vertical)
		{
			pos.y -= first.height + space;
			pos.x += offset;
		}
		else
		{
			pos.x += first.width + space;
			pos.y += offset;
		}
		second.transform.localPosition = pos;
	}

	/// <summary>
	/// Lays an icon (centre pivot) and its label (left pivot) side by side, space units apart:
	/// centred on the parent within a container width, or from the icon's left edge when the
	/// width is 0.
	/// </summary>
	public static void ConnectLabelAndIco(int width, UIWidget ico, UILabel label, int space = 0)
	{
		int total = ico.width + space + label.width;
		Vector3 icoPos = ico.transform.localPosition;
		float left = width > 0 ? -total / 2f : icoPos.x - ico.width / 2f;
		icoPos.x = left + ico.width / 2f;
		ico.transform.localPosition = icoPos;
		Vector3 labelPos = label.transform.localPosition;
		labelPos.x = left + ico.width + space;
		label.transform.localPosition = labelPos;
	}

	/// <summary>
	/// A buff as a coloured bracket after a value: green "(+12)" for a gain, red "(-5)" for a loss,
	/// nothing for none.
	/// </summary>
	public static void FormatBuffText(float value, UILabel label, string suffix = "")
	{
		if (value == 0)
		{
			label.text = string.Empty;
			return;
		}
		string number = Math.Abs(value).ToString("0.##", CultureInfo.InvariantCulture);
		label.text = value > 0
			? ColorConstants.FONT_GREEN_DARK + "(+" + number + suffix + ")[-]"
			: ColorConstants.FONT_RED + "(-" + number + suffix + ")[-]";
	}

	/// <summary>
	/// One step of a busy button's text: "Sending" shows as "Sending.", "Sending..", "Sending...",
	/// then "Sending." again.
	/// </summary>
	public static void updateDoingText(UILabel label)
	{
		string text = label.text.TrimEnd('.');
		int dots = label.text.Length - text.Length;
		label.text = text + new string('.', dots % 3 + 1);
	}

	/// <summary>
	/// Ends the busy text: the label gets its own text back, at its own x.
	/// </summary>
	public static void resetDoingText(UILabel label, string text, float localPosX)
	{
		label.text = text;
		Vector3 pos = label.transform.localPosition;
		pos.x = localPosX;
		label.transform.localPosition = pos;
	}

	/// <summary>
	/// Fits the scroll view to a content of the given height: back to the top when it fits in
	/// the view, else kept within the content.
	/// </summary>
	public static void UpdateUIScrollViewBounds(UIScrollView scrollView, float viewSize, float contentSize)
	{
		scrollView.InvalidateBounds();
		if (contentSize <= viewSize)
		{
			scrollView.ResetPosition();
		}
		else
		{
			scrollView.RestrictWithinBounds(true);
		}
	}

	/// <summary>
	/// The NPC of a window: mirrored for right-to-left languages, with its slide-in tween when
	/// it has one (null otherwise).
	/// </summary>
	public static TweenPosition setNpc(GameObject npc, Transform parent, bool hasTween)
	{
		TweenPosition tween = hasTween ? npc.GetComponent<TweenPosition>() : null;
		if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION && npc.transform.parent == parent)
		{
			Vector3 pos = npc.transform.localPosition;
			pos.x = -pos.x;
			npc.transform.localPosition = pos;
			Vector3 scale = npc.transform.localScale;
			scale.x = -scale.x;
			npc.transform.localScale = scale;
			if (tween != null)
			{
				tween.from = new Vector3(-tween.from.x, tween.from.y, tween.from.z);
				tween.to = new Vector3(-tween.to.x, tween.to.y, tween.to.z);
			}
		}
		return tween;
	}
	#endregion

	#region Window paper
	/// <summary>
	/// The tab bar of a navigation window sits over the top (horizontal tabs) or the left side
	/// (vertical tabs) of the window's paper, which shrinks by the bar while the tabs show.
	/// </summary>
	public const int H_NAVIGATION_TAB_HEIGHT = 78;
	public const int V_NAVIGATION_TAB_WIDTH = 190;

	private static readonly Dictionary<UIWidget, KeyValuePair<Vector3, Vector2>> paperLayouts = new Dictionary<UIWidget, KeyValuePair<Vector3, Vector2>>();

	private static UIWidget GetWindowPaper(GKWindow window)
	{
		if (window == null || window.bg == null)
		{
			return null;
		}
		Transform paper = window.bg.transform.Find("paper");
		return paper == null ? null : paper.GetComponent<UIWidget>();
	}

	public static void setHNavigationWindowPaper(GKWindow window)
	{
		UIWidget paper = GetWindowPaper(window);
		if (paper != null && !paperLayouts.ContainsKey(paper))
		{
			paperLayouts[paper] = new KeyValuePair<Vector3, Vector2>(paper.transform.localPosition, new Vector2(paper.width, paper.height));
			paper.height -= H_NAVIGATION_TAB_HEIGHT;
			paper.transform.localPosition -= new Vector3(0, H_NAVIGATION_TAB_HEIGHT / 2f, 0);
		}
	}

	public static void setVNavigationWindowPaper(GKWindow window)
	{
		UIWidget paper = GetWindowPaper(window);
		if (paper != null && !paperLayouts.ContainsKey(paper))
		{
			paperLayouts[paper] = new KeyValuePair<Vector3, Vector2>(paper.transform.localPosition, new Vector2(paper.width, paper.height));
			paper.width -= V_NAVIGATION_TAB_WIDTH;
			paper.transform.localPosition += new Vector3(V_NAVIGATION_TAB_WIDTH / 2f, 0, 0);
		}
	}

	public static void resumeHNavigationWindowPaper(GKWindow window)
	{
		ResumeWindowPaper(window);
	}

	public static void resumeVNavigationWindowPaper(GKWindow window)
	{
		ResumeWindowPaper(window);
	}

	private static void ResumeWindowPaper(GKWindow window)
	{
		UIWidget paper = GetWindowPaper(window);
		KeyValuePair<Vector3, Vector2> layout;
		if (paper != null && paperLayouts.TryGetValue(paper, out layout))
		{
			paper.transform.localPosition = layout.Key;
			paper.width = (int)layout.Value.x;
			paper.height = (int)layout.Value.y;
			paperLayouts.Remove(paper);
		}
	}

	public static void HideWindowPaper(GKWindow window)
	{
		UIWidget paper = GetWindowPaper(window);
		if (paper != null)
		{
			paper.gameObject.SetActive(false);
		}
	}

	public static void ShowWindowPaper(GKWindow window)
	{
		UIWidget paper = GetWindowPaper(window);
		if (paper != null)
		{
			paper.gameObject.SetActive(true);
		}
	}
	#endregion

	#region Windows
	/// <summary>
	/// The gold store (or a gift or function offer of iapClass).
	/// </summary>
	public static void ShowPaymentView(IAPViewTypeConstants type = IAPViewTypeConstants.NORMAL, int iapClass = 0)
	{
		GKFrameManager.Instance.Show(WindowID.PAYMENT_DIALOG, "iapview", new int[] { (int)type, iapClass }, "popbigwindow");
	}

	/// <summary>
	/// The alliance button: the player's alliance, or the way into one for a player without.
	/// isUI marks a press of the chrome's own button, which may start the alliance tutorial.
	/// </summary>
	public static void PressAllianceButton(bool isUI = false)
	{
		if (PlayerProxy.Instance.allianceID > 0)
		{
			var data = new Dictionary<string, object>();
			data["id"] = PlayerProxy.Instance.allianceID;
			data["from"] = (int)AllianceDialogOpenWay.TerritoryEntrance;
			data["isUI"] = isUI;
			GKFrameManager.Instance.Show("alliance_dialog", "alliance_dialog", data, "popbigwindow");
		}
		else
		{
			GKFrameManager.Instance.Show("alliance_tutorial_dialog", "alliance_tutorial_content", null, "popalliancewindow");
		}
	}

	/// <summary>
	/// Offers the items that unlock the second builder.
	/// </summary>
	public static void ExpandSecondBuilding()
	{
		QuickWindow.instance.Show("getanduse_item_content", ItemProxy.Instance.getSecondBuildingJobItemData());
	}

	/// <summary>
	/// The alert for a server error reply, as for any other server code.
	/// </summary>
	public static void showServerErrorAlert(ServerPacket.Error error)
	{
		NetRTS.HandleSvrCode(error.error_no, error.errStr);
	}
	#endregion

	#region Collect effects
	/// <summary>
	/// An item icon flies from a point to the chrome's bag, count times.
	/// </summary>
	public static void collectionItems(Vector3 from, Texture texture, int count)
	{
		MainGame.Instance.chrome.collectItemEffect.collectionItems(from, texture, count);
	}

	public static void collectionItems(Vector3 from, Vector3 to, string spriteName, int count)
	{
		MainGame.Instance.chrome.collectItemEffect.collectionItems(from, to, spriteName, count);
	}

	public static void collectionItems(Vector3 from, Vector3 to, Texture texture, int count, float orthographicSize)
	{
		MainGame.Instance.chrome.collectItemEffect.collectionItems(from, to, texture, count, orthographicSize);
	}

	public static void collectionItems(UITexture icon, int count)
	{
		collectionItems(icon.transform.position, icon.mainTexture, count);
	}

	/// <summary>
	/// The glow of an equipment icon, in its quality's colour.
	/// </summary>
	public static void collectionEquipment(UITexture icon, int quality)
	{
		MainGame.Instance.chrome.collectItemEffect.collectionEquipment(icon, quality);
	}

	/// <summary>
	/// The bookmark icon flies from the bookmark window to the chrome's bookmark button.
	/// </summary>
	public static void collectionBookMarkIco(UISprite icon)
	{
		Transform bookmark = MainGame.Instance.chrome.bottom.bookmark.transform;
		collectionItems(icon.transform.position, bookmark.position, icon.spriteName, 1);
	}

	public static void collectionLove(Vector3 from, Vector3 to, string spriteName)
	{
		MainGame.Instance.chrome.collectionEffect.collectionLove(from, to, spriteName);
	}
	#endregion

	#region Names and colours
	/// <summary>
	/// "[TAG]Name" for a member of an alliance, "Name" for a player without one.
	/// </summary>
	public static string AddBrackets(string tag, string name)
	{
		return string.IsNullOrEmpty(tag) ? name : "[" + tag + "]" + name;
	}

	public static string getDoubleQuotationMarks(string text)
	{
		return "\"" + text + "\"";
	}

	/// <summary>
	/// Item quality 1 to 6: white, green, blue, purple, orange, gold.
	/// </summary>
	public static Color getQualityColor(int quality)
	{
		switch (quality)
		{
			case 2: return new Color(0.298f, 0.757f, 0.216f);
			case 3: return new Color(0.176f, 0.549f, 0.941f);
			case 4: return new Color(0.655f, 0.259f, 0.894f);
			case 5: return new Color(0.996f, 0.541f, 0.078f);
			case 6: return new Color(1f, 0.82f, 0.157f);
			default: return Color.white;
		}
	}

	/// <summary>
	/// The name of a property (effect) id, given as a number or a PropertyConstants or
	/// EquipTypeConstants value.
	/// </summary>
	public static string getPropertyName(object property)
	{
		return I18n.T("property." + Convert.ToInt32(property) + ".name");
	}

	public static string getPropertyDesc(object property)
	{
		return I18n.T("property." + Convert.ToInt32(property) + ".desc");
	}

	/// <summary>
	/// The name of a resource (ResourceConstants id).
	/// </summary>
	public static string getResourceTypeName(long resource)
	{
		switch ((ResourceConstants)resource)
		{
			case ResourceConstants.FOOD: return I18n.T("common.food.name");
			case ResourceConstants.WOOD: return I18n.T("common.wood.name");
			case ResourceConstants.STONE: return I18n.T("common.stone.name");
			case ResourceConstants.ORE: return I18n.T("common.ore.name");
			case ResourceConstants.SLIVER: return I18n.T("common.sliver.name");
			case ResourceConstants.GOLD: return I18n.T("common.gold.name");
		}
		return string.Empty;
	}

	/// <summary>
	/// The sprite of a resource tile's kind.
	/// </summary>
	public static string getResourceSpriteName(MapTypeConstants type)
	{
		switch (type)
		{
			case MapTypeConstants.FOOD: return "ico_food";
			case MapTypeConstants.WOOD: return "ico_wood";
			case MapTypeConstants.STONE: return "ico_stone";
			case MapTypeConstants.ORE: return "ico_ore";
			case MapTypeConstants.GOLD: return "ico_gold";
		}
		return string.Empty;
	}

	public static string GetCampsiteName(int level)
	{
		return I18n.T("common.barbariancamp") + " " + I18n.T("common.lv") + level;
	}

	/// <summary>
	/// A troop's tier in Roman numerals.
	/// </summary>
	public static string getTroopLevel(int level)
	{
		return intToRoman(level);
	}

	/// <summary>
	/// 1 to 3999 in Roman numerals, e.g. 14 gives "XIV"; anything else as the number.
	/// </summary>
	public static string intToRoman(int number)
	{
		if (number <= 0 || number >= 4000)
		{
			return number.ToString();
		}
		int[] values = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
		string[] numerals = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < values.Length; i++)
		{
			while (number >= values[i])
			{
				sb.Append(numerals[i]);
				number -= values[i];
			}
		}
		return sb.ToString();
	}

	/// <summary>
	/// A research rank's value: percentages with up to two decimals (12.5), other values whole
	/// with thousands separators.
	/// </summary>
	public static string rankValue(string unit, float value)
	{
		if (unit == "%")
		{
			return value.ToString("0.##", CultureInfo.InvariantCulture);
		}
		return ((long)Math.Round(value)).FormatWithComma();
	}

	/// <summary>
	/// The badge text of a count above 99.
	/// </summary>
	public static string OverString()
	{
		return "99+";
	}

	public static string asciiToString(string code)
	{
		return ((char)int.Parse(code)).ToString();
	}
	#endregion

	#region Rewards
	/// <summary>
	/// A reward [type, id, count] for display: [0] the icon (an item's texture path or a piece of
	/// equipment's icon name, else a sprite name), [1] the name, [2] whether the icon is a texture,
	/// [3] the count, [4] the description (the EquipVO for equipment), [5] the reward type, [6] the
	/// item (null for other rewards).
	/// </summary>
	public static object[] getRewardParseData(int[] reward)
	{
		object[] data = getRewardParseData(reward[0], reward[1]);
		data[3] = reward.Length > 2 ? reward[2] : 0;
		return data;
	}

	public static object[] getRewardParseData(int type, long id)
	{
		object[] data = new object[7];
		data[3] = 0;
		data[5] = type;
		switch ((RewardTypeConstants)type)
		{
			case RewardTypeConstants.ITEM:
			{
				ItemVO item = ItemProxy.Instance.getGdsItemVO((int)id);
				data[0] = item.getIcoPath();
				data[1] = item.name;
				data[2] = true;
				data[4] = item.desc;
				data[6] = item;
				break;
			}
			case RewardTypeConstants.RESOURCE:
				data[0] = ResourceManager.Instance.GetResourceIco((ResourceConstants)id);
				data[1] = getResourceTypeName(id);
				data[2] = false;
				data[4] = data[1];
				break;
			case RewardTypeConstants.EQUIP:
			{
				EquipVO equip = EquipProxy.Instance.getNewEquipVO((int)id);
				data[0] = equip.equipmentBuffGDS.ICON_NAME;
				data[1] = equip.Name;
				data[2] = true;
				data[4] = equip;
				break;
			}
			case RewardTypeConstants.ALLIANCE:
				data[0] = (RewardAllianceConstants)id == RewardAllianceConstants.FUND ? "common_gold" : "ico_alliance_gift";
				data[1] = (RewardAllianceConstants)id == RewardAllianceConstants.FUND ? I18n.T("common.alliancefunds") : I18n.T("dialogs.alliancegift.title");
				data[2] = false;
				data[4] = data[1];
				break;
			case RewardTypeConstants.PLAYER:
				data[0] = (RewardPlayerConstants)id == RewardPlayerConstants.LOYALTY ? "common_sliver" : "ico_xp";
				data[1] = (RewardPlayerConstants)id == RewardPlayerConstants.LOYALTY ? I18n.T("common.loyalty") : I18n.T("common.exp");
				data[2] = false;
				data[4] = data[1];
				break;
			default:
				data[0] = string.Empty;
				data[1] = string.Empty;
				data[2] = false;
				data[4] = string.Empty;
				break;
		}
		return data;
	}

	/// <summary>
	/// Loads a reward's texture (the [0] of getRewardParseData) and hands it to the callback.
	/// </summary>
	public static void LoadRewardTexture(object type, object texInfo, Action<Texture2D> callback, UnityEngine.Object owner = null)
	{
		if ((RewardTypeConstants)Convert.ToInt32(type) == RewardTypeConstants.EQUIP)
			EquipProxy.Instance.loadEquipIconTexture2D(Convert.ToString(texInfo), callback, owner);
		else
			ItemProxy.Instance.loadItemIconTexture2D(Convert.ToString(texInfo), callback, owner);
	}

	/// <summary>
	/// "{#&i18&#}key@arg@arg...": a chat line that every reader sees in their own language.
	/// </summary>
	public static string CreatePushChat(string[] parts)
	{
		return "{#&i18&#}" + string.Join("@", parts);
	}
	#endregion

	#region Gold
	/// <summary>
	/// The resources in the order costs are listed.
	/// </summary>
	public static readonly CostConstants[] ResCostOrder = new CostConstants[] {
		CostConstants.COST_FOOD, CostConstants.COST_WOOD, CostConstants.COST_STONE, CostConstants.COST_ORE
	};

	/// <summary>
	/// The gold worth of an amount of a resource or of seconds ("Food", "Wood", "Stone", "Ore",
	/// "Silver", "Time"), from the steps of GDS_time_reso_begold: straight between the steps
	/// (from 0 for 0) and at the last step's rate beyond it.
	/// </summary>
	public static float res2Gold(string name, float amount)
	{
		if (amount <= 0)
		{
			return 0f;
		}
		List<TimeResGoldGDS> steps = GDSManager.Instance.timeResGoldGDS.FindAll(g => g.NAME == name);
		steps.Sort((a, b) => a.COUNT.CompareTo(b.COUNT));
		float prevCount = 0f;
		float prevGold = 0f;
		foreach (TimeResGoldGDS step in steps)
		{
			if (amount <= step.COUNT)
			{
				return prevGold + (amount - prevCount) * (step.BEGOLD - prevGold) / (step.COUNT - prevCount);
			}
			if (step.COUNT > prevCount)
			{
				prevCount = step.COUNT;
				prevGold = step.BEGOLD;
			}
		}
		return prevCount > 0 ? amount * prevGold / prevCount : 0f;
	}

	/// <summary>
	/// Larger gold sums cost less: the share paid is gold_formula_first * gold ^
	/// gold_formula_second percent, at most 100 and at least gold_formula_percent_limit.
	/// </summary>
	public static float getDiscountGold(float gold)
	{
		if (gold <= 0)
		{
			return 0f;
		}
		float percent = GameConfigGDS.gold_formula_first * Mathf.Pow(gold, GameConfigGDS.gold_formula_second);
		percent = Mathf.Clamp(percent, GameConfigGDS.gold_formula_percent_limit, 100f);
		return gold * percent / 100f;
	}

	public static int floorToInt(this float value)
	{
		return Mathf.FloorToInt(value);
	}

	public static int Time2Gold(int seconds)
	{
		return floorToInt(getDiscountGold(res2Gold(TimeResGoldGDS.TIME, seconds)));
	}

	public static int Food2Gold(int food)
	{
		return floorToInt(res2Gold(TimeResGoldGDS.FOOD, food));
	}

	public static int Wood2Gold(int wood)
	{
		return floorToInt(res2Gold(TimeResGoldGDS.WOOD, wood));
	}

	public static int Stone2Gold(int stone)
	{
		return floorToInt(res2Gold(TimeResGoldGDS.STONE, stone));
	}

	public static int Ore2Gold(int ore)
	{
		return floorToInt(res2Gold(TimeResGoldGDS.ORE, ore));
	}
	#endregion

	#region Text
	/// <summary>
	/// GDS lists are written with braces, "[{2,25},{3,50}]"; as JSON they read "[[2,25],[3,50]]".
	/// </summary>
	public static string ParseCSVArray(string csv)
	{
		if (string.IsNullOrEmpty(csv))
		{
			return csv;
		}
		return csv.Replace('{', '[').Replace('}', ']');
	}

	/// <summary>
	/// A GDS list as rows of numbers; a field that holds no list gives no rows.
	/// </summary>
	public static int[][] ParseCSVInts(string text)
	{
		if (string.IsNullOrEmpty(text) || text[0] != '[')
			return new int[0][];
		return JsonUtil.ToObject<int[][]>(ParseCSVArray(text));
	}

	public static float[][] ParseCSVFloats(string text)
	{
		if (string.IsNullOrEmpty(text) || text[0] != '[')
			return new float[0][];
		return JsonUtil.ToObject<float[][]>(ParseCSVArray(text));
	}

	/// <summary>
	/// The length of a name as the server counts it: a character outside ASCII counts twice.
	/// </summary>
	public static int GetLength(string text)
	{
		int length = 0;
		foreach (char c in text ?? string.Empty)
		{
			length += c < 128 ? 1 : 2;
		}
		return length;
	}

	/// <summary>
	/// Drops emoji (characters outside the basic plane, pictographs, their joiners and variation
	/// selectors).
	/// </summary>
	public static string FilterEmoji(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return text;
		}
		StringBuilder sb = new StringBuilder(text.Length);
		foreach (char c in text)
		{
			bool emoji = char.IsSurrogate(c) || (c >= '\u2600' && c <= '\u27BF') || c == '\u200D' || (c >= '\uFE00' && c <= '\uFE0F');
			if (!emoji)
			{
				sb.Append(c);
			}
		}
		return sb.ToString();
	}

	/// <summary>
	/// Letters and digits only (an alliance tag).
	/// </summary>
	public static bool Is_Alphanumeric(string text)
	{
		foreach (char c in text)
		{
			if (!char.IsLetterOrDigit(c))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Letters, digits and spaces only (an alliance name).
	/// </summary>
	public static bool Is_Number_Space_Letter(string text)
	{
		foreach (char c in text)
		{
			if (!char.IsLetterOrDigit(c) && c != ' ')
			{
				return false;
			}
		}
		return true;
	}

	public static bool IsInt(string text)
	{
		int value;
		return int.TryParse(text, out value);
	}

	/// <summary>
	/// True when a chat line may not go out: the player is silenced (and is told so).
	/// </summary>
	public static bool CheckChat(string text)
	{
		return PlayerProxy.Instance.CheckIsSilence();
	}

	/// <summary>
	/// Takes a tag such as "&lang=" and its value (up to the next '&' or the end) out of the text
	/// and returns the value; empty when the text has no such tag.
	/// </summary>
	public static string GetTagFromContent(string tag, ref string content)
	{
		if (string.IsNullOrEmpty(content))
		{
			return string.Empty;
		}
		int start = content.IndexOf(tag, StringComparison.Ordinal);
		if (start < 0)
		{
			return string.Empty;
		}
		int valueStart = start + tag.Length;
		int end = content.IndexOf('&', valueStart);
		if (end < 0)
		{
			end = content.Length;
		}
		string value = content.Substring(valueStart, end - valueStart);
		content = content.Remove(start, end - start);
		return value;
	}

	/// <summary>
	/// The link of the first "[url=...]" in the text; empty without one.
	/// </summary>
	public static string GetUrlFromText(string text)
	{
		Match match = Regex.Match(text ?? string.Empty, @"\[url=([^\]]*)\]");
		return match.Success ? match.Groups[1].Value : string.Empty;
	}

	/// <summary>
	/// Makes each coordinate found in the text ("x:y", groups 1 and 3) a link that the broadcast
	/// follows to the map.
	/// </summary>
	public static string CreateCoordURL(MatchCollection matches, string content)
	{
		StringBuilder sb = new StringBuilder(content);
		for (int i = matches.Count - 1; i >= 0; i--)
		{
			Match m = matches[i];
			string link = "[url=www.gekkogame.com*" + m.Groups[1].Value + "*" + m.Groups[3].Value + "][u]" + m.Value + "[/u][/url]";
			sb.Remove(m.Index, m.Length);
			sb.Insert(m.Index, link);
		}
		return sb.ToString();
	}

	public static string Base64ToString(string base64)
	{
		if (string.IsNullOrEmpty(base64))
		{
			return string.Empty;
		}
		return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
	}

	public static string Md5Sum(string text)
	{
		return Md5Sum(Encoding.UTF8.GetBytes(text));
	}

	/// <summary>
	/// The MD5 of the bytes in lower-case hex.
	/// </summary>
	public static string Md5Sum(byte[] bytes)
	{
		using (MD5 md5 = MD5.Create())
		{
			byte[] hash = md5.ComputeHash(bytes);
			StringBuilder sb = new StringBuilder(hash.Length * 2);
			foreach (byte b in hash)
			{
				sb.Append(b.ToString("x2"));
			}
			return sb.ToString();
		}
	}

	/// <summary>
	/// True when the version is older than the other: "1.2.9" is older than "1.10.0". Missing
	/// parts count as 0.
	/// </summary>
	public static bool CompareVersion(string version, string other)
	{
		string[] a = version.Split('.');
		string[] b = other.Split('.');
		for (int i = 0; i < Math.Max(a.Length, b.Length); i++)
		{
			int x = i < a.Length ? ParseVersionPart(a[i]) : 0;
			int y = i < b.Length ? ParseVersionPart(b[i]) : 0;
			if (x != y)
			{
				return x < y;
			}
		}
		return false;
	}

	private static int ParseVersionPart(string part)
	{
		int value;
		return int.TryParse(part, out value) ? value : 0;
	}

	/// <summary>
	/// The values kept as JSON under a PlayerPrefs key; empty for none.
	/// </summary>
	public static Dictionary<string, object> getPrefsArgs(string json)
	{
		if (string.IsNullOrEmpty(json))
		{
			return new Dictionary<string, object>();
		}
		return JsonUtil.ToObject<Dictionary<string, object>>(json) ?? new Dictionary<string, object>();
	}
	#endregion

	#region Map
	/// <summary>
	/// A world index folded into one kingdom of the given size: (-1, 800) gives 799, 805 gives 5.
	/// </summary>
	public static int NormalizeIndex(int index, int size)
	{
		return (index % size + size) % size;
	}

	/// <summary>
	/// True when the second cell (odd-row offset coordinates) is within r cells of the first.
	/// </summary>
	public static bool IsInViewPoint(int x, int y, int targetX, int targetY, int r)
	{
		return new MapCoord(x, y).Distance(new MapCoord(targetX, targetY)) <= r;
	}

	public static float GetGeneralDistance(Vector2 a, Vector2 b)
	{
		return Vector2.Distance(a, b);
	}

	/// <summary>
	/// The length in seconds of the animator's clip of that name; 0 without one.
	/// </summary>
	public static float GetClipLength(Animator animator, string clipName)
	{
		foreach (AnimationClip clip in animator.runtimeAnimatorController.animationClips)
		{
			if (clip.name == clipName)
			{
				return clip.length;
			}
		}
		return 0f;
	}

	/// <summary>
	/// Where a point value lies along a stage bar, 0 to 1: the stages (ascending thresholds) sit
	/// at the marks of ACTIVITY_STAGE, and the value runs straight between them.
	/// </summary>
	public static float calculateStage(List<int> stages, int point)
	{
		if (stages == null || stages.Count == 0)
		{
			return 0f;
		}
		float[] marks = ACTIVITY_STAGE.GetSegments(stages.Count);
		float prevMark = 0f;
		int prevStage = 0;
		for (int i = 0; i < stages.Count && i < marks.Length; i++)
		{
			if (point <= stages[i])
			{
				if (stages[i] == prevStage)
				{
					return marks[i];
				}
				return prevMark + (marks[i] - prevMark) * (point - prevStage) / (float)(stages[i] - prevStage);
			}
			prevMark = marks[i];
			prevStage = stages[i];
		}
		return 1f;
	}
	#endregion

	#region Time
	/// <summary>
	/// Now, in Unix seconds.
	/// </summary>
	public static int UnixTimeStamp()
	{
		return DateTime.UtcNow.ToUnixTime();
	}

	/// <summary>
	/// Now, in milliseconds.
	/// </summary>
	public static long timeStamp()
	{
		return DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
	}

	/// <summary>
	/// Whether a login ban (ending then) still holds.
	/// </summary>
	public static bool isForbidLogin(int forbidEndTime)
	{
		return forbidEndTime > UnixTimeStamp();
	}

	/// <summary>
	/// Whether a maintenance (ending then) still runs.
	/// </summary>
	public static bool isMaintance(int maintenanceEndTime)
	{
		return maintenanceEndTime > UnixTimeStamp();
	}

	/// <summary>
	/// Whether the two times fall on different days (UTC).
	/// </summary>
	public static bool IsNewDay(int now, int last)
	{
		return now.ToDateTime().Date != last.ToDateTime().Date;
	}

	/// <summary>
	/// Seconds from the time to the next midnight (UTC).
	/// </summary>
	public static int LeftTimeToSecondDay(int time)
	{
		return ToNext(time, 86400);
	}

	public static int getToNextDaySeconds()
	{
		return ToNext(Settings.ServerTime, 86400);
	}

	public static int getToNextEightHourSeconds()
	{
		return ToNext(Settings.ServerTime, 8 * 3600);
	}

	public static int getToNextHourSeconds()
	{
		return ToNext(Settings.ServerTime, 3600);
	}

	public static int getToNextFiveMinutsSeconds()
	{
		return ToNext(Settings.ServerTime, 300);
	}

	public static int getToNextMinuteSeconds()
	{
		return ToNext(Settings.ServerTime, 60);
	}

	/// <summary>
	/// Seconds to the next whole period of the clock (UTC): (90, 60) gives 30.
	/// </summary>
	private static int ToNext(int time, int period)
	{
		return period - (int)(((long)time % period + period) % period);
	}

	public static int formatterDateTimestamp(DateTime date)
	{
		return date.ToUnixTime();
	}

	/// <summary>
	/// The server's clock.
	/// </summary>
	public static string formatterServerTime()
	{
		return Settings.ServerTime.ToDateTime().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
	}

	public static string formatterTimestamp(int time, string format)
	{
		return time.ToDateTime().ToLocalTime().ToString(format, CultureInfo.InvariantCulture);
	}

	public static string formatterTimestampToLocal(int time)
	{
		return formatterTimestamp(time, "yyyy-MM-dd HH:mm:ss");
	}

	public static string formatterTimestampUTC(this int time)
	{
		return time.ToDateTime().ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) + " UTC";
	}

	/// <summary>
	/// When something happened (a message, a comment, a member's last visit), in local time.
	/// </summary>
	public static string FormatTime(int time)
	{
		return formatterTimestamp(time, "yyyy-MM-dd HH:mm");
	}
	#endregion
}
