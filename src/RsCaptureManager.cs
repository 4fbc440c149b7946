/*
 * Runs a screenshot window. Showing it hides the field overlays, narrows the camera zoom range to
 * ZoomFactor_Min..ZoomFactor_Max and creates a receiver object; hiding it undoes all three. A
 * capture hides SceenshotGroup and shows the watermark, then starts a coroutine. The coroutine
 * waits for the end of the frame, reads the pixels, encodes a PNG, writes it to a platform path
 * and restores the UI. It then checks the file on disk and calls OnSaveComplete or OnSaveFail. The
 * wait-window lock eRsLock._RsCaptureManager is held from the capture until one of those calls or
 * a catch releases it, and lastSavePath and ballonShowtime carry the result into sharing and the
 * balloon timer.
 */
using UnityEngine;
using ZenteDex;
using System.Collections;
using System;
using System.IO;

public class RsCaptureManager : RsUIWindow
{
	/// <summary>
	/// When true, OnTogglePanelResultOBject switches only the result-object panel and leaves the
	/// field balloon panel hidden, as OnShowAfter set it.
	/// </summary>
	public bool  Hide_UIBallons = true;
	/// <summary>
	/// Assigned in OnAwakeUI and again in OnShowAfter; GET returns null until the window has woken.
	/// </summary>
	private static RsCaptureManager instance;

	public GameObject 		SceenshotGroup; 
	public GameObject 		WaterMark;
	public GameObject 		Button_Share;
	public GameObject 		Ballon_Share;
	public UnityEngine.Sprite 	Sprite_WaterMark_01;
	public UnityEngine.Sprite 	Sprite_WaterMark_02;
	/// <summary>
	/// x is the minimum and y the maximum, matching how OnHideBefore clamps against
	/// originZoomFactor.x and .y.
	/// </summary>
	public float ZoomFactor_Min = 0.125f;
	public float ZoomFactor_Max = 0.9f;
	public float duration_FadeIn = 0.2f;
	public float duration_FadeOut = 0.2f;
	/// <summary>
	/// Saved in OnShowAfter and restored in OnHideBefore, so a hide must follow a show or the
	/// camera gets a default (0,0) range.
	/// </summary>
	private Vector2  originZoomFactor;

	/// <summary>
	/// Saved names are this prefix plus a 14-digit yyyyMMddHHmmss local timestamp plus ".png", so
	/// two captures within one second share a name.
	/// </summary>
	string fileName = "myhome_capture_";
	string SS_Path_Android = @"mnt/sdcard/DCIM/Camera/";
	/// <summary>
	/// Null until the first successful capture; File.Exists(null) is false, so the iOS delete
	/// checks do nothing before then.
	/// </summary>
	string lastSavePath = null;
	int CaptureSizeX = 0;
	int CaptureSizeY = 0;
	/// <summary>
	/// Target size of the Kakao feed image; it sets the aspect of the band cut from the screen in
	/// OnShareKakaoFeedProcess.
	/// </summary>
	int KaKaoFeedTextureWidth = 690;
	int KaKaoFeedTextureHeight = 380;
	
	
	/// <summary>
	/// One receiver per show: created in OnShowAfter only if absent and destroyed in OnHideBefore.
	/// </summary>
	GameObject iOSReceiver;

	public static RsCaptureManager GET
	{
		get { return instance; }
	}
	
	public GameObject KakaoShareObject;
	public GameObject KakaoShareReward;
	public UISprite KakaoShareRewardIcon;
	public UILabel KakaoShareRewardLabel;
	public RsUIButton btnCaptureFullShot;
	
	bool m_IsGetDailyRoomShareReward = false;
	
	public bool IsGetDailyRoomShareReward
	{
		get { return m_IsGetDailyRoomShareReward; }
		// The reward badge shows only when today's share reward is still uncollected and the Kakao
		// identity provider is active.
		set
		{
			m_IsGetDailyRoomShareReward = value;

			RsUtil.SetActive(KakaoShareReward, !m_IsGetDailyRoomShareReward && RsPlatformMgr.Get.IsIdpKakao2);

			UpdateByShareReward();
			// Invoke looks the method up by its string name, so renaming UpdateByShareReward
			// silently drops this delayed second refresh.
			Invoke("UpdateByShareReward", 0.1f);
		}
	}


	/// <summary>
	/// Wrapper that exists so EventExecuteUpdateInfo can be reached through Invoke by name.
	/// </summary>
	void UpdateByShareReward()
	{
		EventExecuteUpdateInfo( );
	}

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
		
		// Set before the property below, whose setter touches this window's reward objects.
		instance = this;
		
		// Goes through the property rather than the field so the badge visibility is applied at
		// wake time.
		IsGetDailyRoomShareReward = ZenteDex.GameContext.CDPopupProfile.Get.IsGetDailyRoomShareReward;

		if (WaterMark != null)
		{
			RsUtil.SetChildLabelText(WaterMark, RsString.Get(ZenteDex.GameData.Ref_GameString.Capture_Copyright));
		}
		
	}
	
	protected override void OnShowAfter()
	{
		instance = this;
		
		if (SceenshotGroup != null)
		{
  			SceenshotGroup.SetActive(true);
		}
		if (WaterMark != null)
		{
			WaterMark.SetActive(false);
		}

		if (Button_Share != null)
		{
  			Button_Share.SetActive(false);
		}
		
		if (Ballon_Share != null)
		{
			Ballon_Share.SetActive(false);
		}
		if (!RsPlatformMgr.Get.IsIdpKakao2 && KakaoShareObject != null)
		{
			KakaoShareObject.SetActive(false);
		}

		// Field balloons, result objects and indicators are hidden so they do not appear in
		// captures; OnHideBefore turns all three back on.
		if (RsUIPanelFieldBalloon.Get != null)
		{
			RsUIPanelFieldBalloon.Get.gameObject.SetActive(false);
		}
		
		if (RsUIPanelResultObjMgr.Get != null)
		{
			RsUIPanelResultObjMgr.Get.gameObject.SetActive(false);
		}
		
		if (RsUIPanelIndicatorMgr.Get != null)
		{
			RsUIPanelIndicatorMgr.Get.gameObject.SetActive(false);
		}
		
		// Save first, then narrow; the order matters because OnHideBefore writes the saved value
		// back.
		originZoomFactor = CameraCtrl.instance.m_ConvertZoomFactor;
		CameraCtrl.instance.m_ConvertZoomFactor = new Vector2( ZoomFactor_Min, ZoomFactor_Max );

		// GetSDKLevel uses JNI, so it runs only on Android; elsewhere android_sdk_level stays 0.
		if (Application.platform == RuntimePlatform.Android)
		{
			android_sdk_level = GetSDKLevel();
		}

		if (iOSReceiver == null)
		{
		    iOSReceiver = new GameObject();
		    iOSReceiver.AddComponent<RsCaptureReceiver>();
		    iOSReceiver.name = "RsCaptureReceiver";  
		}
		if(null != btnCaptureFullShot)
		{
			// Full shots are unavailable inside a room; SetFullShot also returns early there.
			btnCaptureFullShot.isEnabled = !ObjectManager.instance.InRoom;
		}
		
		EventExecuteUpdateInfo( );
	}

	protected override void OnHideBefore()
	{
		if (RsUIPanelFieldBalloon.Get != null)
		{
			RsUIPanelFieldBalloon.Get.gameObject.SetActive(true);
		}

		if (RsUIPanelResultObjMgr.Get != null)
		{
			RsUIPanelResultObjMgr.Get.gameObject.SetActive(true);
		}
		
		if (RsUIPanelIndicatorMgr.Get != null)
		{
			RsUIPanelIndicatorMgr.Get.gameObject.SetActive(true);
		}
		
		CameraCtrl.instance.m_ConvertZoomFactor = originZoomFactor;
		// The zoom may have left the restored range while capturing; for example, a saved range of
		// (0.5, 2) and a current zoom of 0.125 gives a zoom of 0.5.
		if (CameraCtrl.instance.m_tk2dCamera.ZoomFactor < originZoomFactor.x)
		{
			CameraCtrl.instance.m_tk2dCamera.ZoomFactor = originZoomFactor.x;
		}
		else if (CameraCtrl.instance.m_tk2dCamera.ZoomFactor > originZoomFactor.y)
		{
			CameraCtrl.instance.m_tk2dCamera.ZoomFactor = originZoomFactor.y;
		}
		CameraCtrl.instance.Reset();
		
		if (iOSReceiver != null)
		{
			DestroyImmediate(iOSReceiver);
		}

		// On iOS the PNG sits in temporaryCachePath and is removed when the window closes; Android
		// files stay in the gallery folder.
		if (Application.platform == RuntimePlatform.IPhonePlayer && File.Exists(lastSavePath))
		{
			File.Delete(lastSavePath);
		}

	}
	
	protected override void OnHideAfter()
	{
		GC.Collect();
	}
	
	protected override void OnUpdateUI()
	{
		// A nonzero ballonShowtime means the share balloon is showing; after 7 seconds it is
		// hidden, and on iOS the saved file is deleted too.
		if (ballonShowtime > 0.0f)
		{
			if (( Time.time - ballonShowtime ) > 7.0f)
			{
				ballonShowtime = 0.0f;
				if (Ballon_Share != null)
				{
					Ballon_Share.SetActive(false);
				}

				if (Application.platform == RuntimePlatform.IPhonePlayer && File.Exists(lastSavePath))
				{
					File.Delete(lastSavePath);
				}

			}
		}
	}
	
	/// <summary>
	/// The UI change must come before the coroutine, which waits for the end of the frame so the
	/// captured frame already has the watermark and no buttons.
	/// </summary>
	public void OnScreenShot()
	{
		if (SceenshotGroup != null)
		{
  			SceenshotGroup.SetActive(false);
		}
		if (WaterMark != null)
		{
			WaterMark.SetActive(true);
		}
		
		StartCoroutine( OnCaptureTexture2D() );
	}
	
	/// <summary>
	/// Toggle on hides the result-object panel and toggle off shows it again; balloons follow only
	/// when Hide_UIBallons is false.
	/// </summary>
	public void OnTogglePanelResultOBject(UIToggle toggle)
	{
		if (!toggle.value)
		{
			if (RsUIPanelResultObjMgr.Get != null)
			{
		  		RsUIPanelResultObjMgr.Get.gameObject.SetActive(true);
			}
			if (!Hide_UIBallons) 
			{
				if (RsUIPanelFieldBalloon.Get != null)
				{
					RsUIPanelFieldBalloon.Get.gameObject.SetActive(true);
				}
			}
		}
		else
		{
			if (RsUIPanelResultObjMgr.Get != null)
			{
				RsUIPanelResultObjMgr.Get.gameObject.SetActive(false);
			}

			if (!Hide_UIBallons) 
			{
				if (RsUIPanelFieldBalloon.Get != null)
				{
					RsUIPanelFieldBalloon.Get.gameObject.SetActive(false);
				}
			}
		}
		
	}	
	
	public void OnShareKakaoFeed()
	{
		StartCoroutine( OnShareKakaoFeedProcess(KaKaoFeedTextureWidth, KaKaoFeedTextureHeight) );
	}

	public System.Collections.IEnumerator OnShareKakaoFeedProcess(int tWidth = 690, int tHeight = 380)
	{
		// Locks the UI for the whole process; the unlock is at the end of the coroutine.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.OnShareKakaoFeedProcess, true);

		// ReadPixels reads the back buffer, so it must run after the frame has finished rendering.
		yield return new WaitForEndOfFrame();
		
		// A full-width band with the target aspect, centred vertically: on a 1080x1920 screen the
		// rate is 380/690 ≈ 0.5507, rHeight = 594 and startHeight = 960 - 297 = 663.
		float tHeightRate = tHeight / (float)tWidth;
		
		int rWidth  = Screen.width;
		int rHeight = (int)(Screen.width * tHeightRate);
		
		int startHeight = (Screen.height / 2) - (rHeight / 2); 
		
		Texture2D tex = new Texture2D(rWidth, rHeight, TextureFormat.RGB24, false);

		// The source rect covers only the band, matching the texture's rWidth x rHeight size.
		tex.ReadPixels(new Rect(0, startHeight, rWidth, rHeight), 0, 0, false);


		tex.Apply();
		
        // Scales the band to tWidth x tHeight and waits for the resize coroutine to finish before
        // going on.
        RsResizeTextureThread thread = new RsResizeTextureThread();
        thread.Init(tex, new Vector2(tWidth, tHeight));
        yield return StartCoroutine(thread._ResizeTexture());

        if (thread.isSuccess && thread.resizedTexture != null)
        {
            // The share window receives the thread object, which holds the resized texture.
            RsUIMode.WindowKakaoShare.ShowRoomSharePostFeed(thread);
        }
		
		// Only the band texture is destroyed here; the resized texture stays with the thread.
		RsUtil.DestroyTexture(ref tex, true);
		
		GC.Collect();
        Resources.UnloadUnusedAssets();

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.OnShareKakaoFeedProcess, false);
		
		yield return null;
	}
	
	/// <summary>
	/// Shows the amount as "+amount" (30 becomes "+30"); the icon changes only when item data is
	/// found for ItemId, otherwise the previous icon remains.
	/// </summary>
	public void SetKakaoShareRewardInfo(int ItemId, int ItemAmount)
	{
		RsUtil.SetLabelText(KakaoShareRewardLabel, string.Format("+{0}", ItemAmount));
		
		ZenteDex.GameData.DBC_ItemData data = ZenteDex.GameData.DBC_ItemData.GetData(ItemId, true);
		
		if (data != null)
		{
			RsUIAtlasManager.Get.SetSpriteInfo(KakaoShareRewardIcon, data.AtlasType, data.IconId.ToString() );
		}
	}

	/// <summary>
	/// needRollback is true only from SetFullShot, so the camera is returned to its pre-capture
	/// state after the pixels are read.
	/// </summary>
	public System.Collections.IEnumerator OnCaptureTexture2D(bool needRollback = false)
	{
		// Starts as an empty array so the later code still holds a valid array if the capture
		// throws.
		byte[] captureScreenShot = new byte[0];

		string timeNow = System.DateTime.Now.ToString("yyyyMMddHHmmss");
        string saveFileName = string.Format("{0}{1}.png", fileName, timeNow);
        string mPath = GetPathCameraRoll(saveFileName);
		
		// On iOS only the newest capture is kept; the previous file is deleted before a new one is
		// taken.
		if (Application.platform == RuntimePlatform.IPhonePlayer && File.Exists(lastSavePath))
		{
			File.Delete(lastSavePath);
		}
		
		yield return new WaitForEndOfFrame();

        Debug.Log("OnCaptureTexture2D Start");
        Valrinor.Common.NZDebug.Debug("OnCaptureTexture2D Start");
		
		// Exceptions here are swallowed; the file check below decides between success and failure.
		try 
		{
			Texture2D capture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
			
			// Passing true recalculates the mipmap chain created by the constructor.
			capture.ReadPixels (new Rect (0, 0, Screen.width, Screen.height), 0, 0, true);
			capture.Apply ();
			
			
			// Only the PNG bytes are kept; the GPU texture is released at once.
			captureScreenShot = capture.EncodeToPNG();
			RsUtil.DestroyTexture(ref capture, true);
			
			if(Application.platform == RuntimePlatform.Android)
			{
				if (!Directory.Exists(SS_Path_Android))
				{
                    Directory.CreateDirectory (SS_Path_Android);
				}
			}

            Debug.Log(string.Format("File.WriteAllBytes({0}, {1})", mPath, captureScreenShot.Length));
            Valrinor.Common.NZDebug.Debug(string.Format("File.WriteAllBytes({0}, {1})", mPath, captureScreenShot.Length));
			File.WriteAllBytes(mPath, captureScreenShot);

            Debug.Log(string.Format("after File.WriteAllBytes({0}, {1})", mPath, captureScreenShot.Length));
            Valrinor.Common.NZDebug.Debug(string.Format("after File.WriteAllBytes({0}, {1})", mPath, captureScreenShot.Length));

        }
		catch (System.Exception)
		{
		}

		if (needRollback)
		{
			CameraCtrl.instance.RollBackCaputure();
		}

		// The fade runs after the read, so the flash never appears in the image.
		yield return StartCoroutine(RsUIGlobalCommon.Get.ScreenShotFadeInOut(duration_FadeIn));
		
		// Released by OnSaveComplete, OnSaveFail, the iOS failure branch or the catch below.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._RsCaptureManager, true);
		
		Debug.Log(string.Format("RsCaptureManager"));
		Valrinor.Common.NZDebug.Debug(string.Format("RsCaptureManager"));
		if (SceenshotGroup != null)
		{
  			SceenshotGroup.SetActive(true);
		}
		if (WaterMark != null)
		{
 			WaterMark.SetActive(false);
		}
		
		// SetFullShot hides the dialog pool before capturing; it is shown again here.
		if (RsUIGlobalDialogMgr.Get != null)
		{
			RsUIGlobalDialogMgr.Get.DialogPool.gameObject.SetActive(true);
		}
		
		try 
		{
			FileInfo fileData = new FileInfo(mPath);
			
			// Success requires a file that exists and is not empty.
			if (File.Exists(mPath) && fileData.Length > 0)
			{
                Debug.Log(string.Format("Sucess Capture {0}", mPath));
                Valrinor.Common.NZDebug.Debug(string.Format("Sucess Capture {0}", mPath));
				// Kept for timeline sharing and for the iOS cleanup on the next capture or hide.
				lastSavePath = mPath;

				if (Application.platform == RuntimePlatform.Android)
				{
					RefreshAndroidGallery(mPath);
					OnSaveComplete();

	                Debug.Log(string.Format("OnSaveComplete"));
	                Valrinor.Common.NZDebug.Debug(string.Format("OnSaveComplete"));
				}
				else if (Application.platform == RuntimePlatform.IPhonePlayer)
				{
					SaveToIOSCameraRoll(captureScreenShot);
				}
				else
				{
					OnSaveComplete();
				}
			}
			else 
			{
                Debug.Log(string.Format("Fail Capture"));
                Valrinor.Common.NZDebug.Debug(string.Format("Fail Capture"));
                // Diagnostic logs that tell a missing file apart from an empty one.
                if (!File.Exists(mPath))
                {
                    Debug.Log(string.Format("File.Exists"));
                    Valrinor.Common.NZDebug.Debug(string.Format("File.Exists"));
                }

                if (fileData.Exists && fileData.Length <= 0)
                {
                    Debug.Log(string.Format("fileData.Length"));
                    Valrinor.Common.NZDebug.Debug(string.Format("fileData.Length"));
                }

				// Removes a zero-length file and clears the path so no share can use it.
				if (File.Exists(mPath))
				{
					File.Delete(mPath);
				}
				lastSavePath = string.Empty;
				// Outside iOS the failure message is shown by OnSaveFail; on iOS only the lock is
				// released.
				if (Application.platform != RuntimePlatform.IPhonePlayer)
				{
					OnSaveFail();
				}
				else
				{
					RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._RsCaptureManager, false);
				}

			}
		}
		catch (Exception)
		{
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._RsCaptureManager, false);
		}

		captureScreenShot = null;

		GC.Collect();
        Resources.UnloadUnusedAssets();
		
		yield return new WaitForEndOfFrame();
	}
	
	/// <summary>
	/// Zooms out to the capture maximum and hides dialogs before taking a capture that ends with a
	/// camera rollback.
	/// </summary>
	public void SetFullShot()
	{
		if(ObjectManager.instance.InRoom)
			return;
		
		CameraCtrl.instance.SetCameraZoomMax(ZoomMaxType.CAPTURE);

		if (RsUIGlobalDialogMgr.Get != null)
		{
			RsUIGlobalDialogMgr.Get.DialogPool.gameObject.SetActive(false);
		}
		
		
		if (SceenshotGroup != null)
		{
  			SceenshotGroup.SetActive(false);
		}
		if (WaterMark != null)
		{
			WaterMark.SetActive(true);
		}

        StartCoroutine(OnCaptureTexture2D(true));

		
	}


	/// <summary>
	/// Renders the panorama capture camera into a 2048x2048 render texture and crops the field tile
	/// manager's capture rectangle at half its coordinates: a position of (400, 600) and a size of
	/// (3001, 2000) give (200, 300, 1500, 1000) after integer division.
	/// </summary>
	System.Collections.IEnumerator OnCaptureRenderTexture()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer && File.Exists(lastSavePath))
		{
			File.Delete(lastSavePath);
		}
		byte[] captureScreenShot = new byte[0];
	
		yield return new WaitForSeconds(0.2f);


		string timeNow = System.DateTime.Now.ToString("yyyyMMddHHmmss");
        string saveFileName = string.Format("{0}{1}.png", fileName, timeNow);
        string mPath = GetPathCameraRoll(saveFileName);
	
		Camera scaleCam = RsPanoramaManager.GET.CaptureCamera;
		scaleCam.gameObject.SetActive(true);
		// Aspect 1 matches the square render texture.
		scaleCam.aspect = 1;
	
	
		yield return StartCoroutine(RsUIGlobalCommon.Get._FadeOut(duration_FadeOut, Color.white));
		yield return StartCoroutine(RsUIGlobalCommon.Get._FadeIn(duration_FadeIn));
		
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._RsCaptureManager, true);


		try 
		{
			bool isHalfSize = false;
			isHalfSize = true;
			
			RenderTexture renderTexture = new RenderTexture(2048, 2048, 24);
			scaleCam.targetTexture = renderTexture;
			
			scaleCam.Render();
			
			posX = (int)RsFieldTileMgr.Get.Capture_Pos.x;
			posY = (int)RsFieldTileMgr.Get.Capture_Pos.y;
			sizeW = (int)RsFieldTileMgr.Get.Capture_Size.x;
			sizeH = (int)RsFieldTileMgr.Get.Capture_Size.y;
		
			if (isHalfSize)
			{
				posX  = posX / 2;
				posY  = posY / 2;
				sizeW = sizeW / 2;
				sizeH = sizeH / 2;
			}
			
			Texture2D capture = new Texture2D(sizeW, sizeH, TextureFormat.RGB24, false);
			// ReadPixels reads from the active render texture, so it has to be set first.
			RenderTexture.active = renderTexture;
			
			
			capture.ReadPixels (new Rect (posX, posY, sizeW, sizeH), 0, 0);
			capture.Apply ();
	
			captureScreenShot = capture.EncodeToPNG();
			
			// Detaching the render texture lets later rendering go back to the screen.
			RenderTexture.active = null;
			scaleCam.targetTexture = null;			
			RsUtil.DestroyTexture(ref capture, true);
			
			if (Application.platform == RuntimePlatform.Android && !Directory.Exists(SS_Path_Android))
			{
                Directory.CreateDirectory (SS_Path_Android);
			}
			File.WriteAllBytes(mPath, captureScreenShot);


		}
		catch (System.Exception)
		{
		}
		
		// The capture camera is switched off after every attempt, whether the write succeeded or
		// not.
		scaleCam.gameObject.SetActive(false);	
	
		if (SceenshotGroup != null)
		{
  			SceenshotGroup.SetActive(true);
		}
		if (WaterMark != null)
		{
 			WaterMark.SetActive(false);
		}
		
		try 
		{
			FileInfo fileData = new FileInfo(mPath);
			
			if (File.Exists(mPath) && fileData.Length > 0)
			{
				lastSavePath = mPath;

				if (Application.platform == RuntimePlatform.Android)
				{
					RefreshAndroidGallery(mPath);
					OnSaveComplete();
				}
				else if (Application.platform == RuntimePlatform.IPhonePlayer)
				{
					SaveToIOSCameraRoll(captureScreenShot);
				}
				else
				{
					OnSaveComplete();
				}
			}
			else 
			{
				if (File.Exists(mPath))
				{
					File.Delete(mPath);
				}
				lastSavePath = string.Empty;
				if (Application.platform != RuntimePlatform.IPhonePlayer)
				{
					OnSaveFail();
				}

			}
		}
		catch (Exception)
		{
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._RsCaptureManager, false);
		}

		
		captureScreenShot = null;
		
		GC.Collect();
        Resources.UnloadUnusedAssets();
		
		yield return new WaitForEndOfFrame();
	}
	
	/// <summary>
	/// Starts the 7-second balloon timer checked in OnUpdateUI and releases the capture lock.
	/// </summary>
	public void OnSaveComplete()
	{
		RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Capture_Success);

		if (Button_Share != null)
		{
  			Button_Share.SetActive(true);
		}
	
		if (Ballon_Share != null)
		{
			Ballon_Share.SetActive(true);
			ballonShowtime = Time.time;
		}
	
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._RsCaptureManager, false);
	}

	public void OnSaveFail()
	{
		RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Capture_Failure);

		if (Button_Share != null)
		{
  			Button_Share.SetActive(false);
		}
		
		if (Ballon_Share != null)
		{
			Ballon_Share.SetActive(false);
			ballonShowtime = 0.0f;
		}
	
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._RsCaptureManager, false);
	}
	
	/// <summary>
	/// Same as OnSaveFail but with the iOS permission message, and it also frees memory.
	/// </summary>
	public void OnSaveFailPermission()
	{
		RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Capture_ios_auth_failed);

		if (Button_Share != null)
		{
			Button_Share.SetActive(false);
		}
		
		if (Ballon_Share != null)
		{
			Ballon_Share.SetActive(false);
			ballonShowtime = 0.0f;
		}
		
		GC.Collect();
        Resources.UnloadUnusedAssets();
	
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._RsCaptureManager, false);
	}
	
	
	/// <summary>
	/// Each output index px maps to column px % targetWidth and row floor(px / targetWidth),
	/// sampled bilinearly at (col/targetWidth, row/targetHeight); with width 4 and height 4, px 5
	/// samples (0.25, 0.25). GetPixels on the new texture supplies a correctly sized array.
	/// </summary>
	private Texture2D ScaleTexture(Texture2D source,int targetWidth,int targetHeight) {
		Texture2D result=new Texture2D(targetWidth,targetHeight,source.format,true);
		Color[] rpixels=result.GetPixels(0);
		float incX=(1.0f / targetWidth);
		float incY=(1.0f / targetHeight);
		for(int px=0; px<rpixels.Length; px++) {
			rpixels[px] = source.GetPixelBilinear(incX*((float)px%targetWidth),incY*Mathf.Floor(px/targetWidth));
		}
		result.SetPixels(rpixels,0);
		result.Apply();
		return result;
	}
	
	/// <summary>
	/// Works only when a capture path exists; it stops the balloon timer and hands lastSavePath to
	/// the timeline writer.
	/// </summary>
	public void OnTimeLineShare()
	{
		if ((Ballon_Share != null) && (lastSavePath != string.Empty))
		{
			Ballon_Share.SetActive(false);
			
			ballonShowtime = 0.0f;
			
			RsUIMode.WindowTimelineWrite.SetGameFeedWrite_Field(ZenteDex.GameData.Ref_GameFeed.FIELD, lastSavePath, CaptureSizeX, CaptureSizeY);
		}
	}
	
	/// <summary>
	/// 0 means no balloon timer is running.
	/// </summary>
	private float ballonShowtime;
	
	/// <summary>
	/// Android gives "mnt/sdcard/DCIM/Camera/&lt;name&gt;" after the trailing slash is cut; iOS
	/// uses temporaryCachePath; elsewhere the last segment of dataPath is cut, so the file goes
	/// beside the data folder.
	/// </summary>
	public string GetPathCameraRoll(string filename)
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			string path = SS_Path_Android;
			path = path.Substring(0 , path.LastIndexOf('/'));
			return Path.Combine(path, filename);
		}
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			string path = Application.temporaryCachePath;
			return Path.Combine(path, filename);
		}
		
		string pathDefault = Application.dataPath;
		pathDefault = pathDefault.Substring(0 , pathDefault.LastIndexOf('/'));
		return Path.Combine(pathDefault, filename);
	}

    /// <summary>
    /// Blends the watermark into the bottom-right corner, inset by padding; with a background width
    /// of 1000, padding 20 and a watermark width of 200, x runs from 780 to 979. The Lerp weight is
    /// the watermark alpha, so alpha 0 keeps the background. The background is changed in place and
    /// returned.
    /// </summary>
    public Texture2D AddWatermark(Texture2D background, Texture2D watermark)
    {
        int bgWidth = background.width - padding - watermark.width;
        int bgHeight = padding;

        for(int x = bgWidth; x < bgWidth + watermark.width; x++)
        {
            for(int y = bgHeight; y< bgHeight + watermark.height; y++)
            {
                Color bgColor = background.GetPixel(x, y);
                Color wmColor = watermark.GetPixel(x - bgWidth, y - bgHeight);
                Color final_color = Color.Lerp(bgColor, wmColor, wmColor.a / 1.0f);
                background.SetPixel(x, y, final_color);
            }
        }
        background.Apply();    

        return background;
    }

    /// <summary>
    /// Only the width is compared; when it matches, the sprite's own shared texture is returned, so
    /// callers must not destroy the result in that case.
    /// </summary>
    public static Texture2D textureFromSprite(Sprite sprite) {
        if(sprite.rect.width!=sprite.texture.width){
            Texture2D newText=new Texture2D((int)sprite.rect.width,(int)sprite.rect.height);
            Color[] newColors=sprite.texture.GetPixels((int)sprite.textureRect.x,
                                                       (int)sprite.textureRect.y,
                                                       (int)sprite.textureRect.width,
                                                       (int)sprite.textureRect.height );
            newText.SetPixels(newColors);
            newText.Apply();
            return newText;
        } else
            return sprite.texture;
    }
	
	private void RefreshAndroidGallery(string path)
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject curActivity = ajc.GetStatic<AndroidJavaObject>("currentActivity");
			
			if (android_sdk_level < 19)
			{
				AndroidJavaClass ajc2 = new AndroidJavaClass( "android.net.Uri" );
				AndroidJavaObject javaObject = new AndroidJavaObject("android.content.Intent", new object[]{"android.intent.action.MEDIA_MOUNTED", ajc2.CallStatic<AndroidJavaObject>("parse","file://" + path)} );
				
				curActivity.Call("sendBroadcast", javaObject);
			}
			else
			{
				AndroidJavaObject newObj = new AndroidJavaObject("com.pridavel.myhome.galleryrefresh.GalleryRefreshPlugin");
				newObj.Call("SetActivity", curActivity);
				newObj.Call("scanFile", path);
			}

		}
	}


	int android_sdk_level = 0;
	
	
	private void SaveToIOSCameraRoll(byte[] data)
	{
	}
	
    /// <summary>
    /// Reads android.os.Build.VERSION.SDK_INT through JNI; callable only on Android.
    /// </summary>
    public int GetSDKLevel() 
	{ 
         AndroidJavaClass clsVersion = new AndroidJavaClass("android.os.Build$VERSION"); 
 	
         return clsVersion.GetStatic<int>("SDK_INT"); 
	}
	
	/// <summary>
	/// Overwritten by OnCaptureRenderTexture with the halved crop rectangle on every render
	/// capture.
	/// </summary>
	public int posX  = 0;
	public int posY  = 0;
	public int sizeW = 0;
	public int sizeH = 0;
	/// <summary>
	/// Inset from the right and bottom edges used by AddWatermark.
	/// </summary>
	public int padding = 0;
	public int fileSize_W = 3200;
	
	
	
	
	/// <summary>
	/// ScreenCapture.CaptureScreenshot writes asynchronously, so after the short wait and the
	/// fades, success is judged only by whether the file exists. Unlike the other capture paths, no
	/// wait-window lock is taken.
	/// </summary>
	IEnumerator OnCapture()
	{
		string timeNow = System.DateTime.Now.ToString("yyyyMMddHHmmss");
        string saveFileName = string.Format("{0}{1}.png", fileName, timeNow);
        string mPath = RsUtil.pathForDocumentsFile(saveFileName);
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			ScreenCapture.CaptureScreenshot(mPath);
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			ScreenCapture.CaptureScreenshot(mPath);
		}
		else
		{
			ScreenCapture.CaptureScreenshot(mPath);
		}
		
		yield return new WaitForSeconds(0.1f);
		
		yield return StartCoroutine(RsUIGlobalCommon.Get._FadeOut(duration_FadeOut, Color.white));
		yield return StartCoroutine(RsUIGlobalCommon.Get._FadeIn(duration_FadeIn));

		if (SceenshotGroup != null)
		{
  			SceenshotGroup.SetActive(true);
		}
		if (WaterMark != null)
		{
 			WaterMark.SetActive(false);
		}
		
		if (File.Exists(mPath))
		{
			lastSavePath = mPath;
			
			RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Capture_Success);

			if (Button_Share != null)
			{
	  			Button_Share.SetActive(true);
			}
			
			if (Ballon_Share != null)
			{
				Ballon_Share.SetActive(true);
				ballonShowtime = Time.time;
			}
		}
		else
		{
			lastSavePath = string.Empty;
			RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Capture_Failure);
			if (Button_Share != null)
			{
	  			Button_Share.SetActive(false);
			}
			
			if (Ballon_Share != null)
			{
				Ballon_Share.SetActive(false);
				ballonShowtime = 0.0f;
			}
		}
		
		yield return new WaitForEndOfFrame();
	}
}
