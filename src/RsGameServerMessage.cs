/*
 * Routes game-server push messages to client-side handlers. A lazily created singleton registers
 * one handler per message type, keyed by that type's simple class name. RecvBody takes the last
 * segment of a key split on dots, slashes or colons, looks it up, and passes the body to the
 * delegate registered for the matching Recv_ method. Those methods copy message contents into
 * shared client stores such as CDFriend, CDRequest, CDGuestBook and RsGlobalUserMgr. IsHaveValue,
 * ExecuteLater and SetExecuteKind reach the same delegates by type.
 */
using System;
using System.Collections.Generic;
using ZenteDex.Network;
using ZenteDex.GameContext;
using ZenteDex.GameData;

public class RsGameServerMessage
{
    /// <summary>
    /// Gate for Get: while false, Get returns whatever m_Instance holds, possibly null, instead of
    /// creating one.
    /// </summary>
    static bool m_IsAllowMake = true;
    public static RsGameServerMessage m_Instance = null;
    /// <summary>
    /// Guards InitClassGSM so registration runs once; a second pass would make Dictionary.Add throw
    /// on the repeated names.
    /// </summary>
    bool mInitGSM = false;

    public static bool IsInstancing { get { return (m_Instance != null) ? true : false; } }

    /// <summary>
    /// First access creates the instance and registers every handler, but only if m_IsAllowMake is
    /// true.
    /// </summary>
    public static RsGameServerMessage Get
    {
        get
        {
            if (m_Instance == null && m_IsAllowMake == true)
            {
                m_Instance = new RsGameServerMessage();
                m_Instance.InitClassGSM();
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// Keys are typeof(T).Name, with no namespace, so two message classes with the same simple name
    /// could not both be registered.
    /// </summary>
    Dictionary<string, IGSMDelegate> m_funcMap = new Dictionary<string, IGSMDelegate>();

    /// <summary>
    /// The handler's parameter type decides the key it answers; for example,
    /// RegisterFunc&lt;KickUserGsm&gt; answers any key whose last segment is KickUserGsm.
    /// </summary>
    private void RegisterFunc<T>(GSMHandler<T> func) where T : Gsm_Valrinor
    {
        string gsmName = typeof(T).Name;
        m_funcMap.Add(gsmName, new GSMDelegate<T>(gsmName, func));
    }

    #region Init Class GSM

    /// <summary>
    /// Called from Get and again from every RecvBody; repeat calls do nothing because of mInitGSM.
    /// </summary>
    public void InitClassGSM()
    {
        if(mInitGSM == false)
        {
            this.RegisterFunc<GoodsDiscountRateInfoGsm>(Recv_GoodsDiscountRateInfos);

            this.RegisterFunc<FriendInfosGsm>(Recv_FriendInfos);
            this.RegisterFunc<BlockingIdsGsm>(Recv_BlockingIds);
            this.RegisterFunc<BlockerIdsGsm>(Recv_BlockerIds);

            this.RegisterFunc<UserRequestResultGsm>(Recv_UserRequestResult);
            this.RegisterFunc<UserMarketSalesGsm>(Recv_UserMarketSales);
            this.RegisterFunc<FoodInfosGsm>(Recv_FoodInfosGsm);  //▶ 무조건 초기화 되는 부분에 들어있어야 함.

            this.RegisterFunc<UserAchievementInfoGsm>(Recv_UserAchievementInfo);
            this.RegisterFunc<UserTutorialsGsm>(Recv_UserTutorials);
            this.RegisterFunc<TimelineInfoGsm>(Recv_TimelineInfoGsm);
            this.RegisterFunc<GuestBookInfoGsm>(Recv_GuestBookInfoGsm);
            this.RegisterFunc<KickUserGsm>(Recv_KickUserGsm);
            this.RegisterFunc<AddedUserQuestGsm>(Recv_AddedUserQuestGsm);
            this.RegisterFunc<ChatCsm>(Recv_ChatCsm);

            mInitGSM = true;
        }
    }

    /// <summary>
    /// A null body or an empty key is dropped silently. Only the last key segment picks the
    /// handler: "game/user.FriendInfosGsm" splits into three parts and dispatches on
    /// "FriendInfosGsm". The full key is kept only for logging.
    /// </summary>
    public void RecvBody(string key, Dictionary<string, object> body)
    {
        if (body == null || string.IsNullOrEmpty(key)) return;
       
        InitClassGSM();

        string[] tempKeyAry = key.Split('.', '/', ':');

        if (tempKeyAry.Length > 0)
            ExecuteGSM(key, tempKeyAry[tempKeyAry.Length - 1], body);
    }

    /// <summary>
    /// An unregistered name is not an error: the key, the name and the body serialized to JSON go
    /// to the debug log, and the message is otherwise ignored.
    /// </summary>
    private void ExecuteGSM(string key, string gsmName, object obj)
    {
        IGSMDelegate func = null;

        if (m_funcMap.TryGetValue(gsmName, out func))
        {
            func.RecvMessage(obj);
        }
        else
        {
            string objString = obj != null ? RsNetFunction.ToJson(obj) : "null";
            RsDebug.Log(string.Format("*** {0}.{1}, {2} => 092~ to Server", key, gsmName, objString));
        }
    }

    /// <summary>
    /// Returns false and logs if T is not registered or if the stored delegate is not a
    /// GSMDelegate&lt;T&gt;. Otherwise it returns that delegate's own IsHaveValue.
    /// </summary>
    public bool IsHaveValue<T>() where T : Gsm_Valrinor
    {
        IGSMDelegate iGSM;
        if (m_funcMap.TryGetValue(typeof(T).Name, out iGSM))
        {
            GSMDelegate<T> nGSM = iGSM as GSMDelegate<T>;
            if (nGSM != null)
                return nGSM.IsHaveValue();
            else
                RsDebug.LogError(string.Format("not found class GSMDelegate<T> :: {0}", typeof(T)));
        }
        else
            RsDebug.LogWarning(string.Format("not found gsmKey : {0}", typeof(T)));

        return false;
    }

    /// <summary>
    /// Returns true only when a delegate for T exists; the three arguments are passed to it
    /// unchanged.
    /// </summary>
    public bool ExecuteLater<T>(bool clear = true, bool kindChange = false, eGSMExecuteKind nextKind = eGSMExecuteKind.Immediate) where T : Gsm_Valrinor
    {
        IGSMDelegate iGSM;
        if (m_funcMap.TryGetValue(typeof(T).Name, out iGSM))
        {
            iGSM.ExecuteLater(clear, kindChange, nextKind);
            return true;
        }
        else
        {
            RsDebug.LogWarning("Not Found ExecuteelayKey => " + typeof(T).Name);
        }
        return false;
    }

    public void SetExecuteKind<T>(eGSMExecuteKind kind) where T : Gsm_Valrinor
    {
        IGSMDelegate iGSM;
        if (m_funcMap.TryGetValue(typeof(T).Name, out iGSM))
        {
            iGSM.SetExecuteKind(kind);
        }
        else
        {
            RsDebug.LogWarning("Not Found ExecuteelayKey => " + typeof(T).Name);
        }
    }
    #endregion

    #region Recv GameServer Message

    //▶ 할인 정보
    public void Recv_GoodsDiscountRateInfos(GoodsDiscountRateInfoGsm gsm)
    {
        CDShop.Get.SetDisCountInfos(gsm.goodsDiscountRateInfo);
    }

    //▶ 친구 정보
    public void Recv_FriendInfos(FriendInfosGsm gsm)
    {
        CDFriend.Get.SetNpcFriends(gsm.npcs);
        CDFriend.Get.SetValrinorFriend(gsm.friendInfos);
    }

    //▶ 차단 정보
    public void Recv_BlockingIds(BlockingIdsGsm gsm)
    {
        CDFriend.Get.SetBlockValrinorPlayerIds(gsm.blockingIds);
    }

    //▶ 차단 당한 사람
    public void Recv_BlockerIds(BlockerIdsGsm gsm)
    {
        CDFriend.Get.SetBlockerValrinorPlayerIds(gsm.blockerIds);
    }

    // 의뢰 정보
    public void Recv_UserRequestResult(UserRequestResultGsm gsm)
    {
        // A message without userRequestResult leaves the request lists and the board untouched.
        if (gsm.userRequestResult == null) return;

        CDRequest.Get.SetValrinorMyRequests(gsm.userRequestResult.myRequests, gsm.userRequestResult.friendRequests, gsm.userRequestResult.npcRequests);
        // The board object is reset after the new request lists are stored and before
        // ChangeAnimObject runs.
        CDRequest.Get.RequestBoardObject = null;
        CDRequest.Get.ChangeAnimObject();
    }

    // 내 판매정보
    public void Recv_UserMarketSales(UserMarketSalesGsm gsm)
    {
        CDMarket.Get.SetValrinorMySales(gsm.sales);
    }

    //▶ 유저 업적
    public void Recv_UserAchievementInfo(UserAchievementInfoGsm gsm)
    {
        // Set before the achievement data is applied, so the flag is already true even if
        // SetByValrinor throws.
        Constants.hasAchieveGSM = true;

        RsGlobalUserMgr.Get.MyData.Achievement.SetByValrinor(gsm.userAchievementInfo);

        // The collection check runs after the new achievement data is applied, and only while
        // Success_Update_Collection_Achieve is still false.
        if (Constants.Success_Update_Collection_Achieve == false)
            RsGlobalUserMgr.Get.MyData.CheckCollectionAchievement(false, false);
    }

    //▶ 음식 정보
    public void Recv_FoodInfosGsm(FoodInfosGsm gsm)
    {
        RsGlobalUserMgr.Get.MyData.Home.SetFoodInfo(gsm.foodInfos, true);
    }

    //▶ 유저 튜토리얼 진행 정도
    public void Recv_UserTutorials(UserTutorialsGsm gsm)
    {
        RsGlobalUserMgr.Get.MyData.Tutorial.SetByValrinor(gsm.userTutorials);
    }

    //▶ 타임라인 정보
    public void Recv_TimelineInfoGsm(TimelineInfoGsm gsm)
    {
        // A null message or a missing loginInfo changes nothing.
        if (gsm != null)
            if (gsm.loginInfo != null)
            {
                CDTimeline.Get.NoticeCount = gsm.loginInfo.playerNoticeCount;
                CDTimeline.Get.NewArticleCount = gsm.loginInfo.timelineUnreadCount;
                // Totals build on values set just above. With 2 player notices, 3 unread timeline
                // items, 1 unread guest book article and 4 guest book notices, TimelineAlarmCount
                // is 5, UnreadCount is 5 and SocialAlarmCount is 10.
                CDMainMenu.Get.TimelineAlarmCount = gsm.loginInfo.playerNoticeCount + gsm.loginInfo.timelineUnreadCount;
                CDGuestBook.Get.UnreadArticleCount = gsm.loginInfo.guestBookUnreadCount;
                CDGuestBook.Get.NoticeCount = gsm.loginInfo.guestBookNoticeCount;
                CDGuestBook.Get.UnreadCount = CDGuestBook.Get.UnreadArticleCount + CDGuestBook.Get.NoticeCount;
                CDMainMenu.Get.SocialAlarmCount = CDGuestBook.Get.UnreadCount + CDMainMenu.Get.TimelineAlarmCount;
            }
    }

    //▶ 방명록 정보
    public void Recv_GuestBookInfoGsm(GuestBookInfoGsm gsm)
    {
        // Entries are appended without clearing recentGuestBooks, so each message adds to what
        // earlier messages left.
        if ((gsm != null) && gsm.recentGuestBooks != null && gsm.recentGuestBooks.Count > 0)
            for (int i = 0; i < gsm.recentGuestBooks.Count; ++i)
            {
                GuestBook GB = gsm.recentGuestBooks[i];
                CDGuestBook.Get.recentGuestBooks.Add(GB);
            }
    }

    //▶ 중복 로그인 킥
    public void Recv_KickUserGsm(KickUserGsm gsm)
    {
        // Only the duplicatedConnection and onCsProcessing reasons react; any other reason is
        // ignored.
        if (gsm.reason == KickUserGsm.KickReason.duplicatedConnection)
        {
            // The device counts as the same unless a deviceId is present, the network kind is
            // Valrinor, and the id differs from NZSystem.deviceId. Only then does the conflict box
            // appear.
            bool isSameDevice = true;
            if (string.IsNullOrEmpty(gsm.deviceId) == false && RsNetwork.Kind == eRsNetworkKind.Valrinor)
                isSameDevice = gsm.deviceId.Equals(Valrinor.SDK.NZSystem.deviceId) ? true : false;

            if (isSameDevice == false)
            {
                // Simple notices are turned off only if the status manager already exists.
                // Pressing Ok in the box quits the application.
                if (RsGlobalGameStatusMgr.IsInstancing)
                    RsGlobalGameStatusMgr.Get.IsAllowSimpleNotice = false;

                RsString.MsgBox(Ref_FreeBundleString.Login_Conflict, delegate (RsUIMessageBox msgBox, Type_MessageBoxResult result)
                {
                    if (result == Type_MessageBoxResult.Ok)
                        RsUtil.ApplicationQuit();
                });
            }
        }
        else if (gsm.reason == KickUserGsm.KickReason.onCsProcessing)
        {
            // Unlike a duplicate connection, this reason always shows the box, with no device
            // check.
            if (RsGlobalGameStatusMgr.IsInstancing)
                RsGlobalGameStatusMgr.Get.IsAllowSimpleNotice = false;

            RsString.MsgBox(Ref_FreeBundleString.Login_Cut_CS, delegate (RsUIMessageBox msgBox, Type_MessageBoxResult result)
            {
                if (result == Type_MessageBoxResult.Ok)
                    RsUtil.ApplicationQuit();
            });
        }
    }

    //▶ 추가되는 퀘스트 정보
    public void Recv_AddedUserQuestGsm(AddedUserQuestGsm gsm)
    {
        RsGlobalUserMgr.Get.MyData.Quest.SetByDB(gsm.addedUserQuests, false);
    }

    //▶ 스퀘어 업데이트
    public void Recv_ChatCsm(ChatCsm Csm)
    {
        // Chat is forwarded only while the current field is the Square; elsewhere it is dropped.
        if (ObjectManager.instance != null && ObjectManager.instance.CurFieldType == FieldType.Square && Csm != null)
        {
            RsSquareMgr.Get.Recv_ChatCsm(Csm.messages);
        }
    }
    #endregion
}
