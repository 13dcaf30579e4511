/*
 * Draws the minimap's view points. Each point places a flag on the MiniMapItem for its 80-unit
 * block and is written into the fog material as consecutive _View0, _View1 … vectors, closed by a
 * (0,0,0,1) entry. The counter i is shared: Show restarts it at 0 for all view points, and
 * ShowTower appends tower points after them or rewinds past them.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using System.Collections.Generic;

[Register(typeof(MiniMapMediator))]
[RequireComponent(typeof(__RegisterMediator))]
[ExecuteInEditMode]
public class MiniMap : MonoBehaviour {

    public MiniMapItem item;
    public GameObject content;
    public MeshRenderer fog;
    public GameObject resource;

    List<MiniMapItem> itemList;

    /// <summary>
    /// Index of the next _View slot, shared by Show, ShowTower and ShowViews.
    /// </summary>
    int i=0;
    int towerCount;
    bool showTower;

    public void Awake()
    {
        // itemList keeps the child order returned by GetComponentsInChildren, and ShowViews
        // indexes it directly.
        MiniMapItem[] items = content.GetComponentsInChildren<MiniMapItem>();
        itemList = new List<MiniMapItem>(items);

        resource.gameObject.SetActive(false);

    }

    public void Show()
    {
        List<MapViewPoint> views = MapFogProxy.Instance.GetAllViewPoints;
        i = 0;
        showTower = false;
        // Resetting showTower means the next ShowTower call appends towers instead of rewinding.
        ShowViews(views);
    }

    public void ShowTower()
    {
        if (showTower)
        {
            // Turning towers off rewinds i by the number of towers that were shown and ends the
            // views there. Their flags stay as they are.
            i = i-towerCount;
            fog.material.SetVector("_View" + i, new Vector4(0, 0, 0, 1));
            showTower = false;
        }
        else
        {
            List<MapViewPoint> views = MapFogProxy.Instance.GetViewPointByType(MapViewPointType.TOWER);
            towerCount = views.Count;
            ShowViews(views);
            showTower = true;
        }
    }

    void ShowViews(List<MapViewPoint> views)
    {
        foreach (MapViewPoint view in views)
        {

            // Example: view (170, 95) gives block 170/80*10 + 95/80 = 21 and in-block position
            // (10, 15).
            int pIndex = view.x / 80 * 10 + view.y / 80;

            int posx = view.x % 80;
            int posy = view.y % 80;

            itemList[pIndex].ShowTower(posx, posy);

            fog.material.SetVector("_View" + i, new Vector4(view.x, view.y, view.r));
            i++;
        }
        // The closing vector goes in the slot after the last written view.
        fog.material.SetVector("_View" + i, new Vector4(0, 0, 0, 1));
    }

    public void ShowRes()
    {
        resource.SetActive(!resource.activeInHierarchy);
    }
}
