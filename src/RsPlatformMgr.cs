using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

using Facebook.Unity;
using Welvevio;
using Welvevio.MiniJSON;
using Valrinor.SDK;
using Valrinor.Internal;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;


public class RsPlatformMgr : MonoBehaviour
{
    #region - Single Toon Part -

    private static bool m_IsAllowMake = true;
    private static RsPlatformMgr m_Instance = null;
    private const int API_LEVEL_23 = 23;

    public static bool IsInstancing
    {
        get
        {
            return m_Instance != null ? true : false;
        }
    }

    public static RsPlatformMgr Get
    {
        get
        {
            if (m_Instance == null && m_IsAllowMake)
            {
                GameObject go = new GameObject();
                go.name = "RsPlatformMgr";
				m_Instance = go.AddComponent< RsPlatformMgr >();
                DontDestroyOnLoad(go);
            }
            return m_Instance;
        }
    }

    public void OnApplicationQuit()
    {
        m_IsAllowMake = false;

        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    public void OnDestroy()
    {
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    #endregion


    #region - variable - Core -

    public static string TestCurrentId = string.Empty;

    public static int PlatformSuccessCount;

    //--------------------------------------------------
    private const float NormalWaitSeconds = 0.5f;
    private const float RetryWaitSeconds = 2f;

    //--------------------------------------------------
    private RsPlatformMgr.eWaitKind mCurrentWaitKind = RsPlatformMgr.eWaitKind.None;
    public RsPlatformMgr.eWaitKind CurrentWaitKind
    {
        get
        {
            return mCurrentWaitKind;
        }
        set
        {
            if (mCurrentWaitKind != value)
            {
                mCurrentWaitKind = value;
            }
        }
    }

    //--------------------------------------------------
    private bool mIsPauseToReConnectCheck = true;
    public bool IsPauseToReConnectCheck
    {
        get
        {
            return mIsPauseToReConnectCheck;
        }
        set
        {
            mIsPauseToReConnectCheck = value;
        }
    }

    private bool mIsAutoPauseNzin = true;
    public bool IsAutoPauseNzin
    {
        get
        {
            return mIsAutoPauseNzin;
        }
        set
        {
            mIsAutoPauseNzin = value;
        }
    }

    //--------------------------------------------------
    [NonSerialized]
    public DateTime PauseStartTime = DateTime.UtcNow;

    private bool IsIgnoreApplicationPause = false;
    private int AuthLogin_ServerRevision = 0;

    private bool IsPauseToReConnectCheckMode = false;

    //--------------------------------------------------
    public bool UseValrinorPlatfrom
    {
        get;
        set;
    }
    protected RsPlatformMgr.eStatus Status = RsPlatformMgr.eStatus.None;
    protected RsPlatformMgr.ePauseStatus PauseStatus = RsPlatformMgr.ePauseStatus.None;

    //--------------------------------------------------
    // eEtcData : welvevio only
    protected int mWelvevioLoginType = 0;

    private string mWelvevioPid = string.Empty;
    private string mFacebookUserId = string.Empty;

    //--------------------------------------------------
    private RsPlatformMgr.eIDPCode CurrentIDPCode = RsPlatformMgr.eIDPCode.None;

    private bool mIsAuthorized = false;
    private int mAuthCheckFrameCount = -1;

    private long mkakoUserId = 0L;

    private DateTime AuthLoginResumeTime = DateTime.UtcNow;

    //--------------------------------------------------
    private RsPlatformMgr.RsInfoDeskOption InfoDeskOption = null;

    private bool m_InitInfoDeskOption = false;
    private bool m_ReadyInfoDeskOption = false;
    public bool ReadyInfoDeskOption
    {
        get
        {
            return m_ReadyInfoDeskOption;
        }
        set
        {
            m_ReadyInfoDeskOption = value;
        }
    }

    public class RsInfoDeskOption
    {
        //--------------------------------------------------
        public string CDNAddress1 = string.Empty;
        public string CDNAddress2 = string.Empty;

        public string ImageServerAddress = string.Empty;
        public string ReviewImageServerAddress = string.Empty;     // not use

        public string AppLatestVersion = string.Empty;
        public string AppUpdateUrl1 = string.Empty;
        public string AppUpdateUrl2 = string.Empty;
        public bool IsAppReview = true;
        public bool IsInviteRecommend = true;
        public bool UseClientExceptionLog = true;
        public string TermsServiceUrl = string.Empty;

        //--------------------------------------------------
        public bool UsePreLoading = false;
        public int MaxImageLoadingCount = 3;
        public bool IsDestroyImmediate = true;
        public float MarketSuccessDelay = 1f;

        public int RawAsyncLoadingCount = 3;
        public float TestGCSeconds = 0f;
        public float RawRemoveSeconds_Low = 1f;
        public float RawRemoveSeconds_Mid = 30;
        public float RawRemoveSeconds_High = -1f;

        public int SystemMemory_Low = 1000;
        public int SystemMemory_High = 2000;
        public int SleepTimeout = -1;

        public bool UseIAP_Prime31 = false;
        public bool UseSortingOrder = true;

        public int IOSFpsLow = 15;
        public int IOSFpsHigh = 30;

        public int AOSFpsLow = 15;
        public int AOSFpsHigh = 30;

        //--------------------------------------------------
        public float RetryAllowSeconds = 10f;
        public int RetryCount = 1;
        public int ExitSeconds = 21600;     // 6시간 (실행 후 종료까지 대기 시간)
        public int ReLoginSeconds = 3600;   // 1시간 (재 로그인 요청 시간)

        public int ReConnectSeconds = -1;   // 1초 이상이어야하며 -1는 체크하지 않음

        public int ServerRevision = 1610010000;

        //--------------------------------------------------
        public bool AssetBundleUnloadWithDestroy = true;

        public bool Default_IOS_MemLow_FpsHigh = true;
        public bool Default_IOS_MemLow_TexHigh = false;
        public bool Default_IOS_MemMid_FpsHigh = true;
        public bool Default_IOS_MemMid_TexHigh = false;
        public bool Default_IOS_MemHigh_FpsHigh = true;
        public bool Default_IOS_MemHigh_TexHigh = true;

        public bool Default_AOS_MemLow_FpsHigh = false;
        public bool Default_AOS_MemLow_TexHigh = false;
        public bool Default_AOS_MemMid_FpsHigh = false;
        public bool Default_AOS_MemMid_TexHigh = false;
        public bool Default_AOS_MemHigh_FpsHigh = true;
        public bool Default_AOS_MemHigh_TexHigh = true;

        //--------------------------------------------------
        public string KakaoFeedImgUrl = string.Empty;
        public string KakaoBadgeImgUrl_x21 = string.Empty;
        public string KakaoBadgeImgUrl_x16 = string.Empty;
        public string KakaoBadgeImgUrl_x28 = string.Empty;
        public string KakaoBadgeImgUrl_x32 = string.Empty;
        public string KakaoBadgeImgUrl_x48 = string.Empty;

        public bool UseSimpleNotice = true;

        public bool AllowMaterialForceUnLoad = true;

        //--------------------------------------------------
        public bool UseFabricLog = true;
        public bool UseFabricProtocol = true;
        public bool UseFabricException = true;

        //--------------------------------------------------
        public float RequestConnectionWaitSeconds = 60f;

        //--------------------------------------------------
        public bool DestroyAllDespawned_Field = true;
        public bool DestroyAllDespawned_UI = true;
        public bool DestroyAllDespawned_Layout = true;
        public bool DestroyAllDespawned_Balloon = true;

        //--------------------------------------------------
        public float FieldChangeWaitSeconds = 1f;

        //--------------------------

        public bool UseNewSquareChat = false;
        public bool UseNewProtocolParser = true;
        public bool UseDestroyUIDrawCall = true;
        public bool UseCachingLoad = false;
        public bool UseUIBundleUnLoad = true;
        public bool UseLateUpdateLimit = true;
        public bool AllowDestroyAssetMaterial = true;
        public float ZValueAutoSettingGap = -1f;
        public string DebugProtocolName = string.Empty;
        public int DebugProtocolError = 0;
        public bool UseDestroyUIPrefab = true;

        public string CustomBytesUrl = string.Empty;
        public string ExceptionLogUrl = string.Empty;

        public bool UseShopPerfumeTab = false;

        //--------------------------------------------------
    }

    //--------------------------------------------------
    #endregion


    #region - const - 카카오프렌즈 -

    /// <summary>
    /// 카카오 초대용 메시지 ID
    /// </summary>
    private const string InviteTemplateId = "462";

    /// <summary>
    /// 카카오 생일알림용 메시지 ID
    /// </summary>
    private const string WakeUpTemplateId = "1840";

    /// <summary>
    /// 카카오 전송 성공 이벤트
    /// </summary>
    /// <param name="saveEtcDataType">eEtcDataType</param>
    public delegate void OnSuccessKakaoMessageEventHandler(eEtcDataType saveEtcDataType);
    private OnSuccessKakaoMessageEventHandler OnSuccessFunc;

    /// <summary>
    /// 카카오 전송 실패 이벤트
    /// </summary>
    /// <param name="code">KakaoMsgError.KakaoTalkMessageError 타입의 데이터의 Code 참조</param>
    public delegate void OnFailedKakaoMessageEventHandler(Int32 code, string nickName = null);
    private OnFailedKakaoMessageEventHandler OnFailedFunc;

    /// <summary>
    /// 카카오 초대/생일알림 성공여부
    /// </summary>
    private bool IsSuccessInviteFriend = false;
    private eEtcDataType CurrentEtcDataType = eEtcDataType.FriendInvite;

    //--------------------------------------------------
    // InitPostKakaoInfo
    private Dictionary<string, string> m_PostBadgeImages = null;
    private Dictionary<string, string> m_PostExecuteParams = null;
    private Dictionary<string, string> m_ExtraOptionals = null;

    #endregion


    #region - Kakao2 - online push - 

    //--------------------------------------------------
    // 카카오 online push
    private const int plusFriendId = 237595140;
    private Action<Dictionary<string, object>> OnLinePush_Callback;

    //--------------------------------------------------
    #endregion


    #region - GA LOG Value -

    //--------------------------------------------------
    // GA Action Log
    public enum eActionLog
    {
        ResourcePath = 0,
        CharacterCreation,
        NicknameSetting,
        TutorialStart,

        petFail,
        petLevelUp,

        opening,
    }

    private const string Key_Category = "category";
    private const string Key_Action = "action";
    private const string Key_Label = "label";
    private const string Key_ValueStr = "valueStr";

    public enum eSummaryLog
    {
        // social
        socialAction_clickFriendNews = 0,
        socialAction_clickTimeline,
        socialAction_clickGuestBook,
        socialAction_clickFriendList,
        socialAction_clickFriendAddition,
        socialAction_clickRecommandFriend,
        socialAction_clickGmThumbnail,
        socialAction_clickFriendThumbnail,

        // visit
        visitAction_visitFriendHome,
        visitAction_getHeart,
        visitAction_eatFood,
        visitAction_openGuestBook,
        visitAction_goShopping,
        visitAction_visitAnotherFriendHome,
        visitAction_searchFriendList,

        // timeline
        timeline_write,
        timeline_feelTheSame,
        timeline_writeComment,
        timeline_share,
        timeline_inviteToSquare,

        // guestbook
        guestBook_writeContentToMyGuestBook,
        guestBook_writeCommentToMyGuestBook,
        guestBook_writeContentToFriendGuestBook,

        // gameFeed
        gameFeed_LEVELUP,
        gameFeed_ZONEOPEN,
        gameFeed_UPGRADE,
        gameFeed_CRAFT,
        gameFeed_DYE,
        gameFeed_REQUEST,
        gameFeed_MARKET,
        gameFeed_ACHIEVEMENT,
        gameFeed_AVATAR,
        gameFeed_FIELD,
        gameFeed_FOOD,
        gameFeed_SHARE,
        gameFeed_FORTUNE,
        gameFeed_LUCKYBOX,
        gameFeed_CHATCHANNEL,
        gameFeed_BOX,

        //npc
        NPC_INVITE,
        NPC_EXIT,

        //square
        square_enter,
        square_chat,

        //clienttest
        clienttest_pausecount,
        Max,
    }

    public class LogKeyInfo {
        public string category;
        public string action;
    }

    private LogKeyInfo[] AccumulateKeyInfos = null;

    //--------------------------------------------------
    #endregion


    #region - Start -

    public void Init()
    {
        RsNetwork.Kind = eRsNetworkKind.None;

        m_InitInfoDeskOption = false;
        InfoDeskOption = null;

        CurrentWaitKind = RsPlatformMgr.eWaitKind.None;
        Status = RsPlatformMgr.eStatus.None;
    }

    #endregion


    #region - Login - [ welvevio ]

    public int WelvevioLoginType
    {
        get
        {
            return this.mWelvevioLoginType;
        }
    }

    public string WelvevioPid
    {
        get
        {
            return this.mWelvevioPid;
        }
    }

    public string FacebookUserId
    {
        get
        {
            return this.mFacebookUserId;
        }
    }

    public void DoPlatformStartWelvevio()
    {
        if (RsStartLogin.Get != null)
        {
            RsStartLogin.Get.SetSubState(eRsUISubState.None);
        }

        WelvevioBridge.GetUserInfo(new Welvevio.WelvevioDelegate(callbackLoginResult));

        RsUIRootSplash.DestroySplash();
    }

    public void DoPlatformLoginWelvevio()
    {
        WelvevioBridge.Login(new Welvevio.WelvevioDelegate(callbackLoginResult),
            new Welvevio.WelvevioDelegate(callbackFacebookLogin),
            new Welvevio.WelvevioDelegate(callbackGoogleLogin));
    }

    // RsBuildScenario 으로 이동요청이 있었지만 특별히 지워야 하는 코드가 아니여서
    // return 체크 미필수
    void callbackLoginResult(string response)
    {
        if (string.IsNullOrEmpty(response))
        {
            Debug.Log("error - no response");
            return;
        }

        int loginType = 0;
        string uId = string.Empty;
        string pId = string.Empty;

        // 성공했는지 실패했는지 가려줘야함
        try
        {
            Dictionary<string, object> jsonDic = (Dictionary<string,object>)(Json.Deserialize(response));

            if (jsonDic.ContainsKey("error_code") == true)
            {
                string strErrorCode = (string)jsonDic["error_code"];

                if (strErrorCode == "1001") // show login popup
                {
                    if (RsStartLogin.Get != null)
                    {
                        RsStartLogin.Get.SetSubState(eRsUISubState.Login_Welvevio);
                    }
                }

                return;     // no data response
            }

            if (jsonDic.ContainsKey("login_type") == true)
            {
                int.TryParse((string)jsonDic["login_type"], out loginType);
            }

            if (jsonDic.ContainsKey("uid") == true)
            {
                uId = (string)jsonDic["uid"];
            }

            if (jsonDic.ContainsKey("pid") == true)
            {
                pId = (string)jsonDic["pid"];
            }

            if (jsonDic.ContainsKey("access_token") == true)
            {
                // 아직 사용하지 않음
            }
        }
        catch (NullReferenceException)
        {
            Debug.Log("welvevio sdk - login result - response format error");
        }

        // save to checking change account
        int OldLoginType = mWelvevioLoginType;                // welvevio only
        mWelvevioLoginType = loginType;                       // welvevio only

        if (RsStartLogin.Get != null && RsGlobalGameStatusMgr.Get.CurrentStatusIsPlaying == false)
        {
            switch (loginType)
            {
                case 1:
                case 2:
                case 3: // Kakao or Facebook or Google
                case 4:     // [임시] 추후 로그인 추가됨(현재 RsLocalLogin 은 제거된 상태)
                    if (uId.Length > 0)
                    {
                        mWelvevioPid = pId;

                        // welvevio 일 경우 설정
                        RsNetwork.Get.UserID = uId;

                        // wayi를 이용한 platfrom start 처리
                        // 정상적으로 처리 됬을때 화면 전환 됨
                        Get.DoPlatformStart(false);
                    }
                    break;

                case 0:     // user cancel
                default:
                    // 게임 종료
                    Application.Quit();
                    break;
            }
        }
        else
        {
            if (uId.Length == 0 || RsNetwork.Get.UserID != uId)
            {
                // welvevio 에서 처리한 계정 설정과 기존 계정이 다를 경우 종료
                RsString.MsgBox(Ref_MessageBox.Option_Account_Setting_Success, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
                    {
                        if (Type_MessageBoxResult.Confirm == result)
                        {
                            mWelvevioPid = string.Empty;
                            RsNetwork.Get.UserID = string.Empty;
                            RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.ReLogin;
                        }
                    });
            }
            else
            {
                if (OldLoginType != mWelvevioLoginType)
                {
                    // 확인 팝업 없이 메모리에 저장
                    mWelvevioPid = pId;
                }
            }
        }

        // wayi는 thread를 정지해주지 않으므로(특별히 이를 제어할 경우 BG로 처리해 줘야함)
        // IsIgnoreApplicationPause를 on 시키면 app pause check를 하지 않기 때문에 
        // off 시켜줌
        IsIgnoreApplicationPause = false;
    }

    private void callbackFacebookLogin(string response)
    {
        // 계정 설정시 페이스북 사용
        IsIgnoreApplicationPause = true;
        FB.LogOut();
        FB.LogInWithReadPermissions(new List<string>() { "public_profile", "user_friends" }, FBHandleResult);
    }

    private void callbackGoogleLogin(string response)
    {
        // welvevio minimum 빌드 버전에서 아직 구글 지원 안 됨
    }

    private void FBHandleResult(IResult result)
    {
        if (result == null)
        {
            Debug.Log("------ FB result = null");
            FBLoginFail();
            return;
        }

        if (string.IsNullOrEmpty(result.Error) == false)
        {
            FBLoginFail();
        }
        else if (result.Cancelled)
        {
            FBLoginFail();
        }
        else if (string.IsNullOrEmpty(result.RawResult) == false)
        {
            if (result.ResultDictionary.ContainsKey("user_id") == true &&
                result.ResultDictionary.ContainsKey("access_token") == true)
            {
                mFacebookUserId = (string)result.ResultDictionary["user_id"];
                WelvevioBridge.FacebookUserInfo((string)result.ResultDictionary["user_id"],
                    (string)result.ResultDictionary["access_token"]);
            }
            else
            {
                FBLoginFail();
            }
        }
        else
        {
            FBLoginFail();
        }
    }

    private void FBLoginFail()
    {
        // 다시 계정 설정 화면 요청
        WelvevioBridge.Login(new Welvevio.WelvevioDelegate(callbackLoginResult),
            new Welvevio.WelvevioDelegate(callbackFacebookLogin),
            new Welvevio.WelvevioDelegate(callbackGoogleLogin));

        IsIgnoreApplicationPause = false;
    }

    #endregion


    #region - PlatformStart - PlatformLogin -

    public void DoPlatformStart(bool showSplash)
    {
        if (showSplash == true)
        {
            if (RsStartLogin.Get != null)
            {
                RsStartLogin.Get.SetSubState(eRsUISubState.None);
            }
        }

        StartCoroutine(_PlatformStart(false));
    }

    private IEnumerator _PlatformStart(bool retry)
    {
        if (RsUIGlobalCommon.Get.IsGlobalInputLock(eRsLock._PlatformStart) == true)
        {
            RsUtil.Fabric_Exception("RsPlatformMgr._PlatformStart", "IsGlobalInputLock(eRsLock._PlatformStart) = true");
            yield break;
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitPlatform(eRsLock._PlatformStart, true);

        CurrentIDPCode = RsPlatformMgr.eIDPCode.None;
        Status = RsPlatformMgr.eStatus.Ready;

        Debug.LogWarning("RsPlatformMgr [ NZApplication.Start ]");

        //////////////////////////////////////////////////
        yield return new WaitForEndOfFrame();

        if (retry == true)
        {
            yield return new WaitForSeconds(RetryWaitSeconds);
        }
        else
        {
            yield return new WaitForSeconds(NormalWaitSeconds);
        }

        //////////////////////////////////////////////////
        DateTime PlatformStartTime = DateTime.UtcNow;
        NZResult connGameSrvReslut = null;

        RsNetwork.Kind = eRsNetworkKind.Valrinor;
        RsNetwork.Get.IsCanRequestValrinor = true;

        Debug.Log("NZApplication.ConnectGameServer RsNetwork.Get.UserID = " + RsNetwork.Get.UserID);

        NZApplication.ConnectGameServer(RsNetwork.Get.UserID, "1", delegate(NZResult result) 
        {
            connGameSrvReslut = result;
        });

        //////////////////////////////////////////////////
        while (connGameSrvReslut == null)
        {
            yield return null;
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitPlatform(eRsLock._PlatformStart, false);

        //////////////////////////////////////////////////
        if (connGameSrvReslut.isSuccess == true)
        {
            InfodeskOptionReq req = new InfodeskOptionReq();
            req.appVer = Application.version;
            req.os = NZSystemInternal.instance.os;
            req.revisionNum = RsBuildVersion.RevisionNumber;

            yield return RsNetwork.Get.RequestValrinor<InfodeskOptionRes>(req, OnRes_InfodeskOption, checkNetworkValid: true);

            if (Get.ReadyInfoDeskOption == true)
            {
                // push notice 리스너 등록
                RegisterOnlinePushListener();

                // splash 창을 벗어나 Play 로 이동
                DoDirectPlay();
            }
        }
        else
        {
            Failed_PlatformStart(connGameSrvReslut.code, connGameSrvReslut.description);
        }

        //--------------------------------------------------
        RsUIRootSplash.DestroySplash();

        yield return null;
    }

    private static eCommonResponse OnRes_InfodeskOption(Ref_CmdResult cmdResult, InfodeskOptionRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        Get.ReadyInfoDeskOption = false;

        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        // 기본 정보 갱신 시 호출해야 되는 함수
        #region new 적용 RsInfoDeskOption [2015.02.13] 
        Get.InitInfoDeskOption(true);
        #endregion // new 적용 RsInfoDeskOption [2015.02.13]


        Get.InfoDeskOption.CDNAddress1 = data.cdnAddress1;
        Get.InfoDeskOption.CDNAddress2 = data.cdnAddress2;

        Get.InfoDeskOption.ImageServerAddress = data.imageServerAddress;
        Get.InfoDeskOption.AppLatestVersion = data.appLatestVersion;

        Get.InfoDeskOption.AppUpdateUrl1 = data.appUpdateUrl1;
        Get.InfoDeskOption.AppUpdateUrl2 = data.appUpdateUrl2;

        Get.InfoDeskOption.IsAppReview = data.appReview;
        Get.InfoDeskOption.TermsServiceUrl = data.termsServiceUrl;

        #region - reconnect setting -

        if (data.reConnectSeconds != 0)
        {
            Get.InfoDeskOption.ReConnectSeconds = data.reConnectSeconds;
        }

        if (data.reLoginSeconds != 0)
        {
            Get.InfoDeskOption.ReLoginSeconds = data.reLoginSeconds;
        }

        #endregion - reconnect setting -

        //--------------------------------------------------
        if (data.appVerStatus == "updateRequired")
        {
            string strUrl = string.Empty;

            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    strUrl = data.appUpdateUrl1;
                    break;

                case RuntimePlatform.IPhonePlayer:
                    strUrl = data.appUpdateUrl2;
                    break;

                default:
                    strUrl = "https://www.portal.example/index.aspx";
                    break;
            }

            RsString.MsgBox(Ref_FreeBundleString.App_Update_Required, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
                {
                    if (Type_MessageBoxResult.Confirm == result)
                    {
                        // confirm
                        Application.OpenURL(strUrl);
                    }
                    else
                    {
                        // cancel
                    }
                }, data.appLatestVersion);
        }
        else
        {
            Get.ReadyInfoDeskOption = true;
        }

        return eCommonResponse.PassThrough;
    }

    public void DoDirectPlay()
    {
        RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.VersionCheck;
    }

    public bool IsAuthorized
    {
        get
        {
            if (mAuthCheckFrameCount != Time.frameCount)
            {
                mIsAuthorized = NZAuth.isAuthorized;
                mAuthCheckFrameCount = Time.frameCount;
            }
            return mIsAuthorized;
        }
    }

    #region - IDP - 

    public string IDPAccessToken
    {
        get
        {
            return string.Empty;
        }
    }

    public bool IsIdpAccountOk
    {
        get
        {
            return false;
        }
    }

    public bool IsIdpKakao2
    {
        get
        {
            return false;
        }
    }

    public bool IsIdpDevice
    {
        get
        {
            return false;
        }
    }

    public long KakaoServiceUserId
    {
        get
        {
            return 0L;
        }
    }

    public long KakaoUserId
    {
        get
        {
            return 0L;
        }
    }

    public string KakaoUUID
    {
        get
        {
            return string.Empty;
        }
    }

    #endregion

    #region - InfoDeskOption  -

    #region - InfoDeskOption - common -

    public void InitInfoDeskOption(bool forceUpdate = false)
    {
        if (InfoDeskOption == null)
        {
            InfoDeskOption = new RsInfoDeskOption();
        }

        if (m_InitInfoDeskOption == false || forceUpdate == true)
        {
            m_InitInfoDeskOption = true;
        }
    }

    public int GetInfoDeskInt(NZInfodesk.NZInfodeskAppOption option, string key, int defaultValue)
    {
        int OptionValue = defaultValue;

        return OptionValue;
    }

    public bool GetInfoDeskBool(NZInfodesk.NZInfodeskAppOption option, string key, bool defaultValue)
    {
        bool OptionValue = defaultValue;

        return OptionValue;
    }

    public string GetInfoDeskString(NZInfodesk.NZInfodeskAppOption option, string key)
    {
        string OptionValue = string.Empty;

        return OptionValue;
    }

    public float GetInfoDeskFloat(NZInfodesk.NZInfodeskAppOption option, string key, float defaultValue)
    {
        float OptionValue = defaultValue;

        return OptionValue;
    }

    public string CDNAddress1
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.CDNAddress1;
        }
    }

    public string CDNAddress2
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.CDNAddress2;
        }
    }

    public string ImageServerAddress
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.ImageServerAddress;
        }
    }

    public string AppLatestVersion
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.AppLatestVersion;
        }
    }

    public bool IsAppReview
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.IsAppReview;
        }
    }

    public bool IsInviteRecommend
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.IsInviteRecommend;
        }
    }

    public bool UseClientExceptionLog
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.UseClientExceptionLog;
        }
    }

    public string TermsServiceUrl
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.TermsServiceUrl;
        }
    }

    public bool UsePreLoading
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.UsePreLoading;
        }
    }
    public int MaxImageLoadingCount
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.MaxImageLoadingCount;
        }
    }
    public bool IsDestroyImmediate
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.IsDestroyImmediate;
        }
    }

    public float MarketSuccessDelay
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.MarketSuccessDelay;
        }
    }

    public int RawAsyncLoadingCount
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.RawAsyncLoadingCount;
        }
    }

    public float TestGCSeconds
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.TestGCSeconds;
        }
    }

    public float RawRemoveSeconds_Low
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.RawRemoveSeconds_Low;
        }
    }

    public float RawRemoveSeconds_Mid
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.RawRemoveSeconds_Mid;
        }
    }

    public float RawRemoveSeconds_High
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.RawRemoveSeconds_High;
        }
    }

    public int SystemMemory_Low
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.SystemMemory_Low;
        }
    }

    public int SystemMemory_High
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.SystemMemory_High;
        }
    }

    public int SleepTimeout
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.SleepTimeout;
        }
    }

    public bool UseIAP_Prime31
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.UseIAP_Prime31;
        }
    }

    public bool UseSortingOrder
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.UseSortingOrder;
        }
    }

    public int FpsLow
    {
        get
        {
            InitInfoDeskOption();

            return InfoDeskOption.AOSFpsLow;
        }
    }

    public int FpsHigh
    {
        get
        {
            InitInfoDeskOption();

            return InfoDeskOption.AOSFpsHigh;
        }
    }

    #endregion - InfoDeskOption - common -

    #region - InfoDeskOption - PlayerConnectOption -

    public float RetryAllowSeconds
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.RetryAllowSeconds;
        }
    }

    public int RetryCount
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.RetryCount;
        }
    }

    public int ExitSeconds
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.ExitSeconds;
        }
    }

    public int ReLoginSeconds
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.ReLoginSeconds;
        }
    }

    public int ReConnectSeconds
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.ReConnectSeconds;
        }
    }

    public int ServerRevision
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.ServerRevision;
        }
    }

    #endregion - InfoDeskOption - PlayerConnectOption -

    #region - InfoDeskOption - ClientOption -

    public bool AssetBundleUnloadWithDestroy
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.AssetBundleUnloadWithDestroy;
        }
    }

    public bool Default_MemLow_FpsHigh
    {
        get
        {
            InitInfoDeskOption();
#if UNITY_IPHONE
                return InfoDeskOption.Default_IOS_MemLow_FpsHigh;
#endif

#if UNITY_ANDROID
            return InfoDeskOption.Default_AOS_MemLow_FpsHigh;
#endif
            return false;
        }
    }

    public bool Default_MemLow_TexHigh
    {
        get
        {
            InitInfoDeskOption();
#if UNITY_IPHONE
                return InfoDeskOption.Default_IOS_MemLow_TexHigh;
#endif

#if UNITY_ANDROID
            return InfoDeskOption.Default_AOS_MemLow_TexHigh;
#endif
            return false;
        }
    }

    public bool Default_MemMid_FpsHigh
    {
        get
        {
            InitInfoDeskOption();
#if UNITY_IPHONE
                return InfoDeskOption.Default_IOS_MemMid_FpsHigh;
#endif
#if UNITY_ANDROID
            return InfoDeskOption.Default_AOS_MemMid_FpsHigh;
#endif
            return false;
        }
    }

    public bool Default_MemMid_TexHigh
    {
        get
        {
            InitInfoDeskOption();
#if UNITY_IPHONE
                return InfoDeskOption.Default_IOS_MemMid_TexHigh;
#endif
#if UNITY_ANDROID
            return InfoDeskOption.Default_AOS_MemMid_TexHigh;
#endif
            return false;
        }
    }

    public bool Default_MemHigh_FpsHigh
    {
        get
        {
            InitInfoDeskOption();
#if UNITY_IPHONE
                return InfoDeskOption.Default_IOS_MemHigh_FpsHigh;
#endif
#if UNITY_ANDROID
            return InfoDeskOption.Default_AOS_MemHigh_FpsHigh;
#endif
            return false;
        }
    }

    public bool Default_MemHigh_TexHigh
    {
        get
        {
            InitInfoDeskOption();
#if UNITY_IPHONE
                return InfoDeskOption.Default_IOS_MemHigh_TexHigh;
#endif
#if UNITY_ANDROID
            return InfoDeskOption.Default_AOS_MemHigh_TexHigh;
#endif
            return false;
        }
    }

    #region - InfoDeskOption - Kakao - 

    public string KakaoFeedImgUrl
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.KakaoFeedImgUrl;
        }
    }

    public string KakaoBadgeImgUrl_x21
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.KakaoBadgeImgUrl_x21;
        }
    }

    public string KakaoBadgeImgUrl_x16
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.KakaoBadgeImgUrl_x16;
        }
    }

    public string KakaoBadgeImgUrl_x28
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.KakaoBadgeImgUrl_x28;
        }
    }

    public string KakaoBadgeImgUrl_x32
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.KakaoBadgeImgUrl_x32;
        }
    }

    public string KakaoBadgeImgUrl_x48
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.KakaoBadgeImgUrl_x48;
        }
    }

    #endregion

    public bool UseSimpleNotice
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.UseSimpleNotice;
        }
    }

    public bool AllowMaterialForceUnLoad
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.AllowMaterialForceUnLoad;
        }
    }

    public bool UseFabricLog
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.UseFabricLog;
        }
    }

    public bool UseFabricProtocol
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.UseFabricProtocol;
        }
    }

    public bool UseFabricException
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.UseFabricException;
        }
    }

    public float RequestConnectionWaitSeconds
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.RequestConnectionWaitSeconds;
        }
    }

    public bool DestroyAllDespawned_Field
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.DestroyAllDespawned_Field;
        }
    }

    public bool DestroyAllDespawned_UI
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.DestroyAllDespawned_UI;
        }
    }

    public bool DestroyAllDespawned_Layout
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.DestroyAllDespawned_Layout;
        }
    }
    public bool DestroyAllDespawned_Balloon
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.DestroyAllDespawned_Balloon;
        }
    }

    public bool UseNewSquareChat
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.UseNewSquareChat;
        }
    }

    public float FieldChangeWaitSeconds
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.FieldChangeWaitSeconds;
        }
    }

    public bool UseNewProtocolParser
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.UseNewProtocolParser;
        }
    }

    public bool UseDestroyUIDrawCall
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.UseDestroyUIDrawCall;
        }
    }

    public bool UseCachingLoad
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.UseCachingLoad;
        }
    }

    public bool UseUIBundleUnLoad
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.UseUIBundleUnLoad;
        }
    }

    public bool UseLateUpdateLimit
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.UseLateUpdateLimit;
        }
    }

    public bool AllowDestroyAssetMaterial
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.AllowDestroyAssetMaterial;
        }
    }

    public float ZValueAutoSettingGap
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.ZValueAutoSettingGap;
        }
    }

    public string DebugProtocolName
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.DebugProtocolName;
        }
    }

    public int DebugProtocolError
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.DebugProtocolError;
        }
    }

    public bool UseDestroyUIPrefab
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.UseDestroyUIPrefab;
        }
    }

    public bool UseShopPerfumeTab
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.UseShopPerfumeTab;
        }
    }

    public string CustomBytesUrl
    {
        get
        {
            InitInfoDeskOption();
            return InfoDeskOption.CustomBytesUrl;
        }
    }

    #endregion - InfoDeskOption - ClientOption -

    #endregion - InfoDeskOption  -

    private void Failed_PlatformStart(int code, string desc)
    {
		RsUtil.Fabric_Exception_AddString("RsPlatformMgr.Failed_PlatformStart", 
            string.Format("code = {0}, desc = {1}, successCount = {2}", code, desc, RsPlatformMgr.PlatformSuccessCount),
            string.Format("_{0}", code));

        string EtcMsg = string.Empty;
        if (code == 1001 || code == 2001)
        {
            RsString.MsgBoxAddString(Ref_FreeBundleString.Valrinor_Error_Network, EtcMsg, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
                {
                    if (Type_MessageBoxResult.Confirm == result)
                    {
                        Status = eStatus.None;
                        StartCoroutine(_PlatformStart(true));
                    }
                    else
                    {
                        RsUtil.ApplicationQuit(false, eRsDebug.NONE);
                    }
                }, code);
        }
        else if (code == 503)
        {
            if (string.IsNullOrEmpty(desc) == false)
            {
                EtcMsg = string.Format("\n{0}", desc);
            }

            RsString.MsgBoxAddString(Ref_FreeBundleString.NZGameServer_Maintenance, EtcMsg, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result) 
                {
                    if (Type_MessageBoxResult.Confirm == result)
                    {
                        RsUtil.ApplicationQuit(false, eRsDebug.NONE);
                    }
                });
        }
        else
        {
            RsString.MsgBoxAddString(Ref_FreeBundleString.Valrinor_Error_Unknown, EtcMsg, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
                {
                    if (Type_MessageBoxResult.Confirm == result)
                    {
                        Status = eStatus.None;
                        StartCoroutine(_PlatformStart(true));
                    }
                    else
                    {
                        RsUtil.ApplicationQuit(false, eRsDebug.NONE);
                    }
                }, code);
        }
    }

    private void Failed_AuthLogin(string idpCode, int code, string desc)
    {
        RsUtil.Fabric_Exception_AddString("RsPlatformMgr.Failed_AuthLogin",
            string.Format("idpCode = {0}, code = {1}, desc = {2}, successCount = {3}",
            idpCode, code, desc, RsPlatformMgr.PlatformSuccessCount),
            string.Format("_{0}", code));

        string EtcMsg = string.Empty;
        if (code == 1001 || code == 2001)
        {
            RsString.MsgBoxAddString(Ref_FreeBundleString.Valrinor_Error_Network, EtcMsg, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
                {
                    if (Type_MessageBoxResult.Confirm == result)
                    {
                        StartCoroutine(_PlatformLogin(idpCode, true));
                    }
                    else
                    {
                        RsUtil.ApplicationQuit(false, eRsDebug.NONE);
                    }
                }, code);
        }
        else
        {
            RsString.MsgBoxAddString(Ref_FreeBundleString.Valrinor_Error_Unknown, EtcMsg, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
                {
                    if (Type_MessageBoxResult.Confirm == result)
                    {
                        StartCoroutine(_PlatformLogin(idpCode, true));
                    }
                    else
                    {
                        RsUtil.ApplicationQuit(false, eRsDebug.NONE);
                    }
                }, code);
        }
    }

    private void Failed_AuthIdpAccount()
    {
        RsString.MsgBox(Ref_FreeBundleString.NZAuth_Login_IdpAccount_Is_Null, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
            {
                if (Type_MessageBoxResult.Confirm == result)
                {
                    RsUtil.ApplicationQuit(false, eRsDebug.NONE);
                }
            });
    }

    private void Failed_AuthLogout()
    {
    }

    private void Failed_AuthResume(double elapsedPauseSeconds, int code, string desc)
    {
        RsUtil.Fabric_Exception("RsPlatformMgr.Failed_AuthResume", string.Format("code = {0}, desc = {1}", code, desc), 2);

        string EtcMsg = string.Empty;
        if (code == 401 || code == 4010)
        {
            RsString.MsgBoxAddString(Ref_FreeBundleString.Valrinor_Error_Auth, EtcMsg, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
                {
                    if (Type_MessageBoxResult.Confirm == result)
                    {
                        Status = eStatus.LogOut;
                        RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.ReLogin;
                    }
                }, code);
        }
        else if (code == 1001 || code == 2001)
        {
            RsString.MsgBoxAddString(Ref_FreeBundleString.Valrinor_Error_Network, EtcMsg, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
                {
                    if (Type_MessageBoxResult.Confirm == result)
                    {
                        StartCoroutine(_Resume(elapsedPauseSeconds, false));
                    }
                    else
                    {
                        RsUtil.ApplicationQuit(false, eRsDebug.NONE);
                    }
                }, code);
        }
        else
        {
            RsString.MsgBoxAddString(Ref_FreeBundleString.Valrinor_Error_Unknown, EtcMsg, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
                {
                    if (Type_MessageBoxResult.Confirm == result)
                    {
                        StartCoroutine(_Resume(elapsedPauseSeconds, false));
                    }
                    else
                    {
                        RsUtil.ApplicationQuit(false, eRsDebug.NONE);
                    }
                }, code);
        }
    }

    private void Failed_AccountConnect(int code, string desc)
    {

    }

    private void Success_PlatformLogin()
    {
    }

    public bool DoLocalLogin()
    {
        if (RsStartLogin.Get != null)
        {
            RsStartLogin.Get.SetSubState(eRsUISubState.Login_Input);
            return true;
        }

        return false;
    }

    private IEnumerator _PlatformLogin(string idpCode, bool retry)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitPlatform(eRsLock._PlatformLogin, true);

        // 사용자 컨펌 대기 : privacy
        if (Status == eStatus.None)
        {
            DoPlatformStart(false);
        }

        // 사용자 컨펌 대기 : 다른 플랫폼으로 로그인
        while (Status == eStatus.Ready)
        {
            yield return null;
        }
        if (Status != eStatus.Start && Status != eStatus.AuthLogin)
        {
            // lock(수동) 해제
            RsUIGlobalCommon.Get.SetActivePacketWaitPlatform(eRsLock._PlatformLogin, false);
            yield break;
        }

        // 로그인
        if (RsStartLogin.Get != null)
        {
            RsStartLogin.Get.SetSubState(eRsUISubState.Login_Logo);
            // 초기화면 닫기 (SetSubState로 사라지게)
        }

        //--------------------------------------------------
        yield return new WaitForEndOfFrame();

        if (retry == true)
        {
            yield return new WaitForSeconds(RetryWaitSeconds);
        }
        else
        {
            yield return new WaitForSeconds(NormalWaitSeconds);
        }
        
        //--------------------------------------------------
        IsIgnoreApplicationPause = true;
        IsPauseToReConnectCheck = false;

        CurrentWaitKind = RsPlatformMgr.eWaitKind.AuthLogin_Start;

        double fWaitSeconds = 0d;
        AuthLoginResumeTime = DateTime.UtcNow;
        mLoginResult = null;

        NZAuth.Login(idpCode, delegate(NZResult result)
            {
                mLoginResult = result;
                AuthLoginResumeTime = DateTime.UtcNow;
            });

        // connection check
        while (mLoginResult == null)
        {
            yield return null;

            if (CurrentWaitKind == RsPlatformMgr.eWaitKind.AuthLogin_Resume)
            {
                TimeSpan diffSpan = DateTime.UtcNow - AuthLoginResumeTime;
                AuthLoginResumeTime = DateTime.UtcNow;
                fWaitSeconds += diffSpan.TotalSeconds;
            }
            else
            {
                AuthLoginResumeTime = DateTime.UtcNow;
            }
        }

        //--------------------------------------------------
        yield return null;

        IsIgnoreApplicationPause = false;
        IsPauseToReConnectCheck = true;

        // lock(수동) 해제
        RsUIGlobalCommon.Get.SetActivePacketWaitPlatform(eRsLock._PlatformLogin, false);
        CurrentWaitKind = RsPlatformMgr.eWaitKind.None;
        
        //--------------------------------------------------
        if (mLoginResult != null)
        {
            if (mLoginResult.isSuccess == false)
            {
                if (mLoginResult.code == 9001 ||
                    mLoginResult.code == 9999)
                {
                    RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.Login_Failed;

                    if (RsStartLogin.Get != null)
                    {
                        // 로그인창 켜줌
                        RsStartLogin.Get.SetSubState(eRsUISubState.Login_Input);
                    }
                }
                else
                {
                    Failed_AuthLogin(idpCode, mLoginResult.code, mLoginResult.description);
                }
            }
            else
            {
                Success_PlatformLogin();
            }
        }
        else
        {
            RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.Login_Failed;

            if (RsStartLogin.Get != null)
            {
                // 로그인창 켜줌
                RsStartLogin.Get.SetSubState(eRsUISubState.Login_Input);
            }
        }

        yield return null;
    }

    #endregion


    #region - Auth - [ logout ]

    public void DoLogout(bool failToExit = false)
    {
        StartCoroutine(_DoLogout(failToExit));
    }

    /// <summary>
    /// 계정설정 창 내에서 로그아웃 수행시 처리
    /// -> 계정설정 window가 모두 닫혀야하므로 이를 수행해주는 로직이 있어야함.
    /// </summary>
    private IEnumerator _DoLogout(bool failToExit)
    {
        if (UseValrinorPlatfrom)
        {
            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._DoLogout, true, false);
            
            yield return new WaitForEndOfFrame();
            yield return new WaitForSeconds(NormalWaitSeconds);

            NZResult logoutResult = null;
            NZAuth.Logout(delegate(NZResult result)
            {
                logoutResult = result;
            });

            while (logoutResult == null)
            {
                yield return null;
            }

            if (logoutResult.isSuccess == false)
            {
                if (failToExit == true)
                {
                    RsUtil.ApplicationQuit(false, eRsDebug.NONE);
                }
                else
                {
                    RsString.MsgBox(Ref_FreeBundleString.NZAuth_Logout_Failed);
                }
            }
            else
            {
                RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.LogOut;
            }

            DespawnEveryAvartars();
            RsGlobalLocalDBMgr.Get.RemoveKeywordLocalInfo();    // 로그인 후 제거, 로그아웃 시 제거

            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._DoLogout, false, false);
        }
        else
        {
            RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.LogOut;
        }
    }

    private void DespawnEveryAvartars()
    {
        if (RsFriendAvatarManager.GET != null)
        {
            if (CDGuestBook.Get.recentGuestBooks != null)
            {
                CDGuestBook.Get.recentGuestBooks.Clear();
            }

            RsFriendAvatarManager.GET.DespawnAllImmediate();
        }

        if (RsNPCManager.Get != null)
        {
            RsNPCManager.Get.DespawnEveryNPC();
            // 스퀘어 이동 등에 의해서 현재 필드내의 아바타가 사라짐(NPC 포함)
            // 필드이동 중일 때는 DespawnAll가 실행될 수도, 않을 수도 있음
        }
    }

    #endregion


    #region - FieldAvatar - X -

    private bool IsKaKaoFriendsSuccess = true;
    private List<string> requestRegisterPlayerId = new List<string>();

    public void SetKaKaoFriendInfosWhenStart()
    {
        StartCoroutine(SetKaKaoFriendInfosWhenStartProcess());
    }

    public IEnumerator SetKaKaoFriendInfosWhenStartProcess()
    {
        if (IsIdpKakao2)
        {
            retry_Count = 0;

            // 초기화
            PlayUser_OffSet = 0;
            IsDoneRegisterFriends = false;

            RequestRegisteredFriendsWhenStartProcess();

            if (IsDoneRegisterFriends == false)
            {
                yield return null;
            }

            RsKaKaoFriendInfo.Get.IsResponseDone = true;
        }

        yield return null;
    }

    /// <summary>
    /// 시작화면에서 호출되는것
    /// </summary>
    public void RequestRegisteredFriendsWhenStartProcess()
    {
    }

    public void SetKaKaoFriendInfos()
    {
    }

    /// <summary>
    /// 시작화면에서 호출되는것 _SetKaKaoFriendInfos 수정 필요 예)SocialUserLimit 체크 등
    /// </summary>
    /// <param name="SocialFriend_Request_Limit"></param>
    public void RequestRegisteredFriends(int SocialFriend_Request_Limit)
    {
        if (ZenteDex.GameContext.CDFriendAdd.Get.IsDoneRequestPlayUser == false)
        {
            return;
        }

        // 이 상황이 오면 다음 프로세스로 넘어가게 설정
        IsNextProcess = true;
        IsDoneRegisterFriends = true;
    }

    private void Failed_KaKaoFriends(int code, string nickName = null)
    {
        switch (code)
        {
            case -501:      // 앱 탈퇴 상태로, 메시지는 반환되지 않습니다. 단, 상대방이 메시지함에서 다시 초대를 수락하면 메시지가 반환됩니다.
                break;
            case -504:   // 앱이 카카오톡 메시지 차단되어 있습니다.
                RsString.MsgBox(Ref_MessageBox.Kakao_Invite_Failed_OS);
                break;
            case -530:       // 해당 계정은 서버에 의해 차단되어 있습니다.
                if (CurrentEtcDataType == eEtcDataType.FriendWakeUp)
                {
                    RsString.MsgBox(Ref_MessageBox.Friend_Wakeup_Failed, null, nickName);
                }
                else if (CurrentEtcDataType == eEtcDataType.FriendInvite)
                {
                    RsString.MsgBox(Ref_MessageBox.Friend_Invite_Failed, null, nickName);
                }
                break;
            case -531:
                RsString.MsgBox(Ref_MessageBox.Friend_Invite_Failed_Waiting, null, RsServerConstants.Get.KAKAO_INVITE_WAIT_TIME_DAY);
                break;
            case -532:       // 사용자 쿼터 초과
                RsString.MsgBox(Ref_MessageBox.Friend_Invite_Failed_DailyLimit);
                break;
            case -4:
                RsString.MsgBox(Ref_MessageBox.Message_Send_Failed);
                break;
            case -777:
                // 	예약된 메시지 전송 시각(service_off_start_time)부터 전송 허용 시각(service_off_end_time)까지의 시간 동안은 플러스 API 가 Off 되며 이 시간 동안은 메시지를 보낼 수 없습니다.
                break;
            default:
                // 무슨 에러인지 모르기 때문에 에러 코드로 출력
                RsString.MsgBox(Ref_FreeBundleString.NZAuth_Connect_Failed,
                    delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
                    {
                        if (Type_MessageBoxResult.Confirm == result)
                        {
                            // confirm
                        }
                    }, code);
                break;
        }
    }

    private bool IsChangeKakaoFriendState(int code)
    {
        switch (code)
        {
            case -504:   // 앱이 카카오톡 메시지 차단되어 있습니다.
            case -530:       // 해당 계정은 서버에 의해 차단되어 있습니다.
            case -531:
                return true;

            default:
                break;
        }

        return false;
    }

    #endregion


    #region - FieldAvatar - X -

    public void ShowTermsWebPage()
    {
        if (string.IsNullOrEmpty(TermsServiceUrl) == false)
        {
            Application.OpenURL(TermsServiceUrl);
        }
        else
        {
            // debug
            Application.OpenURL("http://www.portal.example/service/contract_detail.asp?g=MYHOME");
        }
    }

    public delegate void OnSuccessCheckPermissionEventHandler();

    private OnSuccessCheckPermissionEventHandler OnSuccessCheckPermissionFunc;

    public void CheckPermission(string permission, OnSuccessCheckPermissionEventHandler ReceiveCheckPermissionFunc, Ref_MessageBox ReceiveFailedMessageBoxType = Ref_MessageBox.Max)
    {
        OnSuccessCheckPermissionFunc = ReceiveCheckPermissionFunc;

        StartCoroutine(_CheckPermission(permission, ReceiveFailedMessageBoxType));
    }

    /// <summary>
    /// 안드로이드 OS의 빌드 버전을 체크해 뒀다가 필요할 때 사용
    /// 디바이스의 api level을 체크할 때 사용
    /// </summary>
    private void InitAndroidAPIVersion()
    {                
        // 조건 : 디바이스의 api level 이 23 이상일 경우
        // 각 기능별 사용권을 사용자가 요청해야함.

        if (API_VERSION == 0 && Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass clazz = new AndroidJavaClass("android.os.Build$VERSION"))
            {
                API_VERSION = clazz.GetStatic<int>("SDK_INT");
            }
        }
    }

    public int API_VERSION = 0;

    public bool NeedCheckPermission
    {
        get
        {
            InitAndroidAPIVersion();
            return API_VERSION >= API_LEVEL_23 ? true : false;
        }
    }

    public bool IsAndroidPermissionOk = false;

    public IEnumerator _CheckPermission(string permission, Ref_MessageBox ReceiveFailedMessageBoxType)
    {
        if (NeedCheckPermission == false)
        {
            if (OnSuccessCheckPermissionFunc != null)
            {
                OnSuccessCheckPermissionFunc();
                OnSuccessCheckPermissionFunc = null;
            }
        }
        else
        {
            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._CheckPermission, true, false);

            int code = 0;
            bool IsResult = false;
            bool IsSuccess = true;

            NZApplication.RequestPermission(permission, delegate(NZResult<bool> result)
            {
                if (result.isSuccess)
                {
                    IsResult = true;
                    IsSuccess = result.content;
                }
                else
                {
                    IsResult = true;
                    IsSuccess = false;
                    code = result.code;
                }
            });

            while (IsResult == false)
            {
                yield return null;
            }

            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._CheckPermission, false, false);

            if (IsSuccess)
            {
                if (OnSuccessCheckPermissionFunc != null)
                {
                    OnSuccessCheckPermissionFunc();
                    OnSuccessCheckPermissionFunc = null;
                }
            }
            else
            {
                if (code == 4000)
                {
                    if (ReceiveFailedMessageBoxType != Ref_MessageBox.Max)
                    {
                        RsString.MsgBox(ReceiveFailedMessageBoxType);
                    }
                }
            }
        }

        yield return null;
    }

    public IEnumerator _CheckAndroidPermission()
    {
        if (NeedCheckPermission == false)
        {
            IsAndroidPermissionOk = true;
            yield break;
        }

        IsAndroidPermissionOk = false;

        List<string> permissions = new List<string>() { "android.permission.READ_EXTERNAL_STORAGE", "android.permission.WRITE_EXTERNAL_STORAGE" };
        bool checkPermissionTry = true;
        while (checkPermissionTry == true)
        {
            checkPermissionTry = false;

            NZResult<bool> checkResult = null;
            NZApplication.CheckPermissions(permissions, delegate(NZResult<bool> result)
            {
                checkResult = result;
            });

            while (checkResult == null)
            {
                yield return null;
            }

            if (checkResult.isSuccess == true)
            {
                bool granted = checkResult.content;
                if (granted == false)
                {
                    RsUIGlobalCommon.Get.ShowPermissionWindow();

                    while (RsUIGlobalCommon.Get.IsShowPermissionWindow == true)
                    {
                        yield return null;
                    }

                    bool requestPermissionTry = true;
                    while (requestPermissionTry == true)
                    {
                        requestPermissionTry = false;

                        NZResult<bool> requestResult = null;
                        NZApplication.RequestPermissions(permissions, delegate(NZResult<bool> result)
                        {
                            requestResult = result;
                        });

                        while (requestResult == null)
                        {
                            yield return null;
                        }

                        if (requestResult.isSuccess == true)
                        {
                            granted = requestResult.content;
                            if (granted == false)
                            {
                                bool isMsgBoxOk = false;
                                RsString.MsgBox(Ref_FreeBundleString.AOS_Permission,
                                    delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
                                    {
                                        isMsgBoxOk = true;
                                    });

                                while (isMsgBoxOk == false)
                                {
                                    yield return null;
                                }

                                RsUtil.ApplicationQuit(false, eRsDebug.NONE);
                            }
                            else
                            {
                                IsAndroidPermissionOk = true;
                            }
                        }
                        else
                        {
                            yield return StartCoroutine(_Failed_ValrinorPopup(requestResult.code, 
                                delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
                                {
                                    if (Type_MessageBoxResult.Confirm == result)
                                    {
                                        requestPermissionTry = true;
                                    }
                                    else
                                    {
                                        RsUtil.ApplicationQuit(false, eRsDebug.NONE);
                                    }
                                }));
                        }
                    }
                }
                else
                {
                    IsAndroidPermissionOk = true;
                }
            }
            else
            {
                yield return StartCoroutine(_Failed_ValrinorPopup(checkResult.code,
                    delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
                    {
                        if (Type_MessageBoxResult.Confirm == result)
                        {
                            checkPermissionTry = true;
                        }
                        else
                        {
                            RsUtil.ApplicationQuit(false, eRsDebug.NONE);
                        }
                    }));
            }
        }
    }

    private IEnumerator _Failed_ValrinorPopup(int code, Action<RsUIMessageBox, Type_MessageBoxResult> action,
        Ref_FreeBundleString resultNetwork = Ref_FreeBundleString.Valrinor_Error_Network,
        Ref_FreeBundleString resultOther = Ref_FreeBundleString.Valrinor_Error_Unknown)
    {
        RsUIMessageBox msgBox = null;
        if (code == 1001 ||
            code == 2001)
        {
            msgBox = RsString.MsgBox(resultNetwork, action, code);
        }
        else
        {
            msgBox = RsString.MsgBox(resultOther, action, code);
        }

        while (msgBox != null && msgBox.IsShowWindow == true)
        {
            yield return null;
        }
    }

    public void ShowWebPage(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return;
        }
    }

    #endregion


    #region - MakeFriend -

    private string currentPlayerId = string.Empty;
    private string currentuuid = string.Empty;
    private string currentnickname = string.Empty;

    public void OnKakaoFriendWakeUp(string playerId, string uuid, string nickname)
    {
        if (string.IsNullOrEmpty(playerId) || string.IsNullOrEmpty(uuid) || string.IsNullOrEmpty(nickname))
        {
            RsString.MsgBox(Ref_MessageBox.Item_Use_Failed);
            return;
        }

        currentPlayerId = playerId;
        currentuuid = uuid;
        currentnickname = nickname;
    }

    private Dictionary<string, string> InviteMessageArgs = new Dictionary<string, string>();

    #endregion


    #region - Kakao Share -

    private string m_WebUrl = string.Empty;
    private string RoomShare_feedId = "150";
    private string RoomShare_feedTitle = string.Empty;
    private string RoomShare_feedDsc = string.Empty;

    public void InitPostKakaoInfo()
    {
        #region - init badge images -

        if (m_PostBadgeImages == null)
        {
            m_PostBadgeImages = new Dictionary<string, string>();

            m_PostBadgeImages.Add("21x21", KakaoBadgeImgUrl_x21);
            m_PostBadgeImages.Add("16x16", KakaoBadgeImgUrl_x16);
            m_PostBadgeImages.Add("28x28", KakaoBadgeImgUrl_x28);
            m_PostBadgeImages.Add("32x32", KakaoBadgeImgUrl_x32);
            m_PostBadgeImages.Add("48x48", KakaoBadgeImgUrl_x48);
        }
        #endregion

        if (m_PostExecuteParams == null)
        {
            m_PostExecuteParams = new Dictionary<string, string>();
            m_PostExecuteParams.Add("app", string.Empty);
        }

        if (m_ExtraOptionals == null)
        {
            m_ExtraOptionals = new Dictionary<string, string>();
            m_ExtraOptionals.Add("placeId", "24878344");
        }
    }

    public void PostBadge(string badgeId, string badgeTitle, string badgeSubTitle)
    {
    }

    public void PostFeed(string feedId, string feedTitle, string feedDsc, string url, eKakaoShareType feedType)
    {
    }

    public void PostFeed_RoomShare(Texture2D uploadTexture)
    {
    }

    public void CheckKakaoSharePromotionReward(eKakaoShareType ShareType)
    {
        RsTask.Get.Request(_CheckKakaoSharePromotionReward(ShareType));
    }

    private IEnumerator _CheckKakaoSharePromotionReward(eKakaoShareType ShareType)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._CheckKakaoSharePromotionReward, true);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            CheckKakaoFeedPromotionReq req = new CheckKakaoFeedPromotionReq();

            switch (ShareType)
            {
                case eKakaoShareType.Title_Badge:
                    req.type = CheckKakaoFeedPromotionReq.Type.kakaoBadge.ToString();
                    break;

                case eKakaoShareType.LevelUp_Feed:
                    req.type = CheckKakaoFeedPromotionReq.Type.kakaoFeed.ToString();
                    break;

                case eKakaoShareType.Room_Feed:
                    req.type = CheckKakaoFeedPromotionReq.Type.kakaoShare.ToString();
                    break;
            }

            yield return RsNetwork.Get.RequestValrinor<CheckKakaoFeedPromotionRes>(req, OnRes_CheckKakaoSharePromotionReward);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._CheckKakaoSharePromotionReward, false);
    }

    private eCommonResponse OnRes_CheckKakaoSharePromotionReward(Ref_CmdResult cmdResult, CheckKakaoFeedPromotionRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsUIMode.WindowKakaoShare.ResponseKakaoShareReward(data.reward);

        return eCommonResponse.PassThrough;
    }

    public IEnumerator GetTodayKakaoSharePromotions()
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._TodayKakaoSharePromotion, true);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            GetTodayInGamePromotionsReq req = new GetTodayInGamePromotionsReq();

            req.types = new List<string>();
            string[] names = Enum.GetNames(typeof(GetTodayInGamePromotionsReq.Type));
            for (int i = 0; i < names.Length; i++)
            {
                req.types.Add(names[i]);
            }

            yield return RsNetwork.Get.RequestValrinor<GetTodayInGamePromotionsRes>(req, OnRes_GetTodayKakaoSharePromotions);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._TodayKakaoSharePromotion, false);

        yield return null;
    }

    private eCommonResponse OnRes_GetTodayKakaoSharePromotions(Ref_CmdResult cmdResult, GetTodayInGamePromotionsRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        ZenteDex.GameContext.CDPopupProfile.Get.IsGetDailyBadgeShareReward = false;
        ZenteDex.GameContext.CDPopupProfile.Get.IsGetDailyRoomShareReward = false;

        if (data != null &&
            data.userPromotionHistories != null)
        {
            UserPromotionHistory mHistory = null;
            for (int i = 0; i < data.userPromotionHistories.Count; i++)
            {
                mHistory = data.userPromotionHistories[i];

                if (mHistory == null)
                {
                    continue;
                }

                if (mHistory.promotionType == PromotionMaster.PromotionType.kakaoBadge.ToString())
                {
                    ZenteDex.GameContext.CDPopupProfile.Get.IsGetDailyBadgeShareReward = true;
                }
                else if (mHistory.promotionType == PromotionMaster.PromotionType.kakaoFeed.ToString())
                {
                    // 게임에서는 레벨업 돌파 영역이 없음
                }
                else if (mHistory.promotionType == PromotionMaster.PromotionType.kakaoShare.ToString())
                {
                    ZenteDex.GameContext.CDPopupProfile.Get.IsGetDailyRoomShareReward = true;
                }
            }
        }

        return eCommonResponse.PassThrough;
    }

    #endregion


    #region - KakaoPlusFriend - not use

    public void CheckKakaoPlusFriend()
    {
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            StartCoroutine(_CheckKakaoPlusFriend());
        }
        else
        {
            ZenteDex.GameContext.CDSetting.Get.IsKakaoPlusFriend = false;
            ZenteDex.GameContext.CDSetting.Get.IsShowAddKakaoPlusFriend = false;
        }
    }

    private IEnumerator _CheckKakaoPlusFriend()
    {
        bool IsResult = false;
        bool IsKakaoPlusFriend = false;

        while (IsResult == false)
        {
            yield return null;
        }

        ZenteDex.GameContext.CDSetting.Get.IsKakaoPlusFriend = IsKakaoPlusFriend;
        ZenteDex.GameContext.CDSetting.Get.IsShowAddKakaoPlusFriend = !IsKakaoPlusFriend;

        yield return null;
    }

    public void AddKakaoPlusFriend()
    {
        if (ZenteDex.GameContext.CDSetting.Get.IsKakaoPlusFriend == true)
        {
            RsString.MsgBox(Ref_MessageBox.KakaoSPlusFriends_Already_Done);
            return;
        }
        else
        {
            if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
            {
                RsString.MsgBox(Ref_MessageBox.KakaoSPlusFriends_Confirm,
                    delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
                    {
                        if (Type_MessageBoxResult.Confirm == result)
                        {
                            AddKakaoPlusFriendProcess();
                        }
                        else
                        {
                            // cancel
                        }
                    });
            }
        }
    }

    private void AddKakaoPlusFriendProcess()
    {
        StartCoroutine(_AddKakaoPlusFriendProcess());
    }

    private IEnumerator _AddKakaoPlusFriendProcess()
    {
        bool IsResult = false;
        bool IsSuccess = false;

        while (IsResult == false)
        {
            yield return null;
        }

        ZenteDex.GameContext.CDSetting.Get.IsKakaoPlusFriend = IsSuccess;
        ZenteDex.GameContext.CDSetting.Get.IsShowAddKakaoPlusFriend = !IsSuccess;

        // 메세지 처리
        if (IsSuccess == true)
        {
            RsString.MsgBox(Ref_MessageBox.KakaoSPlusFriends_Succ);
        }
        else
        {
            RsString.MsgBox(Ref_MessageBox.KakaoSPlusFriends_Fail);
        }

        yield return null;
    }

    #endregion


    #region - AccountConnect - not use

    public void DoAccountConnect()
    {
    }

    #endregion


    #region - Unregister - not use

    public void DoUnregister()
    {
    }

    #endregion


    #region - CustomerService - welvevio 처리로 변경됨

    public void ShowNoticeView()
    {
        StartCoroutine(_ShowNoticeView());
    }

    private IEnumerator _ShowNoticeView()
    {
        Application.OpenURL("http://www.portal.example/service/bulletin.asp?Page=1&sel_prodid=0707001");
        yield return null;
    }

    public void ShowCouponPopup()
    {
        if (Status == eStatus.Start || Status == eStatus.AuthLogin)
        {
            StartCoroutine(_ShowCouponPopup());
        }
    }

    private IEnumerator _ShowCouponPopup()
    {
        yield return null;
    }

    public void ShowCSView()
    {
        WelvevioBridge.CustomerService(string.Empty);
    }

    public void ShowAccountSettingView()
    {
        WelvevioBridge.AccountSettings(new Welvevio.WelvevioDelegate(callbackLoginResult),
            new Welvevio.WelvevioDelegate(callbackFacebookLogin),
            new Welvevio.WelvevioDelegate(callbackGoogleLogin));
    }

    #endregion


    #region - Pause & Resume - not all

    private void OnApplicationFocus(bool focusStatus)
    {
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // ON_PAUSE 카운팅
        ///////////////////////////////////////////////////////////////
        if (pauseStatus == true)
        {
            if (RsGlobalGameStatusMgr.Get.CurrentStatusIsPlaying == true)
            {
                Write_SummaryLog(RsPlatformMgr.eSummaryLog.clienttest_pausecount);
            }
        }

        // false
        if (PauseStatus != RsPlatformMgr.ePauseStatus.PauseFalse && pauseStatus == false)
        {
            PauseStatus = RsPlatformMgr.ePauseStatus.PauseFalse;
        }
        // false something
        else if (PauseStatus != RsPlatformMgr.ePauseStatus.PauseTrue && pauseStatus == true)
        {
            PauseStatus = RsPlatformMgr.ePauseStatus.PauseTrue;
        }
        else
        {
            return;
        }

        double elapsedPauseTime = 0d;
        if (pauseStatus == true)
        {
            PauseStartTime = DateTime.UtcNow;
        }
        else
        {
            TimeSpan StartToEndResumeSpan = DateTime.UtcNow - PauseStartTime;
            elapsedPauseTime = StartToEndResumeSpan.TotalSeconds;
        }

        // 20150904 - pause required when platform login
        if (Status == eStatus.None)
        {
            return;
        }

        // request component - pause
        if (Status == eStatus.AuthLogin)
        {
            if (pauseStatus == true)
            {
                RsRequest.Do_GoBackground();
            }
        }

        if (IsIgnoreApplicationPause == true)
        {
            if (Status == eStatus.AuthLogin && pauseStatus == false)
            {
                RsNetwork.Get.IsCanRequestValrinor = true;
            }
            return;
        }

        if (pauseStatus == true && IsPauseToReConnectCheck == true)
        {
            IsPauseToReConnectCheckMode = true;
        }

        if (IsAutoPauseNzin == false)
        {
            if (Status == eStatus.AuthLogin && pauseStatus == false)
            {
                RsNetwork.Get.IsCanRequestValrinor = true;
            }
            return;
        }

        if (pauseStatus == false)
        {
            if (elapsedPauseTime >= ExitSeconds && ExitSeconds > 0)
            {
                RsString.MsgBox(Ref_FreeBundleString.LongTime_Game_Exit,
                    delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
                    {
                        if (Type_MessageBoxResult.Confirm == result)
                        {
                            RsUtil.ApplicationQuit(false, eRsDebug.NONE);
                        }
                        else
                        {
                            // cancel - 유니티 처리로 process kill
                        }
                    });
            }
            else
            {
                StartCoroutine(_Resume(elapsedPauseTime, false));
            }
        }
        else
        {
            NZApplication.PauseGameServer();
        }
    }

    private IEnumerator _Resume(double elapsedPauseSeconds, bool retry)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._Resume, true);

        yield return null;

        if (retry == true)
        {
            yield return new WaitForSeconds(RetryWaitSeconds);
        }

        NZResult resumeResult = null;

        bool isAutoRetry = true;
        int currentRetryCount = 0;
        bool checkServerTimeGap = !RsNetwork.isFirstServerTime;
        double backupPacketRecvTimeGap = RsNetwork.PacketRecvTimeGap.TotalSeconds;
        
        // 서버 접속 오류가 있어서 실제 접속이 확인되지 않으면
        // 자동으로 아래 로직을 처리
        while (isAutoRetry == true)
        {
            isAutoRetry = false;

            resumeResult = null;

            DateTime resumeStartTime = DateTime.UtcNow;

            NZApplication.ConnectGameServer(RsNetwork.Get.UserID, "1", delegate(NZResult result)
            {
                resumeResult = result;
            });

            while (resumeResult == null)
            {
                yield return null;
            }

            if (resumeResult.isSuccess == false)
            {
                if (resumeResult.code == 1001 ||
                    resumeResult.code == 2001)
                {
                    TimeSpan diffSpan = DateTime.UtcNow - resumeStartTime;
                    if (currentRetryCount < RetryCount && diffSpan.TotalSeconds < RetryAllowSeconds)
                    {
                        ++currentRetryCount;
                        isAutoRetry = true;
                    }
                }
            }
        }
                
        //--------------------------------------------------
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._Resume, false);

        if (resumeResult.isSuccess == true)
        {
            if (NZAuth.account != null)
            {
                // 2016.03.29 어차피 게임 내 내용에 google API 가 사용되므로 AndroidPermission 체크를 및 처리 코루틴에서 제어 처리
                yield return StartCoroutine(_CheckAndroidPermission());
                if (IsAndroidPermissionOk == false)
                {
                    yield break;
                }

                RsUIGlobalWindowMgr.mInitBuildLimitOption = false;

                mAuthCheckFrameCount = -1;
                CurrentIDPCode = RsPlatformMgr.eIDPCode.None;

                // its will be moved by turning off automatically
                RsNetwork.Get.IsCanRequestValrinor = true;

                InitInfoDeskOption(true);

                //--------------------------------------------------
                if (elapsedPauseSeconds >= ReLoginSeconds && ReLoginSeconds > 0)
                {
                    RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.ReLogin;
                }
                else
                {
                    bool isReConnect = false;
                    if (IsPauseToReConnectCheckMode == true)
                    {
                        if (elapsedPauseSeconds >= ReConnectSeconds || elapsedPauseSeconds < 0)
                        {
                            if (ReConnectSeconds > 0)
                            {
                                RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.ReConnect;
                                // its will be process at loadscene
                                isReConnect = true;
                            }
                        }
                    }

                    if (isReConnect == false && RsGlobalGameStatusMgr.Get.CurrentStatusIsPlaying == true && ObjectManager.instance != null)
                    {
                        if (ObjectManager.instance.CurFieldType != FieldType.Square)
                        {
                            Resume_GetLastLoginInfo();
                            RsRequest.Do_GetFoodInfos(0, checkServerTimeGap, backupPacketRecvTimeGap);
                        }
                        else
                        {   // 스퀘어에서 돌아 오는 경우 [ Resume 처리 ]
                            ZenteDex.GameContext.CDExchangeItem.Get.SetForceUpdateResult();
                            RsSquareMgr.Get._ChannelReJoin();
                        }
                    }
                }
            }
            else if (Status == eStatus.AuthLogin)
            {
                RsString.MsgBox(Ref_FreeBundleString.NZAuth_Resume_Failed,
                    delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
                    {
                        if (Type_MessageBoxResult.Confirm == result)
                        {
                            RsUtil.ApplicationQuit(false, eRsDebug.NONE);
                        }
                    }, "idpAccount is null");
            }
        }
        else
        {
            Failed_AuthResume(elapsedPauseSeconds, resumeResult.code, resumeResult.description);
        }

        IsPauseToReConnectCheckMode = false;
    }

    public void Resume_GetLastLoginInfo()
    {
        RsTask.Get.Request(_GetLastLoginInfo());
    }

    private IEnumerator _GetLastLoginInfo()
    {
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._GetLastLoginInfo, true);

            GetLastLoginInfoReq req = new GetLastLoginInfoReq();
            yield return RsNetwork.Get.RequestValrinor<GetLastLoginInfoRes>(req, OnRes_GetLastLoginInfo);

            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._GetLastLoginInfo, false);
        }
        else
        {
            yield break;
        }
    }

    private static eCommonResponse OnRes_GetLastLoginInfo(Ref_CmdResult cmdResult, GetLastLoginInfoRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.PassThrough;
        }

        if (data.deviceId != NZSystem.deviceId)
        {
            RsUtil.Fabric_Exception("GetLastLoginInfos Failed ", string.Format("[ data.devicdId = {0}, NZSystem.deviceId = {1} ]", data.deviceId, NZSystem.deviceId));
            RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.ReLogin;
        }

        return eCommonResponse.PassThrough;
    }

    #endregion


    #region - OnlinePush - 카카오2 처리로 변경됨

    private void RegisterOnlinePushListener()
    {
        NZSession.RegisterOnlinePushListener(RsOnlinePush.RecvBody);
        NZSession.RegisterOnlinePushListener(RsGameServerMessage.Get.RecvBody);
    }

    private void UnRegisterOnlinePushListener()
    {
    }

    #endregion


    #region - Variable Static -

    public string Kakao2_ProfileImagePath
    {
        get
        {
            return string.Empty;
        }
    }

    public string Kakao2_ThumbnailImagePath
    {
        get
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// 카카오톡 오늘 초대한 숫자를 가지고 있다.
    /// </summary>
    public int Kakao2_TodayInviteCount
    {
        get
        {
            return 0;
        }
    }

    private NZResult mLoginResult = null;
    private int retry_Count = 0;
    private int PlayUser_OffSet = 0;
    private bool IsDoneRegisterFriends = false;
    private bool IsNextProcess = false;

    #endregion


    #region - PushOption -

    public bool IsPushOptionPlayer
    {
        get
        {
            if (Status == eStatus.Start || Status == eStatus.AuthLogin)
            {
                return false;
            }

            return false;
        }
    }

    public bool IsPushOptionNight
    {
        get
        {
            if (Status == eStatus.Start || Status == eStatus.AuthLogin)
            {
                return false;
            }

            return false;
        }
    }

    #endregion


    #region - eStatus -

    public enum eStatus
    {
        None = 0,
        Ready,
        Start,
        AuthLogin,

        Failed,

        LogOut,
    }

    public enum ePauseStatus
    {
        None = 0,       // not use fix
        PauseTrue,      // first  status
        PauseFalse,     // second status
    }

    public enum eIDPCode
    {
        None = 0,
        Device,
        Kakao2,
    }

    #endregion


    #region - eWaitKind -

    public enum eWaitKind
    {
        None = 0,
        AuthLogin_Start,
        AuthLogin_Pause,
        AuthLogin_Resume,
    }

    #endregion



    #region - Promotion - [완전 사용하지 않아 결국 제거][2015-07-20]

    public IEnumerator _StartingPromotion(RsTaskGroup taskGroup)
    {
        yield break;
    }     

    #endregion


    #region - Log - Write, e-mail

    private void Wirte_ActionLog(Dictionary<string, object> logDic)
    {
    }

    /// <summary>
    /// GA Event Log
    /// </summary>
    public void Write_ActionLog(RsPlatformMgr.eActionLog logKind, string label = null, string valueStr = null, string customAction = null)
    {
    }

    public void Write_ActionLog_TutorialComplete(int savePointID)
    {
        Dictionary<string, object> logDic = new Dictionary<string, object>();
        logDic[Key_Category] = "playerStep";
        logDic[Key_Action] = "completeTutorial";
        logDic[Key_Label] = savePointID.ToString();

        Wirte_ActionLog(logDic);
    }

    public void HttpPutLog(string log)
    {
        if (UseClientExceptionLog == false)
        {
            // 사용 불가(굳이 서버에 이 값을 쓰지 않아도 개발방식에 전혀 지장 없음)
            return;
        }

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            if (Status == eStatus.AuthLogin)
            {
                // hashtable to json send log
                string logTime = RsTimeSystem.UtcNow.ToString("yyyyMMddHHmmss");
                string playerId = RsNetwork.Get.UserID;
                string zone = RsNetworkDefine.ServerName;
                string logBody = log;

                Dictionary<string, string> hash = new Dictionary<string, string>();
                hash.Add("logTime", logTime);
                hash.Add("playerId", playerId);
                hash.Add("zone", zone);
                hash.Add("logBody", logBody);

                string jsonString = RsNetFunction.ToJson(hash);
                byte[] jsonBytes = Encoding.UTF8.GetBytes(jsonString);

                WWWForm form = new WWWForm();
                form.AddBinaryData("postData", jsonBytes);

                // execute bytes to server
                UnityEngine.Networking.UnityWebRequest unityWebRequest = UnityEngine.Networking.UnityWebRequest.Post(InfoDeskOption.ExceptionLogUrl, form);
                unityWebRequest.SetRequestHeader("Content-Type", "application/json; charset=utf-8");
                unityWebRequest.Send();
            }
        }
    }

    public void Write_SummaryLog(RsPlatformMgr.eSummaryLog kind, string label = null)
    {
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            if (Status == eStatus.Start || Status == eStatus.AuthLogin)
            {
                if (AccumulateKeyInfos == null)
                {
                    AccumulateKeyInfos = new LogKeyInfo[(int)RsPlatformMgr.eSummaryLog.Max];
                    for (int i = 0; i < (int)RsPlatformMgr.eSummaryLog.Max; i++)
                    {
                        string kindName = ((RsPlatformMgr.eSummaryLog)i).ToString();
                        string[] splits = kindName.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                        if (splits.Length == 2)
                        {
                            AccumulateKeyInfos[i] = new LogKeyInfo();
                            AccumulateKeyInfos[i].category = splits[0];
                            AccumulateKeyInfos[i].action = splits[1];
                        }
                    }
                }
            }
        }
    }

    #endregion


    #region - GoogleGame API - 추후 점검

    public static bool IsGoogleGameLoginProcess = false;


    public bool IsGoogleGameLogin
    {
        get
        {
            return false;
        }
    }

    public void DoGoogleLogin(System.Action func)
    {
        if (IsGoogleGameLoginProcess == false)
        {
            StartCoroutine(_GoogleLogin(func));
        }
    }

    private IEnumerator _GoogleLogin(System.Action func){
        yield return null;
    }

    public void DoGoogleLogout(System.Action func)
    {
        if (IsGoogleGameLoginProcess == false)
        {
            StartCoroutine(_GoogleLogout(func));
        }
    }

    private IEnumerator _GoogleLogout(System.Action func)
    {
        yield return null;
    }

    public void Google_Achievements_UnLock(string id)
    {
    }

    public void Google_Achievements_Steps(string id, int numSteps)
    {
    }

    public void Google_Achievements_Increment(string id, int numSteps)
    {
    }

    public void Google_Achivements_ShowPopup()
    {
    }

    private void SettingPlayerLevel(int level)
    {
        if (Status == eStatus.Start || Status == eStatus.AuthLogin)
        {
            // google title api
        }
    }

    public static void SetPlayerLevel(int level)
    {
        if (IsInstancing == true)
        {
            Get.SettingPlayerLevel(level);
        }
    }

    #endregion

    public void CheckKakaoUserID()
    {
    }
}
