/*
 * Small map dialog that shows a cell's coordinates. It raises OnAttackHandler with that cell when
 * attack is pressed.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using GKClient;
using System;
using UnityEngine;

/// <summary>
/// 地图对话框
/// </summary>
[ContentID("map_dialog")]
[RegisterAttribute(typeof(MapDialogMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class MapDialog : GKContent
{
    public UILabel lblCoord;

    MapCellVO cell;
    public void SetData(object data)
    {
        cell = data as MapCellVO;
        lblCoord.text = "X: " + cell.localX + " Y: " + cell.localY;
    }

    public event Action<MapCellVO> OnAttackHandler;

    /// <summary>
    /// Sends the cell stored by the last SetData call, so SetData must run first.
    /// </summary>
    public void OnAttack()
    {
        if (OnAttackHandler != null)
        {
            OnAttackHandler(cell);
        }
    }
}
