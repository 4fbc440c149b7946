/*
 * Unity singleton component that sends game requests through NZSession as coroutines, routes each
 * result through registered common-response handlers, keeps a client-to-server clock offset and
 * records request/response text for debugging. RequestValrinor starts _RequestValrinorWithRefresh.
 * That coroutine waits for IsCanRequestValrinor, runs _RequestValrinor for one send, then reads
 * ResponseDic[typeof(RES)] to choose between finishing, refreshing game data and resending, or
 * retrying. ResponseDic, TxNoDic and CurrentReqestTypeDic are the state shared between those
 * coroutines. ResponseDic is keyed by response type, so concurrent requests with the same RES type
 * share one slot. Handlers should be registered and Kind set to Valrinor before requests are made.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using ZenteDex.Network;
using ZenteDex.GameData;
using Valrinor.SDK;

/// <summary>
/// Every coroutine is started on the instance returned by Get, so requests issued through another
/// instance still run on the singleton's GameObject.
/// </summary>
public class RsNetwork : MonoBehaviour
{
    /// <summary>
    /// Only Retry changes what is sent: it adds the txNo header and the requestRetry body flag.
    /// Only Original attempts have their returned txNo recorded in TxNoDic.
    /// </summary>
    public enum eRequestKind
    {
        /// <summary>
        /// First send of a request, and also the resend after a network failure that returned no
        /// txNo.
        /// </summary>
        Original = 0,
        Retry = 1,
        /// <summary>
        /// Used for the ResetDailyUserGameDataReq sent after a REFRESHED_GAME_DATA result.
        /// </summary>
        RefreshData = 2,
        /// <summary>
        /// Resend of the original packet after the refresh, under a new unique key and with no
        /// txNo.
        /// </summary>
        RefreshRetry = 3,
    }

    /// <summary>
    /// Used only by OnApplicationPause for non-Client kinds to detect repeated pause or resume
    /// notifications. None is the initial value, so the first notification of either kind is always
    /// accepted.
    /// </summary>
    public enum eStatus
    {
        None = 0,
        Pause = 1,
        Resume = 2,
    }
    public class Command
    {
        public Req_Base req = null;
        public IRsFunction func = null;
    }
    /// <summary>
    /// Wraps the function object that _RequestValrinor or SettingFuncResult stores in ResponseDic
    /// when a send finishes.
    /// </summary>
    public class ResponseInfo
    {
        public IRsFunction MyFunc = null;

        public ResponseInfo()
        {
        }

        public ResponseInfo(IRsFunction func)
        {
            MyFunc = func;
        }
    }

    /// <summary>
    /// One record per packet class name, holding the latest request and response text.
    /// PacketDebugList keeps these records.
    /// </summary>
    public class PacketDebug
    {
        public string mPath;
        public string mReqString;
        public string mResString;

        public PacketDebug(string path)
        {
            mPath = path;
        }
    }

    public static int Debug_CommandFunctionCount = 0;

    public static float                         RetryAllowSeconds = 10.0f;              // 재시도가 유효한 시간
    public static int                           RetryCount = 2;                         // 실시간 네트워크 통신에서 재시도 무시하고 실행하는 회수
    public static float                         RequestConnectionWaitSeconds = 10.0f;    // 접속이 연결될 때까지 대기하는 시간
    public static bool UseNewProtocolParser = true;
    public static string DebugProtocolName = string.Empty;
    public static int DebugProtocolError = 0;           // 프로토콜 전용 에러 원인 파악

    /// <summary>
    /// PacketRecvServerTime, PacketRecvClientTime and PacketRecvTimeGap are written together by
    /// SettingPacketRecvServerTime and describe the last accepted server timestamp.
    /// </summary>
    public static DateTime PacketRecvServerTime = DateTime.UtcNow;
    public static DateTime PacketRecvClientTime = DateTime.UtcNow;
    public static bool isFirstServerTime = true;
    private static string PacketRecvRequestName = string.Empty;
    public const int TimeOutSeconds = 20;

    /// <summary>
    /// Server time minus client time at the last accepted response; it stays zero until the first
    /// one. Example: server 12:00:05 received at client 12:00:00 gives +5 s, which the Calculate*
    /// properties add to the local clocks.
    /// </summary>
    public static TimeSpan PacketRecvTimeGap;

    public static eRsNetworkKind Kind = eRsNetworkKind.None;

    public static RsNetwork m_Instance = null;
    private static bool m_IsAllowMake = true;

    public static SortedDictionary<long, Type> CurrentReqestTypeDic = new SortedDictionary<long, Type>();    // 현재 진행중인 요청 패킷들의 타입명
    public static long RequestUniqueIndex = 0;                                                              // 요청 패킷의 고유 ID 발급기

    DateTime m_lastPingPongTime;
    int m_seq;

    Dictionary<string, IRsDelegate> m_funcMap = new Dictionary<string, IRsDelegate>();

    string m_userID = "SampleUser";

    float pauseStartUnScaledTime;
    float pauseStartRealtimeSinceStartup;

    DateTime pauseStartDate = DateTime.UtcNow;

    eStatus CurrentStatus = eStatus.None;

    /// <summary>
    /// The first call is always accepted. Later calls are ignored when the new server time,
    /// compared as Unix timestamps, is older than the stored one, so a late response cannot move
    /// the offset backwards. Example: stored 1000, incoming 999 is dropped, while incoming 1000 or
    /// higher replaces it.
    /// </summary>
    public static void SettingPacketRecvServerTime(string reqName, DateTime serverTime)
    {
        if (isFirstServerTime == false)
        {
            long serverTimeLong = RsUtil.DateTimeToUnixTimeStamp(serverTime);
            long currServerTimeLong = RsUtil.DateTimeToUnixTimeStamp(PacketRecvServerTime);
            if (serverTimeLong < currServerTimeLong)
            {
                return;
            }
        }
        else
        {
            isFirstServerTime = false;
        }

        PacketRecvRequestName = reqName;
        PacketRecvServerTime = serverTime;
        // The client time is read after the comparison, so the gap is measured against the moment
        // this response is handled.
        PacketRecvClientTime = RsTimeSystem.UtcNow;
        PacketRecvTimeGap = PacketRecvServerTime - PacketRecvClientTime;
    }

    public static DateTime CalculateServerUtcNow
    {
        // Client UTC clock shifted by the measured gap; it equals the plain client clock until a
        // server time has been received.
        get { return RsTimeSystem.UtcNow + PacketRecvTimeGap; }
    }

    /// <summary>
    /// The gap is a time difference, so the same offset applies to KST and local clocks.
    /// </summary>
    public static DateTime CalculateServerKstNow
    {
        get { return RsTimeSystem.KstNow + PacketRecvTimeGap; }
    }

    public static DateTime CalculateServerLocalNow
    {
        get { return RsTimeSystem.Now + PacketRecvTimeGap; }
    }

    public string UserID
    {
        get { return m_userID; }
        set { m_userID = value; }
    }

    public string ValrinorTokenID
    {
        get { return string.Empty; }
    }

    /// <summary>
    /// Unlike Get, this never creates the instance.
    /// </summary>
    public static bool IsInstancing
    {
        get
        {           
            return (null != m_Instance)? true : false;
        }
    }

    /// <summary>
    /// Creates the component on first use on a new GameObject kept across scene loads. Once
    /// OnApplicationQuit has run, m_IsAllowMake is false and this returns null instead of
    /// recreating the object during shutdown.
    /// </summary>
    public static RsNetwork Get
    {
        get
        {
            if (null == m_Instance && m_IsAllowMake)
            {
                GameObject go = new GameObject("RsNetwork");
                m_Instance = go.AddComponent<RsNetwork>();
                DontDestroyOnLoad(go);
            }
            return m_Instance;
        }        
    }


    public void OnApplicationQuit()
    {
        // Blocks later lazy creation through Get, since objects touched during quit would
        // otherwise spawn a new instance.
        m_IsAllowMake = false;
        if (m_Instance == this) { m_Instance = null; }
    }

    public void OnDestroy()
    {
        // Clears the static reference only when this object is the live instance, so destroying a
        // stray copy leaves the singleton intact.
        if (m_Instance == this) { m_Instance = null; }
    }

    /// <summary>
    /// Client kind only re-syncs timers to the current UTC time on resume. Other kinds store the
    /// pause start and, on resume, advance timers by the wall-clock seconds spent paused. Example:
    /// paused at 10:00:00 and resumed at 10:00:30 passes 30.0. A repeated notification with the
    /// same status is reported through Fabric_Exception, and the timers are not adjusted.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (Kind == eRsNetworkKind.Client)
        {
            if (false == pauseStatus)
            {
                ZenteDex.GameContext.CDTimer.AdjustTimers(RsTimeSystem.UtcNow);
            }
        }
        else
        {
            eStatus newStatus = pauseStatus ? eStatus.Pause : eStatus.Resume;

            if (CurrentStatus != newStatus)
            {
                CurrentStatus = newStatus;
                if (CurrentStatus == eStatus.Pause)
                {
                    pauseStartDate = RsTimeSystem.UtcNow;
                    pauseStartUnScaledTime = Time.unscaledTime;
                    pauseStartRealtimeSinceStartup = Time.realtimeSinceStartup;
                }
                else
                {

                    double secondsToAdvanceTimers = (RsTimeSystem.UtcNow - pauseStartDate).TotalSeconds;

                    ZenteDex.GameContext.CDTimer.AdjustTimers(secondsToAdvanceTimers);
                }
            }
            else
            {
                string debug = string.Format("CurrentStatus = {0}, NewStatus = {1}", CurrentStatus, newStatus);
                RsUtil.Fabric_Exception("RsNetwork.OnApplicationPause Error", debug);
            }
        }
    }

    /// <summary>
    /// Looks up the handler by the request type's full name, the same key Register builds with
    /// typeof(T).ToString(). An unknown name returns UNDEFINED_REQUEST with that name as its
    /// parameter.
    /// </summary>
    public RsCmdResult Dispatch(string reqTypeName, string json)
    {
        if (m_funcMap.ContainsKey(reqTypeName))
        {
            return m_funcMap[reqTypeName].Execute(json);
        }
        else
        {
            return new RsCmdResult(Ref_CmdResult.UNDEFINED_REQUEST, new object [] { reqTypeName });
        }
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException if a handler for the same request type is registered
    /// twice.
    /// </summary>
    public void Register<T>(RsHandler<T> func)
        where T : Req_Base
    {
        m_funcMap.Add(typeof(T).ToString(), new RsDelegate<T>(func));
    }

    public event RsBasePreCommonResponse    BasePreCommonRes;               // 모든 응답이 1차 거치게 되는 핸들러
    /// <summary>
    /// Raised by ExecuteBasePostCommonResponse, which is handed to each RsCommandFunction with the
    /// other Execute* methods.
    /// </summary>
    public event RsBasePostCommonResponse   BasePostCommonRes;
    /// <summary>
    /// Fallback used by ExecutePreCommonResponse when no handler is registered for a result code; a
    /// later call replaces it.
    /// </summary>
    public void RegisterDefaultPreCommonResponse(RsPreCommonResult func)
    {
        m_defaultPreCommonResponseFunc = func;
    }

    RsPreCommonResult m_defaultPreCommonResponseFunc = null;
    /// <summary>
    /// Result-code-specific handlers take precedence over m_defaultPreCommonResponseFunc.
    /// </summary>
    Dictionary<Ref_CmdResult, RsPreCommonResult> m_PreCommonResponseFuncMap = new Dictionary<Ref_CmdResult, RsPreCommonResult>();
    // 응답 코드별로 거치게 되는 핸들러(우선순위가 제일 높다)
    public void RegisterPreCommonResponse(Ref_CmdResult cmdResult, RsPreCommonResult func)
    {
        // Registering the same code again replaces the handler. A null handler is stored, and
        // ExecutePreCommonResponse then falls back to the default.
        if (m_PreCommonResponseFuncMap.ContainsKey(cmdResult)) { m_PreCommonResponseFuncMap[cmdResult] = func; }
        else { m_PreCommonResponseFuncMap.Add(cmdResult, func); }
    }

    RsPostCommonResult m_defaultPostCommonResponseFunc = null;
    Dictionary<Ref_CmdResult, RsPostCommonResult> m_PostCommonResponseFuncMap = new Dictionary<Ref_CmdResult, RsPostCommonResult>();
    // 응답 코드별로 거치게 되는 핸들러(우선순위가 제일 높다)
    public void RegisterPostCommonResponse(Ref_CmdResult cmdResult, RsPostCommonResult func)
    {
        // Same replace-on-duplicate rule as the pre map; a stored null falls back to
        // m_defaultPostCommonResponseFunc.
        if (m_PostCommonResponseFuncMap.ContainsKey(cmdResult)) { m_PostCommonResponseFuncMap[cmdResult] = func; }
        else { m_PostCommonResponseFuncMap.Add(cmdResult, func); }
    }
    


    public void RegisterDefaultPostCommonResponse(RsPostCommonResult res)
    {
        m_defaultPostCommonResponseFunc = res;
    }

    /// <summary>
    /// Callback for the ResetDailyUserGameDataReq sent after a REFRESHED_GAME_DATA result. While
    /// this is null, such a result ends _RequestValrinorWithRefresh with no refresh, no resend and
    /// no post-common call.
    /// </summary>
    RsValrinorEvent<ResetDailyUserGameDataRes, EventArgs> m_ResetDailyUserGameData = null;
    public void RegisterRefreshGameData(RsValrinorEvent<ResetDailyUserGameDataRes, EventArgs> res)
    {
        m_ResetDailyUserGameData = res;
    }

    /// <summary>
    /// Updates the server-time offset from resBase.utcNow before raising the event, so subscribers
    /// already see the corrected clock.
    /// </summary>
    public void ExecuteBasePreCommonResponse(Res_Base resBase, Res_ValrinorSubInfo resValrinorSubInfo, bool useRetry)
    {
        if (resBase != null)
        {
            SettingPacketRecvServerTime("Res_Base", resBase.utcNow);
        }

        if (BasePreCommonRes != null) { BasePreCommonRes(resBase, resValrinorSubInfo, useRetry); }
    }

    public void ExecuteBasePostCommonResponse(Res_Base resBase, Res_ValrinorSubInfo resValrinorSubInfo, bool useRetry)
    {
        if (BasePostCommonRes != null) { BasePostCommonRes(resBase, resValrinorSubInfo, useRetry); }
    }

    /// <summary>
    /// Returns the result of the code-specific handler if one is non-null, otherwise the default
    /// handler's result, and NextExecute when neither exists. Example: with a handler registered
    /// for code X and a default, a result X runs only the X handler.
    /// </summary>
    public eCommonResponse ExecutePreCommonResponse(Type resType, Ref_CmdResult cmdResult, List<string> subParams, bool useRetry)
    {
        if (m_PreCommonResponseFuncMap.ContainsKey(cmdResult))
        {
            RsPreCommonResult func = m_PreCommonResponseFuncMap[cmdResult];
            if (func != null) { return func(resType, cmdResult, subParams, useRetry); }
        }

        if (m_defaultPreCommonResponseFunc != null) { return m_defaultPreCommonResponseFunc(resType, cmdResult, subParams, useRetry); }
        return eCommonResponse.NextExecute;
    }

    /// <summary>
    /// The code-specific handler replaces the default rather than running before it; the default
    /// runs only when no non-null handler is registered for the code.
    /// </summary>
    public void ExecutePostCommonResponse(Type resType, Ref_CmdResult cmdResult, List<string> subParams, bool useRetry)
    {
        if (m_PostCommonResponseFuncMap.ContainsKey(cmdResult))
        {
            RsPostCommonResult func = m_PostCommonResponseFuncMap[cmdResult];
            if (func != null)
            {
                func(resType, cmdResult, subParams, useRetry);
                return;
            }
        }

        if (m_defaultPostCommonResponseFunc != null) { m_defaultPostCommonResponseFunc(resType, cmdResult, subParams, useRetry); }
    }


    /// <summary>
    /// True once a result for this response type has been written, including the null entry stored
    /// for non-Valrinor kinds.
    /// </summary>
    public bool IsRecvResponse(Type resType)
    {
        return ResponseDic.ContainsKey(resType);
    }

    /// <summary>
    /// Written last by _RequestValrinor and by SettingFuncResult, and cleared by
    /// _RequestValrinorWithRefresh before each send or retry.
    /// </summary>
    Dictionary<Type, ResponseInfo> ResponseDic = new Dictionary<Type, ResponseInfo>();
    public IRsFunction GetRecvResponseFunc(Type resType)
    {
        ResponseInfo resInfo;
        if (ResponseDic.TryGetValue(resType, out resInfo))
        {
            return resInfo.MyFunc;
        }
        // Returns null when no entry exists for the type.
        return null;
    }

    public void ClearRecvResponse(Type resType)
    {
        if (ResponseDic.ContainsKey(resType))
        {
            ResponseDic.Remove(resType);
        }
    }

    /// <summary>
    /// Joins the in-flight request type names with ", " in ascending unique-key order, because
    /// CurrentReqestTypeDic is a SortedDictionary. Example: two entries give "TypeA, TypeB"; an
    /// empty dictionary gives "request is zero".
    /// </summary>
    public static string CurrentRequestNames
    {
        get
        {
            if (CurrentReqestTypeDic.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                IDictionaryEnumerator idm = CurrentReqestTypeDic.GetEnumerator();
                while (idm.MoveNext())
                {
                    Type type = idm.Value as Type;
                    if (sb.Length > 0)
                    {
                        sb.Append(", ");
                    }
                    sb.Append(type.ToString());
                }
                return sb.ToString();
            }
            return "request is zero";
        }
    }

    /// <summary>
    /// Maps a request's unique index to the txNo the server returned for a failed Original attempt.
    /// _RequestValrinor fills it and _RequestValrinorWithRefresh reads and removes it.
    /// </summary>
    Dictionary<long, int> TxNoDic = new Dictionary<long, int>();

    IEnumerator _RequestClient<RES, RESArgs>(Req_Base packet, RsCommandEvent<RES, RESArgs> res, RESArgs args, float waitForSeconds = 0)
         where RES : Res_Base
    {
        yield break;
    }

    /// <summary>
    /// Gate polled by _RequestValrinorWithRefresh when checkNetworkValid is true; false by default,
    /// so such requests wait until it is set.
    /// </summary>
    bool mIsCanRequestValrinor = false;
    public  bool IsCanRequestValrinor
    {
        get { return mIsCanRequestValrinor; }
        set
        {
            if (mIsCanRequestValrinor != value) { 
                mIsCanRequestValrinor = value;
            }
        }
    }

    /// <summary>
    /// Outer request loop. Each pass waits for the network gate, performs one send through
    /// _RequestValrinor, and inspects the stored result. REFRESHED_GAME_DATA triggers a data
    /// refresh and one resend; retryable codes loop again automatically or after a message box;
    /// everything else runs the post-common result and ends.
    /// </summary>
    IEnumerator _RequestValrinorWithRefresh<RES, RESArgs>(Req_Valrinor packet, RsValrinorEvent<RES, RESArgs> res, RESArgs args, float waitForSeconds = 0, bool useRetry = true, float retryWaitForSeconds = 2.0f, bool checkCallback = true, bool checkNetworkValid = true)
        where RES : Res_Valrinor
    {
        Type resType = typeof(RES);
        // Drops a result left by an earlier request with the same RES type, so it is not read as
        // this request's outcome.
        if (ResponseDic.ContainsKey(resType))
        {
            ResponseDic.Remove(resType);
        }

        // Client 에서는 Zinny를 지원하지 않습니다. 호출되지 않아야 합니다.
        if (Kind != eRsNetworkKind.Valrinor)
        {
            // Non-Valrinor kinds store a null ResponseInfo so that IsRecvResponse reports true and
            // callers waiting on it do not hang. GetRecvResponseFunc would throw on this entry,
            // because it reads MyFunc from the null value.
            ResponseDic[resType] = null;
            yield break;
        }
        else if (string.IsNullOrEmpty(packet.Url))
        {
            // An empty Url ends the request without writing ResponseDic or invoking any callback,
            // so IsRecvResponse stays false for this type.
            yield break;
        }

        float requestStartTime = Time.realtimeSinceStartup;
        eRequestKind currentKind = eRequestKind.Original;
        bool isRequestSuccess = false;
        int autoRetryCount = 0;
        // The key stays in CurrentReqestTypeDic until the request ends, and each exit after this
        // point removes it.
        long currentRequestUniqueIndex = RsKeyGenerator.Instance.NewKey("RsNetwork", "RequestKey");
        CurrentReqestTypeDic[currentRequestUniqueIndex] = packet.GetType();
        // Stays -1 unless a failed Original attempt returned a txNo. It is never updated from
        // Retry attempts.
        int currentTxNo = -1;
        // isRequestSuccess is set true at the top of each pass and only the retry branch sets it
        // back to false, so every other outcome ends the loop after one pass.
        while (!isRequestSuccess)
        {
            // The initial delay is repeated before every retry as well.
            if (waitForSeconds > 0) { yield return new WaitForSeconds(waitForSeconds); }
            isRequestSuccess = true;

            // Reset per attempt, so the RetryAllowSeconds and one-second checks below measure from
            // this attempt's start, including the gate wait.
            requestStartTime = Time.realtimeSinceStartup;

            if (checkNetworkValid)
            {
                float waitElapsedSeconds = 0;
                // Polls every 0.5 s. With RequestConnectionWaitSeconds at 10 the check first
                // passes at 10.5 elapsed, about 21 polls, and then the request completes with
                // GAMESERVER_CALLBACK_TIMEOUT through SettingFuncResult.
                while (IsCanRequestValrinor == false)
                {
                    if (waitElapsedSeconds > RequestConnectionWaitSeconds)
                    {
                        RsUtil.Fabric_Exception("RsNetwork.IsCanRequestValrinor = false", packet.GetType().ToString());
                        if (CurrentReqestTypeDic.ContainsKey(currentRequestUniqueIndex))
                        {
                            CurrentReqestTypeDic.Remove(currentRequestUniqueIndex);
                        }
                        Get.SettingFuncResult(packet, res, args, useRetry, Ref_CmdResult.GAMESERVER_CALLBACK_TIMEOUT);
                        yield break;

                    }
                    yield return new WaitForSeconds(0.5f);
                    waitElapsedSeconds += 0.5f;
                }
            }

            // Yielding the started coroutine suspends this loop until the single send, including
            // its own timeout, has finished.
            yield return Get.StartCoroutine(_RequestValrinor(packet, res, args, useRetry, currentKind, currentTxNo, currentRequestUniqueIndex, checkCallback));
            // The txNo is captured only after the Original attempt, because _RequestValrinor records
            // it into TxNoDic only for Original requests. It is removed right away so TxNoDic does
            // not grow.
            if (currentKind == eRequestKind.Original)
            {
                if (TxNoDic.ContainsKey(currentRequestUniqueIndex))
                {
                    currentTxNo = TxNoDic[currentRequestUniqueIndex];
                    TxNoDic.Remove(currentRequestUniqueIndex);
                }
            }

            ResponseInfo resInfo = null;
            // A missing entry or one with no function object is only logged; the loop still ends,
            // because isRequestSuccess is true.
            if (ResponseDic.TryGetValue(resType, out resInfo) && resInfo.MyFunc != null)
            {
                // Refreshes game data without retry, then resends the packet once as RefreshRetry
                // with checkCallback forced true. The loop then ends whatever that resend returns,
                // and no post-common result is run for it on this path.
                if (resInfo.MyFunc.GetResult() == Ref_CmdResult.REFRESHED_GAME_DATA)
                {
                    if (m_ResetDailyUserGameData != null)
                    {
                        long refreshRequestUniqueIndex = RsKeyGenerator.Instance.NewKey("RsNetwork", "Refresh");
                        ResetDailyUserGameDataReq refreshPacket = new ResetDailyUserGameDataReq();
                        yield return Get.StartCoroutine(_RequestValrinor(refreshPacket, m_ResetDailyUserGameData, null, false, eRequestKind.RefreshData, -1, refreshRequestUniqueIndex, true));
                        long retryRequestUniqueIndex = RsKeyGenerator.Instance.NewKey("RsNetwork", "Retry");
                        // The stale REFRESHED_GAME_DATA entry has to be removed before the second
                        // send, because _RequestValrinor writes ResponseDic[resType] again only when
                        // it finishes.
                        ResponseDic.Remove(resType);
                        yield return Get.StartCoroutine(_RequestValrinor(packet, res, args, useRetry, eRequestKind.RefreshRetry, -1, retryRequestUniqueIndex, true));
                    }
                }
                else
                {
                    if (useRetry)
                    {
                        DBC_CmdResult dbcCmdResult = null;
                        // The result-action table is consulted only when the game data manager
                        // exists or its data has finished loading. Otherwise the action stays None
                        // and the result is treated as not retryable.
                        if (RsGameDataMgr.IsInstancing || RsGameDataMgr.m_IsDBCLoadComplete)
                        {
                            dbcCmdResult = DBC_CmdResult.GetData((int)resInfo.MyFunc.GetResult());
                        }
                        Type_CmdResultAction resultAction = Type_CmdResultAction.None;
                        if (dbcCmdResult != null)
                        {
                            resultAction = dbcCmdResult.ResultAction;
                        }

                        if (resultAction == Type_CmdResultAction.Retry)
                        {
                            // Retrying needs either a txNo from the Original attempt or a
                            // VALRINOR_NETWORKFAILURE result. Other retry-marked codes get the
                            // post-common result and an exception log instead.
                            if (currentTxNo > 0 || resInfo.MyFunc.GetResult() == Ref_CmdResult.VALRINOR_NETWORKFAILURE)
                            {
                                bool isRetryOk = false;
                                bool msgBoxShow = true;
                                // Automatic retries are allowed while the failed attempt took
                                // under RetryAllowSeconds and fewer than RetryCount have been
                                // used. Example with RetryCount 2: first failure gives count 1,
                                // second gives count 2, and the third shows the message box.
                                if ((Time.realtimeSinceStartup - requestStartTime) < RetryAllowSeconds && autoRetryCount < RetryCount)
                                {
                                    autoRetryCount++;
                                    isRetryOk = true;
                                }

                                if (isRetryOk == false)
                                {
                                    // The callback runs when the box closes; only OK allows the
                                    // retry, and any other result leads to ApplicationQuit below.
                                    RsString.MsgBox(
                                        Ref_MessageBox.Network_Unstable_Retry
                                        , (msgBox, result) =>
                                        {
                                            msgBoxShow = false;
                                            if (result == Type_MessageBoxResult.OK)
                                            {
                                                isRetryOk = true;
                                            }
                                        }
                                        , (int)resInfo.MyFunc.GetResult()
                                    );

                                    // Spins one frame at a time until the box callback clears
                                    // msgBoxShow.
                                    while (msgBoxShow)
                                    {
                                        yield return null;
                                    }

                                    // After the user confirms, the automatic retry budget starts
                                    // over, so up to RetryCount silent retries follow again.
                                    autoRetryCount = 0;
                                }

                                if (isRetryOk)
                                {
                                    // Keeps at least about 1.1 s between the attempt start and the
                                    // resend. Example: a failure after 0.3 s waits 1.0 - 0.3 + 0.1
                                    // = 0.8 s.
                                    if((Time.realtimeSinceStartup - requestStartTime) < 1.0f)
                                    {
                                        yield return new WaitForSeconds(1.0f - (Time.realtimeSinceStartup - requestStartTime) + 0.1f);
                                    }

                                    // Extra delay added on top of the minimum spacing. The public
                                    // RequestValrinor overloads pass 0 by default.
                                    if (retryWaitForSeconds > 0)
                                    {
                                        yield return new WaitForSeconds(retryWaitForSeconds);
                                    }

                                    // With a txNo the resend is a Retry carrying that txNo; a
                                    // network failure without one resends as a new Original.
                                    if (currentTxNo > 0)
                                    {
                                        currentKind = eRequestKind.Retry;
                                    }
                                    else
                                    {
                                        currentKind = eRequestKind.Original;
                                    }
                                    // Cleared so the next pass reads only the next attempt's
                                    // result.
                                    ResponseDic.Remove(resType);
                                    isRequestSuccess = false;
                                }
                                else
                                {
                                    // A declined retry quits the application and ends the request
                                    // without running the post-common result.
                                    RsUtil.ApplicationQuit();
                                    if (CurrentReqestTypeDic.ContainsKey(currentRequestUniqueIndex))
                                    {
                                        CurrentReqestTypeDic.Remove(currentRequestUniqueIndex);
                                    }
                                    yield break;
                                }
                            }
                            else
                            {
                                resInfo.MyFunc.ExecuteValrinorPostCommonResult();
                                RsUtil.Fabric_Exception("RsNetwork._RequestValrinorWithRefresh Retry Error", string.Format("ReqType = {0}, currentTxNo = {1}, cmdResult = {2}", packet.GetType(), currentTxNo, resInfo.MyFunc.GetResult()));
                            }
                        }
                        else
                        {
                            resInfo.MyFunc.ExecuteValrinorPostCommonResult();
                        }
                    }
                    else
                    {
                        resInfo.MyFunc.ExecuteValrinorPostCommonResult();
                    }
                }
            }
            else
            {
                RsUtil.Fabric_Exception("RsNetwork._RequestValrinorWithRefresh is Error !!! ResponseDic Find Failed!!!.", string.Format("ReqType = {0}", packet.GetType()));
            }
        }

        if (CurrentReqestTypeDic.ContainsKey(currentRequestUniqueIndex))
        {
            CurrentReqestTypeDic.Remove(currentRequestUniqueIndex);
        }
    }

    /// <summary>
    /// Completes a request locally with the given result code and no network traffic. It stores the
    /// function object in ResponseDic so waiters see completion, then runs the post-common result
    /// at once.
    /// </summary>
    private void SettingFuncResult<RES, RESArgs>(Req_Valrinor packet, RsValrinorEvent<RES, RESArgs> res, RESArgs args, bool useRetry, Ref_CmdResult result)
        where RES : class
    {
        Type resType = typeof(RES);
        string debugKey = packet.GetType().Name;
        ClearPacketDebug(debugKey);

        RsCommandFunction<RES, RESArgs> func = new RsCommandFunction<RES, RESArgs>(res, args, useRetry, ExecuteBasePreCommonResponse, ExecuteBasePostCommonResponse, ExecutePreCommonResponse, ExecutePostCommonResponse);

        func.ExecuteValrinor(result, null, null);
        string reqString = string.Format("RsNetwork.SettingFuncResult is Error !!! Packet = {0}, Code = {1}, cmdResult = {2}, ", packet.GetType(), (int)result, result);
        AddResPacketDebug(debugKey, reqString);
        ResponseDic[resType] = new ResponseInfo(func);

        func.ExecuteValrinorPostCommonResult();
    }

    /// <summary>
    /// Performs exactly one send and converts its outcome into a call on a new RsCommandFunction.
    /// The function object is stored in ResponseDic at the end for the caller to inspect.
    /// </summary>
    IEnumerator _RequestValrinor<RES, RESArgs>(Req_Valrinor packet, RsValrinorEvent<RES, RESArgs> res, RESArgs args, bool useRetry, eRequestKind requestKind, int retryTxNo, long requestUniqueIndex, bool checkCallback)
    where RES : Res_Valrinor
    {
        Type resType = typeof(RES);
        string debugKey = packet.GetType().Name;
        ClearPacketDebug(debugKey);

        RsCommandFunction<RES, RESArgs> func = new RsCommandFunction<RES, RESArgs>(res, args, useRetry, ExecuteBasePreCommonResponse, ExecuteBasePostCommonResponse, ExecutePreCommonResponse, ExecutePostCommonResponse);
        string uri = RsNetworkDefine.GetURI(packet.Url);

        Dictionary<string, object> header = new Dictionary<string, object>();
        // Must run before the body dictionary is built, so the serialized body carries this
        // attempt's unique index.
        packet.requestTime = requestUniqueIndex;
        Dictionary<string, object> body = RsNetFunction.MakeChildObjectDic(packet);
        // Retry sends the original txNo in the header and requestRetry = true in the body. A Retry
        // with a txNo of 0 or less is only logged and goes out as a plain request.
        if (requestKind == eRequestKind.Retry)
        {
            if (retryTxNo > 0)
            {
                header["txNo"] = retryTxNo;
                bool requestRetry = true;
                body["requestRetry"] = requestRetry;
            }
            else
            {
                RsUtil.Fabric_Exception("RsNetwork._RequestValrinor Restry Failed !!", string.Format("[ requestKind = Retry , retryTxNo = {0} ]", retryTxNo));
            }
        }

        // body is a dictionary, so the object overload is chosen and stores it as JSON.
        AddReqPacketDebug(debugKey, body);

        // TimeOutSeconds is 20, giving 20000 ms for the session request.
        long timeout = TimeOutSeconds * 1000;
        float fStartTime = Time.realtimeSinceStartup;
        bool isRecvResult = false;
        NZResult<Dictionary<string, object>> resResult = null;
        // The callback only stores the result and raises the flag; all handling happens in this
        // coroutine after polling.
        NZSession.Request(uri, header, body, (ulong)timeout
            , (result) =>
            {
                resResult = result;
                isRecvResult = true;
                return;
            }
        );



        // Polls once per frame. With checkCallback it gives up after more than 24 s of real time,
        // 20 plus 4; without it, it waits for the callback indefinitely.
        while (resResult == null && isRecvResult == false)
        {
            yield return null;
            if (checkCallback && (Time.realtimeSinceStartup - fStartTime) > TimeOutSeconds + 4.0f)
            {
                break;
            }
        }

        if (resResult != null)
        {
            string fabricResult = null;
            if (RsUtil.IsFabricProtocol)
            {
                fabricResult = resResult.AsJson(true);
                RsUtil.Fabric_Log(fabricResult);
            }

            // The numeric response code is cast directly to Ref_CmdResult.
            Ref_CmdResult refCmdRes = (Ref_CmdResult)resResult.code;
            // When DebugProtocolName matches this packet's class name and DebugProtocolError is
            // positive, that value replaces the server's code for this response.
            if (!string.IsNullOrEmpty(DebugProtocolName) && DebugProtocolError > 0 && debugKey == DebugProtocolName)
            {
                refCmdRes = (Ref_CmdResult)DebugProtocolError;
            }
            if (refCmdRes == Ref_CmdResult.SUCCESS)
            {
                if (string.IsNullOrEmpty(fabricResult))
                {
                    AddResPacketDebug(debugKey, resResult.content);
                }
                else
                {
                    AddResPacketDebug(debugKey, fabricResult);
                }

                if (resResult.content != null)
                {
                    Dictionary<string, object> resDic = resResult.content;
                    object resObj;

                    // The top-level utcNow field updates the shared server-time offset, keyed by
                    // this packet's class name.
                    if (resDic.TryGetValue("utcNow", out resObj))
                    {
                        SettingPacketRecvServerTime(debugKey, RsUtil.UnixTimeStampToDateTime(Convert.ToInt64(resObj)));
                    }

                    // Sub-info is read from the whole content dictionary, not from the data field.
                    Res_ValrinorSubInfo subInfo = RsNetFunction.ToObject<Res_ValrinorSubInfo>(resDic);

                    // The new parser hands a dictionary-shaped data field straight to
                    // ExecuteValrinorDic and serializes any other data value to JSON. The older
                    // path always serializes.
                    if (UseNewProtocolParser)
                    {
                        if (resDic.TryGetValue("data", out resObj))
                        {
                            Dictionary<string, object> resDataObj = resObj as Dictionary<string, object>;
                            if (resDataObj != null)
                            {
                                func.ExecuteValrinorDic(refCmdRes, resDataObj, subInfo);
                            }
                            else
                            {
                                string resJson = RsNetFunction.ToJson(resObj);
                                func.ExecuteValrinor(refCmdRes, resJson, subInfo);
                            }
                        }
                        else
                        {
                            // With no data field, a default RES instance is serialized, so the
                            // handler receives an empty response instead of null JSON.
                            RES resObjNew = Activator.CreateInstance<RES>();
                            string resJson = RsNetFunction.ToJson(resObjNew);
                            func.ExecuteValrinor(refCmdRes, resJson, subInfo);
                        }
                    }
                    else
                    {
                        if (resDic.TryGetValue("data", out resObj))
                        {
                            string resJson = RsNetFunction.ToJson(resObj);
                            func.ExecuteValrinor(refCmdRes, resJson, subInfo);
                        }
                        else
                        {
                            RES resObjNew = Activator.CreateInstance<RES>();
                            string resJson = RsNetFunction.ToJson(resObjNew);
                            func.ExecuteValrinor(refCmdRes, resJson, subInfo);
                        }
                    }
                }
                else
                {
                    // A SUCCESS code with no content still reaches the handler, with null JSON and
                    // null sub-info.
                    func.ExecuteValrinor(refCmdRes, null, null); //SUCCESS
                    string reqString = string.Format("RsNetwork._RequestValrinor is Error !!! Packet = {0}, Code = {1}, cmdResult = {2}", packet.GetType(), resResult.code, refCmdRes);
                    AddResPacketDebug(debugKey, reqString);
                }
            }
            else
            {
                if (resResult.content != null)
                {
                    int txNo = -1;
                    if (resResult.content.ContainsKey("txNo"))
                    {
                        // The txNo is read from any failed response, but it is kept only for
                        // Original attempts.
                        txNo = Convert.ToInt32(resResult.content["txNo"]);
                        if (requestKind == eRequestKind.Original)
                        {
                            TxNoDic[requestUniqueIndex] = txNo;
                        }
                    }
                }

                // For REFRESHED_GAME_DATA the handler is not executed; RefreshSetting is called
                // instead, and the outer loop performs the refresh and resend.
                if (refCmdRes == Ref_CmdResult.REFRESHED_GAME_DATA)
                {
                    func.RefreshSetting();
                    string reqString = string.Format("RsNetwork._RequestValrinor is Error !!! Packet = {0}, Code = {1}, cmdResult = {2}", packet.GetType(), resResult.code, refCmdRes);
                    AddResPacketDebug(debugKey, reqString);
                }
                else
                {
                    // Other error codes pass the server description to the function object before
                    // executing it with no payload.
                    func.SetResDescription(resResult.description);
                    func.ExecuteValrinor(refCmdRes, null, null);
                    string reqString = string.Format("RsNetwork._RequestValrinor is Error !!! Packet = {0}, Code = {1}, cmdResult = {2}", packet.GetType(), resResult.code, refCmdRes);
                    AddResPacketDebug(debugKey, reqString);
                }
            }
        }
        else
        {
            // Reached when the 24 s limit expires or the callback delivered null. isRecvResult is
            // logged to tell those cases apart; both are reported as GAMESERVER_CALLBACK_TIMEOUT.
            RsUtil.Fabric_Exception("RsNetwork._RequestValrinor is Error !!! [ result is null ]", string.Format("Packet = {0}, Code = {1}, cmdResult = {2}, isRecvResult = {3}", packet.GetType(), (int)Ref_CmdResult.GAMESERVER_CALLBACK_TIMEOUT, Ref_CmdResult.GAMESERVER_CALLBACK_TIMEOUT, isRecvResult));
            func.ExecuteValrinor(Ref_CmdResult.GAMESERVER_CALLBACK_TIMEOUT, null, null);
            string reqString = string.Format("RsNetwork._RequestValrinor is Error !!! Packet = {0}, Code = {1}, cmdResult = {2}, isRecvResult = {3}", packet.GetType(), (int)Ref_CmdResult.GAMESERVER_CALLBACK_TIMEOUT, Ref_CmdResult.GAMESERVER_CALLBACK_TIMEOUT, isRecvResult);
            AddResPacketDebug(debugKey, reqString);
        }

        // This is always written last, whatever the outcome, and _RequestValrinorWithRefresh reads it
        // to decide whether to retry.
        ResponseDic[resType] = new ResponseInfo(func);
    }

    /// <summary>
    /// Starts a request only for the Client kind; for any other Kind it returns null and starts
    /// nothing.
    /// </summary>
    public Coroutine Request<RES>(Req_Base packet, RsCommandEvent<RES, EventArgs> res, float waitForSeconds = 0)
        where RES : Res_Base
    {
        if (Kind == eRsNetworkKind.Client)
        {
            return Get.StartCoroutine(_RequestClient(packet, res, null, waitForSeconds));
        }
        return null;
    }

    public Coroutine Request<RES, RESArgs>(Req_Base packet, RsCommandEvent<RES, RESArgs> res, RESArgs args, float waitForSeconds = 0)
        where RES : Res_Base
    {
        if (Kind == eRsNetworkKind.Client)
        {
            return Get.StartCoroutine(_RequestClient(packet, res, args, waitForSeconds));
        }
        return null;
    }
    
    /// <summary>
    /// The returned Coroutine can be yielded to wait for the whole loop, including refreshes and
    /// retries. The retryWaitForSeconds default of 0 here overrides the 2.0 default of the private
    /// coroutine.
    /// </summary>
    public Coroutine RequestValrinor<RES>(Req_Valrinor packet, RsValrinorEvent<RES, EventArgs> res, float waitForSeconds = 0, bool useRetry = true, float retryWaitForSeconds = 0, bool checkCallback = true, bool checkNetworkValid = true)
        where RES : Res_Valrinor
    {
        return Get.StartCoroutine(_RequestValrinorWithRefresh(packet, res, null, waitForSeconds, useRetry, retryWaitForSeconds, checkCallback, checkNetworkValid));
    }

    public Coroutine RequestValrinor<RES, RESArgs>(Req_Valrinor packet, RsValrinorEvent<RES, RESArgs> res, RESArgs args, float waitForSeconds = 0, bool useRetry = true, float retryWaitForSeconds = 0, bool checkCallback = true, bool checkNetworkValid = true)
        where RES : Res_Valrinor
    {
        return Get.StartCoroutine(_RequestValrinorWithRefresh(packet, res, args, waitForSeconds, useRetry, retryWaitForSeconds, checkCallback, checkNetworkValid));
    }

    /// <summary>
    /// Every debug method below returns immediately while this is false, leaving PacketDebugList
    /// unchanged.
    /// </summary>
    public static bool UsePacketDebug
    {
        get { return RsDebug.IsDraw(eRsDebug.Network); }
    }
    /// <summary>
    /// Newest path first, because new records are inserted at index 0. Each path has at most one
    /// record, since the Add methods create one only when none is found.
    /// </summary>
    public static List<PacketDebug> PacketDebugList = new List<PacketDebug>();
    /// <summary>
    /// Removes the record for a path so a new send does not show the previous response next to the
    /// new request.
    /// </summary>
    public static void ClearPacketDebug(string path)
    {
        if (UsePacketDebug == false) { return; }
        PacketDebug pd = PacketDebugList.Find((d) => { return d.mPath == path; });
        if (pd != null)
        {
            PacketDebugList.Remove(pd);
        }
    }

    public static void AddReqPacketDebug(string path, string reqString)
    {
        if (UsePacketDebug == false) { return; }
        PacketDebug pd = PacketDebugList.Find((d) => { return d.mPath == path; });
        if (pd == null)
        {
            pd = new PacketDebug(path);
            PacketDebugList.Insert(0, pd);
        }
        pd.mReqString = reqString;
    }

    /// <summary>
    /// Converts the value to text: null becomes "null", a string is stored as-is, other reference
    /// types become JSON, and value types use ToString. The result is stored as the request text.
    /// </summary>
    public static void AddReqPacketDebug(string path, object res)
    {
        if (UsePacketDebug == false) { return; }
        string resString = null;
        if (res == null)
        {
            resString = "null";
        }
        else
        {
            if (res.GetType().IsClass)
            {
                if (res.GetType() == typeof(string))
                {
                    resString = (string)res;
                }
                else
                {
                    resString = RsNetFunction.ToJson(res);
                }
            }
            else
            {
                resString = res.ToString();
            }
        }


        PacketDebug pd = PacketDebugList.Find((d) => { return d.mPath == path; });
        if (pd == null)
        {
            pd = new PacketDebug(path);
            PacketDebugList.Insert(0, pd);
        }
        pd.mReqString = resString;
    }

    /// <summary>
    /// Stores the response text and saves the path together with its current request and response
    /// through SavePacketDebugXml. A path with no prior request gets a record with a null request.
    /// </summary>
    public static void AddResPacketDebug(string path, string resString)
    {
        if (UsePacketDebug == false) { return; }
        PacketDebug pd = PacketDebugList.Find((d) => { return d.mPath == path; });
        if (pd == null)
        {
            pd = new PacketDebug(path);
            PacketDebugList.Insert(0, pd);
        }
        pd.mResString = resString;
        if (RsDebug.IsDraw(eRsDebug.Network))
        {
            RsGlobalLocalDBMgr.Get.SavePacketDebugXml(path, pd.mReqString, resString);
        }
    }

    /// <summary>
    /// Same text conversion as the object request overload, applied to the response before it is
    /// stored and saved.
    /// </summary>
    public static void AddResPacketDebug(string path, object res)
    {
        if (UsePacketDebug == false) { return; }
        string resString = null;
        if (res == null)
        {
            resString = "null";
        }
        else
        {
            if (res.GetType().IsClass)
            {
                if (res.GetType() == typeof(string))
                {
                    resString = (string)res;
                }
                else
                {
                    resString = RsNetFunction.ToJson(res);
                }
            }
            else
            {
                resString = res.ToString();
            }
        }


        PacketDebug pd = PacketDebugList.Find((d) => { return d.mPath == path; });
        if (pd == null)
        {
            pd = new PacketDebug(path);
            PacketDebugList.Insert(0, pd);
        }
        pd.mResString = resString;
        if (RsDebug.IsDraw(eRsDebug.Network))
        {
            RsGlobalLocalDBMgr.Get.SavePacketDebugXml(path, pd.mReqString, resString);
        }
    }

    public string ProtocolPerformanceTest(int testCount)
    {
        return null;
    }
}
