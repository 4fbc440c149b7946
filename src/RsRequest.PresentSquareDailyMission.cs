/*
 * Wraps the client's present shop, chat status, square channel and daily mission server calls as
 * coroutines. Each one builds a request object, sends it through RsNetwork.Get.RequestValrinor and
 * lets a matching static callback apply the result to windows or managers. Every request coroutine
 * sends only when RsNetwork.Kind is Valrinor; otherwise it does nothing beyond toggling its wait
 * window, if it has one. Callbacks return early on a non-SUCCESS result and return PassThrough
 * after applying a success. Square callbacks send failures through GetSquareFailCommonResponse,
 * which handles four result codes locally.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;

using ZenteDex.Network;

public static partial class RsRequest
{
    #region # Public : 요청 함수 #
    /// <summary> 방문록 선물 리스트 요청 </summary>
    public static IEnumerator _GetPresentHistoryReq(int offset, int limit)
    {
        // The wait window is closed after the yield whatever the network kind. If the kind is not
        // Valrinor, it is opened and closed again with no request sent.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._GetPresentHistoryReq, true);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            GetPresentHistoryReq req = new GetPresentHistoryReq();
            req.offset = offset;
            req.limit = limit;

            // Offset and limit are passed through unchanged, so paging is up to the caller; on
            // success the callback hands the returned page to the gift history window through
            // AddHistoryData.
            yield return RsNetwork.Get.RequestValrinor<GetPresentHistoryRes>(req, OnRes_PresentHistory_Valrinor);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._GetPresentHistoryReq, false);
    }
    #endregion

    /// <summary>
    /// A failure leaves the history window untouched and returns NextExecute; only a successful
    /// response reaches the window.
    /// </summary>
    private static eCommonResponse OnRes_PresentHistory_Valrinor(Ref_CmdResult cmdResult, GetPresentHistoryRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsUIMode.WindowGiftHistory.AddHistoryData(data);

        return eCommonResponse.PassThrough;
    }



    /// <summary>
    /// presentid goes into presentShopId, target into receiverId and msg into presentMessage; the
    /// same eRsLock key opens and closes the wait window around the request.
    /// </summary>
    public static IEnumerator _BuyPresentGoodsReq(int presentid, string target, string msg)
    {

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._BuyPresentGoodsReq, true);


        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            BuyPresentGoodsReq req = new BuyPresentGoodsReq();

            req.presentShopId = presentid;
            req.receiverId = target;
            req.presentMessage = msg;

            yield return RsNetwork.Get.RequestValrinor<BuyPresentGoodsRes>(req, OnRes_BuyPresentGoods);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._BuyPresentGoodsReq, false);
    }


    private static eCommonResponse OnRes_BuyPresentGoods(Ref_CmdResult cmdResult, BuyPresentGoodsRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        // Only one failure code is handled locally here; every other non-success code returns
        // NextExecute with no UI change in this callback.
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            //선물 구입 실패이면
            if (cmdResult == Ref_CmdResult.PRESENT_SHOP_BUY_FAILED)
            {
                // The failure message is shown, the gift writing popup is closed and the UI mode
                // switches to Friend_home with the window task option. PassThrough is then
                // returned because the failure has already been handled here.
                RsString.MsgBox(Ref_MessageBox.PresentShop_Buy_Failed);
                RsUIWindow.CloseWindow(RsUIMode.WindowPopupGiftWrite);
                RsUIMode.Begin(eRsUIMode.Friend_home, RsUIMode.eOption.useWindowTask);
                return eCommonResponse.PassThrough;
            }

            return eCommonResponse.NextExecute;
        }

        // User data is updated from the response before the success message and the popup close,
        // so anything drawn afterwards sees the new state.
        RsGlobalUserMgr.Get.MyData.UpdateByPresentGoods_Valrinor(res);

        //선물 구입 메세지
        RsString.MsgBox(Ref_MessageBox.PresentShop_Buy_Success);

        RsUIWindow.CloseWindow(RsUIMode.WindowPopupGiftWrite);

        return eCommonResponse.PassThrough;
    }

    //Google_Achievements에 stepType를 입력시 해당하는게 있으면 값을 넣어준다.
    public static void AddGoogleAchievement(Type_GoogleAchieveSteptype stepType, int numSteps = 1)
    {
        // One step type can map to several achievement rows; a null or empty list means there is
        // no matching achievement, and nothing is sent.
        List<ZenteDex.GameData.DBC_GoogleAchieveTable> Google_AchievementsData = RsNetGameData.Get.GetGoogleAchieveTable(stepType);

        //해당 업적이 있으면
        if (Google_AchievementsData != null && Google_AchievementsData.Count > 0)
        {
            //해당 업적 리스트를 전체 훓으면서 
            for (int i = 0; i < Google_AchievementsData.Count; i++)
            {
                // Null rows are skipped so one bad row does not stop the rest. For example, three
                // rows with the middle one null and numSteps 2 give two increment calls, each by
                // 2, using each row's googleAchiID_Live.
                ZenteDex.GameData.DBC_GoogleAchieveTable data = Google_AchievementsData[i];
                if (data == null)
                {
                    continue;
                }
                //해당 업적 리스트 카운트 증가
                RsPlatformMgr.Get.Google_Achievements_Increment(data.googleAchiID_Live, numSteps);
            }
        }
    }


    /// <summary>
    /// Unlike the present requests, this status request opens no wait window.
    /// </summary>
    public static IEnumerator _GetChatStatusReq()
    {
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            GetChatStatusReq req = new GetChatStatusReq();

            yield return RsNetwork.Get.RequestValrinor<GetChatStatusRes>(req, OnRes_GetChatStatusRes);
        }
    }
    /// <summary>
    /// On success the joinable flag always overwrites the value stored in RsSquareMgr, even when it
    /// is false. The notice is replaced only when the response carries one, so a null notice keeps
    /// the previous text.
    /// </summary>
    private static eCommonResponse OnRes_GetChatStatusRes(Ref_CmdResult cmdResult, GetChatStatusRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }
        //상태를 저장해둔다!!
        RsSquareMgr.Get.IsChatServerLive = res.isJoinable;
        //공지 수정!!
        if (res.notice != null)
        {
            RsUIMode.WindowSquareChatlist.notice = res.notice;
        }
        return eCommonResponse.PassThrough;
    }



    /// <summary>
    /// Shared failure mapper for the square channel callbacks. It returns PassThrough for four
    /// result codes after handling them locally and NextExecute for any other code, including
    /// SUCCESS if it were passed in.
    /// </summary>
    private static eCommonResponse GetSquareFailCommonResponse(Ref_CmdResult cmdResult)
    {
        //광장이 플레이어가 발견되지 않았을 경우.
        if (cmdResult == Ref_CmdResult.NOT_JOINED_PLAYER)
        {
            // Calls _ChannelJoin with 0 and false and reports the case through Fabric_Exception,
            // tagged with this method's name, so the event is recorded while the response is
            // consumed.
            RsSquareMgr.Get._ChannelJoin(0, false);
            RsUtil.Fabric_Exception("Ref_CmdResult.NOT_JOINED_PLAYER", "RsRequest.GetSquareFailCommonResponse");
            return eCommonResponse.PassThrough;
        }
        //채널이 꽉차 있을 경우.
        else if (cmdResult == Ref_CmdResult.CHANNEL_IS_FULL)
        {
            RsString.MsgBox(Ref_MessageBox.Suqare01_Not_Enter_UserFull);
            return eCommonResponse.PassThrough;
        }
        else if (cmdResult == Ref_CmdResult.ALREADY_CHECK_IN_OBJECT)
        {
            // The character is reset to the stand01 animation only when a unique room character
            // handler exists; without one, the code is still consumed with no further action.
            if (RsObjectHandler.UniqueRoomCharHandler != null)
            {
                RsObjectHandler.UniqueRoomCharHandler.SettingStartAnimInfo(Ref_AnimationLists.stand01);
            }
            return eCommonResponse.PassThrough;
        }
        else if (cmdResult == Ref_CmdResult.ALREADY_CHECK_OUT_OBJECT)
        {
            // This code is swallowed silently, with no message and no state change.
            return eCommonResponse.PassThrough;
        }
        return eCommonResponse.NextExecute;
    }
    /// <summary>
    /// Sends the position with no wait window; x and y go into locationX and locationY unchanged.
    /// </summary>
    public static IEnumerator _SyncLocationReq_new(int channelId, int x, int y)
    {
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            SyncLocation2Req req = new SyncLocation2Req();
            req.channelId = channelId;
            req.locationX = x;
            req.locationY = y;
            yield return RsNetwork.Get.RequestValrinor<SyncLocation2Res>(req, OnRes_SyncLocationRes_new);
        }
    }
    private static eCommonResponse OnRes_SyncLocationRes_new(Ref_CmdResult cmdResult, SyncLocation2Res res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            // A failure counts as an error only while the current field is the square; then it is
            // logged and returned as NextExecute. If ObjectManager.instance is null or the field
            // is anything else, the failure is dropped with PassThrough. The shared square mapper
            // is never used for this call.
            if (ObjectManager.instance != null && ObjectManager.instance.CurFieldType == FieldType.Square)
            {
                RsUtil.Fabric_Exception("OnRes_SyncLocationRes_new error", cmdResult.ToString());
            }
            else
            {
                return eCommonResponse.PassThrough;
            }
            return eCommonResponse.NextExecute;
        }
        return eCommonResponse.PassThrough;
    }
    /// <summary>
    /// Join and rejoin both use the eRsLock._ChannelJoinReq key for the wait window.
    /// </summary>
    public static IEnumerator _ChannelJoinReq_New(int channelId, int locX, int locY)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._ChannelJoinReq, true);
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            ChannelJoin2Req req = new ChannelJoin2Req();
            req.channelId = channelId;
            req.locationX = locX;
            req.locationY = locY;
            // Besides the nickname, the player's look and status go into properties as one JSON
            // string keyed by the user's ID; the dictionary is freshly created, so the Add below
            // cannot meet a duplicate key.
            req.nickname = RsGlobalUserMgr.Get.MyData.Profile.NickName;
            req.properties = new Dictionary<string, object>();
            Square_PlayerData PlayerData = new Square_PlayerData();
            PlayerData.avatar = RsGlobalUserMgr.Get.MyData.Char.GetGameFeedAvatar();
            PlayerData.title = RsGlobalUserMgr.Get.MyData.Profile.Title;
            PlayerData.level = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
            PlayerData.ProfileUrl = RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl;
            PlayerData.PerfumeItems = RsGlobalUserMgr.Get.MyData.Perfume.GetItemIDList();
            // isEquip mirrors the pet house flag. Pet ID and evolution level are filled only when
            // a pet is equipped and GetEquipPet returns non-null, so isEquip can be true while
            // those two fields keep their defaults.
            PlayerData.petInfo = new UserSimplePetInfo();
            PlayerData.petInfo.isEquip = RsGlobalUserMgr.Get.MyData.PetHouse.IsEquipPet;
            if (RsGlobalUserMgr.Get.MyData.PetHouse.IsEquipPet)
            {
                CDPet pet = RsGlobalUserMgr.Get.MyData.PetHouse.GetEquipPet();
                if (pet != null)
                {
                    PlayerData.petInfo.PetId = pet.PetId;
                    PlayerData.petInfo.EvolutionLv = pet.PetEvolutionStep;
                }
            }
            // The rejoin coroutine builds an identical payload the same way, so a change to one
            // should be mirrored in the other.
            string profileData = RsNetFunction.ToJson(PlayerData, false);
            req.properties.Add(RsGlobalUserMgr.Get.MyData.Profile.UserID, profileData);
            yield return RsNetwork.Get.RequestValrinor<ChannelJoin2Res>(req, OnRes_ChannelJoinRes_New);
        }
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._ChannelJoinReq, false);
    }
    /// <summary>
    /// On success the join response goes to Square_Change_New; failures go through the shared
    /// square mapper.
    /// </summary>
    private static eCommonResponse OnRes_ChannelJoinRes_New(Ref_CmdResult cmdResult, ChannelJoin2Res res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return GetSquareFailCommonResponse(cmdResult);
        }
        RsSquareMgr.Get.Square_Change_New(res);
        return eCommonResponse.PassThrough;
    }

    public static IEnumerator _ChannelReJoinReq_New(int channelId, int locX, int locY)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._ChannelJoinReq, true);
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            // Uses the same request fields and player payload as _ChannelJoinReq_New; only the
            // request and response types differ.
            ChannelRejoin2Req req = new ChannelRejoin2Req();
            req.channelId = channelId;
            req.locationX = locX;
            req.locationY = locY;
            req.nickname = RsGlobalUserMgr.Get.MyData.Profile.NickName;
            req.properties = new Dictionary<string, object>();
            Square_PlayerData PlayerData = new Square_PlayerData();
            PlayerData.avatar = RsGlobalUserMgr.Get.MyData.Char.GetGameFeedAvatar();
            PlayerData.title = RsGlobalUserMgr.Get.MyData.Profile.Title;
            PlayerData.level = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
            PlayerData.ProfileUrl = RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl;
            PlayerData.PerfumeItems = RsGlobalUserMgr.Get.MyData.Perfume.GetItemIDList();
            PlayerData.petInfo = new UserSimplePetInfo();
            PlayerData.petInfo.isEquip = RsGlobalUserMgr.Get.MyData.PetHouse.IsEquipPet;
            if (RsGlobalUserMgr.Get.MyData.PetHouse.IsEquipPet)
            {
                CDPet pet = RsGlobalUserMgr.Get.MyData.PetHouse.GetEquipPet();
                if (pet != null)
                {
                    PlayerData.petInfo.PetId = pet.PetId;
                    PlayerData.petInfo.EvolutionLv = pet.PetEvolutionStep;
                }
            }
            string profileData = RsNetFunction.ToJson(PlayerData, false);
            req.properties.Add(RsGlobalUserMgr.Get.MyData.Profile.UserID, profileData);
            yield return RsNetwork.Get.RequestValrinor<ChannelRejoin2Res>(req, OnRes_ChannelReJoinRes_New);
        }
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._ChannelJoinReq, false);
    }
    private static eCommonResponse OnRes_ChannelReJoinRes_New(Ref_CmdResult cmdResult, ChannelRejoin2Res res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return GetSquareFailCommonResponse(cmdResult);
        }
        // The rejoin response and a fresh ChannelJoin2Res are passed to RsNetFunction.CopyTo, and
        // that ChannelJoin2Res is then given to Square_Change_New. Square setup after a rejoin
        // therefore runs through the same method as a first join.
        ChannelJoin2Res ReJoinRes = new ChannelJoin2Res();

        RsNetFunction.CopyTo(ReJoinRes, res);

        RsSquareMgr.Get.Square_Change_New(ReJoinRes);

        return eCommonResponse.PassThrough;
    }
    /// <summary>
    /// bNextMyHome defaults to true and only selects which callback handles the reply; the request
    /// sent is the same either way.
    /// </summary>
    public static IEnumerator _ChannelLeaveReq_New(int channelId, bool bNextMyHome = true)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._ChannelLeaveReq, true);
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            ChannelLeave2Req req = new ChannelLeave2Req();
            req.channelId = channelId;
            if (bNextMyHome)
            {
                yield return RsNetwork.Get.RequestValrinor<ChannelLeave2Res>(req, OnRes_ChannelLeaveRes_New);
            }
            else
            {
                yield return RsNetwork.Get.RequestValrinor<ChannelLeave2Res>(req, OnRes_ChannelLeaveResUSerVisit_New);
            }
        }
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._ChannelLeaveReq, false);
    }
    /// <summary>
    /// With bNextMyHome true, a successful leave is followed by GoMyHome.
    /// </summary>
    private static eCommonResponse OnRes_ChannelLeaveRes_New(Ref_CmdResult cmdResult, ChannelLeave2Res res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return GetSquareFailCommonResponse(cmdResult);
        }
        RsSquareMgr.Get.GoMyHome();

        return eCommonResponse.PassThrough;
    }
    /// <summary>
    /// With bNextMyHome false, a successful leave changes nothing here; only failures get handling,
    /// through the shared mapper.
    /// </summary>
    private static eCommonResponse OnRes_ChannelLeaveResUSerVisit_New(Ref_CmdResult cmdResult, ChannelLeave2Res res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return GetSquareFailCommonResponse(cmdResult);
        }
        return eCommonResponse.PassThrough;
    }
    /// <summary>
    /// objectId means different things depending on type: it becomes objectId for CheckIn and
    /// CheckOut and emotionId for Emotion. For any other type it is ignored, and targetPlayerId is
    /// ignored unless type is Emotion.
    /// </summary>
    public static IEnumerator _SendActionReq_New(int channelId, TileCoord coord, SendActionType type, string objectId, string movepath, string targetPlayerId)
    {
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            SendAction2Req req = new SendAction2Req();
            // The location object is created when the new request does not already have one, so
            // the coordinate and path assignments below never write through null.
            if (req.location == null)
            {
                req.location = new Location2();
            }
            req.channelId = channelId;
            req.location.locationX = coord.x;
            req.location.locationY = coord.y;
            // The action type is sent as the enum member's name, so SendActionType.CheckIn travels
            // as "CheckIn".
            req.type = type.ToString();
            if (type == SendActionType.CheckIn || type == SendActionType.CheckOut)
            {
                req.objectId = objectId;
            }
            else if (type == SendActionType.Emotion)
            {
                req.emotionId = objectId;
                req.targetPlayerId = targetPlayerId;
            }
            // movepath is set for every action type, not only for moves.
            req.location.path = movepath;
            yield return RsNetwork.Get.RequestValrinor<SendAction2Res>(req, OnRes_SendActionRes_New);
        }
    }
    private static eCommonResponse OnRes_SendActionRes_New(Ref_CmdResult cmdResult, SendAction2Res res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return GetSquareFailCommonResponse(cmdResult);
        }
        return eCommonResponse.PassThrough;
    }
    /// <summary>
    /// Opens its own wait window under eRsLock._GetChannelInfoReq; on success the whole response is
    /// passed to the channel info window.
    /// </summary>
    public static IEnumerator _GetChannelInfoReq_New(int channelId)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._GetChannelInfoReq, true);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            GetChannelInfo2Req req = new GetChannelInfo2Req();
            req.channelId = channelId;
            yield return RsNetwork.Get.RequestValrinor<GetChannelInfo2Res>(req, OnRes_GetChannelInfoRes_New);
        }
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._GetChannelInfoReq, false);
    }
    private static eCommonResponse OnRes_GetChannelInfoRes_New(Ref_CmdResult cmdResult, GetChannelInfo2Res res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return GetSquareFailCommonResponse(cmdResult);
        }
        RsUIMode.WindowChannelInfo.SetChannelInfo_New(res);
        return eCommonResponse.PassThrough;
    }
    public static IEnumerator _SendMessageReq_New(int channelId, SendMessageType type, string message)
    {
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            SendMessage2Req req = new SendMessage2Req();
            req.channelId = channelId;
            // As with actions, the message type travels as its enum name string.
            req.type = type.ToString();
            req.message = message;
            yield return RsNetwork.Get.RequestValrinor<SendMessage2Res>(req, OnRes_SendMessageRes_New);
        }
    }
    private static eCommonResponse OnRes_SendMessageRes_New(Ref_CmdResult cmdResult, SendMessage2Res res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return GetSquareFailCommonResponse(cmdResult);
        }
        return eCommonResponse.PassThrough;
    }
    /// <summary>
    /// The begin and end message IDs are sent unchanged as the range to fetch; no ordering check is
    /// made here.
    /// </summary>
    public static IEnumerator _GetMessageReq_New(int channelId, long nBeginID, long EndID)
    {
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            GetMessages2Req req = new GetMessages2Req();
            req.channelId = channelId;
            req.beginMessageId = nBeginID;
            req.endMessageId = EndID;
            yield return RsNetwork.Get.RequestValrinor<GetMessages2Res>(req, OnRes_GetMessageRes_New);
        }
    }
    private static eCommonResponse OnRes_GetMessageRes_New(Ref_CmdResult cmdResult, GetMessages2Res res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return GetSquareFailCommonResponse(cmdResult);
        }
        // A successful but null response is tolerated; otherwise its messges list is handed to
        // RsSquareMgr.AddMessage.
        if (res != null)
        {
            RsSquareMgr.Get.AddMessage(res.messges);
        }
        return eCommonResponse.PassThrough;
    }
    /// <summary>
    /// Unlike join, value is stored as is under the user's ID, so the caller must supply the
    /// finished property string; only x and y are taken from coord.
    /// </summary>
    public static IEnumerator _ModifyPlayer2Req(int channelId, TileCoord coord, string value)
    {
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            ModifyPlayer2Req req = new ModifyPlayer2Req();
            req.channelId = channelId;
            req.locationX = coord.x;
            req.locationY = coord.y;
            req.nickname = RsGlobalUserMgr.Get.MyData.Profile.NickName;
            req.properties = new Dictionary<string, object>();
            req.properties.Add(RsGlobalUserMgr.Get.MyData.Profile.UserID, value);
            yield return RsNetwork.Get.RequestValrinor<ModifyPlayer2Res>(req, OnRes_ModifyPlayer2Res);
        }
    }
    private static eCommonResponse OnRes_ModifyPlayer2Res(Ref_CmdResult cmdResult, ModifyPlayer2Res res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return GetSquareFailCommonResponse(cmdResult);
        }
        return eCommonResponse.PassThrough;
    }


    #region 데일리 미션
    //데일리 미션갱신.
    #region 미션 진행 상황이 바뀌었을때.
    //미션창을 연다에 의해서가 아닌 다른 부분에서 미션진행 상황이 바뀌었을 경우 데일리 미션 정보를 갱신한다.
    public static void Do_RefreshDailyMission()
    {
        //미션창이 열려 있다면.
        if(RsUIMode.WindowDailyMissionMain != null && RsUIMode.WindowDailyMissionMain.IsShowWindow)
        {
            // When the mission window is open, the UI mode is first switched back to Room with the
            // window task option.
            RsUIMode.Begin(eRsUIMode.Room, RsUIMode.eOption.useWindowTask);
        }
        // Returns without doing anything when user data or its level info is missing, or when the
        // mission window still reports itself shown after the mode switch above.
        if (RsGlobalUserMgr.Get.MyData == null || RsGlobalUserMgr.Get.MyData.LevelInfo == null || (RsUIMode.WindowDailyMissionMain != null && RsUIMode.WindowDailyMissionMain.IsShowWindow))
        {
            return;
        }
        // The level check is inclusive: with a threshold of 10, a level 10 user gets the icon flag
        // and the request, while a level 9 user gets neither. The request runs through RsTask with
        // isFirstCreate true, so its callback initializes data without touching the window.
        if (RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel >= RsServerConstants.Get.MISSIONBOARD_FIRST_CREATE_LEVEL)
        {
            //데일리 미션 아이콘 완성~!
            RsGlobalUserMgr.Get.MyData.DailyMissionIconShow = true;
            //생성과 동시에 보여 줄정보를 채웁니다.
            RsTask.Get.Request(_GetDailyMission(true));
        }
    }
    #endregion

    public static IEnumerator _GetDailyMission(bool isFirstCreate = false)
    {
        if(RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            GetTodayMissionReq req = new GetTodayMissionReq();
            // isFirstCreate only picks the callback; both branches send the same empty
            // GetTodayMissionReq.
            if (!isFirstCreate)
            {
                yield return RsNetwork.Get.RequestValrinor<GetTodayMissionRes>(req, OnResGetDailyMission_Valrinor);
            }
            else
            {
                yield return RsNetwork.Get.RequestValrinor<GetTodayMissionRes>(req, OnResGetFirstDailyMission_Valrinor);
            }
        }
    }
    /// <summary>
    /// First-create path: mission data is initialized from the response, and no window refresh
    /// follows.
    /// </summary>
    static eCommonResponse OnResGetFirstDailyMission_Valrinor(Ref_CmdResult cmdResult, GetTodayMissionRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }
        CDDailyMissionMain.Get.DataInit(data.userDailyMissionInfo,true);
        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Makes the same DataInit call as the first-create path, then refreshes the mission window.
    /// That window is used without a null check here.
    /// </summary>
    static eCommonResponse OnResGetDailyMission_Valrinor(Ref_CmdResult cmdResult,GetTodayMissionRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }
        CDDailyMissionMain.Get.DataInit(data.userDailyMissionInfo, true);
        RsUIMode.WindowDailyMissionMain.Refresh(); 
        return eCommonResponse.PassThrough;
    }

    #region 하루 모두 끝냈을때 보상 받기.
    public static IEnumerator _GetDailyMission_TotalReward()
    {
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            ReceiveCompleteMissionRewardReq req = new ReceiveCompleteMissionRewardReq();
            // Uses whatever mission time CDDailyMissionMain holds when the coroutine runs; the
            // result window opens only on success.
            req.missionTime = CDDailyMissionMain.Get.mainMissionTime;
            yield return RsNetwork.Get.RequestValrinor<ReceiveCompleteMissionRewardRes>(req, OnResGetDailyMissionTotalReward_Valrinor);
        }
    }
    static eCommonResponse OnResGetDailyMissionTotalReward_Valrinor(Ref_CmdResult cmdResult, ReceiveCompleteMissionRewardRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }
        RsUIMode.WindowDailyMissionResult.ShowMissionResultWindow(data);
        return eCommonResponse.PassThrough;
    }
    #endregion
    #region 각 미션을 성공 후 보상 받기.
    /// <summary>
    /// The caller supplies both the mission ID and the mission time, unlike the total reward
    /// request, which reads the time from CDDailyMissionMain.
    /// </summary>
    public static IEnumerator _GetDailyMission_EachReward(int missionId,long missionTime)
    {
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            ReceiveEachMissionRewardReq req = new ReceiveEachMissionRewardReq();
            req.missionTime = missionTime;
            req.missionId = missionId;
            yield return RsNetwork.Get.RequestValrinor<ReceiveEachMissionRewardRes>(req, OnResGetDailyMissionEachReward_Valrinor);
        }
    }

    static eCommonResponse OnResGetDailyMissionEachReward_Valrinor(Ref_CmdResult cmdResult, ReceiveEachMissionRewardRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }
        // The reward is stored first. The window then plays its reward action and updates the slot
        // for the mission ID carried in the response, not the ID that was sent.
        CDDailyMissionMain.Get.SetMissionEachReward(data);
        RsUIMode.WindowDailyMissionMain.PlayRewardAction();
        RsUIMode.WindowDailyMissionMain.EventExecuteSlotStateChange(data.missionId);

        return eCommonResponse.PassThrough;
    }
    #endregion
    #endregion

}
