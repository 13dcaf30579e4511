/// <summary>
/// Toaster icon constants.
/// </summary>
public class ToasterIconConstants 
{
	/// <summary>
	/// Several values equal MenuItemIcoConstants entries (ico_reinforce, ico_research, ico_train,
	/// ico_scout, ico_resourcehelp, ico_forge, ico_hospital_arabic), but each class holds its own
	/// copy, so changing one doesn't change the other.
	/// </summary>
	public const string DEFAULT = "common_tanhao";
	public const string REINFORCE = "ico_reinforce";
	public const string QUEST = "ico_quest";
	public const string RESEARCH = "ico_research";
	public const string TRAIN = "ico_train";
	public const string WAR_RALLY = "ico_rally_attack";
	public const string HOSPITAL = "ico_hospital_arabic";
	public const string SCOUT = "ico_scout";
	public const string MARKET = "ico_resourcehelp";
	public const string ALLIANCE_HELP = "common_help";
    public const string DROP_ITEM = "ico_drop_item";
    /// <summary>
    /// DEFAULT, ALLIANCE_HELP and the logo entries name sprites without the ico_ prefix that the
    /// rest use.
    /// </summary>
    public const string GAME_CENTER = "gc";
	public const string EQUIPMENT = "ico_forge";
    public const string FACEBOOK = "facebook_logo";
    public const string GOOGLE_PLUS = "google_games_controller";
	public const string ALLIANCE_RESEARCH = "ico_alliance_research";
	public const string AMAZON_LOGO = "amazon_logo";
	public const string WECHAT_LOGO = "wechat_logo";
}
