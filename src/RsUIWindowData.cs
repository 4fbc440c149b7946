using UnityEngine;

[System.Serializable]
public class RsUIWindowData
{
	private RsUIWindow 	Instance;
	public 	eRsWindowType 	WindowType;
	public 	string 			PrefabName;
	public 	eRsWindowGroup 	GroupType;

	public 	string 			WindowName = "None";
	public 	string 			GroupName = "None";

	//! [정책] UI Window 가 동시에 오픈되지 못하도록 하는 저장값 
	public eRsUILimitOption LimitOptionOr;

	//! [정책] 클라이언트 성능이 부족한 유저일 경우 UI Window 를 중지 시키기 위한 저장값 
	public eRsPerformanceOption PerformanceOption;
	
	//! [정책] 닫힐 때 대기하지 않고 즉시 제거 QA/기획팀 요청 - 2015.10.19
	public 	bool UseAutoDestroyWhenHide;

	public RsUIWindow	Inst { get { return Instance; } }

	//! PrefabForEditor
	[System.NonSerialized] public GameObject	PrefabForEditor = null;

	//! 내부 Lock 변수
	private bool bMakeProcess = false;

	public void ReSettingInstance( RsUIWindow win )
	{		
		Instance = win;
	}

	/// <summary>
	/// Returns null when PrefabName is empty, when loading fails or when the prefab has no T. The
	/// bMakeProcess flag is cleared on every return path so that a later call is not refused as
	/// recursive.
	/// </summary>
	public T MakeInst<T>(Camera targetCamera) where T : RsUIWindow
	{
		//! 재귀 검사 
		if( bMakeProcess == true ){
			RsDebug.Fabric_Critical_Exception( "RsUIWindowManaget MakeInst function recursive called !!! " );
			return null;
		}
		bMakeProcess = true;

		if( PrefabName != null && PrefabName.Length > 0) { 

			GameObject prefab = null;
			
			{
				// Turns an asset path into a bundle name. For example,
				// "Assets/Resources/UI/Win.prefab" becomes "UI/Win".
				string lazyLoadPrefabName = PrefabName.Replace( "Assets/Resources/", string.Empty );
				lazyLoadPrefabName = lazyLoadPrefabName.Replace( ".prefab", string.Empty );
				prefab = RsUtil.PrefabToGameObject( lazyLoadPrefabName, eBundleNameType.UI , true );
				if( prefab == null ) {
					bMakeProcess = false;
					return null;
				}
			}

			// A prefab without T is still parented under the camera, but Instance stays unset and
			// null is returned.
			T targetWindow = prefab.GetComponent<T>();
			if( targetWindow == null )
			{
				if( targetCamera != null )
				{
					prefab.transform.parent = targetCamera.transform;
					prefab.transform.localPosition	= Vector3.zero;
					prefab.transform.localScale		= Vector3.one;
					prefab.transform.localRotation	= Quaternion.identity;
				}
				bMakeProcess = false;
				return null;
			}
			
			/// Set Instance
			Instance 			= targetWindow;

			//! Attach Parent ( Camera ) 
			Instance.AttachToCamera( targetCamera );
						
			//! 윈도우에 Type을 저장하여 추후 참조 가능 
			Instance.MyWindowType	= this.WindowType;
			// The window receives its type, limit option, performance option and auto-destroy
			// setting from this entry so it can refer back to them later.
			Instance.MyLimitOption	= this.LimitOptionOr;
			Instance.MyPerformanceOption = this.PerformanceOption;
			Instance.UseAutoDestroyWhenHide = this.UseAutoDestroyWhenHide;

			bMakeProcess = false;
			return targetWindow;
		}

		bMakeProcess = false;
		return null;
	}

	public void Show( bool show, string customSubState, string customSubStateByUIMode, Camera targetCamera)
	{
		if( show == true )
		{
			//! 조건이 있으면 먼저 검사. 만약 조건에 의해 제약을 받으면s 리트슨 시킴 
			if( RsUIGlobalWindowMgr.IsCheckLimitOption(LimitOptionOr) == false )
			{
				//! 최초 인스턴스가 없을 때 생성 
				if( Inst == null )
				{
					this.MakeInst<RsUIWindow>(targetCamera);
					
					//! [정책] 요청이 없이는 강제로 닫힘. << 최초 생성시 강제로 닫히게 해줘야 함.
					if( Inst != null ) {
						// A newly made instance is hidden first, so it only becomes visible
						// through the ShowWindow call below.
						Inst.HideForAccess();
					}
				}	
				
				if( Inst != null ) 
				{
					//! SubState가 있으면 넣어줌 
					if( !string.IsNullOrEmpty(customSubState) && customSubState != "None" )
						Inst.CustomSubState = customSubState;
					else
						Inst.CustomSubState = string.Empty;

					//! UI 모드에 서브값이 있으면 넣어줌
					if( !string.IsNullOrEmpty(customSubStateByUIMode) && customSubStateByUIMode != "None" )
						Inst.CustomSubStateByUIMode = customSubStateByUIMode;
					else
						Inst.CustomSubStateByUIMode = string.Empty;

					RsUIWindow.ShowWindow( Inst );
				}	
			}else{
				RsUIGlobalWindowMgr.Call_CheckLimitOption_Window( LimitOptionOr, WindowType );
			}
		}
		else
		{
			//! 숨겨져 있는 상황에서 굳이 별도의 처리 필요 없음. 
			if( Inst != null ) { 
				RsUIWindow.CloseWindow(Inst); 
			}
		}
	}

	public void Toggle( string customSubState, string customSubStateByUIMode,Camera targetCamera ) {
		//! 인스턴스가 없는데 열려고 하면 열어줌. 
		if( Instance == null || Instance.IsShowWindow == false ) {
			Show( true, customSubState, customSubStateByUIMode, targetCamera );
		}
		else{
			Show( false, customSubState, customSubStateByUIMode, targetCamera );
		}
	}

	public void Destroy()
	{
		if( null != Instance ) {
			GameObject.Destroy(Instance.gameObject);
			Instance = null;
			// Flags texture cleanup, but only when an instance was actually destroyed.
			RsGlobalGameStatusMgr.IsGC_TextureDestroy = true;
		}
	}
}
