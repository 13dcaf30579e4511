/*
 * Keeps one MarchLine object per march id in step with a march list from the server.
 * UpdateMarchLine is the entry point: it refreshes the lines it already has, creates lines for new
 * unfinished marches through AddMarchLine, and sends finished, unlisted or vanished marches to
 * RemoveMarch. RemoveMarch destroys a line at once, or first plays its attack when a visible march
 * has finished attacking a city, monster or campsite. fightingMarch holds the world positions of
 * attacks that are still playing, so a returning march that starts there stays hidden until that
 * attack's callback shows it again. ShowLine and HideLine handle one separate MarchLine outside
 * the dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class MarchLineContainer : MonoBehaviour
{
    #region variables
    /// <summary>
    /// Loaded lazily from Resources by LoadMarchLinePrefab and used for every MarchLine this
    /// component instantiates.
    /// </summary>
    private GameObject marchLinePrefab = null;
    private MarchLine _currentMarchLine;
    /// <summary>
    /// The single standalone line driven by ShowLine and HideLine; it is never stored in
    /// marchLineDic.
    /// </summary>
    private MarchLine marchLine;
    /// <summary>
    /// Keyed by obj_id. RemoveMarch takes an entry out of the dictionary at once, but its game
    /// object may live on until the attack animation calls back.
    /// </summary>
    public Dictionary<long, MarchLine> marchLineDic = new Dictionary<long, MarchLine>();
    /// <summary>
    /// World positions whose attack animation is still running. The same position can be added
    /// twice, and List.Remove drops only one copy each time.
    /// </summary>
    private List<Vector2> fightingMarch = new List<Vector2>();
    #endregion

    public MarchLine currentMarchLine
    {
        set { _currentMarchLine = value; }
        get { return _currentMarchLine; }
    }
    /// <summary>
    /// 创建行军线
    /// </summary>
    public void UpdateMarchLine(List<GKClient.MarchLineVO> list, MapLayout layout)
    {
        // Records every id in the incoming list, so the second pass can find dictionary entries
        // the server no longer sends.
        HashSet<long> hashSet = new HashSet<long>();
        //之前没有的
        foreach (GKClient.MarchLineVO marchline in list)
        {
            hashSet.Add(marchline.obj_id);
            if (marchLineDic.ContainsKey(marchline.obj_id))
            {
                // The new VO is stored before any removal, so RemoveMarch reads the latest
                // march_type and IsComplete state when it chooses whether to play an attack.
                marchLineDic[marchline.obj_id].marchline = marchline;
                if (marchline.IsComplete() || !MapProxy.Instance.marchLineLib.ContainsKey(marchline.obj_id))
                {
                    RemoveMarch(marchline.obj_id);
                }
            }
            else if (!marchline.IsComplete())
            {
                AddMarchLine(marchline, layout);
            }
        }
        //已经不存在的
        HashSet<long> removedHashSet = new HashSet<long>();
        // Ids are gathered first because RemoveMarch removes from marchLineDic, and changing a
        // Dictionary while enumerating it throws InvalidOperationException.
        foreach (KeyValuePair<long, MarchLine> kvp in marchLineDic)
        {
            if (!hashSet.Contains(kvp.Key))
            {
                removedHashSet.Add(kvp.Key);
            }
        }
        foreach (long obj_id in removedHashSet)
        {
            RemoveMarch(obj_id);
        }
    }
    /// <summary>
    /// 添加行军线
    /// </summary>
    private void AddMarchLine(GKClient.MarchLineVO marchline, MapLayout layout)
    {
        if (marchline != null)
        {
            // If the prefab can't be loaded, nothing is added and the id stays out of the
            // dictionary, so the next UpdateMarchLine tries again.
            LoadMarchLinePrefab();
            if (marchLinePrefab == null)
            {
                return;
            }
            marchLineDic[marchline.obj_id] = GameObject.Instantiate(marchLinePrefab).GetComponent<MarchLine>();
            marchLineDic[marchline.obj_id].transform.parent = this.transform;
            marchLineDic[marchline.obj_id].transform.Reset();
            marchLineDic[marchline.obj_id].Create(marchline, layout);
            marchLineDic[marchline.obj_id].gameObject.SetActive(true);
            MarchSubType lastMarchType = (MarchSubType)marchline.last_march_type;
            MarchSubType march_type = (MarchSubType)marchline.march_type;
            MapTypeConstants targetType = (MapTypeConstants)marchline.target_objtype;
            // Example: a march that attacked a MONSTER and now has march_type BACK starts at the
            // monster's world position. If that position is still in fightingMarch, the new line
            // is created hidden, and RemoveMarch's callback reactivates it when the attack
            // finishes.
            if (lastMarchType == MarchSubType.ATTACK && march_type == MarchSubType.BACK && (targetType == MapTypeConstants.CITY || targetType == MapTypeConstants.MONSTER || targetType == MapTypeConstants.CAMPSITE || targetType == MapTypeConstants.ALLIANCE_CAMPSITE))
            {
                Vector2 fightingArea = new Vector2(marchline.startWorldX, marchline.startWorldY);
                if (fightingMarch.Contains(fightingArea))
                {
                    marchLineDic[marchline.obj_id].gameObject.SetActive(false);
                }
            }
            HideMenu(marchline.obj_id, marchline.startX, marchline.startY);
        }
    }
    /// <summary>
    /// Does nothing until the first-time tutorial is complete. After that it closes the circle menu
    /// when MapProxy reports it open on the given tile or on this march id.
    /// </summary>
    private void HideMenu(long id, int localX, int localY)
    {
        if (PlayerProxy.Instance.FTEComplete)
        {
            if (MapProxy.Instance.IsSameMapMenu(localX, localY) || MapProxy.Instance.IsSameMapMarchLineMenu(id))
            {
                CircleMenuProxy.Instance.HideMenu();
            }
        }
    }
    /// <summary>
    /// 移除行军线
    /// </summary>
    public void RemoveMarch(long id)
    {
        // Unknown ids are ignored. AddMarchLine checks the start tile for the menu, but removal
        // checks the end tile.
        if (marchLineDic.ContainsKey(id))
        {
            MarchLine ml = marchLineDic[id];
            HideMenu(ml.marchline.obj_id, ml.marchline.endX, ml.marchline.endY);
            marchLineDic.Remove(id);
            MarchSubType empm = (MarchSubType)ml.marchline.march_type;
            MapTypeConstants mtc = (MapTypeConstants)ml.marchline.target_objtype;
            // Only a line that is active in the hierarchy and whose march is complete can play an
            // attack. Every other branch destroys the line immediately.
            if (ml.gameObject.activeInHierarchy && ml.marchline.IsComplete())
            {
                if (empm == MarchSubType.ATTACK || empm == MarchSubType.RALLY_ATTACK_MASTER || empm == MarchSubType.RALLY_ATTACK_DONE)
                {
                    if (mtc == MapTypeConstants.CITY || mtc == MapTypeConstants.MONSTER || mtc == MapTypeConstants.CAMPSITE || mtc == MapTypeConstants.ALLIANCE_CAMPSITE)
                    {
                        // The end position used as the key here matches the startWorld position
                        // that AddMarchLine checks for returning marches.
                        Vector2 fightingArea = new Vector2(ml.marchline.endWorldX, ml.marchline.endWorldY);
                        fightingMarch.Add(fightingArea);
                        if (mtc == MapTypeConstants.MONSTER)
                        {
                            ShowMonsterAttack(ml.marchline.startX, ml.marchline.startY, ml.marchline.endX, ml.marchline.endY);
                        }
                        // The last argument is true for city and campsite targets and false for
                        // monsters. The callback destroys the line, frees the position, and
                        // reactivates at most one hidden line starting there, because of the
                        // break.
                        ml.ShowAttack(delegate
                        {
                            if (mtc == MapTypeConstants.MONSTER)
                            {
                                ShowMonsterIdle(ml.marchline.startX, ml.marchline.endY, ml.marchline.endX, ml.marchline.endY);
                            }
                            GameObject.Destroy(ml.gameObject);
                            fightingMarch.Remove(fightingArea);
                            foreach (KeyValuePair<long, MarchLine> item in marchLineDic)
                            {
                                if (!item.Value.gameObject.activeSelf && item.Value.marchline.startWorldX == fightingArea.x && item.Value.marchline.startWorldY == fightingArea.y)
                                {
                                    item.Value.gameObject.SetActive(true);
                                    item.Value.setWalkingAnimation(mtc == MapTypeConstants.CITY || mtc == MapTypeConstants.CAMPSITE || mtc == MapTypeConstants.ALLIANCE_CAMPSITE);
                                    break;
                                }
                            }
                        }, mtc == MapTypeConstants.CITY || mtc == MapTypeConstants.CAMPSITE || mtc == MapTypeConstants.ALLIANCE_CAMPSITE);
                    }
                    else
                    {
                        GameObject.Destroy(ml.gameObject);
                    }
                }
                else
                {
                    GameObject.Destroy(ml.gameObject);
                }
            }
            else
            {
                GameObject.Destroy(ml.gameObject);
            }
        }
    }
    #region monster attack
    /// <summary>
    /// state 1 marks an attack and 0 marks idle. The signature matches Monster.ShowState, which
    /// treats 0 as idle.
    /// </summary>
    public delegate void AttackAction(int startX, int startY, int x, int y, int state);
    public event AttackAction AttackMonsterHandler;
    private void ShowMonsterAttack(int startX, int startY, int x, int y)
    {
        if (AttackMonsterHandler != null)
        {
            AttackMonsterHandler(startX, startY, x, y, 1);
        }
    }
    private void ShowMonsterIdle(int startX, int startY, int x, int y)
    {
        if (AttackMonsterHandler != null)
        {
            AttackMonsterHandler(startX, startY, x, y, 0);
        }
    }
    #endregion
    #region 显示已有行军线
    /// <summary>
    /// The standalone line is instantiated on the first call only, and later calls just reactivate
    /// the same instance.
    /// </summary>
    public void ShowLine(GKClient.MarchLineVO vo, MapLayout layout)
    {
        LoadMarchLinePrefab();
        if (marchLinePrefab == null)
        {
            return;
        }
        if (marchLine == null)
        {
            marchLine = GameObject.Instantiate(marchLinePrefab).GetComponent<MarchLine>();
            marchLine.transform.parent = this.transform;
            marchLine.transform.Reset();
        }
        marchLine.gameObject.SetActive(true);
    }
    public void HideLine()
    {
        if (marchLine != null)
        {
            marchLine.gameObject.SetActive(false);
        }
    }
    #endregion
    #region 加载行军线
    /// <summary>
    /// A failed load leaves the field null, so the next call tries Resources.Load again.
    /// </summary>
    private void LoadMarchLinePrefab()
    {
        if (marchLinePrefab == null)
        {
            marchLinePrefab = Resources.Load<GameObject>("Prefabs/Map/MarchLine");
        }
    }

    private void UnloadMarchLinePrefab()
    {
        if (marchLinePrefab != null)
        {
            GameObject.Destroy(marchLinePrefab);
        }
    }
    #endregion
}
