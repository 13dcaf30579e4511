/*
 * Passes a jagged int array of drops under a caller-chosen name such as MAP_DROP.
 */
using UnityEngine;
using SELSAVIO.MVC;
using GKClient;

public class MapDropNotication : Notification
{
    public const string MAP_DROP = "map_drop";
    public int[][] drops;
    public MapDropNotication(string notiName,int[][] drops)
        : base(notiName)
    {
        this.drops = drops;
    }
}
