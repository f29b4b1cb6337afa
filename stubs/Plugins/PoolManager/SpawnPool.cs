// Stand-in for PathologicalGames PoolManager's SpawnPool: spawns prefab instances (reusing despawned ones) and despawns them (deactivates and keeps them).
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";

        /// <summary>The pool's prefabs by name, each with its instances.</summary>
        public readonly Dictionary<string, PrefabPool> prefabPools = new Dictionary<string, PrefabPool>();

        int instanceCount;

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName)) poolName = gameObject.name;
            PoolManager.Pools.Add(this);
        }

        void OnDestroy()
        {
            PoolManager.Pools.Remove(this);
        }

        /// <summary>Registers a prefab under its name, as the pool's prefab list in the inspector does.</summary>
        public PrefabPool AddPrefab(Transform prefab)
        {
            foreach (PrefabPool known in prefabPools.Values)
                if (known.prefab == prefab) return known;
            var pool = new PrefabPool(prefab);
            prefabPools[prefab.name] = pool;
            return pool;
        }

        public Transform Spawn(string prefabName) { return Spawn(PoolNamed(prefabName), Vector3.zero, Quaternion.identity, null); }
        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot) { return Spawn(PoolNamed(prefabName), pos, rot, null); }
        public Transform Spawn(Transform prefab, Transform parent) { return Spawn(AddPrefab(prefab), Vector3.zero, Quaternion.identity, parent); }

        /// <summary>Reuses a despawned instance or instantiates the prefab (named after it with a running number),
        /// places it under the parent (else the pool), activates it and sends it OnSpawned.</summary>
        Transform Spawn(PrefabPool pool, Vector3 pos, Quaternion rot, Transform parent)
        {
            Transform inst = null;
            while (inst == null && pool.despawned.Count > 0)
            {
                inst = pool.despawned[0];
                pool.despawned.RemoveAt(0);
            }
            if (inst == null)
            {
                inst = Instantiate(pool.prefab);
                inst.name = pool.prefab.name + (++instanceCount).ToString("000");
            }
            inst.parent = parent != null ? parent : transform;
            inst.position = pos;
            inst.rotation = rot;
            inst.gameObject.SetActive(true);
            pool.spawned.Add(inst);
            inst.gameObject.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
            return inst;
        }

        /// <summary>Sends OnDespawned, moves the instance back under the pool and deactivates it for reuse.</summary>
        public void Despawn(Transform instance)
        {
            PrefabPool pool = null;
            foreach (PrefabPool p in prefabPools.Values)
                if (p.spawned.Contains(instance)) pool = p;
            if (pool == null || instance == null)
            {
                Debug.LogError("SpawnPool " + poolName + ": " + (instance != null ? instance.name : "null") + " was not spawned by this pool");
                return;
            }
            pool.spawned.Remove(instance);
            pool.despawned.Add(instance);
            instance.gameObject.SendMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
            instance.parent = transform;
            instance.gameObject.SetActive(false);
        }

        /// <summary>Despawns every instance out in the scene; destroyed ones are dropped.</summary>
        public void DespawnAll()
        {
            foreach (PrefabPool pool in new List<PrefabPool>(prefabPools.Values))
            {
                pool.spawned.RemoveAll(t => t == null);
                foreach (Transform inst in pool.spawned.ToArray()) Despawn(inst);
            }
        }

        /// <summary>A name the pool does not hold is loaded from Resources (missing art: a blank placeholder) and registered.</summary>
        PrefabPool PoolNamed(string prefabName)
        {
            PrefabPool pool;
            if (prefabPools.TryGetValue(prefabName, out pool) && pool.prefab != null) return pool;
            pool = AddPrefab(Resources.Load<GameObject>(prefabName).transform);
            prefabPools[prefabName] = pool;
            return pool;
        }
    }
}
