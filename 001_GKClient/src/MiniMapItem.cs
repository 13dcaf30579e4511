/*
 * Places flag textures on one 80-unit minimap block. The first ShowTower reuses the template tile
 * itself, later new positions get clones, and each position is keyed as "x_y" so repeated calls
 * move no new flags.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class MiniMapItem : MonoBehaviour {

    public UISprite[] roads;
    public UISprite[] sprites;
    public GameObject tiles;
    public UITexture tile;

    public int tileWidth = 160;
    public int tileHeight = 160;

    Dictionary<string, UITexture> tileLib = new Dictionary<string, UITexture>();

    public void Awake()
    {
        // The first sprite and the template tile start hidden. ShowTower reveals the template, and
        // Show reveals the sprite.
        sprites[0].gameObject.SetActive(false);
        tile.gameObject.SetActive(false);
        tile.pivot = UIWidget.Pivot.Center;
    }

    public void ShowTower(int x, int y)
    {
        UITexture flag = null;
        if (tileLib.Count == 0)
        {
            tile.gameObject.SetActive(true);
            tile.mainTexture = Resources.Load<Texture2D>("Textures/Map/flag");
            tile.transform.localScale = new Vector3(2, 2, 2);
            // The empty string forces string concatenation: (10, 15) gives the key "10_15".
            tileLib.Add(x + "" + "_" + y, tile);
            flag = tile;
        }
        else
        {
            if (tileLib.ContainsKey(x + "" + "_" + y))
            {
                flag = tileLib[x + "" + "_" + y];
            }
            else
            {
                // Clones are parented beside the tiles object, not under it.
                flag = GameObject.Instantiate(tile) as UITexture;
                flag.transform.parent = tiles.transform.parent;
                flag.transform.localScale = new Vector3(2, 2, 2);
                tileLib.Add(x + "" + "_" + y, flag);
            }

        }

        // Coordinates are doubled and y is negated: (10, 15) ends at local (20, -30, 0).
        flag.transform.localPosition = new Vector3(x * 2, -y * 2, 0);
    }

    public void Show()
    {
        sprites[0].gameObject.SetActive(true);
        sprites[0].color = Color.red;
    }
}
