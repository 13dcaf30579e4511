/*
 * Represents one attack-side rally in the alliance war lists, copied from a server RallyAttackVO
 * by Seed and later updated by SeedUnlockSlot. Most values are derived from rally_members, where
 * the rally leader is the member whose player_id equals a_player_id. Rally_Members turns the
 * member list and slot counts into display rows: joined members first, then reserved and open
 * slots when rallyStatus is not 2, then locked rows for march type 8. March type 10 marks the item
 * as the rally leader's view: open slots show as closed, the title changes and the control label
 * reads disband.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using GKServer;

public class AllianceWarAttackItemVO : AllianceWarItemVO
{
    /// <summary>
    /// Members currently in the rally; the leader is the entry whose player_id equals a_player_id.
    /// </summary>
    public List<RallyMemberVO> rally_members;
    public int a_hallofwar_capacity;
    public int a_slots_num;
    /// <summary>
    /// Reserved slots keyed by a player id held as a string; isSpecial parses the keys back to
    /// integers.
    /// </summary>
    public Dictionary<string, string> a_slots_special;

    /// <summary>
    /// Cached control label, rebuilt by displayControlLabel whenever a_march_type differs from
    /// pre_march_type, which starts at 0.
    /// </summary>
    private string _controlLabel = null;
    private int pre_march_type;
    /// <summary>
    /// Set as a side effect of both Rally_Members and rallyJobID, so its value depends on which of
    /// them ran last.
    /// </summary>
    private long _rallyJobID;

    public AllianceWarAttackItemVO()
    {
    }

    /// <summary>
    /// A positive troops_num from the server wins. Otherwise the troops of every member are summed,
    /// and a null member list gives 0.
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
            if (rally_members == null)
            {
                return count;
            }
            foreach (RallyMemberVO member in rally_members)
            {
                foreach (KeyValuePair<string, int> item in member.troops)
                {
                    count += item.Value;
                }
            }
        }
        return count;
    }

    public override bool isAttack
    {
        get { return true; }
    }

    public override int GetCapacity()
    {
        // Example: a hall-of-war capacity of 200,000 and a leader with 30,000 troops give 230,000.
        // A leader missing from rally_members adds 0.
        return a_hallofwar_capacity + getMainAttackTroopCount();
    }

    public override bool displayControl
    {
        // Shown only to the rally leader, and not while a_march_type is 2.
        get { return PlayerProxy.Instance.playerId == a_player_id && 2 != a_march_type; }
    }

    public override string displayControlLabel
    {
        get
        {
            if (PlayerProxy.Instance.playerId == a_player_id && pre_march_type != a_march_type)
            {
                // March types 10 and higher get the disband label; lower types get cancel.
                _controlLabel = a_march_type >= 10 ? I18n.T("common.disband") : I18n.T("common.cancel");
                pre_march_type = a_march_type;
            }
            return _controlLabel;
        }
    }

    public override void SortMembers()
    {
        // Orders members by start_time, earliest joiner first; equal times compare as 0, so their
        // order is not fixed.
        rally_members.Sort((RallyMemberVO t1, RallyMemberVO t2) =>
                           {
                               if (t1.start_time > t2.start_time) {
                                   return 1;
                               }
				else if (t1.start_time < t2.start_time) {
                                   return -1;
                               }
				return 0;
                           });
    }

    /// <summary>
    /// Example: a_slots_num 5, one reserved slot and two members give left_num = 5 - 1 - 2 = 2.
    /// That makes two joined rows, one reserved row and two open rows, plus 45 locked rows when
    /// a_march_type is 8.
    /// </summary>
    public override List<AllianceWaryRallyItemVO> Rally_Members
    {
        get
        {
            List<AllianceWaryRallyItemVO> items = new List<AllianceWaryRallyItemVO>();
            foreach (RallyMemberVO member in rally_members)
            {
                items.Add(new AllianceWaryRallyItemVO() {
                    member = member,
                    slot = null,
                    status = AllianceWaryRallyItemVO.STATUS_JOINED,
                    isAttack = isAttack
                });
                // This leaves _rallyJobID at the last listed member's job id until rallyJobID
                // looks up the leader.
                _rallyJobID = member.job_id;
            }

            int left_num = 0;
            if (rallyStatus != 2)
            {
                foreach (var item in a_slots_special)
                {
                    // For march type 10 every reserved and free slot is shown closed; for other
                    // types reserved slots keep their key and value, and free slots show unlocked.
                    if (isAttackMaster())
                    {
                        items.Add(new AllianceWaryRallyItemVO() {
                            member = null,
                            slot = null,
                            status = AllianceWaryRallyItemVO.STATUS_CLOSED,
                            isAttack = isAttack
                        });
                    }
                    else
                    {
                        items.Add(new AllianceWaryRallyItemVO() {
                            member = null,
                            slot = new string[] {item.Key, item.Value},
                            status = AllianceWaryRallyItemVO.STATUS_UNLOCKED,
                            isAttack = isAttack
                        });
                    }
                }

                // A zero or negative result adds no free-slot rows.
                left_num = a_slots_num - a_slots_special.Count - rally_members.Count;
                for (int i = 0; i < left_num; i++)
                {
                    if (isAttackMaster())
                    {
                        items.Add(new AllianceWaryRallyItemVO() {
                            member = null,
                            slot = null,
                            status = AllianceWaryRallyItemVO.STATUS_CLOSED,
                            isAttack = isAttack
                        });
                    }
                    else
                    {
                        items.Add(new AllianceWaryRallyItemVO() {
                            member = null,
                            slot = null,
                            status = AllianceWaryRallyItemVO.STATUS_UNLOCKED,
                            isAttack = isAttack
                        });
                    }

                }
            }
            if (8 == a_march_type)
            {
                // Pads the display to 50 slots, with the slots beyond a_slots_num shown locked.
                left_num = 50 - a_slots_num;
                for (int i = 0; i < left_num; i++)
                {
                    items.Add(new AllianceWaryRallyItemVO() {
                        member = null,
                        slot = null,
                        status = AllianceWaryRallyItemVO.STATUS_LOCKED,
                        isAttack = isAttack
                    });
                }
            }
            return items;
        }
    }
    public override long rallyJobID
    {
        get
        {
            // Takes the leader's job id when the leader is listed; otherwise the cached value from
            // earlier calls is returned unchanged.
            foreach (RallyMemberVO member in rally_members)
            {
                if (member.player_id == a_player_id)
                {
                    _rallyJobID = member.job_id;
                    break;
                }
            }
            return _rallyJobID;
        }
    }

    public override string title
    {
        get
        {
            bool bIsAttackMaster = 10 == a_march_type;
            return bIsAttackMaster ? I18n.T("common.battle.details") : I18n.T("common.war_rally");
        }
    }

    bool isAttackMaster()
    {
        return 10 == a_march_type;
    }


    /// <summary>
    /// Only the first member whose player_id equals a_player_id is counted.
    /// </summary>
    int getMainAttackTroopCount()
    {
        int count = 0;
        if (rally_members == null)
        {
            return count;
        }
        foreach (RallyMemberVO member in rally_members)
        {
            if (member.player_id == a_player_id)
            {
                foreach (KeyValuePair<string, int> item in member.troops)
                {
                    count += item.Value;
                }
                break;
            }
        }
        return count;
    }

    public override bool isInRally()
    {
        int playerID = PlayerProxy.Instance.playerId;
        foreach (var iter in rally_members)
        {
            if (iter.player_id == playerID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The leader's march id, or -1 when the leader is not in rally_members.
    /// </summary>
    public override long march_id
    {
        get
        {
            long id = -1;
            foreach (RallyMemberVO member in rally_members)
            {
                if (member.player_id == a_player_id)
                {
                    id = member.march_id;
                    break;
                }
            }
            return id;
        }
    }

    /// <summary>
    /// The leader's job id, or -1 when the leader is not listed; unlike rallyJobID it keeps no
    /// cached fallback.
    /// </summary>
    public override long job_id
    {
        get
        {
            long id = -1;
            foreach (RallyMemberVO member in rally_members)
            {
                if (member.player_id == a_player_id)
                {
                    id = member.job_id;
                    break;
                }
            }
            return id;
        }
    }

    /// <summary>
    /// True when the current player's id is one of the reserved-slot keys; a null dictionary gives
    /// false.
    /// </summary>
    public override bool isSpecial
    {
        get
        {
            bool special = false;
            if (a_slots_special != null)
            {
                foreach (var item in a_slots_special)
                {
                    if (Convert.ToInt32(item.Key) == PlayerProxy.Instance.playerId)
                    {
                        special = true;
                        break;
                    }
                }
            }
            return special;
        }
    }

    public override int leftSlot
    {
        get
        {
            // The same free-slot count Rally_Members uses, so it can be negative when members and
            // reserved slots exceed a_slots_num.
            return a_slots_num - a_slots_special.Count - rally_members.Count;
        }
    }

    public override void SeedUnlockSlot(WarRallUnlockSlotResponseVO response)
    {
        // A zero or negative slots_num and a null slots_special are ignored, so partial responses
        // keep the current values.
        if (response.slots_num > 0)
        {
            a_slots_num = response.slots_num;
        }
        if (response.slots_special != null)
        {
            a_slots_special = response.slots_special;
        }
    }

    public override void Seed(object obj)
    {
        // Uses an as cast, so obj must be a RallyAttackVO.
        RallyAttackVO vo = obj as RallyAttackVO;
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
        a_hallofwar_capacity = vo.a_hallofwar_capacity;
        a_march_type = vo.a_march_type;
        a_rally_start = vo.a_rally_start;
        a_rally_end = vo.a_rally_end;
        a_slots_num = vo.a_slots_num;
        a_slots_special = vo.a_slots_special;
        // The member list and the slot dictionary are assigned by reference, so this item and vo
        // share the same collection objects.
        rally_members = vo.rally_members;
        troops_num = vo.troops_num;
        troops_capacity = vo.troops_capacity;
        d_building_owner_alliance_id = vo.d_building_owner_alliance_id;
    }
}
