using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class RsAWSMgr : MonoBehaviour
{
    #region Properties

    /// <summary>
    /// Gets a value indicating whether this instance is instancing.
    /// </summary>
    /// <value><c>true</c> if this instance is instancing; otherwise, <c>false</c>.</value>
    public static bool IsInstancing
    {
        get { return (m_Instance != null) ? true : false; }
    }

    //오브젝트가 생성안되어있을 경우 생성해준다.
    public static RsAWSMgr Get
    {
        get
        {
            if (m_Instance == null && m_IsAllowMake == true)
            {
                GameObject go = new GameObject();
                go.name = "RsAWSMgr";

                m_Instance = go.AddComponent<RsAWSMgr>();
                GameObject.DontDestroyOnLoad(go);
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// Non-empty only for the Valrinor network kind. The server address is read once and then
    /// cached.
    /// </summary>
    public string Domain
    {
        get
        {
			if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
			{
				if (string.IsNullOrEmpty(_Domain))
				{
					_Domain = RsPlatformMgr.Get.ImageServerAddress;
				}
				return _Domain;
			}
			
			return string.Empty;
        }
    }

    #endregion Properties

    #region Fields

    private static RsAWSMgr m_Instance;
    [HideInInspector]
    private string _Domain = string.Empty;

    public bool IsCurrentProcessSuccess;
    public string UploadUrl;
    public string UploadThumbUrl;

    private Texture2D m_CurrentProfile;
    private Texture2D m_CurrentProfile_thumb;
    private static bool m_IsAllowMake = true;
    #endregion Fields
    #region Methods

    public void Init()
    {

    }

    private void OnApplicationQuit()
    {
        m_IsAllowMake = false;
        if (m_Instance == this)
            m_Instance = null;
    }

    private void OnDestroy()
    {
        if (m_Instance == this)
            m_Instance = null;
    }

    /// <summary>
    /// Posts the profile image http put.
    /// </summary>
    /// <returns>The profile image http put.</returns>
    /// <param name="profileTexure">Profile texure.</param>
    /// <param name="Idx">Index.</param>
    /// <param name="IsMain">If set to <c>true</c> is main.</param>
    public IEnumerator PostProfileImageHttpPut(Texture2D profileTexure, int Idx = 1, bool IsMain = true)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.PostProfileImageHttpPut, true, false);

        // The user-id hash plus a new GUID gives each upload a name of its own. The main image and
        // the thumbnail share this stem.
        string fileName = string.Format("{0}{1}", RsNetwork.Get.UserID.GetHashCode().ToString(), System.Guid.NewGuid().ToString());

        string SaveFileName = string.Format(fileName + "{0}", ".png");
        string SaveThumbnailFileName = string.Format(fileName+ "{0}", "_thumb.png");

        //프로필은 기본적으로 512로 줄인다.
        Texture2D resizeTexture = profileTexure;
        int thumbnailSizeX = 0;
        int thumbnailSizeY = 0;
			
        RsResizeTextureThread resizeThread = new RsResizeTextureThread();
			
        // Both sizes are computed from the original texture. The 64 thumbnail is resized from the
        // source, not from the 512 result.
        GetResizeValue(profileTexure.width, profileTexure.height, 512, 512, ref thumbnailSizeX, ref thumbnailSizeY);

        resizeThread.Init(resizeTexture, new Vector2(thumbnailSizeX, thumbnailSizeY));
        yield return StartCoroutine(resizeThread._ResizeTexture());
        if (resizeThread.isSuccess)
        {
            byte[] SaveFileData = resizeThread.resizedTexture.EncodeToJPG();
            resizeThread.ReleaseResizedTexture();
            resizeThread.Release();

			// 메인 텍스쳐를 64*64 사이즈로 줄인다.
			GetResizeValue (profileTexure.width, profileTexure.height, 64, 64, ref thumbnailSizeX, ref thumbnailSizeY);

			resizeThread.Init (resizeTexture, new Vector2 (thumbnailSizeX, thumbnailSizeY));
			yield return StartCoroutine (resizeThread._ResizeTexture ());
			if (resizeThread.isSuccess) {
				byte[] SaveThumbnailFileData = resizeThread.resizedTexture.EncodeToJPG ();
				resizeThread.ReleaseResizedTexture ();

				// Save 된 데이터 로컬서버 업로드
				yield return StartCoroutine (PostProfileImageHttpPut (SaveFileName, SaveThumbnailFileName, SaveFileData, SaveThumbnailFileData, Idx, IsMain));
			}
        }
        resizeThread.Release();
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.PostProfileImageHttpPut, false, false);

        yield return null;

    }	// public IEnumerator PostProfileImageHttpPut (Texture2D profileTexure, int Idx = 1, bool IsMain = true)

    /// <param name="Idx">Index.</param>
    /// <param name="IsMain">If set to <c>true</c> is main.</param>
    /// <returns>The profile image http put.</returns>
    /// <param name="SaveFileData">Save file data.</param>
    /// <param name="SaveFileName">Save file name.</param>
    public IEnumerator PostProfileImageHttpPut(string SaveFileName, string SaveThumbnailFileName, byte[] SaveFileData, byte[] SaveThumbnailFileData, int Idx = 1, bool IsMain = true)
    {
		string SavePath = RsUtil.pathForDocumentsFile(SaveFileName);
		string SaveThumbnailPath = RsUtil.pathForDocumentsFile(SaveThumbnailFileName);


        //저장된 로컬서버 업로드 경로 받는다.
        UploadUrl = string.Empty;
        UploadThumbUrl = string.Empty;
        //파일 경로를 서버에 요청한다.
        {
            yield return StartCoroutine(RsRequest._GetImageUploadUrl(SaveFileName, SaveThumbnailFileName));
        }

        //파일 경로의 수정.
        if (!string.IsNullOrEmpty(UploadUrl))
				yield return StartCoroutine(HttpPutImage(UploadUrl, SaveFileData));

        // The thumbnail is sent only after the main image put reports success.
        if (IsCurrentProcessSuccess)
        {
            if (!string.IsNullOrEmpty(UploadThumbUrl))
                yield return StartCoroutine(HttpPutImage(UploadThumbUrl, SaveThumbnailFileData));
        }

        if (IsCurrentProcessSuccess)
        {
            //파일을 서버단말기에 보내고 로컬로 저장된 파일은 삭제한다
            RsTask.Get.Request(RsRequest._SetProfileUrl(Idx, IsMain, SaveFileName, SaveThumbnailFileName, SavePath, SaveThumbnailPath));
        }

        //로컬에 저장된 파일은 지운다.
        if (System.IO.File.Exists(SavePath))
            System.IO.File.Delete(SavePath);
        if (System.IO.File.Exists(SaveThumbnailPath))
            System.IO.File.Delete(SaveThumbnailPath);

        yield return null;
    }	// public IEnumerator PostProfileImageHttpPut (string SaveFileName, string SaveThumbnailFileName, byte[] SaveFileData, byte[] SaveThumbnailFileData, int Idx = 1, bool IsMain = true)


    public IEnumerator Co_PostImage(string SaveFileName, string SaveThumbnailFileName)
    {
        //로컬에서 읽어온다.
		string filePath = RsUtil.pathForDocumentsFile(SaveFileName);
		// ReadAllBytes throws if either file is missing. This path puts each image whenever its
		// URL is set, with no success gating.
		byte[] SaveFileData = System.IO.File.ReadAllBytes(filePath);

		filePath = RsUtil.pathForDocumentsFile(SaveThumbnailFileName);
		byte[] SaveThumbnailFileData = System.IO.File.ReadAllBytes(filePath);

        //저장된 로컬서버 업로드 경로 받는다.
        UploadUrl = string.Empty;
        UploadThumbUrl = string.Empty;
        //파일 경로를 서버에 요청한다.
        {
            yield return StartCoroutine(RsRequest._GetImageUploadUrl(SaveFileName, SaveThumbnailFileName));
        }

        //파일 경로의 수정.
        if (!string.IsNullOrEmpty(UploadUrl))
            yield return StartCoroutine(HttpPutImage(UploadUrl, SaveFileData));

        if (!string.IsNullOrEmpty(UploadThumbUrl))
            yield return StartCoroutine(HttpPutImage(UploadThumbUrl, SaveThumbnailFileData));

        yield return null;
    }	// public IEnumerator Co_PostImage (string SaveFileName, string SaveThumbnailFileName)


    /// <summary>
    /// IsCurrentProcessSuccess is shared state that callers read after this coroutine finishes.
    /// </summary>
    public IEnumerator HttpPutImage(string url, byte[] Data)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.HttpPutImage, true, false);

		using (UnityWebRequest webRequest = UnityWebRequest.Put (url, Data))
		{
			yield return webRequest.Send();
			if (webRequest.isNetworkError)
			{
				IsCurrentProcessSuccess = false;
				RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.HttpPutImage, false, false);
				yield break;
			}
			else if (webRequest.isDone && !webRequest.isHttpError)
			{
				IsCurrentProcessSuccess = true;
			}
			else
			{
				IsCurrentProcessSuccess = false;
			}
		}

        Data = null;
        yield return null;

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.HttpPutImage, false, false);
    }

    /// <summary>
    /// 로컬서버 최종 업로드 된 위치 링크
    /// </summary>
    public void SaveTextureToImageLoader(string Url)
    {
        if (!string.IsNullOrEmpty(Url))
        {
            string SaveUrl = string.Empty;
            // URLs starting with "http" are used as given. Anything else is taken as a path under
            // Domain.
            if (Url.Substring(0, 4) == "http")
            {
                SaveUrl = Url;
            }
            else
            {
                SaveUrl = string.Format("{0}{1}", Domain, Url);
            }

            if (m_CurrentProfile != null)
                RsUrlImageLoadManager.Get.ApplyURlImageLoadInfo(SaveUrl, m_CurrentProfile);

            if (m_CurrentProfile_thumb != null)
            {

                // The thumbnail URL inserts "_thumb" before the extension. For example, "p/a.png"
                // becomes "p/a_thumb.png".
                string filename = System.IO.Path.GetExtension(SaveUrl);
                SaveUrl = SaveUrl.Replace(filename, string.Format("{0}{1}", "_thumb", filename));
                RsUrlImageLoadManager.Get.ApplyURlImageLoadInfo(SaveUrl, m_CurrentProfile_thumb);
            }
        }
    }
    #endregion Methods
    #region Methods

    // Private Methods (1) 

    private int XY(int x, int y, int desiredSize)
    {
        return x + y * desiredSize;
    }
    #endregion Methods
    //원본 사이즈에서 maxPixelSize인 부분 나눠주기
    //maxPixelSize는 리사이즈 해야하는 기준이 되는 픽셀 사이즈, 넘으면 리사이즈해야한다.
    //resizePixelSize는 리사이즈한 후 이미지의 픽셀 사이즈
    //ReSizeX, ReSizeY는 리사이즈할 이미지 각각 Width Height
    //리사이즈하면 true 리턴
    public bool GetResizeValue(int OrignWidth, int OrignHeight, int maxPixelSize, int resizePixelSize, ref int ReSizeX, ref int ReSizeY)
    {
        // 현재 width와 height 비율을 구해준다.
        float ResizeRatioWH = OrignWidth / (float)OrignHeight;
        ReSizeX = OrignWidth;
        ReSizeY = OrignHeight;

        bool isResize = false;
        // maxPixelSize를 넘는 width와 height를 resizePixelSize로 조정해준다.
        if (OrignWidth > maxPixelSize)
        {
            // 더 커진 만큼을 잘라낸다
            int Value = OrignWidth - resizePixelSize;
            // Width 사이즈를 줄인다.
            ReSizeX = ReSizeX - Value;
            // 비율이 같으니깍 비율에 따라 height값을 줄인다.
            int ReSize = (int)Mathf.Abs(Value / ResizeRatioWH);
            ReSizeY = ReSizeY - ReSize;
            isResize = true;
        }
        if (ReSizeY > maxPixelSize)
        {
            // 더 커진 만큼을 잘라낸다
            int Value = ReSizeY - resizePixelSize;
            // Height 사이즈를 줄인다.
            ReSizeY = ReSizeY - Value;
            // 비율이 같으니깍 비율에 따라 width값을 줄인다.
            ReSizeX = ReSizeX - (int)Mathf.Abs(Value * ResizeRatioWH);
            isResize = true;
        }
        return isResize;
    }





}	// public class RsAWSMgr 
