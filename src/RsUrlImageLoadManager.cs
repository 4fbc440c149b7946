/*
 * Shared loader and cache for images addressed by URL. Each URL gets one RsImageUrlLoadInfo in
 * LoadInfoDic, reference-counted by RegisterUILoader/LoadImage and released by
 * UnRegisterUILoader/ReleaseImage. A request is first served from the disk cache through
 * GetCashingImage. Otherwise a download coroutine is started, or queued once the platform's
 * concurrent limit is reached. Successful downloads are written to disk by AddCashingImage and
 * listed in an XML index. The index is loaded in Awake, where entries unused for over 30 days are
 * deleted, and saved whenever it is marked dirty or the application quits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System;
using System.Linq;
using ZenteDex.Network;

public class RsUrlImageLoadManager : MonoBehaviour
{
    const int CASHING_IMAGE_DELETE_MINUTES = 3;
    /// <summary>
    /// LoadCashingImageList deletes cache files whose last use is more than this many days ago.
    /// </summary>
    const int CASHING_IMAGE_DELETE_DAYS = 30;

    /// <summary>
    /// Total download attempts per URL, with RETRY_WAIT_SECONDS between failed attempts.
    /// </summary>
    const int MAX_TRY_COUNT = 3;
    const float RETRY_WAIT_SECONDS = 1.5f;

    #region For Instancing
    static bool m_Instancing = false;

    Queue<RsImageUrlLoadInfo> m_ReservedLoading = new Queue<RsImageUrlLoadInfo>();

    static RsUrlImageLoadManager m_instance = null;
    public static RsUrlImageLoadManager Get
    {
        get
        {
            // Only the first access ever creates the manager object. After OnApplicationQuit
            // clears m_instance, the flag stays set and Get returns null.
            if (m_instance == null)
            {
                if (m_Instancing == false)
                {
                    m_Instancing = true;

                    GameObject managerObj = new GameObject();
                    managerObj.name = "RsUrlImageLoadManager";
                    managerObj.AddComponent<RsUrlImageLoadManager>();

                    m_instance = managerObj.GetComponent<RsUrlImageLoadManager>();

                    DontDestroyOnLoad(managerObj);
                }
            }
            return m_instance;
        }
    }


    void OnApplicationQuit()
    {
        SaveCashingImageList();
        m_instance = null;
    }
    #endregion

    /// <summary>
    /// One load entry per URL, shared by every UI loader and callback requesting that URL.
    /// </summary>
    Dictionary<string, RsImageUrlLoadInfo>  LoadInfoDic = new Dictionary<string, RsImageUrlLoadInfo>();

    /// <summary>
    /// Disk-cache index keyed by URL; this is what SaveCashingImageList writes to XML.
    /// </summary>
    Dictionary<string, RsImageCashingFileInfo> CashingFileDic = new Dictionary<string, RsImageCashingFileInfo>();
    string CashingFolderPath;
    string CashingListXmlFilePath;

    void Awake()
    {
        CashingFolderPath = RsUtil.pathForDocumentsFile(Constants.FOLDER_IMAGECASHING);
        CashingListXmlFilePath = RsUtil.pathForDocumentsFile(Constants.FILE_IMAGECASHING_LIST);

        LoadCashingImageList();
    }


    /// <summary>
    /// Number of running download coroutines, compared with RsPlatformMgr's MaxImageLoadingCount.
    /// </summary>
    int m_nLoadingCount = 0;
	void Update()
    {
		// AddCashingImage and GetCashingImage only set the dirty flag, so several changes in one
		// frame lead to a single save here.
		if(IsDirtyCashingImageList)
        {
            SaveCashingImageList();
            IsDirtyCashingImageList = false;
        }
    }
    //////////////////////////////////////////////////////////////////////////
    public void UnRegisterUILoader(string imageUrl, RsUIUrlImageLoader loader, bool IsDeleteKey = false)
    {
        if (string.IsNullOrEmpty(imageUrl))
            return;


        RsImageUrlLoadInfo loadInfo = null;
        if (LoadInfoDic.TryGetValue(imageUrl, out loadInfo) == false)
            return;

        // Each matching Register call raised RefCount by one; this undoes it. IsDeleteKey forces
        // removal even while other references remain.
        loadInfo.RemoveLoader(loader);
        loadInfo.RefCount--;

        if(!IsDeleteKey && loadInfo.RefCount <= 0)
        {
            IsDeleteKey = true;
        }

        if(IsDeleteKey)
        {
            // An entry that is still downloading cannot be removed yet. RefCount is set to zero,
            // and the coroutine removes the entry when the download ends.
            if(loadInfo.CurrentState == RsImageUrlLoadInfo.eState.Downloading)
            {
                loadInfo.RefCount = 0;
                return;
            }

            RemoveLoadedTexture(loadInfo);
            LoadInfoDic.Remove(imageUrl); 
        }
        
    }

    /// <summary>
    /// RefCount is raised on every path past the argument checks, whether the texture comes from
    /// memory, disk or a new download.
    /// </summary>
    public void RegisterUILoader(string imageUrl, RsUIUrlImageLoader loader, bool useCaching)
    {
        if (string.IsNullOrEmpty(imageUrl))
            return;

        if (loader == null)
            return;

        RsImageUrlLoadInfo loadInfo = null;        
        if (LoadInfoDic.TryGetValue(imageUrl, out loadInfo) == false)
        {
            loadInfo = new RsImageUrlLoadInfo(imageUrl);
            loadInfo.UseCaching = useCaching;
            

            Texture2D tex = GetCashingImage(imageUrl);
            if(tex == null)
            {
                loadInfo.AddLoader(loader);
                LoadInfoDic.Add(imageUrl, loadInfo);

                AddToLoadImageByWWW(loadInfo);
            }
            else
            {
                // On a disk-cache hit the entry is marked Complete before AddLoader, so AddLoader
                // hands the texture to the loader immediately.
                loadInfo.CurrentState = RsImageUrlLoadInfo.eState.Complete;
                loadInfo.ImageTex = tex;

                LoadInfoDic.Add(imageUrl, loadInfo);

                loadInfo.AddLoader(loader);
            }
        }
        else
        {
            loadInfo.AddLoader(loader);
        }


        loadInfo.RefCount++;
    }

    /// <summary>
    /// Downloads beyond the concurrent limit wait in m_ReservedLoading; each finishing coroutine
    /// starts at most one of them.
    /// </summary>
    void AddToLoadImageByWWW(RsImageUrlLoadInfo loadInfo)
    {
        if(m_nLoadingCount < RsPlatformMgr.Get.MaxImageLoadingCount)
        {
            m_nLoadingCount++;
            StartCoroutine(_LoadImageByWWW(loadInfo));
        }
        else
        {
            m_ReservedLoading.Enqueue(loadInfo);
        }
    }

    /// <summary>
    /// Creates an entry without raising RefCount, so when the download ends the entry is dropped.
    /// The result is left only in the disk cache, where later requests find it.
    /// </summary>
    public void ReserveLoadImage(string imageUrl)
    {
        if (string.IsNullOrEmpty(imageUrl))
            return;

        RsImageUrlLoadInfo loadInfo = null;
        if (LoadInfoDic.TryGetValue(imageUrl, out loadInfo) == false)
        {
            loadInfo = new RsImageUrlLoadInfo(imageUrl);
            LoadInfoDic.Add(imageUrl, loadInfo);

            AddToLoadImageByWWW(loadInfo);
        }
    }

    /// <summary>
    /// The callback-based counterpart of RegisterUILoader. An empty URL calls func with null at
    /// once, and every other path raises RefCount.
    /// </summary>
    public void LoadImage(string imageUrl, RsImageUrlLoadInfo._OnLoadFinish func)
    {
        if (string.IsNullOrEmpty(imageUrl))
        {
            if (func != null)
                func(null);
            return;
        }


        RsImageUrlLoadInfo loadInfo = null;
        if (LoadInfoDic.TryGetValue(imageUrl, out loadInfo) == false)
        {
            loadInfo = new RsImageUrlLoadInfo(imageUrl);
            Texture2D tex = GetCashingImage(imageUrl);
            if (tex == null)
            {
                loadInfo.AddFunc(func);
                LoadInfoDic.Add(imageUrl, loadInfo);


                AddToLoadImageByWWW(loadInfo);
            }
            else
            {
                loadInfo.CurrentState = RsImageUrlLoadInfo.eState.Complete;
                loadInfo.ImageTex = tex;

                LoadInfoDic.Add(imageUrl, loadInfo);
                loadInfo.AddFunc(func);
            }
        }
        else
        {
            loadInfo.AddFunc(func);
        }


        if (loadInfo != null)
            loadInfo.RefCount++;
    }

    public void ReleaseImage(string imageUrl)
    {
        if (string.IsNullOrEmpty(imageUrl))
            return;

        RsImageUrlLoadInfo loadInfo = null;
        if ((LoadInfoDic.TryGetValue(imageUrl, out loadInfo) == false))
            return;

        loadInfo.RefCount--;
        if(loadInfo.RefCount <= 0)
        {
            // As in UnRegisterUILoader, a downloading entry is kept with RefCount zero and removed
            // by the coroutine after the download.
            if(loadInfo.CurrentState == RsImageUrlLoadInfo.eState.Downloading)
            {
                loadInfo.RefCount = 0;
                return;
            }

            RemoveLoadedTexture(loadInfo);
            LoadInfoDic.Remove(imageUrl);
        }
    }

    /// <summary>
    /// Destroys the in-memory texture and clears the cache entry's Tex. The file on disk stays, so
    /// GetCashingImage reloads it next time rather than returning the destroyed texture.
    /// </summary>
    protected void RemoveLoadedTexture(RsImageUrlLoadInfo loadInfo)
    {
        if (loadInfo == null)
            return;


        if (null != loadInfo.ImageTex)
        {
            RsUtil.DestroyTexture(ref loadInfo.ImageTex, true);
            loadInfo.TempTex = null;
            RsGlobalGameStatusMgr.IsGC_TextureDestroy = true;
        }

        RsImageCashingFileInfo fileInfo = null;
        if (CashingFileDic.TryGetValue(loadInfo.ProfileImageURL, out fileInfo) == true)
            fileInfo.Tex = null;
    }    
    
    /// <summary>
    /// Both Complete and Failed count as finished; an unknown URL gives false.
    /// </summary>
    public bool IsLoadingFinished(string imageUrl)
    {
        RsImageUrlLoadInfo loadInfo = null;
        if (LoadInfoDic.TryGetValue(imageUrl, out loadInfo) == true)
        {
            if (loadInfo.CurrentState == RsImageUrlLoadInfo.eState.Complete || loadInfo.CurrentState == RsImageUrlLoadInfo.eState.Failed)
                return true;
        }

        return false;
    }    
    //////////////////////////////////////////////////////////////////////////
    public Texture2D GetLoadedImage(string imageUrl)
    {
        RsImageUrlLoadInfo loadInfo = null;
        if (LoadInfoDic.TryGetValue(imageUrl, out loadInfo) == true)
        {
            return loadInfo.ImageTex;
        }

        return null;
    }

    //////////////////////////////////////////////////////////////////////////

    IEnumerator _LoadImageByWWW(RsImageUrlLoadInfo loadInfo)
    {
        if(loadInfo != null)
        {
            string imageURL = loadInfo.ProfileImageURL;
            loadInfo.TryCount = 0;
            loadInfo.CurrentState = RsImageUrlLoadInfo.eState.Downloading;
            bool isTry = true;
            while(isTry)
            {
                loadInfo.TryCount++;
                isTry = loadInfo.TryCount < MAX_TRY_COUNT ? true : false;

                using (WWW wwwPhoto = new WWW(imageURL))
                {
                    yield return wwwPhoto;

                    if (wwwPhoto.error == null)
                    {
                        isTry = false;
                        loadInfo.OnLoadFinished(wwwPhoto);

                        break;
                    }
                    else if(isTry)
                    {
                        yield return new WaitForSeconds(RETRY_WAIT_SECONDS);
                        continue;
                    }

                    loadInfo.OnLoadFinished(wwwPhoto);
                }
            }


            // Covers entries released or registered only by ReserveLoadImage during the download;
            // their texture has already been handed out and cached, so it is discarded here.
            if (loadInfo.RefCount <= 0)
            {
                RemoveLoadedTexture(loadInfo);
                LoadInfoDic.Remove(loadInfo.ProfileImageURL);
            }
        }

        // Decremented even for a null loadInfo, because the caller incremented before starting the
        // coroutine.
        m_nLoadingCount--;

        //예약된 로딩이 있을 경우 로딩한다.
        RsImageUrlLoadInfo reservedLoading = null;
        while(0 < m_ReservedLoading.Count)
        {
            RsImageUrlLoadInfo reservedLoadInfo = m_ReservedLoading.Dequeue();
            // Queued entries with no references left are skipped. They are removed from
            // LoadInfoDic only if the dictionary still maps their URL to this same object, so a
            // newer entry for the URL is left alone.
            if ((reservedLoadInfo != null) && (0 < reservedLoadInfo.RefCount))
            {
                reservedLoading = reservedLoadInfo;
                break;
            }
            RsImageUrlLoadInfo currentInfo = null;
            if ((reservedLoadInfo != null)
                && LoadInfoDic.TryGetValue(reservedLoadInfo.ProfileImageURL, out currentInfo)
                && (currentInfo == reservedLoadInfo))
            {
                RemoveLoadedTexture(reservedLoadInfo);
                LoadInfoDic.Remove(reservedLoadInfo.ProfileImageURL);
            }
        }
        if (reservedLoading != null)
        {
            // Starting just one queued load keeps the running count back at the level it had
            // before this coroutine finished.
            m_nLoadingCount++;
            StartCoroutine(_LoadImageByWWW(reservedLoading));
        }

        yield break;
    }

    //////////////////////////////////////////////////////////////////////////
    public void LoadCashingImageList()
    {
        if (null == CashingFileDic)
        {
            CashingFileDic = new Dictionary<string, RsImageCashingFileInfo>();
        }
        CashingFileDic.Clear();


        if (Directory.Exists(CashingFolderPath) == false)
        {
            Directory.CreateDirectory(CashingFolderPath);
        }


        if (false != File.Exists(CashingListXmlFilePath))
        {
            bool IsDirty = false;

            RsImageCashingList readList = RsNetConstants.LoadXml<RsImageCashingList>(CashingListXmlFilePath);
            if (null != readList)
            {
                for (int index = 0; index < readList.CashingFileInfo.Count; index++)
                {
                    RsImageCashingFileInfo fileInfo = readList.CashingFileInfo[index];
                    if (null != fileInfo && false == string.IsNullOrEmpty(fileInfo.ImageUrl))
                    {
                        bool IsRemove = false;
                        {
                            TimeSpan InSpan = (RsTimeSystem.UtcNow - fileInfo.LastUseTime);
                            if (InSpan.TotalDays > CASHING_IMAGE_DELETE_DAYS)
                            {
                                IsRemove = true;

                            }
                        }

                        if (IsRemove)
                        {
                            string InFilePath = GetSaveImageFullPath(fileInfo.FilePath);
                            try
                            {
                                if (File.Exists(InFilePath))
                                {
                                    File.Delete(InFilePath);
                                    IsDirty = true;
                                }

                                continue;
                            }
                            catch (System.Exception)
                            {
                            }
                        }

                        CashingFileDic[fileInfo.ImageUrl] = fileInfo;
                    }
                }
            }

            // The index is rewritten only when a file was actually deleted.
            if (IsDirty)
                SaveCashingImageList();
        }
    }
    public void SaveCashingImageList()
    {
        if (Directory.Exists(CashingFolderPath) == false)
        {
            Directory.CreateDirectory(CashingFolderPath);
        }

        // Every entry in CashingFileDic is written, whether or not its file still exists.
        RsImageCashingList saveList = new RsImageCashingList();
        saveList.CashingFileInfo = CashingFileDic.Values.ToList();
        RsNetConstants.SaveXml<RsImageCashingList>(
            CashingListXmlFilePath,
            saveList
        );
    }

	/// <summary>
	/// filePath is relative to the cache folder, as stored in each RsImageCashingFileInfo.
	/// </summary>
	public string GetSaveImageFullPath(string filePath)
	{
		return string.Format("{0}/{1}", CashingFolderPath, filePath);
    }

    //////////////////////////////////////////////////////////////////////////
    public void ApplyURlImageLoadInfo(string imageUrl, Texture2D tex)
    {
        RsImageUrlLoadInfo loadInfo = null;
        if (LoadInfoDic.TryGetValue(imageUrl, out loadInfo) == false)
        {
            loadInfo = new RsImageUrlLoadInfo(imageUrl);
            LoadInfoDic.Add(imageUrl, loadInfo);
        }

        loadInfo.CurrentState = tex != null ? RsImageUrlLoadInfo.eState.Complete : RsImageUrlLoadInfo.eState.Failed;
        if (tex != null)
            loadInfo.OnSettingTexture(tex);
    }

    public void AddCashingImage(string imageUrl, Texture2D tex)
    {
        if (string.IsNullOrEmpty(imageUrl) || null == tex)
            return;


        // A URL already in the index is not written again.
        if (false == CashingFileDic.ContainsKey(imageUrl))
        {
            if (Directory.Exists(CashingFolderPath) == false)
            {
                Directory.CreateDirectory(CashingFolderPath);
            }


            // 32-bit formats with alpha are saved as PNG; everything else is saved as JPG at
            // quality 80.
            bool IsAlphaFormat = tex.format == TextureFormat.ARGB32 || TextureFormat.RGBA32 == tex.format;
            RsImageCashingFileInfo fileInfo = new RsImageCashingFileInfo();
            fileInfo.ImageUrl = imageUrl;
            // The file name is the absolute URL hash, a dash and a new GUID, giving names such as
            // "12345-<guid>.png"; the GUID keeps names distinct when two URLs share a hash.
            fileInfo.FilePath = string.Format("{0}-{1}.{2}"
                , Math.Abs(imageUrl.GetHashCode()).ToString()
                , Guid.NewGuid().ToString(), (IsAlphaFormat ? "png" : "jpg")
                );
            fileInfo.Tex = tex;
            fileInfo.LastUseTime = RsTimeSystem.UtcNow;


            string InFilePath = GetSaveImageFullPath(fileInfo.FilePath);

            byte[] InBytes = null;
            try
            {
                if (IsAlphaFormat) InBytes = tex.EncodeToPNG();
                else InBytes = tex.EncodeToJPG(80);
                File.WriteAllBytes(InFilePath, InBytes);
            }
            catch (System.Exception)
            {
            }


            // The entry is recorded even if encoding or writing failed; GetCashingImage later
            // finds no file and removes it.
            CashingFileDic[imageUrl] = fileInfo;
            IsDirtyCashingImageList = true;
		}
    }

    bool IsDirtyCashingImageList;
    /// <summary>
    /// Returns the in-memory texture if one is held, otherwise decodes the cached file into a new
    /// texture and keeps it on the entry. Loading refreshes LastUseTime, which restarts the 30-day
    /// expiry.
    /// </summary>
    public Texture2D GetCashingImage(string imageUrl)
    {
        if (string.IsNullOrEmpty(imageUrl))
            return null;

        RsImageCashingFileInfo fileInfo = null;
        if(CashingFileDic.TryGetValue(imageUrl, out fileInfo) == true)
        {
            if(fileInfo.Tex == null)
            {
                string InFilePath = GetSaveImageFullPath(fileInfo.FilePath);

                if (File.Exists(InFilePath))
                {
                    // The 2x2 size and format are placeholders; LoadImage replaces them with those
                    // of the decoded image.
                    Texture2D profileTex = new Texture2D(2, 2, TextureFormat.ETC_RGB4, false);
                    profileTex.name = string.Format("CashingImage.{0}", Path.GetFileName(fileInfo.ImageUrl));

                    byte[] textureData;
                    {
                        textureData = File.ReadAllBytes(InFilePath);
                        profileTex.LoadImage(textureData);
                        fileInfo.Tex = profileTex;

                        fileInfo.LastUseTime = RsTimeSystem.UtcNow;
                        IsDirtyCashingImageList = true;
                    }

                    return profileTex;
                }
                else
                {
                    // An indexed file that no longer exists drops its entry, so the caller falls
                    // back to downloading.
                    CashingFileDic.Remove(imageUrl);
                    return null;
                }
            }

            return fileInfo.Tex;
        }

        return null;
    }
    //////////////////////////////////////////////////////////////////////////
    public void TestLoadImageClear()
    {
        foreach (var item in LoadInfoDic)
        {
            var loadInfo = item.Value;
            RemoveLoadedTexture(loadInfo);
        }
    }
}
