/*
 * Shows one profile photo, either the player's own image from a local texture or an image loaded
 * from a URL. It drives the steps around that photo: uploading, making it the main profile image,
 * deleting it, replacing it and paging between photos. URL loads finish through
 * OnFinishProfileLoader, which sets ResultTexture and IsFinish; WaitSetProfileUrl polls IsFinish
 * behind a wait window, and SetPreviewUrl resets both before each load. The UpdateBy methods apply
 * results to the shared profile data and refresh the room bar, the character's balloon and, in
 * some paths, open timeline windows. IsFriendPopUp decides whether the arrows page a friend's
 * photos or the player's own slots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using System.IO;

[ContextLink(typeof(CDPopupProfile))]
public class RsUIWindowPopupPhotoPreview : RsUIWindow
{
	public RsUIUrlImageLoader m_UrlLoader;
	public UITexture image;

	private string imgPath = string.Empty;
	private Texture2D CurrentTex;
	private Texture2D CropTexture2DByEditor;
	private string SavePath;
	private string SaveThumbnailPath;
	private string CurrentUrl		= string.Empty;
	/// <summary>
	/// True while a friend's photo is shown; set by ShowFriendPhotoPreview and cleared by the
	/// own-photo paths and on hide.
	/// </summary>
	private bool IsFriendPopUp		= false;
	private bool IsFinish			= false;
	private Texture2D ResultTexture;

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
	}

	/// <summary>
	/// Hiding frees textures and temporary files and restores own-photo mode for the next show.
	/// </summary>
	protected override void OnHideAfter()
	{
		base.OnHideAfter();

		DeleteTempImage();
		IsFriendPopUp								= false;
		CDPopupProfile.Get.IsShowPreviewButton		= true;
		if ( m_UrlLoader != null )
			m_UrlLoader.ReleaseLoadedTexture();
	}

	public void OnApplicationQuit() {
		DeleteTempImage();
	}

	void DeleteTempImage()
	{
		// Both the held texture and the one on the UITexture are destroyed before unused assets
		// are unloaded and a collection runs. This block is skipped when CurrentTex is null.
		if( CurrentTex != null )
		{
			RsUtil.DestroyTexture( ref CurrentTex, false );
			CurrentTex	= null;						

			if ( image != null && image.mainTexture != null )
			{
				Texture _CurrentTexture 			= image.mainTexture;
				RsUtil.DestroyTexture( ref _CurrentTexture, false );
				image.mainTexture	= null;
			}

			Resources.UnloadUnusedAssets();
			GC.Collect();
		}

		// File.Exists returns false for a null or empty path, so nothing is deleted while a save
		// path is unset.
		if( File.Exists(SavePath) ) {
			File.Delete(SavePath);
		}

		// 썸네일 이미지 삭제.
		if( File.Exists(SaveThumbnailPath) ) {
			File.Delete(SaveThumbnailPath);
		}
	}

	public void ShowFriendPhotoPreview( string Url )
	{
		CDPopupProfile.Get.IsShowPreviewButton	= false;
		IsFriendPopUp		= true; 
		ShowWindow();

		SetPreviewUrl( Url );		
		StartCoroutine( WaitSetProfileUrl() );
	}

	public void ShowPhotoPreview( string imgPath, Texture2D tex, bool IsShowWindow = true )
	{
		CDPopupProfile.Get.IsShowPreviewButton	= true;
		IsFriendPopUp		= false; 
		if ( m_UrlLoader != null )
			m_UrlLoader.ReleaseLoadedTexture();

		this.imgPath					= imgPath;
		CurrentTex						= tex;

		if( image != null && tex != null )
			image.mainTexture			= tex;

		SetContext( CDPopupProfile.Get );
		if (IsShowWindow)
			ShowWindow();
	}

	public void SetPreviewUrl( string Url )
	{
		CurrentUrl						= Url;
		if ( m_UrlLoader != null )
		{
			// httpProcess is false only for a URL starting with http. A null URL or any other text
			// leaves it true.
			bool httpProcess								= true;

			if (Url != null)
			{
				httpProcess = !Url.StartsWith("http");
			}
		
			// Cleared before the load so a waiting coroutine never picks up the previous result.
			ResultTexture	= null;
			IsFinish		= false;
			RsUtil.SetProfileImage( Url, m_UrlLoader, null, false , httpProcess, OnFinishProfileLoader, true );
		}
		SetContext( CDPopupProfile.Get );
	}

	public void OnButton_SetMainProfile()
	{
		if( RsNetwork.Kind == eRsNetworkKind.Valrinor )
		{	// zinny일때는 대표이미지설정에 Url강제 셋팅을 하지 않기 때문에.
			// (zinny에서는 GameFace사진의 Url이 변경되면서 대표이미지Url이 설정)
			RsTask.Get.Request( RsRequest._SetMainProfileUrl( CDPopupProfile.Get.CurrentSlotIdx ), false );

		}
		else if ( RsNetwork.Kind == eRsNetworkKind.Client )
		{	// client일때는 대표이미지 설정에서 별도로 URL을 셋팅 해준다.
			RsTask.Get.Request( RsRequest._SetMainProfileUrl( CDPopupProfile.Get.CurrentSlotIdx ), false );
		}
	}

	/// <summary>
	/// Stores the main URL from the result, then refreshes the popup's main index, the room top
	/// bar, the character's balloon and each open timeline window before showing the confirmation.
	/// </summary>
	public void UpdateBySetMainProfileUrlByValrinor( string MainProfileUrl )
	{
		RsGlobalUserMgr.Get.MyData.Profile.SetMainProfileUrl( MainProfileUrl );
		CDPopupProfile.Get.SetMainProfileUrl( RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrlIdx );
		
		RsUIMode.WindowRoomTop.SetProfileImageToUrl( RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl );

		//방안에 있는 자신의 캐릭터 머리위 자신의 프로필 사진 바꿔주기
		RsObjectHandler.GetUniqueRoomChar( RsObjectHandler.eDisplay.MyChar ).OuterBallon.SetProfileIcon( RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl, RsObjectHandler.eDisplay.MyChar );
		if( RsUIMode.WindowTimelineMain.IsShowWindow == true )
		{
			RsUIMode.WindowTimelineMain.UpdateMyProfileUrl(MainProfileUrl);
		}
		if( RsUIMode.WindowTimelinePost.IsShowWindow == true )
		{
			RsUIMode.WindowTimelinePost.UpdateMyProfileUrl(MainProfileUrl);
		}
		if( RsUIMode.WindowTimelineHashTagResult.IsShowWindow == true )
		{
			RsUIMode.WindowTimelineHashTagResult.UpdateMyProfileUrl(MainProfileUrl);
		}

		//사진 등록
		RsString.MsgBox(Ref_MessageBox.Profile_Image_Change, null);
	}

	/// <summary>
	/// Takes a slot index instead of a URL. The room top bar uses the previewed CurrentUrl, while
	/// the balloon reads the stored main URL, and timeline windows are not refreshed here.
	/// </summary>
	public void UpdateBySetMainProfileUrlByClient( int Idx )
	{
		RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrlIdx = Idx;
		CDPopupProfile.Get.SetMainProfileUrl( RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrlIdx );

		RsUIMode.WindowRoomTop.SetProfileImageToUrl( CurrentUrl );

		//방안에 있는 자신의 캐릭터 머리위 자신의 프로필 사진 바꿔주기
		RsObjectHandler.GetUniqueRoomChar( RsObjectHandler.eDisplay.MyChar ).OuterBallon.SetProfileIcon( RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl, RsObjectHandler.eDisplay.MyChar );
		//사진 등록
		RsString.MsgBox(Ref_MessageBox.Profile_Image_Change, null);
	}


	public void OnButton_DeletePicture()
	{
		if( RsNetwork.Kind == eRsNetworkKind.Valrinor )
		{	// 지니일때는 (대표)프로필 이미지 처리 때문에, 현재 인덱스에 해당하는 ProfileUrl이 빈="" 것만 체크해준다.		
			RsTask.Get.Request( RsRequest._DeleteProfileUrl( CDPopupProfile.Get.CurrentSlotIdx ), false );
		}
		else if ( RsNetwork.Kind == eRsNetworkKind.Client )
		{	// 클라일때는 내부적으로 빈칸의 ProfileUrl을 체크를 해서 보내준다.
			RsTask.Get.Request( RsRequest._DeleteProfileUrl( CDPopupProfile.Get.CurrentSlotIdx ), false );
		}
	}

	/// <summary>
	/// An index of 0 means the deleted photo was the main one: the main URL and the slot are
	/// cleared and the window closes. Otherwise the slot is cleared, the main photo moves to the
	/// given index and the window stays open.
	/// </summary>
	public void UpdateByDeleteUrlByValrinor( int CurrentMainProfileUrlIdx )
	{
		//대표 사진을 삭제할 경우
		if( CurrentMainProfileUrlIdx == 0 )
		{
			//프로필을 "" 시킨다.
			RsGlobalUserMgr.Get.MyData.Profile.SetMainProfileUrl( null );
			//방에들어가있으면
			RsUIMode.WindowRoomTop.SetProfileImageToUrl( null );
			RsGlobalUserMgr.Get.MyData.Profile.SetProfileUrlByIdx( CDPopupProfile.Get.CurrentSlotIdx, null );
			CDPopupProfile.Get.SetMainProfileUrl( RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrlIdx );			
			//방안에 있는 자신의 캐릭터 머리위 자신의 프로필 사진 빼기
			RsObjectHandler.GetUniqueRoomChar( RsObjectHandler.eDisplay.MyChar ).OuterBallon.SetProfileIcon( RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl, RsObjectHandler.eDisplay.MyChar );	

			RsString.MsgBox( Ref_MessageBox.Profile_Image_Delete, null );

			CloseWindow();
		}
		else
		{			
			RsGlobalUserMgr.Get.MyData.Profile.SetProfileUrlByIdx( CDPopupProfile.Get.CurrentSlotIdx, null );
			RsGlobalUserMgr.Get.MyData.Profile.ChangeMainProfileUrlByIdx( CurrentMainProfileUrlIdx );			
			RsUIMode.WindowRoomTop.SetProfileImageToUrl( RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl );		
			CDPopupProfile.Get.SetMainProfileUrl( RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrlIdx );
			//방안에 있는 자신의 캐릭터 머리위 자신의 프로필 사진 바꿔주기
			RsObjectHandler.GetUniqueRoomChar( RsObjectHandler.eDisplay.MyChar ).OuterBallon.SetProfileIcon( RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl, RsObjectHandler.eDisplay.MyChar );

			RsString.MsgBox( Ref_MessageBox.Profile_Image_Delete, null );
		}
	}

	public void UpdateByDeleteUrlByClient( int Idx )
	{
		// Slots are cleared to an empty string here, where the Valrinor path uses null. The main
		// photo counts as deleted when CDEditMode's main URL equals the URL now previewed, and
		// then the main index goes back to 0.
		RsGlobalUserMgr.Get.MyData.Profile.SetProfileUrlByIdx( Idx, string.Empty );
		
		//대표이미지가 삭제될경우(meta부분만 "" 해주고 프로필 없앤다)
		if( CDEditMode.Get.MainProfileUrl == CurrentUrl )
		{			
			RsUIMode.WindowRoomTop.SetProfileImageToUrl( null );
			RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrlIdx = 0;
			CDPopupProfile.Get.SetMainProfileUrl( RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrlIdx );

			//방안에 있는 자신의 캐릭터 머리위 자신의 프로필 사진 빼기
			RsObjectHandler.GetUniqueRoomChar( RsObjectHandler.eDisplay.MyChar ).OuterBallon.SetProfileIcon( RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl, RsObjectHandler.eDisplay.MyChar );	
		}

		RsUIMode.WindowProfile.SetProfileUrl();
		CDPopupProfile.Get.SetProfileEnable();
		RsString.MsgBox( Ref_MessageBox.Profile_Image_Delete, null );
		
		CloseWindow();
	}

	public void UploadImage(string imgPath, Texture2D tex)
	{
		ShowPhotoPreview( imgPath, tex, true );

		StartCoroutine( UploadImageProcessByMobile() );
	}

	private IEnumerator UploadImageProcessByMobile()
	{
		// The upload is marked as main when the current slot already holds the main photo or the
		// player has no profile URLs yet.
		bool IsMain = CDPopupProfile.Get.CurrentSlotIdx == RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrlIdx || RsGlobalUserMgr.Get.MyData.Profile.IsEmptyProfileUrl;
		yield return StartCoroutine(SaveImageByMobile( IsMain ));
				
		// Only failure is handled here: the temporary image is removed, the window closes and the
		// select window is told to show the failure message.
		if( RsAWSMgr.Get.IsCurrentProcessSuccess == false )
		{
			DeleteTempImage();	//이미지 삭제(파일과 메모리에서)
			CloseWindow();		//창 닫기
			RsUIMode.WindowPhotoSelect.ProcessByAfterUpload(false);
		}

		yield return null;
	}

	public IEnumerator SaveImageByMobile( bool IsMain )
	{
		// Without a texture on the UITexture the coroutine ends at once and nothing is posted.
		if( image == null || image.mainTexture == null )
			yield break;

		Texture2D profileTexture = (image.mainTexture as Texture2D);		

		yield return RsAWSMgr.Get.PostProfileImageHttpPut( profileTexture, CDPopupProfile.Get.CurrentSlotIdx, IsMain );
		yield return null;
	}

	public void UploadImage( string UploadUrl )
	{
		// Editor path: the preview opens with no texture, then the image is fetched back from the
		// upload URL before cropping.
		ShowPhotoPreview(null, null);
		StartCoroutine( UploadImageProcessByEditor( UploadUrl ) );
	}

	private IEnumerator UploadImageProcessByEditor( string UploadUrl )
	{
		SetPreviewUrl( UploadUrl );		
		yield return StartCoroutine( WaitSetProfileUrl() );
		if( ResultTexture != null )
		{
			if( null != CropTexture2DByEditor)
			{
				UnityEngine.Object.Destroy(CropTexture2DByEditor);
				CropTexture2DByEditor = null;
			}

			Texture2D _Texture2D = m_UrlLoader.m_UITexture.mainTexture as Texture2D;

			// The pixels are copied into a new texture without mipmaps, so the crop window gets
			// its own texture apart from the loader's, which OnHideAfter releases.
			CropTexture2DByEditor = new Texture2D(_Texture2D.width, _Texture2D.height, _Texture2D.format, false);
			CropTexture2DByEditor.SetPixels( _Texture2D.GetPixels() );
			CropTexture2DByEditor.Apply();
			
			//SetProfileUrl이 성공적으로 되면 CropWindow 띄워주기
			RsUIMode.WindowImageCrop.ShowImageCrop( null, CropTexture2DByEditor );
			CloseWindow();
		}
		else
		{
			// On a failed load, low-memory devices reload all tk2d materials before the failure
			// message.
			if( RsGlobalGameStatusMgr.Get.MemoryKind == eRsMemory.Low )
				RsTk2dMaterialMgr.Get.ForceReLoadingAll();

			RsString.MsgBox(Ref_MessageBox.Profile_Upload_Failure, null);
			CloseWindow();
		}
	}

	void OnFinishProfileLoader( Texture2D tex )
	{
		IsFinish			= true; 
		ResultTexture		= tex;
	}

	/// <summary>
	/// Shows the packet wait window, yields one frame at a time until OnFinishProfileLoader sets
	/// IsFinish, then hides the window.
	/// </summary>
	private IEnumerator WaitSetProfileUrl()
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow( eRsLock.CheckOnce , true, false);

		while( !IsFinish )
		{
			yield return null; 
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow( eRsLock.CheckOnce , false, false);
		yield return null;
	}

	//http중복으로 불러올 수 없으니 여기선 guid를 변경해서 이미지 새로 로딩
	string MakeUniqueFileName()
	{                                                        //고유 유저id                         //guid값
		// The user ID's hash and a new GUID are joined with no separator. The hash may be
		// negative, so a name can start with a minus sign.
		return string.Format ("{0}{1}",RsNetwork.Get.UserID.GetHashCode().ToString(),System.Guid.NewGuid().ToString());
	}

	/// <summary>
	/// Resets to own-photo mode and stores the URL in slot Idx. When that slot is the main one or
	/// IsMain is true, it also becomes the main URL and the room bar, balloon and open timeline
	/// windows are refreshed. The preview then reloads from the stored slot URL.
	/// </summary>
	public void UpdateByChangeUrl( int Idx, string Url, bool IsMain = false )
	{
		CDPopupProfile.Get.IsShowPreviewButton	= true;
		IsFriendPopUp		= false;

		RsGlobalUserMgr.Get.MyData.Profile.SetProfileUrlByIdx( Idx, Url );				
		if( CDPopupProfile.Get.MainProfileUrlIdx == Idx || IsMain )
		{
			RsGlobalUserMgr.Get.MyData.Profile.SetMainProfileUrl( Url );				
			RsUIMode.WindowRoomTop.SetProfileImageToUrl( RsGlobalUserMgr.Get.MyData.Profile.GetProfileUrlByIdx( Idx ) );			
			CDPopupProfile.Get.SetMainProfileUrl( RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrlIdx );
			//방안에 있는 자신의 캐릭터 머리위 자신의 프로필 사진 바꿔주기
			RsObjectHandler.GetUniqueRoomChar( RsObjectHandler.eDisplay.MyChar ).OuterBallon.SetProfileIcon( RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl, RsObjectHandler.eDisplay.MyChar );	
			//메인 피드에 보이는 대표 이미지도 바꿔준다
			if( RsUIMode.WindowTimelineMain.IsShowWindow == true )
			{
				RsUIMode.WindowTimelineMain.UpdateMyProfileUrl( Url ); 
			}

			if( RsUIMode.WindowTimelinePost.IsShowWindow == true )
			{
				RsUIMode.WindowTimelinePost.UpdateMyProfileUrl( Url );
			}

			if( RsUIMode.WindowTimelineHashTagResult.IsShowWindow == true )
			{
				RsUIMode.WindowTimelineHashTagResult.UpdateMyProfileUrl( Url );
			}
		}
		
		SetPreviewUrl( RsGlobalUserMgr.Get.MyData.Profile.GetProfileUrlByIdx( Idx ) );
		RsUIMode.WindowProfile.SetProfileUrl();
		CDPopupProfile.Get.SetProfileEnable();
	}

	public void OnButton_ChangePicture()
	{
		if( RsNetwork.Kind == eRsNetworkKind.Valrinor )
		{
			RsUIMode.WindowPhotoSelect.ShowPhotoSelect();
			CloseWindow();			
		}
		else if ( RsNetwork.Kind == eRsNetworkKind.Client )
		{	// 클라에서는 AWS를 통해서 서버로 URL을 강제 셋팅해줌으로, Req_SetProfile 패킷을 날려줌.
			// 서버에게 Idx가 아닌 ProfileUrl 만을 던져줌(for밖에서 Url을 빈칸 아무것도 모른채 던짐으로 default처리가 되어 내부에서 처리됨)
			RsTask.Get.Request( RsRequest._SetProfileUrl( CDPopupProfile.Get.CurrentSlotIdx, false, string.Empty, string.Empty, string.Empty, string.Empty ), false );
			
		}
	}

	/// <summary>
	/// In friend mode the arrows page through the friend profile window, with false for left and
	/// true for right. Otherwise the own slot index moves by −1 or +1.
	/// </summary>
	public void OnButton_MoveLeft()
	{
		//친구 매니저의 Idx 움직이는 펑션실행 
		if( IsFriendPopUp == true )
		{
			RsUIMode.WindowFriendProfile.MoveProfileFriendButton( false );
		}
		else
		{
			CDPopupProfile.Get.MoveProfileUrlIdx( -1 );
		}
	}

	public void OnButton_MoveRight()
	{
		//친구 매니저의 Idx 움직이는 펑션실행 
		if( IsFriendPopUp == true )
		{			
			RsUIMode.WindowFriendProfile.MoveProfileFriendButton( true );
		}
		else
		{
			CDPopupProfile.Get.MoveProfileUrlIdx( 1 );
		}
	}
}
