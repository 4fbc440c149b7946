/*
 * Loads and frees tk2d sprite collection materials on demand, and records each material's progress
 * in its RsTk2dMaterialInfo state. Callers go through Register. In Normal mode the material is
 * loaded at once. In Async mode it is queued, and each Update starts load coroutines up to
 * RawAsyncLoadingCount, never two at once from the same bundle. Each Update also runs
 * UnLoadProcess, which frees unused materials after a delay and then unloads their bundles.
 * _ForceUnLoadAll frees loaded materials across several frames and marks them WaitReLoading, and
 * ForceReLoadingAll later loads those back synchronously. The bookkeeping sits in static fields,
 * which static callers share with the manager object that Get creates lazily.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
///  tk2d 매터리얼 관리
/// </summary>
public class RsTk2dMaterialMgr : MonoBehaviour
{
	/// <summary>
	///  Instance
	/// </summary>
	static private bool m_IsAllowMake = true;
	/// <summary>
	/// Set lazily by Get. After quit, m_IsAllowMake is false, so Get returns null instead of
	/// building a new object.
	/// </summary>
	static private RsTk2dMaterialMgr m_Instance = null;
	static public bool IsInstancing
	{
		get
		{
			return (m_Instance != null) ? true : false;
		}
	}

	static public RsTk2dMaterialMgr Get
	{
		get
		{
			if(m_Instance == null && m_IsAllowMake == true)
			{
				// The host object is kept by DontDestroyOnLoad, so its coroutines keep running
				// across scene loads.
				GameObject cObject = new GameObject();
				cObject.name = "RsTk2dMaterialMgr";

				m_Instance = cObject.AddComponent<RsTk2dMaterialMgr>();
				UnityEngine.Object.DontDestroyOnLoad(cObject);
			}
			return m_Instance;
		}
	}

	/// <summary>
	///  어플리케이션 종료
	/// </summary>
	public void OnApplicationQuit()
	{
		// Creation is disabled before the instance is cleared, so any later Get during teardown
		// returns null instead of making a fresh object.
		m_IsAllowMake = false;

		if(m_Instance == this)
		{
			m_Instance = null;
		}
	}

	/// <summary>
	///  Options
	/// </summary>
	static public bool AllowMaterialForceUnLoad = false;
	static public bool IsAllowUnRegister = true;
	static public bool UseLowTexture = false;

	/// <summary>
	/// Seconds a Complete material must stay at zero users before UnLoadProcess frees it. A
	/// negative value turns off timed unload, force unload and force reload.
	/// </summary>
	static public float UnLoadWaitSeconds = 1.0f;

	/// <summary>
	/// Cap on load coroutines running at once. RunAsyncLoad compares CurrentAsyncLoadCount against
	/// it.
	/// </summary>
	static public int RawAsyncLoadingCount = 3;
	/// <summary>
	/// Passed to DestoryInfo only for PathName_EachFile collections; other link types always pass
	/// false.
	/// </summary>
	static public bool AllowDestroyAssetMaterial = true;

	public enum eLoadType
	{
		Normal = 0,
		Async,
	}
	/// <summary>
	/// Chooses the branch in RegisterMaterialInfo: Normal loads immediately, Async queues the load
	/// for Update.
	/// </summary>
	static public eLoadType LoadType = eLoadType.Normal;

	static public Material TestWhiteMaterial;

	static public Material GetTestWhiteMaterial()
	{
		if( TestWhiteMaterial == null )
		{
			// Built on the first call and reused after that. Its main texture is a new 2x2 RGB24
			// texture without mipmaps.
			TestWhiteMaterial = new Material(Shader.Find("ZenteDex/tk2d/BlendVertexColor_Mask"));
			TestWhiteMaterial.mainTexture = new Texture2D(2, 2, TextureFormat.RGB24, false);
		}

		return TestWhiteMaterial;
	}

	/// <summary>
	/// Keyed by the collection's Unity instance id, so each collection object gets one entry
	/// whatever its name.
	/// </summary>
	static public Dictionary<int, RsTk2dMaterialLoadInfo> LoadInfoDic = new Dictionary<int, RsTk2dMaterialLoadInfo>();

	/// <summary>
	/// Raised and lowered inside _MaterialAsyncLoad.
	/// </summary>
	static private int CurrentAsyncLoadCount = 0;
	/// <summary>
	/// Filled by AddMaterialAsyncLoad and drained by GetNextAsyncLoadWaitInfo.
	/// </summary>
	static private List<RsTk2dMaterialAsyncLoadWaitInfo> AsyncLoadWaitInfos = new List<RsTk2dMaterialAsyncLoadWaitInfo>();
	/// <summary>
	/// Bundles with a load in flight. Another load from the same bundle waits until the running
	/// coroutine removes the name.
	/// </summary>
	static private List<string> LoadingBundleNames = new List<string>();

	/// <summary>
	///  모두 지우기
	/// </summary>
	static public void ClearAll()
	{
		// Resets only the manager's tables; materials already loaded and their states on the
		// collections are left as they are.
		LoadInfoDic.Clear();

		CurrentAsyncLoadCount = 0;
		AsyncLoadWaitInfos.Clear();
		LoadingBundleNames.Clear();
	}

	/// <summary>
	///  등록
	/// </summary>
	static public void Register( tk2dSpriteCollectionData collection, int materialId, ITk2dMaterialUser user, bool callOnLoaded )
	{
		RegisterMaterialInfo(collection, materialId, user, callOnLoaded);
	}

	/// <summary>
	///  매터리얼 갱신
	/// </summary>

	static public void RegisterMaterialInfo( tk2dSpriteCollectionData collection, int materialId, ITk2dMaterialUser user, bool callOnLoaded )
	{
		// A null collection is ignored and gets no registry entry.
		if(collection == null)
		{
			return;
		}

		RsTk2dMaterialLoadInfo loadInfo;
		// The entry is made even when the id is out of range or the collection has no material
		// link, so the unload passes still visit it.
		if(LoadInfoDic.TryGetValue(collection.GetInstanceID(), out loadInfo) == false)
		{
			loadInfo = new RsTk2dMaterialLoadInfo(collection);
			LoadInfoDic[collection.GetInstanceID()] = loadInfo;
		}

		if(collection.MaterialLink != tk2dSpriteCollection.eRsMaterialLinkType.None)
		{
			// Ids outside the MaterialInfo array are ignored silently; with a length-3 array, id 3
			// does nothing.
			if( 0 <= materialId && materialId < collection.MaterialInfo.Length )
			{
				RsTk2dMaterialInfo materialInfo = collection.GetMaterialLinkInfo(materialId);
				if(materialInfo != null)
				{
					// Only materials in the None state start a load. Loading, WaitLoading,
					// Complete, Failed and WaitReLoading are left alone, so registering again does
					// not reload.
					if(materialInfo.CurrentStatus == RsTk2dMaterialInfo.eState.None)
					{
						if(LoadType == eLoadType.Normal)
						{
							if(Get != null)
							{
								Get.Init();
							}

							RsUtil.BeginAssetBundle(materialInfo.MaterialAssetBundleName);

							UnityEngine.Object loadObject = RsUtil.RawLoad(materialInfo.MaterialResourcesPath, materialInfo.MaterialAssetBundleName);
							if( loadObject != null )
							{
								if(loadObject is Material)
								{
									Material loadMaterial = loadObject as Material;

									// The recorded load type follows RsUtil.IsCanLoadAsync: Asset
									// when true, Custom otherwise.
									collection.SetLoadedMaterial(materialId, loadMaterial, true, RsUtil.IsCanLoadAsync ? RsTk2dMaterialInfo.eLoadType.Asset : RsTk2dMaterialInfo.eLoadType.Custom);

									// user is used only here, so it may be null when callOnLoaded
									// is false.
									if(callOnLoaded == true)
									{
										user.OnMaterialLoaded(collection, materialInfo);
									}

									// The status is set after the callback, so OnMaterialLoaded
									// still sees the None state.
									materialInfo.CurrentStatus = RsTk2dMaterialInfo.eState.Complete;
								}
								else
								{
									materialInfo.CurrentStatus = RsTk2dMaterialInfo.eState.Failed;
								}
							}
							else
							{
								materialInfo.CurrentStatus = RsTk2dMaterialInfo.eState.Failed;
							}
						}
						else if(LoadType == eLoadType.Async)
						{
							// When Get returns null (after quit), the material stays None and is
							// not queued.
							if(Get != null)
							{
								materialInfo.CurrentStatus = RsTk2dMaterialInfo.eState.WaitLoading;
								Get.AddMaterialAsyncLoad(collection, materialInfo);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	///  Init
	/// </summary>
	void Init()
	{
	}

	/// <summary>
	///  비동기 로딩 정보 추가하기
	/// </summary>
	private void AddMaterialAsyncLoad(tk2dSpriteCollectionData col, RsTk2dMaterialInfo info)
	{
		RsTk2dMaterialAsyncLoadWaitInfo materialLoadInfo = new RsTk2dMaterialAsyncLoadWaitInfo(col, info);
		AsyncLoadWaitInfos.Add(materialLoadInfo);
	}

	/// <summary>
	/// Scratch list reused by every queue scan instead of allocating a new one.
	/// </summary>
	private List<RsTk2dMaterialAsyncLoadWaitInfo> removeInfos = new List<RsTk2dMaterialAsyncLoadWaitInfo>();

	/// <summary>
	///  다음 비동기 로딩 정보 받기
	/// </summary>
	private RsTk2dMaterialAsyncLoadWaitInfo GetNextAsyncLoadWaitInfo()
	{
		RsTk2dMaterialAsyncLoadWaitInfo materialLoadWaitInfo = null;

		// The first pass marks stale entries for removal. These are entries no longer WaitLoading,
		// entries whose material arrived by another path (marked Complete), and entries with no
		// users left (reset to None, so a later registration can queue them again).
		removeInfos.Clear();
		for (int i = 0; i < AsyncLoadWaitInfos.Count; ++i)
		{
			RsTk2dMaterialAsyncLoadWaitInfo info = AsyncLoadWaitInfos[i];
			if(info.MaterialInfo.CurrentStatus != RsTk2dMaterialInfo.eState.WaitLoading)
			{
				removeInfos.Add(info);
			}
			else if(info.MaterialInfo == null)
			{
				removeInfos.Add(info);
			}
			else if(info.MaterialInfo.LoadedMaterial != null)
			{
				info.MaterialInfo.CurrentStatus = RsTk2dMaterialInfo.eState.Complete;
				removeInfos.Add(info);
			}
			else if(info.MaterialInfo.UserCount <= 0)
			{
				info.MaterialInfo.CurrentStatus = RsTk2dMaterialInfo.eState.None;
				removeInfos.Add(info);
			}
		}

		// The second pass picks the first waiting entry whose bundle has no load in flight, and
		// also removes it from the queue. Example: with entries for bundles A, A and B while A is
		// loading, the B entry is returned.
		for (int i = 0; i < AsyncLoadWaitInfos.Count; ++i)
		{
			RsTk2dMaterialAsyncLoadWaitInfo info = AsyncLoadWaitInfos[i];
			if(LoadingBundleNames.Contains(info.AssetbundleName) == false)
			{
				if(info.MaterialInfo != null &&
				   info.MaterialInfo.LoadedMaterial == null &&
				   info.MaterialInfo.CurrentStatus == RsTk2dMaterialInfo.eState.WaitLoading)
				{
					removeInfos.Add(info);
					materialLoadWaitInfo = info;
					break;
				}
			}
		}

		// Removal waits until both scans are done, because removing inside the index loops would
		// shift items and skip the next one.
		if(removeInfos != null && removeInfos.Count > 0)
		{
			for (int i = 0; i < removeInfos.Count; ++i)
			{
				var removeInfo = removeInfos[i];
				AsyncLoadWaitInfos.Remove(removeInfo);
			}
		}
		removeInfos.Clear();

		// Null means nothing can start now, even if entries remain behind a busy bundle.
		return materialLoadWaitInfo;
	}

	/// <summary>
	///  비동기 로딩 Run 하기
	/// </summary>
	private void RunAsyncLoad()
	{
		if(LoadType == eLoadType.Async)
		{
			// Example: with a cap of 3 and one load running, at most two more loads begin this
			// frame.
			while (CurrentAsyncLoadCount < RawAsyncLoadingCount && AsyncLoadWaitInfos.Count > 0)
			{
				RsTk2dMaterialAsyncLoadWaitInfo info = GetNextAsyncLoadWaitInfo();
				if (info == null)
				{
					break;
				}
				if (info.Collection != null && info.MaterialInfo != null && info.MaterialInfo.LoadedMaterial == null)
				{
					// StartCoroutine runs the coroutine up to its first yield at once. So
					// CurrentAsyncLoadCount and LoadingBundleNames are already updated when the
					// loop checks them again.
					StartCoroutine(_MaterialAsyncLoad(info.Collection, info.MaterialInfo, info.AssetbundleName));
				}
			}
		}
	}

	/// <summary>
	///  비동기 로딩
	/// </summary>
	private IEnumerator _MaterialAsyncLoad(tk2dSpriteCollectionData col, RsTk2dMaterialInfo info, string bundleName)
	{
		// Marked Failed before the counter or bundle list is touched, so there is nothing to
		// release.
		if(col == null)
		{
			info.CurrentStatus = RsTk2dMaterialInfo.eState.Failed;
			yield break;
		}

		info.CurrentStatus = RsTk2dMaterialInfo.eState.Loading;

		string collectionName = col.name;

		// Taken before the first yield and released at the end. This keeps RunAsyncLoad's cap and
		// its one-load-per-bundle rule in step with the running coroutines.
		++CurrentAsyncLoadCount;
		LoadingBundleNames.Add(bundleName);


		float fStartTime = Time.realtimeSinceStartup;

		tk2dSpriteCollectionData collection = col;
		RsTk2dMaterialInfo materialInfo = info;


		Material mat = null;
		
		RsUtil.BeginAssetBundle(bundleName);
		
		// Loads by MaterialName from the bundle. When RawLoadAsync returns null, the material is
		// loaded from Resources by MaterialResourcesPath instead.
		AssetBundleRequest bundleRequest = RsUtil.RawLoadAsync(materialInfo.MaterialName, bundleName);
		if(bundleRequest != null)
		{
			while (bundleRequest != null && !bundleRequest.isDone)
			{
				yield return null;
			}

			if (bundleRequest != null)
			{
				// The main asset is used when present; otherwise the first Material in allAssets
				// is taken.
				if (bundleRequest.asset != null)
				{
					if (bundleRequest.asset is Material)
					{
						mat = bundleRequest.asset as Material;
					}
				}
				else if (bundleRequest.allAssets != null)
				{
					for (int i = 0; i < bundleRequest.allAssets.Length; ++i)
					{
						if (bundleRequest.allAssets[i] != null)
						{
							if (bundleRequest.allAssets[i] is Material)
							{
								mat = bundleRequest.allAssets[i] as Material;
								break;
							}
						}
					}
				}
			}
		}
		else
		{
			ResourceRequest resRequest = Resources.LoadAsync(materialInfo.MaterialResourcesPath, typeof(Material));
			if(resRequest != null)
			{
				while (!resRequest.isDone)
				{
					yield return null;
				}

				if (resRequest.asset != null)
				{
					if (resRequest.asset is Material)
					{
						mat = resRequest.asset as Material;
					}
				}
			}
		}

		// Complete is set only after OnMaterialLoaded. A missing material leaves the entry Failed,
		// and RegisterMaterialInfo does not retry Failed entries.
		if(mat != null && collection != null)
		{
			collection.SetLoadedMaterial(materialInfo.Index, mat, true, RsUtil.IsCanLoadAsync ? RsTk2dMaterialInfo.eLoadType.Asset : RsTk2dMaterialInfo.eLoadType.Custom);
			materialInfo.OnMaterialLoaded(collection);
			materialInfo.CurrentStatus = RsTk2dMaterialInfo.eState.Complete;
		}
		else
		{
			materialInfo.CurrentStatus = RsTk2dMaterialInfo.eState.Failed;
		}

		// Paired with the BeginAssetBundle call made before the request.
		RsUtil.EndAssetBundle(bundleName);
		--CurrentAsyncLoadCount;
		LoadingBundleNames.Remove(bundleName);
		yield return null;
	}



	/// <summary>
	///  Update
	/// </summary>
	public void Update()
	{
		// Queued loads are started before the unload pass in each frame.
		RunAsyncLoad();

		UnLoadProcess(true);
	}

	/// <summary>
	/// When chekUnloadWaitSeconds is false, every Complete material with no users is freed at once,
	/// whatever its idle time.
	/// </summary>
	public void UnLoadProcess(bool chekUnloadWaitSeconds)
	{
		if(LoadInfoDic.Count > 0)
		{
			List<string> unLoadBundleNames_All = null;
			List<string> unLoadBundleNames_Part = null;


			bool isDestory = false;
			IDictionaryEnumerator ie = LoadInfoDic.GetEnumerator();
			while (ie.MoveNext())
			{
				RsTk2dMaterialLoadInfo value = ie.Value as RsTk2dMaterialLoadInfo;
				if (value != null && value.Collection != null && value.Collection.MaterialInfo != null && value.Collection.MaterialLink != tk2dSpriteCollection.eRsMaterialLinkType.None)
				{
					for (int i = 0; i < value.Collection.MaterialInfo.Length; ++i)
					{
						RsTk2dMaterialInfo materialInfo = value.Collection.MaterialInfo[i];
						if (materialInfo == null)
						{
							continue;
						}

						// Example: with UnLoadWaitSeconds at 1.0, a material idle for 1.2 seconds
						// is freed and one idle for 0.8 seconds is kept.
						if (materialInfo.CurrentStatus == RsTk2dMaterialInfo.eState.Complete && materialInfo.UserCount <= 0 && materialInfo.LoadedMaterial != null && 0 <= UnLoadWaitSeconds)
						{
							if (materialInfo.UserZeroElapsedSeconds > UnLoadWaitSeconds || chekUnloadWaitSeconds == false)
							{
								// Reset to None, so a later Register loads it again.
								materialInfo.CurrentStatus = RsTk2dMaterialInfo.eState.None;

								string materialName = materialInfo.LoadedMaterial.name;

								// Names from PathName_EachFile collections are unloaded with true.
								// Other link types keep the asset material and have their bundle
								// unloaded with false.
								if (value.Collection.MaterialLink == tk2dSpriteCollection.eRsMaterialLinkType.PathName_EachFile)
								{
									materialInfo.DestoryInfo(false, AllowDestroyAssetMaterial);

									if (unLoadBundleNames_All == null)
									{
										unLoadBundleNames_All = new List<string>();
									}
									// Deduplicated, so a bundle shared by several materials is
									// unloaded once.
									if (unLoadBundleNames_All.Contains(materialInfo.MaterialAssetBundleName) == false)
									{
										unLoadBundleNames_All.Add(materialInfo.MaterialAssetBundleName);
									}
								}
								else
								{
									materialInfo.DestoryInfo(false, false);

									if (unLoadBundleNames_Part == null)
									{
										unLoadBundleNames_Part = new List<string>();
									}
									if (unLoadBundleNames_Part.Contains(materialInfo.MaterialAssetBundleName) == false)
									{
										unLoadBundleNames_Part.Add(materialInfo.MaterialAssetBundleName);
									}
								}


								if (RsDebug.IsDraw(eRsDebug.SpriteCollection))
								{
									UnityEngine.Object cashingObject = RsLoadAsset.Instance.GetCashingObject(materialInfo.MaterialAssetBundleName, materialName);
									if (cashingObject != null)
									{
									}

									if (value.Collection.materialInsts[i] != null)
									{
									}
								}

								isDestory = true;
							}
						}
					}
				}
			}

			// Bundles are unloaded only after the whole scan, and each unload raises the global GC
			// flag.
			if (isDestory == true)
			{
				if (unLoadBundleNames_All != null && unLoadBundleNames_All.Count > 0)
				{
					for (int i = 0; i < unLoadBundleNames_All.Count; ++i)
					{
						string removeName = unLoadBundleNames_All[i];
						RsUtil.UnloadAssetBundle(removeName, true);
						RsGlobalGameStatusMgr.IsGC_Tk2dMaterialMgr = true;
					}
				}

				if (unLoadBundleNames_Part != null && unLoadBundleNames_Part.Count > 0)
				{
					for (int i = 0; i < unLoadBundleNames_Part.Count; ++i)
					{
						string removeName = unLoadBundleNames_Part[i];
						RsUtil.UnloadAssetBundle(removeName, false);
						RsGlobalGameStatusMgr.IsGC_Tk2dMaterialMgr = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Sets the batch size in _ForceUnLoadAll as the list length divided by this value.
	/// </summary>
	private const int ForceUnLoadDivisionCount = 5;

	public IEnumerator _ForceUnLoadAll()
	{
		// Runs only when force unload is allowed and UnLoadWaitSeconds is not negative.
		if (LoadInfoDic.Count > 0 && 0 <= UnLoadWaitSeconds && AllowMaterialForceUnLoad == true)
		{
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._ForceUnLoadAll);
			yield return null;
			// After the wait window is shown, one frame and then the end of the next frame pass
			// before any material is freed.
			yield return new WaitForEndOfFrame();

			List<string> unLoadBundleNames_All = null;
			List<string> unLoadBundleNames_Part = null;

			// Pairs are collected first so that the dictionary is not enumerated across the yields
			// below.
			List<KeyValuePair<tk2dSpriteCollectionData, RsTk2dMaterialInfo>> destroyList = new List<KeyValuePair<tk2dSpriteCollectionData, RsTk2dMaterialInfo>>();

			IDictionaryEnumerator ie = LoadInfoDic.GetEnumerator();
			while (ie.MoveNext())
			{
				RsTk2dMaterialLoadInfo value = ie.Value as RsTk2dMaterialLoadInfo;
				if (value != null && value.Collection != null && value.Collection.MaterialInfo != null && value.Collection.MaterialLink != tk2dSpriteCollection.eRsMaterialLinkType.None)
				{
					for (int i = 0; i < value.Collection.MaterialInfo.Length; ++i)
					{
						RsTk2dMaterialInfo materialInfo = value.Collection.MaterialInfo[i];
						if (materialInfo == null)
						{
							continue;
						}

						// Unlike UnLoadProcess, the user count is ignored; every Complete material
						// still holding its material is freed.
						if (materialInfo.CurrentStatus == RsTk2dMaterialInfo.eState.Complete && materialInfo.LoadedMaterial != null)
						{
							destroyList.Add(new KeyValuePair<tk2dSpriteCollectionData, RsTk2dMaterialInfo>(value.Collection, materialInfo));
						}
					}
				}
			}

			// Yields after every returnCount + 1 items. With 12 items, returnCount is 2, so it
			// pauses after items 3, 6, 9 and 12; with fewer than 5 items, it yields after each
			// one.
			int returnCount = destroyList.Count / ForceUnLoadDivisionCount;
			int currentCount = 0;
			for (int idx = 0; idx < destroyList.Count; ++idx)
			{
				KeyValuePair<tk2dSpriteCollectionData, RsTk2dMaterialInfo> pair = destroyList[idx];

				tk2dSpriteCollectionData collection = pair.Key;
				RsTk2dMaterialInfo materialInfo = pair.Value;

				// WaitReLoading marks the entry for ForceReLoadingAll. Register skips it because
				// it is not None.
				materialInfo.CurrentStatus = RsTk2dMaterialInfo.eState.WaitReLoading;

				if (collection.MaterialLink == tk2dSpriteCollection.eRsMaterialLinkType.PathName_EachFile)
				{
					materialInfo.DestoryInfo(true, AllowDestroyAssetMaterial);

					if (unLoadBundleNames_All == null)
					{
						unLoadBundleNames_All = new List<string>();
					}
					if (unLoadBundleNames_All.Contains(materialInfo.MaterialAssetBundleName) == false)
					{
						unLoadBundleNames_All.Add(materialInfo.MaterialAssetBundleName);
					}
				}
				else
				{
					materialInfo.DestoryInfo(true, false);

					if (unLoadBundleNames_Part == null)
					{
						unLoadBundleNames_Part = new List<string>();
					}
					if (unLoadBundleNames_Part.Contains(materialInfo.MaterialAssetBundleName) == false)
					{
						unLoadBundleNames_Part.Add(materialInfo.MaterialAssetBundleName);
					}
				}

				++currentCount;
				if (currentCount > returnCount)
				{
					currentCount = 0;
					yield return null;
				}
			}

			// Bundle unloading follows the same all-or-part split as UnLoadProcess.
			if (destroyList.Count > 0)
			{
				if (unLoadBundleNames_All != null && unLoadBundleNames_All.Count > 0)
				{
					for (int i = 0; i < unLoadBundleNames_All.Count; ++i)
					{
						string removeName = unLoadBundleNames_All[i];
						RsUtil.UnloadAssetBundle(removeName, true);
						RsGlobalGameStatusMgr.IsGC_Tk2dMaterialMgr = true;
					}
				}

				if (unLoadBundleNames_Part != null && unLoadBundleNames_Part.Count > 0)
				{
					for (int i = 0; i < unLoadBundleNames_Part.Count; ++i)
					{
						string removeName = unLoadBundleNames_Part[i];
						RsUtil.UnloadAssetBundle(removeName, false);
						RsGlobalGameStatusMgr.IsGC_Tk2dMaterialMgr = true;
					}
				}
			}

			// Closed only on this path; when the guard fails, the window was never opened.
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._ForceUnLoadAll, false);
		}
	}

	public void ForceReLoadingAll()
	{
		// Looks for any WaitReLoading material first, so the coroutine and its wait window start
		// only when there is work.
		bool isReLoad = false;
		if (LoadInfoDic.Count > 0 && 0 <= UnLoadWaitSeconds)
		{
			IDictionaryEnumerator ie = LoadInfoDic.GetEnumerator();
			while (ie.MoveNext())
			{
				RsTk2dMaterialLoadInfo value = ie.Value as RsTk2dMaterialLoadInfo;
				if (value != null && value.Collection != null && value.Collection.MaterialInfo != null && value.Collection.MaterialLink != tk2dSpriteCollection.eRsMaterialLinkType.None)
				{
					for (int i = 0; i < value.Collection.MaterialInfo.Length; ++i)
					{
						RsTk2dMaterialInfo materialInfo = value.Collection.MaterialInfo[i];
						if (materialInfo == null)
						{
							continue;
						}

						if (materialInfo.CurrentStatus == RsTk2dMaterialInfo.eState.WaitReLoading)
						{
							isReLoad = true;
							break;
						}
					}
				}
			}
		}

		if(isReLoad == true)
		{
			StartCoroutine(_ForceReLoadingAll());
		}
	}

	public IEnumerator _ForceReLoadingAll()
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._ForceReLoadingAll);
		yield return null;
		yield return new WaitForEndOfFrame();

		// Reloads every marked material synchronously in one frame, by the same RawLoad path as
		// Normal registration.
		if (LoadInfoDic.Count > 0 && 0 <= UnLoadWaitSeconds)
		{
			IDictionaryEnumerator ie = LoadInfoDic.GetEnumerator();
			while (ie.MoveNext())
			{
				RsTk2dMaterialLoadInfo value = ie.Value as RsTk2dMaterialLoadInfo;
				if (value != null && value.Collection != null && value.Collection.MaterialInfo != null && value.Collection.MaterialLink != tk2dSpriteCollection.eRsMaterialLinkType.None)
				{
					for (int i = 0; i < value.Collection.MaterialInfo.Length; ++i)
					{
						RsTk2dMaterialInfo materialInfo = value.Collection.MaterialInfo[i];
						if (materialInfo == null)
						{
							continue;
						}

						int materialIndex = i;

						if (materialInfo.CurrentStatus == RsTk2dMaterialInfo.eState.WaitReLoading)
						{
							if (Get != null)
							{
								Get.Init();
							}
							
							RsUtil.BeginAssetBundle(materialInfo.MaterialAssetBundleName);
							
							UnityEngine.Object loadObject = RsUtil.RawLoad(materialInfo.MaterialResourcesPath, materialInfo.MaterialAssetBundleName);
							if (loadObject != null)
							{
								if (loadObject is Material)
								{
									Material loadMaterial = loadObject as Material;
									
									// Uses the array index as the material id, and unlike
									// registration it makes no OnMaterialLoaded call.
									value.Collection.SetLoadedMaterial(materialIndex, loadMaterial, true, RsUtil.IsCanLoadAsync ? RsTk2dMaterialInfo.eLoadType.Asset : RsTk2dMaterialInfo.eLoadType.Custom);
									
									materialInfo.CurrentStatus = RsTk2dMaterialInfo.eState.Complete;
								}
								else
								{
									materialInfo.CurrentStatus = RsTk2dMaterialInfo.eState.Failed;
								}
							}
							else
							{
								materialInfo.CurrentStatus = RsTk2dMaterialInfo.eState.Failed;
							}
							
							RsUtil.EndAssetBundle(materialInfo.MaterialResourcesPath);
						}
					}
				}
			}
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._ForceReLoadingAll, false);
	}
}
