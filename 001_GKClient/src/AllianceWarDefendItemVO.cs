/*
 * Represents one defend-side rally entry in the alliance war lists, copied from a server
 * RallyDefendVO by Seed. The reinforce groups supply the members: Rally_Members flattens every
 * group's reinforce_members into joined rows, while GetTroopCount counts only members with march
 * type 11 or 3. Capacity is the defender's embassy capacity. Whether the reinforce control shows
 * depends on the defended object's map type and on whether the current player is the defender.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using GKServer;

public class AllianceWarDefendItemVO : AllianceWarItemVO
{
    public List<RallyReinforceVO> reinforce;
    public int d_embassy_capacity;

    public AllianceWarDefendItemVO()
    {
    }

    /// <summary>
    /// A positive troops_num from the server wins; otherwise a null reinforce list gives 0.
    /// Example: three members with march types 11, 3 and 5 and 1,000 troops each give 2,000,
    /// because type 5 is skipped.
    /// </summary>
    public override int GetTroopCount()
    {
        int count = 0;
        if (troops_num > 0)
        {
            count = troops_num;
        }
        else
        {
            if (reinforce == null)
            {
                return count;
            }
            foreach (RallyReinforceVO member in reinforce)
            {
                foreach (RallyMemberVO rally_reinforce in member.reinforce_members)
                {
                    if (11 == rally_reinforce.march_type || 3 == rally_reinforce.march_type)
                    {
                        foreach (KeyValuePair<string, int> item in rally_reinforce.troops)
                        {
                            count += item.Value;
                        }
                    }
                }
            }
        }
        return count;
    }

    public override int GetCapacity()
    {
        return d_embassy_capacity;
    }

    public override bool isAttack
    {
        get { return false; }
    }

    public override bool displayControl
    {
        get
        {
            bool isDefence = false;
            // The reinforce control always shows for a throne and never for an alliance building.
            // For any other target it shows unless the current player is the defender.
            MapTypeConstants type = (MapTypeConstants) d_objtype;
            if (type == MapTypeConstants.THRONE)
            {
                isDefence = true;
            }
            else if (type == MapTypeConstants.ALLIANCE_BUILDING)
            {
                isDefence = false;
            }
            else
            {
                isDefence = PlayerProxy.Instance.playerId != d_player_id;
            }
            return isDefence;
        }
    }

    public override string displayControlLabel
    {
        get { return I18n.T("common.reinforce"); }
    }

    public override List<AllianceWaryRallyItemVO> Rally_Members
    {
        get
        {
            List<AllianceWaryRallyItemVO> items = new List<AllianceWaryRallyItemVO>();
            // Every reinforce member is listed, whatever its march type, so this list can include
            // members that GetTroopCount leaves out.
            foreach (RallyReinforceVO member in reinforce)
            {
                foreach (RallyMemberVO rally_reinforce in member.reinforce_members)
                {
                    items.Add(new AllianceWaryRallyItemVO() {
                        member = rally_reinforce,
                        slot = null,
                        status = AllianceWaryRallyItemVO.STATUS_JOINED,
                        isAttack = isAttack
                    });
                }
            }
            return items;
        }
    }

    public override string title
    {
        get { return I18n.T("common.war.defense"); }
    }

    public bool isDefendPlayer()
    {
        return d_player_id == PlayerProxy.Instance.playerId;
    }

    /// <summary>
    /// Checks every member of every reinforce group for the current player's id, stopping at the
    /// first match.
    /// </summary>
    public bool isInReiforceMembers()
    {
        foreach (RallyReinforceVO member in reinforce)
        {
            foreach (RallyMemberVO rally_reinforce in member.reinforce_members)
            {
                if (rally_reinforce.player_id == PlayerProxy.Instance.playerId)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public override void Seed(object obj)
    {
        // Uses an as cast, so obj must be a RallyDefendVO; the reinforce list is assigned by
        // reference and shared with vo.
        RallyDefendVO vo = obj as RallyDefendVO;
        d_objtype = vo.d_objtype;
        d_obj_typeid = vo.d_obj_typeid;
        d_obj_id = vo.d_obj_id;
        a_x = vo.a_x;
        a_y = vo.a_y;
        d_x = vo.d_x;
        d_y = vo.d_y;
        a_member_count = vo.a_member_count;
        d_member_count = vo.d_member_count;
        a_player_id = vo.a_player_id;
        a_player_name = vo.a_player_name;
        a_player_icon = vo.a_player_icon;
        d_player_id = vo.d_player_id;
        d_player_name = vo.d_player_name;
        a_alliance_id = vo.a_alliance_id;
        a_alliance_tag = vo.a_alliance_tag;
        d_alliance_id = vo.d_alliance_id;
        d_alliance_tag = vo.d_alliance_tag;
        d_alliance_name = vo.d_alliance_name;
        a_city_id = vo.a_city_id;
        d_city_id = vo.d_city_id;
        d_city_level = vo.d_city_level;
        d_embassy_capacity = vo.d_embassy_capacity;
        a_march_type = vo.a_march_type;
        a_rally_start = vo.a_rally_start;
        a_rally_end = vo.a_rally_end;
        reinforce = vo.reinforce;
        troops_num = vo.troops_num;
        troops_capacity = vo.troops_capacity;
    }
}
