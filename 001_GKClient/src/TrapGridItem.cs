/*
 * Builds one row of the trap list: a level heading plus a grid of TrapCellItem children, four per
 * line, for traps that share a level. SetData stores the busy worker and the traps, then calls
 * SetGridCell. SetGridCell places and binds the cells and passes the worker on, so the trap being
 * built can show its effect.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SELSAVIO.I18N;

public class TrapGridItem : ViewListItem {

    public static string TypeName = "TrapGridItem";

    public UILabel lblLevel;

    public TrapCellItem trapCellItemPrefabs;

    [SerializeField]
    public Int32 _CellWidth;

    [SerializeField]
    public Int32 _CellHeight;

    private List<GKClient.TroopVO> _trapsList;
    private List<TrapCellItem> _cellList = new List<TrapCellItem>();

    private GKClient.Worker worker;

    public override string Type
    {
        get
        {
            return TypeName;
        }
    }

    public void SetData(GKClient.Worker worker, List<GKClient.TroopVO> trapsList)
    {
        this.worker = worker;
        _trapsList = trapsList;
        // The heading takes its level from the first trap, so the list must hold at least one
        // entry.
        lblLevel.text = string.Format(I18n.T("common.traplevel"), _trapsList[0].Level.ToString());
        //在这里拿到的数据就是按照level分类的陷阱列表，在下面具体创建每个trap的cell
        SetGridCell();
    }

    //用来设置每行具体的陷阱的GridCell
    public void SetGridCell()
    {
        if(_trapsList == null) return;
        // index is both the position in the trap list and the grid slot used to place the cell.
        int index = 0;
        // Cells are created on the first bind; later binds reuse them by index, add cells when
        // the list is longer and hide the cells left over when it is shorter.
        if (_cellList.Count == 0)
        {
            foreach (var trap in _trapsList)
            {
                var gridCell = (GameObject.Instantiate(trapCellItemPrefabs) as TrapCellItem);
                gridCell.transform.parent = transform;
                gridCell.transform.localScale = Vector3.one;
                //TrapCellItem 的宽度为_CellWidth，高为_CellHeight,偏移40为整体右偏移40
                gridCell.transform.localPosition = new Vector3(index % 4 * _CellWidth + _CellWidth / 2 + 40, -(index / 4) * _CellHeight - _CellHeight / 2-50, 0);
                gridCell.SetData(worker, trap);
                _cellList.Add(gridCell);
                index++;
            }
        }
        else
        {
            foreach (var trap in _trapsList)
            {
                TrapCellItem gridCell;
                if (index < _cellList.Count)
                {
                    gridCell = _cellList[index];
                }
                else
                {
                    gridCell = (GameObject.Instantiate(trapCellItemPrefabs) as TrapCellItem);
                    gridCell.transform.parent = transform;
                    gridCell.transform.localScale = Vector3.one;
                    // Column is index % 4 and row is index / 4; with a 120 by 150 cell, index 5 is
                    // column 1, row 1, so x = 120 + 60 + 40 = 220 and y = -150 - 75 - 50 = -275.
                    gridCell.transform.localPosition = new Vector3(index % 4 * _CellWidth + _CellWidth / 2 + 40, -(index / 4) * _CellHeight - _CellHeight / 2-50, 0);
                    _cellList.Add(gridCell);
                }
                // A reused cell may have been hidden by an earlier, shorter bind, so it is
                // switched back on.
                gridCell.gameObject.SetActive(true);
                gridCell.SetData(worker, trap);
                index++;
            }
            for (int i = index; i < _cellList.Count; i++)
            {
                _cellList[i].gameObject.SetActive(false);
            }
        }
    }
}
