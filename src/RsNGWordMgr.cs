/*
 * Singleton that keeps a list of banned words, fills it from a local file or a download, and
 * checks text against it. InitNGWordList picks the source by comparing the current word URL with
 * the saved one, and a download goes to SetNGWord with save set, which parses it line by line.
 * IsContainNGWord then tests every substring of the text up to the longest word and shows an alert
 * on the first hit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ZenteDex;
using ZenteDex.GameData;

public class RsNGWordMgr : MonoBehaviour {
    private static RsNGWordMgr m_Instance;
    private static bool m_IsAllowMake = true;

    public static bool IsInstancing { get { return (m_Instance != null) ? true : false; } }
    public static RsNGWordMgr Get
    {
        get
        {
            // Creates a bare GameObject with the component on first access and keeps it across
            // scene loads.
            if (m_Instance == null && m_IsAllowMake)
            {
                GameObject pool = new GameObject();
                pool.name = "RsNGWordMgr";
                m_Instance = pool.AddComponent<RsNGWordMgr>();
                DontDestroyOnLoad(pool);
            }
            return m_Instance;
        }
    }

    private List<string> NGWordList = new List<string>();
    public int WordCount = 0;
    public int MaxLength = 0;

    //=============================================================================================================================================================================
    void Awake()
    {
    }

    public void init()
    {
        // Replaces the list before loading, so words from earlier loads are dropped; the load runs
        // only for the Valrinor network kind.
        NGWordList = new List<string>();
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
            RsTask.StartCoroutine(Get.InitNGWordList());
    }

    public void SetNGWord(string mNGWords, bool save = false)
    {
        string line = string.Empty;
        int length = 0;
        StringReader sr = new StringReader(mNGWords);
        while ((line = sr.ReadLine()) != null)
        {
            // Duplicate lines are skipped, but MaxLength becomes the longest line of this input
            // only, not of the whole list.
            if (!NGWordList.Contains(line))
                NGWordList.Add(line);
            if (line.Length > length)
                length = line.Length;
        }
        WordCount = NGWordList.Count;
        MaxLength = length;
        // Empty input is reported; the list keeps any words loaded earlier.
        if(NGWordList.Count <1)
        {
            RsUtil.Fabric_Exception("NGWordList count is 0." , "RsNGWordMgr/SetNGWord" , 2 );
        }


        // save hands the raw text, not the de-duplicated list, to the local DB.
        if (save)
            RsGlobalLocalDBMgr.Get.SaveNGWords(mNGWords);
    }

    public bool IsContainNGWord(string content)
    {
        if (NGWordList.Count > 0)
        {
            // For "abc" with MaxLength 2 it tries a, b, c, then ab, bc, so shorter matches are
            // found first. Lengths above the text length run no inner loop, so Substring stays in
            // range; each test is a linear list search.
            content = content.ToLower().Trim();
            int stCnt = content.Length;
            for (int i = 1; i <= MaxLength; i++)
            {
                for (int k = 0; k < (stCnt - (i - 1)); k++)
                {
                    string temp = content.Substring(k, i);
                    if (NGWordList.Contains(temp))
                    {
                        ShowAlert(temp);
                        return true;
                    }
                }
            }
        }
        return false;
    }

    ///NGWord 리스트를 로컬 파일 또는 서버에서 불러온다.
    public IEnumerator InitNGWordList()
    {
        bool loadFromServer = false;
        string currentUrl = ZenteDex.GameContext.CDLoading.Get.NGWordURL;



        try
        {
            string lastUrl = RsGlobalLocalDBMgr.Get.GameOption.SavedNGWordURL;
            // && binds tighter than ||: download when the current URL is non-empty and differs
            // from the saved one, an empty saved URL included. Saved a and current b give true.
            if (lastUrl == string.Empty && currentUrl != string.Empty ||
                currentUrl != string.Empty && !currentUrl.Equals(lastUrl))
                loadFromServer = true;
            else if (currentUrl == string.Empty)
            {
                loadFromServer = false;
                // With no current URL only the local file is used, and only if it exists.
                string origPath = RsUtil.pathForDocumentsFile(Constants.FILE_NGWORD);
                if(File.Exists(origPath))
                    RsGlobalLocalDBMgr.Get.LoadNGWords();
            }
            else
            {
                // Same URL as before: reuse the local file, or download when it's gone.
                string origPath = RsUtil.pathForDocumentsFile(Constants.FILE_NGWORD);
                if (File.Exists(origPath))
                {
                    RsGlobalLocalDBMgr.Get.LoadNGWords();
                    loadFromServer = false;
                }
                else
                    loadFromServer = true;
            }
         }
        catch (System.Exception e)
        {
            // The exception is logged and the flag keeps whatever value it had, so a download may
            // still run.
            RsUtil.Fabric_Exception(e.ToString() , "RsNGWordMgr/InitNGWordList Line 130~158" , 2 );
        }

        if (loadFromServer)
        {
            string filePath = RsUtil.pathForDocumentsFile(Constants.FILE_NGWORD);
            if (File.Exists(filePath))
                File.Delete(filePath);

            try
            {
                // The URL is saved before the download, so when it fails the next run sees the
                // same URL, finds no file since it was just deleted, and downloads again.
                RsGlobalLocalDBMgr.Get.GameOption.SavedNGWordURL = currentUrl;
                RsGlobalLocalDBMgr.Get.SaveOption();
            }
            catch (System.Exception e)
            {
                RsUtil.Fabric_Exception(e.ToString(), "RsNGWordMgr/InitNGWordList Line 172~173" , 2 );
            }

            string url = string.Format("{0}{1}" , RsAWSMgr.Get.Domain, ZenteDex.GameContext.CDLoading.Get.NGWordURL );

            using(WWW www = new WWW(url))
            {
                yield return www;
                if(www.error == null  &&  www.text != null)
                {
                    SetNGWord(www.text , true);
                    // Success ends the routine here; the end-of-frame wait runs only on the other
                    // paths.
                    yield break;
                }
                else
                    RsUtil.Fabric_Exception("Fail NGWord file download.", "RsNGWordMgr/InitNGWordList", 2);
            }
        }
        yield return new WaitForEndOfFrame();
    }

    public List<string> GetNGWordList()
    {
        return NGWordList;
    }

    /// Error msg 호출
    private void ShowAlert(string word)
    {
        RsString.MsgBoxOk(RsString.Get(Ref_MessageBox.Cannot_Write_Ngword, word));
    }
}
