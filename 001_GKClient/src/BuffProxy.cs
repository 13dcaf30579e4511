/*
 * Keeps the player's buffs, the static buff definitions grouped by subtype, and a list of
 * countdown workers, and keeps PropertyProxy effects in step with server buff updates. Server data
 * enters through SeedPlayerBuffs or changeBuff. These merge by sub type, remove the old effect,
 * add the new one and notify when a visible field changed. SeedGdsBuffs must run before the
 * definition lookups return anything. setBuffWorkers creates, updates or removes workers from
 * BuffVOs, CheckWorkers retires finished ones, and retired workers are reused through a capped
 * stack.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using UnityEngine;
using System.Linq;
using GKClient;
using GKServer;

public class BuffProxy : SELSAVIO.MVC.Proxy
{
    public const string NAME = "BuffProxy";
    /// <summary>
    /// Target size of the worker pool: the list overload of SeedPlayerBuffs pushes this many fresh
    /// workers, and removeBuffWorker returns a worker to the pool only while the pool holds fewer.
    /// </summary>
    private const int CACHE_MAX = 8;
    /// <summary>
    /// Built once on first need in CheckWorkers, then the same notification object is sent on every
    /// later call.
    /// </summary>
    private DefaultNotication doingBuffWorker;
    private List<BuffVO> __playBuffs;
    private Dictionary<int, List<BuffGDS>> __gdsBuffs;
    private List<Worker> __workers;
    private Stack<Worker> __workerCache;

    public BuffProxy() : base(NAME, null)
    {
    }

    public override void OnRegister()
    {
    }

    public override void OnRemove()
    {
    }

    public static BuffProxy Instance
    {
        get
        {
            return SELSAVIO.MVC.Facade.Instance.RetrieveProxy(NAME) as BuffProxy;
        }
    }

    /// <summary>
    /// This and the three getters below create their collection on first access, so callers never
    /// see null.
    /// </summary>
    private List<BuffVO> _playBuffs
    {
        get
        {
            if (__playBuffs == null)
            {
                __playBuffs = new List<BuffVO>();
            }
            return __playBuffs;
        }
    }

    private Dictionary<int, List<BuffGDS>> _gdsBuffs
    {
        get
        {
            if (__gdsBuffs == null)
            {
                __gdsBuffs = new Dictionary<int, List<BuffGDS>>();
            }
            return __gdsBuffs;
        }
    }

    private List<Worker> _workers
    {
        get
        {
            if (__workers == null)
            {
                __workers = new List<Worker>();
            }
            return __workers;
        }
    }

    private Stack<Worker> _workerCache
    {
        get
        {
            if (__workerCache == null)
            {
                __workerCache = new Stack<Worker>(CACHE_MAX);
            }
            return __workerCache;
        }
    }

    // seed player buffs
    public void SeedPlayerBuffs(List<ApiBuffVO> datas)
    {
        if (datas == null)
        {
            return;
        }
        foreach (var data in datas)
        {
            this.SeedPlayerBuffs(data);
        }
        // The Stack constructor's capacity is only an initial size, so each call of this method
        // adds eight more workers, whatever the pool already holds.
        for (int i = 0; i < CACHE_MAX; i++)
        {
            _workerCache.Push(new Worker());
        }
    }

    // update from server : {"push":[{"Class":"BuffVO","data":{...}}]}
    public BuffVO SeedPlayerBuffs(ApiBuffVO pair)
    {
        if (pair == null)
        {
            return null;
        }

        BuffVO newBuff = null;
        // There is at most one BuffVO per sub type: an update for a known sub type replaces its
        // ApiBuffVO in place instead of adding a second entry.
        var buff = _playBuffs.Find(b => b.subType == pair.sub_type);
        ApiBuffVO oldApiBuffVO = null;
        if (buff == null)
        {
            newBuff = new BuffVO(pair);
            _playBuffs.Add(newBuff);
        }
        else
        {
            newBuff = buff;
            // The old data is cloned before it is overwritten, so its buff_id and status can still
            // be used below to remove the old effect and to decide on the notification.
            oldApiBuffVO = buff.ApiBuffVO.clone();
            newBuff.ApiBuffVO = pair;
        }

        // remove old effect
        var source = getPropertySource(newBuff.subType);
        // Old effect removal and new effect addition are independent: old id 5 in effect and new
        // id 7 in effect gives removeEffect(5) then addUpdateEffect(7); a new buff not in effect
        // only has its old effect removed.
        if (oldApiBuffVO != null && oldApiBuffVO.buff_id > 0L && oldApiBuffVO.status == BuffConstants.IN_EFFECT)
        {
            PropertyProxy.Instance.removeEffect(oldApiBuffVO.buff_id, PropertySourceTypeConstants.UNIT, source);
                
        }
        // add new effect
        if (newBuff.itemId > 0L && newBuff.status == BuffConstants.IN_EFFECT)
        {
            PropertyProxy.Instance.addUpdateEffect(newBuff.itemId, PropertySourceTypeConstants.UNIT, source);
        }

        // notification
        if (oldApiBuffVO == null || oldApiBuffVO.status != pair.status ||
            oldApiBuffVO.buff_id != pair.buff_id ||
            oldApiBuffVO.start_time != pair.start_time ||
            oldApiBuffVO.end_time != pair.end_time || oldApiBuffVO.is_show != pair.is_show)
        {
            SendNotification(new BuffNotication("buff_item_change", pair));
        }
        return newBuff;
    }

    public int getCastleSkinLeftTime()
    {
        // Returns the remaining time of the first CITY-type buff that is in effect and still has
        // time left, or 0 when there is none.
        var buff = _playBuffs.Find(b => b.type == (int) BuffTypeConstants.CITY && b.status == BuffConstants.IN_EFFECT && b.LeftTime > 0);
        return buff != null ? buff.LeftTime : 0;
    }

    public List<BuffVO> getAllPlayerBuffs()
    {
        return _playBuffs;
    }

    public BuffVO getPlayerBuffVO(int index)
    {
        // The index is not checked; an index outside the list makes List throw
        // ArgumentOutOfRangeException.
        return _playBuffs[index];
    }

    public string getBuffDesc(int mixType)
    {
        return I18n.T(getBuffKey(mixType) + ".desc");
    }

    public string getBuffName(int mixType)
    {
        return I18n.T(getBuffKey(mixType));
    }

    public string getBuffKey(int mixType)
    {
        // The key is the enum member name in lower case, so a sub type whose member is TITLE_INC
        // gives "buff.title_inc"; an int with no enum member turns into its digits, as in
        // "buff.42".
        return "buff." + ((BuffSubTypeConstants) mixType).ToString().ToLower();
    }

    public int getLifeTime(int mixType, int itemId)
    {
        // Returns 0 when no definitions are loaded for the mix type; otherwise the definition
        // inside that group is matched by item ID.
        var result = 0;
        var gds = getBuffGDSList(mixType);
        if (gds != null)
        {
            result = gds.Find(b => b.ID == itemId).LIFETIME;
        }
        return result;
    }

    public int getEffect(int mixType, int itemId)
    {
        var result = 0;
        var gds = getBuffGDSList(mixType);
        if (gds != null)
        {
            result = gds.Find(b => b.ID == itemId).EFFECT_1;
        }
        return result;
    }

    public int getEffectValue(int mixType, int itemId)
    {
        var result = 0;
        var gds = getBuffGDSList(mixType);
        if (gds != null)
        {
            result = gds.Find(b => b.ID == itemId).EFFECT_1_VALUE;
        }
        return result;
    }

    public ItemVO getBuffItem(int mixType)
    {
        ItemVO result = null;
        var gds = getBuffGDSList(mixType);
        // Uses the first definition of the group as it stands in the dictionary, which is GDS
        // order unless sortBuffGDSList has reordered that list.
        if (gds != null && gds.Count > 0)
        {
            result = ItemProxy.Instance.getGdsItemVO(gds[0].ID);
        }
        return result;
    }

    public bool isSHowBuff(int subType)
    {
        var mixType = getMixType(subType);
        // Skin and dragon buffs are never shown; any other sub type is shown only if one of its
        // definitions' items is marked for display and the sub type is not a title source.
        if (mixType == (int) BuffSubTypeConstants.SKIN_BUFF || mixType == (int) BuffSubTypeConstants.DRAGON_BUFF)
        {
            return false;
        }
        var gds = getBuffGDSList(mixType);
        if (gds != null && gds.Count > 0)
        {
            foreach (var g in gds)
            {
                if ((ItemProxy.Instance.isShowGetOrUseItem(g.ID) && isPropertySourceBuff(subType)))
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool isBuffExist()
    {
        // True when any in-effect buff other than the skin and dragon sub types exists.
        return _playBuffs.Find(b => b.status == BuffConstants.IN_EFFECT && b.subType != (int) BuffSubTypeConstants.SKIN_BUFF && b.subType != (int) BuffSubTypeConstants.DRAGON_BUFF) != null;
    }

    public PropertySourceConstants getPropertySource(int subType)
    {
        // Only the title increase and decrease sub types count as TITLE; every other sub type,
        // known or not, maps to BUFF.
        return isTitleSubType(subType) ? PropertySourceConstants.TITLE : PropertySourceConstants.BUFF;
    }

    private bool isTitleSubType(int subType)
    {
        var mixType = getMixType(subType);
        return mixType == (int) BuffSubTypeConstants.TITLE_INC || mixType == (int) BuffSubTypeConstants.TITLE_DEC;
    }

    public bool isPropertySourceBuff(int subType)
    {
        return getPropertySource(subType) == PropertySourceConstants.BUFF;
    }

    public bool isPropertySourceTitle(int subType)
    {
        return getPropertySource(subType) == PropertySourceConstants.TITLE;
    }

    public bool isSendNotification(int subType)
    {
        return isSendNotification(getPropertySource(subType));
    }

    public bool isSendNotification(PropertySourceConstants source)
    {
        // Notifications are suppressed for title-sourced buffs and allowed for every other source.
        return source != PropertySourceConstants.TITLE;
    }

    public bool isTitleInc(int subType)
    {
        var mixType = getMixType(subType);
        return mixType == (int) BuffSubTypeConstants.TITLE_INC;
    }

    public bool isTitleDec(int subType)
    {
        var mixType = getMixType(subType);
        return mixType == (int) BuffSubTypeConstants.TITLE_DEC;
    }

    /// <summary>
    /// Groups definitions by runs of equal subtype, so the GDS list must already be ordered by
    /// subtype: subtypes 1,1,2 give {1:[a,b], 2:[c]}, but 1,2,1 would add key 1 twice and
    /// Dictionary.Add throws ArgumentException, as does a second call of this method.
    /// </summary>
    public void SeedGdsBuffs()
    {
        var buffs = GDSManager.Instance.buffGDS;
        // group by mix type
        var prevMixType = -1;
        List<BuffGDS> list = null;
        foreach (var buff in buffs)
        {
            var mixType = getMixType(buff);
            if (mixType != prevMixType)
            {
                if (list != null)
                {
                    _gdsBuffs.Add(prevMixType, list);
                }
                list = new List<BuffGDS>();
                prevMixType = mixType;
            }
            list.Add(buff);
        }

        // The last run is never closed inside the loop, so it is added here.
        if (list != null && list.Count > 0)
        {
            _gdsBuffs.Add(prevMixType, list);
        }
    }

    private Dictionary<int, List<BuffGDS>> getAllGdsBuffs()
    {
        return _gdsBuffs;
    }

    public List<BuffGDS> getBuffGDSList(int mixType)
    {
        if (_gdsBuffs.ContainsKey(mixType))
        {
            return _gdsBuffs[mixType];
        }

        return null;
    }

    public void sortBuffGDSList(List<BuffGDS> list)
    {
        if (list == null)
        {
            return;
        }
        // sort by lifetime
        list.Sort((s1, s2) =>
        {
            if (s1.LIFETIME < s2.LIFETIME)
            {
                return -1;
            }
            else if (s1.LIFETIME > s2.LIFETIME)
            {
                return 1;
            }
            if (s1.ID < s2.ID)
            {
                return -1;
            }
            else if (s1.ID > s2.ID)
            {
                return 1;
            }
            return 0;
        }
            );
    }


    public ItemVO getItem(int itemId)
    {
        // Prefers the player's own item, which may carry owned data, and falls back to the static
        // definition for unowned items.
        var itemvo = ItemProxy.Instance.getPlayerItemVO(itemId);
        if (itemvo == null)
        {
            itemvo = ItemProxy.Instance.getGdsItemVO(itemId);
        }
        return itemvo;
    }

    public int getMixType(BuffGDS gds)
    {
        return getMixType(gds.SUBTYPE);
    }

    public int getMixType(BuffVO buff)
    {
        return getMixType(buff.subType);
    }

    public int getMixType(int subType)
    {
        // The mix type is the sub type unchanged, and both overloads above funnel into this one,
        // so grouping and lookups key on sub type.
        return subType;
    }

    // worker
    public List<Worker> workers
    {
        get
        {
            return _workers;
        }
    }

    // check to delete invalid workers
    public void CheckWorkers()
    {
        if (_workers.Count > 0)
        {
            if (doingBuffWorker == null)
            {
                doingBuffWorker = new DefaultNotication("worker_doing");
            }
            var isSend = false;

            // Iterates a copy because removeBuffWorker removes from _workers while the loop runs.
            _workers.ToList().ForEach(worker =>
            {
                // expired
                if (worker.previousStatus == WorkerStatus.BUSY && worker.status == WorkerStatus.IDLE)
                {
                    SendNotification(new WorkerNotication("finishworker", worker));
                    removeBuffWorker(worker, getPropertySource(worker.sub_type));
                    // This runs after removal, so it sets the state of a worker that may already
                    // sit in the pool.
                    worker.status = WorkerStatus.IDLE;
                }
	
                if (!isSend && worker.status == WorkerStatus.BUSY && !worker.ReachEndTime)
                {
                    SendNotification(doingBuffWorker);
                    isSend = true;
                }
            });
        }
    }

    // add worker
    public void setBuffWorkers(List<BuffVO> buffVOList)
    {
        foreach (var buffVO in buffVOList)
        {
            setBuffWorkers(buffVO);
        }
    }

    /// <summary>
    /// No worker and in effect creates one; an existing worker is removed on status 0 and updated
    /// on any other status; no worker and not in effect does nothing.
    /// </summary>
    public void setBuffWorkers(BuffVO buffVO)
    {
        var worker = findBuffWorker(buffVO.subType);
        if (worker == null)
        {
            if (buffVO.status == BuffConstants.IN_EFFECT)
            {
                worker = newBuffWorker(buffVO);
                addBuffWorker(worker);
            }
        }
        else
        {
            // remove
            if (buffVO.status == 0)
            {
                removeBuffWorker(worker, getPropertySource(buffVO.subType));
            }
            // update
            else
            {
                setBuffWorker(worker, buffVO);
            }
        }
    }

    public Worker findBuffWorker(int subType)
    {
        return _workers.Find(w => w.sub_type == subType);
    }

    private Worker newBuffWorker(BuffVO buffVO)
    {
        var worker = getBuffWorker();
        setBuffWorker(worker, buffVO);
        return worker;
    }

    public bool isContainsWorker(int subType)
    {
        return findBuffWorker(subType) != null;
    }

    private void addBuffWorker(Worker worker)
    {
        _workers.Add(worker);
    }

    public void removeBuffWorker(Worker worker, PropertySourceConstants source)
    {
        // remove effect if possible
        if (worker.id != 0L)
        {
            PropertyProxy.Instance.removeEffect(worker.id, PropertySourceTypeConstants.UNIT, source);
        }

        _workers.Remove(worker);

        // Workers beyond the pool cap are dropped instead of kept.
        if (_workerCache.Count < CACHE_MAX)
        {
            _workerCache.Push(worker);
        }
    }

    private void setBuffWorker(Worker worker, BuffVO buffVO)
    {
        worker.sub_type = buffVO.subType;
        worker.id = buffVO.itemId;
        worker.start_time = buffVO.startTime;
        worker.end_time = buffVO.endTime;
        // The duration is end minus start, so start 100 and end 400 give 300.
        worker.resDuration = buffVO.endTime - buffVO.startTime;
        // The buff status number is cast straight to WorkerStatus, so the two must use the same
        // numbers.
        worker.status = (WorkerStatus) buffVO.status;
    }

    private Worker getBuffWorker()
    {
        Worker worker = null;
        // Reuses a pooled worker when one exists; setBuffWorker overwrites all of its fields, so
        // no earlier state leaks in.
        if (_workerCache.Count > 0)
        {
            worker = _workerCache.Pop();
        }
        else
        {
            worker = new Worker();
        }
        return worker;
    }
    
    //----------------------------------------------------------------
    // buff net 
    //----------------------------------------------------------------
    public BuffVO changeBuff(ApiBuffVO data)
    {
        return SeedPlayerBuffs(data);
    }
}
