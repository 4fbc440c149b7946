// Stand-in for PoolManager (PathologicalGames): a SpawnPool component that keeps, per prefab, the
// clones it made. Spawn hands out a despawned clone again or makes a new one with Instantiate,
// parented under the pool; Despawn deactivates a clone and keeps it for the next Spawn. Spawned and
// despawned clones get the OnSpawned / OnDespawned(SpawnPool) messages.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    /// <summary>
    /// This PrefabPool holds only the prefab and its spawned and despawned lists, whereas
    /// PoolManager's PrefabPool also has preloading, instance limits and culling of despawned
    /// instances.
    /// </summary>
    public class PrefabPool
    {
        public Transform prefab;
        internal readonly List<Transform> spawned = new List<Transform>();
        internal readonly List<Transform> despawned = new List<Transform>();

        public PrefabPool(Transform prefab)
        {
            this.prefab = prefab;
        }

        internal string prefabName { get { return prefab.name; } }
    }

    public class SpawnPool : MonoBehaviour
    {
        private readonly Dictionary<string, PrefabPool> prefabPools = new Dictionary<string, PrefabPool>();
        private bool mDontDestroyOnLoad;

        /// When set, the pool's object (and so its clones) outlives scene loads.
        public bool dontDestroyOnLoad
        {
            get { return mDontDestroyOnLoad; }
            set
            {
                mDontDestroyOnLoad = value;
                if (value) DontDestroyOnLoad(gameObject);
            }
        }

        public bool ContainsKey(string prefabName)
        {
            return prefabPools.ContainsKey(prefabName);
        }

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            if (prefabPools.ContainsKey(prefabPool.prefabName)) return;
            // This only registers the pool, whereas PoolManager's CreatePrefabPool also preloads
            // the pool's instances.
            prefabPools.Add(prefabPool.prefabName, prefabPool);
        }

        private PrefabPool GetOrCreatePool(Transform prefab)
        {
            PrefabPool pool;
            if (!prefabPools.TryGetValue(prefab.name, out pool))
            {
                pool = new PrefabPool(prefab);
                prefabPools.Add(pool.prefabName, pool);
            }
            return pool;
        }

        private Transform SpawnFrom(PrefabPool pool, Vector3 pos, Quaternion rot, Transform parent)
        {
            Transform inst = null;
            while (pool.despawned.Count > 0 && inst == null)
            {
                inst = pool.despawned[pool.despawned.Count - 1];
                pool.despawned.RemoveAt(pool.despawned.Count - 1);
            }
            if (inst == null)
            {
                inst = Instantiate(pool.prefab);
                // Every new clone takes exactly the prefab's name here, so all clones of one
                // prefab share a name, whereas PoolManager appends a three-digit count to each
                // clone's name.
                inst.name = pool.prefabName;
            }
            inst.SetParent(parent != null ? parent : transform);
            inst.position = pos;
            inst.rotation = rot;
            pool.spawned.Add(inst);
            inst.gameObject.SetActive(true);
            inst.gameObject.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
            return inst;
        }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            if (prefab == null) return null;
            return SpawnFrom(GetOrCreatePool(prefab), pos, rot, null);
        }

        public Transform Spawn(Transform prefab)
        {
            if (prefab == null) return null;
            return SpawnFrom(GetOrCreatePool(prefab), prefab.position, prefab.rotation, null);
        }

        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
        {
            if (prefab == null) return null;
            return Spawn(prefab.transform, pos, rot);
        }

        public Transform Spawn(GameObject prefab)
        {
            if (prefab == null) return null;
            return Spawn(prefab.transform);
        }

        /// Spawns a clone of a prefab this pool already holds, found by its name; null when unknown.
        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            PrefabPool pool;
            if (prefabName == null || !prefabPools.TryGetValue(prefabName, out pool))
            {
                Debug.LogWarning("SpawnPool " + name + ": no prefab named " + prefabName);
                return null;
            }
            return SpawnFrom(pool, pos, rot, null);
        }

        public Transform Spawn(string prefabName)
        {
            PrefabPool pool;
            if (prefabName == null || !prefabPools.TryGetValue(prefabName, out pool))
            {
                Debug.LogWarning("SpawnPool " + name + ": no prefab named " + prefabName);
                return null;
            }
            return SpawnFrom(pool, pool.prefab.position, pool.prefab.rotation, null);
        }

        public T Spawn<T>(T prefab, Vector3 pos, Quaternion rot) where T : Component
        {
            if (prefab == null) return null;
            Transform inst = Spawn(prefab.transform, pos, rot);
            return inst.GetComponent<T>();
        }

        public T Spawn<T>(T prefab) where T : Component
        {
            if (prefab == null) return null;
            Transform inst = Spawn(prefab.transform);
            return inst.GetComponent<T>();
        }

        public T Spawn<T>(T prefab, Transform parent) where T : Component
        {
            if (prefab == null) return null;
            Transform inst = SpawnFrom(GetOrCreatePool(prefab.transform), prefab.transform.position, prefab.transform.rotation, parent);
            return inst.GetComponent<T>();
        }

        public AudioSource SpawnAudioSource(string prefabName)
        {
            Transform inst = Spawn(prefabName);
            return inst != null ? inst.GetComponent<AudioSource>() : null;
        }

        public void Despawn(Transform instance)
        {
            if (instance == null) return;
            foreach (PrefabPool pool in prefabPools.Values)
            {
                if (pool.spawned.Remove(instance))
                {
                    DespawnInto(pool, instance);
                    return;
                }
            }
            Debug.LogWarning("SpawnPool " + name + ": " + instance.name + " was not spawned by this pool");
        }

        private void DespawnInto(PrefabPool pool, Transform instance)
        {
            pool.despawned.Add(instance);
            if (instance == null) return;
            instance.gameObject.BroadcastMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
            instance.SetParent(transform);
            instance.gameObject.SetActive(false);
        }

        public void DespawnAll()
        {
            foreach (PrefabPool pool in prefabPools.Values)
            {
                List<Transform> spawned = new List<Transform>(pool.spawned);
                pool.spawned.Clear();
                foreach (Transform instance in spawned) DespawnInto(pool, instance);
            }
        }

        /// Destroys the clones waiting in the pool; spawned ones stay.
        public void DestroyAllDespawned()
        {
            foreach (PrefabPool pool in prefabPools.Values)
            {
                foreach (Transform instance in pool.despawned)
                {
                    if (instance != null) Destroy(instance.gameObject);
                }
                pool.despawned.Clear();
            }
        }
    }
}
