/*
 * Shows one item request in a window, either the player's own, a friend's or an NPC's, with the
 * requested item, the owned count, a character model and, for NPC requests, the rewards. Each
 * SetRequestInfoBy* entry point closes the window, stores the slot data and the current
 * CDRequestItem, fills the widgets and pushes the same data into the CDRequestInfo.Get context. It
 * then binds the accept and give-up delegates for that request type and shows the window. Buttons
 * call those delegates, which queue server requests through RsTask, choosing Valrinor or other
 * calls by RsNetwork.Kind. After the server answers, the After*AcceptProcess coroutines hold an
 * input lock while they play reward effects. They then refresh the request main window and show
 * any pending level-up result.
 */
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The context bound through SetContext in every setup path is CDRequestInfo.Get, the type named in
/// this attribute.
/// </summary>
[ContextLink(typeof(ZenteDex.GameContext.CDRequestInfo))]
public class RsUIWindowRequestInfo : RsUIWindow {

    //  Member Variables
    private _OnButtonAccept                         onButtonAccept;
    /// <summary>
    /// Bound to RequestCancel for the player's own request, which asks with a commission and price
    /// name, and to RequestGiveUp for friend and NPC requests. Both confirmations end in
    /// Res_Request_Cancel.
    /// </summary>
    private _OnButtonGiveUp                         onButtonGiveUp;

    //------------------------------------------------
    //	Inspector Settings : Common
    //------------------------------------------------
    [Header("Common")]
    public RsObjectHandler                          m_CharacterObjectHandler;
    /// <summary>
    /// Passed to RsUtil.SetTk2dSprite in SetItemInfo, and only when m_BaseItemInfo's icon sprite is
    /// also set.
    /// </summary>
    public RsObjectHandler                          m_ItemObjectHandler;
    /// <summary>
    /// Besides showing the requested item, its world position is where the item-minus effect starts
    /// after an accept.
    /// </summary>
    public RsUIBaseItemSlotInfo                     m_BaseItemInfo;
    /// <summary>
    /// For the player's own request this label gets a fixed color-tagged count. For friend and NPC
    /// requests it gets the owned/required text from SetItemCountInfo.
    /// </summary>
    public UILabel                                  m_ItemCountLabel;
    /// <summary>
    /// Re-aligned in SetNpcReward after the reward widgets have been toggled and re-anchored.
    /// </summary>
    public RsUIChildWidgetAlign                     m_RewardAlign;

    //------------------------------------------------
    //	Inspector Settings : Npc Reward Infomation
    //------------------------------------------------    
    [Header("NpcReward")]
    public UIWidget[]                               m_NpcRewardWidgets;                 // 0:Exp 1:Gold 2:Heart 3:Cash 4:Gf 5:Item1 6:Item2 7:Item3
    /// <summary>
    /// Passed together with m_NpcRewardWidgets to SetRewardByType, which fills the label of each
    /// reward slot it turns on.
    /// </summary>
    public UILabel[]                                m_NpcRewardLabels;
    /// <summary>
    /// Filled only by SetNpcBuffReward, with the buff amount clamped at zero.
    /// </summary>
    public UILabel                                  m_NpcRewardBuffExpLabel;
    public UILabel                                  m_NpcRewardBuffGoldLabel;
    public UILabel                                  m_NpcRewardBuffGFLabel;
    /// <summary>
    /// This and the three sprite arrays below are handed unchanged to SetRewardByType for the item
    /// reward slots.
    /// </summary>
    public RsObjectHandler[]                        m_RewardItemObjectHandler;
    public UISprite[]                               m_RewardItemSprite;
    public UISprite[]                               m_RewardItemSkinColorBGLayerA;
    public UISprite[]                               m_RewardItemSkinColorBGLayerB;
    /// <summary>
    /// Enabled when an NPC request or NPC thanks is shown, then swapped for m_ReplyNpcDialogue
    /// after the 2-second timer in OnButton_NpcDialogueSelfDisable.
    /// </summary>
    public RsUITweenAnimPlayer                      m_NpcDialogue;
    public RsUITweenAnimPlayer                      m_ReplyNpcDialogue;

    //------------------------------------------------
    //	Inspector Settings : Friend Reward Infomation
    //------------------------------------------------    
    [Header("FriendReward")]
    public RsUIUrlImageLoader                       m_UrlLoader;
    /// <summary>
    /// Fallback sprite handed to RsUtil.SetProfileImage on both network paths of
    /// SetRequestInfoByFriend.
    /// </summary>
    public UISprite                                 m_DefaultProfileSprite;
    

    //------------------------------------------------
    //	Variable : Non Serialized
    //------------------------------------------------
    // Init Info
    private eRequestType                            RequestType;
    /// <summary>
    /// Shared by all three request types and read by every button handler, which return early when
    /// it is null. OnHideAfter does not clear it.
    /// </summary>
    private CDRequestItem                           m_CurrentRequestItem;
    /// <summary>
    /// Kept after hiding while Request mode still exists, so ShowWindowForce can rebuild the same
    /// friend request. SetRequestInfoByNpc clears it, and so does SetRequestInfoByUser when the UI
    /// mode is Request.
    /// </summary>
    private RsUILayoutRequestFriendSlot.RequestFriendSlotData m_FriendData                      = null;
    private UserProfile                             m_FriendProfile                             = null;
    private List<UserDressroomItem>                 m_FriendItems                               = null;
    /// <summary>
    /// Checked before m_FriendData in ShowWindowForce and UpdateUIByItemChange.
    /// SetRequestInfoByFriend nulls it, so only one of the two is normally set.
    /// </summary>
    private RsUILayoutRequestNpcSlot.RequestNpcSlotData m_NpcData                               = null;
    /// <summary>
    /// Set only by SetRequestInfoByUser and read only by UpdateByShareTimeLine. OnHideAfter does
    /// not clear it.
    /// </summary>
    private RsUILayoutRequestUserSlot.RequestUserSlotData m_CurrentUserData                     = null;
    /// <summary>
    /// Read by _AfterAcceptProcess, and only shown when IsLevelUp is true. Nothing in this class
    /// clears it.
    /// </summary>
    public ResLevelUpInfo _resLevelUpInfo_Client;
    /// <summary>
    /// Consumed once: whichever of OnHideAfter or the Valrinor coroutines sees it first shows the
    /// level-up window and nulls it, so the result is not shown twice.
    /// </summary>
    public List<LevelUpInfo> _resLevelUpInfo_Valrinor;

    //////////////////////////////////////////////////
    //  Properties
    //////////////////////////////////////////////////
    public string RequestId_Valrinor
    {
        get
        {
            // Returns string.Empty when no request has been loaded yet.
            if (m_CurrentRequestItem != null)
                return m_CurrentRequestItem.UserRequest.id;

            return string.Empty;
        }
    }

    public int CurrentRequestRequireCount()
    {
        // 0 when no request is loaded.
        if (m_CurrentRequestItem != null)
            return m_CurrentRequestItem.ItemCount;

        return 0;
    }

    //////////////////////////////////////////////////
    //  User Methodds
    //////////////////////////////////////////////////
    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
        // NPC rewards are filled here as well because SetRequestInfoByNpc fills them immediately
        // only when the window is already in show state.
        SetNpcRewardShowAfter();
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();
        // Releases the RequestAccept input lock that the accept coroutines take, so hiding the
        // window while a coroutine is still running does not leave input locked.
        RsUIGlobalCommon.Get.GlobalInputLock(eRsLock.RequestAccept, false, true);

        // Shows a Valrinor level-up result that no coroutine has shown yet. Nulling it afterwards
        // prevents a second display.
        if (_resLevelUpInfo_Valrinor != null)
        {
            ZenteDex.GameContext.CDLevelUpResult.Get.ShowWindowByRequestAccept_Valrinor(_resLevelUpInfo_Valrinor);
            _resLevelUpInfo_Valrinor = null;
        }

        // Slot data survives a hide while Request mode is still open, which is what
        // ShowWindowForce relies on. Once that mode is gone it is dropped. m_CurrentRequestItem
        // and m_CurrentUserData are left as they are.
        if (RsUtil.IsExistModeNow(eRsUIMode.Request) == false)
        {
            m_FriendData = null;
            m_FriendProfile = null;
            m_FriendItems = null;
            m_NpcData = null;
        }
    }

    protected override void OnShowActionFinish()
    {
        base.OnShowActionFinish();
        // Re-anchors the count label once the show animation has ended.
        if (m_ItemCountLabel != null)
            m_ItemCountLabel.UpdateAnchors();
    }

    public void CloseWindowForce()
    {
        CloseWindow();
    }

    public void ShowWindowForce()
    {
        // Rebuilds the last shown request with NPC taking priority over friend. With neither set,
        // for example after a user request, it only reshows the window with the state it already
        // has and fires the update event.
        if (m_NpcData != null)
        {
            SetRequestInfoByNpc(m_NpcData);
        }
        else if (m_FriendData != null)
        {
            SetRequestInfoByFriend(m_FriendData, m_FriendProfile, m_FriendItems);
        }
        else
        {
            ShowWindow();
            EventExecuteUpdateInfo();
        }
    }

    private void SetNpcRewardShowAfter()
    {
        // Only NPC requests with stored data get rewards. Friend and user requests leave the
        // reward widgets untouched.
        if (RequestType == eRequestType.Npc && m_NpcData != null)
        {
            SetNpcReward(m_NpcData);
        }
        else
        {            
            return;
        }
    }

    public void SetRequestInfoByUser(RsUILayoutRequestUserSlot.RequestUserSlotData UserData)
    {
        // Each setup path closes first and shows again at the end. ShowWindow is skipped here when
        // the UI mode is not Request.
        CloseWindow();

        RequestType = eRequestType.Me;
        m_CurrentUserData = UserData;
        // The own request's CDRequestItem becomes the target of the receive and cancel buttons.
        m_CurrentRequestItem = UserData.cdRequestItem;
        //---------------------------------------------------------
        // Item Slot Setting
        SetItemInfo(UserData);

        if(m_ItemCountLabel != null)
        {
            // Shows only the required count, color-tagged and closed with [-], not the
            // owned/required comparison that SetItemCountInfo builds.
            string Status = string.Format("{0}{1}[-]", "[ad8b81FF]", UserData.cdRequestItem.ItemCount.ToString());
            RsUtil.SetLabelText(m_ItemCountLabel, Status);
            m_ItemCountLabel.UpdateAnchors();
        }

        // Request Info Variable Setting
        ZenteDex.GameContext.CDRequestInfo.Get.SetRequestInfoByUser(UserData);

        // 3D Object Setting
        if (m_CharacterObjectHandler != null)
        {
            // The player's own character is shown for an own request; InitCharObject needs
            // DisplayType set first.
            m_CharacterObjectHandler.DisplayType = RsObjectHandler.eDisplay.MyChar;
            m_CharacterObjectHandler.InitCharObject();
        }        

        onButtonAccept = RequestReceive;
        onButtonGiveUp = RequestCancel;
        SetContext(ZenteDex.GameContext.CDRequestInfo.Get);
        // Own requests show no NPC dialogue. This also cancels a dialogue timer still pending from
        // an earlier NPC request.
        NotUseDialogue();

        // Outside Request mode the data and context are still updated but the window is not shown.
        if( RsUIMode.Current == eRsUIMode.Request)
        {
            // 요청 잡기일때처럼 윈도우를 재호피했을때 다시보여지는 버그방지.
            m_FriendData = null;
            m_NpcData = null;
            ShowWindow();
        }

        EventExecuteUpdateInfo();
    }

    /// <summary>
    /// Re-reads owned counts after the inventory changes, for friend or NPC requests. For an own
    /// request only the update event fires, because its label holds a fixed count.
    /// </summary>
    public void UpdateUIByItemChange()
    {
        if (m_FriendData != null)
        {
            SetItemCountInfo(m_FriendData.cdRequestItem.ItemId, m_FriendData.cdRequestItem.ItemCount);
            ZenteDex.GameContext.CDRequestInfo.Get.SetRequestInfoByFriend(m_FriendData);
        }
        else if (m_NpcData != null)
        {
            SetItemCountInfo(m_NpcData.cdRequestItem.ItemId, m_NpcData.cdRequestItem.ItemCount);
            ZenteDex.GameContext.CDRequestInfo.Get.SetRequestInfoByNpc(m_NpcData);
        }
        
        EventExecuteUpdateInfo();
    }

    /// <summary>
    /// userProfile and equipedDressroomItems are used only on the Valrinor path. There userProfile
    /// is dereferenced, so it must be non-null even though it defaults to null.
    /// </summary>
    public void SetRequestInfoByFriend(RsUILayoutRequestFriendSlot.RequestFriendSlotData FriendData, UserProfile userProfile = null, List<UserDressroomItem> equipedDressroomItems = null)
    {
        CloseWindow();

        RequestType = eRequestType.Friend;
        m_FriendData = FriendData;
        m_FriendProfile = userProfile;
        m_FriendItems = equipedDressroomItems;
        // Clearing NPC data makes ShowWindowForce and UpdateUIByItemChange pick the friend branch.
        m_NpcData = null;
        m_CurrentRequestItem = FriendData.cdRequestItem;
        //---------------------------------------------------------
        // Item Slot Setting
        SetItemInfo(FriendData);
        SetItemCountInfo(FriendData.cdRequestItem.ItemId, FriendData.cdRequestItem.ItemCount);

        // Request Info Variable Setting
        ZenteDex.GameContext.CDRequestInfo.Get.SetRequestInfoByFriend(FriendData);

        // Profile & 3D Object Setting
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            // Valrinor takes the picture URL and the character from the passed profile and
            // dressroom items.
            RsUtil.SetProfileImage(userProfile.profileUrl, m_UrlLoader, m_DefaultProfileSprite, true, true, null, true);
            if (m_CharacterObjectHandler != null)
                RsUtil.SetFriendChar(m_CharacterObjectHandler, userProfile, equipedDressroomItems);
        }
        else
        {
            // Other networks take both the picture and the character from friendInfo stored on the
            // request item itself.
            RsUtil.SetProfileImage(FriendData.cdRequestItem.friendInfo, m_UrlLoader, m_DefaultProfileSprite, null, true);
            if (m_CharacterObjectHandler != null)
                RsUtil.SetFriendChar(m_CharacterObjectHandler, FriendData.cdRequestItem.friendInfo.FriendChar);
        }

        onButtonAccept = RequestAccept;
        onButtonGiveUp = RequestGiveUp;
        SetContext(ZenteDex.GameContext.CDRequestInfo.Get);
        NotUseDialogue();
        // Unlike the own-request path, friend requests show the window regardless of UI mode.
        ShowWindow();

        EventExecuteUpdateInfo();
    }

    public void OnButton_ShowFriendProfile()
    {
        // While visiting a friend's home, the profile opens only if the request window was opened
        // there.
        if (ObjectManager.instance.isFriendHome && RsUIMode.WindowRequestMain.IsOpenRequestInFriendHome == false)
            return;

        if (m_CurrentRequestItem == null)
            return;

        // Valrinor fetches the profile from the server by playerId and nickname. Other networks
        // open the profile window directly with the locally held friendInfo.
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            RsTask.Get.Request(RsRequest._GetUserProfile(m_CurrentRequestItem.valrinorFriendInfo.briefProfile.playerId, m_CurrentRequestItem.valrinorFriendInfo.briefProfile.nickname), false, null, 100, 0);
        }
        else
        {
            RsUIMode.WindowFriendProfile.ShowFriendProfileWindow(m_CurrentRequestItem.friendInfo);
        }
    }

    public void SetRequestInfoByNpc(RsUILayoutRequestNpcSlot.RequestNpcSlotData NpcData)
    {
        CloseWindow();

        RequestType = eRequestType.Npc;
        m_CurrentRequestItem = NpcData.cdRequestItem;
        m_NpcData = NpcData;
        // m_FriendProfile and m_FriendItems are not cleared here; ShowWindowForce checks NPC data
        // first, so they are not used while NPC data is set.
        m_FriendData = null;
        //---------------------------------------------------------
        // Item Slot Setting
        SetItemInfo(NpcData);
        SetItemCountInfo(NpcData.cdRequestItem.ItemId, NpcData.cdRequestItem.ItemCount);

        // Request Info Variable Setting
        ZenteDex.GameContext.CDRequestInfo.Get.SetRequestInfoByNpc(NpcData);

        // When the window is not in show state yet, OnShowAfter fills the rewards through
        // SetNpcRewardShowAfter instead.
        if (IsShowState)
            SetNpcReward(NpcData);

        // 3D Object Setting
        if (m_CharacterObjectHandler != null)
        {
            // NPC characters use CustomCharWithID display before SetNpcCharacter builds the model
            // from the slot data.
            m_CharacterObjectHandler.DisplayType = RsObjectHandler.eDisplay.CustomCharWithID;
            RsUILayoutRequestNpcSlot.SetNpcCharacter(m_CharacterObjectHandler, NpcData, null);
        }

        onButtonAccept = RequestAccept;
        onButtonGiveUp = RequestGiveUp;
        SetContext(ZenteDex.GameContext.CDRequestInfo.Get);

        // Shows the NPC line, then starts the timer that swaps it for the reply after 2 seconds.
        if (m_NpcDialogue != null)
        {
            m_NpcDialogue.SelfEnable();
            OnButton_NpcDialogueSelfDisable();
        }

        ShowWindow();
        EventExecuteUpdateInfo();
    }

    /// <summary>
    /// Hides the reply and restarts the 2-second swap timer, so each tap pushes the swap back.
    /// Example: taps at 0 s and 1.5 s swap at 3.5 s, not 2 s.
    /// </summary>
    public void OnButton_NpcDialogueSelfDisable()
    {
        if (m_ReplyNpcDialogue != null)
            m_ReplyNpcDialogue.SelfDisable();

        // Invoke and CancelInvoke find the method by this string, so renaming
        // NpcDialogueSelfDisable breaks both calls without a compile error.
        CancelInvoke("NpcDialogueSelfDisable");
        Invoke("NpcDialogueSelfDisable", 2f);
        EventExecuteUpdateInfo();
    }

    /// <summary>
    /// Timer target: hides the NPC line and shows the reply dialogue.
    /// </summary>
    private void NpcDialogueSelfDisable()
    {
        if (m_NpcDialogue != null)
            m_NpcDialogue.SelfDisable();

        if (m_ReplyNpcDialogue != null)
            m_ReplyNpcDialogue.SelfEnable();
    }

    /// <summary>
    /// Cancelling first stops a timer left over from an NPC request from re-enabling the reply on a
    /// user or friend view.
    /// </summary>
    private void NotUseDialogue()
    {
        CancelInvoke("NpcDialogueSelfDisable");

        if (m_NpcDialogue != null)
            m_NpcDialogue.SelfDisable();

        if (m_ReplyNpcDialogue != null)
            m_ReplyNpcDialogue.SelfDisable();
    }

    private void SetNpcReward(RsUILayoutRequestNpcSlot.RequestNpcSlotData NpcData)
    {
        // All reward slots are hidden first so slots from the previous request do not linger. The
        // three SetRewardByType calls turn on only the ones this request uses.
        foreach (UIWidget Widget in m_NpcRewardWidgets)
            RsUtil.SetActive(Widget, false);

        RsUILayoutRequestNpcSlot.SetRewardByType(NpcData.RequestData.RewType1, NpcData.RequestData.RewStatusValue1, NpcData.RequestData.RewItemId1, NpcData.RequestData.RewItemCnt1, NpcData.RequestData.RewGfValue1, m_NpcRewardWidgets, m_NpcRewardLabels, m_RewardItemObjectHandler, m_RewardItemSprite, m_RewardItemSkinColorBGLayerA, m_RewardItemSkinColorBGLayerB, null, false);
        RsUILayoutRequestNpcSlot.SetRewardByType(NpcData.RequestData.RewType2, NpcData.RequestData.RewStatusValue2, NpcData.RequestData.RewItemId2, NpcData.RequestData.RewItemCnt2, NpcData.RequestData.RewGfValue2, m_NpcRewardWidgets, m_NpcRewardLabels, m_RewardItemObjectHandler, m_RewardItemSprite, m_RewardItemSkinColorBGLayerA, m_RewardItemSkinColorBGLayerB, null, false);
        RsUILayoutRequestNpcSlot.SetRewardByType(NpcData.RequestData.RewType3, NpcData.RequestData.RewStatusValue3, NpcData.RequestData.RewItemId3, NpcData.RequestData.RewItemCnt3, NpcData.RequestData.RewGfValue3, m_NpcRewardWidgets, m_NpcRewardLabels, m_RewardItemObjectHandler, m_RewardItemSprite, m_RewardItemSkinColorBGLayerA, m_RewardItemSkinColorBGLayerB, null, false);

        // Fills the buff labels and context flags for each of the three reward types.
        SetNpcBuffReward(NpcData.RequestData.RewType1, NpcData.RequestData.RewStatusValue1, NpcData.RequestData.RewGfValue1);
        SetNpcBuffReward(NpcData.RequestData.RewType2, NpcData.RequestData.RewStatusValue2, NpcData.RequestData.RewGfValue2);
        SetNpcBuffReward(NpcData.RequestData.RewType3, NpcData.RequestData.RewStatusValue3, NpcData.RequestData.RewGfValue3);

        // Only visible widgets are re-anchored, after their content has changed.
        foreach (UIWidget Widget in m_NpcRewardWidgets)
        {
            if (RsUtil.GetActive(Widget))
                Widget.UpdateAnchors();
        }

        // When the window is not visible, ReAlign is bracketed between the show tween and the hide
        // tween below, with the update event fired in between.
        if (IsShowWindow == false)
        {
            OnTweenPlayShowAction(true);
            EventExecuteUpdateInfo();
        }

        if (m_RewardAlign != null)
            m_RewardAlign.ReAlign();

        if (IsShowWindow == false)
            OnTweenPlayHideAction(true);
    }

    /// <summary>
    /// Computes the buff part through GetNpcBuffReward with true. Negative values show as 0 and
    /// leave the context flag false. Example: 12345 shows "12,345" under a comma-grouping culture
    /// and sets the flag. GOODFEELING uses plain {0} with no grouping, and other reward types are
    /// ignored.
    /// </summary>
    private void SetNpcBuffReward(Ref_RewardType RewardType, int StatusValue, int GfNpcValue)
    {
        int BuffValue = RsUILayoutRequestNpcSlot.GetNpcBuffReward(RewardType, StatusValue, GfNpcValue, true);

        switch (RewardType)
        {
            case Ref_RewardType.EXP:
                if (m_NpcRewardBuffExpLabel != null)
                    RsUtil.SetLabelText(m_NpcRewardBuffExpLabel, string.Format("{0:#,0}", Math.Max(0, BuffValue)));
                ZenteDex.GameContext.CDRequestInfo.Get.IsShowNpcBuffExp = BuffValue > 0;
                break;

            case Ref_RewardType.GOLD:
                if (m_NpcRewardBuffGoldLabel != null)
                    RsUtil.SetLabelText(m_NpcRewardBuffGoldLabel, string.Format("{0:#,0}", Math.Max(0, BuffValue)));
                ZenteDex.GameContext.CDRequestInfo.Get.IsShowNpcBuffGold = BuffValue > 0;
                break;

            case Ref_RewardType.GOODFEELING:
                if (m_NpcRewardBuffGFLabel != null)
                    RsUtil.SetLabelText(m_NpcRewardBuffGFLabel, string.Format("{0}", Math.Max(0, BuffValue)));
                ZenteDex.GameContext.CDRequestInfo.Get.IsShowNpcBuffGF = BuffValue > 0;
                break;
        }
    }

    /// <summary>
    /// Builds the owned/required text from the player's data, with four color tags and the event
    /// count-buff flag. It then re-anchors the label and every child widget, because the text width
    /// changes.
    /// </summary>
    public void SetItemCountInfo(int ItemId, int ItemCount)
    {
        if (m_ItemCountLabel != null)
        {
            string Status = RsGlobalUserMgr.Get.MyData.GetItemCountTextApplyColor(ItemId, ItemCount, "[6c9231FF]", "[e88414FF]", "[d46a64FF]", "[ad8b81FF]", true, true, ZenteDex.GameContext.CDRequest.Get.IsEventRequestCountBuff);
            RsUtil.SetLabelText(m_ItemCountLabel, Status);
            m_ItemCountLabel.UpdateAnchors();

            foreach (UIWidget Widget in m_ItemCountLabel.GetComponentsInChildren<UIWidget>())
                Widget.UpdateAnchors();
        }
    }

    /// <summary>
    /// Skips setup when the request item is missing or its ItemId is 0. The slot is filled with
    /// count 1, and the tk2d flag returned by SetTk2dSprite is not used.
    /// </summary>
    public void SetItemInfo(RsUILayoutRequestBaseSlot.RequestSlotData Data)
    {
        if (m_BaseItemInfo != null && Data.cdRequestItem != null && Data.cdRequestItem.ItemId != 0)
        {
            m_BaseItemInfo.SetItemSlot(Data.ItemData, 1, 0, 0, false, null);

            bool IsTk2dSprite = false;
            if (m_ItemObjectHandler != null && m_BaseItemInfo.m_ItemIconSprite != null)
                RsUtil.SetTk2dSprite(m_ItemObjectHandler, Data.ItemData, m_BaseItemInfo.m_ItemIconSprite, out IsTk2dSprite);
        }
    }

    public void OnButton_Share()
    {
        // Opens the timeline writer with the current request attached, which may be null if no
        // request is loaded.
        RsUIMode.WindowTimelineWrite.SetGameFeedWrite_Request(Ref_GameFeed.REQUEST, m_CurrentRequestItem);
    }

    public void OnButton_Share_Disable()
    {
        RsString.MsgBox(Ref_MessageBox.Request_Gamefeed_Faliled, null);
    }

    /// <summary>
    /// Applies only to own requests: it stamps shareTime with the current UTC Unix time on the
    /// local copy, then updates the share button and the main window's entry.
    /// </summary>
    public void UpdateByShareTimeLine()
    {
        if (m_CurrentUserData != null && m_CurrentUserData.cdRequestItem != null && m_CurrentUserData.cdRequestItem.UserRequest != null)
        {
            m_CurrentUserData.cdRequestItem.UserRequest.shareTime = RsUtil.DateTimeToUnixTimeStamp(RsTimeSystem.UtcNow);
            ZenteDex.GameContext.CDRequestInfo.Get.SetShareButton(m_CurrentUserData.cdRequestItem.UserRequest.shareTime);
            RsUIMode.WindowRequestMain.ChangeShareTime(m_CurrentUserData);
            EventExecuteUpdateInfo();
        }
    }

    public void OnButton_RequestReceive()
    {
        // Receive and accept both call the same delegate with None; whichever handler is bound
        // ignores the argument.
        if (onButtonAccept != null)
            onButtonAccept(eRequestType.None);
    }

    public void OnButton_RequestAccept()
    {
        if (onButtonAccept != null)
            onButtonAccept(eRequestType.None);
    }

    public void OnButton_RequestGiveUp()
    {
        // Passes the window's request type, though neither bound handler reads it.
        if (onButtonGiveUp != null)
            onButtonGiveUp(RequestType);
    }

    /// <summary>
    /// Returns true as soon as the server call is queued, not when it succeeds. It returns false
    /// only when no request is loaded.
    /// </summary>
    private bool RequestReceive(eRequestType RequestType)
    {
        if (m_CurrentRequestItem == null)
            return false;

        RsTask.Get.Request(RsRequest._Receive_Request(m_CurrentRequestItem.RequestType, m_CurrentRequestItem.UniqueKey), false, null, 100, 0);
        return true;
    }

    /// <summary>
    /// On Valrinor a missing UserRequest sends an empty id and requester, and a missing NpcRequest
    /// sends 0. So only the id matching the request's own kind carries a value.
    /// </summary>
    private bool RequestAccept(eRequestType RequestType)
    {
        if (m_CurrentRequestItem == null)
            return false;

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            string UserRequestId = m_CurrentRequestItem.UserRequest != null ? m_CurrentRequestItem.UserRequest.id : string.Empty;
            long NpcRequestId = m_CurrentRequestItem.NpcRequest != null ? m_CurrentRequestItem.NpcRequest.id : 0L;
            string Requester = m_CurrentRequestItem.UserRequest != null ? m_CurrentRequestItem.UserRequest.requester : string.Empty;
            RsTask.Get.Request(RsRequest._Accept_ValrinorRequest(m_CurrentRequestItem.RequestType, UserRequestId, NpcRequestId, Requester), false, null, 100, 0);
        }
        else
        {
            RsTask.Get.Request(RsRequest._Accept_Request(m_CurrentRequestItem.RequestType, m_CurrentRequestItem.UniqueKey), false, null, 100, 0);
        }

        return true;
    }

    /// <summary>
    /// Looks up price type row 0 only to show its Name next to the commission in the confirm box.
    /// It returns false when that row or the current request is missing.
    /// </summary>
    private bool RequestCancel(eRequestType RequestType)
    {
        DBC_PriceType PriceType = DBC_PriceType.GetData(0, true);
        if (PriceType == null)
            return false;

        if (m_CurrentRequestItem == null)
            return false;

        RsString.MsgBox(Ref_MessageBox.Request_Cancel_Ask, Res_Request_Cancel, m_CurrentRequestItem.CommissionValue, PriceType.Name);
        return true;
    }

    /// <summary>
    /// No null check here; the confirm callback checks the current request instead.
    /// </summary>
    private bool RequestGiveUp(eRequestType RequestType)
    {
        RsString.MsgBox(Ref_MessageBox.Request_GiveUp_Ask, Res_Request_Cancel);
        return true;
    }

    /// <summary>
    /// Only a Yes answer continues. The Valrinor give-up sends the ids without the requester that
    /// accept sends.
    /// </summary>
    private void Res_Request_Cancel(RsUIMessageBox msgBox, Type_MessageBoxResult result)
    {
        if (result != Type_MessageBoxResult.Yes)
            return;

        if (m_CurrentRequestItem == null)
            return;

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            string UserRequestId = m_CurrentRequestItem.UserRequest != null ? m_CurrentRequestItem.UserRequest.id : string.Empty;
            long NpcRequestId = m_CurrentRequestItem.NpcRequest != null ? m_CurrentRequestItem.NpcRequest.id : 0L;
            RsTask.Get.Request(RsRequest._GiveUp_ValrinorRequest(m_CurrentRequestItem.RequestType, UserRequestId, NpcRequestId), false, null, 100, 0);
        }
        else
        {
            RsTask.Get.Request(RsRequest._GiveUp_Request(m_CurrentRequestItem.RequestType, m_CurrentRequestItem.UniqueKey), false, null, 100, 0);
        }
    }

    /// <summary>
    /// The lock is taken before the coroutine starts, so input is blocked from the very first frame
    /// of the NPC thanks sequence.
    /// </summary>
    public void AfterValrinorNpcAcceptProcess(int RequestDataId, bool IsAddPost = false)
    {
        RsUIGlobalCommon.Get.GlobalInputLock(eRsLock.RequestAccept, true, false);
        StartCoroutine(_AfterValrinorNpcAcceptProcess(RequestDataId, IsAddPost));
    }

    /// <summary>
    /// For a nonzero id it plays the rewards, thank animation and script, then waits 2 seconds even
    /// if the table row was missing. An id of 0 skips both. It then refreshes the main window,
    /// re-enables the back button and releases the lock.
    /// </summary>
    public IEnumerator _AfterValrinorNpcAcceptProcess(int RequestDataId, bool IsAddPost)
    {
        if (RequestDataId != 0)
        {
            DBC_RequestData dbcRequestData = DBC_RequestData.GetData(RequestDataId, true);
            if (dbcRequestData != null)
            {
                ShowNpcReward(dbcRequestData);

                if (m_CharacterObjectHandler != null)
                    m_CharacterObjectHandler.SettingStartAnimInfo(dbcRequestData.ThankAnimName, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, false, string.Empty);

                ZenteDex.GameContext.CDRequestInfo.Get.NpcScript = RsString.GetWithFormat(this, dbcRequestData.NpcThankScript, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);

                if (m_NpcDialogue != null)
                {
                    m_NpcDialogue.SelfEnable();
                    OnButton_NpcDialogueSelfDisable();
                }
            }

            yield return new WaitForSeconds(2f);
        }

        RsUIMode.WindowRequestMain.UpdateByRequestAccept();
        RsUIBackButtonHandler.BlockExecuteBackButtonHandler = false;
        RsUIGlobalCommon.Get.GlobalInputLock(eRsLock.RequestAccept, false, false);

        if (_resLevelUpInfo_Valrinor != null)
        {
            ZenteDex.GameContext.CDLevelUpResult.Get.ShowWindowByRequestAccept_Valrinor(_resLevelUpInfo_Valrinor);
            _resLevelUpInfo_Valrinor = null;
        }

        // A true IsAddPost adds a mailbox message after the level-up window.
        if (IsAddPost)
            RsString.MsgBox(Ref_MessageBox.Store_Failed_SendTo_Mailbox, null);

        yield return null;
    }

    public void AfterValrinorFriendAcceptProcess(UserPlayerRequest completeRequest)
    {
        RsUIGlobalCommon.Get.GlobalInputLock(eRsLock.RequestAccept, true, false);
        StartCoroutine(_AfterValrinorFriendAcceptProcess(completeRequest));
    }

    /// <summary>
    /// Reward gold is the unit price truncated to int, then multiplied. Example: unitPrice 150.7
    /// and itemCount 3 give 150 × 3 = 450. A null request skips the effects but still waits 1
    /// second and releases the lock.
    /// </summary>
    public IEnumerator _AfterValrinorFriendAcceptProcess(UserPlayerRequest completeRequest)
    {
        if (completeRequest != null)
            ShowFriendReward((int)completeRequest.unitPrice * completeRequest.itemCount, completeRequest.itemId, completeRequest.itemCount);

        CDHudDisplay.SettingEnd();

        if (m_CharacterObjectHandler != null)
            m_CharacterObjectHandler.SettingStartAnimInfo("happy01", string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, false, string.Empty);

        yield return new WaitForSeconds(1f);

        RsUIMode.WindowRequestMain.UpdateByRequestAccept();
        RsUIBackButtonHandler.BlockExecuteBackButtonHandler = false;
        RsUIGlobalCommon.Get.GlobalInputLock(eRsLock.RequestAccept, false, false);

        if (_resLevelUpInfo_Valrinor != null)
        {
            ZenteDex.GameContext.CDLevelUpResult.Get.ShowWindowByRequestAccept_Valrinor(_resLevelUpInfo_Valrinor);
            _resLevelUpInfo_Valrinor = null;
        }

        yield return null;
    }

    public void AfterAcceptProcess(int RequestDataId, bool IsAddPost)
    {
        StartCoroutine(_AfterAcceptProcess(RequestDataId, IsAddPost));
    }

    /// <summary>
    /// Client-network version of the NPC flow. A 0 id plays "happy01" and waits 1 second instead of
    /// 2. It does not reset BlockExecuteBackButtonHandler, and it does not null the client level-up
    /// info after showing it.
    /// </summary>
    public IEnumerator _AfterAcceptProcess(int RequestDataId, bool IsAddPost)
    {
        // Unlike the Valrinor paths, the lock is taken inside the coroutine.
        RsUIGlobalCommon.Get.GlobalInputLock(eRsLock.RequestAccept, true, false);

        if (RequestDataId != 0)
        {
            DBC_RequestData dbcRequestData = DBC_RequestData.GetData(RequestDataId, true);
            if (dbcRequestData != null)
            {
                ShowNpcReward(dbcRequestData);

                if (m_CharacterObjectHandler != null)
                    m_CharacterObjectHandler.SettingStartAnimInfo(dbcRequestData.ThankAnimName, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, false, string.Empty);

                ZenteDex.GameContext.CDRequestInfo.Get.NpcScript = RsString.GetWithFormat(this, dbcRequestData.NpcThankScript, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);

                if (m_NpcDialogue != null)
                {
                    m_NpcDialogue.SelfEnable();
                    OnButton_NpcDialogueSelfDisable();
                }
            }

            yield return new WaitForSeconds(2f);
        }
        else
        {
            if (m_CharacterObjectHandler != null)
                m_CharacterObjectHandler.SettingStartAnimInfo("happy01", string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, false, string.Empty);

            yield return new WaitForSeconds(1f);
        }

        RsUIMode.WindowRequestMain.UpdateByRequestAccept();
        RsUIGlobalCommon.Get.GlobalInputLock(eRsLock.RequestAccept, false, false);

        // The client level-up window opens only when the response says a level was gained.
        if (_resLevelUpInfo_Client != null && _resLevelUpInfo_Client.IsLevelUp)
            ZenteDex.GameContext.CDLevelUpResult.Get.ShowWindowByRequestAccept_Client(_resLevelUpInfo_Client);

        if (IsAddPost)
            RsString.MsgBox(Ref_MessageBox.Store_Failed_SendTo_Mailbox, null);

        yield return null;
    }

    public void OnButton_ShowGetItemInfo()
    {
        // Same friend-home restriction as the profile button.
        if (ObjectManager.instance.isFriendHome && RsUIMode.WindowRequestMain.IsOpenRequestInFriendHome == false)
            return;

        if (m_CurrentRequestItem != null)
            RsUIMode.WindowItemInfo.SetShowItemInfo(m_CurrentRequestItem.ItemId, eItemState.IsGetItem, false, false, 1, default(DateTime), 0, 0, false, true, true, false);
    }

    /// <summary>
    /// Returns without effects or SettingEnd when the result-object manager is missing. createIndex
    /// starts at 0 and is advanced by the manager for each effect it creates.
    /// </summary>
    private void ShowFriendReward(int price, int requestItemId, int requestItemValue)
    {
        if (RsUIPanelResultObjMgr.Get == null)
            return;

        int createIndex = 0;
        // The gold effect starts at the gold reward slot, index 1, or at the window itself if that
        // slot is absent.
        RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.GOLD, price, RsGlobalUserMgr.Get.MyData.Profile.Gold, ref createIndex, false, GetRewardPosition(Ref_RewardType.GOLD, 0));

        if (m_BaseItemInfo != null)
            RsUIPanelResultObjMgr.Get.QuestItemMinus(requestItemId, requestItemValue, m_BaseItemInfo.transform.position);

        CDHudDisplay.SettingEnd();
    }

    /// <summary>
    /// One createIndex is shared across the three reward calls so each spawned effect gets the next
    /// index. The requested item count passes through CheckRequestItemValue before the item-minus
    /// effect.
    /// </summary>
    private void ShowNpcReward(DBC_RequestData dbcRequestData)
    {
        if (RsUIPanelResultObjMgr.Get == null)
            return;

        int createIndex = 0;
        ShowNpcRewardByType(0, ref createIndex, dbcRequestData.RewType1, dbcRequestData.RewStatusValue1, dbcRequestData.RewItemId1, dbcRequestData.RewItemCnt1, dbcRequestData.RewGfValue1);
        ShowNpcRewardByType(1, ref createIndex, dbcRequestData.RewType2, dbcRequestData.RewStatusValue2, dbcRequestData.RewItemId2, dbcRequestData.RewItemCnt2, dbcRequestData.RewGfValue2);
        ShowNpcRewardByType(2, ref createIndex, dbcRequestData.RewType3, dbcRequestData.RewStatusValue3, dbcRequestData.RewItemId3, dbcRequestData.RewItemCnt3, dbcRequestData.RewGfValue3);

        if (m_BaseItemInfo != null)
            RsUIPanelResultObjMgr.Get.QuestItemMinus(dbcRequestData.RequestItemId, RsUtil.CheckRequestItemValue(dbcRequestData.RequestItemValue), m_BaseItemInfo.transform.position);

        CDHudDisplay.SettingEnd();
    }

    /// <summary>
    /// Uses GetNpcBuffReward with false as the amount to fly in. Only ITEM uses Idx to pick slot 5,
    /// 6 or 7. GOODFEELING and any other type spawn nothing.
    /// </summary>
    private void ShowNpcRewardByType(int Idx, ref int createIndex, Ref_RewardType rewardType, int StatusValue, int ItemId, int ItemCount, int GfNpcValue)
    {
        int RewardValue = RsUILayoutRequestNpcSlot.GetNpcBuffReward(rewardType, StatusValue, GfNpcValue, false);

        switch (rewardType)
        {
            case Ref_RewardType.EXP:
                RsUIPanelResultObjMgr.Get.AddExp(RewardValue, RsGlobalUserMgr.Get.MyData.LevelInfo.UserExp, ref createIndex, false, GetRewardPosition(rewardType, 0));
                break;

            case Ref_RewardType.GOLD:
                RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.GOLD, RewardValue, RsGlobalUserMgr.Get.MyData.Profile.Gold, ref createIndex, false, GetRewardPosition(rewardType, 0));
                break;

            case Ref_RewardType.HEART:
                RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.HEART, RewardValue, RsGlobalUserMgr.Get.MyData.Profile.Cash, ref createIndex, false, GetRewardPosition(rewardType, 0));
                break;

            case Ref_RewardType.CASH:
                RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.CASH, RewardValue, RsGlobalUserMgr.Get.MyData.Profile.Heart, ref createIndex, false, GetRewardPosition(rewardType, 0));
                break;

            case Ref_RewardType.ITEM:
                RsUIPanelResultObjMgr.Get.AddItem(ItemId, ItemCount, ref createIndex, false, GetRewardPosition(rewardType, Idx));
                break;
        }
    }

    /// <summary>
    /// Returns the world position of the matching reward widget, with indices as in the comment on
    /// m_NpcRewardWidgets. Item slots start at 5. Example: ITEM with Idx 2 needs more than 7
    /// widgets and uses widget 7; otherwise it falls back to the window's own position.
    /// </summary>
    private Vector3 GetRewardPosition(Ref_RewardType rewardType, int Idx = 0)
    {
        switch (rewardType)
        {
            case Ref_RewardType.EXP:
                if (m_NpcRewardWidgets != null && m_NpcRewardWidgets.Length > 0)
                    return m_NpcRewardWidgets[0].transform.position;
                break;

            case Ref_RewardType.GOLD:
                if (m_NpcRewardWidgets != null && m_NpcRewardWidgets.Length > 1)
                    return m_NpcRewardWidgets[1].transform.position;
                break;

            case Ref_RewardType.HEART:
                if (m_NpcRewardWidgets != null && m_NpcRewardWidgets.Length > 2)
                    return m_NpcRewardWidgets[2].transform.position;
                break;

            case Ref_RewardType.CASH:
                if (m_NpcRewardWidgets != null && m_NpcRewardWidgets.Length > 3)
                    return m_NpcRewardWidgets[3].transform.position;
                break;

            case Ref_RewardType.ITEM:
                if (m_NpcRewardWidgets != null && m_NpcRewardWidgets.Length > 5 + Idx)
                    return m_NpcRewardWidgets[5 + Idx].transform.position;
                break;
        }

        return transform.position;
    }

    //////////////////////////////////////////////////
    //  Delegates
    //////////////////////////////////////////////////
    public delegate bool _OnButtonAccept(eRequestType RequestType);
    /// <summary>
    /// Handlers return false when nothing was sent, but the button methods ignore the result.
    /// </summary>
    public delegate bool _OnButtonGiveUp(eRequestType RequestType);
}
