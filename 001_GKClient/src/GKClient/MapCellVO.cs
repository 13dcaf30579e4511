/*
 * Holds the client-side state of one world-map cell: its terrain code, the object standing on it,
 * the occupying player and alliance, and nested alliance-building, throne, merchant and march
 * detail objects. Data arrives either from a server scene object through Seed(ApiSceneObj, int),
 * which rebuilds the nested objects, or from another cell through Seed(MapCellVO), which reuses
 * this cell's existing nested objects and lists. Local coordinates plus a per-kid offset from
 * ServerProxy give world coordinates, so kid and offsetCoord are always set together. Most derived
 * properties query singleton proxies on every read, so their results follow the current game state
 * rather than anything stored on the cell. ToNormalTile returns the cell to the empty state
 * (obj_type -1).
 */
using System.Collections.Generic;
using SELSAVIO.I18N;
using UnityEngine;
using MAPCITY = CityStatesConstants;

namespace GKClient
{
    /// <summary>
    /// A mutable record that is seeded, copied and reset in place, so any code that holds a
    /// reference to a cell sees every later change.
    /// </summary>
    public class MapCellVO : GKClientVO
    {
        /// <summary>
        /// Maps the terrain code in the type field to a flag. isTile treats a cell as a tile only
        /// when type is a key here and its value is 0. Because this is a public static field, any
        /// edit to it changes isTile for every cell.
        /// </summary>
        public static Dictionary<int, int> MAPTILE = new Dictionary<int, int>()
        {
            {1, 0},
            {2, 1},
            {3, 0},
            {4, 1},
            {5, 1}
        };

        /// <summary>
        /// The object types that count as resource sites for isResource, and through it for
        /// isAllianceResourceSite and isMonsterDropRes. objTypeSpriteName gives icons for these
        /// same five types.
        /// </summary>
        public static List<int> MAPRESOURCES = new List<int>
        {
            (int)MapTypeConstants.FOOD,
            (int)MapTypeConstants.WOOD,
            (int)MapTypeConstants.STONE,
            (int)MapTypeConstants.ORE,
            (int)MapTypeConstants.GOLD,
        };


        /// <summary>
        /// 服务器下发数据
        /// </summary>
        public int from_world_id = 0;
        /// <summary>
        /// kid selects the offset returned by ServerProxy.GetOffsetCoordByKid. Every setter shown
        /// here updates offsetCoord in the same step, and new code that changes kid must do the
        /// same.
        /// </summary>
        public int kid;
        /// <summary>
        /// Terrain code for the cell. Neither Seed overload nor ToNormalTile changes it. The
        /// terrain checks read it either whole or divided by 1000.
        /// </summary>
        public int type;
        public long obj_id;
        /// <summary>
        /// -1 means nothing stands on the cell. IsEmpty, isTile, objTypeName, Clear and
        /// isOccupyTile all test for it, and ToNormalTile restores it.
        /// </summary>
        public int obj_type = -1;
        public int obj_typeid = -1;
        /// <summary>
        /// Coordinates inside the kingdom given by kid. worldx and worldy add offsetCoord to them,
        /// while Distance, dectype and FogColor use the local values directly.
        /// </summary>
        public int localX;
        public int localY;
        public int level;
        /// <summary>
        /// Read only together with isResource, by isAllianceResourceSite and isMonsterDropRes.
        /// </summary>
        public ResourceKindConstants kind;
        public string name;
        public int city_level;

        /// <summary>
        /// Integer flags. isKing looks for MAPCITY.KING, and titleType looks for values in the
        /// NONE_AREA..TIME_LIMIT range. Seeding from a server object keeps the server's list
        /// instance, while seeding from another cell copies its elements.
        /// </summary>
        public List<int> states;
        /// <summary>
        /// 传送时的目标坐标
        /// </summary>
        public Vector3 worldPos;
        /// <summary>
        /// 额外信息 例如  坐标传送  移动转金中的行军 详情
        /// </summary>
        public ExtraInfo extraInfo = new ExtraInfo();

        /// <summary>
        /// 0 means no occupant for IsOccupy. ToNormalTile resets it to 0.
        /// </summary>
        public int playerId;

        /// <summary>
        /// Backing store for playerName. The getter decorates this value, so copying code must read
        /// this field directly to get the undecorated name.
        /// </summary>
        private string _playerName;

        /// <summary>
        /// The getter picks the display text in a fixed order. A fog tower shows the name with
        /// alliance_tag through Utils.AddBrackets, even when the current player owns the tower. A
        /// cell owned by the current player shows the localized common.mycastle text. Any other
        /// cell shows the stored name. The setter stores the value unchanged.
        /// </summary>
        public string playerName
        {
            get
            {
                if (IsFogTower)
                {
                    return Utils.AddBrackets(alliance_tag, _playerName);
                }
                else if (playerId == PlayerProxy.Instance.playerId)
                {
                    return I18n.T("common.mycastle");
                }
                else
                {
                    return _playerName;
                }
            }
            set { _playerName = value; }
        }

        /// <summary>
        /// A value of 0 or less counts as no alliance for HaveAlliance, IsByOtherPlayerOccupy and
        /// IsSameAlliance.
        /// </summary>
        public long alliance_id;
        public string alliance_name;
        public string alliance_tag;
        public string alliance_icon;
        public int building_value;
        public int place_time;
        public int done_time;
        /// <summary>
        /// Filled only when obj_type is ALLIANCE_BUILDING. Both Seed overloads set it to null for
        /// every other type.
        /// </summary>
        public AllianceBuildingVO building;
        /// <summary>
        /// Filled whenever throne data is present, whatever obj_type is.
        /// </summary>
        public ThroneVO throne;
        /// <summary>
        /// Kept only for monster cells that MonsterProxy reports as a map merchant or merchant
        /// station.
        /// </summary>
        public MapMerchantVO merchant;
        /// <summary>
        /// The cell's own occupying alliance. It is built from the same server data as
        /// building.occupier_alliance but is a separate object.
        /// </summary>
        public AllianceVO occupyAlliance;
        public int skin;

        /// <summary>
        /// Per-kingdom origin added to the local coordinates. The parameterless constructor does
        /// not set it, so worldx and worldy depend on a constructor, Seed overload or
        /// UpdateMapCoord having run first.
        /// </summary>
        private MapCoord offsetCoord;

        /// <summary>
        /// Cleared by ToNormalTile together with worldPos.
        /// </summary>
        public bool isShowTeleportAni;

        /// <summary>
        /// Leaves kid and offsetCoord unset. Follow it with a Seed overload or UpdateMapCoord
        /// before reading world coordinates.
        /// </summary>
        public MapCellVO()
        {
        }

        /// <summary>
        /// Creates an empty cell (obj_type stays -1) at the given local position and resolves the
        /// kingdom offset at construction time.
        /// </summary>
        public MapCellVO(int localX, int localY, int kid)
        {
            this.kid = kid;
            offsetCoord = ServerProxy.Instance.GetOffsetCoordByKid(kid);
            this.localX = localX;
            this.localY = localY;
        }

        /// <summary>
        /// 野区内的Id放所有野区的起始坐标不会变
        /// </summary>
        /// <param name="obj"></param>
        public void Seed(GKServer.ApiSceneObj obj, int kid)
        {
            // Overwrites every server-fed field from the scene object, then builds new building,
            // occupier-alliance, throne and merchant objects on each call. type, worldPos,
            // extraInfo and the marching flags are left as they were.
            this.kid = kid;
            offsetCoord = ServerProxy.Instance.GetOffsetCoordByKid(kid);
            obj_id = obj.obj_id;
            obj_type = obj.obj_type;
            obj_typeid = obj.obj_typeid;
            localX = obj.x;
            localY = obj.y;
            playerId = obj.player_id;
            // Goes through the setter, so the raw name is stored and the decoration is applied
            // only when the name is read.
            playerName = obj.player_name;
            level = obj.level;
            // Any integer the server sends is kept as the enum value, even one with no named
            // member.
            kind = (ResourceKindConstants)obj.kind;
            city_level = obj.city_level;
            name = obj.name;
            // Keeps the server's list instance rather than a copy. building.states below receives
            // the same instance.
            states = obj.states;
            alliance_id = obj.alliance_id;
            alliance_name = obj.alliance_name;
            alliance_tag = obj.alliance_tag;
            alliance_icon = obj.alliance_icon;
            building_value = obj.building_value;
            place_time = obj.place_time;
            done_time = obj.done_time;
            skin = obj.skin;
            from_world_id = obj.from_world_id;
            // Alliance buildings get a full AllianceBuildingVO built from the flat fields copied
            // just above, so those assignments must come first.
            if (obj_type == (int)MapTypeConstants.ALLIANCE_BUILDING)
            {
                building = new AllianceBuildingVO();
                building.id = obj_id;
                building.alliance_id = alliance_id;
                building.occupier_player_id = obj.occupier_player_id;
                building.occupier_player_name = obj.occupier_player_name;
                building.type = obj_type;
                building.typeid = obj_typeid;
                // Falls back to the owning alliance's name when the object has no name of its own.
                // A null or empty name gives alliance_name.
                building.name = string.IsNullOrEmpty(name) ? alliance_name : name;
                building.x = localX;
                building.y = localY;
                building.level = level;
                building.buildingValue = building_value;
                building.states = states;
                building.place_time = place_time;
                // The server's done_time becomes create_done_time on the building.
                building.create_done_time = done_time;
                building.owner_alliance = new AllianceVO();
                building.owner_alliance.Id = alliance_id;
                building.owner_alliance.Name = alliance_name;
                building.owner_alliance.tag = alliance_tag;
                // The badge is built from the alliance_icon string by the AllianceBadgeVO
                // constructor.
                building.owner_alliance.badge = new AllianceBadgeVO(alliance_icon);
                if (obj.occupier_alliance != null)
                {
                    building.occupier_alliance_id = obj.occupier_alliance.alliance_id;
                    building.occupier_alliance = new AllianceVO();
                    building.occupier_alliance.Id = obj.occupier_alliance.alliance_id;
                    building.occupier_alliance.Name = obj.occupier_alliance.alliance_name;
                    building.occupier_alliance.tag = obj.occupier_alliance.alliance_tag;
                    building.occupier_alliance.badge = new AllianceBadgeVO(obj.occupier_alliance.alliance_icon);
                }
                else
                {
                    // 0 marks a building with no occupying alliance.
                    building.occupier_alliance_id = 0;
                }
            }
            else
            {
                building = null;
            }

            // Applies to every object type, not only alliance buildings.
            if (obj.occupier_alliance != null)
            {
                occupyAlliance = new AllianceVO();
                occupyAlliance.Id = obj.occupier_alliance.alliance_id;
                occupyAlliance.Name = obj.occupier_alliance.alliance_name;
                occupyAlliance.tag = obj.occupier_alliance.alliance_tag;
                occupyAlliance.badge = new AllianceBadgeVO(obj.occupier_alliance.alliance_icon);
            }
            else
            {
                occupyAlliance = null;
            }

            if (obj.throne_detail != null)
            {
                // ThroneVO.SeedDetails receives the server's throne_detail here, and the source
                // cell's ThroneVO in the copy overload.
                throne = new ThroneVO();
                throne.SeedDetails(obj.throne_detail);
            }
            else
            {
                throne = null;
            }

            // These checks call MonsterProxy with obj_typeid, so obj_type and obj_typeid must be
            // assigned above before this point.
            if (IsMapMerchant || IsMapMerchantStation)
            {
                merchant = new MapMerchantVO();
                // The server's gen_id becomes merchant.id, and the scene object id is also kept as
                // merchant.obj_id.
                merchant.id = obj.gen_id;
                merchant.coc_id = obj.coc_id;
                merchant.obj_id = obj_id;
                // The integer status is cast to MapMerchantStatus without a range check.
                merchant.status = (MapMerchantStatus)obj.status;
                merchant.buyRadius = obj.buy_radius;
                merchant.startTime = obj.start_time;
                merchant.endTime = obj.end_time;
            }
            else
            {
                merchant = null;
            }
        }

        /// <summary>
        /// Deep-copies another cell into this one. Where this cell already has a list or nested
        /// object, it is cleared and refilled rather than replaced, so references held elsewhere
        /// see the new values. Unlike the server overload, it also copies extraInfo. It does not
        /// copy type, worldPos or the marching flags.
        /// </summary>
        public void Seed(MapCellVO obj)
        {
            kid = obj.kid;
            // Takes the offset from the source instead of asking ServerProxy again.
            offsetCoord = obj.offsetCoord;
            obj_id = obj.obj_id;
            obj_type = obj.obj_type;
            obj_typeid = obj.obj_typeid;
            localX = obj.localX;
            localY = obj.localY;
            playerId = obj.playerId;
            // Copies the raw stored name, not the decorated display text from the getter.
            playerName = obj._playerName;
            level = obj.level;
            kind = obj.kind;
            city_level = obj.city_level;
            name = obj.name;
            // The states elements are copied into this cell's own list, so later changes to the
            // source list do not reach this cell. A null source list gives null.
            if (obj.states != null)
            {
                if (states != null)
                {
                    states.Clear();
                }
                else
                {
                    states = new List<int>();
                }
                foreach (var state in obj.states)
                {
                    states.Add(state);
                }
            }
            else
            {
                states = null;
            }
            alliance_id = obj.alliance_id;
            alliance_name = obj.alliance_name;
            alliance_tag = obj.alliance_tag;
            alliance_icon = obj.alliance_icon;
            building_value = obj.building_value;
            place_time = obj.place_time;
            done_time = obj.done_time;
            skin = obj.skin;
            from_world_id = obj.from_world_id;
            // Building data is kept only if the obj_type just copied is ALLIANCE_BUILDING and the
            // source has a building. In every other case it is dropped.
            if (obj_type == (int)MapTypeConstants.ALLIANCE_BUILDING)
            {
                if (obj.building != null)
                {
                    if (building == null)
                    {
                        building = new AllianceBuildingVO();
                    }
                    building.id = obj.building.id;
                    building.alliance_id = obj.building.alliance_id;
                    building.occupier_player_id = obj.building.occupier_player_id;
                    building.occupier_player_name = obj.building.occupier_player_name;
                    building.type = obj.building.type;
                    building.typeid = obj.building.typeid;
                    building.name = obj.building.name;
                    building.x = obj.building.x;
                    building.y = obj.building.y;
                    building.level = obj.building.level;
                    building.buildingValue = obj.building.buildingValue;
                    if (obj.building.states != null)
                    {
                        if (building.states != null)
                        {
                            building.states.Clear();
                        }
                        else
                        {
                            building.states = new List<int>();
                        }
                        foreach (var state in obj.building.states)
                        {
                            building.states.Add(state);
                        }
                    }
                    else
                    {
                        building.states = null;
                    }
                    building.place_time = obj.building.place_time;
                    building.create_done_time = obj.building.create_done_time;
                    // The owner alliance object is reused if present, or created if not, and set
                    // to null when the source has none.
                    if (obj.building.owner_alliance != null)
                    {
                        if (building.owner_alliance == null)
                        {
                            building.owner_alliance = new AllianceVO();
                        }
                        building.owner_alliance.Id = obj.building.owner_alliance.Id;
                        building.owner_alliance.Name = obj.building.owner_alliance.Name;
                        building.owner_alliance.tag = obj.building.owner_alliance.tag;
                        if (obj.building.owner_alliance.badge != null)
                        {
                            if (building.owner_alliance.badge == null)
                            {
                                building.owner_alliance.badge = new AllianceBadgeVO();
                            }
                            // Badge values are copied through SetValue with ico, deco and border
                            // into the existing badge object, rather than sharing the source's
                            // badge.
                            building.owner_alliance.badge.SetValue
                            (
                                obj.building.owner_alliance.badge.ico,
                                obj.building.owner_alliance.badge.deco,
                                obj.building.owner_alliance.badge.border
                            );
                        }
                        else
                        {
                            building.owner_alliance.badge = null;
                        }
                    }
                    else
                    {
                        building.owner_alliance = null;
                    }

                    if (obj.building.occupier_alliance != null)
                    {
                        // occupier_alliance_id is copied only when the source has an occupier
                        // alliance object. Otherwise it is set to 0 in the else branch.
                        building.occupier_alliance_id = obj.building.occupier_alliance_id;
                        if (building.occupier_alliance == null)
                        {
                            building.occupier_alliance = new AllianceVO();
                        }
                        building.occupier_alliance.Id = obj.building.occupier_alliance.Id;
                        building.occupier_alliance.Name = obj.building.occupier_alliance.Name;
                        building.occupier_alliance.tag = obj.building.occupier_alliance.tag;
                        if (obj.building.occupier_alliance.badge != null)
                        {
                            if (building.occupier_alliance.badge == null)
                            {
                                building.occupier_alliance.badge = new AllianceBadgeVO();
                            }
                            building.occupier_alliance.badge.SetValue
                            (
                                obj.building.occupier_alliance.badge.ico,
                                obj.building.occupier_alliance.badge.deco,
                                obj.building.occupier_alliance.badge.border
                            );
                        }
                        else
                        {
                            building.occupier_alliance.badge = null;
                        }
                    }
                    else
                    {
                        building.occupier_alliance_id = 0;
                        building.occupier_alliance = null;
                    }
                }
                else
                {
                    building = null;
                }
            }
            else
            {
                building = null;
            }
            // Same reuse-or-create pattern for the cell-level occupier alliance, including its
            // badge.
            if (obj.occupyAlliance != null)
            {
                if (occupyAlliance == null)
                {
                    occupyAlliance = new AllianceVO();
                }
                occupyAlliance.Id = obj.occupyAlliance.Id;
                occupyAlliance.Name = obj.occupyAlliance.Name;
                occupyAlliance.tag = obj.occupyAlliance.tag;
                if (obj.occupyAlliance.badge != null)
                {
                    if (occupyAlliance.badge == null)
                    {
                        occupyAlliance.badge = new AllianceBadgeVO();
                    }

                    occupyAlliance.badge.SetValue
                    (
                        obj.occupyAlliance.badge.ico,
                        obj.occupyAlliance.badge.deco,
                        obj.occupyAlliance.badge.border
                    );
                }
                else
                {
                    occupyAlliance.badge = null;
                }
            }
            else
            {
                occupyAlliance = null;
            }

            if (obj.throne != null)
            {
                if (throne == null)
                {
                    throne = new ThroneVO();
                }
                // SeedDetails receives the source ThroneVO here.
                throne.SeedDetails(obj.throne);
            }
            else
            {
                throne = null;
            }

            // Evaluated with the obj_type and obj_typeid just copied. The merchant is kept only
            // when this cell is now a merchant type and the source has merchant data.
            if (IsMapMerchant || IsMapMerchantStation)
            {
                if (obj.merchant != null)
                {
                    if (merchant == null)
                    {
                        merchant = new MapMerchantVO();
                    }
                    merchant.id = obj.merchant.id;
                    merchant.coc_id = obj.merchant.coc_id;
                    merchant.obj_id = obj.merchant.obj_id;
                    merchant.status = obj.merchant.status;
                    merchant.buyRadius = obj.merchant.buyRadius;
                    merchant.startTime = obj.merchant.startTime;
                    merchant.endTime = obj.merchant.endTime;
                }
                else
                {
                    merchant = null;
                }
            }
            else
            {
                merchant = null;
            }

            // extraInfo is created if this cell had none and set to null if the source has none.
            // ExtraInfo.Seed copies the fields.
            if (obj.extraInfo != null)
            {
                if (extraInfo == null)
                {
                    extraInfo = new ExtraInfo();
                }
                extraInfo.Seed(obj.extraInfo);
            }
            else
            {
                extraInfo = null;
            }
        }

        /// <summary>
        /// 本地推算值
        /// 地宫探索物
        /// </summary>
        public void Seed(int localX, int localY, int kid)
        {
            // Moves the cell to new local coordinates and a new kingdom without touching any
            // object data.
            this.kid = kid;
            offsetCoord = ServerProxy.Instance.GetOffsetCoordByKid(kid);
            this.localX = localX;
            this.localY = localY;
        }

        public void UpdateMapCoord(int kid)
        {
            // Changes only the kingdom and its offset. Local coordinates stay the same, so worldx
            // and worldy shift by the difference between the old and new offsets.
            this.kid = kid;
            offsetCoord = ServerProxy.Instance.GetOffsetCoordByKid(kid);
        }

        public bool IsFog
        {
            // The exact negation of IsView.
            get { return !IsView; }
        }

        public bool IsView
        {
            // True if any one source grants sight: the fog proxy reports the cell visible, the
            // cell is a king's city, the current player is king, the cell lies in alliance
            // territory, or CityProxy.canShowFog returns true. The player-is-king and canShowFog
            // checks do not depend on the cell, so either one makes every cell visible. Each read
            // calls these proxies.
            get { return MapFogProxy.Instance.IsView(this) || isKing || PlayerProxy.Instance.playerVO.IsKing || AllianceTerritoryProxy.Instance.IsInTerritoryCoord(this) || CityProxy.Instance.canShowFog(); }
        }

        public bool HaveDragonView
        {
            // Does not depend on this cell. It is true whenever DragonProxy.getTravalDragon
            // returns a dragon.
            get
            {
                DragonVO dragon = DragonProxy.Instance.getTravalDragon();
                return dragon != null;
            }
        }

        public bool IsInAllianceCityRange
        {
            get
            {
                // Delegates to AllianceTerritoryProxy with this cell.
                return AllianceTerritoryProxy.Instance.IsInAllianceCityRange(this);
            }
        }

        public bool isKing
        {
            get
            {
                // Only city cells qualify, and the loop stops at the first KING flag. A null or
                // empty states list gives false.
                var result = false;
                if (isCity && states != null && states.Count > 0)
                {
                    foreach (var state in states)
                    {
                        if (state == (int)MAPCITY.KING)
                        {
                            result = true;
                            break;
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// 以服务器做为原点的世界坐标
        /// </summary>
        public int worldx
        {
            // Example: localX 10 with an offset x of 500 gives worldx 510.
            get { return localX + offsetCoord.x; }
        }

        public int worldy
        {
            // Same sum as worldx, on the y axis.
            get { return localY + offsetCoord.y; }
        }

        /// <summary>
        /// 是否为空地
        /// </summary>
        public bool IsEmpty
        {
            // Looks only at obj_type. Terrain and occupant are ignored, so a cell with a playerId
            // can still count as empty, which isOccupyTile relies on.
            get { return obj_type == -1; }
        }


        /// <summary>
        /// 是否为行军中
        /// </summary>
        public bool IsMarching { get; set; }

        /// <summary>
        /// 是否为行军中
        /// </summary>
        public bool IsPlayerMarch { get; set; }

        /// <summary>
        /// 占领者是否被设置
        /// </summary>
        public bool IsOccupy
        {
            get { return playerId != 0; }
        }

        /// <summary>
        /// 这个单元格是否是城市
        /// </summary>
        public bool isCity
        {
            get { return obj_type == (int)MapTypeConstants.CITY; }
        }

        /// <summary>
        /// 是否为RPG游戏的地图块
        /// </summary>
        public bool isTile
        {
            // MAPTILE only has keys 1 to 5. An empty cell whose type is outside that range is not
            // a tile.
            get { return obj_type == -1 && MAPTILE.ContainsKey(type) && MAPTILE[type] == 0; }
        }

        /// <summary>
        /// 是否为RPG游戏的阻碍类型
        /// </summary>
        /// <returns></returns>
        public bool IsBlock
        {
            // A cell blocks when it is stone, water or fire. Trees, snow, sand and ice do not
            // block here.
            get { return IsStore || IsLake || MapConstants.IsFire(type); }
        }

        public bool IsLake
        {
            // Water is judged by the thousands part of type. For example, type 2345 is looked up
            // as 2 in watertypes.
            get { return MapConstants.watertypes.Contains(type / 1000); }
        }

        public bool IsStore
        {
            get
            {
                // Uses the map's decoration type rather than type. Values above 100 are reduced to
                // their hundreds part before the lookup, so 305 becomes 3, while 100 itself stays
                // 100.
                var decodeType = dectype;
                decodeType = decodeType > 100 ? decodeType / 100 : decodeType;
                return MapConstants.stonetypes.Contains(decodeType);
            }
        }

        public bool IsTree
        {
            // Looks up the decoration type unchanged, unlike IsStore.
            get { return MapConstants.treeTypes.Contains(dectype); }
        }

        public bool IsGrass
        {
            // Uses the full type, whereas water, snow and sand use type / 1000.
            get { return MapConstants.grassTypes.Contains(type); }
        }

        public bool IsSnow
        {
            get { return MapConstants.snowTypes.Contains(type / 1000); }
        }

        public bool IsSand
        {
            get { return MapConstants.sandTypes.Contains(type / 1000); }
        }

        public bool IsIce
        {
            get { return MapConstants.IsIce(type); }
        }

        public bool IsFire
        {
            // The same MapConstants check that IsBlock calls directly.
            get { return MapConstants.IsFire(type); }
        }

        /// <summary>
        /// 是否为资源矿
        /// </summary>
        /// <returns></returns>
        public bool isResource
        {
            // A linear lookup in MAPRESOURCES.
            get { return MAPRESOURCES.Contains(obj_type); }
        }

        public bool isAllianceBuilding
        {
            get { return obj_type == (int)MapTypeConstants.ALLIANCE_BUILDING; }
        }

        /// <summary>
        /// 是否是野怪
        /// </summary>
        /// <returns></returns>
        public bool isMonster
        {
            get { return obj_type == (int) MapTypeConstants.MONSTER; }
        }

        public bool isAllianceResourceSite
        {
            // Requires both a resource object type and the ALLIANCE kind.
            get { return isResource && kind == ResourceKindConstants.ALLIANCE; }
        }

        public bool isMonsterDropRes
        {
            get { return isResource && kind == ResourceKindConstants.MON_DROP; }
        }

        /// <summary>
        /// 这个资源点是否被理由占领
        /// </summary>
        public bool OccupyPlayer
        {
            // Counts only positive ids, unlike IsOccupy, which accepts any nonzero id.
            get { return playerId > 0; }
        }

        /// <summary>
        /// 是否被其他理由占领
        /// </summary>
        public bool IsByOtherPlayerOccupy
        {
            // && binds tighter than ||, so this reads as (occupied by another player) or (tagged
            // with an alliance other than the player's). A cell the player holds but that carries
            // a foreign alliance_id therefore still returns true.
            get { return IsOccupy && playerId != PlayerProxy.Instance.playerId || alliance_id > 0 && alliance_id != PlayerProxy.Instance.allianceID; }
        }

        /// <summary>
        /// 是否被己方占领
        /// </summary>
        public bool IsBySelfOccupy
        {
            // Ignores alliance_id and compares only the player id.
            get { return IsOccupy && playerId == PlayerProxy.Instance.playerId; }
        }

        /// <summary>
        /// 是否是己方联盟
        /// </summary>
        public bool IsSameAlliance
        {
            // The player must belong to an alliance. When both ids are 0 the result is false.
            get { return PlayerProxy.Instance.allianceID > 0 && PlayerProxy.Instance.allianceID == alliance_id; }
        }

        /// <summary>
        /// 是否是己方城市
        /// </summary>
        public bool IsSelfCity
        {
            // Matches by kingdom and local coordinates against the player's city, not by obj_type
            // or playerId.
            get { return kid == GKGameVO.kid && localX == CityProxy.Instance.City.xCoord && localY == CityProxy.Instance.City.yCoord; }
        }

        /// <summary>
        /// 是否有联盟
        /// </summary>
        public bool HaveAlliance
        {
            get { return alliance_id > 0; }
        }

        /// <summary>
        /// 物体类型名 
        /// </summary>
        public string objTypeName
        {
            get
            {
                var typename = string.Empty;
                if (obj_type != -1)
                {
                    // Builds a localization key from the lowercased enum name, so CITY gives
                    // "common.city.name". An obj_type with no enum member yields its number as the
                    // middle part of the key.
                    typename = I18n.T("common." + ((MapTypeConstants) obj_type).ToString().ToLower() + ".name");
                }
                return typename;
            }
        }

        /// <summary>
        /// 获取当前星球的等级 野怪和资源点根据城市得等级走
        /// </summary>
        public int soutLevel
        {
            get
            {
                var type = (MapTypeConstants) obj_type;
                var result = 0;
                switch (type)
                {
                    case MapTypeConstants.CITY:
                        // Cities report their own level field rather than city_level.
                        result = level;
                        break;
                    case MapTypeConstants.THRONE:
                    case MapTypeConstants.THRONE_TOWER:
                    case MapTypeConstants.ALLIANCE_BUILDING:
                        // Thrones, throne towers and alliance buildings all report the maximum
                        // level of the castle, not their own level.
                        result = GDSManager.Instance.GetBuildingGDS((int)BuildingConstants.CASTLE).MAX_LEVEL;
                        break;
                    default:
                        // The default branch also covers -1, so an empty cell reports city_level.
                        result = city_level;
                        break;
                }

                return result;
            }
        }

        public bool IsFogTower
        {
            get
            {
                // Only monster cells can be fog towers, and MonsterProxy decides by obj_typeid.
                // playerName and isSelfTower depend on this check.
                if (obj_type == (int)MapTypeConstants.MONSTER)
                {
                    return MonsterProxy.Instance.isFogTower(obj_typeid);
                }

                return false;
            }
        }

        public bool IsMapMerchant
        {
            get
            {
                // Same pattern as IsFogTower. Both Seed overloads use this and
                // IsMapMerchantStation to decide whether to keep merchant data.
                if (obj_type == (int)MapTypeConstants.MONSTER)
                {
                    return MonsterProxy.Instance.isMapMerchant(obj_typeid);
                }

                return false;
            }
        }

        public bool IsMapMerchantStation
        {
            get
            {
                if (obj_type == (int)MapTypeConstants.MONSTER)
                {
                    // Same monster-only pattern, with a separate MonsterProxy query.
                    return MonsterProxy.Instance.isMapMerchantStation(obj_typeid);
                }

                return false;
            }
        }

        public bool isSelfTower
        {
            get
            {
                // True only for a fog tower whose playerId is the current player's.
                if (IsFogTower)
                {
                    if (playerId == PlayerProxy.Instance.playerId)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// 物体类型的图标
        /// </summary>
        public string objTypeSpriteName
        {
            get
            {
                var spritename = string.Empty;
                // Only the five resource types have icons. Every other type, including -1, gives
                // an empty string.
                switch ((MapTypeConstants) obj_type)
                {
                    case MapTypeConstants.FOOD:
                        spritename = "ico_food";
                        break;
                    case MapTypeConstants.WOOD:
                        spritename = "ico_wood";
                        break;
                    case MapTypeConstants.STONE:
                        spritename = "ico_stone";
                        break;
                    case MapTypeConstants.ORE:
                        spritename = "ico_ore";
                        break;
                    case MapTypeConstants.GOLD:
                        spritename = "ico_gold";
                        break;
                }
                return spritename;
            }
        }

        public int dectype
        {
            // Read from the global map data at this cell's local coordinates on every access. It
            // is not stored on the cell and does not depend on kid.
            get { return MapProxy.Instance.MapVO.GetDecType(localX, localY); }
        }

        public Color FogColor
        {
            // Also read by local coordinates from a proxy on every access.
            get { return MapFogProxy.Instance.GetFogColor(localX, localY); }
        }

        /// <summary>
        /// 本地坐标距离坐标点
        /// </summary>
        /// <param name="xCoord"></param>
        /// <param name="yCoord"></param>
        /// <returns></returns>
        public int Distance(int xCoord, int yCoord)
        {
            // Measured in local coordinates through MapCoord.Distance, so the target coordinates
            // must be in the same kingdom's local space.
            return new MapCoord(localX, localY).Distance(new MapCoord(xCoord, yCoord));
        }

        public void Clear()
        {
            // Does nothing for a cell that is already empty.
            if (obj_type != -1)
            {
                ToNormalTile();
            }
        }

        public void ToNormalTile()
        {
            // Resets the object, level (to -1), occupant, states, skin and teleport data. kid, the
            // coordinates, type, the alliance fields, building, throne, merchant, occupyAlliance
            // and extraInfo are left unchanged.
            obj_id = 0;
            obj_type = -1;
            obj_typeid = -1;
            level = -1;
            // Goes through the setter, so the stored raw name becomes empty.
            playerName = string.Empty;
            playerId = 0;
            states = null;
            skin = 0;
            worldPos = Vector3.zero;
            isShowTeleportAni = false;
        }


        public override bool Equals(object obj)
        {
            // Compares terrain type, object id and type, local coordinates and level. kid, the
            // occupant and the nested data are not compared, so cells at the same local spot in
            // different kingdoms can compare equal.
            var result = false;
            if (obj is MapCellVO)
            {
                var target = obj as MapCellVO;
                result = target.type == type && target.obj_id == obj_id && target.obj_type == obj_type && target.localX == localX && target.localY == localY && target.level == level;
            }

            return result;
        }

        public bool StrictEquals(object obj)
        {
            // Compares everything Equals compares plus obj_typeid, occupant, states, skin and
            // extraInfo, and uses world coordinates instead of local ones. playerName is compared
            // through the getter, so it compares display text.
            var result = false;
            if (obj is MapCellVO)
            {
                var target = obj as MapCellVO;
                result = target.type == type && target.obj_id == obj_id && target.obj_type == obj_type && target.worldx == worldx && target.worldy == worldy && target.level == level &&
                    target.obj_typeid == obj_typeid && target.playerName == playerName && target.playerId == playerId && target.states == states && target.skin == skin &&
                    ((target.extraInfo == null && extraInfo == null) || (target.extraInfo != null && target.extraInfo.Equals(extraInfo)));
            }

            return result;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Timing and amount details. The derived properties below combine start_time, end_time and
        /// the from/to values with Settings.ServerTime.
        /// </summary>
        public class ExtraInfo
        {
            public int total;
            public int load;
            public int speed;
            public int speed_base;
            public int start_time;
            public int end_time;
            public int from_value;
            public int to_value;
            public Dictionary<string, int> troops;
            public int hp;
            public int attackTime;
            public int streakLevel;

            /// <summary>
            /// 带走资源数量
            /// </summary>
            public int res_amount;

            /// <summary>
            /// 带回资源数量
            /// </summary>
            public int res_amount_got;

            /// <summary>
            /// 必须初始化dragon_type,否则服务器未下发时 默认值是0 会显示骑兵为龙 坑死人了
            /// </summary>
            public int dragon_type = -1;
            public int dragon_level;

            public override bool Equals(object obj)
            {
                var result = false;

                // Compares every scalar field except end_time. When troops is null on one side
                // only, the result is false.
                if (obj is ExtraInfo)
                {
                    var target = (ExtraInfo)obj;
                    var troopsEqual = true;
                    if (troops == null)
                    {
                        troopsEqual = target.troops == null;
                    }
                    else
                    {
                        troopsEqual = troops == target.troops;//没内容必须值相等，我们现在都是一次性下发内容
                    }
                    //盟地进度不断在变化,不要比较
                    var normalEqual = total == target.total && load == target.load && speed == target.speed && speed_base == target.speed_base &&
                        start_time == target.start_time && from_value == target.from_value && to_value == target.to_value && hp == target.hp && attackTime == target.attackTime && streakLevel == target.streakLevel &&
                        res_amount == target.res_amount && res_amount_got == target.res_amount_got && dragon_type == target.dragon_type && dragon_level == target.dragon_level;

                    result = troopsEqual && normalEqual;
                }
                
                return result;
            }

            /// <summary>
            /// 用于赋值的时候一定要clear 【每次都是一次下发内容】
            /// </summary>
            /// <param name="info"></param>
            public void Seed(ExtraInfo info)
            {
                // Copies every field. troops is cleared and refilled, or created if missing, so
                // later changes to the source dictionary do not reach this one. A null source
                // dictionary gives null.
                total = info.total;
                load = info.load;
                speed = info.speed;
                speed_base = info.speed_base;
                start_time = info.start_time;
                end_time = info.end_time;
                from_value = info.from_value;
                to_value = info.to_value;
                if (info.troops != null)
                {
                    if (troops != null)
                    {
                        troops.Clear();
                    }
                    else
                    {
                        troops = new Dictionary<string, int>();
                    }
                    foreach (KeyValuePair<string, int> item in info.troops)
                    {
                        troops.Add(item.Key, item.Value);
                    }
                }
                else
                {
                    troops = null;
                }
                hp = info.hp;
                attackTime = info.attackTime;
                streakLevel = info.streakLevel;;
                res_amount = info.res_amount;
                res_amount_got = info.res_amount_got;
                dragon_type = info.dragon_type;
                dragon_level = info.dragon_level;
            }

            public int res_total
            {
                // Example: res_amount 300 plus res_amount_got 200 gives 500.
                get { return res_amount + res_amount_got; }
            }

            public int duration
            {
                // Example: start_time 1000 and end_time 1600 give 600.
                get { return end_time - start_time; }
            }

            public int leftRes
            {
                get
                {
                    // With no troops, the whole total is left. With troops, the amount that
                    // MarchProxy.GetGethed reports for this speed and start_time is subtracted.
                    var left = total;
                    if (troops != null && troops.Count > 0)
                    {
                        left = total - haveGethed;
                    }

                    return left;
                }
            }

            public int leftBuildValue
            {
                get
                {
                    // Linear interpolation while the timer runs. For example, from_value 0 and
                    // to_value 1000 with start 100 and end 600 give a rate of 2 per unit, so at
                    // server time 350 the result is 500. Once leftTime is 0 or less the result is
                    // -1. The local duration and speed hide the property and field of the same
                    // names.
                    if (leftTime > 0)
                    {
                        var duration = end_time - start_time;
                        var speed = (to_value - from_value) * 1.0f / duration;
                        return (int)(from_value + speed * (Settings.ServerTime - start_time));
                    }

                    return -1;
                }
            }

            public int leftTime
            {
                // Positive while end_time is still ahead of server time, and zero or negative
                // afterwards.
                get { return end_time - Settings.ServerTime; }
            }

            private int haveGethed
            {
                // Delegates to MarchProxy using the march speed and start time.
                get { return MarchProxy.Instance.GetGethed(speed, start_time); }
            }
        }

        public bool isOccupyTile()
        {
            // Only empty cells and MY_CASTLE cells can report occupation here. For any other
            // object type the result is false even when playerId is set.
            if (obj_type == -1 || obj_type == (int)MapTypeConstants.MY_CASTLE)
            {
                return IsOccupy;
            }

            return false;
        }

        public bool isThrone
        {
            get { return obj_type == (int)MapTypeConstants.THRONE; }
        }
        public bool isThroneTower
        {
            get { return obj_type == (int)MapTypeConstants.THRONE_TOWER; }
        }

        /// <summary>
        /// 是否为野外联盟建筑--临时建筑
        /// </summary>
        public bool isCampsite
        {
            get { return obj_type == (int)MapTypeConstants.CAMPSITE; }
        }

        /// <summary>
        /// 联盟营地
        /// </summary>
        public bool isAllianceCampsite
        {
            get { return obj_type == (int)MapTypeConstants.ALLIANCE_CAMPSITE; }
        }

        /// <summary>
        /// 获取服务端返回的 "无称号" "赢领地称号" "长老称号" "主城称号" ....
        /// 返回的都是int类型
        /// 1001    无称号(100是获胜次数,1是称号类型 )
        /// 1011 节日称号 (获胜次数为1000表示该称号为节日称号)
        /// 1111  限时称号 (获胜次数为1100表示改称号为限时称号 )
        /// -1  没有返回任何称号
        /// </summary>
        public int titleType
        {
            get
            {
                // Scans every flag without breaking, so when several fall in the
                // NONE_AREA..TIME_LIMIT range the last one wins. The result is the offset from
                // NONE_AREA: a flag equal to NONE_AREA gives 0 and the next value gives 1. No
                // matching flag, or a null or empty list, gives -1.
                var titleType = -1;
                if (states != null && states.Count > 0)
                {
                    foreach (var state in states)
                    {
                        if (state >= (int)MAPCITY.NONE_AREA && state <= (int)MAPCITY.TIME_LIMIT)
                        {
                            titleType = state - (int)MAPCITY.NONE_AREA;
                        }
                    }
                }
                return titleType;
            }
        }
        /// <summary>
        /// 在别人家里面【世界地图移动地块时，如果该位置被占领则不判断当前角色在其他玩家建筑物内部】
        /// </summary>
        public bool IsInOtherBuilding
        {
            get
            {
                return false;
            }
        }
    }
}
