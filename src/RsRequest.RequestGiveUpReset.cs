/*
 * Sends the request-board and request-market calls to the server as coroutines, then applies the
 * replies to the client's cached request, market and user data and to the open request windows.
 * Each coroutine shows the packet wait window, yields on one request (through the Valrinor path or
 * the older Request path) and hides the window again. A matching handler does the work: it returns
 * PassThrough for results it has dealt with and NextExecute for the rest. Some flows pass results
 * through static state shared by the class: handlers set IsRefreshedGameData or
 * IsAlreadyCompleteRequest and read CurrentFriendData or CurrentUserRequestId. Because the
 * coroutine checks those flags after the yield, it relies on the handler having run by then. When
 * a flag is set, a GetMyRequests call refreshes the lists before a notice is shown, and the flag
 * is cleared afterwards.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public static partial class RsRequest
{
    /// <summary>
    /// Handles the reply to a cancel-user-player-request call. REFRESHED_GAME_DATA, LEAVED_PLAYER
    /// and SOCIAL_ALREADY_COMPLETE_REQUEST only raise a static flag and stop, which leaves the
    /// reaction to whoever yielded on the call. On SUCCESS the request is dropped from the cache,
    /// the main window is refreshed and the returned money is applied. Any other result returns
    /// NextExecute.
    /// </summary>
    private static eCommonResponse OnRes_CancelUserPlayerRequest_Valrinor(Ref_CmdResult cmdResult, CancelUserPlayerRequestRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.REFRESHED_GAME_DATA)
        {
            IsRefreshedGameData = true;
            return eCommonResponse.PassThrough;
        }
        if (cmdResult == Ref_CmdResult.LEAVED_PLAYER)
        {
            IsAlreadyCompleteRequest = true;
            return eCommonResponse.PassThrough;
        }
        if (cmdResult == Ref_CmdResult.SOCIAL_ALREADY_COMPLETE_REQUEST)
        {
            IsAlreadyCompleteRequest = true;
            return eCommonResponse.PassThrough;
        }
        if (cmdResult == Ref_CmdResult.SOCIAL_ALREADY_COMPLETE_REQUEST || cmdResult == Ref_CmdResult.SUCCESS)
        {
            // The request to drop is identified by CurrentUserRequestId, static state shared by
            // the class, and not by anything in the reply. It must still hold the cancelled
            // request's id when this reply arrives.
            CDRequest.Get.RemoveValrinorMyRequest(CurrentUserRequestId);
            RsUIMode.WindowRequestMain.UpdateByRequestAccept();
            if (cmdResult == Ref_CmdResult.SUCCESS)
            {
                RsGlobalUserMgr.Get.MyData.Profile.SetByDB(data.money);
            }
            if (cmdResult == Ref_CmdResult.SOCIAL_ALREADY_COMPLETE_REQUEST)
            {
                RsString.MsgBox(Ref_MessageBox.Request_Failed_Already_Done);
            }
            // Called last, after the cache and profile have changed, as in the other success paths
            // of this class.
            RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
            return eCommonResponse.PassThrough;
        }
        else
        {
            return eCommonResponse.NextExecute;
        }
    }

    /// <summary>
    /// Shows a requester's profile from the request window. If the local user has blocked the
    /// requester, a message is shown and nothing is sent. If the requester has blocked the local
    /// user, the request is treated as already completed and no profile call is made. Otherwise the
    /// profile is fetched, and its handler may also mark the request complete. The wait window is
    /// closed on every path, including network kinds where nothing is sent.
    /// </summary>
    public static IEnumerator _GetProfile_RequestInfo(RsUILayoutRequestFriendSlot.RequestFriendSlotData FriendData)  // 요청창 에서 요청정보 프로필 보여주기
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            if (CDFriend.Get.IsBlockValrinorFriend(FriendData.cdRequestItem.valrinorFriendInfo.briefProfile.playerId))
            {
                RsString.MsgBox(Ref_MessageBox.Block_User_Profile_Failed);
            }
            else if (CDFriend.Get.IsBlockerValrinorFriend(FriendData.cdRequestItem.valrinorFriendInfo.briefProfile.playerId))
            {
                IsAlreadyCompleteRequest = true;
            }
            else
            {
                // Stored before the call because OnRes_GetProfile_RequestInfo_Valrinor reads it to
                // fill the info window. The reply itself does not carry the request item.
                CurrentFriendData = FriendData;

                var req = new GetProfileReq();
                req.targetPlayerId = FriendData.cdRequestItem.valrinorFriendInfo.briefProfile.playerId;
                yield return RsNetwork.Get.RequestValrinor<GetProfileRes>(req, OnRes_GetProfile_RequestInfo_Valrinor, 0f, true, 0f, true, true);
            }

            // Set either by the blocker check above or by the profile handler on LEAVED_PLAYER.
            if (IsAlreadyCompleteRequest)
            {
                var refreshreq = new GetMyRequestsReq();
                yield return RsNetwork.Get.RequestValrinor<GetMyRequestsRes>(refreshreq, OnRes_GetMyRequests_Valrinor, 0f, true, 0f, true, true);
                // Checked again once the refresh reply has been handled, so the already-done
                // notice appears only if the flag is still set at that point.
                if (IsAlreadyCompleteRequest)
                {
                    RsString.MsgBox(Ref_MessageBox.Request_Failed_Already_Done);
                    RsUIMode.WindowRequestMain.UpdateByRequestAccept();
                }
                // Cleared on every path through this block, so a later call does not start with a
                // stale flag.
                IsAlreadyCompleteRequest = false;
            }
        }
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
    }
    /// <summary>
    /// LEAVED_PLAYER marks the request complete for _GetProfile_RequestInfo to pick up after its
    /// yield. On SUCCESS the info window is filled from CurrentFriendData plus the returned profile
    /// and equipped dressroom items.
    /// </summary>
    private static eCommonResponse OnRes_GetProfile_RequestInfo_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, GetProfileRes data, System.EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.LEAVED_PLAYER)
        {
            IsAlreadyCompleteRequest = true;
            return eCommonResponse.PassThrough;
        }
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }
        RsUIMode.WindowRequestInfo.SetRequestInfoByFriend(CurrentFriendData, data.profile, data.equipedDressroomItems);
        return eCommonResponse.PassThrough;
    }
    

    

    /// <summary>
    /// Gives up one request through the older Request path, keyed by type and unique key. Unlike
    /// most coroutines here, it does not check RsNetwork.Kind.
    /// </summary>
    public static IEnumerator _GiveUp_Request(eRequestType RequestType, long RequestUniqueKey)  // 요청 포기 하기
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

        REQ_REQUEST_GIVEUP req = new REQ_REQUEST_GIVEUP();
        req.RequestType = RequestType;
        req.RequestUniqueKey = RequestUniqueKey;
        yield return RsNetwork.Get.Request<RES_REQUEST_GIVEUP>(req, Res_RequestGiveUp);

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
    }
    public static eCommonResponse Res_RequestGiveUp(Ref_CmdResult cmdResult, RES_REQUEST_GIVEUP res, System.EventArgs args)
    {
        // Connection failures and timeouts end here with PassThrough and leave all cached data
        // untouched.
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }
        // Profile first, then inventory (with the post box and equipped items passed along), then
        // LateUpdateInfo, so the last step runs on the updated user data.
        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.Profile);
        RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(res.InventoryModifiedInfo, RsGlobalUserMgr.Get.MyData.PostBox, RsGlobalUserMgr.Get.MyData.Char.EquipItems);
        RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

        // The reply names the removed item by type and key and supplies the item to add in its
        // place. Both changes are applied before the main window is refreshed.
        CDRequest.Get.RemoveRequestItem(res.Remove_RequestType, res.Remove_RequestUniqueKey);
        CDRequest.Get.AddNewRequestItem(res.AddRequestItem, res.AddFriendInfo);

        RsUIMode.WindowRequestMain.UpdateByRequestAccept();

        // The already-done notice is limited to requests of type Me whose reply has IsAlreadyDone
        // set. The cache and window are updated either way.
        if (res.Remove_RequestType == eRequestType.Me && res.IsAlreadyDone == true)
        {
            RsString.MsgBox(Ref_MessageBox.Request_Failed_Already_Done);
        }
        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Gives up all of the local user's requests in one Valrinor call. Other network kinds only
    /// open and close the wait window.
    /// </summary>
    public static IEnumerator _GiveUpAllRequest_Valrinor()
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            var req = new GiveUpAllRequestReq();
            yield return RsNetwork.Get.RequestValrinor<GiveUpAllRequestRes>(req, OnRes_GiveUpAllRequest_Valrinor, 0f, true, 0f, true, true);
            // Set by OnRes_GiveUpAllRequest_Valrinor when the server answers REFRESHED_GAME_DATA. In
            // that case the lists are fetched again before the daily reset notice is shown.
            if (IsRefreshedGameData)
            {
                var refreshreq = new GetMyRequestsReq();
                yield return RsNetwork.Get.RequestValrinor<GetMyRequestsRes>(refreshreq, OnRes_GetMyRequests_Valrinor, 0f, true, 0f, true, true);
                if (IsRefreshedGameData)
                {
                    RsString.MsgBox(Ref_MessageBox.Request_Daily_Reset);
                }
                // Cleared whether or not the notice was shown, so the next call starts without it.
                IsRefreshedGameData = false;
            }
        }
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
    }
    /// <summary>
    /// REFRESHED_GAME_DATA only sets the flag for the coroutine. On SUCCESS with a reply, the three
    /// request lists are replaced, the main list is rebuilt and the info window is forced closed. A
    /// null reply skips all of that but still runs LateUpdateInfo.
    /// </summary>
    private static eCommonResponse OnRes_GiveUpAllRequest_Valrinor(Ref_CmdResult cmdResult, GiveUpAllRequestRes data, System.EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.REFRESHED_GAME_DATA)
        {
            IsRefreshedGameData = true;
            return eCommonResponse.PassThrough;
        }
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;
        if (data != null)
        {
            var orgRequestDataList = new List<CDRequestItem>();

            // Square detection is false when ObjectManager.instance is null, so no snapshot is
            // taken without a loaded field.
            bool IsSquare = (ObjectManager.instance != null ? (ObjectManager.instance.CurFieldType == FieldType.Square) : false);
            if (IsSquare)
            {
                // Snapshot of the square requests, taken before SetValrinorMyRequests overwrites the
                // request data.
                orgRequestDataList = CDRequest.Get.GetSquareRequests();
            }

            CDRequest.Get.SetValrinorMyRequests(data.myRequests, data.friendRequests, data.npcRequests);
            if (IsSquare)
            {
                // Only in the square, and only after the new lists are in place, is the snapshot
                // handed back through the overload that takes a list.
                CDRequest.Get.GetSquareRequests(orgRequestDataList);
            }

            // Passes false here, while the reset handlers pass true after replacing the same
            // lists.
            RsUIMode.WindowRequestMain.SetByUpdateList(false);
            RsUIMode.WindowRequestInfo.CloseWindowForce();  // 요청창에 포기 모두 하고 나면 리프레시 해주고 요청창 선택창 꺼주기
        }
        RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
        return eCommonResponse.PassThrough;
    }
    /// <summary>
    /// Skips a request's wait. On Valrinor, NPC requests are reset by id, and friend requests by id
    /// together with the useCash choice. An item whose request object is null, or whose type is
    /// neither, sends nothing. Other network kinds send the older pass-wait-time request keyed by
    /// type and unique key, which ignores useCash. The wait window is closed on every path.
    /// </summary>
    public static IEnumerator _Reset_Request(CDRequestItem cdRequestItem, bool useCash = true)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            if (cdRequestItem.RequestType == eRequestType.Npc)
            {
                if (cdRequestItem.NpcRequest == null) { }
                else
                {
                    var req = new ResetUserNpcRequestReq();
                    req.requestId = cdRequestItem.NpcRequest.id;
                    yield return RsNetwork.Get.RequestValrinor<ResetUserNpcRequestRes>(req, OnRes_ResetUserNpcRequest_Valrinor, 0f, true, 0f, true, true);
                }
            }
            else if (cdRequestItem.RequestType == eRequestType.Friend)
            {
                if (cdRequestItem.UserRequest == null) { }
                else
                {
                    var req = new ResetUserPlayerRequestReq();
                    req.requestId = cdRequestItem.UserRequest.id;
                    req.useCash = useCash;
                    // In the square, the other players in the channel are sent so the server can
                    // reply with their requests. These are applied in
                    // OnRes_ResetUserPlayerRequest_Valrinor.
                    bool IsSquare = (ObjectManager.instance != null ? (ObjectManager.instance.CurFieldType == FieldType.Square) : false);
                    if (IsSquare)
                    {
                        req.squarePlayerIds = new List<string>();
                        // Without a square manager or channel list, the request still carries an
                        // empty list rather than null.
                        if (RsSquareMgr.Get != null && RsSquareMgr.Get.ChannelPlayerInfos != null)
                        {
                            foreach (string playerid in RsSquareMgr.Get.ChannelPlayerInfos.Keys)
                            {
                                // The local user's own id is left out of the list.
                                if (playerid != RsNetwork.Get.UserID)
                                {
                                    req.squarePlayerIds.Add(playerid);
                                }
                            }
                        }
                    }
                    yield return RsNetwork.Get.RequestValrinor<ResetUserPlayerRequestRes>(req, OnRes_ResetUserPlayerRequest_Valrinor, 0f, true, 0f, true, true);
                }
            }
        }
        else
        {
            var req = new REQ_REQUEST_PASS_WAIT_TIME();
            req.RequestType = cdRequestItem.RequestType;
            req.RequestUniqueKey = cdRequestItem.UniqueKey;
            yield return RsNetwork.Get.Request<RES_REQUEST_PASS_WAIT_TIME>(req, Res_RequestPassWaitTime);
        }
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
    }
    /// <summary>
    /// NOT_ENOUGH_PRICE shows the cash shortage box and SOCIAL_NOT_FOUND_NEW_REQUEST shows the
    /// pass-failed box; both return PassThrough without changing any data. On SUCCESS the money and
    /// all three request lists are taken from the reply.
    /// </summary>
    private static eCommonResponse OnRes_ResetUserNpcRequest_Valrinor(Ref_CmdResult cmdResult, ResetUserNpcRequestRes data, System.EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.NOT_ENOUGH_PRICE)
        {
            RsUtil.ShowNotEnoughValueMsgBox(Ref_PriceType.CASH);
            return eCommonResponse.PassThrough;
        }
        if (cmdResult == Ref_CmdResult.SOCIAL_NOT_FOUND_NEW_REQUEST)
        {
            RsString.MsgBox(Ref_MessageBox.Request_Pass_Failed);
            return eCommonResponse.PassThrough;
        }
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;
        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(data.money);
        CDRequest.Get.SetValrinorMyRequests(data.myRequests, data.friendRequests, data.npcRequests);
        RsUIMode.WindowRequestMain.SetByUpdateList(true);
        RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
        return eCommonResponse.PassThrough;
    }
    /// <summary>
    /// Handles results the same way as the NPC reset handler, with one extra step on SUCCESS: the
    /// square players and their requests from the reply are also stored, answering the
    /// squarePlayerIds sent by _Reset_Request.
    /// </summary>
    private static eCommonResponse OnRes_ResetUserPlayerRequest_Valrinor(Ref_CmdResult cmdResult, ResetUserPlayerRequestRes data, System.EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.NOT_ENOUGH_PRICE)
        {
            RsUtil.ShowNotEnoughValueMsgBox(Ref_PriceType.CASH);
            return eCommonResponse.PassThrough;
        }
        if (cmdResult == Ref_CmdResult.SOCIAL_NOT_FOUND_NEW_REQUEST)
        {
            RsString.MsgBox(Ref_MessageBox.Request_Pass_Failed);
            return eCommonResponse.PassThrough;
        }
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;
        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(data.money);
        CDRequest.Get.SetValrinorMyRequests(data.myRequests, data.friendRequests, data.npcRequests);       
        CDRequest.Get.SetValrinorSquareRequests(data.squarePlayerInfo, data.squarePlayerRequests);
        RsUIMode.WindowRequestMain.SetByUpdateList(true);
        RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
        return eCommonResponse.PassThrough;
    }
    /// <summary>
    /// Handles the older pass-wait-time reply. After the profile update, the item's wait is passed.
    /// When IsPassRequest is false, the item is removed and the pass-failed box is shown. The list,
    /// scroll and animation object are refreshed last on every successful reply.
    /// </summary>
    public static eCommonResponse Res_RequestPassWaitTime(Ref_CmdResult cmdResult, RES_REQUEST_PASS_WAIT_TIME res, System.EventArgs args)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }
        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.Profile);

        CDRequest.Get.PassWaitTimeRequest(res.Update_RequestType, res.Update_RequestUniqueKey);
        if (res.AddRequestItem != null)  // 통행증으로 요청자에게 갔다면 요청도전자 정보 변경해주기
        {
            CDRequest.Get.RemoveRequestItem(res.Update_RequestType, res.Update_RequestUniqueKey);
            CDRequest.Get.AddNewRequestItem(res.AddRequestItem, res.AddFriendInfo);
        }
        if (!res.IsPassRequest)
        {
            CDRequest.Get.RemoveRequestItem(res.Update_RequestType, res.Update_RequestUniqueKey);
            RsString.MsgBox(Ref_MessageBox.Request_Pass_Failed);
        }

        RsUIMode.WindowRequestMain.SetRequestList();
        RsUIMode.WindowRequestMain.UpdateLayoutScroll(false);
        CDRequest.Get.ChangeAnimObject();
        return eCommonResponse.PassThrough;
    }
    

    /// <summary>
    /// Collects a finished request through the older Request path, keyed by type and unique key.
    /// </summary>
    public static IEnumerator _Receive_Request(eRequestType RequestType, long RequestUniqueKey)  // 요청 수령하기
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

        REQ_REQUEST_RECEIVE req = new REQ_REQUEST_RECEIVE();
        req.RequestType = RequestType;
        req.RequestUniqueKey = RequestUniqueKey;
        yield return RsNetwork.Get.Request<RES_REQUEST_RECEIVE>(req, Res_RequestReceive);

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
    }
    public static eCommonResponse Res_RequestReceive(Ref_CmdResult cmdResult, RES_REQUEST_RECEIVE res, System.EventArgs args)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(res.InventoryModifiedInfo, RsGlobalUserMgr.Get.MyData.PostBox, RsGlobalUserMgr.Get.MyData.Char.EquipItems);
        RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

        CDRequest.Get.RemoveRequestItem(res.Remove_RequestType, res.Remove_RequestUniqueKey);
        // When the inventory info reports IsAddPost, the mailbox notice is shown; by then the
        // request has already been removed from the cache.
        if (res.InventoryModifiedInfo.IsAddPost == true)
        {
            RsString.MsgBox(Ref_MessageBox.Store_Failed_SendTo_Mailbox);
        }

        RsUIMode.WindowRequestMain.UpdateByRequestAccept();

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Sends the share-time call for one user player request. Only the Valrinor kind sends
    /// anything.
    /// </summary>
    public static IEnumerator _SetShareTimeUserPlayerRequest(string requestId)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            var req = new SetShareTimeUserPlayerRequestReq();
            req.requestId = requestId;
            yield return RsNetwork.Get.RequestValrinor<SetShareTimeUserPlayerRequestRes>(req, OnRes_SetShareTimeUserPlayerRequest_Valrinor, 0f, true, 0f, true, true);
        }
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
    }
    private static eCommonResponse OnRes_SetShareTimeUserPlayerRequest_Valrinor(Ref_CmdResult cmdResult, SetShareTimeUserPlayerRequestRes data, System.EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        // Any failure is handed on with NextExecute and leaves the info window unchanged.
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;
        RsUIMode.WindowRequestInfo.UpdateByShareTimeLine();
        return eCommonResponse.PassThrough;
    }

    public static IEnumerator _Get_RecentRequestSaleSummary(int ItemId)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            var req = new GetRecentRequestSummaryReq();
            req.itemId = ItemId;
            yield return RsNetwork.Get.RequestValrinor<GetRecentRequestSummaryRes>(req, OnRes_Get_RecentRequestSaleSummary, 0f, true, 0f, true, true);
        }
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
    }
    /// <summary>
    /// On failure, a price-fetch error box is shown. Its callback asks the ready window to request
    /// the summary again when the box reports result 0. NextExecute is returned either way.
    /// </summary>
    private static eCommonResponse OnRes_Get_RecentRequestSaleSummary(Ref_CmdResult cmdResult, GetRecentRequestSummaryRes data, System.EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            RsString.MsgBox(Ref_MessageBox.Market_GetPrice_Fail,
                (msgBox, result) =>
                {
                    if (result == 0)
                    {
                        RsUIMode.WindowRequestReady.RequestRecentRequestSaleSummary();
                    }
                }
                );
            return eCommonResponse.NextExecute;
        }
        // The popular price from the reply is cast to int before it is stored.
        CDRequestReady.Get.RecentRequestPrice = (int)data.popularPrice;
        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Fetches the current request-board hot time on the Valrinor kind. Other kinds only open and
    /// close the wait window.
    /// </summary>
    public static IEnumerator _GetRequestBoardHotTime()
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);
        // The wait window is already open during this half-second delay, before any request is
        // sent.
        yield return new WaitForSeconds(0.5f);
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            var req = new GetRequestBoardHotTimeReq();
            yield return RsNetwork.Get.RequestValrinor<GetRequestBoardHotTimeRes>(req, OnResGetRequestBoardHotTime_Valrinor, 0f, true, 0f, true, true);
        }
        else if (RsNetwork.Kind == eRsNetworkKind.Client)
        {
            
        }
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
    }

    private static eCommonResponse OnResGetRequestBoardHotTime_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, GetRequestBoardHotTimeRes res, System.EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        // A null reply on SUCCESS leaves the stored hot-time event as it was.
        if (res != null)
        {
            CDRequest.Get.SetValrinorEvent(res.currentHotTime);
        }
        return eCommonResponse.PassThrough;

    }

    // 요청 마켓
    public static IEnumerator _Get_Market_MyList()
    {
        // Opens the market. Valrinor fetches the user's sales, and other kinds fetch the older
        // market list. In both cases the handler, not this coroutine, shows the market window on
        // success.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            var req = new GetMySalesReq();
            yield return RsNetwork.Get.RequestValrinor<GetMySalesRes>(req, OnRes_GetMySales_Valrinor, 0f, true, 0f, true, true);
        }
        else
        {
            var req = new REQ_MARKET_MY_LIST();
            yield return RsNetwork.Get.Request<RES_MARKET_MY_LIST>(req, Res_MarketMyList);
        }
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
    }
    private static eCommonResponse OnRes_GetMySales_Valrinor(Ref_CmdResult cmdResult, GetMySalesRes data, System.EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        // Sales, the user's market slot id and the buyer profiles are all stored before the window
        // opens, so the window is built from the new data.
        CDMarket.Get.SetValrinorMySales(data.sales);
        CDMarket.Get.SetMyMarketSlotInfo(data.userMarketId);

        CDMarket.Get.SetMarketBuyerProfileInfo(data.salesProfileInfo);  // 구매자 정보들을 세팅
        RsUIMode.WindowMarketMain.ShowMarketWindow();
        return eCommonResponse.PassThrough;
    }
    /// <summary>
    /// Older-path counterpart of OnRes_GetMySales_Valrinor. Connection errors return PassThrough
    /// without opening the window, and other failures return NextExecute. On success, the market
    /// info is stored and the market window is opened.
    /// </summary>
    public static eCommonResponse Res_MarketMyList(Ref_CmdResult cmdResult, RES_MARKET_MY_LIST res, System.EventArgs args)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        CDMarket.Get.SetMyMarketInfo(res.dbMarket);  // 구매 내역

        RsUIMode.WindowMarketMain.ShowMarketWindow();
        return eCommonResponse.PassThrough;
    }
}
