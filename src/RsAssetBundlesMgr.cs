/*
 * Loads Unity asset bundles synchronously from files, keeps them in static tables with reference
 * counts, and unloads each one when its count reaches zero. Initialize creates the persistent host
 * object and loads the manifest bundle. Until the manifest is set, loads skip variant remapping
 * and dependencies. LoadAssetBundle loads a bundle and, on a fresh load, its dependencies;
 * UnloadAssetBundle releases both. Update moves finished WWW downloads into the loaded or error
 * tables and advances queued load operations.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// 에셋번들
/// </summary>
public class RsAssetBundlesMgr : MonoBehaviour 
{
	//----- 게임오브젝트 생성으로 인한 멀티 인스턴싱 가능성이 있습니다. -----//

	//----- static 으로 지정하여 보완합니다.
	public static RsAssetBundlesMgr Instance
	{
		get { return m_instance; }
	}
	static RsAssetBundlesMgr m_instance = null;

	// The base downloading url which is pointing to the root folder of the asset bundle server.
	static string m_BaseDownloadingURL = string.Empty;
	public static string BaseDownloadingURL
	{
		get{ return m_BaseDownloadingURL;}
		set{ m_BaseDownloadingURL = value;}
	}
	static string[] m_Variants = new string[] {"high", "low"};
	static AssetBundleManifest m_AssetBundleManifest = null;
	public static SortedDictionary<string,int> m_AssetBundleCreateCountDic = new SortedDictionary<string, int>();

	// Asset Manifest for AssetBundle
	public static AssetBundleManifest AssetBundleManifestObject
	{
		get{ return m_AssetBundleManifest;}
		set{ m_AssetBundleManifest = value;}
	}
	/// <summary>
	/// Keyed by the name as passed in. The file path uses the lowercased name, and unload lookups
	/// lowercase the name too.
	/// </summary>
	public static Dictionary<string, LoadedAssetBundle> m_LoadedAssetBundles = new Dictionary<string, LoadedAssetBundle>();
	/// <summary>
	/// Maps a parent name to its remapped dependencies. It is written on a fresh parent load and
	/// removed when the parent is unloaded.
	/// </summary>
	static Dictionary<string, string[]> m_Dependencies = new Dictionary<string, string[]>();
	static Dictionary<string, string> m_DownloadingErrors = new Dictionary<string, string>();
	static List<AssetBundleLoadOperation> m_InProgressOperations = new List<AssetBundleLoadOperation>();
	static Dictionary<string, WWW> m_DownloadingWWWs = new Dictionary<string, WWW>();

	public static string DebugAssetBundleName = "field";
	public static bool AssetBundleUnloadWithDestroy = true;

	/// <summary>
	/// Returns null if a download error is recorded, the bundle is absent, or any recorded
	/// dependency is absent. A bundle with no dependency record is returned as is, and error stays
	/// null unless a download error exists.
	/// </summary>
	public static LoadedAssetBundle GetLoadedAssetBundle (string assetBundleName, out string error)
	{
		if (m_DownloadingErrors.TryGetValue(assetBundleName, out error))
			return null;

		LoadedAssetBundle bundle = null;
		m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle);

		if (bundle == null)
			return null;

		string[] dependencies = null;
		if (!m_Dependencies.TryGetValue(assetBundleName, out dependencies))
			return bundle;

		foreach (var dependency in dependencies)
		{
			if (m_DownloadingErrors.TryGetValue(assetBundleName, out error))
				return null;

			LoadedAssetBundle dependentBundle;
			m_LoadedAssetBundles.TryGetValue(dependency, out dependentBundle);
			if (dependentBundle == null)
				return null;
		}

		return bundle;
	}

	/// <summary>
	/// 에셋번들 초기화
	/// </summary>
	/// <param name="manifestAssetBundleName"></param>
	public static AssetBundleLoadManifestOperation Initialize(string manifestAssetBundleName)
	{
		// The host is found by name, so repeat calls reuse one host. Adding the component lets
		// Update run each frame, and DontDestroyOnLoad keeps it across scene loads.
		if(GameObject.Find("RsAssetBundlesMgr") == null)
		{
			GameObject go = new GameObject("RsAssetBundlesMgr", typeof(RsAssetBundlesMgr));
			GameObject.DontDestroyOnLoad(go);
		}

		m_DownloadingErrors.Clear();

		// Load the manifest file.	
		LoadAssetBundle(manifestAssetBundleName, true);

		return null;
	}

	public static bool IsDebugLog(string assetBundleName)
	{
		return RsDebug.IsDraw(eRsDebug.Patch);
	}

	/// <summary>
	/// 에셋번들 로드
	/// </summary>
	/// <param name="assetBundleName"></param>
	/// <param name="isLoadingAssetBundleManifest"></param>
	public static void LoadAssetBundle (string assetBundleName, bool isLoadingAssetBundleManifest = false)
	{
		// The manifest bundle keeps its exact name, since remapping needs the manifest that is
		// still being loaded.
		if (!isLoadingAssetBundleManifest)
			assetBundleName = RemapVariantName(assetBundleName);

		bool isAlreadyBundle = LoadAssetBundleInternal(assetBundleName, isLoadingAssetBundleManifest, null);
		// False means either a fresh load or a missing file, so dependencies load in both cases.
		// An already loaded bundle only gains a reference, and its dependency counts stay
		// unchanged.
		if (!isAlreadyBundle && !isLoadingAssetBundleManifest)
			LoadDependencies(assetBundleName);
	}

	/// <summary>
	/// Only names listed exactly among the manifest's variant bundles change. For example,
	/// "raw_tex.high" starts with raw_ and ends in .high, so it is cut at the first dot to
	/// "raw_tex" and sent to RsLoadAsset's quality lookup. Unlisted names come back unchanged.
	/// </summary>
	protected static string RemapVariantName(string assetBundleName)
	{
		if(m_AssetBundleManifest == null)
			return assetBundleName;

		string[] bundlesWithVariant = m_AssetBundleManifest.GetAllAssetBundlesWithVariant();

		{
			// Get base bundle path
			int indexBundle = System.Array.IndexOf(bundlesWithVariant, assetBundleName);
			if(indexBundle < 0)
				return assetBundleName;

			assetBundleName = bundlesWithVariant[indexBundle];
			if(assetBundleName.StartsWith("raw_"))
			{
				if (assetBundleName.EndsWith(".high") || assetBundleName.EndsWith(".low"))
				{
					string[] removedVariant = assetBundleName.Split('.');
					assetBundleName = removedVariant[0];
					assetBundleName = RsLoadAsset.Instance.GetAssetbundleQualityName(assetBundleName);
				}
			}			

		}

		return assetBundleName;
	}

	public static bool LoadAssetBundleInternal (string assetBundleName, bool isLoadingAssetBundleManifest, string referencedBundleName)
	{
		LoadedAssetBundle bundle = null;
		m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle);
		// A reused entry gains one reference, and true tells LoadAssetBundle not to load its
		// dependencies again.
		if (bundle != null && bundle.m_AssetBundle != null)
		{
			// increase count
			bundle.m_ReferencedCount++;
			return true;
		}

		char sep = System.IO.Path.DirectorySeparatorChar;
		string url = m_BaseDownloadingURL + "/" + assetBundleName.ToLower();

		float curSec = Time.realtimeSinceStartup;
		AssetBundle at = AssetBundle.LoadFromFile(url);

		// A failed load records nothing, so a later call tries the file again.
		if (at == null)
		{
			return false;
		}

		bundle = new LoadedAssetBundle(at);
		m_LoadedAssetBundles[assetBundleName] = bundle;
		
		
		if (isLoadingAssetBundleManifest)
			AssetBundleManifestObject = at.LoadAsset<AssetBundleManifest>("AssetBundleManifest");

		return false;
	}

	/// <summary>
	/// GetAllDependencies includes indirect dependencies, so one pass loads the whole chain. Each
	/// dependency that is already loaded gains one reference.
	/// </summary>
	protected static void LoadDependencies(string assetBundleName)
	{
		if (m_AssetBundleManifest == null)
		{
			return;
		}

		// Get dependecies from the AssetBundleManifest object..
		string[] dependencies = m_AssetBundleManifest.GetAllDependencies(assetBundleName);
		if (dependencies.Length == 0)
		{
			return;
		}

		// fix dependencies's variants
		for(int i=0; i<dependencies.Length; i++)
		{
			dependencies[i] = RemapVariantName(dependencies[i]);
		}

		// save dependencies
		m_Dependencies[assetBundleName] = dependencies;

		// load dependencies
		for (int i=0; i<dependencies.Length; i++)
		{
			LoadAssetBundleInternal(dependencies[i], false, assetBundleName);
		}
	}

	/// <summary>
	/// 에셋번들 전체 언로드
	/// </summary>
	public static void UnloadAllAssetBundle (bool unloadAllLoadedObjects) {
		// True unloads every bundle with its objects and, if AssetBundleUnloadWithDestroy is set,
		// destroys them and clears both tables. False unloads only the bundle data, keeping the
		// loaded objects and all table entries.
		if(unloadAllLoadedObjects) {
			IDictionaryEnumerator denum = m_LoadedAssetBundles.GetEnumerator();
			while(denum.MoveNext())
			{
				var item = denum.Value as LoadedAssetBundle;
				if(item.m_AssetBundle != null)
				{
						item.m_AssetBundle.Unload(unloadAllLoadedObjects);
						if(AssetBundleUnloadWithDestroy == true)
						{
							GameObject.Destroy(item.m_AssetBundle);
						}
				}
			}

			// 화면 전환시 번들 매니저를 초기화해야 메모리 누수가 발생하지 않는다.
			if(AssetBundleUnloadWithDestroy == true)
			{
				m_LoadedAssetBundles.Clear();
				m_Dependencies.Clear();
			}
		}
		else {
			// cached assetbundle
			foreach (var item in m_LoadedAssetBundles)
			{
				LoadedAssetBundle bundle = item.Value;
				if (bundle.m_AssetBundle != null)
				{
						bundle.m_AssetBundle.Unload(unloadAllLoadedObjects);
				}
			}
		}
		
	}
	
	/// <summary>
	/// 에셋번들 즉시 언로드 (파괴)
	/// </summary>
	public static void DestroyAllAssetBundle (bool unloadAllLoadedObjects)
	{
		// cached assetbundle
		foreach (var item in m_LoadedAssetBundles)
		{
			// Unlike UnloadAllAssetBundle, this ignores reference counts and the argument. It
			// always unloads objects, destroys the bundles and clears both tables.
			LoadedAssetBundle bundle = item.Value;
			if (bundle != null && bundle.m_AssetBundle != null)
			{
				bundle.m_AssetBundle.Unload(true);
				GameObject.Destroy(bundle.m_AssetBundle);
			}
		}
		
		// 화면 전환시 번들 매니저를 초기화해야 메모리 누수가 발생하지 않는다.
		m_LoadedAssetBundles.Clear();
		m_Dependencies.Clear();
	}
	
	/// <summary>
	/// 에셋번들 언로드
	/// </summary>
	public static void UnloadAssetBundle (string assetBundleName, bool unloadAllLoadedObjects = false)
	{
		// The parent goes first because its lookup needs every recorded dependency to still be
		// loaded. Releasing a dependency to zero first could leave the parent unreleased.
		UnloadAssetBundleInternal(assetBundleName, null, unloadAllLoadedObjects);
		UnloadDependencies(assetBundleName);
	}

	protected static void UnloadDependencies(string assetBundleName)
	{
		// load dependencies
		string[] dependencies = null;
		if (!m_Dependencies.TryGetValue(assetBundleName, out dependencies))
		{
			return;
		}
		
		foreach (var dependency in dependencies)
		{
			UnloadAssetBundleInternal(dependency, assetBundleName);
		}
		
		m_Dependencies.Remove(assetBundleName);
	}

	/// <summary>
	/// 에셋번들 언로드 (실제 메모리에서 유니티 함수호출로 지웁니다)
	/// </summary>
	protected static void UnloadAssetBundleInternal (string assetBundleName, string referencedBundleName, bool unloadAllLoadedObjects=false)
	{
		assetBundleName = assetBundleName.ToLower();
		string error;
		// When this lookup returns null, no reference count changes.
		LoadedAssetBundle bundle = GetLoadedAssetBundle(assetBundleName, out error);
		if (bundle == null || bundle.m_AssetBundle == null)
		{
			return;
		}

		// remove level referenced count
		if (--bundle.m_ReferencedCount == 0)
		{
			// Each load after the first adds one reference and each unload removes one. Only a
			// count of exactly zero unloads the bundle, and without AssetBundleUnloadWithDestroy
			// the entry stays in the table.
			bundle.m_AssetBundle.Unload(unloadAllLoadedObjects);
			if(AssetBundleUnloadWithDestroy == true)
			{
				GameObject.Destroy(bundle.m_AssetBundle);

				bool isRemoved = m_LoadedAssetBundles.Remove (assetBundleName);
			}
		}		
	}

	/// <summary>
	/// 에셋로드
	/// </summary>
	public static AssetBundleLoadAssetOperation LoadAssetAsync (string assetBundleName, string assetName, System.Type type)
	{
		AssetBundleLoadAssetOperation operation = null;
			// The bundle loads synchronously before the operation is queued. Update then drives
			// the operation each frame.
			LoadAssetBundle(assetBundleName);
			operation = new AssetBundleLoadAssetOperationFull(assetBundleName, assetName, type);
			m_InProgressOperations.Add(operation);
		return operation;
	}

	void Update()
	{
		if (m_DownloadingWWWs.Count > 0)
		{
			// Keys are removed after the loop because changing a Dictionary during enumeration
			// throws.
			var finishedWWWs = new List<string>();
			foreach (var item in m_DownloadingWWWs)
			{
				WWW download = item.Value;

				// Errors are checked first because a failed download also reports done. An error
				// entry makes GetLoadedAssetBundle return null for that name.
				if (download.error != null)
				{
					m_DownloadingErrors.Add(item.Key, download.error);
					finishedWWWs.Add(item.Key);
					continue;
				}

				if(download.isDone)
				{
					m_LoadedAssetBundles.Add(item.Key, new LoadedAssetBundle(download.assetBundle));
					finishedWWWs.Add(item.Key);
					continue;
				}
			}

			if (finishedWWWs != null && finishedWWWs.Count > 0)
			{
				foreach (var key in finishedWWWs)
				{
					WWW download = m_DownloadingWWWs[key];
					m_DownloadingWWWs.Remove(key);

					// dispose
					download.Dispose();
				}

				finishedWWWs = null;
			}
		}

		int i = 0;
		// The index advances only when an operation is kept, so removing one does not skip the
		// next.
		while (i < m_InProgressOperations.Count)
		{
			if (!m_InProgressOperations[i].Update())
			{
				m_InProgressOperations.RemoveAt(i);
			}
			else
			{
				++i;
			}
		}
	}

}// public class RsAssetBundlesMgr : MonoBehaviour
