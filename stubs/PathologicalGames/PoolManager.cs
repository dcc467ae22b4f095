// Stand-in for PathologicalGames' PoolManager object pools, written for this project.
// What it really does: PoolManager.Pools["name"] gives the pool of that name, creating it (a GameObject
// carrying a SpawnPool) on first use or after its object was destroyed. Spawn(prefabName) reuses a
// despawned instance of that prefab if there is one, else loads the prefab with
// Resources.Load<GameObject>(prefabName) (the engine stand-in gives a placeholder for a
// prefab not on disk) and instantiates it; the instance is put under the pool's transform at the world
// origin and activated. Despawn deactivates the instance (after moving it under the given parent) and
// keeps it for reuse.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string key]
        {
            get
            {
                SpawnPool pool;
                if (!pools.TryGetValue(key, out pool) || pool == null)
                {
                    pool = new GameObject(key).AddComponent<SpawnPool>();
                    pool.poolName = key;
                    pools[key] = pool;
                }
                return pool;
            }
        }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";

        readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        readonly Dictionary<Transform, string> spawned = new Dictionary<Transform, string>();
        readonly Dictionary<string, List<Transform>> despawned = new Dictionary<string, List<Transform>>();

        public Transform group
        {
            get { return transform; }
        }

        public Transform Spawn(string prefabName)
        {
            Transform inst = TakeDespawned(prefabName);
            if (inst == null)
            {
                GameObject prefab;
                if (!prefabs.TryGetValue(prefabName, out prefab) || prefab == null)
                {
                    prefab = Resources.Load<GameObject>(prefabName);
                    if (prefab == null) return null;
                    prefabs[prefabName] = prefab;
                }
                inst = Instantiate(prefab).transform;
            }
            spawned[inst] = prefabName;
            inst.SetParent(group);
            inst.position = Vector3.zero;
            inst.gameObject.SetActive(true);
            return inst;
        }

        public void Despawn(Transform instance, Transform parent)
        {
            instance.SetParent(parent);
            Despawn(instance);
        }

        public void Despawn(Transform instance)
        {
            string prefabName;
            if (instance == null || !spawned.TryGetValue(instance, out prefabName))
            {
                Debug.LogError("SpawnPool " + poolName + ": " + (instance == null ? "null" : instance.name) + " not found in SpawnPool");
                return;
            }
            spawned.Remove(instance);
            List<Transform> list;
            if (!despawned.TryGetValue(prefabName, out list))
            {
                list = new List<Transform>();
                despawned[prefabName] = list;
            }
            list.Add(instance);
            instance.gameObject.SetActive(false);
        }

        Transform TakeDespawned(string prefabName)
        {
            List<Transform> list;
            if (!despawned.TryGetValue(prefabName, out list)) return null;
            while (list.Count > 0)
            {
                Transform inst = list[list.Count - 1];
                list.RemoveAt(list.Count - 1);
                // An instance destroyed with its parent is skipped.
                if (inst != null) return inst;
            }
            return null;
        }
    }
}
