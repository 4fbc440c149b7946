/*
 * Decides which asset bundles the device must download for the current app version, downloads them
 * and records what is installed. PatchCheck fetches a per-platform index from the CDN naming the
 * current patch folder and compares it with the folder saved locally. If they differ, it loads
 * Patch.xml from that folder and diffs it against LocalPatch.xml to build the download list and
 * total size. PatchAsk then waits for the user to confirm, and PatchDown fetches, decompresses and
 * writes each file. It then saves the new folder name and file list so the next check finds
 * nothing to do. All steps share the instance lists, mVersionPath and the single www field, so
 * they must run one at a time in that order.
 */
using UnityEngine;
using System.IO;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Singleton component that runs the patch check and download as coroutines on its own GameObject.
/// </summary>
public class RsPatcher : MonoBehaviour
{
    /// <summary>
    /// Output buffer for lzma.decompressBuffer, reused across downloads and set to null after each
    /// attempt.
    /// </summary>
    private byte[] buff;
    /// <summary>
    /// Set by Awake or by the Instance getter; OnDestroy clears it only if it still points to this
    /// object.
    /// </summary>
    private static RsPatcher m_instance = null;

    [HideInInspector]
    public int downSuccessCount = 0;             //<! 다운로드 성공 개수
    private int downFailCount = 0;               //<! 다운로드 실패 개수

    /// <summary>
    /// Patch folder read from the CDN index with a trailing slash, for example "Patch_3.7/"; it is
    /// static, so it outlives a destroyed instance, and it prefixes every Patch.xml and bundle URL.
    /// </summary>
    private static string mVersionPath = string.Empty;
    public static string mPatchURL = "http://203.0.113.10:8802/MHDC/";
    public static string CustomBytesUrl = string.Empty;

    /// <summary>
    /// Remote file list from Patch.xml, with duplicate names reduced by PatchInfo_ReSetting.
    /// </summary>
    private List<PatchInfo> FtpPatchInfo = new List<PatchInfo>();
    /// <summary>
    /// Installed file list, loaded from and saved to LocalPatch.xml and updated after each
    /// successful download.
    /// </summary>
    private List<PatchInfo> LocPatchInfo = new List<PatchInfo>();
    /// <summary>
    /// Files still to download, filled by LocalFileCheck and emptied by DownStart once every file
    /// has been handled.
    /// </summary>
    private List<PatchInfo> DownFileinfolist = new List<PatchInfo>();

    /// <summary>
    /// Current request; the patch coroutines assign and dispose it in turn, so only one of them may
    /// run at a time.
    /// </summary>
    [HideInInspector]
    public WWW www;
    /// <summary>
    /// Counts files that finished in DownloadFile; IsDownLoading compares it with
    /// nDownNeedFileCount.
    /// </summary>
    [HideInInspector]
    public int fDownCompleteCount = 0;
    /// <summary>
    /// Number of entries LocalFileCheck put in DownFileinfolist.
    /// </summary>
    [HideInInspector]
    public int nDownNeedFileCount = 0;
    /// <summary>
    /// Set to 0 before each request and to 1 after a successful one; no values in between are
    /// written here.
    /// </summary>
    [HideInInspector]
    public float fCurDownprogress = 0.0f;
    [HideInInspector]
    public float fFilePercentage = 0.0f;
    [HideInInspector]
    public bool bDownLoading = false;
    /// <summary>
    /// When true, PatchCheck rebuilds the download list even when the patch folder is unchanged,
    /// then resets it to false.
    /// </summary>
    [HideInInspector]
    public bool isSwitch_High_Texture = false;

    public eAssetBuldleLoadType EditAssetBuldleLoadType = eAssetBuldleLoadType.NotUse;
    /// <summary>
    /// Sum of FileSize over the files to download; PatchAsk shows it with two decimals followed by
    /// "MB".
    /// </summary>
    private float TotalFileSize = 0.0f;
    /// <summary>
    /// True unless LocalPatchVersion.xml exists and loads.
    /// </summary>
    public bool isFirstDownload = false;
    private bool mEnableDownLoad = false;
    const string LocPatchXml = "LocalPatch.xml";
    const string LocPatchVersionXml = "LocalPatchVersion.xml";
    /// <summary>
    /// Starts true so IsDownLoading reports busy until PatchDown reaches its end.
    /// </summary>
    private bool IsPatchStartCoroutine = true;
    private string curVersion = string.Empty;

    private string ppath = string.Empty;
    /// <summary>
    /// Patch folder recorded by the last completed download, loaded from LocalPatchVersion.xml; an
    /// empty value never matches a nonempty mVersionPath.
    /// </summary>
    private string LocVersion = string.Empty;
    private byte[] CustomBytes;
    /// <summary>
    /// The first instance to wake becomes the singleton; later instances leave m_instance alone.
    /// </summary>
    void Awake()
    {
        if (m_instance == null)
        {
            m_instance = this;
        }
        ppath = RsUtil.pathForDocuments();
        this.IsPatchStartCoroutine = true;
    }
    /// <summary>
    /// Clearing the reference lets Instance build a new object after Finish destroys this one.
    /// </summary>
    void OnDestroy()
    {
        if (m_instance == this)
            m_instance = null;
    }
    /// <summary>
    /// Creates the patcher lazily, first from the "Singleton/RsPatcher" prefab and, if that yields
    /// nothing, from a new GameObject with the component added; either way the object survives
    /// scene loads.
    /// </summary>
    public static RsPatcher Instance
    {
        get
        {
            if(m_instance == null)
            {
                GameObject gameObject = RsUtil.PrefabToGameObject("Singleton/RsPatcher", eBundleNameType.None,  false);
                if (gameObject == null)
                {
                    gameObject = new GameObject();
                    gameObject.name = "RsPatcher";
                    gameObject.AddComponent<RsPatcher>();
                    m_instance = gameObject.GetComponent<RsPatcher>();
                    DontDestroyOnLoad(gameObject);
                }
                else
                {
                    m_instance = gameObject.GetComponent<RsPatcher>();
                    DontDestroyOnLoad(gameObject);
                }
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Strips "Patch_" and every "/" from mVersionPath, so "Patch_3.7/" gives "3.7".
    /// </summary>
    public static string PatchVersionNum
    {
        get
        {            string str = string.Empty;
            str = mVersionPath.Replace("Patch_", string.Empty);
            str = str.Replace("/", string.Empty);
            return str;
        }
    }

    /// <summary>
    /// Android uses CDNAddress1 and iPhone uses CDNAddress2; any other platform, the editor
    /// included, gets an empty string, so every URL built from it has no host.
    /// </summary>
    public string CDN_DownLoadUrl
    {
        get
        {
            string url = string.Empty;
            switch(Application.platform)
            {
                case RuntimePlatform.Android:
                    url = RsPlatformMgr.Get.CDNAddress1;
                    break;
                case RuntimePlatform.IPhonePlayer:
                    url = RsPlatformMgr.Get.CDNAddress2;
                    break;
            }
            return url;
        }
    }
    /// <summary>
    /// Chooses the same address per platform as CDN_DownLoadUrl.
    /// </summary>
    public string PatchURL
    {
        get
        {
            string url = string.Empty;
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    url = RsPlatformMgr.Get.CDNAddress1;
                    break;
                case RuntimePlatform.IPhonePlayer:
                    url = RsPlatformMgr.Get.CDNAddress2;
                    break;
            }
            return url;

        }
    }
    public bool EnableDownLoad
    {
        get { return mEnableDownLoad; }
        set { mEnableDownLoad = value; }
    }

    public int DownLoadFileCount
    {
        get { return this.DownFileinfolist.Count; }
    }
    /// <summary>
    /// Returns false when the value i_disk.info gives for the documents path with argument 1 is
    /// below DEVICE_SPARE_DISC, and true otherwise, equality included.
    /// </summary>
    public bool CheckDiskSpace()
    {
        int i32Size = 0;
        int total = 0, free = 0, used = 0;
        string pathDoc = RsUtil.pathForDocuments();
        total = i_disk.info(pathDoc, 0);
        free = i_disk.info(pathDoc, 1);
        used = i_disk.info(pathDoc, 2);
               
        i32Size = free;
        if (RsServerConstants.Get.DEVICE_SPARE_DISC > i32Size)
        {                     
            return false;
        }

        return true;
    }
    //<! 외부에서 호출 부분
    public void PatchDownStart()
    {
        // Runs as a coroutine of this component, so destroying the object through Finish stops it.
        StartCoroutine(PatchDown());
    }
    #region ----:: 패치 체크, 패치 질문, 패치 다운로드 시작 정리
    #region ----:: 패치 체크
    /// <summary>
    /// Ends with EnableDownLoad and DownFileinfolist set; callers read DownLoadFileCount to know
    /// whether PatchAsk and PatchDown have work to do.
    /// </summary>
    public IEnumerator PatchCheck()
    {
        CDLoading.Get.TipDesc = RsString.Get(Ref_FreeBundleString.Loading_Download_Check);
        yield return new WaitForEndOfFrame();

        yield return StartCoroutine(LoadVersionUrl()); //Patch > Patch_3.7 버전 정보를 읽는다.
        // An empty folder means the index request or read failed, and PatchFailedProcess has
        // already shown its message.
        if (mVersionPath.Length == 0)
        {
            EnableDownLoad = false;
        }
        else
        {
            LoadLocalPatchVersion();
            // Any mismatch, a first install included, loads the remote list; on a match, the list
            // stays empty and no file is checked.
            if (LocVersion != mVersionPath || isSwitch_High_Texture == true)
            {
                yield return StartCoroutine(LoadPatchVersionInfo());
                if (EnableDownLoad == true)
                {
                    LocalFileCheck();
                }                
                // Reset only after the rebuilt list has taken the texture switch into account, so
                // the switch causes a single rebuild.
                if(isSwitch_High_Texture)
                    isSwitch_High_Texture = false;
            }
            else
            {
                EnableDownLoad = true;
            }
        }
    }
    #endregion
    #region ----:: 패치 질문
    /// <summary>
    /// Blocks until the user answers OK; any other result leaves the loop waiting.
    /// </summary>
    public IEnumerator PatchAsk()
    {
        bool isWaitMsgBox = true;
        RsString.MsgBox(Ref_FreeBundleString.Loading_Download_Ask, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
        {
            if (result == Type_MessageBoxResult.OK)
            {
                isWaitMsgBox = false;
            }

        }, string.Format("{0} MB", TotalFileSize.ToString("0.00")));

        while (isWaitMsgBox == true)
        {
            yield return null;
        }
    }
    #endregion
    #region ----:: 패치 다운로드 시작
    /// <summary>
    /// Expects DownFileinfolist to have been filled by PatchCheck; with an empty list it only
    /// collects garbage and clears the busy flag.
    /// </summary>
    public IEnumerator PatchDown()
    {
        this.IsPatchStartCoroutine = true;
        if (DownFileinfolist.Count != 0)
        {
            // Dividing by 1.0f only converts the count to float, so 12 files give 12.0.
            fFilePercentage = (nDownNeedFileCount) / 1.0f;
            yield return StartCoroutine(DownStart());
        }
        System.GC.Collect(); // 쓰레기 변수 제거
        // Cleared after the downloads so IsDownLoading can fall back to comparing counts.
        this.IsPatchStartCoroutine = false;
    }
    #endregion
    #endregion


    //patch완료후 스크립트 파괴
    public void Finish()
    {
        // Destroys this GameObject, which runs OnDestroy and stops every coroutine started here.
        DestroyObject(gameObject);        
    }

    #region ::---- 다운로드 원본 파일 리스트
    /// <summary>
    /// Downloads "&lt;platform&gt;.&lt;appVersion&gt;.index", stores its text in mVersionPath, and
    /// removes the temporary copy from the documents folder.
    /// </summary>
    IEnumerator LoadVersionUrl()
    {
        string verfilename = string.Empty;
        switch(Application.platform)
        {
            case RuntimePlatform.Android:
                verfilename = string.Format("android.{0}", Valrinor.SDK.NZApplication.configuration.appVersion);
                break;
            case RuntimePlatform.IPhonePlayer:
                verfilename = string.Format("ios.{0}", Valrinor.SDK.NZApplication.configuration.appVersion);
                break;
        }
        // With appVersion "1.2.0" on Android, this requests CDN_DownLoadUrl +
        // "android.1.2.0.index"; on other platforms the name is empty and the URL ends in
        // ".index".
        string url = CDN_DownLoadUrl + verfilename + ".index";
        www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            string step = string.Empty;
            string outpath = RsUtil.pathForDocuments() + "/" + verfilename;
            try
            {
                if (File.Exists(outpath))
                    File.Delete(outpath);

                step = "File.WriteAllBytes";
                File.WriteAllBytes(outpath, www.bytes);

                step = "File.ReadAllText";
                // The slash is added before newlines are removed, so text "Patch_3.7\n" becomes
                // "Patch_3.7\n/" and then "Patch_3.7/".
                mVersionPath = File.ReadAllText(outpath) + "/";
                mVersionPath = mVersionPath.Replace("\n", string.Empty);

                step = "File.Delete";
                File.Delete(outpath);
            }
            catch (System.Exception e)
            {
                // A full disk is recognised only by this text in the exception; the app then quits
                // on OK, and other errors are reported and shown through PatchFailedProcess.
                if (e.ToString().Contains("System.IO.IOException: Disk full"))
                {
                    RsString.MsgBox(Ref_FreeBundleString.NOT_ENOUGH_STORAGE, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
                    {
                        if( result == Type_MessageBoxResult.OK)
                        {
                            RsUtil.ApplicationQuit();
                        }
                    });
                }
                else
                {
                    string errorMessage = string.Format("RsPatcher.LoadVersionUrl [ Error. url = {0}, outpath = {1}, step = {2} ]", url, outpath, step);
                    RsUtil.Fabric_Exception(errorMessage, e.ToString());
                    PatchFailedProcess(ePatchFailKind.CDNIndexFileRead, CDN_DownLoadUrl, verfilename);
                }
            }
        }
        else
        {
            PatchFailedProcess(ePatchFailKind.CDNIndexFileDownLoad, CDN_DownLoadUrl, verfilename);
        }
        // Runs on success and on failure, so the shared www is always released before the next
        // step assigns it.
        www.Dispose();
        www = null;
    }
    #endregion


    #region ::---- 버전 및 최신 리스트 가져옴 Patch.xml
    /// <summary>
    /// Fetches Patch.xml from the current patch folder, which is saved as XML holding a JSON list
    /// of PatchInfo in userInfoDB_json, and rebuilds FtpPatchInfo from it.
    /// </summary>
    IEnumerator LoadPatchVersionInfo()
    {
        FtpPatchInfo.Clear();

        // For example, CDN_DownLoadUrl + "Patch_3.7/" + "Patch.xml".
        string url = CDN_DownLoadUrl + mVersionPath + "Patch.xml";
        www = new WWW(url);
        if (www == null)
        {
            RsUtil.Fabric_Exception(string.Format("RsPatcher.LoadPatchVersionInfo Error Url = {0}", url), "WWW is null");
            yield break;
        }        
        yield return www;
        if (www.error == null)
        {
            this.fCurDownprogress = 1.0f;
            string outpath = RsUtil.pathForDocuments() + "/" + "Patch.xml";
            string step = string.Empty;
            try
            {
                string filePath = outpath;
                if (File.Exists(filePath))
                    File.Delete(filePath);

                step = "File.WriteAllBytes";
                File.WriteAllBytes(filePath, www.bytes);
                step = "File.Exists";
                if (File.Exists(filePath))
                {
                    step = "RsNetConstants.LoadXml";
                    RsLocalUserConfigData config = RsNetConstants.LoadXml<RsLocalUserConfigData>(filePath);
                    if (config != null)
                    {
                        step = "RsNetFunction.ToObject<List<PatchInfo>>";
                        // If LoadXml returns null, FtpPatchInfo stays empty and the temporary file
                        // remains, yet EnableDownLoad is still set below.
                        FtpPatchInfo = RsNetFunction.ToObject<List<PatchInfo>>(config.userInfoDB_json);
                        step = "PatchInfo_ReSetting";
                        // Removes duplicate names so LocalFileCheck can key a dictionary by file
                        // name.
                        FtpPatchInfo = PatchInfo_ReSetting(FtpPatchInfo, "FtpPatch", ePatchFailKind.PatchInfo_ReSetting1);
                        step = "File.Delete";
                        File.Delete(filePath);
                    }
                }
                else
                {
                    string errorMessage = string.Format("RsPatcher.LoadPatchVersionInfo [ filePath = {0}. exist is false ]", filePath);
                    RsUtil.Fabric_Exception("RsPatcher.LoadPatchVersionInfo Error", errorMessage);
                }
            }
            catch (System.Exception e)
            {
                RsUtil.Fabric_Exception(string.Format("RsPatcher.LoadPatchVersionInfo [ Error. filePath = {0}, step = {1} ]", outpath, step), e.ToString());
                PatchFailedProcess(ePatchFailKind.CDNPatchXmlRead, CDN_DownLoadUrl, mVersionPath);
            }
            // Set whenever the HTTP request succeeded, even after a read error above has shown the
            // failure box.
            EnableDownLoad = true;
        }
        else
        {
            EnableDownLoad = false;
            PatchFailedProcess(ePatchFailKind.CDNPatchXmlDownload, CDN_DownLoadUrl, mVersionPath);
        }
        www.Dispose();
        www = null;
    }

    /// <summary>
    /// Shows Patch_Failed with the kind as a number plus URL and version; only OK quits the app,
    /// and the calling coroutine keeps running after the box appears.
    /// </summary>
    public static void PatchFailedProcess(ePatchFailKind kind, string CDNURL = "", string Version = "")
    {
        RsString.MsgBoxAddString(Ref_FreeBundleString.Patch_Failed, string.Format("Type={0}, CDNURL={1}, Version={2}", (int)kind, CDNURL, Version), delegate (RsUIMessageBox msgBox, Type_MessageBoxResult result)
        {
            if (result == Type_MessageBoxResult.OK)
            {
                RsUtil.ApplicationQuit();
            }
        });
    }
    #endregion


    /// <summary>
    /// Builds DownFileinfolist by comparing FtpPatchInfo with the installed list; a file is added
    /// when it is missing locally, has a different version, or when its on-disk size differs from
    /// lzmaFileSize.
    /// </summary>
    private void LocalFileCheck()
    {
        TotalFileSize = 0.0f;
        nDownNeedFileCount = 0;
        DownFileinfolist.Clear();

        // Reloads LocPatchInfo from disk so the comparison uses the last saved state.
        LoadVersionInfo();
        Dictionary<string, PatchInfo> dictPatchInfo = new Dictionary<string, PatchInfo>();
        for (int i = 0; i < LocPatchInfo.Count; i++)
        {
            // Add throws on a repeated key; PatchInfo_ReSetting has already made the names unique.
            dictPatchInfo.Add(LocPatchInfo[i].FileName, LocPatchInfo[i]);
        }

        for(int i = 0; i < FtpPatchInfo.Count; i++)
        {
            PatchInfo ftp = FtpPatchInfo[i];
            // Names that would resolve outside the documents folder are skipped and never
            // downloaded.
            if (IsPathInDocuments(ftp.FileName) == false)
            {
                Debug.LogError(string.Format("RsPatcher.LocalFileCheck [ invalid file name = {0} ]", ftp.FileName));
                continue;
            }
            bool isFileNameHigh = ftp.FileName.Contains(".high");
            bool isFileNameLow = ftp.FileName.Contains(".low");

            bool flagNONE = false;

            PatchInfo loc = null;
            // Names containing ".high" are used only at High quality and names containing ".low"
            // only at Low; names with neither are always used.
            if ((RsLoadAsset.Quality == eBundleQuality.High && isFileNameHigh) ||
                (RsLoadAsset.Quality == eBundleQuality.Low && isFileNameLow) ||
                (!isFileNameHigh && !isFileNameLow))
            {
                if (dictPatchInfo.TryGetValue(ftp.FileName, out loc))
                {
                    if (ftp.FileName == loc.FileName)
                    {
                        // Versions are compared as strings, so any difference, not only a higher
                        // number, causes a download.
                        if (ftp.Version != loc.Version)
                        {
                            TotalFileSize += ftp.FileSize;
                            DownFileinfolist.Add(ftp);
                        }
                        else
                        {
                            string filepath = RsString.GetAppendsString(RsUtil.pathForDocuments(), "/", ftp.FileName );
                            // Files are stored decompressed, without the ".lzma" suffix the remote
                            // name may carry.
                            filepath = filepath.Replace(".lzma", string.Empty);
                            if (File.Exists(filepath) == false)
                            {
                                TotalFileSize += ftp.FileSize;
                                DownFileinfolist.Add(ftp);
                            }
                            else
                            {
                                FileInfo info = new FileInfo(filepath);
                                // A zero lzmaFileSize skips the size check, so an existing file
                                // with the same version is then kept.
                                if (ftp.lzmaFileSize != 0)
                                {
                                    if (info.Length != ftp.lzmaFileSize)
                                    {
                                        TotalFileSize += ftp.FileSize;
                                        DownFileinfolist.Add(ftp);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    flagNONE = true;
                }
            }

            // A name absent from the local list is always downloaded.
            if (flagNONE == true)
            {
                TotalFileSize += ftp.FileSize;
                DownFileinfolist.Add(ftp);
            }
        }

        nDownNeedFileCount = DownFileinfolist.Count;
    }

    /// <summary>
    /// Resolves the name against the documents folder and requires the result to stay below it:
    /// with base "/data/docs", "a/b.bundle" gives "/data/docs/a/b.bundle" and passes, while "../x"
    /// gives "/data/x" and fails. Comparing with a trailing separator also rejects a sibling like
    /// "/data/docs2"; any exception returns false.
    /// </summary>
    private static bool IsPathInDocuments(string fileName)
    {
        try
        {
            string basePath = Path.GetFullPath(RsUtil.pathForDocuments()).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string fullPath = Path.GetFullPath(basePath + "/" + fileName);
            return fullPath.StartsWith(basePath + Path.DirectorySeparatorChar, System.StringComparison.Ordinal);
        }
        catch (System.Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Reads the whole file into memory and returns RsUtil.Md5Sum of its bytes.
    /// </summary>
    private string GetLocAssetBundleMD5(string filepath)
    {
        string md5 = string.Empty;
        using (System.IO.FileStream fs = new System.IO.FileStream(filepath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
        {
            byte[] buffer = new byte[fs.Length];
            int remainLen = (int)fs.Length;
            int offset = 0;

            // Read may return fewer bytes than asked, so it loops until the buffer is full or the
            // stream ends.
            while (remainLen > 0)
            {
                int size = fs.Read(buffer, offset, remainLen);
                if (size == 0)
                    break;

                offset += size;
                remainLen -= size;
            }

            md5 = RsUtil.Md5Sum(buffer);
            fs.Close();
        }
        return md5;
    }

    //<! 다운로드 시작
    IEnumerator DownStart()
    {
        // Counters restart per run, but fDownCompleteCount keeps counting across runs.
        downFailCount = 0;
        downSuccessCount = 0;

        bDownLoading = true;
        // Files are downloaded one after another; DownloadFile returns only after its file
        // succeeded or the user quit.
        for (int i = 0; i < DownFileinfolist.Count ; i++)
        {
            yield return StartCoroutine(DownloadFile(DownFileinfolist[i], i+1));
        }
        
        // The new folder is saved only after the loop, so an interrupted run leaves the old
        // LocVersion and the next PatchCheck rebuilds the list.
        LocVersion = mVersionPath;
        SaveLocalPatchVersion();
        SaveLocalVersionInfo();

        // Clearing the lists after both saves keeps the saved file list complete.
        DownFileinfolist.Clear();
        FtpPatchInfo.Clear();
        LocPatchInfo.Clear();
    }
    //<! 다운로드
    IEnumerator DownloadFile(PatchInfo info, int nIndex)
    {
        // Downloads one file, retrying until it is written with the expected size; the user may
        // instead quit from a failure box.
        string assetPath = info.FileName;
        if (assetPath.Contains(".lzma") == false)
            assetPath = string.Format("{0}.lzma", assetPath);
        // For example, "ui.bundle" becomes CDN_DownLoadUrl + "Patch_3.7/" + "ui.bundle.lzma".
        string strTemp = CDN_DownLoadUrl + mVersionPath + assetPath;
         
        CDLoading.Get.TipDesc = RsString.Get(Ref_FreeBundleString.Loading_Download).Replace(" ({0})", string.Empty);

        bool isDownCompleted = false;

        // Each pass makes a new request, so choosing OK on a failure box retries the same file.
        while (isDownCompleted == false)
        {
            www = new WWW(strTemp);
            this.fCurDownprogress = 0.0f;
            yield return www;

            if (www.error == null)
            {
                this.fCurDownprogress = 1.0f;
                // The file is written under the name without ".lzma", which is also the key in
                // LocPatchInfo.
                assetPath = assetPath.Replace(".lzma", string.Empty);
                string filepath = RsUtil.pathForDocuments() + "/" + assetPath;

                bool IsDecompress = true;
                string step = string.Empty;
                // A zero return from lzma.decompressBuffer is taken as success, and buff then
                // holds the bytes written below.
                if (this.www.bytes != null && lzma.decompressBuffer(www.bytes, ref buff) == 0)
                {
                    step = string.Empty;
                    try
                    {
                        step = "File.Exists";
                        if (File.Exists(filepath))
                        {
                            step = "File.Delete";
                            File.Delete(filepath);
                        }
                        step = "File.WriteAllBytes";
                        File.WriteAllBytes(filepath, buff);

                        FileInfo info2 = new FileInfo(filepath);
                        // The written length must equal lzmaFileSize; otherwise IsDecompress
                        // becomes false and the file is tried again.
                        if (info2 != null && info.lzmaFileSize == info2.Length)
                        {
                            bool newFileAdd = true;
                            // Every entry with this name is replaced; the entry is appended only
                            // when none matched.
                            for (int i = 0; i < LocPatchInfo.Count; i++)
                            {
                                if (LocPatchInfo[i].FileName == assetPath)
                                {
                                    LocPatchInfo[i] = info;
                                    newFileAdd = false;
                                }
                            }
                            step = "LocPatchInfo.Add";
                            if (newFileAdd == true)
                            {
                                LocPatchInfo.Add(info);
                            }

                            // Only this point ends the retry loop.
                            isDownCompleted = true;
                            downSuccessCount++;
                        }
                        else
                        {
                            IsDecompress = false;
                        }
                    }
                    catch (System.Exception e)
                    {
                        isDownCompleted = false;
                        // Disk full is detected by the exception text, as in LoadVersionUrl; after
                        // either branch the failure boxes below still run.
                        if (e.ToString().Contains("System.IO.IOException: Disk full"))
                        {
                            RsString.MsgBox(Ref_FreeBundleString.NOT_ENOUGH_STORAGE, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
                            {                        
                                if( result == Type_MessageBoxResult.OK)
                                {
                                    RsUtil.ApplicationQuit();
                                }
                            });
                        }
                        else
                        {
                            string errorMessage = string.Format("RsPatcher.DownloadFile [ Error. filePath = {0}, step = {1} ]", filepath, step);
                            RsUtil.Fabric_Exception(errorMessage, e.ToString());
                        }
                    }

                    // 정상종료되지않았을때
                    if (isDownCompleted == false)
                    {
                        // A size mismatch shows the network failure box: OK retries and Cancel
                        // quits.
                        if (IsDecompress == false)
                        {
                            bool bMSgBoxClick = false;
                            RsString.MsgBox(Ref_FreeBundleString.Patch_Failed_Network, delegate (RsUIMessageBox msgBox, Type_MessageBoxResult result)
                            {
                                if (result == Type_MessageBoxResult.OK)
                                {
                                    bMSgBoxClick = true;
                                }
                                else if (result == Type_MessageBoxResult.Cancel)
                                {
                                    bMSgBoxClick = true;
                                    RsUtil.ApplicationQuit();
                                }
                            });
                            while (bMSgBoxClick == false)
                            {
                                yield return new WaitForEndOfFrame();
                            }
                        }
                        else
                        {
                            // Any other failure while writing shows the device failure box, whose
                            // OK quits the application.
                            bool isWaitMsgBox = false;
                            RsString.MsgBox(Ref_FreeBundleString.Patch_Failed_Device, delegate (RsUIMessageBox msgBox, Type_MessageBoxResult result)
                            {
                                if (result == Type_MessageBoxResult.OK)
                                {
                                    RsUtil.ApplicationQuit();
                                }
                            });

                            while (isWaitMsgBox == false)
                            {
                                yield return new WaitForEndOfFrame();
                            }
                        }
                    }
                }
                else
                {
                    // Removes any earlier copy so a failed decompression leaves no file that
                    // LocalFileCheck could accept as installed.
                    if (File.Exists(filepath))
                    {
                        File.Delete(filepath);
                    }

                    RsDebug.Fabric_Critical_Exception(string.Format("Error decompressing www.bytes to buffer <{0}>", assetPath));
                    downFailCount++;

                    // OK retries the download and Cancel quits the application.
                    bool bMSgBoxClick = false;
                    RsString.MsgBox(Ref_FreeBundleString.Patch_Failed_Network, delegate (RsUIMessageBox msgBox, Type_MessageBoxResult result)
                    {
                        if (result == Type_MessageBoxResult.OK)
                        {                        
                            bMSgBoxClick = true;
                        }
                        else if (result == Type_MessageBoxResult.Cancel)
                        {
                            bMSgBoxClick = true;
                            RsUtil.ApplicationQuit();
                        }
                    });
                    while (bMSgBoxClick == false)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                }
            }
            else
            {
                //여기서 Error메세지 출력
                RsDebug.Fabric_Critical_Exception(string.Format("www.error {0}, filename : {1}", www.error, assetPath));
                // Counts each failed request, so retries of one file add to it again.
                downFailCount++;

                bool bMSgBoxClick = false;
                RsString.MsgBox(Ref_FreeBundleString.Patch_Failed_Network, delegate (RsUIMessageBox msgBox, Type_MessageBoxResult result)
                {
                    if (result == Type_MessageBoxResult.OK)
                    {
                        bMSgBoxClick = true;                 
                    }
                    else if (result == Type_MessageBoxResult.Cancel)
                    {
                        bMSgBoxClick = true;
                        RsUtil.ApplicationQuit();
                    }
                });
                while (bMSgBoxClick == false)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
            // Releases the buffer and the request on every pass, so each retry starts fresh.
            this.buff = null;
            www.Dispose();
            www = null;
        }
        // Counted once per file, after the loop exits.
        if (isDownCompleted)
        {
            fDownCompleteCount++;
        }
    }
    
    /// <summary>
    /// True while PatchDown is running; after that, true until the completed count equals the
    /// needed count, storing the result in bDownLoading.
    /// </summary>
    public bool IsDownLoading()
    {
        if (this.IsPatchStartCoroutine == true)
        {
            return true;
        }
        if (nDownNeedFileCount == fDownCompleteCount)
        {
            return bDownLoading = false;
        }
        return bDownLoading = true;
    }

    //<! Save Local할때 씀
    void SaveLocalVersionInfo()
    {
        // Saves LocPatchInfo as JSON inside an XML wrapper in LocalPatch.xml, the format
        // LoadVersionInfo reads.
        string filePath = RsString.GetAppendsString(RsUtil.pathForDocuments(), "/", LocPatchXml);

        RsLocalUserConfigData config = new RsLocalUserConfigData();   // - 1
        config.userInfoDB_json = RsNetFunction.ToJson(LocPatchInfo, false); // -2
        RsNetConstants.SaveXml(filePath, config);
    }

    //<! 버전정보 - LocalPatch.xml
    void LoadVersionInfo()
    {
        // On a missing or unreadable file the list stays empty, so LocalFileCheck treats every
        // remote file as new.
        LocPatchInfo.Clear();

        string filePath = RsString.GetAppendsString(RsUtil.pathForDocuments(), "/", LocPatchXml);
        if (File.Exists(filePath))
        {
            RsLocalUserConfigData config = RsNetConstants.LoadXml<RsLocalUserConfigData>(filePath);
            if (config != null)
            {
                LocPatchInfo = RsNetFunction.ToObject<List<PatchInfo>>(config.userInfoDB_json);
                LocPatchInfo = PatchInfo_ReSetting(LocPatchInfo, "LocalPatch", ePatchFailKind.PatchInfo_ReSetting2);
            }
            else
            {
                Debug.LogError(string.Format("RsPatcher.LoadVersionInfo [ RsNetConstants.LoadXml is Null path = {0} ]", filePath));
            }
        }
        else
        {
            Debug.LogError(string.Format("RsPatcher.LoadVersionInfo [ file not found. path = {0} ]", filePath));
        }
    }

    //<! 버전정보 - 현재 타는 버전
    void LoadLocalPatchVersion()
    {
        // Assumes a first install until the saved version file loads.
        isFirstDownload = true;

        string filePath = RsString.GetAppendsString(RsUtil.pathForDocuments(), "/", LocPatchVersionXml);

        if (File.Exists(filePath))
        {
            RsLocalUserConfigData config = RsNetConstants.LoadXml<RsLocalUserConfigData>(filePath);
            if (config != null)
            {
                isFirstDownload = false; // 첫설치 체크

                // If the file is missing or does not load, LocVersion keeps its previous value.
                LocVersion = config.userInfoDB_json;
            }
            else
            {
                Debug.LogError(string.Format("RsPatcher.LoadLocalPatchVersion [ RsNetConstants.LoadXml is Null path = {0} ]", filePath));
            }
        }
        else
        {
            Debug.LogError(string.Format("RsPatcher.LoadLocalPatchVersion [file not found. path = {0} ]", filePath));
        }
    }
    void SaveLocalPatchVersion()
    {
        // Writes LocVersion as plain text in userInfoDB_json, read back by LoadLocalPatchVersion.
        string filePath = RsString.GetAppendsString(RsUtil.pathForDocuments(), "/", LocPatchVersionXml);

        RsLocalUserConfigData config = new RsLocalUserConfigData();   // - 1
        config.userInfoDB_json = LocVersion;
        RsNetConstants.SaveXml(filePath, config);
    }

    //<! 인자로 받는 PatchInfo 리스트에서 같은 FileName일 경우 버전이 더 높은 것만을 리턴
    List<PatchInfo> PatchInfo_ReSetting(List<PatchInfo> infoList, string debugKey, ePatchFailKind kind)
    {
        // Keeps one entry per name, without ".lzma", choosing the higher numeric version; for
        // "a.lzma" version "3" then "a" version "5", the result holds "a" version 5. Versions that
        // do not parse count as 0, so a tie keeps the first entry.
        Dictionary<string, PatchInfo> newDic = new Dictionary<string, PatchInfo>();

        for (int i = 0; i < infoList.Count; i++ )
        {
            PatchInfo newPatchInfo = infoList[i];
            if (newPatchInfo == null)
            {
                continue;
            }

            // Changes the name on the PatchInfo object itself, so the list passed in sees the
            // stripped name too.
            newPatchInfo.FileName = newPatchInfo.FileName.Replace(".lzma", string.Empty);

            PatchInfo oldPatchInfo = null;
            if (newDic.TryGetValue(newPatchInfo.FileName, out oldPatchInfo))
            {
                int newVersion = 0;
                int oldVersion = 0;
                try
                {
                    int.TryParse(newPatchInfo.Version, out newVersion);
                    int.TryParse(oldPatchInfo.Version, out oldVersion);

                    if (newVersion > oldVersion)
                    {
                        newDic[newPatchInfo.FileName] = newPatchInfo;
                    }
                }
                catch
                {
                    PatchFailedProcess(kind);
                }
            }
            else
            {
                newDic[newPatchInfo.FileName] = newPatchInfo;
            }

        }

        // The result comes from the dictionary values, so its order is not tied to the input
        // order.
        List<PatchInfo> ret = newDic.Values.ToList();

        return ret;
    }

    /// <summary>
    /// Downloads a data file from url into memory and, after confirmation in an OK/Cancel box
    /// showing the url, hands it to RsGameDataMgr.CustomData.
    /// </summary>
    public IEnumerator LoadCustomBytes(string url)
    {
        this.CustomBytes = null;

        string outpath = RsUtil.pathForDocuments() + "/CutomBytes/GameData.bytes";
        // Deletes any earlier copy at outpath; the downloaded bytes stay in memory only.
        if (System.IO.File.Exists(outpath))
        {
            System.IO.File.Delete(outpath);
        }

        WWW GETBytes = new WWW(url);
        yield return GETBytes;
        if (GETBytes.error == null)
        {
            string step = string.Empty;
            try
            {
                if (File.Exists(outpath))
                    File.Delete(outpath);

                // Keeps the bytes in memory; nothing is written to outpath.
                this.CustomBytes = GETBytes.bytes;
            }
            catch (System.Exception e)
            {
                if (e.ToString().Contains("System.IO.IOException: Disk full"))
                {
                    RsString.MsgBox(Ref_FreeBundleString.NOT_ENOUGH_STORAGE, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
                    {
                        if( result == Type_MessageBoxResult.OK)
                        {
                            RsUtil.ApplicationQuit();
                        }
                    });
                }
                else
                {
                    string errorMessage = string.Format("RsPatcher.LoadCustomBytes [ Error. url = {0}, outpath = {1}, step = {2} ]", url, outpath, step);
                    RsUtil.Fabric_Exception(errorMessage, e.ToString());
                    PatchFailedProcess(ePatchFailKind.CustomBytesDownLoad);
                }
            }

            if (this.CustomBytes != null)
            {                
                bool waitMsgBox = true;
                // Any answer ends the wait, but only OK passes the bytes on and releases this
                // reference.
                RsString.MsgBoxOkCancel("{0}\n이 파일을 사용하시겠습니까?", delegate (RsUIMessageBox msgBox, Type_MessageBoxResult result)
                {
                    waitMsgBox = false;
                    if (result == Type_MessageBoxResult.OK)
                    {
                        RsGameDataMgr.CustomData = this.CustomBytes;
                        this.CustomBytes = null;
                    }
                }, url);
                
                while (waitMsgBox == true)
                {
                    yield return null;
                }
            }
        }
        // Disposed whether or not the request succeeded.
        GETBytes.Dispose();
        GETBytes = null;
    }
}
