/*
 * Draws a residence cell with a fixed tile texture and returns the object to MapCache on Hide.
 */
using SELSAVIO;
using GKClient;
using UnityEngine;

public class MapResideObj : MapRenderObj
{
    protected override void LayoutWithMove()
    {
        scale.x = 191;
        scale.z = 159.5f;
        // Raised tiles (moveState 1) keep their z; otherwise z is set to 0.2.
        pos.x = 6;
        if (moveState != 1)
        {
            pos.z = 0.2f;
        }
    }

    protected override void DisplayPath()
    {
        tilePath = "Textures/Map/map_reside/map_reside";       
    }

    public override void Hide()
    {
        base.Hide();
        MapCache.Instance.DeSpawn(transform);
    }
}
