/*
 * Shows a small panel for a march line on the world map, with the owner's name, a target line
 * chosen by march subtype and target type, and a countdown to arrival. UpdateData stores the
 * march, shows the panel and builds the owner and target text once. It then starts a one-second
 * repeating UpdateTime that rebuilds the label from the stored strings and the march's remaining
 * time. For the local player's own marches the target text is underlined and coloured, and
 * OnClickCoord moves the map to the march's end point. Disabling the panel stops the timer and
 * hides it.
 */
using UnityEngine;
using SELSAVIO.I18N;
using GKClient;

public class MarchLineMenu : MonoBehaviour {

	public UILabel lblDesc;
	/// <summary>
	/// Read by UpdateTime, GetCoord and OnClickCoord; it is null until UpdateData runs, so those
	/// need UpdateData first.
	/// </summary>
	MarchLineVO vo = null;

	/// <summary>
	/// title and to are built once per UpdateData and reused on every one-second refresh.
	/// </summary>
	string title = string.Empty;
	string to = string.Empty;
	string time = string.Empty;

	public void UpdateData(MarchLineVO vo)
	{
		this.vo = vo;

		if(!this.gameObject.activeInHierarchy)
		{
			this.gameObject.SetActive(true);
		}

		MarchSubType marchType = (MarchSubType)vo.march_type;
		MapTypeConstants targetType = (MapTypeConstants)vo.target_objtype;

		title = Utils.AddBrackets(vo.alliance_tag, vo.player_name);
		// Cleared first so a march subtype missing from the switch shows an empty target line
		// instead of the previous march's.
		to = string.Empty;

		switch(marchType)
		{
			case MarchSubType.ATTACK:
			{
				switch(targetType)
				{
					case MapTypeConstants.FOOD:
					case MapTypeConstants.WOOD:
					case MapTypeConstants.STONE:
					case MapTypeConstants.ORE:
                    case MapTypeConstants.GOLD:
					// Resource tiles and empty tiles show the "occupying" text with map
					// coordinates instead of a name.
					case MapTypeConstants.NONE:
						to = I18n.T("common.occupying") + ": " + GetCoord(CoordUtils.FormatCoord2D(vo.endX, vo.endY));
						break;
					case MapTypeConstants.MONSTER:
						to = I18n.T("common.attacking") + ": " + GetCoord(GetMonsterName(vo.target_objtypeid));
						break;
                    case MapTypeConstants.CAMPSITE:
                    {
                        CampsiteGDS campsiteGDS = GDSManager.Instance.campsiteGDS[vo.target_objtypeid];
                        to = I18n.T("common.attacking") + ": " + GetCoord(Utils.GetCampsiteName(campsiteGDS.LEVEL));
                        break;
                    }
					default:
						to = I18n.T("common.attacking") + ": " + GetCoord(Utils.AddBrackets(vo.target_alliance_tag, vo.target_player_name));
						break;
				}
				break;
			}
			case MarchSubType.RALLY_ATTACK_MASTER:
			case MarchSubType.RALLY_ATTACK_SLAVE:
            case MarchSubType.RALLY_ATTACK_DONE:
            {
                // A rally target can be an alliance campsite, named by its level; otherwise the
                // target player is named.
                if (IsAllianceCampsite(vo.target_objtypeid))
                {
                    CampsiteGDS campsiteGDS = GDSManager.Instance.campsiteGDS[vo.target_objtypeid];
                    to = I18n.T("common.rally_attack_master") + ": " + GetCoord(Utils.GetCampsiteName(campsiteGDS.LEVEL));
                }
                else
                {
                    to = I18n.T("common.rally_attack_master") + ": " + GetCoord(Utils.AddBrackets(vo.target_alliance_tag,vo.target_player_name));
                }
				break;
			}
			case MarchSubType.RALLY_JOIN:
			{
				to = I18n.T("common.rally_join") + ": " + GetCoord(Utils.AddBrackets(vo.target_alliance_tag,vo.target_player_name));
				break;
			}
			case MarchSubType.RESOURCEHELP:
			{
				to = I18n.T("common.tradingto") + ": " + GetCoord(Utils.AddBrackets(vo.target_alliance_tag,vo.target_player_name));
				break;
			}
			case MarchSubType.SPY:
			{
				to = I18n.T("common.scouting") + ": " + GetCoord(Utils.AddBrackets(vo.target_alliance_tag,vo.target_player_name));
				break;
			}
			case MarchSubType.BUILD_FOG_TOWER:
			{
				to = I18n.T("common.buildfogtower") + ": " + GetCoord(CoordUtils.FormatCoord2D(vo.endX,vo.endY));
				break;
			}
			case MarchSubType.REINFORCE:
			{
				to = I18n.T("common.reinforcing") + ": " + GetCoord(Utils.AddBrackets(vo.target_alliance_tag,vo.target_player_name));
				break;
			}
			case MarchSubType.BACK:
			{
				// A returning march has no target, so no link styling is applied.
				to = I18n.T("common.returning");
				break;
			}
		}

		// Filled at once so the label does not wait one second for the first repeating call.
		UpdateTime();

		// Cancelling before starting keeps repeated UpdateData calls from running more than one
		// timer.
		if(IsInvoking("UpdateTime")) CancelInvoke("UpdateTime");
		InvokeRepeating("UpdateTime",0.0f,1f);
	}

	string GetMonsterName(int typeid)
    {
        MonsterVO vo = MonsterProxy.Instance.getMonster(0,typeid);
        // The level is put into the localized "common.level.value" format and followed by the
        // monster name.
        return (string.Format(I18n.T("common.level.value"), vo.level) + " " + vo.name);
	}

    bool IsAllianceCampsite(int id)
    {
        if (GDSManager.Instance.campsiteGDS.ContainsKey(id))
        {
            CampsiteGDS gds = GDSManager.Instance.campsiteGDS[id];
            return gds.isAllianceCampsite();
        }
        return false;
    }

	void UpdateTime()
	{
		// Three lines: owner, target and arrival time, where the time shown is one second less
		// than Lefttime; the leading bracket tag is an NGUI colour code.
		lblDesc.text = "[8FAFC1]" + string.Format("{0}\n{1}\n{2}",title,to,I18n.T("common.arrivingin") + ": " + Formatter.FormatTime(vo.Lefttime - 1, false));
		// With the Arabic version flag set, the text is rebuilt with a space after the colour tag.
		if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
		{
			lblDesc.text = "[8FAFC1] " + string.Format("{0}\n{1}\n{2}", title, to, I18n.T("common.arrivingin") + ": " + Formatter.FormatTime(vo.Lefttime - 1, false));
		}
	}


	string GetCoord(string content)
	{
		// Link styling is applied only to the player's own marches, the same case in which
		// OnClickCoord acts.
		if(vo.player_id == PlayerProxy.Instance.playerId)
		{
			// Underline and colour tags wrap the content; "[-]" closes the colour and "[/u]" the
			// underline.
			return "[u][00519D]" + content + "[-][/u]";
		}
		return content;
	}

	public void OnClickCoord()
	{
		if(vo.player_id == PlayerProxy.Instance.playerId)
		{
			// The menu shows while the map follows the march, which would pull the camera back.
			MainGame.Instance.map.StopFollowMarchLine();
			MapProxy.Instance.GoToMap(vo.endX,vo.endY);
		}
	}

	void OnDisable()
	{
		// The panel is hidden only when a timer was running, so a disable before any UpdateData
		// leaves the active state alone.
		if(IsInvoking("UpdateTime"))
		{
			CancelInvoke("UpdateTime");

			if(this.gameObject.activeInHierarchy)
			{
				this.gameObject.SetActive(false);
			}
		}
	}
}
