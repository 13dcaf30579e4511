/*
 * Wraps the PoolManager pool named "Shapes" as a lazily created singleton for map-object prefabs.
 * Spawn fetches the pool on first use and returns a pooled instance. For a name it has not seen,
 * it first registers a prefab pool loaded from Resources under Prefabs/Map/MapObj. DeSpawn returns
 * only instances the pool reports as spawned.
 */
using UnityEngine;
using PathologicalGames;

public class MapCache {
    private MapCache()
    {

    }

	private SpawnPool spawnPool;
    private static MapCache _instance;

	public Transform Spawn(string name, int preload = 1)
	{
		if (spawnPool == null) {
			spawnPool = PoolManager.Pools["Shapes"];
		}
		if (!spawnPool.prefabs.ContainsKey(name)) {
			var prefabPool = new PrefabPool(Resources.Load<Transform> ("Prefabs/Map/MapObj/" + name));
			prefabPool.preloadAmount = preload;
			prefabPool.limitInstances = false;
			// Despawned instances beyond 20 are destroyed, with culling run on a 60-second delay.
			prefabPool.cullDespawned = true;
			prefabPool.cullAbove = 20;
			prefabPool.cullDelay = 60;
			spawnPool._perPrefabPoolOptions.Add(prefabPool);

			spawnPool.CreatePrefabPool(prefabPool);
        }
		
		Transform t = null;
		if (spawnPool.prefabs.ContainsKey(name)) {
			t = spawnPool.Spawn(name);
		}
		// Falls back to a plain Instantiate; the pool does not track such a copy, so DeSpawn
		// ignores it.
		if (t == null) {
			var p = spawnPool.prefabPools[name];
	        t = GameObject.Instantiate(p.prefab);
		}
		return t;
	}
	
	public void DeSpawn(Transform trans)
    {
		if (IsSpawned(trans)) {
			spawnPool.Despawn(trans);
		}
	}
	
	public bool IsSpawned(Transform trans)
	{
		return spawnPool != null && spawnPool.IsSpawned(trans);
	}
	
	public static MapCache Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MapCache();
            }
            return _instance;
        }
    }
}
