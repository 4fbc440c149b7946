/*
 * Sends the account requests of the shared static RsRequest class: login, daily reset, nickname
 * check, user creation, account linking, going to background and a batch goods purchase. Most Do_
 * methods queue a coroutine on RsTask, which usually shows the packet wait window, sends a
 * Valrinor request or a client request depending on RsNetwork.Kind, yields on it, then hides the
 * window. Response handlers return PassThrough when they have dealt with the result here and
 * NextExecute for failures they leave unhandled. State passes between steps through static fields
 * such as IsGoCreateUser, msCreateUserSuccess, IsHaveLoginData and the two login-data fields.
 * Account creation runs as nickname check, then user creation, then a fresh login.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using com.adjust.sdk;

public static partial class RsRequest
{
    public static void InitValue()
    {
        // Puts the request counter back to zero and releases the visit and harvest locks, so later
        // requests start from an idle state.
        Heart_Or_Food_Req_Count = 0;
        User_Visit_Lock = false;
        Harvest_Heart_Lock = false;
    }

    // ==============================================================
    // Res_Login

    public static void Do_Login(bool isShowPacketWaitWindow = true)
    {
        // Cleared before every login so the first UNKNOWN_USER reply sends the player to account
        // creation; a second UNKNOWN_USER while the flag is still set falls through to the generic
        // NextExecute failure.
        IsGoCreateUser = false;

        RsTask.Get.Request(_Login(isShowPacketWaitWindow), false, null, 1000, 10000);
    }

    public static IEnumerator _Login(bool isShowPacketWaitWindow)
    {
        // --------------------------------------
        // PacketWaitWindow

        if (isShowPacketWaitWindow)
        {
            // The window is shown and hidden with the same CheckOnce lock; _CreateUser passes
            // false here because its own window is already up.
            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);
        }

        // --------------------------------------
        // Login

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            Login2Req req = new Login2Req();
            // The build revision is sent as text, for example revision 1234 gives "Revision=1234".
            req.gameVer = string.Format("Revision={0}", RsBuildVersion.RevisionNumber);
            req.os = Application.platform.ToString();
            req.osVer = SystemInfo.operatingSystem;
            req.deviceToken = RsNetwork.Get.ValrinorTokenID;
            // Only the Valrinor login sends the device token and device id; the client login
            // carries version and OS only.
            req.deviceId = Valrinor.SDK.NZSystem.deviceId;
            // Yielding on the request keeps the wait window up until the request enumerator has
            // finished.
            yield return RsNetwork.Get.RequestValrinor < Login2Res > (req, OnRes_Login_Valrinor);
        }
        else
        {
            Req_Login req = new Req_Login();
            req.gameVer = string.Format("Revision={0}", RsBuildVersion.RevisionNumber);
            req.os = Application.platform.ToString();
            req.osVer = SystemInfo.operatingSystem;
            yield return RsNetwork.Get.Request < Res_Login > (req, OnRes_Login_Client);
        }

        // --------------------------------------
        // PacketWaitWindow

        if (isShowPacketWaitWindow)
        {
            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
        }
    }

    static eCommonResponse OnRes_Login_Valrinor(Ref_CmdResult cmdResult, Login2Res data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        // -------------------------------
        // Result

        if (IsGoCreateUser == false && cmdResult == Ref_CmdResult.UNKNOWN_USER)
        {
            IsGoCreateUser = true;
            // LoadingPrologue starts the account creation flow; the response data is not read on
            // this path.
            RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.LoadingPrologue;
            return eCommonResponse.PassThrough;
        }

        if (cmdResult == Ref_CmdResult.ON_CS_PROCESS)
        {
            // Only OK on the conflict box quits the application; the handler returns at once
            // without waiting for the answer.
            RsString.MsgBox(Ref_FreeBundleString.Login_Conflict_CS, (MessageBox, result) => {

                if (result == Type_MessageBoxResult.OK)
                {
                    RsUtil.ApplicationQuit(false, eRsDebug.NONE);
                }
            });
            return eCommonResponse.PassThrough;
        }

        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        // -------------------------------
        // Data Version

        if (string.IsNullOrEmpty(data.dataVersion) == false)
        {
            // An empty or missing dataVersion keeps the version already stored.
            RsGlobalGameStatusMgr.Get.dataVersion = data.dataVersion;
        }

        // -------------------------------
        // IsTestData

        if (data.isTestData != RsUtil.AllowTestData)
        {
            // A mismatch between the server's test-data flag and the client's is reported, then
            // the server's value wins.
            RsUtil.Fabric_Exception("RsRequest.OnRes_Login_Valrinor", string.Format("data.isTestData = {0}, RsUtil.AllowTestData = {1}", data.isTestData, RsUtil.AllowTestData), 2);

            RsUtil.AllowTestData = data.isTestData;
            if (RsNetGameData.IsInstancing == true)
            {
                // Game data is reloaded only when its instance already exists, so loaded tables
                // match the new flag.
                RsNetGameData.Get.InitGameData();
            }
        }

        // -------------------------------
        // Process

        if (RsGlobalGameStatusMgr.Get.CurrentStatus == eRsGameStatus.Prologue
            || RsGlobalGameStatusMgr.Get.CurrentStatus == eRsGameStatus.GameServerConnect)
        {
            // Login data below is applied only while the status is Prologue or GameServerConnect;
            // in any other status a successful reply changes nothing past the data version and
            // test-data steps.
            RsAppsFlyer.TrackEvent_Login();

            RsAppsFlyer.SetCustomerUserId();

            if (RsGlobalGameStatusMgr.IsInstancing == true)
            {
                RsGlobalGameStatusMgr.Get.IsAllowSimpleNotice = true;
            }

            // -----------------------
            // Save Data

            IsHaveLoginData = true;
            // Only one of LoginDBUser and LoginRes_Valrinor is ever set at a time, so later code can
            // tell which network path the login came through.
            LoginDBUser = null;
            LoginRes_Valrinor = data;

            // 기존 로그인 방식을 카카오로 되어있는데, 카카오 계정 연동이 실패했을때
            if (data.userInfo != null && data.userInfo.profile != null && !data.userInfo.profile.kakaoUser && RsPlatformMgr.Get.IsIdpKakao2)
            {
                // Sent without yielding, so login processing continues at once and the link result
                // does not affect it.
                Do_LinkKakaoAccount();
            }

            // Link the Welvevio account when the server's recorded login type differs from the
            // device's, except when the device has none or uses Kakao, which is linked above.
            if (data.userInfo != null && data.userInfo.profile != null
                && data.userInfo.profile.welvevioUser != RsPlatformMgr.Get.WelvevioLoginType
                && RsPlatformMgr.Get.WelvevioLoginType != eRsWelvevioLoginType.None
                && RsPlatformMgr.Get.WelvevioLoginType != eRsWelvevioLoginType.Kakao)
            {
                // Also not awaited. For example, a server record of None with a device logged in
                // through any type other than None or Kakao sends this link request.
                Do_LinkWelvevioAccount();
            }

            // The daily reset countdown is based on the server time of the received packet plus
            // the interval the server reports.
            RsGlobalGameStatusMgr.Get.DailyResetTimer.SetDailyResetTimer(RsNetwork.PacketRecvServerTime, data.intervalNextDailyReset);

            IsWaitExtraData = true;

            // -----------------------
            // GSM

            RsGameServerMessage.Get.SetExecuteKind<GoodsDiscountRateInfoGsm>(eGSMExecuteKind.SaveValue);

            // Every message type in this block is switched to SaveValue before LoginExtraReq is
            // sent below.
            RsGameServerMessage.Get.SetExecuteKind<FriendInfosGsm>(eGSMExecuteKind.SaveValue);
            RsGameServerMessage.Get.SetExecuteKind<BlockingIdsGsm>(eGSMExecuteKind.SaveValue);
            RsGameServerMessage.Get.SetExecuteKind<BlockerIdsGsm>(eGSMExecuteKind.SaveValue);

            RsGameServerMessage.Get.SetExecuteKind<UserRequestResultGsm>(eGSMExecuteKind.SaveValue);
            RsGameServerMessage.Get.SetExecuteKind<UserMarketSalesGsm>(eGSMExecuteKind.SaveValue);

            RsGameServerMessage.Get.SetExecuteKind<FoodInfosGsm>(eGSMExecuteKind.SaveValue);
            RsGameServerMessage.Get.SetExecuteKind<UserAchievementInfoGsm>(eGSMExecuteKind.SaveValue);
            RsGameServerMessage.Get.SetExecuteKind<UserTutorialsGsm>(eGSMExecuteKind.SaveValue);

            RsGameServerMessage.Get.SetExecuteKind<TimelineInfoGsm>(eGSMExecuteKind.SaveValue);
            RsGameServerMessage.Get.SetExecuteKind<GuestBookInfoGsm>(eGSMExecuteKind.SaveValue);

            // -----------------------
            // Popup Promotions

            RsCashPromotionMgr.Get.SetLogin_Valrinor(data.userPopupPromotions);

            // -----------------------
            // Lucky Box

            if (data.userInfo != null)
            {
                // Lucky box state needs userInfo; when it is null the existing lucky box data is
                // left untouched.
                RsLuckyBoxMgr.Get.SetByValrinor(data.luckyBoxes, data.userInfo.userLuckyBoxInfos);
            }

            // -----------------------
            // Event

            CDRequest.Get.SetValrinorEvent(data.currentHotTime);

            // -----------------------
            // Daily Mission

            if (data.userDailyMissionInfo != null)
            {
                // Daily missions are initialised only when the server sends mission info.
                CDDailyMissionMain.Get.DataInit(data.userDailyMissionInfo, true);
            }

            LoginExtraReq req = new LoginExtraReq();

            // Sent with an empty request and not awaited; its handler only checks success, so the
            // status change below never waits on it.
            RsNetwork.Get.RequestValrinor < LoginExtraRes > (req, OnRes_LoginExtra_Valrinor);

            // -----------------------
            // Change Status

            if (RsGlobalGameStatusMgr.Get.CurrentStatus == eRsGameStatus.Prologue)
            {
                // Only the first login after account creation reaches this branch, and only it
                // records the Adjust event.
                RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.Prologue_AfterCreateAccount;

                // Adjust Log
                Adjust.trackEvent( new AdjustEvent("ADJUST_EVENT_TOKEN") );
            }
            else
            {
                // GameServerConnect, the only other status that reaches this branch, moves to
                // loading the home scene.
                RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.LoadingHome;
            }
        }

        return eCommonResponse.PassThrough;
    }

    static eCommonResponse OnRes_Login_Client(Ref_CmdResult cmdResult, Res_Login data, EventArgs args)
    {
        if (cmdResult == Ref_CmdResult.DB_USER_FIND_FAILED)
        {
            // Unlike the Valrinor path, there is no IsGoCreateUser guard: every
            // DB_USER_FIND_FAILED starts account creation.
            RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.LoadingPrologue;
            return eCommonResponse.PassThrough;
        }

        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        if (data.dbUser == null)
        {
            // A SUCCESS reply without a user record is reported and treated as a failure.
            RsDebug.Fabric_Critical_Exception("RsRequest.OnRes_Login [ userData is null ].");
            return eCommonResponse.NextExecute;
        }

        // -------------------------------

        IsHaveLoginData = true;
        LoginDBUser = data.dbUser;
        LoginRes_Valrinor = null;

        // -------------------------------
        // Change Status

        if (RsGlobalGameStatusMgr.Get.CurrentStatus == eRsGameStatus.Prologue)
        {
            // The client handler changes status whatever the current status is, while the Valrinor
            // handler first checks for Prologue or GameServerConnect.
            RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.Prologue_AfterCreateAccount;
        }
        else
        {
            RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.LoadingHome;
        }

        return eCommonResponse.PassThrough;
    }

    static eCommonResponse OnRes_LoginExtra_Valrinor(Ref_CmdResult cmdResult, LoginExtraRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            // The reply body is not used; only failures are passed on.
            return eCommonResponse.NextExecute;
        }

        return eCommonResponse.PassThrough;
    }

    // ==============================================================
    // Req_ResetDailyGameData

    public static void Do_ResetDailyGameData()
    {
        // Queued on RsTask like login, but with smaller numeric arguments.
        RsTask.Get.Request(_ResetDailyGameData(), false, null, 100, 1000);
    }

    public static IEnumerator _ResetDailyGameData()
    {
        // --------------------------------------
        // PacketWaitWindow

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);

        // --------------------------------------
        // ResetDailyUserGameData

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            ResetDailyUserGameDataReq req = new ResetDailyUserGameDataReq();
            yield return RsNetwork.Get.RequestValrinor < ResetDailyUserGameDataRes > (req, OnRes_ResetDailyGameData);
        }
        else
        {
            // The non-Valrinor server has no separate daily reset request, so a full login is sent
            // and its response refreshes the user data.
            Req_Login req = new Req_Login();
            req.gameVer = string.Format("Revision={0}", RsBuildVersion.RevisionNumber);
            req.os = Application.platform.ToString();
            req.osVer = SystemInfo.operatingSystem;
            // Because this reply goes through OnRes_Login_Client, a successful reset also moves
            // the status to LoadingHome, or to Prologue_AfterCreateAccount during the prologue, as
            // a login would.
            yield return RsNetwork.Get.Request < Res_Login > (req, OnRes_Login_Client);
        }

        // --------------------------------------
        // PacketWaitWindow

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
    }

    public static eCommonResponse OnRes_ResetDailyGameData(Ref_CmdResult cmdResult, ResetDailyUserGameDataRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        // The request lists are replaced with the friend and NPC requests from the reply before
        // the request window redraws its list.
        CDRequest.Get.SetValrinorMyRequests(null, data.friendRequests, data.npcRequests);
        RsUIMode.WindowRequestMain.SetByUpdateList(false);

        // Stored as the Unix timestamp of the packet's server time plus the interval, in the
        // interval's units; for example 1000 plus 3600 gives 4600.
        RsGlobalUserMgr.Get.MyData.Profile.dailyResetTime = RsUtil.DateTimeToUnixTimeStamp(RsNetwork.PacketRecvServerTime) + data.intervalNextDailyReset;

        // The countdown restarts from the same two values, so the stored reset time and the timer
        // agree.
        RsGlobalGameStatusMgr.Get.DailyResetTimer.SetDailyResetTimer(RsNetwork.PacketRecvServerTime, data.intervalNextDailyReset);

        // -------------------------------
        // UniqueKeyList for daily reset

        CDVisitInfo.Get.AcquireObjectUniqueKeyList.Clear();
        // Both key lists are emptied on every successful reset, so keys recorded before the reset
        // no longer count.
        CDVisitInfo.Get.EatFoodUniqueKeyList.Clear();

        // Daily missions are refreshed last, after the timer and key lists are updated.
        Do_RefreshDailyMission();

        return eCommonResponse.PassThrough;
    }



    // ==============================================================
    // Req_CheckNickName

    public static void Do_CheckNickName(string nickName)
    {
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            // On Valrinor the name is checked by the server; otherwise the check is skipped and
            // treated as passed with an empty result, whose errorCode is zero.
            RsTask.Get.Request(_CheckNickName(nickName), false, null, 100, 0);
        }
        else
        {
            // Called directly with no wait window; the handler does not read args or subInfo, so
            // null is accepted, and the confirmation box appears at once.
            OnRes_CheckNickName(Ref_CmdResult.SUCCESS, new CheckNicknameRes(), null, null);
        }
    }

    public static IEnumerator _CheckNickName(string nickName)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);

        // Reset here as well as in _CreateUser, which is the only reader of the flag.
        msCreateUserSuccess = false;

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            CheckNicknameReq req = new CheckNicknameReq();
            req.nickname = nickName;

            yield return RsNetwork.Get.RequestValrinor < CheckNicknameRes > (req, OnRes_CheckNickName);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
    }

    /// <summary>
    /// Each known error code shows its own message and stops; a nonzero code not listed here shows
    /// nothing and still returns PassThrough.
    /// </summary>
    static eCommonResponse OnRes_CheckNickName(Ref_CmdResult cmdResult, CheckNicknameRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        if (data.errorCode == 100012) // 닉네임 중복)
        {
            // The banned word from the reply is passed as the message argument.
            RsString.MsgBox(Ref_MessageBox.Make_Account_Failed_Nick_Equal, null, data.bannedWord);
            return eCommonResponse.PassThrough;
        }

        if (data.errorCode == 100011) // 금지단어 포함
        {
            RsString.MsgBox(Ref_MessageBox.Make_Account_Failed_Nick_Included, null, data.bannedWord);
            return eCommonResponse.PassThrough;
        }

        if (data.errorCode == 100004) // 닉네임 글자 수 제한
        {
            RsString.MsgBox(Ref_MessageBox.Make_Account_Failed_Nick_Letter);
            return eCommonResponse.PassThrough;
        }

        if (data.errorCode == 1001) // 닉네임 글자 수 제한
        {
            RsString.MsgBox(Ref_MessageBox.Make_Account_Failed_Nick_Letter);
            return eCommonResponse.PassThrough;
        }

        if (data.errorCode == 0)
        {
            // OK copies the chosen nickname and character look into the player's data and starts
            // creation; any other answer leaves all data unchanged.
            RsString.MsgBox(Ref_MessageBox.Make_Account_Confirm_Nick, (MessageBox, result) => {

                if (result == Type_MessageBoxResult.OK)
                {
                    RsGlobalUserMgr.Get.MyData.Profile.NickName = CDAccountCreate.Get.NickName;

                    RsNetFunction.CopyTo(RsGlobalUserMgr.Get.MyData.Char, CDAccountCreate.Get);
                    // Equipment is cleared before the copy, so slots missing from EquipItems end
                    // up empty.
                    RsGlobalUserMgr.Get.MyData.Char.ClearEquip();

                    foreach (var pair in CDAccountCreate.Get.EquipItems)
                    {
                        var key = pair.Key;
                        var value = pair.Value;

                        // Null slots are skipped; each remaining item is copied into a new
                        // CDEquipItem rather than added as is.
                        if (value != null)
                        {
                            var newItem = new CDEquipItem();
                            RsNetFunction.CopyTo(newItem, value);
                            RsGlobalUserMgr.Get.MyData.Char.AddEquip(key, newItem);
                        }
                    }

                    Do_CreateUser(CDAccountCreate.Get);
                }
            });
        }

        return eCommonResponse.PassThrough;
    }

    // ==============================================================
    // Req_CreateUser

    public static void Do_CreateUser(CDAccountCreate accountCreate)
    {
        // Queued on RsTask; the nickname confirmation box calls this only after the player presses
        // OK.
        RsTask.Get.Request(_CreateUser(accountCreate), false, null, 100, 0);
    }

    public static IEnumerator _CreateUser(CDAccountCreate accountCreate)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);
        // Cleared so that a failed or refused creation cannot reuse a success from an earlier
        // attempt and trigger the login below.
        msCreateUserSuccess = false;

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            CreateUserReq reqCreateUser = new CreateUserReq();
            reqCreateUser.nickname = accountCreate.NickName;
            reqCreateUser.characterId = accountCreate.Char_ID;
            reqCreateUser.eyeColorId = accountCreate.EyeColorDataID;
            reqCreateUser.hairSkinId = accountCreate.HairSkinDataID;
            reqCreateUser.hairColorId = accountCreate.HairColorDataID;
            reqCreateUser.clothSkinId = accountCreate.ClothSkinDataID;
            reqCreateUser.bodyColorId = accountCreate.BodyColorDataID;
            reqCreateUser.faceSkinId = accountCreate.FaceSkinDataID;
            reqCreateUser.starTree = accountCreate.StarTreeID;

            // Sends the Kakao identity-provider flag together with the Kakao ids, so a Kakao
            // account can be recorded at creation.
            reqCreateUser.kakaoUser = RsPlatformMgr.Get.IsIdpKakao2 ? true : false;
            reqCreateUser.kakaoUserId = RsPlatformMgr.Get.KakaoUserId;
            reqCreateUser.kakaoServiceUserId = RsPlatformMgr.Get.KakaoServiceUserId;
            reqCreateUser.kakaoUUID = RsPlatformMgr.Get.KakaoUUID;

            // The Welvevio login type and pid go with the new account, which lets the login
            // handler compare them later.
            reqCreateUser.welvevioUser = RsPlatformMgr.Get.WelvevioLoginType;
            reqCreateUser.welvevioPid = RsPlatformMgr.Get.WelvevioPid;

            reqCreateUser.fbUserId = RsPlatformMgr.Get.FacebookUserId;

            // The extra arguments change how the Valrinor request is sent for account creation;
            // nickname failures are handled in OnRes_CreateUser_Valrinor.
            yield return RsNetwork.Get.RequestValrinor < CreateUserRes > (reqCreateUser, OnRes_CreateUser_Valrinor, 0f, false, 0f, true, true);
        }
        else
        {
            Req_CreateUser reqCreateUser = new Req_CreateUser();
            reqCreateUser.nickName = accountCreate.NickName;
            reqCreateUser.characterId = accountCreate.Char_ID;
            reqCreateUser.eyeColorId = accountCreate.EyeColorDataID;
            reqCreateUser.hairSkinId = accountCreate.HairSkinDataID;
            reqCreateUser.hairColorId = accountCreate.HairColorDataID;
            reqCreateUser.clothSkinId = accountCreate.ClothSkinDataID;
            reqCreateUser.bodyColorId = accountCreate.BodyColorDataID;
            reqCreateUser.faceSkinId = accountCreate.FaceSkinDataID;
            reqCreateUser.starTree = accountCreate.StarTreeID;


            yield return RsNetwork.Get.Request < Res_CreateUser > (reqCreateUser, OnRes_CreateUser_Client);
        }

        // Only on success does a login follow. It runs with its own window turned off and is
        // awaited, so this coroutine's window closes after the login is done.
        if (msCreateUserSuccess == true)
        {
            yield return RsTask.StartCoroutine(_Login(false));
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
    }

    static eCommonResponse OnRes_CreateUser_Valrinor(Ref_CmdResult cmdResult, CreateUserRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.DUP_USER_NICKNAME)
        {
            // Both nickname errors show a message and return PassThrough; msCreateUserSuccess
            // stays false, so no login follows.
            RsString.MsgBox(Ref_MessageBox.Make_Account_Failed_Nick_Occupied);
            return eCommonResponse.PassThrough;
        }

        if (cmdResult == Ref_CmdResult.INVALID_NICKNAME)
        {
            RsString.MsgBox(Ref_MessageBox.Make_Account_Failed_Nick_Letter);
            return eCommonResponse.PassThrough;
        }

        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        // The action log is written only on a successful Valrinor creation.
        RsPlatformMgr.Get.Write_ActionLog(RsPlatformMgr.eActionLog.NicknameSetting);

        msCreateUserSuccess = true;

        return eCommonResponse.PassThrough;
    }

    static eCommonResponse OnRes_CreateUser_Client(Ref_CmdResult cmdResult, Res_CreateUser data, EventArgs args)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        if (data.dbUser == null)
        {
            // A SUCCESS reply without a user record counts as a failure, so msCreateUserSuccess
            // stays false.
            RsDebug.Fabric_Critical_Exception("RsRequest.OnRes_CreateUser [ userData is null ].");
            return eCommonResponse.NextExecute;
        }

        // The created user is not stored here; the login that _CreateUser runs next loads it.
        msCreateUserSuccess = true;

        return eCommonResponse.PassThrough;
    }

    // ==============================================================
    // Req_LinkKakaoAccount

    public static void Do_LinkKakaoAccount()
    {
        LinkKakaoAccountReq req = new LinkKakaoAccountReq();
        req.kakaoUserId = RsPlatformMgr.Get.KakaoUserId;
        req.kakaoServiceUserId = RsPlatformMgr.Get.KakaoServiceUserId;
        req.kakaoUUID = RsPlatformMgr.Get.KakaoUUID;

        // Sent directly without a coroutine or wait window; the login handler calls this without
        // waiting on it.
        RsNetwork.Get.RequestValrinor < LinkKakaoAccountRes > (req, OnRes_LinkKakaoAccount);
    }

    static eCommonResponse OnRes_LinkKakaoAccount(Ref_CmdResult cmdResult, LinkKakaoAccountRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.PassThrough;
        }

        return eCommonResponse.NextExecute;
    }

    // ==============================================================
    // Req_LinkWelvevioAccount

    public static void Do_LinkWelvevioAccount()
    {
        LinkWelvevioAccountReq req = new LinkWelvevioAccountReq();
        req.welvevioUser = RsPlatformMgr.Get.WelvevioLoginType;
        req.welvevioPid = RsPlatformMgr.Get.WelvevioPid;
        req.fbUserId = RsPlatformMgr.Get.FacebookUserId;
        // The Google id is always sent empty.
        req.googleUserId = string.Empty;

        RsNetwork.Get.RequestValrinor<LinkWelvevioAccountRes>(req, OnRes_LinkWelvevioAccount);
    }

    static eCommonResponse OnRes_LinkWelvevioAccount(Ref_CmdResult cmdResult, LinkWelvevioAccountRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.PassThrough;
        }

        return eCommonResponse.NextExecute;
    }

    // ==============================================================
    // Res_Leave

    public static void Do_Leave()
    {
        RsTask.Get.Request(_Leave(), false, null, 100, 0);
    }

    public static IEnumerator _Leave()
    {
        IsLeaveOk = false;

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._Leave, true, false);

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._Leave, false, false);

        yield break;
    }

    static eCommonResponse OnRes_Leave_Valrinor(Ref_CmdResult cmdResult, LeaveRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            // IsLeaveOk becomes true only when the server reports success.
            return eCommonResponse.NextExecute;
        }

        IsLeaveOk = true;

        return eCommonResponse.PassThrough;
    }

    // ==============================================================
    // Req_GoBackground

    public static void Do_GoBackground()
    {
        // Started directly on RsGlobalGameStatusMgr instead of queued through RsTask, and it shows
        // no wait window.
        RsGlobalGameStatusMgr.Get.StartCoroutine(_GoBackground());
    }

    public static IEnumerator _GoBackground()
    {
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            GoBackgroundReq req = new GoBackgroundReq();
            yield return RsNetwork.Get.RequestValrinor<GoBackgroundRes>(req, OnRes_GoBackground, 0f, false, 0, false, false);
        }
        else
        {
            // The client network has nothing to send here.
            yield break;
        }
    }

    static eCommonResponse OnRes_GoBackground(Ref_CmdResult cmdResult, GoBackgroundRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        // Every result, failure included, is accepted without further handling.
        return eCommonResponse.PassThrough;
    }

    // ==============================================================
    // _Continuorus_Buy_Goods

    public static IEnumerator _Continuorus_Buy_Goods(int ShopGoodsId, int ItemId, List<ContinuousBuyGoods> BuyGoodsList)
    {
        // Cleared first, so only this purchase's reply can ask for a discount refresh after the
        // request.
        IsChangeDisCountInfo = false;
        // The requested shop goods and item ids are kept in static fields for use after the reply
        // arrives.
        ReqGoodsBuyShopId = ShopGoodsId;
        ReqGoodsBuyItemID = ItemId;
        // ---------------------------------
        // PacketWaitWindow

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._Item_Buying_Edit, true, false);

        // 확인 누르는 순간 잠금을 걸어라

        yield return null;

        // ---------------------------------
        // _Continuorus_Buy_Goods

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            // On Valrinor the whole list of goods is sent in one request.
            ContinuousBuyGoodsReq req = new ContinuousBuyGoodsReq();
            req.continuousBuyGoodsList = BuyGoodsList;
            yield return RsNetwork.Get.RequestValrinor < ContinuousBuyGoodsRes > (req, Res_Continuorus_Buy_Goods_Valrinor);
            // A discount rate refresh is queued only when handling the reply set the flag, and
            // only on the Valrinor path.
            if (IsChangeDisCountInfo)
                RsTask.Get.Request(_GetGoodsDiscountRate(), false, null, 100, 0);
        }
        else
        {
            REQ_CONTINUORUS_GOODS_BUY req = new REQ_CONTINUORUS_GOODS_BUY();
            req.continuousBuyGoodsList = BuyGoodsList;
            // After either path _Item_Buying_Edit_Finished is added as the next task; this
            // coroutine does not close the _Item_Buying_Edit wait window it opened.
            yield return RsNetwork.Get.Request < RES_CONTINUORUS_GOODS_BUY > (req, Res_Continuorus_Buy_Goods_Client);
        }

        // ------------------------
        RsTask.Get.AddTaskAtNext(new RsTask_EnumeratorFunc(
               _Item_Buying_Edit_Finished
           ));
    }
}
