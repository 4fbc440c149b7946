/*
 * Handles server online-push messages. RecvBody reads an integer pushDataId from the body and logs
 * the raw pushData under a debug tag. Only when DBC_PushData has a row for that id does it route
 * by id to a handler, which updates client singletons such as CDGuestBook, CDTimeline, CDMainMenu,
 * CDFriend and the home's field objects, or refreshes open windows. Each handler turns the nested
 * pushData dictionary into one of the small payload classes through GetPushData. The guestbook and
 * timeline handlers share one rule: SocialAlarmCount is recomputed as guestbook UnreadCount plus
 * TimelineAlarmCount after each change.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public static class RsOnlinePush
{
    /// <summary>
    /// key is not read here. A null body or a body without pushDataId returns with no effect. An id
    /// with no DBC_PushData row only clears the debug tag.
    /// </summary>
    public static void RecvBody(string key, Dictionary<string, object> body)
    {
        if (null == body)
        {
            return;
        }

        object pushDataIdObj;
        if (body.TryGetValue("pushDataId", out pushDataIdObj))
        {
            // If conversion throws, for example on non-numeric text, the exception is discarded
            // and -1 is used for the table lookup. A null value converts to 0 instead.
            int pushDataId = -1;
            try
            {
                pushDataId = System.Convert.ToInt32(pushDataIdObj);
            }
            catch(System.Exception e)
            {

            }
            // The cast to Ref_PushData only shapes the label; an id with no matching enum member
            // prints as its number.
            string tag = string.Format("OnlinePush [{0}]", (Ref_PushData)pushDataId);

            // This runs before the table lookup, so the tag's debug entry is cleared even for ids
            // that are then ignored.
            RsNetwork.ClearPacketDebug(tag);

            DBC_PushData tb_PushData = DBC_PushData.GetData(pushDataId);
            if (tb_PushData != null)
            {
                try
                {
                    object pushDataValue = null;
                    // A missing pushData key leaves pushDataValue null, which GetPushData turns
                    // into a null payload.
                    body.TryGetValue("pushData", out pushDataValue);

                    RsNetwork.AddResPacketDebug(tag, pushDataValue);

                    //음식 푸시
                    if (pushDataId == 5 || pushDataId == 18)
                    {
                        // Ids 5 and 18 share this path. A null payload, or a userFieldObjectId not
                        // found in the home, makes it do nothing.
                        RsOnlinePush_FoodPush foodPush = GetPushData<RsOnlinePush_FoodPush>(pushDataValue);

                        if (null != foodPush)
                        {
                            CDFieldObject fieldObject =
                                RsGlobalUserMgr.Get.MyData.Home.GetFieldObjectByFieldObjectUniqueKey(foodPush.userFieldObjectId);

                            if (null != fieldObject)
                            {
                                // The emptied check below reads fieldObject.RemainCount after this
                                // call, so it depends on what SetFoodInfo stores rather than on
                                // foodPush.remainedCount directly.
                                fieldObject.SetFoodInfo(foodPush.eaterId, foodPush.eaterNickname
                                                        , foodPush.eaterProfileUrl, foodPush.remainedCount
                                                        , foodPush.orderNo);

                                //비워진 경우
                                if (fieldObject.RemainCount <= 0)
                                {
                                    //지우기
                                    if (ObjectManager.instance != null)
                                    {
                                        // Applies the updated field object to the scene object
                                        // with the same key. When no ObjectManager exists this is
                                        // skipped, but the notice below still shows.
                                        ObjectManager.instance.ApplyContextDataByFieldObjectUniqueKey(foodPush.userFieldObjectId, fieldObject, false);
                                    }

                                    // The notice text is the table row's PushDesc, with the item's
                                    // name as its argument.
                                    RsString.Notice(tb_PushData.PushDesc, fieldObject.ItemData.Name);

                                    if (RsUIPanelFieldBalloon.Get != null)
                                    {
                                        if (ObjectManager.instance != null)
                                        {
                                            //말풍선 갱신
                                            var placementFurniture = ObjectManager.instance.GetFurnitureByFieldObjectUniqueKey(foodPush.userFieldObjectId);
                                            // The clean-food balloon is added only outside edit
                                            // mode, and only when a placed furniture object
                                            // matches the key.
                                            if (placementFurniture != null && !ObjectManager.instance.isEditMode)
                                            {
                                                RsUIPanelFieldBalloon.Get.AddCleanFoodBalloon(placementFurniture, true);
                                            }
                                           
                                        }
                                    }

                                    if (RsUIMode.WindowFoodEmptyList != null && RsUIMode.WindowFoodEmptyList.IsShowWindow)
                                    {
                                        // This only sets a flag while the empty-food list window
                                        // is shown; no refresh is started here.
                                        CDFoodEmpty.Get.IsAbleRefresh = true;
                                    }
                                }
                            }
                            else
                            {
                            }
                        }
                        else
                        {
                        }
                    }
                    //방명록 카운트 증가, 알림 갯수 갱신
                    else if (pushDataId == 10 || pushDataId == 12)
                    {
                        // Example: with UnreadArticleCount 2 and NoticeCount 1, NoticeCount
                        // becomes 2 and UnreadCount becomes 4; with TimelineAlarmCount 3,
                        // SocialAlarmCount becomes 7.
                        CDGuestBook.Get.NoticeCount++;
                        CDGuestBook.Get.UnreadCount = CDGuestBook.Get.UnreadArticleCount + CDGuestBook.Get.NoticeCount;
                        CDMainMenu.Get.SocialAlarmCount = CDGuestBook.Get.UnreadCount
                                                            + CDMainMenu.Get.TimelineAlarmCount;
                    }
                    //방명록 도착
                    else if (pushDataId == 8)
                    {
                        // This is the same recount as ids 10 and 12, but it raises the article
                        // side instead of the notice side.
                        CDGuestBook.Get.UnreadArticleCount++;
                        CDGuestBook.Get.UnreadCount = CDGuestBook.Get.UnreadArticleCount
                                                            + CDGuestBook.Get.NoticeCount;
                        CDMainMenu.Get.SocialAlarmCount = CDGuestBook.Get.UnreadCount
                                                            + CDMainMenu.Get.TimelineAlarmCount;

                        // The visible guestbook window only gets its refresh button enabled; its
                        // list is not reloaded here.
                        if(RsUIMode.WindowGuestBookMain.IsShowWindow)
                        {
                            RsUIMode.WindowGuestBookMain.SetRefreshButton(true);
                        }

                        var onlinePush_Guestbook = GetPushData<RsOnlinePush_Guestbook>(pushDataValue);

                        // Spawns an avatar from the guestbook entry in the payload, only when the
                        // avatar manager exists.
                        if (RsFriendAvatarManager.GET != null)
                            RsFriendAvatarManager.GET.SpawnGuestBookAvatar(onlinePush_Guestbook.guestBook);

                    }
                    //우편 발송 실패
                    else if (pushDataId == 7)
                    {
                        var onlinePush_Post = GetPushData<RsOnlinePush_Post>(pushDataValue);

                        // mailboxSendingType arrives as a string. Non-numeric text throws here;
                        // the outer catch logs it, and SetNewPostState is then skipped.
                        var sendingType = System.Convert.ToInt32(onlinePush_Post.mailboxSendingType);

                       if(sendingType == (int)eMailboxSendingType.MAILBOX_SENDING_FAIL_DEFAULT
                            || sendingType == (int)eMailboxSendingType.MAILBOX_SENDING_FAIL_RANDOM)
                        {
                            RsString.MsgBox(Ref_MessageBox.Store_Failed_SendTo_Mailbox, null);
                        }

                        // The post box is marked as having new mail for every sending type,
                        // including the failure cases that show the message box.
                        RsGlobalUserMgr.Get.MyData.PostBox.SetNewPostState(true);
                    }
                    //물물 교환 완료
                    else if(pushDataId == 17)
                    {
                        RsOnlinePush_Request pushObject = GetPushData<RsOnlinePush_Request>(pushDataValue);

                        if (null != pushObject)
                        {
                            // Only the request id from the payload is handed to the request
                            // window.
                            RsUIMode.WindowRequestMain.UpdateByRequestPush(pushObject.requestid);
                        }
                        else
                        {
                        }
                    }
                    //개인 간의 판매(zstore 판매) 성사
                    else if(pushDataId == 6)
                    {
                        RsOnlinePush_Market pushObject = GetPushData<RsOnlinePush_Market>(pushDataValue);

                        if(null != pushObject)
                        {
                            // The sale and buyer fields are forwarded to the market window as
                            // received.
                            RsUIMode.WindowMarketMain.UpdateByMarketPush(
                                pushObject.saleId,
                                pushObject.buyerId,
                                pushObject.buyerNickname,
                                pushObject.buyerProfileUrl);
                        }
                        else
                        {
                        }
                    }
                    //타임라인 도착
                    else if(pushDataId == 13)
                    {
                        // A new timeline article raises TimelineAlarmCount and recomputes
                        // SocialAlarmCount, like ids 14 to 16.
                        CDTimeline.Get.NewArticleCount++;
                        CDMainMenu.Get.TimelineAlarmCount++;
                        CDMainMenu.Get.SocialAlarmCount = CDGuestBook.Get.UnreadCount
                                                            + CDMainMenu.Get.TimelineAlarmCount;
                    }
                    //타임라인 알림
                    else if(pushDataId == 15 || pushDataId == 14 || pushDataId == 16)
                    {
                        // Unlike id 13, these raise CDTimeline's NoticeCount instead of
                        // NewArticleCount. Example: with guestbook UnreadCount 3,
                        // TimelineAlarmCount going from 1 to 2 gives SocialAlarmCount 5.
                        CDMainMenu.Get.TimelineAlarmCount++;
                        CDTimeline.Get.NoticeCount++;

                        CDMainMenu.Get.SocialAlarmCount = CDGuestBook.Get.UnreadCount
                                                            + CDMainMenu.Get.TimelineAlarmCount;
                    }
                    //차단 됐을 때
                    else if (pushDataId == 19)
                    {
                        var onlinePush_Blocked = GetPushData<RsOnlinePush_Blocked>(pushDataValue);

                        // The server request for blocked-friend data is issued first; the local
                        // CDFriend blocker update follows in the same call.
                        if (null != onlinePush_Blocked)
                        {
                            //친구 목록 재요청
                            RsTask.Get.Request(RsRequest._BlockedFriendByPush(onlinePush_Blocked.byPlayerId));

                            //CDFriend 수정하고
                            CDFriend.Get.AddBlockerValrinorFriend(onlinePush_Blocked.byPlayerId);

                            //아이템 정보창이 열려있으면 밥 주인 정보 갱신
                            if (RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.invenroty_popup_info))
                            {
                                // Refreshes the food eater info for the blocking player while the
                                // inventory info popup is open.
                                RsUIMode.WindowItemInfo.RefreshFoodEaterInfo(onlinePush_Blocked.byPlayerId);
                            }
                            
                            if (ObjectManager.instance.isFriendHome)
                            {
                                // When the home being visited belongs to the player who blocked
                                // us, a message box is shown. Only an OK result calls OnMyRoom;
                                // other results do nothing here.
                                if (onlinePush_Blocked.byPlayerId == RsGlobalUserMgr.Get.FriendData.Profile.UserID)
                                {
                                    RsString.MsgBox(Ref_MessageBox.Blocked_User_Visit_Failed, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
                                    {
                                        if (result == Type_MessageBoxResult.OK)
                                        {
                                            RsUIMode.WindowFriendRoomTop.OnMyRoom();
                                        }
                                    });
                                }
                                else
                                {
                                    //친구 스페이스에 있으면 친구리스트 다시 요청
                                    if (RsUIMode.WindowFriendRoomTop.IsShowWindow)
                                    {
                                        // When visiting another player's home, only the room top
                                        // window's friend list is refreshed, and only while that
                                        // window is shown.
                                        RsUIMode.WindowFriendRoomTop.UpdateList();
                                    }
                                }
                            }
                        }
                        else
                        {
                            
                        }
                    }
                    //언블락 됐을 때
                    else if (pushDataId == 20)
                    {
                        var onlinePush_UnBlocked = GetPushData<RsOnlinePush_UnBlocked>(pushDataValue);

                        // Mirrors id 19 with a server request and then removal from CDFriend's
                        // blocker list. No window is refreshed.
                        if (null != onlinePush_UnBlocked)
                        {
                            //친구,친구요청 목록 재요청
                            RsTask.Get.Request(RsRequest._UnBlockedFriendByPush(onlinePush_UnBlocked.byPlayerId));

                            //CDFriend 수정
                            CDFriend.Get.RemoveBlockerValrinorFriend(onlinePush_UnBlocked.byPlayerId);
                        }
                        else
                        {
                        }
                    }
                    else if(pushDataId == 21) //팔로우 됐을 때
                    {
                        var onlinePush_Follow = GetPushData<RsOnlinePush_Follow>(pushDataValue);

                        if (null != onlinePush_Follow)
                        {
                            // A relation refresh request and a local UpdateFriendRelation with
                            // true are both issued; id 22 does the same with false.
                            RsTask.Get.Request(RsRequest._RefreshRelation());
                            CDFriend.Get.UpdateFriendRelation(onlinePush_Follow.byPlayerId, true);
                        }
                        else
                        {
                        }
                    }
                    else if(pushDataId == 22) // 팔로우 취소 됐을 떄
                    {
                        var onlinePush_UnFollow = GetPushData<RsOnlinePush_UnFollow>(pushDataValue);

                        if (null != onlinePush_UnFollow)
                        {
                            RsTask.Get.Request(RsRequest._RefreshRelation());
                            CDFriend.Get.UpdateFriendRelation(onlinePush_UnFollow.byPlayerId, false);
                        }
                        else
                        {
                        }
                    }
                }
                catch (System.Exception e)
                {
                    // An exception from any handler is logged with the id and not rethrown. The
                    // rest of that handler is skipped, and the caller carries on.
                    RsUtil.Fabric_Exception("RsOnlinePush.RecvBody", string.Format("exception={0}, pushID = {1}", e.ToString(), pushDataId));
                }
            }
            else
            {
            }
        }
        else
        {
        }
    }

    /// <summary>
    /// Returns null when the value is null or is not a Dictionary&lt;string, object&gt;, such as a
    /// list or a plain string. Otherwise the conversion to T is left to RsNetFunction.ToObject.
    /// </summary>
    public static T GetPushData<T>(object pushDataValue) where T : class
    {
        if (null == pushDataValue)
        {
            return null;
        }

        Dictionary<string, object> dic = pushDataValue as Dictionary<string, object>;
        
        if (null != dic)
        {
            return RsNetFunction.ToObject<T>(dic);
        }
        else
        {
            return null;
        }
    }
}

/// <summary>
/// Payload for id 20; byPlayerId is removed from CDFriend's blocker list and sent in the unblock
/// request.
/// </summary>
public class RsOnlinePush_UnBlocked
{
    public string byPlayerId;
}

/// <summary>
/// Payload for id 19; byPlayerId is compared with the visited home's UserID to decide between the
/// message box and a list refresh.
/// </summary>
public class RsOnlinePush_Blocked
{
    public string byPlayerId;
}

/// <summary>
/// Payload for id 21; byPlayerId is marked as a relation with true.
/// </summary>
public class RsOnlinePush_Follow
{
    public string byPlayerId;
}
/// <summary>
/// Payload for id 22; byPlayerId is marked as a relation with false.
/// </summary>
public class RsOnlinePush_UnFollow
{
    public string byPlayerId;
}

public class RsOnlinePush_Request
{
    public string requestid;
}

/// <summary>
/// Payload for id 6; all four fields go unchanged to UpdateByMarketPush.
/// </summary>
public class RsOnlinePush_Market
{
    public string saleId;
    public string buyerId;
    public string buyerNickname;
    public string buyerProfileUrl;
}

public class RsOnlinePush_FoodPush
{
    /// <summary>
    /// Key used both to find the field object in the home and to find the matching scene furniture.
    /// </summary>
    public long userFieldObjectId;
    public string eaterId;
    public string eaterNickname;
    public string eaterProfileUrl;
    /// <summary>
    /// Passed to SetFoodInfo along with the eater details and orderNo.
    /// </summary>
    public int remainedCount;
    public int orderNo;
}

public class RsOnlinePush_Post
{
    /// <summary>
    /// Kept as a string and converted to int before it is compared with the eMailboxSendingType
    /// failure values.
    /// </summary>
    public string mailboxSendingType;
}

public class RsOnlinePush_Guestbook
{
    public string nickname;

    /// <summary>
    /// Passed to SpawnGuestBookAvatar when id 8 arrives.
    /// </summary>
    public GuestBook guestBook;
}
