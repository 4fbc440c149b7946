/*
 * Runs the start-up splash: an optional Android permission step, then the image or movie step,
 * then an end tween. After that, the global game status moves from Splash to LoadingLogin.
 * splashInit sets m_bUseStillImage, which picks a still image with optional sound over a movie
 * driven by media player callbacks. The sound preference lives in RsAppInfo, loaded lazily from an
 * XML options file in the documents folder and saved by SetUseSound. One instance survives scene
 * loads. isSplashFinish and DestroySplash let other code poll for the end and remove the splash.
 */
using System.Collections; 
using System.Collections.Generic; 
using System.Xml.Serialization; 
using System.IO; 

using UnityEngine;
using ZenteDex.GameData;
public class RsUIRootSplash : MonoBehaviour {    
	public UITweener	tweenSplahDORTELIX; 

	public Camera		cameraSplash; 

	public MediaPlayerCtrl	mediaPlayerCtrl; 
	public UITexture		textureSplash; 
	public AudioSource		audioSplash;

	/// <summary>
	/// Set by the video error callback; this skips playing the movie, but the splash still goes on
	/// to finish.
	/// </summary>
	private bool m_error = false; 
	private bool m_bUseStillImage;  

	private const string PREF_KEY_UseSound = "_PREF_KEY_RsUIRootSplash_UseSound_";  
	private static RsAppInfo mAppInfo;

	public RsUIRootSplash Get { get { return RsUIRootSplash.instance; } } 
	private static RsUIRootSplash instance = null;  

	/// <summary>
	/// Cleared only by SplashFinish; isSplashFinish reads it.
	/// </summary>
	private bool m_isPlaying = true; 
	private bool m_isLoading = true;  

	/// <summary>
	/// Camera background while the movie plays; the other colour is applied once the image or movie
	/// step ends.
	/// </summary>
	public Color splashMovieBgColor = new Color(250.0f / 255.0f, 1.0f, 0.0f / 255.0f); 
	public Color splashDORTELIXBgColor = Color.white; 

	public static void SetUseSound(bool state) { 
		// Writes the whole RsAppInfo to the options file at once.
		AppInfo.SplashSoundOn = state; 
		SaveAppInfo(); 
	}  

	void Awake() { 
		// The newest splash wins: an existing one is destroyed so only one object survives scene
		// loads.
		if (RsUIRootSplash.instance != null) { 
			DestroyObject(RsUIRootSplash.instance.gameObject); 
		} 
		RsUIRootSplash.instance = this; 
		DontDestroyOnLoad(this.gameObject); 
	}  


	public static RsAppInfo AppInfo {     
		get {         
			// Loaded once, on first access. A missing file or a null load result gives defaults
			// (sound on), which are not written until SaveAppInfo.
			if (RsUIRootSplash.mAppInfo == null) {             
				string fp = RsUtil.pathForDocumentsFile(Constants.FILE_APP_OPTION); 

				if(File.Exists(fp)){ 
					RsUIRootSplash.mAppInfo = RsNetConstants.LoadXml<RsAppInfo>(fp);             
				}             

				if(RsUIRootSplash.mAppInfo == null){                
					RsUIRootSplash.mAppInfo = new RsAppInfo();             
				} 
			}  

			return RsUIRootSplash.mAppInfo; 
		} 
		set { 
			RsUIRootSplash.mAppInfo = value; 
		} 
	}  


	public static void SaveAppInfo() { 
		string fp = RsUtil.pathForDocumentsFile(Constants.FILE_APP_OPTION);  
		RsNetConstants.SaveXml<RsAppInfo>(fp, RsUIRootSplash.AppInfo); 
	}  


	void Start() { 
		RsUtil.InitCrashlytics = true; 
		StartCoroutine(splashProcess()); 
	}  


	void splashInit() {          
		bool bUseStillImage = true; 
		m_isPlaying = true; 
		m_isLoading = true;         
		m_bUseStillImage = bUseStillImage;          

		if (textureSplash != null) {
			textureSplash.gameObject.SetActive(true == bUseStillImage); 
		}

		if (mediaPlayerCtrl != null) {
			mediaPlayerCtrl.gameObject.SetActive(false == bUseStillImage); 
		}

		if (m_bUseStillImage == false) // True 이므로 이 구문으로 들어오지 않음	.
		{             

			if (mediaPlayerCtrl != null) {                 

				mediaPlayerCtrl.SetVolume(RsUIRootSplash.AppInfo.SplashSoundOn ? 1 : 0);  
				mediaPlayerCtrl.OnReady = () => { m_isLoading = false; }; 
				mediaPlayerCtrl.OnVideoError += (MediaPlayerCtrl.MEDIAPLAYER_ERROR err, MediaPlayerCtrl.MEDIAPLAYER_ERROR errEx) => { m_isLoading = false; m_error = true; };             
			} 
		} 

		// Runs after the permission step, so the status turns to Splash only once permission has
		// been granted.
		RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.Splash;  
	}   


	IEnumerator splashProcess() {          
		// Runtime Permission Start Up Process.        
		if (RsPlatformMgr.Get.NeedCheckPermission) {             
			// While permission is asked, the splash camera sits just below the global UI camera,
			// then moves just above it. If permission is refused, the coroutine ends here and
			// isSplashFinish stays false.
			RsGlobalGameStatusMgr.Get.InitFreeBundleData();
		    if(cameraSplash!=null)
                cameraSplash.depth = RsUIGlobalCommon.Get.MyCamera.depth - 1.0f;
			yield return StartCoroutine(RsPlatformMgr.Get._CheckAndroidPermission());              
			if (RsPlatformMgr.Get.IsAndroidPermissionOk == false)                 
				yield break; 
		    if(cameraSplash!=null)
				cameraSplash.depth = RsUIGlobalCommon.Get.MyCamera.depth + 1.0f;
		}      


		splashInit();          


		// Without a Pro license, waits an extra 4.2 seconds before the image or movie step.
		if (Application.HasProLicense() == false) { 
			//Delay a little to please tests.             
			yield return new WaitForSeconds(4.2f); // 무료버전 사용자에게 보여주기 위한 시간                   
		}         
		// Still image: one frame, the sound if enabled, then 1.8 s. Without a Pro license, that
		// comes to about 4.2 + 1.8 = 6 s.
		if (m_bUseStillImage) {             

			yield return new WaitForEndOfFrame();             

			if (audioSplash != null && RsUIRootSplash.AppInfo.SplashSoundOn) {                 
				audioSplash.Play();             
			} 

			yield return new WaitForSeconds(1.8f);         
		} else if (mediaPlayerCtrl != null) { 
			// Waits, polling each frame, until OnReady or OnVideoError clears m_isLoading.
			while (m_isLoading) {                 
				yield return true; 
			}           
			if (m_error == false) {                 
				mediaPlayerCtrl.Play();                 
				if (cameraSplash) {                     
					cameraSplash.backgroundColor = splashMovieBgColor; 
				}                  
				// Plays until END, and stops early on any state other than READY or PLAYING.
				while (true) { 
					if (mediaPlayerCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.END)                         
						break;                     
					if (mediaPlayerCtrl.GetCurrentState() != MediaPlayerCtrl.MEDIAPLAYER_STATE.READY && mediaPlayerCtrl.GetCurrentState() != MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)                         
						break;                     
					yield return true;                 
				}             
			}         
		}          

		if (cameraSplash) {             
			cameraSplash.backgroundColor = splashDORTELIXBgColor;         
		}          
		yield return new WaitForEndOfFrame();          

		// With an end tween, SplashFinish runs from its onFinished event; otherwise it runs at
		// once.
		if (tweenSplahDORTELIX != null) {             
			if (mediaPlayerCtrl != null) {                 
				mediaPlayerCtrl.gameObject.SetActive(false);             
			}             

			EventDelegate.Add(tweenSplahDORTELIX.onFinished, SplashFinish);             
			tweenSplahDORTELIX.gameObject.SetActive(true);         
		} else {             
			SplashFinish();         
		}          

		yield return true;     
	}  


	void OnDestroy() {          
		if (instance == this) {
			instance = null; 
		}
	}  


	private void SplashFinish() {          
		m_isPlaying = false;          
		RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.LoadingLogin;     
	}  


	/// <summary>
	/// True when no splash instance exists or its end step has run.
	/// </summary>
	public static bool isSplashFinish {          
		get { return instance == null || !instance.m_isPlaying; } 
	}  


	/// <summary>
	/// Returns whether an instance was found. OnDestroy clears the static reference once the object
	/// is actually destroyed.
	/// </summary>
	public static bool DestroySplash() {          
		if (instance != null) {
			Debug.LogWarning("RsUIRootSplash.DestroySplash() instance not null");
			DestroyObject(instance.gameObject);             
			return true;         
		}  
		Debug.LogWarning("RsUIRootSplash.DestroySplash() instance is null");
		return false;     
	} 
}  


/// <summary>
/// App options saved as XML; only the splash sound flag is stored.
/// </summary>
public class RsAppInfo {     
	[XmlElement]
    public bool SplashSoundOn = true;
}
