/*
 * Keeps a 30 by 30 ring buffer of map cell objects for the currently loaded part of the world map,
 * indexed by world coordinate modulo 30. Each cell's terrain type is read from a block-packed
 * MapLib asset. GetCell reuses a buffer slot for a new position and writes it back through
 * SetCell, and every write sets a dirty flag. UpdateTerritory checks that flag to decide whether
 * to rebuild the map of alliance territory outlines. Static helpers build hex lines, throne-edge
 * points and a three-point march path with one corner.
 */
using UnityEngine;
using System.Collections.Generic;
using GK.Hex;
using GKServer;

namespace GKClient
{
	public class MapVO : GKClientVO
	{
		/// <summary>
		/// Local coordinates (399, 399), which GetCell treats as the throne tile.
		/// </summary>
		public static MapCoord MIDDLE = new MapCoord(399, 399);

		private MapCellVO[,] mapCells;
		/// <summary>
		/// Set by every cell write and by Clear, and reset only after UpdateTerritory rebuilds, so
		/// territory is worked out again only when the buffer has changed.
		/// </summary>
		private bool isMapCellsChanged;    //cellPool是否有改变

		/// <summary>
		/// One static list shared by all FindPath calls. It is filled with three entries and then
		/// overwritten in place by later calls.
		/// </summary>
		private static List<MapCoord> findPath = new List<MapCoord>();
		public MapLib lib;
		/// <summary>
		/// Maps an alliance building's obj_id to its outline, meaning the coordinates it claims.
		/// </summary>
		private Dictionary<long, DrawLineVO> territoryLib = new Dictionary<long, DrawLineVO>();

		public MapVO()
		{
			mapCells = new MapCellVO[30, 30];
		}

		public MapCellVO[,] cellPools
		{
			get
			{
				return mapCells;
			}
		}

		public MapCellVO GetCell(int worldX, int worldY)
		{
			// The kingdom id is found from the raw world coordinates before they are normalized to
			// the 800-wide map.
			int kid = ServerProxy.Instance.GetKingDomOrOwnByWorldCoord(worldX, worldY);
			int x = Utils.NormalizeIndex(worldX, 800);		
			int y = Utils.NormalizeIndex(worldY, 800);
			// Example: local x 345 and y 62 go to slot [15, 2]. Any two positions 30 apart share a
			// slot.
			int q = GetBufferQ (x);
			int r = GetBufferR (y);
			MapCellVO mapCell = mapCells[q, r];

			if (mapCell == null)
			{
				mapCell = new MapCellVO (x, y, kid);
			} 
            
            this.isMapCellsChanged = true;
			// Read before UpdateMapCoord, so the check below sees which position the slot held
			// last.
			int worldx = mapCell.worldx;
			int worldy = mapCell.worldy;
			mapCell.UpdateMapCoord (kid);
			CreateMapCellVOFromMapLib (x, y, mapCell);

            // The slot was holding another position. Its old contents are cleared and it is given
            // the new local coordinates.
            if (worldx != worldX || worldy != worldY)
            {
                mapCell.Clear();

                mapCell.localX = x;
                mapCell.localY = y;
            }

			// While the current server is not initialized, the middle tile is seeded as a throne
			// with state NONE whenever its object type is something else.
			if(x == MIDDLE.x && y == MIDDLE.y && !ServerProxy.Instance.GetCurrentServerVO().IsInit 
				&& mapCell.obj_type != (int)MapTypeConstants.THRONE){//让王座不是王座的可以自己变回来
				ApiSceneObj obj = new ApiSceneObj();
				obj.obj_type = (int)MapTypeConstants.THRONE;
				obj.throne_detail = new ApiThroneDetailsVO();
				obj.throne_detail.state = (int)ThroneState.NONE;
				obj.x = MapVO.MIDDLE.x;
				obj.y = MapVO.MIDDLE.y;
				int thkid = ServerProxy.Instance.GetKingDomByWorldCoord(worldX, worldY);
				mapCell.Seed(obj, thkid);
			}
			
			// Writes the cell back, which also stores a newly created cell in its slot.
			SetCell(worldX, worldY, mapCell);

            return mapCell;
        }

        public void SetCell(int worldX, int worldY, MapCellVO vo)
		{
			int x = Utils.NormalizeIndex(worldX, 800);		
			int y = Utils.NormalizeIndex(worldY, 800);
			x = GetBufferQ (x);
			y = GetBufferR (y);
			mapCells[x, y] = vo;
            this.isMapCellsChanged = true;
        }

	    // 获取衰减层地道类型
	    public int GetDecType(int worldX, int worldY)
	    {
	        int x = Utils.NormalizeIndex(worldX, 800);
	        int y = Utils.NormalizeIndex(worldY, 800);
            return this.GetTypeFromRawData(x, y, this.lib.rawDecData);
	    }

        private void CreateMapCellVOFromMapLib(int x, int y, MapCellVO mapCell)
        {
            if (lib == null)
            {
                // Loads the asset the first time a cell needs a type. Later calls reuse the loaded
                // lib.
                LoadMapLib ();
            }
            int normalizedX = Utils.NormalizeIndex(x, 800);
            int normalizedY = Utils.NormalizeIndex(y, 800);
            mapCell.type = this.GetTypeFromRawData(normalizedX, normalizedY, lib.rawData);
        }

        private void LoadMapLib()
        {
            // Loaded by name from a Unity Resources folder. The result is null if no asset of that
            // name exists.
            this.lib = Resources.Load<MapLib>("-MapLib");
        }

        private int GetTypeFromRawData(int x, int y, int[] rawData)
        {
            // Terrain is stored as 80 by 80 blocks. Example: (85, 10) gives block position (5,
            // 10), which is tile_index 805.
            int xBlock = x % 80; //取余
            int yBlock = y % 80;
            int tile_index = xBlock + yBlock * 80; //格子映射到地块
            int worldPos = x + y * 800; //根据格子的真实位置转换块总长的一维坐标
            int originMapType = 0; //格子的原始类型

            int MAP_TILE_SIZE = 6400; //每张块里有80*80格子，数据地图
            int WORLD_SIZE = 10; //大地图10x10的地块

            // 4 × 10 × 6400 = 256000 = 320 × 800, so rows 0 to 319 read the first block. For
            // example, (85, 10) has worldPos 8085 and reads rawData[805].
            if (worldPos < WORLD_SIZE * MAP_TILE_SIZE * 4)
            {
                originMapType = rawData[tile_index];
            }

            // Rows 320 to 479 (worldPos below 384000) read the second block. The exception is the
            // square from 360 to 439 on both axes, which reads the third block.
            if ((worldPos >= WORLD_SIZE * MAP_TILE_SIZE * 4) && (worldPos < WORLD_SIZE * MAP_TILE_SIZE * 6))
            {
                int START_INDEX1 = 360; //王座左上角坐标X转的索引400-40
                int START_INDEX2 = 440; //王座右上角坐标X转的索引400+40
                int START_INDEX_Y1 = 360; //王座左上角坐标y转的索引400-40
                int START_INDEX_Y2 = 440; //王座右上角坐标y转的索引400+40

                if (x >= START_INDEX1 && x < START_INDEX2 && y >= START_INDEX_Y1 && y < START_INDEX_Y2)
                {
                    //开始读王座
                    tile_index = (x - START_INDEX1) + (y - START_INDEX_Y1) * 80;
                    // Example: (400, 400) gives tile_index 40 + 40 × 80 = 3240 and reads
                    // rawData[12800 + 3240].
                    originMapType = rawData[MAP_TILE_SIZE * 2 + tile_index];
                }
                else
                {
                    //开始读大地图
                    originMapType = rawData[MAP_TILE_SIZE + tile_index];
                }
            }

            //开始读主城啊
            if (worldPos >= WORLD_SIZE * MAP_TILE_SIZE * 6)
            {
                // Rows 480 and above read the fourth block at offset 19200.
                originMapType = rawData[MAP_TILE_SIZE * 3 + tile_index];
            }

            return originMapType;
        }

		private int GetBufferQ(int q)
        {
			return (q % 30);
        }

        private int GetBufferR (int r)
        {
			return (r % 30);
        }

		public static List<MapCoord> GetDrawLineList(MapCoord start, MapCoord end)//同步方法
		{
			// Draws a line between the two hex cubes and turns each hex back into odd-row offset
			// coordinates, truncated to ints.
			List<Hex> result = FractionalHex.HexLinedraw (start.HexCoord, end.HexCoord);
			List<MapCoord> coordList = new List<MapCoord> ();
			foreach (Hex hex in result)
			{
				Vector2 worldpos = OffsetCoord.CubeToOdd_r (hex.q, hex.r);
				coordList.Add (new MapCoord((int)worldpos.x, (int)worldpos.y));
			}
			return coordList;
		}

		public static int GetThroneSidePointLength(MapCoord start, MapCoord end)
		{
			List<MapCoord> list = GetThroneSides (start, end);

			int dis = 0;
			// No boundary hit gives 0. One hit gives 1. Two hits give the hex distance between the
			// first and last boundary points.
			if (list.Count == 1) {
				dis = 1;//在王座周围一点的距离为1
			}else if(list.Count == 2){
				dis = list [0].Distance (list [1]);
			}
			return dis;
		}

		public static List<MapCoord> GetThroneSides(MapCoord start, MapCoord end)
		{
			List<MapCoord> result = GetDrawLineList (start, end);
			List<MapCoord> tmpList = new List<MapCoord> ();

			foreach (MapCoord coord in result) {
				int x = Utils.NormalizeIndex(coord.x, 800);		
				int y = Utils.NormalizeIndex(coord.y, 800);

				// Keeps only the line points where MapFogProxy reports a level-5 resource
				// boundary, checked at normalized coordinates.
				if(MapFogProxy.Instance.IsLevel5ResBound(x, y))
				{
					tmpList.Add (coord);
				}
			}

			// Only the first and last hits are kept. A point equal to MapCoord.zero counts as no
			// hit and is left out.
			MapCoord leftCoord = tmpList.Count >= 1 ? tmpList [0] : MapCoord.zero;
			MapCoord rightCoord = tmpList.Count >= 2 ? tmpList [tmpList.Count - 1] : MapCoord.zero;
			List<MapCoord> list = new List<MapCoord> ();
			if(leftCoord != MapCoord.zero){
				list.Add (leftCoord);
			}
			if(rightCoord != MapCoord.zero){
				list.Add (rightCoord);
			}
			return list;
		}

		/// <summary>
		/// 寻路
		/// </summary>
		/// <returns>The path.</returns>
		/// <param name="start">Start.</param>
		/// <param name="end">End.</param>
		public static List<MapCoord> FindPath(MapCoord start,MapCoord end)
		{
			MapCoord corner = MapCoord.zero;
			int deltaX = end.x - start.x;
			int deltaY = end.y - start.y;
			int deltaSN = deltaX + deltaY;
			int deltaMul =  deltaX * deltaY;
			//对角线上 corner为0 不需要经过corner
			if(deltaMul > 0)
			{
				if(deltaX > 0)
				{
					//整体向东南移动
					corner = new MapCoord(start.x,end.y);
				}
				if(deltaX < 0)
				{
					//整体向西北移动
					corner = new MapCoord(end.x,start.y);
				}
			}

			//起始点不在同一条直线上 经过corner
			if(deltaMul < 0 && deltaSN != 0)
			{
				if(Mathf.Abs(deltaX) < Mathf.Abs(deltaY))
				{
					//竖向移动较多
					corner = new MapCoord(end.x,end.y - deltaSN);
				}
				else
				{
					//横向移动较多
					corner = new MapCoord(start.x + deltaSN,start.y);
				}
			}

			// The lock covers only the writes. Callers get the shared list, so they must copy it
			// before another call overwrites its entries.
			lock (findPath) {
				if (findPath.Count > 0) {
					findPath [0] = start;
					findPath [1] = corner;
					findPath [2] = end;
				} else {
					findPath.Add (start);                         
					findPath.Add (corner);                         
					findPath.Add (end);
				}
				return findPath;
			}
		}

        public void Clear()
        {
			// Empties each cell but keeps the objects in their slots for reuse.
			MapCellVO[,] arr = this.mapCells;
			int xlength = arr.GetLength(0);
			int zlength = arr.GetLength (1);
			for (int x = 0; x < xlength; x++) {
				for (int z = 0; z < zlength; z++) {
					MapCellVO mapCell = arr [x, z];
					if (mapCell != null) {
						mapCell.Clear ();
					}
				}
			}
            this.isMapCellsChanged = true;
        }

        public Dictionary<long, DrawLineVO> GetCurrentTerritory()
        {
            return territoryLib;
        }

        public Dictionary<long, DrawLineVO> UpdateTerritory()
        {
            if (this.isMapCellsChanged)
            {
                territoryLib.Clear();

				// Collects alliance building cells from the proxy's MapVO rather than from this
				// instance's own field.
				MapVO mapVO = MapProxy.Instance.MapVO;
				List<MapCellVO> cells = new List<MapCellVO> ();
				MapCellVO[,] arr = mapVO.cellPools;
				int xlength = arr.GetLength(0);
				int zlength = arr.GetLength (1);
				for (int x = 0; x < xlength; x++) {
					for (int z = 0; z < zlength; z++) {
						MapCellVO mapCell = arr [x, z];
						if (mapCell != null && mapCell.isAllianceBuilding)
						{
							cells.Add (mapCell);
						}
					}
				}
				cells.Sort (delegate(MapCellVO a, MapCellVO b) {
					// Buildings with no completion time (0 or less) sort as int.MaxValue, so they
					// come after every finished one.
					int create_done_time_a = a.building.create_done_time <= 0 ? int.MaxValue : a.building.create_done_time;
					int create_done_time_b = b.building.create_done_time <= 0 ? int.MaxValue : b.building.create_done_time;
					if (create_done_time_a > create_done_time_b) 
					{
						return 1;
					}
					else if (create_done_time_a == create_done_time_b) 
					{
						return 0;
					}
					else 
					{
						return -1;
					}
				});
				// Processed in ascending completion time, so an earlier building claims
				// overlapping coordinates first.
				foreach(MapCellVO cell in cells) {
					PickTerritory (cell);
				}

                isMapCellsChanged = false;
            }

            return territoryLib;
        }

		private void PickTerritory(MapCellVO cell)
		{
			List<MapCoord> centerCoords = MapCoord.GetCenterCoord (cell.worldx, cell.worldy, cell.building.r, false);
			filterList (centerCoords);
			// A duplicate obj_id replaces the earlier entry.
			territoryLib[cell.obj_id] = new DrawLineVO {vo=cell, mergeList=centerCoords};
		}

		//优先原则
		private void filterList(List<MapCoord> coords)
		{
			// Removes every coordinate already held by a building processed earlier in this pass.
			// Each compared pair is matched on x and y.
			foreach (KeyValuePair<long, DrawLineVO> kp in territoryLib)
			{
				List<MapCoord> claimedCoords = kp.Value.mergeList;
				foreach (MapCoord coord in claimedCoords) {
					coords.RemoveAll (c => {return (c.x == coord.x && c.y == coord.y);});
				}
			}
		}
    }
}
