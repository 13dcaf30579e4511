/*
 * Two-level dictionary; reading the indexer with an unknown outer key adds and returns a new empty
 * inner dictionary.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!this.ContainsKey(key))
            {
                this.Add(key, new Dictionary<T2, T3>());
            }

            Dictionary<T2, T3> ret;
            this.TryGetValue(key, out ret);

            return ret;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> ret;
        this.TryGetValue(key1, out ret);

        // A missing outer key leaves ret null, and unlike the indexer nothing is added.
        if (ret == null) return false;

        return ret.ContainsKey(key2);
    }
}
