/*
 * Lets the player take a camera shot or pick a gallery image through NativeToolkit and hands the
 * texture and its path to the crop window. Each request subscribes its handler to the toolkit
 * event just before the native call, and the handler unsubscribes itself, so one result reaches it
 * once. IsPauseToReConnectCheck is off while the native UI is open and back on when its result
 * arrives.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public class RsUIWindowPopupPhotoSelect : RsUIWindow
{
	private string imagePath;

	/// <summary>
	/// Blocks repeat taps on the gallery button while its coroutine runs; it is also cleared on
	/// hide.
	/// </summary>
	private	bool IsButtonSignupPhoto	= false;

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
	}

	protected override void OnHideBefore()
	{
		base.OnHideBefore();

		IsButtonSignupPhoto	= false;
	}

	public void ShowPhotoSelect()
	{
		ShowWindow();
	}

	public void OnButton_Camera()
	{
		RsPlatformMgr.Get.IsPauseToReConnectCheck = false;
		NativeToolkit.OnCameraShotComplete += new Action<UnityEngine.Texture2D, string>(this.OnImageLoadByCamera);
		NativeToolkit.TakeCameraShot();
		CloseWindow();
	}

	private	void OnImageLoadByPicked(UnityEngine.Texture2D tex, string imgPath)
	{
		RsPlatformMgr.Get.IsPauseToReConnectCheck = true;
		imagePath = imgPath;
		// Removing a newly made delegate works because delegates with the same target and method
		// compare equal.
		NativeToolkit.OnImagePicked -= new Action<UnityEngine.Texture2D, string>(this.OnImageLoadByPicked);

		if ( tex == null )
		{
			if( RsGlobalGameStatusMgr.Get.MemoryKind == eRsMemory.Low )
				RsTk2dMaterialMgr.Get.ForceReLoadingAll();

			return;
		}
		else
		{
			RsUIMode.WindowImageCrop.ShowImageCrop( imgPath, tex );
		}
	}
	
	private	void OnImageLoadByCamera(UnityEngine.Texture2D tex, string imgPath)
	{
		RsPlatformMgr.Get.IsPauseToReConnectCheck = true;
		imagePath = imgPath;
		NativeToolkit.OnCameraShotComplete -= new Action<UnityEngine.Texture2D, string>(this.OnImageLoadByCamera);

		// The toolkit reports a cancelled shot through this path value.
		if (imgPath == "Cancelled")
		{	// 사진 선택 취소됨.
			return;
		}

		if ( tex == null )
		{
			return;
		}		
				
		RsUIMode.WindowImageCrop.ShowImageCrop( imgPath, tex );
	}

	private	void OnImageLoadByCameraShot(UnityEngine.Texture2D tex, string imgPath)
	{
		RsPlatformMgr.Get.IsPauseToReConnectCheck = true;
		imagePath = imgPath;

		if (imgPath == "Cancelled")
		{	// 사진 선택 취소됨.
			return;
		}

		if (tex == null)
		{
			return;
		}

		//GPU 텍스쳐 최대 사이즈 이상이면 다시 가져오기
		if ( tex.width > 4096 || tex.height > 4096 )
		{
			RsUtil.DestroyTexture( ref tex, true );
			tex = null;
			Resources.UnloadUnusedAssets();
			GC.Collect();

			RsUIMode.WindowImageCrop.ShowImageCrop( imgPath, LoadImageFromFile(imgPath) );
		}
		else
		{
			RsUIMode.WindowImageCrop.ShowImageCrop( imgPath, tex );
		}
	}

	public static Texture2D LoadImageFromFile(string path)
	{
		byte[] _BinaryData;
		
		// The 1×1 size is a placeholder: LoadImage resizes the texture to the file's image, and
		// Apply(true) updates its mipmaps.
		Texture2D _Texture = new Texture2D( 1 , 1 ,TextureFormat.ARGB32 , true );
		
		_BinaryData = System.IO.File.ReadAllBytes( path );
		
		_Texture.LoadImage( _BinaryData );
		_Texture.Apply( true );
		
		_BinaryData = null;
		
		return _Texture;
	}

	public void ProcessByAfterUpload( bool IsSuccess )
	{
		// Success needs nothing here; failure shows the message and hides the wait window.
		if ( IsSuccess == false )
		{
			RsString.MsgBox( Ref_MessageBox.Profile_Upload_Failure ,	null );
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow( eRsLock.CheckOnce , false, false);
		}
	}

	public void OnButton_SignUpPhoto()
	{
		if( IsButtonSignupPhoto == false)
		{
			IsButtonSignupPhoto = true;
			StartCoroutine( _SignUpPhoto() );
		}
	}

	private IEnumerator _SignUpPhoto()
	{
		// On low-memory devices the forced material unload is awaited before the permission check,
		// so the picker starts only after it ends.
		if( RsGlobalGameStatusMgr.Get.MemoryKind == eRsMemory.Low && RsTk2dMaterialMgr.AllowMaterialForceUnLoad == true )
		{
			// 밑의 비동기 처리 순서에 영향이 가는 문제.
			yield return RsTask.StartCoroutine( RsTk2dMaterialMgr.Get._ForceUnLoadAll() );
		}

		// The picker opens only through the permission callback. The window closes and the guard
		// resets right after the request, without waiting for the pick.
		RsPlatformMgr.Get.CheckPermission( "android.permission.READ_EXTERNAL_STORAGE", SignUpPhoto_Android, Ref_MessageBox.Device_Picture_Auth_Failed );

		CloseWindow();	// 윈도우 닫기 처리.
		IsButtonSignupPhoto = false;
	}

	public void SignUpPhoto_Android()
	{
		RsPlatformMgr.Get.IsPauseToReConnectCheck = false;
		NativeToolkit.OnImagePicked += new Action<UnityEngine.Texture2D, string>(this.OnImageLoadByPicked);
		NativeToolkit.PickImage();
	}

	public void OnButton_Close()
	{
		CloseWindow();
	}
}
