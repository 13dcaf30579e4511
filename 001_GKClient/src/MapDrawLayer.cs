/*
 * Draws the outlines on the world map: each city's territory together with the same alliance's
 * non-city territories that touch it, the rest of those territories as outlines of their own, and
 * the buying range of each merchant station. DrawData builds the list of outlines, MergeTerritory
 * and CheckLeft grow coordinate lists by joining touching ones, and IsIntersect is the touch test.
 * UpdateDrawLine keeps one DrawLine object per cell obj_id in step with that list, creating,
 * redrawing and destroying lines. The merging appends coordinates into the mergeList of the
 * entries held in territoryLib itself.
 */
using UnityEngine;
using GK.Hex;
using GKClient;
using System.Collections.Generic;
using SELSAVIO.I18N;

/// <summary>
/// One outline to draw: its cell, whose obj_id keys the line, and the map coordinates it covers.
/// </summary>
public class DrawLineVO
{
    public MapCellVO vo;
    public List<MapCoord> mergeList;
}

public class MapDrawLayer : MonoBehaviour
{
    public HexLayer hexLayer;
    private GameObject drawLinePrefab;
    /// <summary>
    /// Live outlines keyed by the obj_id of their cell; UpdateDrawLine adds and removes entries.
    /// </summary>
    public Dictionary<long, DrawLine> drawLineDic = new Dictionary<long, DrawLine>();
    private List<DrawLineVO> drawDataList = new List<DrawLineVO>();
    /// <summary>
    /// Set from MapVO.UpdateTerritory on each DrawData; MergeTerritory reads it for the same
    /// alliance's non-city entries.
    /// </summary>
    private Dictionary<long, DrawLineVO> territoryLib;

    public void DrawData()
    {
        // 绘制建筑范围
        MapVO mapVo = MapProxy.Instance.MapVO;
        territoryLib = mapVo.UpdateTerritory();
        drawDataList.Clear();
        foreach (var vo in territoryLib)
        {
            // Only city territories are added directly; non-city ones reach the list through
            // MergeTerritory, either inside a city's coordinates or as their own outline.
            if (vo.Value.vo.building.IsCity)
            {
                MergeTerritory(vo.Value, drawDataList);
                drawDataList.Add(vo.Value);
            }
        }

        // 绘制商人徽记范围
        MapCellVO cell;
        var pools = mapVo.cellPools;
        var poolX = pools.GetLength(0);
        var poolY = pools.GetLength(1);

        for (int x = 0; x < poolX; x++)
        {
            for (int y = 0; y < poolY; y++)
            {
                cell = pools[x, y];
                if (cell != null)
                {
                    if (cell.IsMapMerchantStation)
                    {
                        DrawLineVO vo = new DrawLineVO();
                        vo.vo = cell;
                        // A merchant station's outline is the hex area within its buying radius
                        // around its cell.
                        vo.mergeList = MapCoord.GetCenterCoord(cell.worldx, cell.worldy, cell.merchant.buyRadius, true);
                        drawDataList.Add(vo);
                    }
                }
            }
        }

        UpdateDrawLine(drawDataList);
    }

    /// <summary>
    /// 合并领土，所有的主城领土分别独立挨个的从自己向周围扩散合并领土
    /// 最后把不在领土范围内的中心点推进去画线列表
    /// 
    /// 新方案：每一个主城自己找一下跟自己相连的，设置flag，最终把所有flag都设置了再购坐下一个主城
    /// </summary>
    /// <param name="vo"></param>
    /// <param name="drawList"></param>
    private void MergeTerritory(DrawLineVO vo, List<DrawLineVO> drawList)
    {
        // 获取非主城建筑领地的联盟领土数组
        List<DrawLineVO> singleList = new List<DrawLineVO>();
        foreach (var entry in territoryLib)
        {
            // A non-city territory that touches the city's coordinates, as grown so far, joins
            // them at once. One that touches only a territory joined later is left to CheckLeft,
            // which still joins its group to the city.
            if(!entry.Value.vo.building.IsCity && entry.Value.vo.alliance_id == vo.vo.alliance_id)
            {
                if (IsIntersect(vo.mergeList, entry.Value.mergeList))
                {
                    vo.mergeList.AddRange(entry.Value.mergeList);
                }
                else
                {
                    singleList.Add(entry.Value);
                }
            }
        }

        // Indices of singleList already taken into a group; each unflagged index starts a new
        // group through CheckLeft.
        List<int> iteraList = new List<int>();
        for (int i = 0; i < singleList.Count; ++i)
        {
            if (iteraList.FindIndex((f) => { return f == i; }) < 0)
            {
                iteraList.Add(i);
                CheckLeft(vo, singleList, i, iteraList, drawList);
            }
        }
    }

    /// <summary>
    /// Grows singleList[index] by each unflagged entry that touches it, flagging the joined ones,
    /// and repeats until a pass joins nothing. Example: entries A, C, B where A touches B and B
    /// touches C. The first pass from A skips C and joins B, the second joins C to A+B, and the
    /// third finds no key left and settles the group.
    /// </summary>
    private void CheckLeft(DrawLineVO vo, List<DrawLineVO> singleList, int index, List<int> flags, List<DrawLineVO> drawList)
    {
        int noneCount = 0;

        Dictionary<int, bool> keys = new Dictionary<int, bool>();
        for (int i = 0; i < singleList.Count; ++i)
        {
            if (flags.FindIndex((f) => { return f == i; }) < 0)
            {
                keys[i] = false;
            }
        }

        var keyList = new List<int>(keys.Keys);
        foreach(int key in keyList)
        {
            if (!keys[key])
            {
                if (IsIntersect(singleList[index].mergeList, singleList[key].mergeList))
                {
                    singleList[index].mergeList.AddRange(singleList[key].mergeList);
                    flags.Add(key);
                    keys[key] = true;
                }
                else
                {
                    noneCount ++;
                }
            }
        }

        // noneCount equals keys.Count only when this pass joined nothing, including when no
        // unflagged entry is left.
        if (noneCount == keys.Count)
        {
            if (IsIntersect(vo.mergeList, singleList[index].mergeList))
            {
                vo.mergeList.AddRange(singleList[index].mergeList);
            }
            else
            {
                drawList.Add(singleList[index]);
            }
        }
        else
        {
            // The group grew, so entries skipped earlier in this pass may now touch it.
            CheckLeft(vo, singleList, index, flags, drawList);
        }
    }

    /// <summary>
    /// 是否相交
    /// </summary>
    /// <param name="aList"></param>
    /// <param name="bList"></param>
    /// <returns></returns>
    private bool IsIntersect(List<MapCoord> aList, List<MapCoord> bList)
    {
        // Touching means some cell of bList is one of the six hex neighbours of a cell of aList,
        // compared in odd-r offset coordinates; a cell shared by both lists does not count by
        // itself. The cost grows with the product of both list lengths.
        foreach (MapCoord item in aList)
        {
            for (int d = 0; d < 6; d++)
            {
                Hex hex = item.HexCoord.Neighbor(d);
                Vector2 coord = OffsetCoord.CubeToOdd_r(hex.q, hex.r);
                int dx = (int)coord.x;
                int dy = (int)coord.y;
                if (bList.FindIndex((c) => { return c.x == dx && c.y == dy; }) >= 0)
                    return true;
            }
        }
        return false;
    }

    private void UpdateDrawLine(List<DrawLineVO> list)
    {
        HashSet<long> set = new HashSet<long>();
        foreach (DrawLineVO drawData in list)
        {
            // Outlines whose cell has a negative local coordinate are skipped, so any existing
            // line for that cell is removed below.
            if (drawData.vo.localX >= 0 && drawData.vo.localY >= 0)
            {
                set.Add(drawData.vo.obj_id);
                if (drawLineDic.ContainsKey(drawData.vo.obj_id))
                {
                    drawLineDic[drawData.vo.obj_id].Draw(drawData);
                }
                else
                {
                    AddDrawLine(drawData);
                }
            }
        }
        // Ids are gathered first because removing from drawLineDic while enumerating it would
        // throw.
        HashSet<long> removeHashSet = new HashSet<long>();
        foreach (var item in drawLineDic)
        {
            if (!set.Contains(item.Key))
            {
                removeHashSet.Add(item.Key);
            }
        }
        foreach (long id in removeHashSet)
        {
            RemoveDrawLine(id);
        }
    }

    private void AddDrawLine(DrawLineVO drawData)
    {
        LoadDrawLinePrefab();

        // Without the prefab no line is made; the id stays out of drawLineDic, so the next
        // UpdateDrawLine tries again.
        if (drawLinePrefab == null)
        {
            return;
        }

        drawLineDic[drawData.vo.obj_id] = GameObject.Instantiate(drawLinePrefab).GetComponent<DrawLine>();
        drawLineDic[drawData.vo.obj_id].transform.parent = this.transform;
        drawLineDic[drawData.vo.obj_id].transform.Reset();
        drawLineDic[drawData.vo.obj_id].gameObject.SetActive(true);

        drawLineDic[drawData.vo.obj_id].Draw(drawData);
    }

    private void RemoveDrawLine(long id)
    {
        if (drawLineDic.ContainsKey(id))
        {
            DrawLine line = drawLineDic[id];
            drawLineDic.Remove(id);
            Destroy(line.gameObject);
        }
    }

    private void LoadDrawLinePrefab()
    {
        // Cached after the first successful load; a failed load is retried on the next call.
        if (drawLinePrefab == null)
        {
            drawLinePrefab = Resources.Load<GameObject>("Prefabs/Map/DrawLine");
        }
    }
}
