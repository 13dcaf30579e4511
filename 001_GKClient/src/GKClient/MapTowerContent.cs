/*
 * Turns a map-tower mail into display text and values. The message type, read from the inherited
 * type field, picks one of two JSON shapes: the attacked-tower shape when it equals
 * MAP_TOWER_ATTACKED, and the destroyed-tower shape for any other type. ParseContent fills only
 * the matching object, and ParseFail puts in an empty one of the same shape, so the other object
 * stays unset. Coordinates, subtitle and description branch on the type the same way, while
 * resDesc reads only the destroyed shape and the resource members read only the attacked shape.
 * The type therefore has to be assigned before content is set.
 */
using System.Collections.Generic;
using SELSAVIO.I18N;

namespace GKClient
{
    public class MapTowerContent : MessageContentVO
    {
        /// <summary>
        /// Payload of an attacked-tower message. destroyed is checked against 1 to tell a destroyed
        /// tower from a plain attack, and the five resource fields count as gathered only when
        /// above zero.
        /// </summary>
        private class MapAttackedTowerJson
        {
            public string def_player_name = string.Empty;
            public string def_alliance_tag = string.Empty;
            public int x = 0;//"x": 133,
            public int y = 0;//"y": 122,
            public int def_player_id = 0;//"def_player_id": 1202589,
            public int stamina = 0;//"stamina": 36,
            public int destroyed = 0;//"destroyed": 0,
            public int food = 0;
            public int wood = 0;
            public int stone = 0;
            public int ore = 0;
            public int gold = 0;
            public int done_time = 0;//"done_time": 1449046814
        }

        /// <summary>
        /// Payload for every type other than MAP_TOWER_ATTACKED. When att_player_id and
        /// att_player_level are zero, the subtitle and description use their fallback texts.
        /// </summary>
        private class MapDestroyedTowerJson
        {
            public string att_player_name = string.Empty;
            public string att_alliance_tag = string.Empty;
            public int x = 0;//"x": 133,
            public int y = 0;//"y": 122,
            public int att_player_id = 0;//"att_player_id": 1202589,
            public int att_player_level = 0;//"att_player_level": 30,
            public int view_radius = 0;//"view_radius": 3,
            public int done_time = 0;//"done_time": 1449046814
        }

        private List<ItemVO> _items;

        private MapAttackedTowerJson attackJson;
        private MapDestroyedTowerJson destroyJson;

        public MapTowerContent()
        {

        }

        /// <summary>
        /// The list title and the mail title are the same localized string, chosen by type.
        /// </summary>
        public override string SummaryTitle
        {
            get
            {
                return title;
            }
        }

        /// <summary>
        /// Reuses subTitle, so it depends on the parsed payload as well as the type.
        /// </summary>
        public override string summary
        {
            get
            {
                return subTitle;
            }
        }

        public override string msgIco
        {
            get { return "ico_mail_gether"; }
        }

        /// <summary>
        /// Reads from whichever payload ParseContent filled for this type.
        /// </summary>
        public int x
        {
            get
            {
                return msgType == MessageTypeConstants.MAP_TOWER_ATTACKED ? attackJson.x : destroyJson.x;
            }
        }

        public int y
        {
            get
            {
                return msgType == MessageTypeConstants.MAP_TOWER_ATTACKED ? attackJson.y : destroyJson.y;
            }
        }

        public long msgType
        {
            get
            {
                return type;
            }
        }

        /// <summary>
        /// The getter picks the attacked or destroyed key from msgType alone; a value passed to the
        /// setter goes into the base property and is not returned here.
        /// </summary>
        public override string title
        {
            get
            {
                return msgType == MessageTypeConstants.MAP_TOWER_ATTACKED ? I18n.T("common.viewtowerattacked") : I18n.T("common.viewtowerdestory");
            }
            set
            {
                base.title = value;
            }
        }

        /// <summary>
        /// Four outcomes: attacked and destroyed, attacked only, destroyed by a known attacker, or
        /// a destroyed-type message with no attacker id. Names are wrapped with the alliance tag by
        /// Utils.AddBrackets, and an empty player name gives an empty parameter instead.
        /// </summary>
        public string subTitle
        {
            get
            {
                if (msgType == MessageTypeConstants.MAP_TOWER_ATTACKED)
                {
                    if (attackJson.destroyed == 1)
                    {
                        return I18n.T("common.destorytowerget", new Dictionary<string, object>() { { "defender", string.IsNullOrEmpty(attackJson.def_player_name) ? string.Empty : Utils.AddBrackets(attackJson.def_alliance_tag, attackJson.def_player_name) } });
                    }
                    else
                    {
                        return I18n.T("common.attacktowerget", new Dictionary<string, object>() { { "defender", string.IsNullOrEmpty(attackJson.def_player_name) ? string.Empty : Utils.AddBrackets(attackJson.def_alliance_tag, attackJson.def_player_name) } });
                    }
                }
                else
                {
                    // An attacker id of zero or less selects the text that carries no attacker
                    // name.
                    if (destroyJson.att_player_id > 0)
                    {
                        return I18n.T("common.towerbedestoryed", new Dictionary<string, object>() { { "attacker", string.IsNullOrEmpty(destroyJson.att_player_name) ? string.Empty : Utils.AddBrackets(destroyJson.att_alliance_tag, destroyJson.att_player_name) } });
                    }
                    else
                    {
                        return I18n.T("common.towerarrivedtime");
                    }
                }
            }
        }

        /// <summary>
        /// Delegates the icon lookup to ResourceManager; no payload is read.
        /// </summary>
        public string getResIcoByType(MapTypeConstants resource_type)
        {
            return ResourceManager.Instance.GetMapResourceIco(resource_type);
        }

        /// <summary>
        /// Builds the key from the lowercased enum name, so MapTypeConstants.FOOD looks up
        /// common.food.name.
        /// </summary>
        public string getResDescByType(MapTypeConstants resource_type)
        {
            return I18n.T("common." + resource_type.ToString().ToLower() + ".name");
        }

        /// <summary>
        /// Reads only the destroyed payload; view_radius fills the count parameter.
        /// </summary>
        public string resDesc
        {
            get { return I18n.T("common.lostview",new Dictionary<string, object>(){ {"count",destroyJson.view_radius}}); }
        }

        /// <summary>
        /// Attacked messages show the stamina spent. Other messages show the attacker's level when
        /// it is above zero and an empty string otherwise.
        /// </summary>
        public string desc
        {
            get
            {
                if (msgType == MessageTypeConstants.MAP_TOWER_ATTACKED)
                {

                    return I18n.T("common.costpower", new Dictionary<string, object>() { { "power", attackJson.stamina } });
                }
                else
                {
                    if (destroyJson.att_player_level > 0)
                    {
                        return I18n.T("common.herolevel", new Dictionary<string, object>()
                    {
                        {"level", destroyJson.att_player_level}                        
                    });
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the gathered amount from the attacked payload for one of the five resource
        /// types. Any other type, or an amount of zero or less, yields 0: with food 120 and wood 0,
        /// FOOD gives 120 and WOOD gives 0.
        /// </summary>
        public int getGathered_amountByType(MapTypeConstants resource_type)
        {
            int amount = 0;
            switch (resource_type)
            {
                case MapTypeConstants.FOOD:
                    if (attackJson.food > 0)
                    {
                        amount = attackJson.food;
                    }
                    break;
                case MapTypeConstants.WOOD:
                    if (attackJson.wood > 0)
                    {
                        amount = attackJson.wood;
                    }
                    break;
                case MapTypeConstants.STONE:
                    if (attackJson.stone > 0)
                    {
                        amount = attackJson.stone;
                    }
                    break;
                case MapTypeConstants.ORE:
                    if (attackJson.ore > 0)
                    {
                        amount = attackJson.ore;
                    }
                    break;
                case MapTypeConstants.GOLD:
                    if (attackJson.gold > 0)
                    {
                        amount = attackJson.gold;
                    }
                    break;
            }

            return amount;
        }

        /// <summary>
        /// Builds a new list on each read, holding the resource types with a positive amount in the
        /// fixed order food, wood, stone, ore, gold. Pairing it with getGathered_amountByType lists
        /// only non-zero rows.
        /// </summary>
        public List<MapTypeConstants> resource_types
        {
            get
            {
                List<MapTypeConstants> res = new List<MapTypeConstants>();
                if (attackJson.food > 0)
                {
                    res.Add(MapTypeConstants.FOOD);
                }
                if (attackJson.wood > 0)
                {
                    res.Add(MapTypeConstants.WOOD);
                }
                if (attackJson.stone > 0)
                {
                    res.Add(MapTypeConstants.STONE);
                }
                if (attackJson.ore > 0)
                {
                    res.Add(MapTypeConstants.ORE);
                }
                if (attackJson.gold > 0)
                {
                    res.Add(MapTypeConstants.GOLD);
                }
                return res;
            }
        }

        /// <summary>
        /// Called by the base content setter; deserializes into the shape chosen by the current
        /// type.
        /// </summary>
        protected override void ParseContent(string content)
        {
            if (msgType == MessageTypeConstants.MAP_TOWER_ATTACKED)
            {
                attackJson = JsonUtil.ToObject<MapAttackedTowerJson>(content);
            }
            else
            {
                destroyJson = JsonUtil.ToObject<MapDestroyedTowerJson>(content);
            }
        }

        /// <summary>
        /// Called by the base content setter when parsing throws; gives the matching shape its
        /// defaults, so getters read zeros and empty strings.
        /// </summary>
        protected override void ParseFail()
        {
            if (msgType == MessageTypeConstants.MAP_TOWER_ATTACKED)
            {
                attackJson = new MapAttackedTowerJson();
            }
            else
            {
                destroyJson = new MapDestroyedTowerJson();
            }
        }
    }
}
