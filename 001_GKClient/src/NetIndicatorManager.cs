/*
 * Keeps one NetIndicator per mutex key and routes show and hide requests to it. A show under a key
 * that is already held drops the old holder from the map. It then puts a NetIndicator on the
 * request's trigger object if it lacks one, registers it and shows it. getMutexName turns integer
 * command numbers into keys first. The custom pair adds a counter so nested show calls share one
 * indicator, which hides only when matching hides bring the count back to zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetIndicatorManager
{
	private static NetIndicatorManager _instance;
	
	/// <summary>
	/// Entries leave through HideIndicator, UnSubscribe or a replacing ShowIndicator; Clear hides
	/// them but keeps them in the map.
	/// </summary>
	private Dictionary<string, NetIndicator> IndicatorList = new Dictionary<string, NetIndicator>();
	
	public static NetIndicatorManager Instance {
		get
		{
			if(_instance == null) {
				_instance = new NetIndicatorManager();
			}
			return _instance;
		}
	}

    public void Subscribe(string Mutex, NetIndicator ins)
    {
        // The first subscriber for a key wins, and later ones are ignored rather than replacing
        // it.
        if (!IndicatorList.ContainsKey(Mutex))
        {
            IndicatorList.Add(Mutex, ins);
        }
    }

    public void UnSubscribe(string Mutex)
    {
        if (IndicatorList.ContainsKey(Mutex))
        {
            IndicatorList.Remove(Mutex);
        }
    }

    #region ≤‚ ‘π§æﬂ
    /// <summary>
    /// Shows the indicator.
    /// </summary>
    /// <param name="CMD">网络协议，这里将CMD转换不同的Mutex具体看.</param>
    public void ShowIndicator(int CMD, NetIndicatorVO _Vo = null)
    {
        ShowIndicator(getMutexName(CMD),_Vo);
    }
    /// <summary>
    /// Shows the indicator.
    /// </summary>
    /// <param name="mutexKey">标识key.</param>
    public void ShowIndicator(string mutexKey, NetIndicatorVO vo)
    {
		// A null VO makes the call a no-op, and that includes the int overload when it is called
		// with its default argument.
		if(vo == null) {
			return;
		}
        if (IndicatorList.ContainsKey(mutexKey))
        {
			NetIndicator tempIndicator = IndicatorList[mutexKey];
			if(tempIndicator != vo.trigger) {
				tempIndicator.Hide();
			}
            // The key is freed first because Dictionary.Add throws on a duplicate key.
            IndicatorList.Remove(mutexKey);
        }
        NetIndicator netIndicator = vo.trigger.GetComponent<NetIndicator>();
        if (null == netIndicator)
        {
            // The trigger gets its NetIndicator on first use and keeps it for later requests.
            netIndicator = vo.trigger.AddComponent<NetIndicator>();
        }
        IndicatorList.Add(mutexKey, netIndicator);
        netIndicator.Show(mutexKey,vo);

    }
	
	public void HideIndicator(int CMD)
    {
        HideIndicator(getMutexName(CMD));
    }
	
    /// <summary>
    /// Hides the indicator.
    /// </summary>
    public void HideIndicator(string mutexKey)
    {
        if (IndicatorList.ContainsKey(mutexKey))
        {
            IndicatorList[mutexKey].Hide();
            IndicatorList.Remove(mutexKey);
        }
    }

    public void Clear()
    {
        // Entries stay in the map after Clear, so a later HideIndicator on the same key still
        // finds and removes them.
        foreach (KeyValuePair<string, NetIndicator> entry in IndicatorList)
        {
            entry.Value.Hide();
        }
    }

    private string getMutexName(int CMD)
    {
        // Commands without a case use their decimal text as the key, so 12345 becomes "12345",
        // while 16083 and 16084 share one key.
        string mutex = CMD.ToString();
		
		switch(CMD){
			case 13080:
				mutex = NetIndicatorConstants.FULL_SCREEN;
                break;
            case 16083:
            case 16084:
                mutex = NetIndicatorConstants.ALLIANCE_STORE_HISTORY;
                break;
		}
		return mutex;
    }
    
    /// <summary>
    /// Counts open custom shows. It starts at 0, and the hide side keeps it from going below 0.
    /// </summary>
    int dialogIndicatorCount;

    public void ShowCustomIndicator(string key,GameObject obj, GameObject indicator)
    {
        // The count rises before the early returns, so each call, shown or not, needs one
        // HIdeCustomIndicator to balance it.
        dialogIndicatorCount++;
        if (dialogIndicatorCount <= 0)
            return;

        if (obj == null)
            return;
       Indicator tempIndicator =  obj.GetComponentInChildren<Indicator>();
       if (null != tempIndicator && tempIndicator.gameObject.activeSelf)
       {
           return;
       }

        ShowIndicator(key, new NetIndicatorVO
        {
            trigger = indicator,
            POS = INDICATOR_POS.CUSTOM,
            Mask = true,
            delay = 0
        });
    }

    public void HIdeCustomIndicator(string key,GameObject obj)
    {

        dialogIndicatorCount--;

        if (dialogIndicatorCount < 0)
        {
            dialogIndicatorCount = 0;
        }

        // For nested shows: after two shows and one hide the count is 1 and the indicator stays;
        // the second hide reaches 0 and hides it.
        if (dialogIndicatorCount > 0)
            return; 

        if (obj != null)
        {
            Indicator tempIndicator = obj.GetComponentInChildren<Indicator>();
            if (null != tempIndicator)
            {
                // If obj's child Indicator is already inactive, the method returns and the keyed
                // indicator is left as it is.
                if(!tempIndicator.gameObject.activeSelf) {
                    return;
                }
                tempIndicator.gameObject.SetActive(false);
            }
        }

        HideIndicator(key);
    }
    private void RestartCustomIndicator(string key,GameObject obj)
    {
        Indicator tempIndicator = obj.GetComponentInChildren<Indicator>();
        if (null != tempIndicator)
        {

            tempIndicator.gameObject.SetActive(false);

        }
        // Resets the nesting count so the next custom show starts from zero, then hides the keyed
        // indicator.
        dialogIndicatorCount = 0;
        HideIndicator(key);
    }
    #endregion
}
