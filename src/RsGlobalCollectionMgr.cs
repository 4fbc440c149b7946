/*
 * Lazily loads a singleton prefab that survives scene loads and hands out sprite collection data
 * by kind.
 */
using UnityEngine;

public class RsGlobalCollectionMgr : MonoBehaviour {
	static bool m_Instancing = false;

	static RsGlobalCollectionMgr m_instance = null;
	public static RsGlobalCollectionMgr Get {
		get {
			// m_Instancing is set before loading and never cleared, so a failed prefab load makes
			// this and every later call return null without retrying.
			if (m_instance == null && !m_Instancing) {
				m_Instancing = true;
				GameObject prefab = (GameObject)RsUtil.ResourcesLoad( "Singleton/RsGlobalCollectionMgr", eBundleNameType.Singleton_Collection, false, false);
				if (prefab == null) {
					return null;
				}
				GameObject go = GameObject.Instantiate(prefab);
				m_instance = go.GetComponent<RsGlobalCollectionMgr>();
				DontDestroyOnLoad(go);
			}
			return m_instance;
		}
	}

	public enum eKind {
		// 아이콘들
		Icon,
	}

	public tk2dSpriteCollectionData IconCollectionData;


	public tk2dSpriteCollectionData GetCollection( eKind kind ) {
		switch( kind ) {
		case eKind.Icon:
			return IconCollectionData;
		}
		// Kinds without a matching case return null.
		return null;
	}
}
