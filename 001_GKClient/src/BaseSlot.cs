/*
 * Keeps the child sprites of a slot and shows only those that belong to the texture tier of a
 * building level. It can also tint all of them with one color.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseSlot : MonoBehaviour
{
    public SpriteRenderer[] level1;
    public SpriteRenderer[] level2;
    public SpriteRenderer[] level3;
    public SpriteRenderer[] level4;

    SpriteRenderer[] rendererList;
    Dictionary<int, SpriteRenderer[]> dic;
    private void Awake()
    {
        // Inactive children are included, so tinting and level switching also reach sprites that
        // are hidden right now.
        rendererList = GetComponentsInChildren<SpriteRenderer>(true);
        dic = new Dictionary<int, SpriteRenderer[]>()
        {
            {1, level1},
            {2, level2},
            {3, level3},
            {4, level4}
        };
    }

    public void UpdateColor(Color color)
    {
        for (int i = 0; i < rendererList.Length; i++)
        {
            rendererList[i].material.color = color;
        }
    }
    
    //To change show lovel, other children's active set to false
    public void ShowLevel(int level)
    {
        int textureIndex = ResourceManager.Instance.GetCityBuildingTextureIndexByLevel(level);
        // The tier must be 1 to 4. Any other index has no entry in the dictionary, and the lookup
        // throws.
        SpriteRenderer[] renderers = dic[textureIndex];
        foreach (SpriteRenderer renderer in rendererList)
        {
            bool active = false;
            foreach (SpriteRenderer tmp in renderers)
            {
                // Sprites are matched by name, so any child that shares a name with a sprite of
                // the tier is shown as well.
                if (renderer.name == tmp.name)
                {
                    active = true;
                    break;
                }
            }
            renderer.gameObject.SetActive(active);
        }
    }
}
