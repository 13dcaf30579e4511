/*
 * Holds a tile MeshRenderer reference for one minimap tile.
 */
using UnityEngine;
using System.Collections.Generic;

public class MiniMapTile : MonoBehaviour
{

    public MeshRenderer tile;
    List<MeshRenderer> tiles;

    public void Awake()
    {
    }

}
