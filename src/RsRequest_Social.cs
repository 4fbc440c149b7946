/*
 * Sends social, profile-image and inventory-expansion requests and applies their responses to
 * cached player data and to any open windows. Each coroutine shows the packet wait window, sends
 * over the Valrinor or client protocol depending on RsNetwork.Kind, yields until the response
 * handler has run, and then hides the window. Handlers receive no context from their coroutine
 * except through shared static fields such as CurrentPlayerId, CurrentEditState,
 * CurrentPlayerNickname, IsSetMainProfileUrl, CurrentProfileIdx and the popup's CurrentSlotIdx.
 * Those fields must be set before the request is sent and must stay unchanged until the handler
 * reads them. Handlers return NextExecute for failure results they do not handle and PassThrough
 * once a result is handled.
 */
using System.Collections;

using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

public static partial class RsRequest
{
    #region edit friend

    #region valrinor

    /// <summary>
    /// Handles the Valrinor unblock response using CurrentPlayerId and CurrentEditState, which must
    /// already describe this unblock when the response arrives.
    /// </summary>
    private static eCommonResponse OnRes_Unblock_Valrinor(Ref_CmdResult cmdResult, UnblockRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        // This check runs before the generic success test, so a withdrawn-player result shows its
        // own message and returns PassThrough instead of NextExecute.
        if(cmdResult == Ref_CmdResult.LEAVED_PLAYER)
        {// 탈퇴 회원
            RsString.MsgBox(Ref_MessageBox.Cannot_Change);
            return eCommonResponse.PassThrough;
        }

        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        // No AddFriendInfo is passed, so the update runs with null and windows that take friend
        // info receive null.
        UpdateEditFriendValrinor();

        // The message comes after the caches and windows are updated, so the nickname lookup sees
        // the cache as it is after this edit.
        OnResEditFriendValrinorMessage(CurrentPlayerId, CurrentEditState);
        return eCommonResponse.PassThrough;
    }

   /// <summary>
   /// Applies one friend edit everywhere, first to the friend cache and profile window, then to
   /// each open window, then the square, and last the player's own data. AddFriendInfo is null
   /// unless a caller supplies it.
   /// </summary>
   private static void UpdateEditFriendValrinor(FriendInfo AddFriendInfo = null)
    {        
        // The returned flag tells whether the cache actually changed, and the friend window check
        // below uses it.
        bool IsChangeValrinorFriend = CDFriend.Get.UpdateByEditValrinorFriend(CurrentPlayerId, CurrentEditState, AddFriendInfo);
        RsUIMode.WindowFriendProfile.UpdateByEditFriend(CurrentPlayerId, CurrentEditState);

        if (RsUIMode.WindowFriend.IsShowWindow)
        {
            // Every edit state except AddFriend refreshes the friend list. AddFriend refreshes it
            // only when the cache reported a change, so a follow that changed nothing leaves the
            // list alone.
            if (CurrentEditState != REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend || IsChangeValrinorFriend)
                RsUIMode.WindowFriend.UpdateEditValrinorFriend(CurrentPlayerId, CurrentEditState, AddFriendInfo);
        }
            
        
        if (RsUIMode.WindowFriendAdd.IsShowWindow)
            RsUIMode.WindowFriendAdd.UpdateSearchFriendList(CurrentPlayerId, CurrentEditState);

        if (RsUIMode.WindowBlockFriend.IsShowWindow)
            RsUIMode.WindowBlockFriend.UpdateBlockFriendList(CurrentPlayerId);

        if (RsUIMode.WindowFriendRoomTop.IsShowWindow)
            RsUIMode.WindowFriendRoomTop.UpdateVisitFriendInfo_Valrinor(AddFriendInfo);

        // The square keeps its own friend data, and it is refreshed only while the current field
        // is the square.
        if(ObjectManager.instance.CurFieldType == FieldType.Square)        
            RsSquareMgr.Get.UpdateFriendInfo(CurrentPlayerId);        

        // This runs after every other refresh, so the player's own data is updated after all the
        // friend views above.
        RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
    }

    #region _FollowSocilFriend
    /// <summary>
    /// Follows a player on Valrinor only. On any other network kind, the wait window is just shown
    /// and then hidden without a request.
    /// </summary>
    public static IEnumerator _FollowSocilFriend(string PlayerId)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            // The handler and the follow-up code read these shared fields rather than the request,
            // so they are set before the request is sent.
            CurrentPlayerId = PlayerId;
            CurrentEditState = REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend;
            FollowReq req = new FollowReq();
            req.objectPlayerId = PlayerId;

            yield return RsNetwork.Get.RequestValrinor<FollowRes>(req, OnRes_FollowSocilFriend);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
    }
    private static eCommonResponse OnRes_FollowSocilFriend(Ref_CmdResult cmdResult, FollowRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        // A withdrawn player cannot be followed, so this result gets its own message and returns
        // PassThrough before the generic success test.
        if (cmdResult == Ref_CmdResult.LEAVED_PLAYER)
        {// 탈퇴 회원
            RsString.MsgBox(Ref_MessageBox.Friend_Cannot_Follow_Blocked);
            return eCommonResponse.PassThrough;
        }
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        // Common follow processing runs first, and the add-friend search slot is refreshed only
        // afterwards.
        OnRes_Follow_Valrinor(cmdResult, data, args, subInfo);

        // Data can be null even with a success result, so the slot refresh is guarded on both null
        // and the success flag.
        if (data != null && data.success)
        {
            RsUIMode.WindowFriendAdd.SetFriendSlotByplayerId(CurrentPlayerId);
        }

        return eCommonResponse.PassThrough;
    }
    #endregion

    #region _BlockedFriendByPush
    /// <summary>
    /// The blocked push and unblocked push requests are sent only on the Valrinor network. On any
    /// other kind, the coroutine ends at once without sending anything.
    /// </summary>
    public static IEnumerator _BlockedFriendByPush(string byPlayerId)
    {
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {            
            BlockedReq req = new BlockedReq();
            req.byPlayerId = byPlayerId;

            yield return RsNetwork.Get.RequestValrinor<BlockedRes>(req, OnRes_BlockedFriendByPush);
        }
        else
        {
            yield break;
        }
    }
    /// <summary>
    /// Only maps the result code. A successful blocked push changes no local state here.
    /// </summary>
    private static eCommonResponse OnRes_BlockedFriendByPush(Ref_CmdResult cmdResult, BlockedRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        return eCommonResponse.PassThrough;
    }

    #endregion

    #region _UnBlockedFriendByPush
    public static IEnumerator _UnBlockedFriendByPush(string byPlayerId)
    {
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            UnblockedReq req = new UnblockedReq();
            req.byPlayerId = byPlayerId;

            yield return RsNetwork.Get.RequestValrinor<UnBlockedRes>(req, OnRes_UnBlockedFriendByPush);
        }
        else
        {
            yield break;
        }
    }
    /// <summary>
    /// As with the blocked push, success only returns PassThrough and failures go to NextExecute.
    /// </summary>
    private static eCommonResponse OnRes_UnBlockedFriendByPush(Ref_CmdResult cmdResult, UnBlockedRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        return eCommonResponse.PassThrough;
    }

    #endregion

    #region _RefreshRelation
    /// <summary>
    /// Sends an empty refresh request on Valrinor only. This coroutine does not touch the wait
    /// window.
    /// </summary>
    public static IEnumerator _RefreshRelation()
    {
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            RefreshRelationsReq req = new RefreshRelationsReq();

            yield return RsNetwork.Get.RequestValrinor<RefreshRelationsRes>(req, OnRes_RefreshRelation);
        }
        else
        {
            yield break;
        }
    }
    /// <summary>
    /// The refresh response is not read here. The result code alone decides the return value.
    /// </summary>
    private static eCommonResponse OnRes_RefreshRelation(Ref_CmdResult cmdResult, RefreshRelationsRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        return eCommonResponse.PassThrough;
    }
    #endregion

    /// <summary>
    /// Shows the success message for a Valrinor friend edit. It takes the nickname from the cached
    /// friend's brief profile, or falls back to CurrentPlayerNickname when that profile is missing.
    /// </summary>
    private static void OnResEditFriendValrinorMessage(string PlayerId, REQ_PROFILE_EDIT_FRIEND.eEditState EditState)
    {
        ValrinorFriendInfo zFriend = CDFriend.Get.GetValrinorFriendInfo(PlayerId);

        //팔로우 자기 자신으로 Remove 요청으로 인해 valrinorFriend는 nickname이 없어서 발생함.
        if(zFriend == null || zFriend.briefProfile == null)
		{
            // If the cache has no profile and no fallback nickname is set, no message is shown.
            // For example, a cache miss with an empty CurrentPlayerNickname returns here silently.
            if (string.IsNullOrEmpty(CurrentPlayerNickname))
                return;            
        }

        // At this point at least one of the two sources is present, so Nickname ends up non-empty
        // only if the chosen source itself holds text.
        string Nickname = string.Empty;
        if (zFriend != null && zFriend.briefProfile != null)
            Nickname = zFriend.briefProfile.nickname;
        else if (!string.IsNullOrEmpty(CurrentPlayerNickname))
            Nickname = CurrentPlayerNickname;

        // Edit states not listed in this switch show no message.
        switch (EditState)
        {
            case REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend:
                RsString.MsgBox(Ref_MessageBox.Friend_Follow_Success, null, Nickname);
                break;

            // An automatic add uses the same follow-success message as a manual add. Unlike the
            // client path, this path has no failure branch.
            case REQ_PROFILE_EDIT_FRIEND.eEditState.AutoAddFriend:
                RsString.MsgBox(Ref_MessageBox.Friend_Follow_Success, null, Nickname);
                break;


            case REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend:
                RsString.MsgBox(Ref_MessageBox.Friend_Unfollow_Success, null, Nickname);
                break;


            case REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite:
                RsString.MsgBox(Ref_MessageBox.Friend_Favorite_Success, null, Nickname);
                break;
            
            
            case REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite:
                RsString.MsgBox(Ref_MessageBox.Friend_Unfavorite_Success, null, Nickname);
                break;

            
            case REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock:
                RsString.MsgBox(Ref_MessageBox.Friend_Block_Success, null, Nickname);
                break;

            
            case REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock:
                RsString.MsgBox(Ref_MessageBox.Block_User_Unblock_Success, null, Nickname);
                break;
        }
    }

    #endregion
    
    /// <summary>
    /// Handles the client-protocol friend edit. The server's response carries the friend id, edit
    /// state and nickname, so no shared static state is needed here.
    /// </summary>
    public static eCommonResponse Res_EditFriend(Ref_CmdResult cmdResult, RES_PROFILE_EDIT_FRIEND res, System.EventArgs args)
    {
        // Connection-level failures return PassThrough here, so this handler does no further
        // processing for them. Other non-success codes go to NextExecute.
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED ||
            cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
            cmdResult == Ref_CmdResult.CONNECT_ERROR)
            return eCommonResponse.PassThrough;

        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        CDFriend.Get.UpdateByEditFriend(res.FriendId, res.EditState);
        // The profile popup takes UpdateFriendInfo when the server sent one, and otherwise
        // AddFriendInfo, which may also be null.
        CDPopupFriendProfile.Get.UpdateByEditFriend(res.UpdateFriendInfo != null ? res.UpdateFriendInfo : res.AddFriendInfo);
        RsUIMode.WindowFriendProfile.UpdateByEditFriend(res.FriendId, res.EditState);

        // Each window refresh is skipped while that window is hidden, so a closed window is not
        // updated by this response.
        if (RsUIMode.WindowFriend.IsShowWindow)
            RsUIMode.WindowFriend.UpdateEditFriend(res.FriendId, res.EditState, res.AddFriendInfo);

        if (RsUIMode.WindowFriendAdd.IsShowWindow)
            RsUIMode.WindowFriendAdd.UpdateSearchFriendList(res.FriendId, res.EditState);

        if (RsUIMode.WindowBlockFriend.IsShowWindow)
            RsUIMode.WindowBlockFriend.UpdateBlockFriendList(res.FriendId);

        if (RsUIMode.WindowFriendRoomTop.IsShowWindow)
            RsUIMode.WindowFriendRoomTop.UpdateVisitFriendInfo(res.AddFriendInfo);

        switch (res.EditState)
        {
            case REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend:
                RsString.MsgBox(Ref_MessageBox.Friend_Follow_Success, null, res.FriendNickName);
                break;

            case REQ_PROFILE_EDIT_FRIEND.eEditState.AutoAddFriend:
                // An automatic add can come back with a success code but IsSuccess false. The
                // failure message then also receives the server's follow limit, USER_FOLLOW_MAX,
                // as a second argument.
                if (res.IsSuccess)
                {
                    RsString.MsgBox(Ref_MessageBox.Friend_Follow_Success, null, res.FriendNickName);
                }
                else
                {
                    RsString.MsgBox(Ref_MessageBox.Block_User_Unblock_Add_Friend_Failed, null, res.FriendNickName, RsServerConstants.Get.USER_FOLLOW_MAX);
                }
                break;


            case REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend:
                RsString.MsgBox(Ref_MessageBox.Friend_Unfollow_Success, null, res.FriendNickName);
                break;


            case REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite:
                RsString.MsgBox(Ref_MessageBox.Friend_Favorite_Success, null, res.FriendNickName);
                break;
            
            
            case REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite:
                RsString.MsgBox(Ref_MessageBox.Friend_Unfavorite_Success, null, res.FriendNickName);
                break;

            
            case REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock:
                RsString.MsgBox(Ref_MessageBox.Friend_Block_Success, null, res.FriendNickName);
                break;

            
            case REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock:
                RsString.MsgBox(Ref_MessageBox.Block_User_Unblock_Success, null, res.FriendNickName);
                break;
        }

        return eCommonResponse.PassThrough;
    }

    #endregion

    #region 프로필 이미지 설정

    #region valrinor
    /// <summary>
    /// Chooses which stored profile image is the main one. Valrinor sends profileIndex, the client
    /// protocol sends Idx, and both paths hide the wait window afterwards.
    /// </summary>
    public static IEnumerator _SetMainProfileUrl(int Idx)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            ChangeMainProfileImageReq req = new ChangeMainProfileImageReq();
            req.profileIndex = Idx;

            yield return RsNetwork.Get.RequestValrinor<ChangeMainProfileImageRes>(req, OnRes_SetMainProfileUrl);
        }
        else
        {
            REQ_SET_MAINPROFILE_IDX req = new REQ_SET_MAINPROFILE_IDX();
            req.Idx = Idx;

            yield return RsNetwork.Get.Request<RES_SET_MAINPROFILE_IDX>(req, Res_SetMainProfileUrl);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
    }
    /// <summary>
    /// The Valrinor response gives the new main image URI, so the preview window is updated by URI.
    /// </summary>
    private static eCommonResponse OnRes_SetMainProfileUrl(Ref_CmdResult cmdResult, ChangeMainProfileImageRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        RsUIMode.WindowPhotoPreview.UpdateBySetMainProfileUrlByValrinor(data.mainProfileImageUri);
        

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// The client response gives back only the index, so the preview window is updated by index
    /// instead of by URI.
    /// </summary>
    public static eCommonResponse Res_SetMainProfileUrl(Ref_CmdResult cmdResult, RES_SET_MAINPROFILE_IDX res, System.EventArgs args)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        RsUIMode.WindowPhotoPreview.UpdateBySetMainProfileUrlByClient(res.Idx);

        return eCommonResponse.PassThrough;
    }
    #endregion

    /// <summary>
    /// Registers an uploaded profile image. The Valrinor request carries the file names and main
    /// flag, while the client request carries only Idx.
    /// </summary>
    public static IEnumerator _SetProfileUrl(int Idx, bool IsMain = false, string FileName = "", string ThumbnailFileName = "", string SavePath = "", string SaveThumbnailPath = "")
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            // Stored so the response handler knows whether to treat the new image as the main one.
            // The request alone does not pass it back.
            IsSetMainProfileUrl = IsMain;
            SetProfileImageReq req = new SetProfileImageReq();
            // The Valrinor request uses the popup's current slot instead of Idx, and the response
            // handler reads the same slot again. That slot must not change while the request is
            // pending.
            req.profileIndex = CDPopupProfile.Get.CurrentSlotIdx; 
            req.filename = FileName;
            req.thumbFilename = ThumbnailFileName;
            req.main = IsMain;

            yield return RsNetwork.Get.RequestValrinor<SetProfileImageRes>(req, OnRes_SetProfileUrl);
        }
        else
        {
            REQ_CHANGE_PROFILE_URL req = new REQ_CHANGE_PROFILE_URL();
            req.Idx = Idx;

            yield return RsNetwork.Get.Request<RES_CHANGE_PROFILE_URL>(req, Res_SetProfileUrl);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
    }
    /// <summary>
    /// Handles the Valrinor set-image response, reading the same popup slot and main flag that the
    /// request used.
    /// </summary>
    private static eCommonResponse OnRes_SetProfileUrl(Ref_CmdResult cmdResult, SetProfileImageRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        // The image at the returned URI is handed to the image loader before the preview window is
        // pointed at that URI.
        RsAWSMgr.Get.SaveTextureToImageLoader(data.profileImageUri);
        
        RsUIMode.WindowPhotoPreview.UpdateByChangeUrl(CDPopupProfile.Get.CurrentSlotIdx, data.profileImageUri, IsSetMainProfileUrl);

        return eCommonResponse.PassThrough;
    }


    //set, get{ 카카오 소셜 프로필 사용
    public static IEnumerator _SetKakaoProfileUrl(int Idx = 1, bool IsMain = true, string FileName = "", string ThumbnailFileName = "", string SavePath = "", string SaveThumbnailPath = "")
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            // Both values are kept for the response handler, which uses CurrentProfileIdx to
            // choose the slot to write.
            CurrentProfileIdx = Idx;
            IsSetMainProfileUrl = IsMain;
            SetProfileImageReq req = new SetProfileImageReq();
            req.profileIndex = Idx;
            req.filename = FileName;
            req.thumbFilename = ThumbnailFileName;
            req.main = IsMain;

            yield return RsNetwork.Get.RequestValrinor<SetProfileImageRes>(req, OnRes_SetKakaoProfileUrl);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
    }
    /// <summary>
    /// Updates data directly and no window. The returned URI becomes both the slot's URL and the
    /// main profile URL, in the live profile and in the edit-mode copy.
    /// </summary>
    private static eCommonResponse OnRes_SetKakaoProfileUrl(Ref_CmdResult cmdResult, SetProfileImageRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        RsGlobalUserMgr.Get.MyData.Profile.SetProfileUrlByIdx(CurrentProfileIdx, data.profileImageUri);
        RsGlobalUserMgr.Get.MyData.Profile.SetMainProfileUrl(data.profileImageUri);
        CDEditMode.Get.MainProfileUrl = data.profileImageUri;
        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Only the Valrinor network gets upload URLs. On other kinds, the wait window is just shown and
    /// then hidden.
    /// </summary>
    public static IEnumerator _GetImageUploadUrl(string SaveFileName, string SaveThumbnailFileName)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            GetImageUploadUrlReq req = new GetImageUploadUrlReq();
            req.requestedKey = SaveFileName;
            req.requestedThumbKey = SaveThumbnailFileName;

            yield return RsNetwork.Get.RequestValrinor<GetImageUploadUrlRes>(req, OnRes_GetImageUploadUrl);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
    }
    /// <summary>
    /// The returned upload URLs are stored on the upload manager, so later reads of UploadUrl and
    /// UploadThumbUrl get the most recent successful response. A failed request leaves the previous
    /// values in place.
    /// </summary>
    private static eCommonResponse OnRes_GetImageUploadUrl(Ref_CmdResult cmdResult, GetImageUploadUrlRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        RsAWSMgr.Get.UploadUrl = data.uploadUrl;
        RsAWSMgr.Get.UploadThumbUrl = data.uploadThumbUrl;
        return eCommonResponse.PassThrough;
    }
    //set, get}

    public static eCommonResponse Res_SetProfileUrl(Ref_CmdResult cmdResult, RES_CHANGE_PROFILE_URL res, System.EventArgs args)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED ||
            cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
            cmdResult == Ref_CmdResult.CONNECT_ERROR)
            return eCommonResponse.PassThrough;

        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        // The client path always passes false for the main flag, whatever IsMain was given to the
        // coroutine.
        RsUIMode.WindowPhotoPreview.UpdateByChangeUrl(res.Idx, res.Url, false);


        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Deletes the profile image at Idx on either protocol, with the wait window shown for the
    /// duration.
    /// </summary>
    public static IEnumerator _DeleteProfileUrl(int Idx)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            DeleteProfileImageReq req = new DeleteProfileImageReq();
            req.profileIndex = Idx;

            yield return RsNetwork.Get.RequestValrinor<DeleteProfileImageRes>(req, OnRes_DeleteProfileUrl);

        }
        else
        {
            REQ_DELETE_PROFILE_URL req = new REQ_DELETE_PROFILE_URL();
            req.Idx = Idx;

            yield return RsNetwork.Get.Request<RES_DELETE_PROFILE_URL>(req, Res_DeleteProfileUrl);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
    }
    private static eCommonResponse OnRes_DeleteProfileUrl(Ref_CmdResult cmdResult, DeleteProfileImageRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;
        // Valrinor returns the main profile index after the delete, while the client path passes back
        // the deleted index.
        RsUIMode.WindowPhotoPreview.UpdateByDeleteUrlByValrinor(data.mainProfileIndex);
        return eCommonResponse.PassThrough;
    }
   
    //클라이언트
    public static eCommonResponse Res_DeleteProfileUrl(Ref_CmdResult cmdResult, RES_DELETE_PROFILE_URL res, System.EventArgs args)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        // The index given back by the client server is the deleted slot, and the preview window
        // updates from it.
        RsUIMode.WindowPhotoPreview.UpdateByDeleteUrlByClient(res.Idx);
        
        return eCommonResponse.PassThrough;
    }
    #endregion

    #region 인벤토리 확장

    /// <summary>
    /// Requests one more inventory expansion step. The requested id is always the current expansion
    /// id plus one, so an id of 3 requests 4 on either protocol.
    /// </summary>
    public static IEnumerator _Inven_Extend()
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            ExpandStackItemInventoryReq req = new ExpandStackItemInventoryReq();
            req.stackItemInventoryId = RsGlobalUserMgr.Get.MyData.Inventory.InventorySlotExpandID + 1;

            yield return RsNetwork.Get.RequestValrinor<ExpandStackItemInventoryRes>(req, Res_InventoryExtend_Valrinor);
        }
        else
        {
            Req_InvenExpand req = new Req_InvenExpand();
            req.expandId = RsGlobalUserMgr.Get.MyData.Inventory.InventorySlotExpandID + 1;
            yield return RsNetwork.Get.Request<Res_InvenExpand>(req, Res_InventoryExtend_Client);
        }
        
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
    }

    /// <summary>
    /// Handles the Valrinor inventory expansion. On success the server's new inventory id and money
    /// are applied to both the live data and the edit-mode copy before any window changes.
    /// </summary>
    public static eCommonResponse Res_InventoryExtend_Valrinor(Ref_CmdResult cmdResult, ExpandStackItemInventoryRes res, System.EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        // Connection failures return PassThrough here, the same way as the other client-style
        // handlers in this class.
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED ||
            cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
            cmdResult == Ref_CmdResult.CONNECT_ERROR)
            return eCommonResponse.PassThrough;

        // This result is checked before the generic success test. It returns PassThrough without
        // changing slots, money or windows.
        if(cmdResult == Ref_CmdResult.NO_NEEDS_EXPAND_INVENTORY)
        {
            RsString.Get(Ref_MessageBox.Expand_Failed);
            return eCommonResponse.PassThrough;
        }

        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        // Slot counts are rebuilt from the current stack item list, using the inventory id from
        // the response rather than the id that was requested.
        RsGlobalUserMgr.Get.MyData.Inventory.SetSlotCountInfo(
               RsGlobalUserMgr.Get.MyData.Inventory.StackItemList,
               res.stackItemInventoryId);

        // The edit-mode inventory is rebuilt from the same live list and id, so both copies agree
        // after the expansion.
        CDEditMode.Get.EditInventory.SetSlotCountInfo(
            RsGlobalUserMgr.Get.MyData.Inventory.StackItemList,
            res.stackItemInventoryId);

        // The response's money value overwrites the profile money in both the live data and the
        // edit-mode copy.
        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.money);
        CDEditMode.Get.EditProfile.SetByDB(res.money);

        // InventorySlotExpandID is read only after the slot update above, so the popup context is
        // built from whatever value that update left.
        CDPopupExtend.Get.SetInventoryExtendContext(
            RsGlobalUserMgr.Get.MyData.Inventory.InventorySlotExpandID);

        RsUIMode.WindowInventory.SetExtendButtonEnable();
        RsUIMode.WindowInventory.UpdateSlotInfo(true);
        
        // The expand popup is hidden before the result window opens, and the result window
        // receives the same expansion id that the popup context was given.
        RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_expand, false);
        RsUIMode.WindowInventoryExpandResult.Open(true, RsGlobalUserMgr.Get.MyData.Inventory.InventorySlotExpandID);

        return eCommonResponse.PassThrough;
    }
    #endregion
}
