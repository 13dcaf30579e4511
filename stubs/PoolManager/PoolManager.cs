// Stand-in for the PoolManager plug-in (PathologicalGames), not the plug-in: named pools of
// prefab instances that are spawned (reused when despawned ones wait) and despawned (deactivated).
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    /// <summary>
    /// Pools by name; a name asked for the first time gets a new pool on its own GameObject.
    /// </summary>
    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> m_Pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string poolName]
        {
            get
            {
                SpawnPool pool;
                if (!m_Pools.TryGetValue(poolName, out pool) || pool == null)
                {
                    pool = new GameObject(poolName + "Pool").AddComponent<SpawnPool>();
                    pool.poolName = poolName;
                    m_Pools[poolName] = pool;
                }
                return pool;
            }
        }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();
        public readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();
        public readonly Dictionary<string, PrefabPool> prefabPools = new Dictionary<string, PrefabPool>();
        // Each spawned instance with its pool: the game renames some instances (MapKingCastleObj).
        readonly Dictionary<Transform, PrefabPool> m_Spawned = new Dictionary<Transform, PrefabPool>();

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            string name = prefabPool.prefab.name;
            if (prefabPools.ContainsKey(name))
                return;
            prefabPool.spawnPool = this;
            prefabPools[name] = prefabPool;
            prefabs[name] = prefabPool.prefab;
            for (int i = 0; i < prefabPool.preloadAmount; i++)
                prefabPool.despawned.Add(prefabPool.NewInstance(false));
        }

        public Transform Spawn(string prefabName)
        {
            PrefabPool prefabPool;
            if (!prefabPools.TryGetValue(prefabName, out prefabPool))
                return null;
            Transform instance;
            if (prefabPool.despawned.Count > 0)
            {
                instance = prefabPool.despawned[prefabPool.despawned.Count - 1];
                prefabPool.despawned.RemoveAt(prefabPool.despawned.Count - 1);
                instance.gameObject.SetActive(true);
            }
            else
            {
                instance = prefabPool.NewInstance(true);
            }
            m_Spawned[instance] = prefabPool;
            return instance;
        }

        public void Despawn(Transform instance)
        {
            PrefabPool prefabPool;
            if (!m_Spawned.TryGetValue(instance, out prefabPool))
                return;
            m_Spawned.Remove(instance);
            instance.gameObject.SetActive(false);
            instance.SetParent(transform, false);
            // Here, each despawn past cullAbove is destroyed by itself after cullDelay seconds.
            // PoolManager instead culls the waiting instances down to cullAbove in periodic
            // passes.
            if (prefabPool.cullDespawned && prefabPool.despawned.Count >= prefabPool.cullAbove)
                Destroy(instance.gameObject, prefabPool.cullDelay);
            else
                prefabPool.despawned.Add(instance);
        }

        public bool IsSpawned(Transform instance)
        {
            return m_Spawned.ContainsKey(instance);
        }
    }

    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount = 1;
        /// <summary>
        /// Never read in this stub, so a pool spawns without limit; in PoolManager, limitInstances
        /// caps how many instances a pool makes.
        /// </summary>
        public bool limitInstances;
        public bool cullDespawned;
        public int cullAbove = 50;
        public int cullDelay = 60;
        internal SpawnPool spawnPool;
        internal readonly List<Transform> despawned = new List<Transform>();

        public PrefabPool(Transform prefab)
        {
            this.prefab = prefab;
        }

        internal Transform NewInstance(bool active)
        {
            Transform instance = Object.Instantiate(prefab);
            instance.name = prefab.name + "(Clone)";
            instance.SetParent(spawnPool.transform, false);
            instance.gameObject.SetActive(active);
            return instance;
        }
    }
}
