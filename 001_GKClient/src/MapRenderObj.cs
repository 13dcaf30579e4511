/*
 * Base for flat map cells drawn as a textured tile mesh. Show stores the cell and the move state,
 * activates the object, then calls Layout and Display in that order. Layout copies the tile's
 * scale and position into fields, lets LayoutWithMove change them, and writes them back. Display
 * sets the tile name, has the subclass choose tilePath, and then loads the texture from that path.
 * Move and UpdateColor act directly on the tile.
 */
using SELSAVIO;
using GKClient;
using UnityEngine;

public abstract class MapRenderObj : MonoBehaviour, IMapBaseObj, IMoveObj
{
    public MeshRenderer tile;
    public MapCoord coord;
    public const string SHADER_NAME = "Mobile/Transparent/Vertex Color";
    protected MapCellVO vo;
    protected string tilePath;
    protected int moveState;
    protected Vector3 scale;
    protected Vector3 pos;

    public virtual void Show(MapCellVO vo, int moveState = -1)
    {
        this.moveState = moveState;
        this.vo = vo;
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        Layout();
        Display();
    }

    protected virtual void Layout()
    {
        // Rotation is reset on each Show because this object may be reused from an earlier cell.
        tile.transform.localRotation = Quaternion.Euler(Vector3.zero);
        scale = tile.transform.localScale;
        pos = tile.transform.localPosition;
        LayoutWithMove();
        tile.transform.localScale = scale;
        tile.transform.localPosition = pos;
    }

    protected virtual void LayoutWithMove()
    {
        
    }

    protected virtual void Display()
    {
        DisplayName();
        // DisplayPath must run before DisplayTexture, which reads the tilePath it sets.
        DisplayPath();
        DisplayTexture();
    }

    protected virtual void DisplayName()
    {
        tile.name = vo.type.ToString();
    }

    protected abstract void DisplayPath();

    protected virtual void DisplayTexture()
    {
        MapTypeConstants mapType = MapProxy.Instance.getMapTypeConstantsbyPath(tilePath);
        // Paths of the reside and four resource types get their material from setMapResMaterial;
        // any other path is loaded as the main texture.
        if (mapType == MapTypeConstants.RESIDE || mapType == MapTypeConstants.WOOD
       || mapType == MapTypeConstants.FOOD || mapType == MapTypeConstants.STONE
       || mapType == MapTypeConstants.ORE)
        {
            MapProxy.Instance.setMapResMaterial(tile.material, mapType);
        }
        else
        {
            MapProxy.Instance.setMainTexture(tile.material, tilePath);
        }
    }

    public virtual void UpdateColor(Color color)
    {
        tile.material.color = color;
    }

    public virtual void Hide()
    {
        // The this check covers a component that Unity has already destroyed, which compares equal
        // to null.
        if (this != null && gameObject != null)
        {
            gameObject.SetActive(false);
        }
    }

    public virtual void Move(int state, float time = 0.3f, float height = 10)
    {
        Vector3 currentPosition = tile.transform.localPosition;
        // State 1 raises the tile by height on z, state 0 lowers it, and any other value leaves it
        // alone.
        if (state == 1) 
        {
            tile.transform.localPosition = new Vector3(currentPosition.x, currentPosition.y, currentPosition.z + height);
        }
        else if (state == 0)            
        {
            tile.transform.localPosition = new Vector3(currentPosition.x, currentPosition.y, currentPosition.z - height);
        }
    }
}
