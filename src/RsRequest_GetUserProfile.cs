/*
 * Opens, and handles the server answers for, three flows: viewing another player's profile,
 * editing the local player's own profile (basic info and today's message), and changing a social
 * relation (follow, favorite, block). Each public coroutine shows the packet wait window, branches
 * on RsNetwork.Kind between the Valrinor requests and the other request types, yields the request
 * with a callback, then hides the window. The static fields CurrentPlayerId, CurrentEditState and
 * CurrentPlayerNickname carry context from a coroutine to its callbacks and message-box handlers,
 * so they must be set before the request is sent. The callbacks return PassThrough once a result
 * is handled here and NextExecute for result codes they leave unhandled.
 */
using UnityEngine;
using System.Collections;

using Newtonsoft.Json;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

/// <summary>
/// 2016.02.10  사용자 프로필
/// </summary>
public static partial class RsRequest
{

#region Field of User Profile
    /// <summary>
    /// On Valrinor, ids containing "npc" lead to a visit prompt instead of a profile request, and
    /// block relations show a message without any request. On the other network kind, only NickName
    /// is sent and playerId is not used, so callers on that path must pass a nickname.
    /// </summary>
    public static IEnumerator _GetUserProfile(string playerId, string NickName = null)
    {
        // The matching hide is at the end, after every branch; branches that only show a message
        // box never yield, so the wait window is hidden again in the same frame.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            // Contains is a case-sensitive substring test, so ids such as "npc_01" or "my_npc"
            // both take this branch, while "NPC_01" does not.
            if (playerId.Contains("npc"))
            {
                bool bSave = true;
                // When the player is already inside this NPC's home, nothing is prompted; the
                // FriendData null check keeps the id comparison from being reached without friend
                // data.
                if (ObjectManager.instance.isFriendHome && null != RsGlobalUserMgr.Get.FriendData && playerId == RsGlobalUserMgr.Get.FriendData.Friend_UserId)
                {
                    bSave = false;
                }
                if (bSave)
                {
                    // Res_NpcVisit receives no id, so it reads this field when the user answers
                    // and uses whatever value the field holds at that moment.
                    CurrentPlayerId = playerId;
                    RsString.MsgBox(Ref_MessageBox.Npc_Field_Visit_Ask, Res_NpcVisit, NickName);
                }
            }
            else if (CDFriend.Get.IsBlockValrinorFriend(playerId))
            {
                // This test runs before the blocker test, so when both are true this message is
                // the one shown; neither block case sends a request.
                RsString.MsgBox(Ref_MessageBox.Block_User_Profile_Failed);
            }
            else if (CDFriend.Get.IsBlockerValrinorFriend(playerId))
            {
                RsString.MsgBox(Ref_MessageBox.User_Profile_Cannot_Open);
            }
            else
            {
                GetFriendInfoReq req = new GetFriendInfoReq();
                req.objectPlayerId = playerId;
                // The logging below runs once this yield completes, whatever result code the
                // callback received.
                yield return RsNetwork.Get.RequestValrinor<GetFriendInfoRes>(req, OnRes_GetFriendProfile_Valrinor);

                // A recommended friend is logged as such even if it is also a friend; otherwise
                // only a cached entry with IsFriend set is logged, and any other player is not
                // logged.
                if (CDFriend.Get.IsRecommandFriend(playerId))
                    RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.socialAction_clickRecommandFriend);
                else
                {
                    var fInfo = CDFriend.Get.GetValrinorFriendInfo(playerId);
                    if (null != fInfo && fInfo.IsFriend)
                        RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.socialAction_clickFriendThumbnail);
                }
            }
        }
        else
        {
            REQ_GET_USER_PROFILE req = new REQ_GET_USER_PROFILE();
            req.UserName = NickName;
            yield return RsNetwork.Get.Request<RES_GET_USER_PROFILE>(req, Res_GetUserProfile);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
    }

    /// <summary>
    /// Any button other than Result_1 simply closes the prompt. The visit is started through RsTask
    /// with CurrentPlayerId, so it targets the id stored when the prompt opened unless something
    /// has overwritten the field since.
    /// </summary>
    private static void Res_NpcVisit(RsUIMessageBox msgBox, Type_MessageBoxResult result)
    {
        if (result != Type_MessageBoxResult.Result_1)
            return;
        RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.socialAction_clickGmThumbnail);

        RsTask.Get.Request(_User_Visit(CurrentPlayerId), false);
    }

    /// <summary>
    /// LEAVED_PLAYER and UNKNOWN_USER show the cannot-open message and are treated as handled;
    /// every other non-success code is returned as NextExecute without a message here.
    /// </summary>
    private static eCommonResponse OnRes_GetFriendProfile_Valrinor(Ref_CmdResult cmdResult, GetFriendInfoRes data, System.EventArgs args,
        Res_ValrinorSubInfo subInfo = null)
    {
        if (cmdResult == Ref_CmdResult.LEAVED_PLAYER || cmdResult == Ref_CmdResult.UNKNOWN_USER)
        {
            RsString.MsgBox(Ref_MessageBox.User_Profile_Cannot_Open);
            return eCommonResponse.PassThrough;
        }
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        ValrinorFriendInfo valrinorFInfo = new ValrinorFriendInfo(data.friendInfo);
        if (null != valrinorFInfo)
        {
            // The window receives the wrapped friend info together with the server's visit count
            // for today and the list of dressroom items the player has equipped.
            RsUIMode.WindowFriendProfile.ShowValrinorFriendProfileWindow(valrinorFInfo, data.todayVisitCount, data.equipedDressroomItems);
        }

        return eCommonResponse.PassThrough;
    }
    
    /// <summary>
    /// The three connection-failure codes return PassThrough without showing a message here; any
    /// other non-success code returns NextExecute. On success, res.friend is passed to the profile
    /// window as received.
    /// </summary>
    public static eCommonResponse Res_GetUserProfile(Ref_CmdResult cmdResult, RES_GET_USER_PROFILE res, System.EventArgs args)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }
        RsUIMode.WindowFriendProfile.ShowFriendProfileWindow(res.friend);

        return eCommonResponse.PassThrough;
    }

#endregion Field of User Profile
#region Field of User Profile Edit

    // 프로필 편집 : 기본 정보.
	public static IEnumerator _Edit_Info(int gender, System.DateTime birthday, bool showbirthday)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

        if(RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            // SetProfileReq carries every profile field, so the fields not being edited (nickname,
            // title, today's words) are filled from the cached MyData profile and sent with their
            // current values.
            SetProfileReq req = new SetProfileReq();
            req.nickname = RsGlobalUserMgr.Get.MyData.Profile.NickName;
            req.gender = gender;
            // Valrinor expects the birthday as a Unix timestamp; the other request type below
            // takes the DateTime unchanged.
            req.birthday = RsUtil.DateTimeToUnixTimeStamp(birthday);
            req.titleId = RsGlobalUserMgr.Get.MyData.Profile.TitleID;
            req.todayWords = RsGlobalUserMgr.Get.MyData.Profile.TodayMessage;
            req.showBirthDay = showbirthday;
            yield return RsNetwork.Get.RequestValrinor<SetProfileRes>(req, OnRes_SetProfile_Info_Valrinor);
        }
        else
        {
            REQ_PROFILE_EDIT_INFO req = new REQ_PROFILE_EDIT_INFO();
            req.gender = gender;
            req.birthday = birthday;
            req.showbirthday = showbirthday;
            yield return RsNetwork.Get.Request<RES_PROFILE_EDIT_INFO>(req, Res_EditInfo);
        }

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

    /// <summary>
    /// On success the cached profile is replaced wholesale from data.profile through SetByDB before
    /// the edit window is shown, so the window reads the server's values rather than the values
    /// that were sent.
    /// </summary>
    private static eCommonResponse OnRes_SetProfile_Info_Valrinor(Ref_CmdResult cmdResult, SetProfileRes data, System.EventArgs args,
        Res_ValrinorSubInfo subInfo = null)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(data.profile);

        RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Profile_Edit);

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Follows the same result-code rules as Res_GetUserProfile, then reloads the cached profile
    /// from res.dbProfile and shows the Profile_Edit window.
    /// </summary>
    public static eCommonResponse Res_EditInfo(Ref_CmdResult cmdResult, RES_PROFILE_EDIT_INFO res, System.EventArgs args)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.dbProfile);
        RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Profile_Edit);

        return eCommonResponse.PassThrough;
    }
    
    // 프로필 편집 : 오늘의 한마디.
	public static IEnumerator _Edit_TodayMessage(string EditTodayMessage)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

        if(RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            // Mirrors _Edit_Info, except that every field besides todayWords, including gender,
            // birthday and the show-birthday flag, is copied from the cached profile.
            SetProfileReq req = new SetProfileReq();
            req.nickname = RsGlobalUserMgr.Get.MyData.Profile.NickName;
            req.gender = RsGlobalUserMgr.Get.MyData.Profile.Gender;
            req.birthday = RsUtil.DateTimeToUnixTimeStamp(RsGlobalUserMgr.Get.MyData.Profile.Birthday);
            req.titleId = RsGlobalUserMgr.Get.MyData.Profile.TitleID;
            req.todayWords = EditTodayMessage;
            req.showBirthDay = RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday;
            yield return RsNetwork.Get.RequestValrinor<SetProfileRes>(req, OnRes_SetProfile_TodayWords_Valrinor);
        }
        else
        {
            REQ_PROFILE_EDIT_MESSAGE req = new REQ_PROFILE_EDIT_MESSAGE();
            req.EditTodayMessage = EditTodayMessage;
            yield return RsNetwork.Get.Request<RES_PROFILE_EDIT_MESSAGE>(req, Res_EditTodayMessage);
        }

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

    /// <summary>
    /// Differs from OnRes_SetProfile_Info_Valrinor only in the window it shows after reloading the
    /// profile.
    /// </summary>
    private static eCommonResponse OnRes_SetProfile_TodayWords_Valrinor(Ref_CmdResult cmdResult, SetProfileRes data, System.EventArgs args,
        Res_ValrinorSubInfo subInfo = null)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(data.profile);

        RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Profile_Message);

        return eCommonResponse.PassThrough;
    }

	public static eCommonResponse Res_EditTodayMessage(Ref_CmdResult cmdResult, RES_PROFILE_EDIT_MESSAGE res, System.EventArgs args)
	{
		if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
		{
			return eCommonResponse.PassThrough;
		}
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}

        // Unlike the Valrinor path, only TodayMessage is updated here, using the text echoed back
        // in the response instead of a full profile reload.
        RsGlobalUserMgr.Get.MyData.Profile.TodayMessage = res.EditTodayMessage;

		RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Profile_Message);

		return eCommonResponse.PassThrough;
	}
#endregion Field of User Profile

#region Field of Edit Friend
    /// <summary>
    /// The other network kind treats EditState as bit flags and sends it in one request, while
    /// Valrinor switches on exact values. On Valrinor a value matching no case sends nothing, but
    /// still updates SocialReadTime and toggles the wait window.
    /// </summary>
    public static IEnumerator _Edit_Friend(string FriendId, REQ_PROFILE_EDIT_FRIEND.eEditState EditState, string PlayerNickname = null)
    {
        // When this ends up false, nothing below runs: there is no wait window, no request and no
        // SocialReadTime update.
        bool IsAllowPacket = true;
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            // 1.요청유저의 팔로우카운트를 체크하는 조건을 넣지 않음 : Valrinor 서버에서 팔로우 확인하여 오류코드로 결과 전달함
            // 2.차단취소하며 팔로우추가일 경우는 팔로우 카운트 확인 하지 않음 : 차단취소시 팔로우는 해제되므로 카운트가 안늘어남
            IsAllowPacket = true;
        }
        else
        {
            // Flag test example: for AddFriend|RemoveBlock with a full follow list, the count
            // check fails, but the RemoveBlock bit skips the message, so the request is still
            // sent. The blocked-by test is an else-if, so it is only reached when the follow count
            // check passes.
            if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend)
            {
                // 팔로우 최대 체크
                if (!CDFriend.Get.IsEnoughFriendCount())
                {
                    // 예외) 차단취소하며 팔로우추가일 경우는 팔로우 카운트 확인 하지 않음
                    if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock) != REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock)
                    {
                        // 결과-시나리오 : 꼼지락 사용자 수가 차 있는데, 팔로우 추가
                        RsString.MsgBox(Ref_MessageBox.Friend_Cannot_Follow, null,
                                        RsServerConstants.Get.USER_FOLLOW_MAX);
                        // The limit shown in the message comes from RsServerConstants, so it
                        // matches the configured follow maximum.
                        IsAllowPacket = false;
                    }
                }
                else if(ZenteDex.GameContext.CDFriend.Get.IsBlockMeFriend(FriendId))
                {
                    // 결과-시나리오 : 차단 당한 사용자인데 팔로우 추가
                    RsString.MsgBox(Ref_MessageBox.Friend_Cannot_Follow_Blocked);
                    IsAllowPacket = false;
                }
            }
        }

        if (IsAllowPacket)
        {
            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);
            if (RsNetwork.Kind == eRsNetworkKind.Valrinor)//Valrinor
            {
                // Stored before any request because the Valrinor callbacks read these fields to
                // choose messages and targets; the nickname is only used by the combined
                // unblock-and-follow failure message.
                CurrentPlayerId = FriendId;
                CurrentEditState = EditState;
                CurrentPlayerNickname = PlayerNickname;

                switch (CurrentEditState)
                {
                    case REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend:     // 팔로우 추가.
                        {
                            FollowReq req = new FollowReq();
                            req.objectPlayerId = CurrentPlayerId;
                            yield return RsNetwork.Get.RequestValrinor<FollowRes>(req, OnRes_Follow_Valrinor);
                        }
                        break;
                    case REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend: // 팔로우 해제.
                        {
                            UnfollowReq req = new UnfollowReq();
                            req.objectPlayerId = CurrentPlayerId;
                            yield return RsNetwork.Get.RequestValrinor<UnfollowRes>(req, OnRes_Unfollow_Valrinor);
                        }
                        break;
                    case REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite:    // 즐겨찾기 추가.
                        {
                            SetFavoriteFollowingReq req = new SetFavoriteFollowingReq();
                            req.objectPlayerId = CurrentPlayerId;
                            req.addOrSubtract = true;
                            yield return RsNetwork.Get.RequestValrinor<SetFavoriteFollowingRes>(req, OnRes_SetFavorite_Valrinor);
                        }
                        break;
                    case REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite: // 즐겨찾기 해제.
                        {
                            SetFavoriteFollowingReq req = new SetFavoriteFollowingReq();
                            req.objectPlayerId = CurrentPlayerId;
                            req.addOrSubtract = false;
                            yield return RsNetwork.Get.RequestValrinor<SetFavoriteFollowingRes>(req, OnRes_SetFavorite_Valrinor);
                        }
                        break;
                    case REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock:       // 차단 추가.
                        {
                            BlockReq req = new BlockReq();
                            req.objectPlayerId = CurrentPlayerId;
                            yield return RsNetwork.Get.RequestValrinor<BlockRes>(req, OnRes_Block_Valrinor);
                        }
                        break;
                    case REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock:    // 차단 해제.
                        {
                            UnblockReq req = new UnblockReq();
                            req.objectPlayerId = CurrentPlayerId;
                            yield return RsNetwork.Get.RequestValrinor<UnblockRes>(req, OnRes_Unblock_Valrinor);
                        }
                        break;
                    case REQ_PROFILE_EDIT_FRIEND.eEditState.Block_AddFollow:   // 차단 해제 후 팔로우 추가(Remove Block + Add Follow).
                        {
                            UnblockReq unblockreq = new UnblockReq();
                            unblockreq.objectPlayerId = CurrentPlayerId;
                            // The unblock callback only refreshes state and shows no message. The
                            // single result message for this combined action comes from
                            // OnRes_Follow_Valrinor, which checks CurrentEditState to choose the
                            // combined-failure text.
                            yield return RsNetwork.Get.RequestValrinor<UnblockRes>(unblockreq, OnRes_Unblock_afterFollow_Valrinor);

                            // Sent after the unblock request completes, whatever its result code,
                            // because nothing between the two yields checks the unblock outcome.
                            FollowReq req = new FollowReq();
                            req.objectPlayerId = CurrentPlayerId;
                            yield return RsNetwork.Get.RequestValrinor<FollowRes>(req, OnRes_Follow_Valrinor);
                        }
                        break;
                }
            }
            else
            {
                // The whole flag value goes out in one request, so a combined edit is a single
                // round trip on this network kind.
                REQ_PROFILE_EDIT_FRIEND req = new REQ_PROFILE_EDIT_FRIEND();
                req.FriendId = FriendId;
                req.EditState = EditState;
                yield return RsNetwork.Get.Request<RES_PROFILE_EDIT_FRIEND>(req, Res_EditFriend);
            }
            
            // Stamped with the server-corrected current UTC time once the requests finish, whether
            // or not they succeeded.
            RsGlobalUserMgr.Get.MyData.SocialReadTime = RsUtil.DateTimeToUnixTimeStamp(RsNetwork.CalculateServerUtcNow);
            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
        }
    }

    /// <summary>
    /// LEAVED_PLAYER shows Cannot_Change, and other non-success codes are returned as NextExecute.
    /// With SUCCESS, data.success still separates a completed follow from one the server refused,
    /// and each refusal reason gets its own message.
    /// </summary>
    private static eCommonResponse OnRes_Follow_Valrinor(Ref_CmdResult cmdResult, FollowRes data, System.EventArgs args,
        Res_ValrinorSubInfo subInfo = null)
    {
        if (cmdResult == Ref_CmdResult.LEAVED_PLAYER)
        {
            RsString.MsgBox(Ref_MessageBox.Cannot_Change);
            return eCommonResponse.PassThrough;
        }
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        if (data.success)
        {
            // If the server reports NO_RELATION after a successful follow, the local copy is set
            // to FOLLOW before the update, so caches and windows show the new follow.
            if (data.friendInfo != null && data.friendInfo.socialInfo != null && data.friendInfo.socialInfo.relationType == ValrinorSocialEntity.RelationType.NO_RELATION)
            {
                data.friendInfo.socialInfo.relationType = ValrinorSocialEntity.RelationType.FOLLOW;
            }
            UpdateEditFriendValrinor(data.friendInfo);
            OnResEditFriendValrinorMessage(CurrentPlayerId, CurrentEditState);
        }
        else
        {
            // Reasons not listed here show no message, but the friend-home refresh below still
            // runs.
            switch (data.reason)
            {
                case FollowRes.ErrorReason.exceedFollowCount:                    
                    if (CurrentEditState == REQ_PROFILE_EDIT_FRIEND.eEditState.Block_AddFollow)
                    {
                        // Only the combined unblock-and-follow action uses this text, which names
                        // the player and the follow maximum.
                        RsString.MsgBox(Ref_MessageBox.Block_User_Unblock_Add_Friend_Failed, null, CurrentPlayerNickname, RsServerConstants.Get.USER_FOLLOW_MAX);
                    }
                    else
                    {
                        RsString.MsgBox(Ref_MessageBox.Friend_Cannot_Follow, null, RsServerConstants.Get.USER_FOLLOW_MAX);
                    }                    
                    break;
                case FollowRes.ErrorReason.alreadyBlocked:
                    // The player is removed from the friend-add search results only while that
                    // window is shown, so a refused player cannot be chosen again.
                    if(RsUIMode.WindowFriendAdd.IsShowWindow)
                        RsUIMode.WindowFriendAdd.RemoveSearchFriend(CurrentPlayerId);

                    RsString.MsgBox(Ref_MessageBox.Friend_Cannot_Follow_Blocked);
                    break;
                case FollowRes.ErrorReason.notExisted:
                    if (RsUIMode.WindowFriendAdd.IsShowWindow)
                        RsUIMode.WindowFriendAdd.RemoveSearchFriend(CurrentPlayerId);

                    RsString.MsgBox(Ref_MessageBox.Friend_Cannot_Follow_Deactivated);
                    break;
            }
        }

        // Runs after both the success and failure branches: when the home being viewed belongs to
        // this player, the visit is started again so the room reflects the current relation.
        if (null != data.friendInfo && 
            null != data.friendInfo.briefProfile && 
            ObjectManager.instance.isFriendHome && 
            RsGlobalUserMgr.Get.FriendData.Friend_UserId == data.friendInfo.briefProfile.playerId)
        {
            RsTask.Get.Request(_User_Visit(data.friendInfo.briefProfile.playerId), false);
        }

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Used only as the first step of Block_AddFollow; it refreshes with null and shows no message,
    /// leaving all messages to the follow callback.
    /// </summary>
    private static eCommonResponse OnRes_Unblock_afterFollow_Valrinor(Ref_CmdResult cmdResult, UnblockRes data, System.EventArgs args,
        Res_ValrinorSubInfo subInfo = null)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }
        UpdateEditFriendValrinor(null);
        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// After the refresh and message, it revisits the home when the visited user, taken from
    /// CDVisitInfo, is this player, and updates the square when the current field is the square.
    /// </summary>
    private static eCommonResponse OnRes_Unfollow_Valrinor(Ref_CmdResult cmdResult, UnfollowRes data, System.EventArgs args,
        Res_ValrinorSubInfo subInfo = null)
    {
        if (cmdResult == Ref_CmdResult.LEAVED_PLAYER)
        {
            RsString.MsgBox(Ref_MessageBox.Cannot_Change);
            return eCommonResponse.PassThrough;
        }
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        UpdateEditFriendValrinor(null);
        OnResEditFriendValrinorMessage(CurrentPlayerId, CurrentEditState);

        if(ObjectManager.instance.isFriendHome && CDVisitInfo.Get.UserID == CurrentPlayerId)
        {
            RsTask.Get.Request(_User_Visit(CurrentPlayerId), false);
        }

        if(ObjectManager.instance.CurFieldType == FieldType.Square)
        {
            RsSquareMgr.Get.UpdateFriendInfo(CurrentPlayerId);
        }
        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Both adding and removing a favorite share this callback; the message shown comes from
    /// CurrentEditState, not from the response.
    /// </summary>
    private static eCommonResponse OnRes_SetFavorite_Valrinor(Ref_CmdResult cmdResult, SetFavoriteFollowingRes data, System.EventArgs args,
        Res_ValrinorSubInfo subInfo = null)
    {
        if (cmdResult == Ref_CmdResult.LEAVED_PLAYER)
        {
            RsString.MsgBox(Ref_MessageBox.Cannot_Change);
            return eCommonResponse.PassThrough;
        }
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        UpdateEditFriendValrinor(null);
        OnResEditFriendValrinorMessage(CurrentPlayerId, CurrentEditState);

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// On a successful block, caches are refreshed and each open window that can list this player
    /// is updated, every step guarded by whether that window is shown. A refused block only has a
    /// message for exceedBlockCount.
    /// </summary>
    private static eCommonResponse OnRes_Block_Valrinor(Ref_CmdResult cmdResult, BlockRes data, System.EventArgs args,
        Res_ValrinorSubInfo subInfo = null)
    {
        if (cmdResult == Ref_CmdResult.LEAVED_PLAYER)
        {
            RsString.MsgBox(Ref_MessageBox.Cannot_Change);
            return eCommonResponse.PassThrough;
        }
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        if(data.success)
        {
            UpdateEditFriendValrinor(null);
            OnResEditFriendValrinorMessage(CurrentPlayerId, CurrentEditState);
            
            if(ObjectManager.instance.isFriendHome && 
               null != RsGlobalUserMgr.Get.FriendData && 
               RsGlobalUserMgr.Get.FriendData.Friend_UserId == CurrentPlayerId)
            {
                // The message box answer arrives later through Res_BlockFriendInFriendHome; the
                // window refreshes below run right away without waiting for it.
                RsString.MsgBox(Ref_MessageBox.Block_User_Visit_Failed, Res_BlockFriendInFriendHome);
            }

            if (RsUIMode.WindowFriendProfile.IsShowState)
            {
                // Showing the profile window again makes it pick up the new block state while it
                // is open.
                RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Profile_Friend);
            }

            if(RsUIMode.WindowRequestMain.IsShowWindow)
            {
                // The request info window is shown again first, then the blocked player's requests
                // are removed and the request animation object is updated.
                if (RsUIMode.WindowRequestInfo.IsShowState)
                    RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Request_Info);

                RsUIMode.WindowRequestMain.RemoveRequestByBlock(CurrentPlayerId);
                CDRequest.Get.ChangeAnimObject();
            }

            if(RsUIMode.WindowGuestBookMain.IsShowWindow)
            {
                RsUIMode.WindowGuestBookMain.OnRefresh();
            }

            if(RsUIMode.WindowGuestBookActivity.IsShowWindow)
            {
                RsUIMode.WindowGuestBookActivity.init();
            }

            if(RsUIMode.WindowTimelinePost.IsShowWindow)
            {
                RsUIMode.WindowTimelinePost.RefreshBlockUser(CurrentPlayerId);
            }

            if(RsUIMode.WindowTimelineMain.IsShowWindow)
            {
                RsUIMode.WindowTimelineMain.RefreshBlockUser(CurrentPlayerId);
            }

            if(RsUIMode.WindowFoodEatFriendList.IsShowWindow)
            {
                RsUIMode.WindowFoodEatFriendList.RefreshBlockUser(CurrentPlayerId);
            }
        }
        else
        {
            switch (data.reason)
            {
                case BlockRes.ErrorReason.exceedBlockCount:
                    RsString.MsgBox(Ref_MessageBox.Friend_Cannot_Block, null,
                                    RsServerConstants.Get.USER_BLOCK_MAX);
                    break;
            }
        }

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Only Result_1 leaves the blocked player's room for the local player's own room; any other
    /// answer keeps the player where they are.
    /// </summary>
    private static void Res_BlockFriendInFriendHome(RsUIMessageBox msgBox, Type_MessageBoxResult result)
    {
        if (result != Type_MessageBoxResult.Result_1)
            return;

        RsUIMode.WindowFriendRoomTop.OnMyRoom();
    }

#endregion Field of Edit Friend

}
