/*
 * Shows a tower with a single MeshRenderer inside the monster object's life cycle. Adding shows
 * the renderer; removing runs the base ready-remove step and hides the progress display;
 * destroying hides the renderer and returns the object to MapCache's pool. State changes from
 * SetMonsterState are ignored.
 */
using UnityEngine;
using GKClient;

/*
 * 塔防地图物体
 * 
 */
public class MapTowerObj : MapMonsterObj, IMapBaseObj, IMoveObj
{
    /// <summary>
    /// 怪
    /// </summary>
    public MeshRenderer tower;

    public MapTowerObj() : base()
    {
        
    }
    protected override void initAddMonster()
    {
        base.initAddMonster();
    }
    /// <summary>
    /// 创建怪
    /// </summary>
    protected override void AddMonster()
    {
        if (tower.gameObject.activeSelf == false)
        {
            tower.gameObject.SetActive(true);
        }
    }


    /// <summary>
    /// 隐藏怪
    /// </summary>
    protected override void RemoveMoster(bool isForce)
    {
        ReadyRemoveMonster(isForce);
        hideMonsterProgress();
    }

    protected override void DestroyMonster()
    {
        if (tower.gameObject.activeSelf)
        {
            tower.gameObject.SetActive(false);
        }
        MapCache.Instance.DeSpawn(this.transform);
    }

    public override void SetMonsterState(int startX, int startY, int state)
    {
    }

    /// <summary>
    /// Moves the tower at once along local z by height: state 1 raises it, state 0 lowers it, and
    /// other states do nothing. Two calls with state 1 stack, e.g. +20.
    /// </summary>
    public override void Move(int state, float time=0.3f, float height=10)
    {
        Vector3 pos = tower.transform.localPosition;
        if ( state == 1 )
        {
            tower.transform.localPosition = new Vector3( pos.x, pos.y, pos.z + height );
        }
        else if ( state == 0 )
        {
            tower.transform.localPosition = new Vector3( pos.x, pos.y, pos.z - height );
        }
    }



}
