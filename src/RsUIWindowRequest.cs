/*
 * Drives the request window. When shown, it either asks the server for the request list or, in a
 * friend's home, rebuilds from data already held. SetByUpdateList then binds the CDRequest
 * context, turns the held request dictionaries into an ordered list of slot draw data in
 * ItemDatas, and lays that list out as rows in the scroll view. The list order is the player's own
 * requests, then blank own slots up to the server limit, then requests the player can fill, then
 * those lacking items, then waiting ones. Pushes, accepts, blocks and the end of a tutorial each
 * rebuild the list and relayout it while keeping the scroll position.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using System.Linq;

/// <summary>
/// SetByUpdateList binds the CDRequest singleton as this window's context, matching the type named
/// here.
/// </summary>
[ContextLink(typeof(CDRequest))]
public class RsUIWindowRequest : RsUIWindow
{
    #region 인스펙터
    // 인스펙터
    public RsUILayoutScrollView RequestLayout = null;
    /// <summary>
    /// Made active only while IsEnableEvent holds; this is set at the end of SetByUpdateList.
    /// </summary>
    public UIWidget HottimeInfo = null;
    /// <summary>
    /// Set on each UI update to remaining over total event time, but only while the event is
    /// enabled.
    /// </summary>
    public UIProgressBar HottimeProgressBar = null;
    #endregion

    /// <summary>
    /// Ordered draw data for every slot. SetRequestList rebuilds it, RemoveRequestByBlock prunes
    /// it, and UpdateLayoutScroll reads it in order, so its order is the on-screen order, filled
    /// row by row.
    /// </summary>
    private List<RsUILayoutItem.DrawData> ItemDatas = new List<RsUILayoutItem.DrawData>();
    /// <summary>
    /// OverlaySpace of the layout as set in the inspector. It is captured in OnAwakeUI so
    /// UpdateLayoutScroll can restore it when the event banner is visible and set it to 0
    /// otherwise.
    /// </summary>
    private int OverlaySpaveValue = 0;
    /// <summary>
    /// Set when IsEnableEvent sees a running tutorial; CheckTutorial uses it to rebuild the list
    /// once the tutorial ends.
    /// </summary>
    private bool isTutorialStarted = false;

    /// <summary>
    /// One-shot flag: OnShowAfter opens the request info window if it is not already shown, then
    /// clears this.
    /// </summary>
    [HideInInspector] public bool IsOpenRequestInfoWindow = false;
    /// <summary>
    /// When true, OnShowAfter skips the tutorial check; CheckFocusIndicator sets it when no own
    /// request was found to focus.
    /// </summary>
    [HideInInspector] public bool IsOpenGetItem = false;
    public DBC_ItemData GetItemData = null;
    /// <summary>
    /// Lets the window show the player's own lists even while in a friend's home; it is cleared on
    /// hide once the Request mode is no longer active.
    /// </summary>
    [HideInInspector] public bool IsOpenRequestInFriendHome = false;
    /// <summary>
    /// Pending focus request; SetFocusIndicator sets it and CheckFocusIndicator clears it on every
    /// call, whether or not it acted.
    /// </summary>
    [HideInInspector] public bool IsFocusIndicator = false;
    /// <summary>
    /// Indicator option applied to own-request slots on the next CheckFocusIndicator pass, then
    /// reset to None.
    /// </summary>
    private eRsIndicatorOption FocusIndicatorOption = eRsIndicatorOption.None;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        if (RequestLayout != null)
        {
            // Saved before any layout pass overwrites OverlaySpace, so the inspector value
            // survives being set to 0.
            OverlaySpaveValue = RequestLayout.OverlaySpace;
        }
    }

    /// <summary>
    /// Maps a draw data instance to the slot prefab type that renders it, by testing the user,
    /// friend and NPC slot data types in turn. Anything else, including null, yields null, which
    /// makes UpdateLayoutScroll stop adding items.
    /// </summary>
    private Type GetPrefabType(RsUILayoutItem.DrawData drawData)
    {
        if (drawData != null)
        {
            var RequestUserSlot = drawData as RsUILayoutRequestUserSlot.RequestUserSlotData;
            if (RequestUserSlot != null)
                return typeof(RsUILayoutRequestUserSlot);

            var RequestFriendSlot = drawData as RsUILayoutRequestFriendSlot.RequestFriendSlotData;
            if (RequestFriendSlot != null)
                return typeof(RsUILayoutRequestFriendSlot);

            var RequestNpcSlot = drawData as RsUILayoutRequestNpcSlot.RequestNpcSlotData;
            if (RequestNpcSlot != null)
                return typeof(RsUILayoutRequestNpcSlot);
        }

        return null;
    }

    protected override void OnShowBefore()
    {
        base.OnShowBefore();

        // 친구 집일 경우 딱히 갱신시켜줄 일이 없다.
        if (ObjectManager.instance.isFriendHome && !IsOpenRequestInFriendHome)
        {
            // Rebuilds from data already loaded; no server round trip happens on this path.
            SetByUpdateList();
            return;
        }

        _Get_Request_List();
    }

    public void _Get_Request_List()
    {
        // 의뢰를 갱신시키니 의뢰 정보창을 닫아준다.
        if (RsUIMode.WindowRequestInfo.IsShowState)
        {
            RsUIMode.WindowRequestInfo.CloseWindowForce();
        }

        // Sends the list request through RsTask; this method does not rebuild ItemDatas itself.
        RsTask.Get.Request(RsRequest._Get_Request_List(true), false, null, 100, 0);
    }

    /// <summary>
    /// Decides whether the event banner shows. It returns false while a tutorial runs and records
    /// that fact for CheckTutorial; otherwise it returns true only when CDRequest reports the event
    /// enabled and the current field is MyHome or Square.
    /// </summary>
    private bool IsEnableEvent()
    {
        if (Constants.IsStartTutorial)
        {
            // Remembered so CheckTutorial can rebuild the list once the tutorial flag drops.
            isTutorialStarted = true;
            return false;
        }

        bool isVisible = false;
        if (CDRequest.Get.EnableEvent)
        {
            // 마이룸과 길드룸에서만
            if (ObjectManager.instance.CurFieldType == FieldType.MyHome
                || ObjectManager.instance.CurFieldType == FieldType.Square)
            {
                isVisible = true;
            }
        }

        return isVisible;
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        // A tutorial step for the main request window is triggered only when the window was not
        // opened for an item, a tutorial manager exists, and the player has not finished every
        // tutorial.
        if (!IsOpenGetItem)
        {
            if (RsTutorialManager.GET != null)
            {
                if (RsGlobalUserMgr.Get.MyData.Tutorial.isCompletedAllTutorial == false)
                {
                    RsTutorialManager.GET.CheckTutorial_OpenUI(eRsWindowType.Request_main.ToString());
                }
            }
        }

        if (IsOpenRequestInfoWindow)
        {
            if (!RsUIMode.WindowRequestInfo.IsShowState)
            {
                RsUIMode.WindowRequestInfo.ShowWindowForce();
            }

            // Cleared after use so later shows do not reopen the info window.
            IsOpenRequestInfoWindow = false;
        }
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        // The friend-home override is dropped only when no Request mode remains, so hiding this
        // window while that mode stays active keeps it.
        if (!RsUtil.IsExistModeNow(eRsUIMode.Request))
        {
            IsOpenRequestInFriendHome = false;
        }
    }

    /// <summary>
    /// Empties ItemDatas and the layout; the withDrawItem argument is not read here, and the layout
    /// is cleared with false either way.
    /// </summary>
    public override void ClearLayoutScrollView(bool withDrawItem)
    {
        ItemDatas.Clear();

        if (RequestLayout != null)
        {
            RequestLayout.ClearLayout(false);
        }
    }

    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();

        // Runs on each UI update, so the list rebuild after a tutorial happens on the first update
        // after the tutorial ends.
        CheckTutorial();

        if (CDRequest.Get.EnableEvent)
        {
            if (HottimeProgressBar != null)
            {
                float HottimeProgressBar_Value = CDRequest.Get.EventRemainTime / CDRequest.Get.EventTotalTime;
                HottimeProgressBar.value = HottimeProgressBar_Value;
            }
        }
    }

    /// <summary>
    /// Rebuilds once per tutorial: the flag is cleared first, so later updates do nothing until
    /// IsEnableEvent sets it again.
    /// </summary>
    private void CheckTutorial()
    {
        if(isTutorialStarted && !Constants.IsStartTutorial)
        {
            isTutorialStarted = false;

            // Cleared first so the rebuilt list starts from an empty layout.
            ClearLayoutScrollView(false);
            SetByUpdateList();
        }
    }

    /// <summary>
    /// Full refresh in a fixed order. It sets the skin for the field, binds the context, rebuilds
    /// ItemDatas and lays it out, then updates animation objects. After that it applies any pending
    /// focus, which needs the laid-out items, and finally updates the event banner. IsSaveScroll
    /// keeps the current scroll position instead of clearing it.
    /// </summary>
    public void SetByUpdateList(bool IsSaveScroll = false)
    {
        CDRequest.Get.SetSkinByFieldType();
        SetContext(CDRequest.Get);

        SetRequestList();
        UpdateLayoutScroll(IsSaveScroll);

        CDRequest.Get.ChangeAnimObject();
        // Must follow UpdateLayoutScroll because it reads the layout items just added.
        CheckFocusIndicator();

        RsUtil.SetActive(HottimeInfo, IsEnableEvent());
        EventExecuteUpdateInfo();
    }

    /// <summary>
    /// Only records the request; nothing visible changes until CheckFocusIndicator runs during
    /// SetByUpdateList.
    /// </summary>
    public void SetFocusIndicator(eRsIndicatorOption option)
    {
        IsFocusIndicator = true;
        FocusIndicatorOption = option;
    }

    /// <summary>
    /// Applies a pending focus. It marks every own-request (Me) slot with the stored option, clears
    /// the option on other request slots, refreshes each drawn slot's indicator, then scrolls to
    /// the first marked slot. With no own request to point at, it sets IsOpenGetItem and may open
    /// the request select window instead.
    /// </summary>
    public void CheckFocusIndicator()
    {
        if (IsFocusIndicator)
        {
            var requestFocusItems = new List<RsUILayoutItem>();

            var items = RequestLayout.GetLayoutItems();
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];

                // Draw data that is not request slot data is left untouched.
                var requestSlotItem = item.mDrawData as RsUILayoutRequestBaseSlot.RequestSlotData;
                if (requestSlotItem != null)
                {
                    if(requestSlotItem.cdRequestItem != null && requestSlotItem.cdRequestItem.RequestType == eRequestType.Me)
                    {
                        requestSlotItem.IndicatorOption = FocusIndicatorOption;
                        requestFocusItems.Add(item);
                    }
                    else
                    {
                        requestSlotItem.IndicatorOption = eRsIndicatorOption.None;
                    }                    
                }
            }

            // A second pass, so that all indicator options are set on the draw data before the
            // drawn slots read them.
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];

                var requestSlotItem = item.GetDrawItem<RsUILayoutRequestBaseSlot>();
                if (requestSlotItem != null)
                {
                    requestSlotItem.UpdateIndicator();
                }
            }

            if(requestFocusItems.Count > 0)
            {
                // A single match is centred; with several, the first is aligned left.
                RequestLayout.FocusLayoutRect(requestFocusItems[0], requestFocusItems.Count == 1 ? eRsLayoutAlign.Center : eRsLayoutAlign.Left);
            }
            else
            {
                IsOpenGetItem = true;
                // The select window opens only while Request mode is active and no limit option is
                // reported for the Request_Select window.
                if (RsUtil.IsExistModeNow(eRsUIMode.Request) && RsUIGlobalWindowMgr.Get.IsCheckLimitOption(eRsWindowType.Request_Select) == false)
                {
                    RsUIMode.WindowRequestSelect.ShowRequestSelectWindow();
                }
            }
                        
            // Reset so a later focus must be requested again.
            FocusIndicatorOption = eRsIndicatorOption.None;
        }

        // Cleared on every call, so a focus request is consumed even when it does nothing.
        IsFocusIndicator = false;
    }

    /// <summary>
    /// Handles a pushed completion of a friend request. It marks the matching entry AlreadyDone in
    /// CDRequest's friend dictionary, rebuilds and relayouts while keeping scroll, and closes the
    /// info window. An unknown id or a missing dictionary changes nothing.
    /// </summary>
    public void UpdateByRequestPush(string FriendRequestId)
    {
        if(CDRequest.Get.ValrinorFriendRequests != null)
        {
            if(CDRequest.Get.ValrinorFriendRequests.ContainsKey(FriendRequestId))
            {
                CDRequest.Get.ValrinorFriendRequests[FriendRequestId].RequestState = eOtherRequestState.AlreadyDone;

                // The state change shows only after this rebuild, since slot draw data is
                // recreated from the dictionaries.
                SetRequestList();
                UpdateLayoutScroll(true);

                CDRequest.Get.ChangeAnimObject();

                // 의뢰를 갱신시키니 의뢰 정보창을 닫아준다.
                RsUIMode.WindowRequestInfo.CloseWindowForce();
            }
        }
    }

    /// <summary>
    /// Rebuilds and relayouts while keeping scroll after an accept. The dictionaries are read as
    /// they are, so any data change must already be applied before this call.
    /// </summary>
    public void UpdateByRequestAccept()
    {
        SetRequestList();
        UpdateLayoutScroll(true);

        CDRequest.Get.ChangeAnimObject();

        // 의뢰를 갱신시키니 의뢰 정보창을 닫아준다.
        RsUIMode.WindowRequestInfo.CloseWindowForce();
    }

    /// <summary>
    /// 차단당한 유저의 비밀 의뢰를 삭제한다.
    /// </summary>
    /// <param name="BlockedPlayerId"> 나를 차단한 유저의 Id</param>
    public void RemoveRequestByBlock(string BlockedPlayerId)
    {
        // CDRequest drops the blocker's requests from its own data and returns a collection that
        // is matched below against each friend slot's requester.
        var removeRequestIds = CDRequest.Get.RemoveValrinorFriendRequestByPlayerId(BlockedPlayerId);

        var removeDrawDatas = new List<RsUILayoutItem.DrawData>();

        // Matches are collected first and removed afterwards, because removing from ItemDatas
        // while indexing over it would skip entries.
        for (int i = 0; i < ItemDatas.Count; i++)
        {
            var item = ItemDatas[i];

            var RequestFriendSlotItem = item as RsUILayoutRequestFriendSlot.RequestFriendSlotData;

            if (RequestFriendSlotItem != null && RequestFriendSlotItem.cdRequestItem != null && RequestFriendSlotItem.cdRequestItem.UserRequest != null)
            {
                if(removeRequestIds.Contains(RequestFriendSlotItem.cdRequestItem.UserRequest.requester))
                {
                    removeDrawDatas.Add(RequestFriendSlotItem);
                }
            }
        }

        for (int i = 0; i < removeDrawDatas.Count; i++)
        {
            var item = removeDrawDatas[i];
            if(ItemDatas.Contains(item))
            {
                ItemDatas.Remove(item);
            }
        }

        //영역갱신
        UpdateLayoutScroll(true);
    }

    /// <summary>
    /// Builds ItemDatas for the Valrinor network kind from CDRequest's keyed dictionaries, or only
    /// from the friend's data when visiting a friend's home. Own requests come first, followed by
    /// blanks up to REQUEST_MY_LIMIT_COUNT; for example, a limit of 3 with 1 own request adds 2
    /// blank slots. Ready requests follow, then those lacking items, then waiting ones.
    /// </summary>
    public void SetValrinorRequestList()
    {
        ItemDatas.Clear();

        // Treated as a friend's room only when visiting and not opened for own requests; without
        // an ObjectManager it counts as the player's own room.
        bool isFriendRoom = ObjectManager.instance != null ? (ObjectManager.instance.isFriendHome && !IsOpenRequestInFriendHome) : false;

        Dictionary<string, CDRequestItem> myRequestItems = null;
        Dictionary<string, CDRequestItem> friendRequestItems = null;
        Dictionary<long, CDRequestItem> npcRequestItems = null;
         
        List<CDRequestItem> notEnoughNpcRequestItems = new List<CDRequestItem>();
        List<CDRequestItem> notEnoughFriendRequestItems = new List<CDRequestItem>();
        List<CDRequestItem> waitRequestItems = new List<CDRequestItem>();

        if (!isFriendRoom)
        {
            myRequestItems = CDRequest.Get.ValrinorMyRequests;
            friendRequestItems = CDRequest.Get.ValrinorFriendRequests;
            npcRequestItems = CDRequest.Get.ValrinorNpcRequests;
        }
        else 
        {
            myRequestItems = null;
            npcRequestItems = null;
            // In a friend's room only the friend's request dictionary is shown; own and NPC
            // entries stay null and are skipped.
            friendRequestItems = RsGlobalUserMgr.Get.FriendData != null ? RsGlobalUserMgr.Get.FriendData.ValrinorFriendRequests : null;
        }

        #region 내 의뢰 처리
        if (myRequestItems != null)
        {
            if (myRequestItems.Count > 0)
            {
                foreach (var item in myRequestItems)
                {
                    ItemDatas.Add(new RsUILayoutRequestUserSlot.RequestUserSlotData(item.Value));
                }
            }

            if (!isFriendRoom)
            {
                // A negative result, when there are more own requests than the limit, adds no
                // blanks.
                var blankCount = RsServerConstants.Get.REQUEST_MY_LIMIT_COUNT - myRequestItems.Count;
                if (blankCount > 0)
                {
                    for (int i = 0; i < blankCount; i++)
                    {
                        ItemDatas.Add(new RsUILayoutRequestUserSlot.RequestUserSlotData());
                    }
                }
            }
        }
        #endregion

        // On the Square field, friend requests come before NPC requests in each group; elsewhere
        // NPC requests come first. The groups are filled in turn: ready items, then items lacking,
        // then one shared waiting list in the order its entries were collected.
        if (ObjectManager.instance != null && ObjectManager.instance.CurFieldType == FieldType.Square)
        {
            SetValrinorFriendRequestList(friendRequestItems, ref notEnoughFriendRequestItems, ref waitRequestItems);
            SetValrinorNpcRequestList(npcRequestItems, ref notEnoughNpcRequestItems, ref waitRequestItems);

            SetValrinorWaitFriendRequestList(notEnoughFriendRequestItems);
            SetValrinorWaitNpcRequestList(notEnoughNpcRequestItems);
            SetValrinorWaitRequestList(waitRequestItems);
        }
        else
        {
            SetValrinorNpcRequestList(npcRequestItems, ref notEnoughNpcRequestItems, ref waitRequestItems);
            SetValrinorFriendRequestList(friendRequestItems, ref notEnoughFriendRequestItems, ref waitRequestItems);

            SetValrinorWaitNpcRequestList(notEnoughNpcRequestItems);
            SetValrinorWaitFriendRequestList(notEnoughFriendRequestItems);
            SetValrinorWaitRequestList(waitRequestItems);
        }
    }

    /// <summary>
    /// Splits NPC requests three ways. A request that is not waiting and whose item the player
    /// holds enough of goes straight into ItemDatas; one that is not waiting but short goes to the
    /// not-enough list; a waiting one goes to the wait list. Missing request table data is looked
    /// up and cached on the item. A null NpcRequest or an id absent from the table ends the whole
    /// pass, leaving later entries unsorted.
    /// </summary>
    private void SetValrinorNpcRequestList(Dictionary<long, CDRequestItem> NpcRequests, ref List<CDRequestItem> NotEnough_NpcRequestList, ref List<CDRequestItem> WaitRequestItems)
    {
        if (NpcRequests != null)
        {
            if (NpcRequests.Count > 0)
            {
                foreach (var item in NpcRequests)
                {
                    if (item.Value == null)
                        continue;

                    if (item.Value.NpcRequest == null)
                        return;

                    if (item.Value.NpcRequestData == null)
                    {
                        // Cached on the item so the later wait-list passes need no second lookup.
                        DBC_RequestData NpcRequestData = DBC_RequestData.GetData(item.Value.RequestDataId);
                        if (NpcRequestData == null)
                        {
                            return;
                        }
                        else
                        {
                            item.Value.NpcRequestData = NpcRequestData;
                        }
                    }

                    if (item.Value.RequestState != eOtherRequestState.Wait)
                    {
                        if (RsGlobalUserMgr.Get.MyData.IsEnoughItem(item.Value.ItemId, item.Value.ItemCount, true))
                        {
                            ItemDatas.Add(new RsUILayoutRequestNpcSlot.RequestNpcSlotData(item.Value, item.Value.NpcRequestData));
                             
                        }
                        else
                        {
                            NotEnough_NpcRequestList.Add(item.Value);
                             
                        }
                    }
                    else
                    {
                        WaitRequestItems.Add(item.Value);
                         
                    }
                }
            }
        }
    }

    /// <summary>
    /// Splits friend requests the same three ways as the NPC version. It iterates a copied list of
    /// the values, so the dictionary itself is not reordered.
    /// </summary>
    private void SetValrinorFriendRequestList(Dictionary<string, CDRequestItem> FriendRequests, ref List<CDRequestItem> NotEnough_FriendRequestList, ref List<CDRequestItem> WaitRequestItems)
    {
        if (FriendRequests != null)
        {
            if (FriendRequests.Count > 0)
            {
                #region 내 집(광장) 의뢰 정렬
                var Requests = FriendRequests.Values.ToList();
                if (ObjectManager.instance != null && ObjectManager.instance.CurFieldType == FieldType.Square)
                {
                    // Moves Square-placed requests ahead of the others; any two entries on the
                    // same side compare equal. List.Sort is not stable, so their relative order
                    // may change.
                    Requests.Sort((left, right) =>
                    {
                        if (left.RequestPlaceType != eRequestPlaceType.Square && right.RequestPlaceType == eRequestPlaceType.Square)
                            return 1;
                        else if (left.RequestPlaceType == eRequestPlaceType.Square && right.RequestPlaceType != eRequestPlaceType.Square)
                            return -1;

                        return 0;
                    });
                }
                #endregion

                for (int i = 0; i < Requests.Count; i++)
                {
                    var item = Requests[i];
                    if (item == null)
                        continue;

                    if (item.RequestState != eOtherRequestState.Wait)
                    {
                        if (RsGlobalUserMgr.Get.MyData.IsEnoughItem(item.ItemId, item.ItemCount, true))
                        {
                            ItemDatas.Add(new RsUILayoutRequestFriendSlot.RequestFriendSlotData(item));
                            
                        }
                        else
                        {
                            NotEnough_FriendRequestList.Add(item);
                             
                        }
                    }
                    else
                    {
                        WaitRequestItems.Add(item);
                        
                    }
                }
            }
        }
    }

    /// <summary>
    /// Appends the NPC requests lacking items after every ready slot. Table data is looked up again
    /// only if it is not already cached, and a missing table entry stops the loop.
    /// </summary>
    private void SetValrinorWaitNpcRequestList(List<CDRequestItem> NotEnough_NpcRequestList)
    {
        for (int i = 0; i < NotEnough_NpcRequestList.Count; i++)
        {
            var item = NotEnough_NpcRequestList[i];
            if (item == null)
                continue;
             

            if (item.NpcRequestData == null)
            {
                DBC_RequestData NpcRequestData = DBC_RequestData.GetData(item.RequestDataId);
                if (NpcRequestData != null)
                {
                    item.NpcRequestData = NpcRequestData;
                }
                else
                {
                    return;
                }
            }

            ItemDatas.Add(new RsUILayoutRequestNpcSlot.RequestNpcSlotData(item, item.NpcRequestData));
        }
    }

    /// <summary>
    /// Appends friend requests lacking items, in the order they were collected.
    /// </summary>
    private void SetValrinorWaitFriendRequestList(List<CDRequestItem> NotEnough_FriendRequestList)
    {
        for (int i = 0; i < NotEnough_FriendRequestList.Count; i++)
        {
            var Data = NotEnough_FriendRequestList[i];

            ItemDatas.Add(new RsUILayoutRequestFriendSlot.RequestFriendSlotData(Data));
        }
    }

    /// <summary>
    /// Appends waiting requests last, choosing the slot type by RequestType; types other than
    /// Friend and Npc are dropped.
    /// </summary>
    private void SetValrinorWaitRequestList(List<CDRequestItem> WaitRequestItems)
    {
        for (int i = 0; i < WaitRequestItems.Count; ++i)
        {
            var Data = WaitRequestItems[i];
            if (Data == null)
                continue;
             

            if (Data.RequestType == eRequestType.Friend)
            {
                ItemDatas.Add(new RsUILayoutRequestFriendSlot.RequestFriendSlotData(Data));
            }
            else if (Data.RequestType == eRequestType.Npc)
            {
                if (Data.NpcRequestData == null)
                {
                    var NpcRequestData = DBC_RequestData.GetData(Data.RequestDataId);
                    if (NpcRequestData != null)
                    {
                        Data.NpcRequestData = NpcRequestData;
                    }
                    else
                    {
                        return;
                    }
                }
                ItemDatas.Add(new RsUILayoutRequestNpcSlot.RequestNpcSlotData(Data, Data.NpcRequestData));
            }
        }
    }

    /// <summary>
    /// Rebuilds ItemDatas for the current network kind. The Client path reads one dictionary keyed
    /// by request type, taken from the friend's data in a friend's room or from CDRequest
    /// otherwise. It builds the same order as the Valrinor path off the Square: own requests,
    /// blanks, ready NPC, ready friend, lacking NPC, lacking friend, then waiting ones.
    /// </summary>
    public void SetRequestList()
    {
        // Without a network instance the list is left as it was.
        if (null == RsNetwork.Get)
            return;

        // Valrinor uses its own keyed dictionaries and ordering. Only the Client kind uses the typed
        // dictionary below; any other kind leaves the list as it was.
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            SetValrinorRequestList();
            return;
        }

        if (RsNetwork.Kind != eRsNetworkKind.Client)
            return;

        ItemDatas.Clear();

        bool isFriendRoom = ObjectManager.instance != null ? (ObjectManager.instance.isFriendHome && !IsOpenRequestInFriendHome) : false;

        Dictionary<eRequestType, Dictionary<long, CDRequestItem>> requestItems = null;
        if (isFriendRoom)
        {
            requestItems = RsGlobalUserMgr.Get.FriendData != null ? RsGlobalUserMgr.Get.FriendData.FriendRequests : null;
        }
        else
        {
            requestItems = CDRequest.Get.GetRequestItems();
        }

        List<CDRequestItem> waitRequestItems = new List<CDRequestItem>();
        List<CDRequestItem> npcRequestDataItems = new List<CDRequestItem>();
        List<CDRequestItem> friendRequestDataItems = new List<CDRequestItem>();
        // A null source returns after ItemDatas was cleared, leaving it empty.
        if (requestItems == null)
        {
            return;
        }

        #region 내 의뢰 처리
        if (requestItems.ContainsKey(eRequestType.Me))
        {
            if (requestItems[eRequestType.Me].Count > 0)
            {
                foreach (var item in requestItems[eRequestType.Me])
                {
                    ItemDatas.Add(new RsUILayoutRequestUserSlot.RequestUserSlotData(item.Value));
                }
            }
        }

        // Blanks pad own slots up to REQUEST_MY_LIMIT_COUNT; with no Me entry the count stays 0,
        // so every slot up to the limit is blank.
        if (!isFriendRoom)
        {
            int myRequestCount = 0;
            if (requestItems.ContainsKey(eRequestType.Me))
            {
                if (requestItems[eRequestType.Me].Count > 0)
                {
                    myRequestCount = requestItems[eRequestType.Me].Count;
                }
            }

            var blankCount = RsServerConstants.Get.REQUEST_MY_LIMIT_COUNT - myRequestCount;
            if (blankCount > 0)
            {
                for (int i = 0; i < blankCount; i++)
                {
                    ItemDatas.Add(new RsUILayoutRequestUserSlot.RequestUserSlotData());
                }
            }
        }

        #endregion

        #region NPC의뢰 처리
        if (requestItems.ContainsKey(eRequestType.Npc))
        {
            if (requestItems[eRequestType.Npc].Count > 0)
            {
                foreach (var item in requestItems[eRequestType.Npc])
                {
                    // NPC entries take their item id and count from the request table on every
                    // rebuild, overwriting what the item held; a missing table row ends the whole
                    // rebuild.
                    DBC_RequestData NpcRequestData = DBC_RequestData.GetData(item.Value.RequestDataId);
                    if (NpcRequestData == null)
                    {
                        return;
                    }

                    item.Value.ItemId = NpcRequestData.RequestItemId;
                    item.Value.ItemCount = RsUtil.CheckRequestItemValue(NpcRequestData.RequestItemValue);

                    if (item.Value.RequestState != eOtherRequestState.Wait)
                    {
                        // The third argument is false here but true in the Valrinor path.
                        if (RsGlobalUserMgr.Get.MyData.IsEnoughItem(item.Value.ItemId, item.Value.ItemCount, false))
                        {
                            ItemDatas.Add(new RsUILayoutRequestNpcSlot.RequestNpcSlotData(item.Value, NpcRequestData));
                        }
                        else
                        {
                            npcRequestDataItems.Add(item.Value);
                        }
                    }
                    else
                    {
                        waitRequestItems.Add(item.Value);
                    }
                }
            }
        }
        #endregion

        #region 수집 의뢰 처리 (친구, 플레이어, Npc 의뢰)
        if (requestItems.ContainsKey(eRequestType.Friend))
        {
            if (requestItems[eRequestType.Friend].Count > 0)
            {
                foreach (var item in requestItems[eRequestType.Friend])
                {
                    if (item.Value.RequestState != eOtherRequestState.Wait)
                    {
                        if (RsGlobalUserMgr.Get.MyData.IsEnoughItem(item.Value.ItemId, item.Value.ItemCount, false))
                        {
                            ItemDatas.Add(new RsUILayoutRequestFriendSlot.RequestFriendSlotData(item.Value));
                        }
                        else
                        {
                            friendRequestDataItems.Add(item.Value);
                        }
                    }
                    else
                    {
                        waitRequestItems.Add(item.Value);
                    }
                }
            }
        }
        #endregion

        #region 아이템 부족한 의뢰 추가
        // The table is read again for each lacking NPC request, since the Client path does not
        // cache it on the item.
        for (int i = 0; i < npcRequestDataItems.Count; ++i)
        {
            var npcRequestDataItem = npcRequestDataItems[i];
            DBC_RequestData NpcRequestData = DBC_RequestData.GetData(npcRequestDataItem.RequestDataId);
            if (NpcRequestData == null)
            {
                return;
            }

            ItemDatas.Add(new RsUILayoutRequestNpcSlot.RequestNpcSlotData(npcRequestDataItem, NpcRequestData));
        }
        for (int j = 0; j < friendRequestDataItems.Count; j++)
        {
            var cdReqItem = friendRequestDataItems[j];

            ItemDatas.Add(new RsUILayoutRequestFriendSlot.RequestFriendSlotData(cdReqItem));
        }
        for (int i = 0; i < waitRequestItems.Count; i++)
        {
            var waitReqItem = waitRequestItems[i];

            if (waitReqItem.RequestType == eRequestType.Friend)
            {
                ItemDatas.Add(new RsUILayoutRequestFriendSlot.RequestFriendSlotData(waitReqItem));
            }
            else if (waitReqItem.RequestType == eRequestType.Npc)
            {
                var NpcRequestData = DBC_RequestData.GetData(waitReqItem.RequestDataId);
                if (NpcRequestData == null)
                {
                    return;
                }

                ItemDatas.Add(new RsUILayoutRequestNpcSlot.RequestNpcSlotData(waitReqItem, NpcRequestData));
            }
        }
        #endregion
    }

    /// <summary>
    /// Lays ItemDatas out as rows of AutoLayoutItemCountForLine inside a vertical group, with an
    /// optional top space first. The row count rounds up: 7 items at 3 per line gives 7/3 = 2, plus
    /// 1 for the remainder, so 3 rows holding 3, 3 and 1 items.
    /// </summary>
    public void UpdateLayoutScroll(bool IsSaveScroll = false)
    {
        if (RequestLayout != null)
        {
            // The overlay space is kept only when the event banner is shown, otherwise 0.
            RequestLayout.OverlaySpace = IsEnableEvent() ? OverlaySpaveValue : 0;

            // Either keeps the current scroll position as the start to apply at the end, or clears
            // it.
            if (IsSaveScroll)
                RequestLayout.ShowPositionToStartPosition();
            else
                RequestLayout.ClearStartPosition();

            RequestLayout.BeginLayoutScroll(eRsLayoutDir.Vertical);

            RsUILayoutGroup group = RequestLayout.BeginVertical("Request_BeginVertical", eRsLayoutAlign.Center);

            int Row = 0;
            int Index = 0;
            int totalCount = ItemDatas.Count / RequestLayout.AutoLayoutItemCountForLine;
            if (ItemDatas.Count % RequestLayout.AutoLayoutItemCountForLine != 0)
            {
                totalCount += 1;
            }

            if (RequestLayout.MainTopSpace > 0)
            {
                RequestLayout.AddSpace(1, RequestLayout.MainTopSpace);
            }

            for (int i = 0; i < totalCount; i++)
            {
                // Each row gets a name carrying its index, such as Row : 2.
                RequestLayout.BeginHorizontal(string.Format("Request_BeginHorizontal. Row : {0}", Row.ToString()), eRsLayoutAlign.TopLeft);
                for (int j = 0; j < RequestLayout.AutoLayoutItemCountForLine; j++)
                {
                    if (ItemDatas.Count > Index)
                    {
                        var itemData = ItemDatas[Index];
                        var prefabType = GetPrefabType(itemData);
                        if (prefabType == null)
                            return;

                        RequestLayout.AddItem(prefabType, itemData);
                        Index++;
                    }
                    else
                    {
                        break;
                    }
                }
                RequestLayout.EndHorizontal();
                Row++;
            }

            RequestLayout.EndVertical();
            RequestLayout.EndLayoutScroll();
            RequestLayout.RefreshScrollView(true);

            // Applied last, after the content is built and refreshed.
            RequestLayout.ApplyStartPosition();
        }
    }

    #region 친구 배달 의뢰 처리 함수 (보관 유효시간)
    /// <summary>
    /// Copies the share time from the given slot data onto the first listed slot whose user request
    /// has the same id; other fields and any later matches are untouched. Null data, item or user
    /// request does nothing.
    /// </summary>
    public void ChangeShareTime(RsUILayoutRequestBaseSlot.RequestSlotData Data)
    {
        if (Data != null && Data.cdRequestItem != null && Data.cdRequestItem.UserRequest != null)
        {
            if (ItemDatas != null)
            {
                for (int i = 0; i < ItemDatas.Count; i++)
                {
                    var item = ItemDatas[i] as RsUILayoutRequestBaseSlot.RequestSlotData;
                    if (item.cdRequestItem != null && item.cdRequestItem.UserRequest != null)
                    {
                        if (item.cdRequestItem.UserRequest.id == Data.cdRequestItem.UserRequest.id)
                        {
                            item.cdRequestItem.UserRequest.shareTime = Data.cdRequestItem.UserRequest.shareTime;
                            break;
                        }
                    }
                }
            }
        }
    }
    #endregion

    #region 전체 의뢰 포기하기 버튼 핸들러

    /// <summary>
    /// Shows a failure message when CDRequest refuses; otherwise asks for confirmation and passes
    /// the callback that sends the request.
    /// </summary>
    public void OnButton_GiveUpAllRequest()
    {
        if(!CDRequest.Get.IsPossibleGiveUpRequest())
        {
            RsString.MsgBox(Ref_MessageBox.Request_Button_Failed);
            return;
        }

        RsString.MsgBox(Ref_MessageBox.Request_Refusal_Ask, _GiveUpAllRequest_Valrinor);
    }
    private void _GiveUpAllRequest_Valrinor(RsUIMessageBox msgBox, Type_MessageBoxResult result)
    {
        // Any result but OK cancels; the list is not touched here.
        if (result != Type_MessageBoxResult.OK)
            return;

        RsTask.Get.Request(RsRequest._GiveUpAllRequest_Valrinor());
    }
    #endregion
}
