/*
 * Keeps the game's on-device data. A singleton MonoBehaviour loads and saves options, a local user
 * table, ad-promotion and invite records, keyword and shop state, a timeline, NG words and
 * debug-log masks as files under the documents path. Most stores are JSON text wrapped in an
 * RsLocalUserConfigData XML element; options, book keywords, the write log and debug masks are
 * plain XML. Each cached store is filled on first read, from its file or as an empty object, and
 * Unity lifecycle callbacks write the stores back, with fewer files written when RsNetwork.Kind is
 * Valrinor. RsAESUtil encrypts the NG-word file, RsLocalFileDB is the keyed user table, and
 * RsGlobalLogo moves on from the logo scene after a delay.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.SceneManagement;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameContext;


/**
 @brief Xml로그 리스트 클래스  
*/
public class RsWriteXmlLog {

    /// <summary>
    /// With XmlElement on a list, XmlSerializer writes each entry as its own repeated m_LogList
    /// element, with no wrapping element around them.
    /// </summary>
    [XmlElement]
    public List<string> m_LogList = new List<string>();

    /// <summary>
    /// XmlSerializer needs this public parameterless constructor to rebuild the object when reading
    /// it back.
    /// </summary>
    public RsWriteXmlLog() {

    }

    /**
     @brief Log 추가해 주는 함수
     */
    public void WriteXmlLog( string log ) {
        m_LogList.Add( log );
    }
} // RsWriteXmlLog class



/// <summary>
/// Created on first access to Get and kept across scene loads. Each cached store is reached through
/// a property that loads it on demand and never returns null.
/// </summary>
public class RsGlobalLocalDBMgr : MonoBehaviour {



    /// <summary>
    /// Cleared again by OnApplicationQuit or OnDestroy, whichever runs first on the live instance.
    /// </summary>
    static RsGlobalLocalDBMgr m_Instance = null;
    /// <summary>
    /// Set to false on quit, so a Get made during shutdown returns null instead of spawning a new
    /// object that would never be saved.
    /// </summary>
    static bool m_IsAllowMake = true;



    /// <summary>
    /// Replaced wholesale by LoadConfig. This initial empty table only matters if UserDB is read
    /// before LoadConfig runs.
    /// </summary>
    RsLocalFileDB<RsDBUser> m_LocalUserDB = new RsLocalFileDB<RsDBUser>();
    /// <summary>
    /// Gates SaveConfig: until LoadConfig has run, no save may overwrite LocalUserData.xml with an
    /// empty table.
    /// </summary>
    public bool IsLoadedConfig = false;

    /// <summary>
    /// While false, UserDB returns null. SaveConfig turns it on only for the length of its own
    /// write.
    /// </summary>
    public static bool IsLocalDbAvailable = false;

    public static   string          DebugLogOptionFileName      = "DebugLogOption.xml";

    CDGameOption    m_GameOption    = null;

    /// <summary>
    /// Created empty on first use. The file is not read back, so unless LocalXmlLog is assigned
    /// first, the first save in a session replaces the file with only that session's entries.
    /// </summary>
    RsWriteXmlLog m_LogList = null;
    string FILE_WriteXmlLog = "LocalWriteXmlLog.xml";

    /// <summary>
    /// Each cache below starts null and is loaded from its file on first read. Assigning null
    /// therefore makes the next read reload from disk, or give an empty object if there is no file.
    /// </summary>
    Dictionary<int, long> m_AdPromotionInfos = null;
    Dictionary<string, Dictionary<string, long>> m_InviteInfos = null;
    KeywordLocalInfo    m_MarketKeywordLocalInfo       = null;
    KeywordLocalInfo    m_RequestKeywordLocalInfo       = null;
    BookKeywordLocalInfo m_BookKeywordLocalInfo        = null;

    ShopTagCheckInfo m_ShopTagCheckInfo       = null;
    ShopNpcLocalInfo m_ShopNpcLocalInfo       = null;

    /// <summary>
    /// Set by LoadOption, so callers can tell whether options came from a saved file or from
    /// defaults.
    /// </summary>
    public static bool IsOptionXmlExist = false;

    public static bool IsInstancing {
        get {
            if (m_Instance != null)
                return true;
            else
                return false;
        }
    }

    /// <summary>
    /// Creating the instance runs LoadOption at once, so GameOption reflects the saved file before
    /// any caller sees the manager.
    /// </summary>
    public static RsGlobalLocalDBMgr Get {
        get {
            if( m_Instance == null && m_IsAllowMake == true ) {
                GameObject go = new GameObject();
                go.name = "RsGlobalLocalDBMgr";
                m_Instance = go.AddComponent<RsGlobalLocalDBMgr>();

                // Keeps the manager and its caches alive when scenes change, so the lifecycle
                // saves below run only at pause, quit or destroy.
                DontDestroyOnLoad(go);

                m_Instance.LoadOption();

                // The condition only evaluates RsNGWordMgr.Get; the body is empty.
                if (RsNGWordMgr.Get) {
                }
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// Returns null unless IsLocalDbAvailable is true. SaveConfig relies on this by raising the
    /// flag just before it serializes UserDB.
    /// </summary>
    public RsLocalFileDB<RsDBUser> UserDB {
        get
        {
            if (IsLocalDbAvailable == false)
                return null;

            if ( m_LocalUserDB == null ) {
                m_LocalUserDB = new RsLocalFileDB<RsDBUser>();
            }

            return m_LocalUserDB;
        }
    }

    /// <summary>
    /// A null from LoadOption is harmless: the next read gives a fresh default CDGameOption instead
    /// of null.
    /// </summary>
    public  CDGameOption    GameOption {
        get {
            if( m_GameOption == null ) {
                m_GameOption = new CDGameOption();
            }

            return  m_GameOption;
        }

        set {
            m_GameOption = value;
        }
    }

    public RsWriteXmlLog LocalXmlLog {
        get {
            if ( m_LogList == null ) {
                m_LogList = new RsWriteXmlLog();
            }

            return m_LogList;
        }

        set {
            m_LogList = value;
        }
    }
    
    /// <summary>
    /// Serializes the whole list on every call, so the cost grows with the number of entries
    /// logged.
    /// </summary>
    public void SaveXmlLog() {
        string _xmlFile = RsUtil.pathForDocumentsFile( FILE_WriteXmlLog );
        RsNetConstants.SaveXml<RsWriteXmlLog>( _xmlFile, LocalXmlLog );
    }
    
    /// <summary>
    /// Appends the entry and writes the file immediately, so each entry reaches disk as soon as it
    /// is logged.
    /// </summary>
    public void WriteXmlLog( string log ) {
        LocalXmlLog.WriteXmlLog( log );
        SaveXmlLog();
    }

    /// <summary>
    /// Checked twice. The first check triggers a load, which assigns through the setter. The second
    /// covers a missing file, a failed parse, or JSON that decodes to null.
    /// </summary>
    public Dictionary<int, long> AdPromotionInfos
    {
        get
        {
            if (m_AdPromotionInfos == null)
            {
                LoadAdPromotionInfo();
            }

            if (m_AdPromotionInfos == null)
            {
                m_AdPromotionInfos = new Dictionary<int, long>();
            }

            return m_AdPromotionInfos;
        }

        set
        {
            m_AdPromotionInfos = value;
        }
    }

    public Dictionary<string, Dictionary<string, long>> InviteInfos
    {
        get
        {
            if ( m_InviteInfos == null)
            {
                LoadInviteInfo();
            }

            if ( m_InviteInfos == null)
            {
                m_InviteInfos = new Dictionary<string, Dictionary<string, long>>();
            }

            return  m_InviteInfos;
        }

        set
        {
            m_InviteInfos = value;
        }
    }

    public KeywordLocalInfo MarketKeywordLocal {
        get {
            if ( m_MarketKeywordLocalInfo == null )
            {
                LoadMarketKeywordLocalInfo();
            }

            if ( m_MarketKeywordLocalInfo == null )
            {
                m_MarketKeywordLocalInfo = new KeywordLocalInfo();
            }

            return  m_MarketKeywordLocalInfo;
        }

        set {
            m_MarketKeywordLocalInfo = value;
        }
    }

    public KeywordLocalInfo RequestKeywordLocal {
        get {
            if ( m_RequestKeywordLocalInfo == null ) {
                LoadRequestKeywordLocalInfo();
            }

            if ( m_RequestKeywordLocalInfo == null ) {
                m_RequestKeywordLocalInfo = new KeywordLocalInfo();
            }

            return m_RequestKeywordLocalInfo;
        }

        set {
            m_RequestKeywordLocalInfo = value;
        }
    }

    public BookKeywordLocalInfo BookKeywordLocal {
        get {
            if ( m_BookKeywordLocalInfo == null ) {
                LoadBookKeywordLocalInfo();
            }

            if ( m_BookKeywordLocalInfo == null ) {
                m_BookKeywordLocalInfo = new BookKeywordLocalInfo();
            }

            return m_BookKeywordLocalInfo;
        }

        set {
            m_BookKeywordLocalInfo = value;
        }
    }

    public ShopTagCheckInfo ShopTagCheck {
        get {
            if ( m_ShopTagCheckInfo == null )
            {
                LoadShopTagCheckInfo();
            }

            if ( m_ShopTagCheckInfo == null )
            {
                m_ShopTagCheckInfo = new ShopTagCheckInfo();
            }

            return m_ShopTagCheckInfo;
        }

        set {
            m_ShopTagCheckInfo = value;
        }
    }

    /// <summary>
    /// The setter replaces the cache only when the wrapper deserializes. Read errors are swallowed
    /// and reported through RsUtil.Fabric_Exception only under Valrinor; the getter then falls back
    /// to an empty object.
    /// </summary>
    public void LoadShopTagCheckInfo() {
        string filename = RsUtil.pathForDocumentsFile( Constants.FILE_SHOPTAGCHECKINFO );

        if ( File.Exists( filename ) == true ) {
            try {
                RsLocalUserConfigData datas = RsNetConstants.LoadXml<RsLocalUserConfigData>( filename );
                if ( datas != null ) {
                    ShopTagCheck = RsNetFunction.ToObject<ShopTagCheckInfo>( datas.userInfoDB_json );
                }
            }
            catch ( System.Exception e ) {
                if ( RsNetwork.Kind == eRsNetworkKind.Valrinor ) {
                    RsUtil.Fabric_Exception( e.ToString(), e.StackTrace, 2 );
                }
            }
        }
    }

    /// <summary>
    /// Reads through ShopTagCheck, so if nothing was cached it loads the file and writes the same
    /// data back.
    /// </summary>
    public void SaveShopTagCheckInfo() {
        string filename = RsUtil.pathForDocumentsFile( Constants.FILE_SHOPTAGCHECKINFO );

        RsLocalUserConfigData datas = new RsLocalUserConfigData();
        datas.userInfoDB_json       = RsNetFunction.ToJson( ShopTagCheck, false );
        RsNetConstants.SaveXml<RsLocalUserConfigData>( filename, datas );
    }

    public ShopNpcLocalInfo ShopNpcLocal {
        get {
            if ( m_ShopNpcLocalInfo == null )
            {
                LoadShopNpcLocalInfo();
            }

            if ( m_ShopNpcLocalInfo == null )
            {
                m_ShopNpcLocalInfo = new ShopNpcLocalInfo();
            }

            return m_ShopNpcLocalInfo;
        }

        set {
            m_ShopNpcLocalInfo = value;
        }
    }

    /// <summary>
    /// Same pattern as LoadShopTagCheckInfo, for the shop NPC file.
    /// </summary>
    public void LoadShopNpcLocalInfo() {
        string filename = RsUtil.pathForDocumentsFile( Constants.FILE_SHOPNPCLOCALINFO );

        if ( File.Exists( filename ) == true ) {
            try {
                RsLocalUserConfigData datas = RsNetConstants.LoadXml<RsLocalUserConfigData>( filename );
                if ( datas != null ) {
                    ShopNpcLocal = RsNetFunction.ToObject<ShopNpcLocalInfo>( datas.userInfoDB_json );
                }
            }
            catch ( System.Exception e ) {
                if ( RsNetwork.Kind == eRsNetworkKind.Valrinor ) {
                    RsUtil.Fabric_Exception( e.ToString(), e.StackTrace, 2 );
                }
            }
        }
    }

    public void SaveShopNpcLocalInfo() {
        string filename = RsUtil.pathForDocumentsFile( Constants.FILE_SHOPNPCLOCALINFO );

        RsLocalUserConfigData datas = new RsLocalUserConfigData();
        datas.userInfoDB_json       = RsNetFunction.ToJson( ShopNpcLocal, false );
        RsNetConstants.SaveXml<RsLocalUserConfigData>( filename, datas );
    }


    /// <summary>
    /// Unity calls this before OnDestroy on exit. Clearing m_Instance here makes the later
    /// OnDestroy skip its saves, so the files are written once.
    /// </summary>
    private void OnApplicationQuit() {
        m_IsAllowMake = false;

        if ( m_Instance == this ) {
            SaveOption();
            SaveBookKeywordLocalInfo();

            // Under Valrinor only options and book keywords are written on exit. The user list,
            // ad-promotion, invite and market/request keyword files are left as they are.
            if ( RsNetwork.Kind != eRsNetworkKind.Valrinor ) {
                SaveConfig();
                SaveAdPromotionInfo();
                SaveInviteInfo();
                SaveMarketKeywordLocalInfo();
                SaveRequestKeywordLocalInfo();
            }

            m_Instance = null;
        }

        // Runs even when this object is not the live instance, so PlayerPrefs is flushed on every
        // quit.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Covers destruction that happens without a quit. It performs the same saves as
    /// OnApplicationQuit, guarded the same way.
    /// </summary>
    private void OnDestroy() {
        if( m_Instance == this ) {
            SaveOption();
            SaveBookKeywordLocalInfo();

            if ( RsNetwork.Kind != eRsNetworkKind.Valrinor ) {
                SaveConfig();
                SaveAdPromotionInfo();
                SaveInviteInfo();
                SaveMarketKeywordLocalInfo();
                SaveRequestKeywordLocalInfo();
            }

            m_Instance = null;
        }
    }

    // 백그라운드로 갈 경우 옵션 및 DB 저장 시점
    private void OnApplicationPause( bool paused ) {
        // Runs on both pause and resume, since the flag is not checked. Book keywords are not
        // saved here, only at quit or destroy.
        SaveOption();

        if ( RsNetwork.Kind != eRsNetworkKind.Valrinor ) {
            SaveConfig();
            SaveAdPromotionInfo();
            SaveInviteInfo();
            SaveMarketKeywordLocalInfo();
            SaveRequestKeywordLocalInfo();
        }
    }

    /// <summary>
    /// Without a try block, a parse error propagates to the caller. If the JSON decodes to null,
    /// UserDB later recreates an empty table.
    /// </summary>
    public void LoadConfig() {
        string filename = RsUtil.pathForDocumentsFile( "LocalUserData.xml" );

        if( File.Exists( filename ) == true ) {
            RsLocalUserConfigData datas = RsNetConstants.LoadXml<RsLocalUserConfigData>( filename );
            if ( datas != null ) {
                m_LocalUserDB = RsNetFunction.ToObject<RsLocalFileDB<RsDBUser>>(datas.userInfoDB_json);
            }
            else {
                m_LocalUserDB = new RsLocalFileDB<RsDBUser>();
            }
        }
        else {
            m_LocalUserDB = new RsLocalFileDB<RsDBUser>();
        }

        // Marks the table as loaded even when it started empty, so SaveConfig may write from now
        // on.
        IsLoadedConfig = true;
    }

    /// <summary>
    /// Does nothing before LoadConfig has run.
    /// </summary>
    public void SaveConfig() {
        if ( IsLoadedConfig == false )
            return;

        // UserDB returns null while the flag is false, so it is raised just for the ToJson call
        // below and lowered right after.
        IsLocalDbAvailable  = true;

        string filename = RsUtil.pathForDocumentsFile( "LocalUserData.xml" );

        RsLocalUserConfigData datas = new RsLocalUserConfigData();
        datas.userInfoDB_json       = RsNetFunction.ToJson( UserDB, false );
        RsNetConstants.SaveXml<RsLocalUserConfigData>( filename, datas );

        IsLocalDbAvailable  = false;
    }

    /// <summary>
    /// Called by Get when the instance is created. A later call reloads the file over any unsaved
    /// option changes.
    /// </summary>
    public void LoadOption() {
        string _xmlFile = RsUtil.pathForDocumentsFile( Constants.FILE_GAMEOPTION );

        if( File.Exists( _xmlFile ) == true ) {
            IsOptionXmlExist = true;
            // The setter replaces the whole option object, so references taken from GameOption
            // earlier no longer track the live options.
            GameOption = RsNetConstants.LoadXml<CDGameOption>( _xmlFile );
        }
        else {
            IsOptionXmlExist = false;
        }
    }

    public void SaveOption() {
        string _xmlFile = RsUtil.pathForDocumentsFile( Constants.FILE_GAMEOPTION );
        RsNetConstants.SaveXml<CDGameOption>( _xmlFile, GameOption );
    }

    #region AdPromotuonInfo


    // 광고 제휴 정보 정리



    /// <summary>
    /// 광고 제휴 정보를 로드함.
    /// </summary>
    public void LoadAdPromotionInfo()
    {
        // Assigns through the setter while the getter may still be on the stack. Any failure
        // leaves the field null, which the getter turns into an empty dictionary.
        string   filename = RsUtil.pathForDocumentsFile( Constants.FILE_ADPROMOTIONINFO );

        if ( File.Exists( filename ) == true )
        {
            try
            {
                RsLocalUserConfigData datas = RsNetConstants.LoadXml<RsLocalUserConfigData>( filename );

		        if ( datas != null )
		        {
                    // Maps an int key to a long. JSON object keys are strings, so
                    // RsNetFunction.ToObject must turn them back into ints.
                    AdPromotionInfos = RsNetFunction.ToObject<Dictionary<int, long>>(datas.userInfoDB_json);
		        }
		    }
            catch ( System.Exception e )
            {
                if ( RsNetwork.Kind == eRsNetworkKind.Valrinor )
                {
                    RsUtil.Fabric_ExceptionTrace(e.ToString(), e.ToString(), e.StackTrace);
                }
            }
        }
    }

    /// <summary>
    /// Reading AdPromotionInfos here may first load the file, so a save with nothing cached writes
    /// the stored data back unchanged.
    /// </summary>
    public void SaveAdPromotionInfo()
    {
        string   filename = RsUtil.pathForDocumentsFile(Constants.FILE_ADPROMOTIONINFO);

        RsLocalUserConfigData datas = new RsLocalUserConfigData();
        datas.userInfoDB_json = RsNetFunction.ToJson(AdPromotionInfos, false);
        RsNetConstants.SaveXml<RsLocalUserConfigData>( filename, datas );
    }
    #endregion AdPromotuonInfo


    #region InviteInfo

    /// <summary>
    /// 초대 정보를 로드함.
    /// </summary>
    public void LoadInviteInfo()
    {
        // Same flow as LoadAdPromotionInfo, for the nested invite map.
        string   filename = RsUtil.pathForDocumentsFile( Constants.FILE_INVITEINFO );

        if ( File.Exists( filename ) == true )
        {
            try
            {
                RsLocalUserConfigData datas = RsNetConstants.LoadXml<RsLocalUserConfigData>( filename );

                if ( datas != null )
                {
                    // Two string keys lead to a long. For example, InviteInfos["a"]["b"] = 5
                    // serializes as {"a":{"b":5}}.
                    InviteInfos = RsNetFunction.ToObject<Dictionary<string, Dictionary<string, long>>>(datas.userInfoDB_json);
                }
            }
            catch ( System.Exception e )
            {
                if ( RsNetwork.Kind == eRsNetworkKind.Valrinor )
                {
                    RsUtil.Fabric_ExceptionTrace(e.ToString(), e.ToString(), e.StackTrace);
                }
            }
        }
    }

    public void SaveInviteInfo()
    {
        string   filename = RsUtil.pathForDocumentsFile(Constants.FILE_INVITEINFO);

        RsLocalUserConfigData datas = new RsLocalUserConfigData();
        datas.userInfoDB_json = RsNetFunction.ToJson(InviteInfos, false);
        RsNetConstants.SaveXml<RsLocalUserConfigData>( filename, datas );
    }

    #endregion InviteInfo


    #region Keyword

    /// <summary>
    /// The market and request keyword stores use the same KeywordLocalInfo type but separate files,
    /// so neither overwrites the other.
    /// </summary>
    public void SaveMarketKeywordLocalInfo() {
        string filename = RsUtil.pathForDocumentsFile( Constants.FILE_MARKETKEYWORDINFO );

        RsLocalUserConfigData datas = new RsLocalUserConfigData();
        datas.userInfoDB_json       = RsNetFunction.ToJson( MarketKeywordLocal, false );
        RsNetConstants.SaveXml<RsLocalUserConfigData>( filename, datas );
    }

    public void LoadMarketKeywordLocalInfo() {
        string filename = RsUtil.pathForDocumentsFile( Constants.FILE_MARKETKEYWORDINFO );

        if ( File.Exists( filename ) == true ) {
            try {

                RsLocalUserConfigData datas = RsNetConstants.LoadXml<RsLocalUserConfigData>( filename );
                if ( datas != null ) {
                    MarketKeywordLocal = RsNetFunction.ToObject<KeywordLocalInfo>( datas.userInfoDB_json );
                }

            } catch ( System.Exception e ) {

                if ( RsNetwork.Kind == eRsNetworkKind.Valrinor ) {
                    RsUtil.Fabric_ExceptionTrace( e.ToString(), e.ToString(), e.StackTrace );
                }
            }
        }
    }

    public void SaveRequestKeywordLocalInfo() {
        string filename = RsUtil.pathForDocumentsFile( Constants.FILE_REQUESTKEYWORDINFO );

        RsLocalUserConfigData datas = new RsLocalUserConfigData();
        datas.userInfoDB_json       = RsNetFunction.ToJson( RequestKeywordLocal, false );
        RsNetConstants.SaveXml<RsLocalUserConfigData>( filename, datas );
    }

    public void LoadRequestKeywordLocalInfo() {
        string filename = RsUtil.pathForDocumentsFile( Constants.FILE_REQUESTKEYWORDINFO );

        if ( File.Exists( filename ) == true ) {
            try {

                RsLocalUserConfigData datas = RsNetConstants.LoadXml<RsLocalUserConfigData>( filename );
                if ( datas != null ) {
                    RequestKeywordLocal = RsNetFunction.ToObject<KeywordLocalInfo>( datas.userInfoDB_json );
                }

            } catch ( System.Exception e ) {

                if ( RsNetwork.Kind == eRsNetworkKind.Valrinor ) {
                    RsUtil.Fabric_ExceptionTrace( e.ToString(), e.ToString(), e.StackTrace );
                }
            }
        }
    }

    /// <summary>
    /// Book keywords are stored as plain XML, not as JSON inside the wrapper, and
    /// LoadBookKeywordLocalInfo reads them back the same way.
    /// </summary>
    public void SaveBookKeywordLocalInfo() {
        string filename = RsUtil.pathForDocumentsFile( Constants.FILE_BOOKKEYWORDINFO );
        RsNetConstants.SaveXml<BookKeywordLocalInfo>( filename, BookKeywordLocal );
    }

    /// <summary>
    /// Clears the cache, then deletes the file, so the next BookKeywordLocal read finds nothing and
    /// returns a fresh empty object.
    /// </summary>
    public void RemoveKeywordLocalInfo() {
        RsGlobalLocalDBMgr.Get.BookKeywordLocal = null;
        string filename = RsUtil.pathForDocumentsFile( Constants.FILE_BOOKKEYWORDINFO );

        if ( File.Exists( filename ) == true )
            File.Delete( filename );
    }

    /// <summary>
    /// Loads XML directly into the cache, and only when it deserializes to non-null.
    /// </summary>
    public void LoadBookKeywordLocalInfo() {
        string filename = RsUtil.pathForDocumentsFile( Constants.FILE_BOOKKEYWORDINFO );

        if ( File.Exists( filename ) == true ) {
            try {
                BookKeywordLocalInfo datas = RsNetConstants.LoadXml<BookKeywordLocalInfo>( filename );
                if ( datas != null ) {
                    BookKeywordLocal = datas;
                }
            }
            catch ( System.Exception e ) {
                if ( RsNetwork.Kind == eRsNetworkKind.Valrinor ) {
                    RsUtil.Fabric_ExceptionTrace( e.ToString(), e.ToString(), e.StackTrace );
                }
            }
        }
    }
    #endregion

    #region DebugLogOption

    /// <summary>
    /// Both masks are reset to zero first, so the file fully replaces the current masks rather than
    /// adding to them. Each name is turned back into a flag by RsEnum.eRsDebug_GetValue and ORed
    /// in. For example, names for flags 1 and 4 give a mask of 5.
    /// </summary>
    public static void LoadDebugLogOption() {
        string filename = RsUtil.pathForDocumentsFile( DebugLogOptionFileName );
        if ( File.Exists( filename ) == true ) {
            RsDebugLogOption datas = RsNetConstants.LoadXml<RsDebugLogOption>( filename );
            if ( datas != null ) {
                RsDebug.BaseDrawMask = 0;
                RsDebug.ForceDrawMask = 0;

                for ( int i = 0; i < datas.BaseDrawMask.Count; i++ ) {
                    string value = datas.BaseDrawMask[i];
                    eRsDebug eValue = RsEnum.eRsDebug_GetValue( value );
                    RsDebug.BaseDrawMask |= eValue;

                    Debug.LogWarning( string.Format( "RsGlobalLocalDBMgr.LoadDebugLogOption.BaseMask = {0}", eValue.ToString() ) );
                }

                for ( int i = 0; i < datas.ForceDrawMask.Count; i++ ) {
                    string value = datas.ForceDrawMask[i];
                    eRsDebug eValue = RsEnum.eRsDebug_GetValue( value );
                    RsDebug.ForceDrawMask |= eValue;

                    Debug.LogWarning( string.Format( "RsGlobalLocalDBMgr.LoadDebugLogOption.ForceMask = {0}", eValue.ToString() ) );
                }
            }
        }
        else {
            // With no file, the current masks are kept unchanged.
            Debug.LogWarning( "RsGlobalLocalDBMgr.LoadDebugLogOption.File not exist" );
        }
    }

    /// <summary>
    /// The bodies read RsDebug.BaseDrawMask and RsDebug.ForceDrawMask directly.
    /// </summary>
    public static void SaveDebugLogOption( eRsDebug baseMask, eRsDebug forceMask ) {
        RsDebugLogOption datas = new RsDebugLogOption();

        // Enum.GetValues and Enum.GetNames return the members in the same order, so index i pairs
        // each value with its own name.
        eRsDebug[]  values  = System.Enum.GetValues( typeof( eRsDebug ) ) as eRsDebug[];
        string[]    names   = System.Enum.GetNames( typeof( eRsDebug ) );


        for ( int i = 0; i < values.Length; i++ ) {
            // A member is written when all of its bits are set. With a mask of 5 and members 1, 2,
            // 4 and 5, the names for 1, 4 and 5 are saved. A member equal to 0 always passes this
            // test.
            if ( ( RsDebug.BaseDrawMask & values[i] ) == values[i] ) {
                datas.BaseDrawMask.Add( names[i] );
            }

            if ( ( RsDebug.ForceDrawMask & values[i] ) == values[i] ) {
                datas.ForceDrawMask.Add( names[i] );
            }
        }

        string filename = RsUtil.pathForDocumentsFile( DebugLogOptionFileName );
        RsNetConstants.SaveXml<RsDebugLogOption>( filename, datas );
    }
    #endregion DebugLogOption

    #region RsSocMgr
    public void SavePacketDebugXml( string debugName, string request, string response) {
    }

    public void SaveExceptionXml( string logString, string stackTrace, string requestType ) {
    }
    #endregion RsSocMgr

    /// <summary>
    /// Not cached: each call reads the file again, and a missing or empty wrapper yields a new
    /// RsDBTimeline.
    /// </summary>
    public RsDBTimeline LoadTimeline() {
        RsDBTimeline time = null;

        string filename = RsUtil.pathForDocumentsFile( "LocalTimeline.xml" );

        if ( File.Exists( filename ) == true ) {
            RsLocalUserConfigData datas = RsNetConstants.LoadXml<RsLocalUserConfigData>( filename );
            if ( datas != null ) {
                time = RsNetFunction.ToObject<RsDBTimeline>( datas.userInfoDB_json );
            } else {
                time = new RsDBTimeline();
            }
        } else {
            time = new RsDBTimeline();
        }

        return time;
    }

    /// <summary>
    /// Overwrites LocalTimeline.xml with the given timeline. LoadTimeline is its read counterpart.
    /// </summary>
    public void SaveTimeline(RsDBTimeline Timeline) {
        string filename = RsUtil.pathForDocumentsFile( "LocalTimeline.xml" );

        RsLocalUserConfigData datas = new RsLocalUserConfigData();
        datas.userInfoDB_json =  RsNetFunction.ToJson(Timeline, false);
        RsNetConstants.SaveXml<RsLocalUserConfigData>( filename, datas );
    }

    /// <summary>
    /// On WebGL the words are stored as plain text; on every other platform they are AES-encrypted
    /// and Base64-encoded. LoadNGWords mirrors the same platform check.
    /// </summary>
    public void SaveNGWords( string words ) {
        try {
            string filename = RsUtil.pathForDocumentsFile( Constants.FILE_NGWORD );

            string encryptString = string.Empty;

            if ( Application.platform != RuntimePlatform.WebGLPlayer ) {
                RsAESUtil aesUtil = new RsAESUtil();
                encryptString = aesUtil.Encrypt( words );
            }
            else {
                encryptString = words;
            }

            RsNetConstants.StringToFile( filename, encryptString );
        }
        catch ( System.Exception e ) {
            if ( RsNetwork.Kind == eRsNetworkKind.Valrinor ) {
                RsUtil.Fabric_ExceptionTrace( e.ToString(), e.ToString(), e.StackTrace );
            }
        }

    }

    /// <summary>
    /// Decrypts only on non-WebGL platforms, matching SaveNGWords, then hands the words to
    /// RsNGWordMgr. Errors are reported only under Valrinor.
    /// </summary>
    public void LoadNGWords() {
        try {
            string filename = RsUtil.pathForDocumentsFile( Constants.FILE_NGWORD );
            if ( File.Exists( filename ) == true ) {
                string words = RsNetConstants.FileToString( filename );

                if ( Application.platform != RuntimePlatform.WebGLPlayer ) {
                    RsAESUtil aesUtil = new RsAESUtil();
                    words = aesUtil.Decrypt( words );
                }

                RsNGWordMgr.Get.SetNGWord( words, false );
            }
        }
        catch ( System.Exception e ) {
            if ( RsNetwork.Kind == eRsNetworkKind.Valrinor ) {
                RsUtil.Fabric_ExceptionTrace( e.ToString(), e.ToString(), e.StackTrace );
            }
        }
    }


}

/// <summary>
/// Wrapper that stores a JSON string as one XML element. Most stores in the manager are saved
/// through it.
/// </summary>
public class RsLocalUserConfigData  {
    [XmlElement]
    public string userInfoDB_json;
}


/// <summary>
/// Holds enum member names rather than numbers. Each list entry becomes a repeated XML element.
/// </summary>
public class RsDebugLogOption {
    [XmlElementAttribute]
    public List<string> BaseDrawMask = new List<string>();

    [XmlElementAttribute]
    public List<string> ForceDrawMask = new List<string>();
}

public class RsDebugXml {
    [XmlElement]
    public string ServerName = RsNetworkDefine.ServerName;
    [XmlElement]
    public string Request = string.Empty;
    [XmlElement]
    public string Response = string.Empty;
}

/// <summary>
/// Three string fields, each saved as its own XML element and starting empty.
/// </summary>
public class RsExceptionXml {
    [XmlElement]
    public string requestType = string.Empty;
    [XmlElement]
    public string logString = string.Empty;
    [XmlElement]
    public string stackTrace = string.Empty;
}

/// <summary>
/// A string-keyed table. Insert and update are separate operations, and single reads hand back
/// clones so callers cannot change stored entries by accident.
/// </summary>
public class RsLocalFileDB<T> where T : System.ICloneable {
    public Dictionary<string, T>    Datas = new Dictionary<string, T>();

    public RsLocalFileDB() {
    }
    
    /// <summary>
    /// Refuses duplicate keys and returns false, leaving the existing entry untouched.
    /// </summary>
    public bool RegisterData( string uniqueKey, T data ) {
        if ( Datas.ContainsKey( uniqueKey ) ) {
            return false;
        }

        // The object itself is stored, not a clone, so later changes the caller makes to it also
        // change the table.
        Datas[uniqueKey] = data;
        
        return true;
    }

    /// <summary>
    /// Hands out the live dictionary, not a copy, so changes through it change the table directly.
    /// </summary>
    public void GetDataAll( ref Dictionary<string, T> datas ) {
        datas = Datas;
    }

    /// <summary>
    /// Returns false and leaves data as it was when the key is missing.
    /// </summary>
    public bool GetData( string uniqueKey, ref T data ) {
        if (Datas.ContainsKey( uniqueKey ) == true) {
            T t = Datas[uniqueKey];

            // Cloned through ICloneable, which is why T is constrained to it. Edits to the result
            // stay out of the table until SetData is called.
            data = (T) t.Clone();
            return true;
        }

        return   false;
    }

    /// <summary>
    /// Only replaces an entry that already exists. Use RegisterData for new keys.
    /// </summary>
    public bool SetData( string uniqueKey, T data ) {
        if ( Datas.ContainsKey( uniqueKey ) ) {
            Datas[uniqueKey] = data;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns false when the key is not present.
    /// </summary>
    public bool DelData( string uniqueKey ) {
        if ( Datas.ContainsKey( uniqueKey ) ) {
            Datas.Remove( uniqueKey );
            return true;
        }

        return false;
    }
}

/// <summary>
/// Xml NG워드 로드
/// </summary>
[Serializable]
public class RsNGWord {
    /// <summary>
    /// Marked Serializable, with an empty list to start.
    /// </summary>
    public List<string> NGWordList = new List<string>( );
}


/// <summary>
/// Both Encrypt overloads and both Decrypt overloads derive the same key and IV, so output from
/// either Encrypt can be read by either Decrypt.
/// </summary>
public class RsAESUtil {
    /// <summary>
    /// The key and IV are derived from this string, so changing it makes files written earlier
    /// unreadable.
    /// </summary>
    private string aesPassword = "AES_PASSWORD_PLACEHOLDER";

    public RsAESUtil() {
    }
    
    /// <summary>
    /// An empty input returns an empty string at once, with no encryption.
    /// </summary>
    public string Encrypt( string InputText = "" ) {
        if ( InputText == string.Empty )
            return string.Empty;

        RijndaelManaged RijndaelCipher = new RijndaelManaged();
        // Text is encoded as UTF-16 (Encoding.Unicode), two bytes per character. Decrypt must
        // decode the same way.
        byte[] PlainText               = System.Text.Encoding.Unicode.GetBytes(InputText);
        // The salt is the ASCII digits of the password length. A 10-character password, for
        // example, gives the two bytes of "10".
        byte[] Salt                    = System.Text.Encoding.ASCII.GetBytes(aesPassword.Length.ToString());
        PasswordDeriveBytes SecretKey  = new PasswordDeriveBytes( aesPassword, Salt );

        // Key and IV come from consecutive output of one PasswordDeriveBytes: the first 32 bytes
        // become the 256-bit key and the next 16 the IV. Swapping or reusing the calls would
        // change both.
        ICryptoTransform Encryptor     = RijndaelCipher.CreateEncryptor( SecretKey.GetBytes( 32 ), SecretKey.GetBytes( 16 ) );
        MemoryStream memoryStream      = new MemoryStream();
        CryptoStream cryptoStream      = new CryptoStream( memoryStream, Encryptor, CryptoStreamMode.Write );

        cryptoStream.Write( PlainText, 0, PlainText.Length );
        // Writes the final padded block. Without it, the last partial block would be missing from
        // the output.
        cryptoStream.FlushFinalBlock();

        byte[] CypherBytes             = memoryStream.ToArray();

        memoryStream.Close();
        cryptoStream.Close();

        // Base64 turns the ciphertext into text so it can be written with StringToFile.
        string EncryptedData           = Convert.ToBase64String( CypherBytes );
        return EncryptedData;
    }

    /// <summary>
    /// Encrypts raw bytes with no text encoding or empty check. Otherwise it matches the string
    /// overload.
    /// </summary>
    public string Encrypt( byte[] PlainText ) {

        RijndaelManaged RijndaelCipher = new RijndaelManaged();
        byte[] Salt                    = System.Text.Encoding.ASCII.GetBytes(aesPassword.Length.ToString());
        PasswordDeriveBytes SecretKey  = new PasswordDeriveBytes( aesPassword, Salt );

        ICryptoTransform Encryptor     = RijndaelCipher.CreateEncryptor( SecretKey.GetBytes( 32 ), SecretKey.GetBytes( 16 ) );
        MemoryStream memoryStream      = new MemoryStream();
        CryptoStream cryptoStream      = new CryptoStream( memoryStream, Encryptor, CryptoStreamMode.Write );

        cryptoStream.Write( PlainText, 0, PlainText.Length );
        cryptoStream.FlushFinalBlock();

        byte[] CypherBytes             = memoryStream.ToArray();

        memoryStream.Close();
        cryptoStream.Close();

        string EncryptedData           = Convert.ToBase64String( CypherBytes );
        return EncryptedData;
    }

    /// <summary>
    /// Expects Base64 text from Encrypt and returns the UTF-16 string.
    /// </summary>
    public string Decrypt( string InputText ) {

        RijndaelManaged RijndaelCipher = new RijndaelManaged();
        byte[] EncryptedData           = Convert.FromBase64String( InputText );
        byte[] Salt                    = System.Text.Encoding.ASCII.GetBytes(aesPassword.Length.ToString());
        PasswordDeriveBytes SecretKey  = new PasswordDeriveBytes( aesPassword, Salt );

        ICryptoTransform Decryptor     = RijndaelCipher.CreateDecryptor( SecretKey.GetBytes( 32 ), SecretKey.GetBytes( 16 ) );
        MemoryStream memoryStream      = new MemoryStream( EncryptedData );
        CryptoStream cryptoStream      = new CryptoStream( memoryStream, Decryptor, CryptoStreamMode.Read );

        // Padding only makes ciphertext longer, so a buffer the size of the ciphertext always
        // holds the plaintext.
        byte[] PlainText               = new byte[EncryptedData.Length];
        int DecryptedCount             = 0, ReadCount;
        // Keeps reading until the stream returns 0, since one Read may return fewer bytes than are
        // available.
        while ( ( ReadCount = cryptoStream.Read( PlainText, DecryptedCount, PlainText.Length - DecryptedCount ) ) > 0 )
            DecryptedCount += ReadCount;

        memoryStream.Close();
        cryptoStream.Close();

        // Only the first DecryptedCount bytes hold plaintext; the rest of the buffer is padding
        // room.
        string DecryptedData           = Encoding.Unicode.GetString( PlainText, 0, DecryptedCount );
        return DecryptedData;
    }

    /// <summary>
    /// Takes raw ciphertext rather than Base64.
    /// </summary>
    public string Decrypt( byte[] EncryptedData ) {
        RijndaelManaged RijndaelCipher = new RijndaelManaged();
        byte[] Salt                    = System.Text.Encoding.ASCII.GetBytes(aesPassword.Length.ToString());
        PasswordDeriveBytes SecretKey  = new PasswordDeriveBytes( aesPassword, Salt );

        ICryptoTransform Decryptor     = RijndaelCipher.CreateDecryptor( SecretKey.GetBytes( 32 ), SecretKey.GetBytes( 16 ) );
        MemoryStream memoryStream      = new MemoryStream( EncryptedData );
        CryptoStream cryptoStream      = new CryptoStream( memoryStream, Decryptor, CryptoStreamMode.Read );

        byte[] PlainText               = new byte[EncryptedData.Length];
        // Reads once and keeps whatever count the stream returns.
        int DecryptedCount             = cryptoStream.Read( PlainText, 0, PlainText.Length );

        memoryStream.Close();
        cryptoStream.Close();

        string DecryptedData           = Encoding.Unicode.GetString( PlainText, 0, DecryptedCount );
        return DecryptedData;
    }
}



/// <summary>
/// Shows the logo scene for LogoDisplay_Duration seconds, then loads the next scene.
/// </summary>
public class RsGlobalLogo : MonoBehaviour {

    public float LogoDisplay_Duration = 1.0f;

    void Awake() {

    }

    void Start() {
        // Invoke looks the method up by name at run time, so renaming GoNextScene breaks the scene
        // change with no compile error.
        Invoke( "GoNextScene", LogoDisplay_Duration );
    }

    void GoNextScene() {
        // Loads by scene name, so "MainPatch" must be in the build's scene list.
        SceneManager.LoadScene( "MainPatch" );
    }





}
