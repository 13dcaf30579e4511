/*
 * Shows a map monster on a cell: its 3D model, plus an HP bar, name, level and countdown overlay.
 * Models are pooled by avatar in MonsterProxy.Instance.monsterDic. AddMonster takes a model from
 * that pool or loads one asynchronously, and gcMonster returns it to the pool. Show runs
 * initAddMonster, which adds the model and lays out the overlay. Hide goes through RemoveMoster
 * and ReadyRemoveMonster. Those either pool the model at once or mark the tile normal and wait
 * MONSTER_ATTACK_TIME before delayDestroyMonster runs. While that wait is pending,
 * isDelayRemoveMonster stops initAddMonster from adding a new model.
 */
using System.Collections.Generic;
using SELSAVIO;
using GKClient;
using UnityEngine;
public class MapMonsterObj : MonoBehaviour, IMapBaseObj, IMoveObj
{
    
    /// <summary>
    /// Seconds a dead monster's model stays on the map before delayDestroyMonster pools it.
    /// </summary>
    public const float MONSTER_ATTACK_TIME = 3.4f;
    public UIProgressBar monsterHP;
    
    public UILabel monsterName;
	
	
    public UILabel monsterCountDown;

    public UILabel lblMonsterLevel;

    public UISprite flag;
    /// <summary>
    /// Placeholder object shown while a model is being loaded; visibleMonster hides it again.
    /// </summary>
    public GameObject proxy;

    /// <summary>
    /// True between scheduling delayDestroyMonster and its run; it blocks initAddMonster and any
    /// immediate DestroyMonster.
    /// </summary>
    private bool isDelayRemoveMonster;
    private GameObject monsterOBJ;
    
    public UISprite monsterNameBg;
    
    public UISprite monsterHPBg;
    
    private UISprite monsterClock;

    /// <summary>
    /// Last monster id and type id that made ReadyRemoveMonster remove a living monster; a change
    /// in either counts as a new monster.
    /// </summary>
    private long preMonsterID;
    private int preMonsterTypeID;
    
    protected MapCellVO vo;

    private const int NAME_BG_WIDTH_MIN = 24;    

    public void Awake()
    {
        // Drops the HP background by 2 units and sets its height to 8, so the foreground fill is 8
        // - 4 = 4 units tall.
        Vector3 localPosition = monsterHPBg.transform.localPosition;
        localPosition.y -= 2;
        monsterHPBg.transform.localPosition = localPosition;
        monsterHPBg.height = 8;

        monsterHP.foregroundWidget.height = monsterHPBg.height - 4;

        localPosition = monsterCountDown.transform.localPosition;
        localPosition.z -= 3;
        monsterCountDown.transform.localPosition = localPosition;       
        monsterCountDown.color = ColorConstants.COST_WHITE_COLOR_TINT;
        monsterCountDown.effectColor = ColorConstants.COST_WHITE_COLOR_OUTLINE;

        // The clock icon is taken from the countdown label's children; setMonsterProgress
        // positions it and then hides it.
        monsterClock = monsterCountDown.GetComponentInChildren<UISprite>();

        if (flag.gameObject.activeSelf)
        {
            flag.gameObject.SetActive(false);
        }

        if (proxy != null && proxy.gameObject.activeSelf)
        {
            proxy.gameObject.SetActive(false);
        }
    }

    public void Show(MapCellVO vo, int moveState = -1)
    {
        this.vo = vo;
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        
        // The model and overlay are set up before the flag colour is chosen, because
        // setMonsterProgress is what turns the flag on for fog towers, and the check below needs
        // it active.
        initAddMonster();
        if (flag != null && flag.gameObject.activeInHierarchy)
        {
            if (vo.IsBySelfOccupy)
            {
                flag.spriteName = "common_green_p";
            }
            else if (vo.IsSameAlliance)
            {
                flag.spriteName = "common_blue_point";
            }
            else
            {
                flag.spriteName = "common_red_point";
            }
        }
        if (!vo.IsView && !vo.HaveDragonView)
        {
            hideMonsterProgress();
        }
    }

    protected virtual void initAddMonster()
    {
        // Skipped while a dead monster's delayed removal is pending; delayDestroyMonster calls
        // this again once the old model is pooled.
        if (!isDelayRemoveMonster)
        {
            AddMonster();
            showMonsterProgress();
            setMonsterProgress();
        }
    }

    protected virtual void AddMonster()
    {
        MonsterVO monsterVO = MonsterProxy.Instance.getMonster(vo.obj_id, vo.obj_typeid);
        bool isLoad = false;
        // An existing model is kept when its avatar matches the new monster; otherwise it goes
        // back to the pool and a matching one is fetched.
        if (!isMonsterNull())
        {  
            int avatar = monsterOBJ.GetComponent<Monster>().monsterVO.avatar;
            if (avatar != monsterVO.avatar)
            {
                gcMonster();
                isLoad = true;
            }
        }
        else
        {
            isLoad = true;
        }

        if (isLoad)
        {
            if (proxy != null && !proxy.gameObject.activeSelf)
            {
                proxy.gameObject.SetActive(true);
            }

            bool isSucess = false;
            int avatar = monsterVO.avatar;
            var monsterDic = MonsterProxy.Instance.monsterDic;
            
            // Reuses a pooled model for this avatar when the stack has one, avoiding a load.
            if (monsterDic.ContainsKey(avatar)) 
            {
                Stack<GameObject> monsterOBJs = monsterDic[avatar];
                if (monsterOBJs.Count > 0)
                {
                    monsterOBJ = monsterOBJs.Pop();
                    visibleMonster(monsterVO);
                    isSucess = true;
                }
            }
            if (!isSucess)
            {
                // No pooled model, so one is loaded and instantiated in the callback; the null
                // check skips it if this object was destroyed before the load finished.
                MonsterProxy.Instance.loadAvatarAnimator(avatar, this, null, obj =>
                {
                    if (gameObject != null)
                    {
                        monsterOBJ = Object.Instantiate(obj) as GameObject;
                        visibleMonster(monsterVO);
                    }
                });
            }
        }
    }

    private void visibleMonster(MonsterVO monsterVO)
    {
        monsterOBJ.SetActive(true);
        
        // Parents the model under this cell object and resets its local transform so it sits at
        // the cell's origin.
        monsterOBJ.transform.parent = transform;
        monsterOBJ.transform.Reset();

        monsterOBJ.GetComponent<Monster>().monsterVO = monsterVO;
        if (proxy != null)
        {
            proxy.gameObject.SetActive(false);
        }
    }

    private void showMonsterProgress()
    {
     
        // The HP bar's parent is activated as well, since hideMonsterProgress never deactivates it
        // and it may start inactive.
        if (!monsterHP.transform.parent.gameObject.activeSelf)
        {
            monsterHP.transform.parent.gameObject.SetActive(true);
        }

        if (!monsterHP.gameObject.activeSelf)
        {
            monsterHP.gameObject.SetActive(true);
        }

        if (!monsterName.gameObject.activeSelf)
        {
            monsterName.gameObject.SetActive(true);
        }

        if (!monsterCountDown.gameObject.activeSelf)
        {
            monsterCountDown.gameObject.SetActive(true);
        }
        
        if (!lblMonsterLevel.gameObject.activeSelf)
        {
            lblMonsterLevel.gameObject.SetActive(true);
        }   
    }

    public virtual void setMonsterProgress()
    {
        // Returns without touching the labels when there is no cell or the type id is not
        // positive.
        if (vo == null || vo.obj_typeid <= 0)
        {
            return;
        }
        MonsterVO monsterVO = MonsterProxy.Instance.getMonster(vo.obj_id, vo.obj_typeid);
        if (monsterVO.isFogTower)
        {
            monsterName.text = vo.playerName;
            if (vo.isSelfTower)
            {
                monsterName.color = new Color(143 / 255f, 175 / 255f, 193 / 255f);
                monsterName.effectColor = new Color(7 / 255f, 27 / 255f, 39 / 255f);
            }
            else if (vo.IsSameAlliance)
            {
                monsterName.color = ColorConstants.COST_GREEN_COLOR_TINT;
                monsterName.effectColor = ColorConstants.COST_GREEN_COLOR_OUTLINE;
            }
            else
            {
                monsterName.color = ColorConstants.COST_RED_COLOR_TINT;
                monsterName.effectColor = ColorConstants.COST_RED_COLOR_OUTLINE;
            }
            
        }
        else
        {
            monsterName.text = monsterVO.name;
            monsterName.color = new Color(143 / 255f, 175 / 255f, 193 / 255f);
            monsterName.effectColor = new Color(7 / 255f, 27 / 255f, 39 / 255f);
        }

        // Background width = flag + name + 48; for example, a 60-wide name and 20-wide flag give
        // 128, an HP background of 108, and a level label 64 + 5 left of the name's x.
        int monsterNameWidth = monsterName.width;
        int flagWidth = 0;
        // The flag shows for fog towers and hides for common monsters; for other monster types it
        // keeps its current state, but its width is not counted.
        if (monsterVO.isFogTower)
        {
            flag.gameObject.SetActive(true);
            flagWidth = flag.width;
        }
        else if(monsterVO.type == MonsterConstants.COMMON_MONSTER)
        {
            flag.gameObject.SetActive(false);
            flagWidth = 0;
        }
        // Without a name background, only the name is set and all layout below is skipped.
        if (monsterNameBg == null) return;
        monsterNameBg.width = flagWidth + monsterNameWidth + 48;
        monsterHPBg.width = monsterNameBg.width - 20;
        lblMonsterLevel.text = monsterVO.level.ToString();
        Vector3 localPosition = monsterName.transform.localPosition;
        float localx = localPosition.x - (monsterNameBg.width >> 1) - 5;
        localPosition = lblMonsterLevel.transform.localPosition;
        localPosition.x = localx;
        lblMonsterLevel.transform.localPosition = localPosition;
        // Fill fraction is current hp over maxHP, so 500 of 2000 gives 0.25.
        monsterHP.value = (float)(vo.extraInfo).hp / (float)(monsterVO.maxHP);
        // The HP bar is aligned to the background centre, then moved left by half the background
        // width minus 3 to its left edge; with a 108-wide background that is 51 units, and the
        // fill is 102 wide. It is also raised on z by half the fill height.
        monsterHP.foregroundWidget.width = monsterHPBg.width - 6;
        monsterHP.transform.position = monsterHPBg.transform.position;
        localPosition = monsterHP.transform.localPosition;
        localPosition.x = localPosition.x - ((monsterHPBg.width >> 1) - 3);
        localPosition.z = localPosition.z + (monsterHP.foregroundWidget.height >> 1);
        monsterHP.transform.localPosition = localPosition;       
        
        monsterCountDown.text = Formatter.FormatTime(monsterVO.getLeftTime((vo.extraInfo).start_time, (vo.extraInfo).end_time));
        if (monsterClock != null)
        {
            localPosition = monsterClock.transform.localPosition;
            // The clock is placed at the left edge of the countdown label, half its width from
            // centre, and then hidden.
            localPosition.x = -(monsterCountDown.width >> 1);
            monsterClock.transform.localPosition = localPosition;
            monsterClock.gameObject.SetActive(false);
        }

        if (flag != null && flag.gameObject.activeInHierarchy)
        {
            localPosition = flag.transform.localPosition;
            // Places the flag inside the left edge of the name background, its own width plus 6
            // units in from that edge.
            localPosition.x = -(monsterNameBg.width >> 1) + flag.width + 6;
            flag.transform.localPosition = localPosition;
        }
    }

    /// <summary>
    /// Leaves the HP bar's parent active; showMonsterProgress reactivates the children.
    /// </summary>
    protected virtual void hideMonsterProgress()
    {
        if (monsterHP.gameObject.activeSelf)
        {
            monsterHP.gameObject.SetActive(false);
        }
        if (monsterName.gameObject.activeSelf)
        {
            monsterName.gameObject.SetActive(false);
        }
        if (monsterCountDown.gameObject.activeSelf)
        {
            monsterCountDown.gameObject.SetActive(false);
        }
        if (lblMonsterLevel.gameObject.activeSelf)
        {
            lblMonsterLevel.gameObject.SetActive(false);
        }
    }

    protected virtual void RemoveMoster(bool isForce)
    {
        // Model removal rules run only when a model is attached; the overlay, proxy and this
        // object are hidden in every case.
        if (!isMonsterNull())
        {
            ReadyRemoveMonster(isForce);
        }
        hideMonsterProgress();
        if (proxy != null && proxy.gameObject.activeSelf)
        {
            proxy.gameObject.SetActive(false);
        }
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    protected virtual void ReadyRemoveMonster(bool isForce)
    {
        bool isReady = false;
        // Without force, a living monster is removed only if the cell now holds a different id or
        // type id, and that pair is recorded. A dead monster is always removed, and so is any cell
        // that is not a monster. A same, living monster keeps its model attached for the next
        // Show.
        if (!isForce)
        {
            if (vo.obj_type == (int)MapTypeConstants.MONSTER)
            {
                if (MonsterProxy.Instance.isMonsterDeath(vo.obj_type, vo.extraInfo.hp))
                {
                    isReady = true;
                }
                else if (preMonsterID != vo.obj_id || preMonsterTypeID != vo.obj_typeid)
                {
                    preMonsterID = vo.obj_id;
                    preMonsterTypeID = vo.obj_typeid;
                    isReady = true;
                }
            }
            else 
            {
                isReady = true;
            }
        }
        if (isReady || isForce)
        {
            // A dead monster turns the tile normal and has its model kept for MONSTER_ATTACK_TIME
            // seconds. Any earlier pending timer is cancelled first so only one delayed destroy
            // runs. A living monster is destroyed now unless a delayed removal is already waiting.
            if (MonsterProxy.Instance.isMonsterDeath(vo.obj_type, vo.extraInfo.hp))
            {
                vo.ToNormalTile();
                isDelayRemoveMonster = true;
                if (IsInvoking("delayDestroyMonster"))
                {
                    CancelInvoke("delayDestroyMonster");
                }
                Invoke("delayDestroyMonster", MONSTER_ATTACK_TIME);
            }
            else if (!isDelayRemoveMonster)
            {
                DestroyMonster();
            }
        }
    }

    /// <summary>
    /// Returns the model to the pool and hands this cell object back to MapCache.
    /// </summary>
    protected virtual void DestroyMonster()
    {
        if (isMonsterNull())
        {
            return;
        }
        gcMonster();
        MapCache.Instance.DeSpawn(transform);
    }

    protected virtual void delayDestroyMonster()
    {
        // Unity reports a destroyed object as null, so a timer that fires after destruction does
        // nothing.
        if (gameObject == null)
        {   
            return;
        }
        DestroyMonster();
        isDelayRemoveMonster = false;
        // After the delayed removal, a model is added again only if the cell still holds a monster
        // and this object is still active in the scene.
        if (vo.obj_type == (int)MapTypeConstants.MONSTER && gameObject.activeInHierarchy)
        {
            initAddMonster();
        }
    }

    public virtual void SetMonsterState(int startX, int startY, int state)
    {
        if (!isMonsterNull())
        {
            monsterOBJ.GetComponent<Monster>().ShowState(startX, startY, vo.localX, vo.localY, state);
        }
    }

    public void Hide()
    {
        RemoveMoster(false);
    }

    public void Hide(bool isForce)
    {
        RemoveMoster(isForce);
    }

    public virtual void Move(int state, float time = 0.3f, float height = 10)
    {
        if (isMonsterNull())
        {
            return;
        }
        Vector3 currentPosition = monsterOBJ.transform.localPosition;
        // State 1 raises the model by height on z and plays the click animation; state 0 lowers it
        // by the same amount; other values do nothing.
        if (state == 1)
        {
            monsterOBJ.transform.localPosition = new Vector3(currentPosition.x, currentPosition.y, currentPosition.z + height);
            PlayOnMove();
        }
        else if (state == 0) 
        {
            monsterOBJ.transform.localPosition = new Vector3(currentPosition.x, currentPosition.y, currentPosition.z - height);
        }
    }

    public virtual void PlayOnMove()
    {
        monsterOBJ.GetComponent<Monster>().animator.SetTrigger("click");
    }

    private void gcMonster()
    {
        var monsterDic = MonsterProxy.Instance.monsterDic;
        Monster monster = monsterOBJ.GetComponent<Monster>();
        int avatar = monster.monsterVO.avatar;
        // The model is reparented to the map before it is deactivated, so it survives the cell
        // object being despawned. It is pushed onto its avatar's stack, and the stack is created
        // on first use.
        monsterOBJ.transform.parent = MainGame.Instance.map.transform;
        monsterOBJ.SetActive(false);
        if (monsterDic.ContainsKey(avatar))
        {
            Stack<GameObject> monsterOBJs = monsterDic[avatar];
            monsterOBJs.Push(monsterOBJ);
        }
        else
        {
            Stack<GameObject> monsterOBJs = new Stack<GameObject>();
            monsterOBJs.Push(monsterOBJ);
            monsterDic.Add(avatar, monsterOBJs);
        }
        // Clearing the reference makes isMonsterNull true, so later removal and move calls skip
        // this model.
        monsterOBJ = null;
    }

    private bool isMonsterNull()
    {
        return monsterOBJ == null;
    }

}
