/*
 * Singleton around a SpawnPool that spawns effects by prefab, by bundle name or by common-effect
 * kind, and attaches an RsEffectControl to each spawned instance. Despawns are either immediate or
 * queued in a list that Update drains every frame. IsHaveEffect registers prefabs with the pool on
 * demand and remembers names that failed to load.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class RsEffectPool : RsMonoSingleton {
	private static RsEffectPool m_Instance;
	public static bool IsInstancing { get { return m_Instance != null; } }
	public static RsEffectPool Get {
		get {
			// The instance is built from a prefab only while playing and before quit;
			// OnApplicationQuit blocks creation, so a Get during shutdown makes no new persistent
			// instance.
			if (m_Instance == null && Application.isPlaying && m_IsAllowMake)
			{
				GameObject pref = (GameObject)RsUtil.ResourcesLoad("Singleton/RsEffectPool", eBundleNameType.Singleton_EffectPool);
				if (pref != null)
				{
					GameObject go = GameObject.Instantiate(pref);
					m_Instance = (RsEffectPool)go.GetComponent(typeof(RsEffectPool));
					DontDestroyOnLoad(go);
				}
			}
			return m_Instance;
		}
	}

	private void OnApplicationQuit()
	{
		m_IsAllowMake = false;
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}

	private void OnDestroy()
	{
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}

	private static bool m_IsAllowMake = true;


	public string HarvestRareGetEffectName;

	protected SpawnPool Pool;

	void Awake()
	{
		Pool = gameObject.GetComponent<SpawnPool>();
		if (Pool == null)
			Pool = gameObject.AddComponent<SpawnPool>();
	}

	public RsEffectControl Spawn_Effect(GameObject prefab, Vector3 pos, Quaternion rot)
	{
		if (Pool != null)
		{
			Transform trans = Pool.Spawn(prefab, pos, rot);
			if (trans != null)
			{
				// The component is added, and OnSpawned called, only the first time a pooled
				// instance is used; reused instances already carry it.
				RsEffectControl ret = trans.gameObject.GetComponent<RsEffectControl>();
				if (ret == null)
				{
					ret = trans.gameObject.AddComponent<RsEffectControl>();
					ret.OnSpawned(Pool);
				}
				return ret;
			}
		}
		return null;
	}

	private Dictionary<string, bool> FindFailedNameDic = new Dictionary<string, bool>();

	public RsEffectControl Spawn_Effect(string prefabName, Vector3 pos, Quaternion rot)
	{
		if (Pool != null)
		{
			Transform trans = RsUtil.SpawnWithBundle(Pool, prefabName, eBundleNameType.effect, pos, rot);
			if (trans != null)
			{
				RsEffectControl ret = trans.gameObject.GetComponent<RsEffectControl>();
				if (ret == null)
				{
					ret = trans.gameObject.AddComponent<RsEffectControl>();
					ret.OnSpawned(Pool);
				}
				return ret;
			}
		}
		return null;
	}

	public bool IsHaveEffect(string prefabName)
	{
		if (Pool != null)
		{
			if (Pool.ContainsKey(prefabName))
			{
				return true;
			}

			// 못찾은 리스트에 있다면 실패.
			if (FindFailedNameDic.ContainsKey(prefabName) == true)
			{
				return false;
			}

			// A loaded prefab gets its own PrefabPool, so the next call returns from ContainsKey
			// without loading again.
			GameObject prefab = RsUtil.ResourcesLoad(prefabName, eBundleNameType.effect) as GameObject;
			if (prefab != null)
			{
				PrefabPool poolData = new PrefabPool(prefab.transform);
				Pool.CreatePrefabPool(poolData);
				return true;
			}

			// 실패한 리스트에 등록
			FindFailedNameDic[prefabName] = true;
		}
		return false;
	}

	public void DeSpawn_Effect(Transform trans, bool lateDespawn)
	{
		if (Pool != null)
		{
			if (lateDespawn == false)
			{
				Pool.Despawn(trans);
			}
			else
			{
				// Queued transforms are despawned in the next Update.
				lateDespawnList.Add(trans);
			}
		}
	}

	public RsEffectControl Spawn_Effect(eRsCommonEffect kind, Vector3 pos, Quaternion rot, Vector3 scale, bool xMirror = false)
	{
		string name = null;
		// Only HarvestRare_Get maps to a name; any other kind leaves name null, and the method
		// returns null.
		switch (kind)
		{
			case eRsCommonEffect.HarvestRare_Get: name = HarvestRareGetEffectName; break;
		}
		if (string.IsNullOrEmpty(name) == false)
		{
			return RsEffect.Spawn(name, pos, rot, scale, xMirror);
		}
		return null;
	}

	// update
	void Update()
	{
		// All queued despawns run in one pass, and the list is then emptied.
		if (lateDespawnList.Count > 0)
		{
			for (int i = 0; i < lateDespawnList.Count; ++i)
			{
				Transform trans = lateDespawnList[i];
				Pool.Despawn(trans);
			}
			lateDespawnList.Clear();
		}
	}

	private List<Transform> lateDespawnList = new List<Transform>();
}
