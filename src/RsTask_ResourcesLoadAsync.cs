using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Asset번들을 Async로 로드할 때 사용하는 BackengTask 클래스
/// </summary>
public class RsTask_ResourcesLoadAsync : RsTask_Base
{
	public enum eStatus
	{
		None,				//초기화 상태 (AddLoadInfo 가능)
		Doing,				//로드중 (Task실행중)
		Complete,			//로드 끝
	}
	public delegate void _OnLoadComplete( UnityEngine.Object obj, UnityEngine.Object[] objs );
	public delegate void _OnLoadCompleteAll();
	private _OnLoadCompleteAll OnLoadCompleteAll = null;
	public eStatus CurrentStatus { get; protected set; }

	private float ProgressValue = 0.0f;

	public class LoadInfo
	{
		public eBundleNameType BundleNameType = eBundleNameType.None;		    //로드할 어셋 번들의 번들네임
		public bool IsAllLoad = false;						//Resources.LoadAll을 할 것인가?
		public string AssetName = null;						//로드할 어셋의 이름
		public AssetBundleRequest Request = null;			//리퀘스트(프로그레스 바 업데이트할때 프로그레스를 가져옴)
		public float Progress = 0.0f;						//프로그레스 0~1
		public UnityEngine.Object LoadedObject;				//로드 완료된 어셋(1개 로드했을때)
		public UnityEngine.Object[] LoadedObjects;			//로드 완료된 어셋(다 로드했을때)
		public _OnLoadComplete OnLoadComplete = null;		//로드 완료되었을때 사용할 콜백함수
		public bool IsFinish = false;						//로드 완료??
		public bool IsAutoUnLoad = false;


		/// <summary>
		/// Begin is called here and also by _DoTask before this coroutine starts. Each path that
		/// reaches End calls it once.
		/// </summary>
		public IEnumerator _LoadAsync()
		{
            RsUtil.BeginAssetBundle(BundleNameType);

            Progress = 0.0f;									//프로그레스 초기화

			if( IsAllLoad == true )								//AllLoad를 할거면 리퀘스트 해줌.
			{
				Request = RsUtil.AssetbundleLoadAsyncAll( BundleNameType );	//전체 로드임
			}
			else												//AssetName으로 로드
			{
				// With no asset name, the entry finishes at progress 1 without a request or a
				// callback.
				if( string.IsNullOrEmpty( AssetName ) )			//로드 종료
				{
					Progress = 1.0f;
					IsFinish = true;
					yield break; 
				}

				Request = RsUtil.AssetbundleLoadAsync( AssetName, BundleNameType );	//에셋 네임으로 로드임
			}

			if( Request == null )								//Request에 뭔가 문제있으면 로드 종료
			{
				Progress = 1.0f;
				IsFinish = true;

                RsUtil.EndAssetBundle(BundleNameType);

                yield break;
			}

			while( !Request.isDone )							//로딩이 끝나기를 기다림
			{
				Progress = Request.progress;					//로딩 될 때마다 프로그레스 갱신
				yield return null;
			}

			// Progress reaches 1 before IsFinish is set. CheckComplete waits on IsFinish, not on
			// Progress.
			Progress = 1.0f;									//프로그레스 1로 해줌. 체크에서 1이 되었을 때 로드가 끝났음을 알 수 있음.

			LoadedObject = Request.asset;						//로드가 끝났기 때문에 로드된 어셋 대입.
			LoadedObjects = Request.allAssets;

			if( IsAllLoad == true )								//AllLoad의 경우 캐싱할 오브젝트를 리스트로 캐싱함
			{
				if( LoadedObjects != null )
				{
					//로드한 모든 에셋을 리스트로 캐싱함
					for( int i = 0; i < LoadedObjects.Length; i++ )
					{
						// Cached by bundle name and asset name, so assets with the same name in
						// one bundle share a key.
						RsLoadAsset.Instance.AddCashingObject( BundleNameType.ToString(), LoadedObjects[i].name, LoadedObjects[i] );
					}
				}
			}
			else												//AssetName의 경우 하나의 어셋만 캐싱함 (중복을 방지하기 위해 만약 네임이 없다면 캐싱하지 않음)
			{
				if( LoadedObject != null )
				{
					RsLoadAsset.Instance.AddCashingObject( BundleNameType.ToString(), LoadedObject.name, LoadedObject );
				}
			}

			//리퀘스트 콜백함수가 등록되어 있으면 콜백함수 실행
			if( OnLoadComplete != null )
			{
				OnLoadComplete.Invoke(Request.asset, Request.allAssets);
			}

		    RsUtil.EndAssetBundle(BundleNameType);

			//로드 끝
			IsFinish = true;
		}

	}

	private List<LoadInfo> LoadInfoList = new List<LoadInfo>();

	public RsTask_ResourcesLoadAsync( _OnLoadCompleteAll onCompleteAll = null, int taskAmount = 1000)
	{
		m_MyTaskAmount = taskAmount;
		OnLoadCompleteAll = onCompleteAll;

		CurrentStatus = eStatus.None;
	}

	public void AddLoadInfo( string assetName, eBundleNameType bundleNameType, _OnLoadComplete onLoadComplete = null )
	{
		//로드 태스크가 진행중이면 더는 LoadInfo를 추가할 수 없다.
		if( CurrentStatus == eStatus.None )
		{
			//중복을 허용하지 않는다.
			for( int i = 0; i < LoadInfoList.Count; i++ )
			{
				LoadInfo checkInfo = LoadInfoList[i];

				//로드 하는 Asset명 없이 번들이름이 같은 경우가 이미 들어가 있을 경우
				if( string.IsNullOrEmpty( checkInfo.AssetName ) && checkInfo.BundleNameType.Equals( bundleNameType ) )
				{
					return;
				}
			}

			//이제야 LoadInfoList에 추가해준다.
			LoadInfo info = new LoadInfo();
			info.IsAllLoad = false;
			info.BundleNameType = bundleNameType;
			// string.Copy throws on a null name, so assetName must not be null.
			info.AssetName = string.Copy( assetName );
			info.OnLoadComplete = onLoadComplete;
			LoadInfoList.Add( info );
		}
	}

	public void AddLoadInfoAll( eBundleNameType bundleNameType, bool autoUnLoad = false, _OnLoadComplete onLoadComplete = null )
	{
		//로드 태스크가 진행중이면 더는 LoadInfo를 추가할 수 없다.
		if( CurrentStatus == eStatus.None )
		{
			//중복을 허용하지 않는다.
			for( int i = 0; i < LoadInfoList.Count; i++ )
			{
				LoadInfo checkInfo = LoadInfoList[i];
				// Any existing entry for the bundle, single or whole, blocks a whole-bundle add.
				if( checkInfo.BundleNameType.Equals( bundleNameType ) )
				{
					return;
				}
			}

			//이제야 LoadInfoList에 추가해준다.
			LoadInfo info = new LoadInfo();
			info.IsAllLoad = true;
			info.BundleNameType = bundleNameType;
			info.AssetName = null;
			info.OnLoadComplete = onLoadComplete;
			LoadInfoList.Add( info );

			info.IsAutoUnLoad = autoUnLoad;
		}
	}
	

    public void AutoUnLoadBundles()
    {
        for (int i = 0; i < LoadInfoList.Count; i++)
        {
            LoadInfo info = LoadInfoList[i];

            if (info.IsAllLoad && info.IsAutoUnLoad && info.BundleNameType != eBundleNameType.None)
            {
                // Passing false unloads the bundle but keeps the objects already loaded from it.
                RsAssetBundlesMgr.UnloadAssetBundle(info.BundleNameType.ToString(), false);
            }
        }
    }

	public override IEnumerator _DoTask( RsProgressPrint print )
	{
		CurrentStatus = eStatus.Doing;

		//우선 등록되어 있는 로드 리퀘스트를 실행함.
		for( int i = 0; i < LoadInfoList.Count; i++ )
		{
			LoadInfo checkInfo = LoadInfoList[i];

            RsUtil.BeginAssetBundle(checkInfo.BundleNameType);

            // Every load is started before the wait below, so the loads run concurrently.
            RsTask.StartCoroutine( checkInfo._LoadAsync() );	//로딩 시작하게 코루틴 씀. 비동기에서 대기함.
		}

		while( CheckComplete() == false )//로딩이 다 끝날때까지 대기함.
		{
			if( print != null )
			{
				print.Output( ProgressValue, false );			//프로그레스의 값이 변할 경우 프로그레스 프린트에 값을 출력함.
			}

			yield return null;
		}

        // End runs for every entry only after all loads have finished.
        for (int i = 0; i < LoadInfoList.Count; i++)
        {
            LoadInfo checkInfo = LoadInfoList[i];

            RsUtil.EndAssetBundle(checkInfo.BundleNameType);
        }

        CurrentStatus = eStatus.Complete;

		if( OnLoadCompleteAll != null )
		{
			//콜백함수 실행
			OnLoadCompleteAll();
		}

		if( print != null )
		{
			print.Output( 1.0f, false );			//완료된후 프로그레스의 값이 변할 경우 프로그레스 프린트에 값을 출력함.
		}
	}


	public bool CheckComplete()
	{
		// Progress is the average over entries: values of 1 and 0.5 give 0.75. An empty list
		// reports 0 and counts as complete at once.
		ProgressValue = 0.0f;
		bool isDelayExitCondition = true;
		if( LoadInfoList != null && LoadInfoList.Count > 0 )
		{
			for( int i = 0; i < LoadInfoList.Count; i++ )
			{
				LoadInfo checkInfo = LoadInfoList[i];
				ProgressValue += checkInfo.Progress;

				if( checkInfo.IsFinish == false )
				{
					isDelayExitCondition = false;
				}
			}
			ProgressValue /= LoadInfoList.Count;			//등록된 LoadInfoList 를 다 합산하여 평균을 낸다.
		}

		return isDelayExitCondition;
	}

}
