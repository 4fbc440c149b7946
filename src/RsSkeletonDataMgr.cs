/*
 * Loads Spine skeleton data from a SkeletonDataAsset's JSON on a worker thread, keeping one
 * LoadInfo per asset name in a static dictionary. LoadByThread creates the entry and starts its
 * _LoadData coroutine through RsTask. The coroutine starts UpdateThread on a new thread, polls
 * Status every frame until the worker sets Complete or Failed, then tears the thread and reader
 * down. MakeLoadInfo instead runs the same parse on the caller's thread. IsLoadFinished reports
 * whether any entry is still Loading, and ClearAll stops running threads and forgets every entry.
 */
using UnityEngine;
using LansaNex;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;

public static class RsSkeletonDataMgr //spine화 잘된 스켈레톤의 데이터를 가져오자
{
	public static int SkeletonLoadByThreadCount = 0;
	/// <summary>
	/// Keyed by SkeletonDataAsset.name, so two assets that share a name share one entry, and only
	/// one of them is ever parsed.
	/// </summary>
	private static Dictionary<string, LoadInfo> LoadInfoDic = new Dictionary<string, LoadInfo>();

	public class LoadInfo
	{
        string MyName = string.Empty;
		Thread MyThread;


		SkeletonJson MySkeltonJson;
        TextReader MyReader;


		tk2dSpriteCollectionData MySpriteCollection;
		tk2dSpriteCollectionData[] MySpriteCollectionList;

		string ErrorText;

		public Dictionary<string, System.Object> JsonRoot;
		public SkeletonData MySkeletonData;

		public LoadInfo(SkeletonDataAsset skeletonDataAsset)
		{
			Status = eState.None;
			MyName = skeletonDataAsset.name;
			MySkeltonJson = null;			
			// The JSON text is wrapped here but is not parsed until UpdateThread runs; _LoadData
			// closes and drops the reader afterwards.
			MyReader = new StringReader(skeletonDataAsset.skeletonJSON.text);

			MySpriteCollection = skeletonDataAsset.spriteCollection;
			MySpriteCollectionList = skeletonDataAsset.spriteCollectionDataList;

			++RsSkeletonDataMgr.LoadInfo.count;
		}


        static float ms_startTime = 0;       

		public static int count
		{
			get { return ms_count; }
			set
			{
				if (ms_count == 0 && value != 0)
				{
                    ms_startTime = Time.realtimeSinceStartup;
                }
			}
		}
		static int ms_count = 0;


		public System.Collections.IEnumerator _LoadData()
		{
            // MyReader is dropped once a load has run, so a second run of the coroutine ends here.
            if (MyReader == null)
            {
                yield break;
            }

            // Only a fresh entry in None may start, so a Loading, Complete or Failed entry is
            // never loaded again by this coroutine.
            if (this.Status != eState.None)
            {
                yield break;
            }

            float startTime = Time.realtimeSinceStartup;
            Status = eState.Loading;


            MyThread = new Thread(UpdateThread);
            MyThread.Start();

            // The worker thread writes Status; this loop yields one frame at a time until Status
            // leaves Loading.
            while (Status == eState.Loading)
            {
                yield return null;
            }
            MyThread.Abort();


            yield return null;

            MyReader.Close();
            MyReader.Dispose();

            MyReader = null;
            MySkeltonJson = null;


            // Only a successful load raises the global IsGC_SkeletonDataMgr flag; a failure leaves
            // the flag as it was.
            if (Status != eState.Failed)
            {   
                RsGlobalGameStatusMgr.IsGC_SkeletonDataMgr = true;
            }
            
            MyThread = null;

            --count;
        }

		public void UpdateThread()
		{
			try
			{
				MySkeltonJson = new SkeletonJson(new SpriteCollectionAttachmentLoader(MySpriteCollection, MySpriteCollectionList));

				// Scale is the reciprocal of invOrthoSize times halfTargetHeight: for example 0.5
				// and 320 multiply to 160, which gives a Scale of 1/160 = 0.00625.
				MySkeltonJson.Scale = 1 / (MySpriteCollection.invOrthoSize * MySpriteCollection.halfTargetHeight);

                MySkeletonData = MySkeltonJson.ReadSkeletonData(MyReader, SkeletonDataAsset.eDataKind.Normal, string.Empty, string.Empty);

				Status = eState.Complete;
			}
			catch(Exception e)
			{
				// Any exception ends as Failed, with the full exception text kept in ErrorText and
				// nothing rethrown. This includes a null sprite collection, which MakeLoadInfo
				// does not screen out.
				Status = eState.Failed;
				ErrorText = e.ToString();
			}
		}

		public void Clear()
		{
			if (MyThread != null)
			{
				MyThread.Abort();
				MyThread = null;
			}
			MySkeltonJson = null;
		}


		public eState Status { get; protected set; }
		

		public SkeletonData GetSkeletonData()
		{
			return this.MySkeletonData;
		}
	}

	public enum eState
	{
		// 리소스의 유효성 체크 or 요청전
		None = 0,
		
		// 로딩중
		Loading = 1,
		
		// 완료
		Complete = 2,

		// 실패
		Failed = 3,
	}

	public static void ClearAll()
	{
		// Resets the counter that IsLoadFinished checks, then clears each entry before emptying
		// the dictionary, so later LoadByThread calls for the same names start fresh loads.
		SkeletonLoadByThreadCount = 0;

		if (LoadInfoDic.Count > 0)
		{
			IDictionaryEnumerator itr = LoadInfoDic.GetEnumerator();
			while (itr.MoveNext())
			{
				LoadInfo info = itr.Value as LoadInfo;
				if (info != null)
				{
					info.Clear();
				}
			}
		}
		
		LoadInfoDic.Clear();
	}

	/// <summary>
	/// 사용할 UnityEngine.Object가 SkeletonDataAsset의 인스턴스면 Skeleton을 로드한다
	/// </summary>
	/// <param name="obj">Object.</param>
	public static bool LoadByThread(UnityEngine.Object obj)
	{
		if (obj is SkeletonDataAsset)
		{
			SkeletonDataAsset sdAsset = obj as SkeletonDataAsset;
			return LoadByThread(sdAsset);
		}
		return false;
	}

	public static bool LoadByThread(SkeletonDataAsset skeletonDataAsset)
	{
		if (skeletonDataAsset == null)
		{
			return false;
		}
		
		if (skeletonDataAsset.spriteCollection == null)
		{
			return false;
		}
		
		// A name already present is rejected even if its earlier load failed; it is not loaded
		// again until ClearAll empties the dictionary.
		if (LoadInfoDic.ContainsKey(skeletonDataAsset.name) == false)
		{
			LoadInfo info = new LoadInfo(skeletonDataAsset);
			LoadInfoDic[skeletonDataAsset.name] = info;
			
			// Raising this counter makes IsLoadFinished inspect the entries; in this file only
			// ClearAll sets it back to zero.
			++SkeletonLoadByThreadCount;
			
			RsTask.StartCoroutine(info._LoadData());
			return true;
		}
		return false;
	}

	public static LoadInfo GetLoadInfo(string skeletonDataAssetName)
	{
        LoadInfo loadInfo = null;

        // Returns the entry whatever its Status, or null when the name is unknown, so callers must
        // check Status before using GetSkeletonData.
        if (LoadInfoDic != null && LoadInfoDic.TryGetValue(skeletonDataAssetName, out loadInfo))
        {
            if (loadInfo.Status == eState.Complete)
            {
                return loadInfo;
            }
        }
        return loadInfo;
    }

    public static LoadInfo MakeLoadInfo(SkeletonDataAsset skeletonDataAsset)
    {
        if (LoadInfoDic != null)
        {
            LoadInfo loadInfo = null;

            if (LoadInfoDic.TryGetValue(skeletonDataAsset.name, out loadInfo))
            {
                if (loadInfo.Status == eState.Complete)
                {                    
                    return loadInfo;
                }
            }

            // Parses on the calling thread, then Clear drops the parser while MySkeletonData is
            // kept; the entry is stored even if the parse Failed. An existing entry that is not
            // yet Complete makes this method return null.
            if (loadInfo == null)
            {
                loadInfo = new LoadInfo(skeletonDataAsset);
                loadInfo.UpdateThread();
                loadInfo.Clear();

                LoadInfoDic.Add(skeletonDataAsset.name, loadInfo);

                return loadInfo;
            }
        }
        return null;
    }


    public static bool IsLoadFinished
	{
		get
		{
			// Returns false only while the counter is positive and at least one entry is still
			// Loading; an empty dictionary, or entries that are all Complete or Failed, count as
			// finished.
			if (SkeletonLoadByThreadCount > 0)
			{
				if (LoadInfoDic.Count > 0)
				{
					IDictionaryEnumerator itr = LoadInfoDic.GetEnumerator();
					while (itr.MoveNext())
					{
						LoadInfo info = itr.Value as LoadInfo;
						if (info != null)
						{
							if (info.Status == eState.Loading)
							{
								return false;
							}
						}
					}
					return true;
				}
				return true;
			}
            return true;
		}
	}
}
