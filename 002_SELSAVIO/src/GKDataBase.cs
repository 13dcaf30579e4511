/*
 * Persists values in PlayerPrefs as JSON strings under a key. Get returns default(T), such as null
 * or 0, when the key is absent, and otherwise deserializes the stored string.
 */
using UnityEngine;

//----------------------------------
//  简单持久化缓存
//----------------------------------
public class GKDataBase
{

    /// <summary>
    /// 提取缓存数据
    /// </summary>
    public static T Get<T>(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string json = PlayerPrefs.GetString(key);
            return JsonUtil.ToObject<T>(json);
        }
        else
        {
            return default(T);
        }
    }

    /// <summary>
    /// 保存缓存数据
    /// </summary>
    public static void Save(string key, object value)
    {
        PlayerPrefs.SetString(key, JsonUtil.ToJson(value));
    }

}
