/*
 * Shows the square chat, rate-limits outgoing messages, and resizes or lifts the window around the
 * chat size mode and the Android on-screen keyboard. Chat, emotion and notice data each become a
 * ChatInfo that goes to UpdateLayoutScroll. That method builds the vertical group on first use,
 * attaches a slot, trims the list to the newest entries and decides whether to follow the bottom.
 * ChatBgSizeChange applies mChatBGSize and the keyboard offset, so the size buttons and Update
 * change that state and then call it. Scrolling, focusing and resizing all read or write the
 * scroll-down button flag on CDSquareChat.
 */
using UnityEngine;
using System;
using ZenteDex.Network;
using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.GameContext;


[ContextLinkAttribute(typeof(CDSquareChat))]
public class RsUIWindowSquareChat : RsUIWindow
{
    public RsUILayoutScrollView m_SlotLayout = null;
    /// <summary>
    /// Group that every chat slot attaches into. Null means the layout is not built yet, and the
    /// next add rebuilds it through InitLayoutScroll.
    /// </summary>
    RsUILayoutGroup VerticalGroup = null;
    public UIInput chatInput = null;
    public UIWidget chatWidget = null;
    public UIWidget ScrollBgWidget = null;
    
    public GameObject btnMax = null;
    public GameObject btnMini = null;


    /// <summary>
    /// Server-clock time until which sending stays blocked; it is read only while bChatBlock is
    /// true.
    /// </summary>
    private DateTime fChatBlockEndTime;
    private bool bChatBlock = false;

    public GameObject Emoji = null;

    /// <summary>
    /// Attached slot items in display order, kept in step with the layout by UpdateLayoutScroll and
    /// capped at nChatMaxCount. ChatInfolist is different: it is appended in arrival order.
    /// </summary>
    private List<RsUILayoutItem> m_ItemDatas = new List<RsUILayoutItem>();
    private List<RsUILayoutItem.DrawData> m_ItemDrawDatas = new List<RsUILayoutItem.DrawData>();
    private List<ChatInfo> ChatInfolist = new List<ChatInfo>();
    /// <summary>
    /// Set true by the user's own messages and by the scroll-down button, and false after
    /// FocusLayoutRect jumps to a message.
    /// </summary>
    private bool bAutoDownPos = true;

    /// <summary>
    /// Most slots kept in the layout; UpdateLayoutScroll detaches older ones from the front.
    /// </summary>
    private int nChatMaxCount = 100;

    /// <summary>
    /// IsChat refuses a send when the oldest of the last nChatBlockCount send times is at most
    /// fChatCheckTime seconds old, then refuses all sends for fChatBlockDurTime seconds.
    /// nChatBlockCount must not exceed the length of fSeanMegTime.
    /// </summary>
    private int nChatBlockCount = 8;
    private float fChatCheckTime = 10f;
    private float fChatBlockDurTime = 300f;

    /// <summary>
    /// Recent send attempts with the oldest at index 0. IsChat shifts the entries left and writes
    /// the newest at the end. OnShowAfter sets every entry one minute in the past so the first
    /// sends pass.
    /// </summary>
    DateTime[] fSeanMegTime = new DateTime[8];

    /// <summary>
    /// Anchor targets that ChatBgSizeChange attaches chatWidget to for Min, Normal and Max. In Max,
    /// ChatSizeKeyBoardMax replaces ChatSizeMax while the input has a keyboard.
    /// </summary>
    public UIWidget ChatSize1 = null;
    public UIWidget ChatSize2 = null;
    public UIWidget ChatSizeMax = null;

    public UIWidget ChatSizeKeyBoardMax = null;

    public string notice = string.Empty;

    /// <summary>
    /// 현재 채팅창 크기에 상태에대한 값
    /// <para> 값을 변경할때 UI UpdateAnchors() 호출 해야 함</para>
    /// </summary>
    public eChatBgSize mChatBGSize = eChatBgSize.Normal;

    /// <summary>
    /// 키보드가 출력될 때 추가로 설정해야하는 높이값
    /// </summary>
    public int nUIAddKeyBoadrHeight = 0;

    /// <summary>
    /// 기존에 추가된 채팅 메시지 인식 - 인터넷 끊겼다가 돌아왔을때 레이아웃값 확인할때 사용됨
    /// </summary>
    ChatInfo mLastMessageChatInfo = null;

    int[] nChatSize = new int[4];

    public enum eChatBgSize
    {
        Min,        // 최소화
        Normal,     // 중간
        Max,        // 최대화
    }
    /// <summary>
    /// Binds the window to the CDSquareChat context. Clearing the gap marker means the first live
    /// message after awake cannot request a missing range.
    /// </summary>
    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        SetContext(CDSquareChat.Get);
        mLastMessageChatInfo = null;
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        // Every show resets the shared flags: the max button is shown, the scroll-down button is
        // hidden, and the two size buttons are toggled to match.
        CDSquareChat.Get.IsShowMaxBtn = true;
        CDSquareChat.Get.IsShowChatList = true;
        CDSquareChat.Get.IsShowScrollDownBtn = false;
        RsUtil.SetActive(btnMini, !CDSquareChat.Get.IsShowMaxBtn);
        RsUtil.SetActive(btnMax, CDSquareChat.Get.IsShowMaxBtn);

        if (m_SlotLayout.verticalScrollBar != null)
        {
            // OnScrollValueChange treats a value of 1.0 as the position where no scroll-down
            // button is needed.
            m_SlotLayout.verticalScrollBar.value = 1.0f;
        }

        for (int i = 0; i < fSeanMegTime.Length; i++)
        {
            fSeanMegTime[i] = RsNetwork.CalculateServerLocalNow.AddMinutes(-1);
        }

        // Shows the current square's field name in the HUD when the field table has an entry for
        // mSquare_ID.
        DBC_FieldList dbc = DBC_FieldList.GetData(RsSquareMgr.Get.mSquare_ID, true);
        if (dbc != null)
        {
            CDHudDisplay.Get.SquareFieldName = dbc.Name;
        }

        // Applies the stored size mode, which also shows or closes the related HUD windows.
        ChatBgSizeChange();

        // Clears any keyboard lift left over; Update raises the window again while an Android
        // keyboard is open.
        Vector3 vec = transform.localPosition;
        vec.y = 0;
        transform.localPosition = vec;

    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        // Resets the lift so the next show starts at y = 0.
        Vector3 vec = transform.localPosition;
        vec.y = 0;
        transform.localPosition = vec;
    }


    /// <summary>
    /// Opens the channel info window only while the chat server is connecting. Otherwise it posts
    /// the server error into the chat list, if that window is showing.
    /// </summary>
    public void OnButton_SquareChannelInfo()
    {
        if (RsSquareMgr.Get.IsChatServerConnecting)
        {
            RsUIWindow.ShowWindow(RsUIMode.WindowChannelInfo);

        }
        else
        {

            if (RsUIMode.WindowSquareChatlist != null && RsUIMode.WindowSquareChatlist.IsShowWindow)
            {
                RsUIMode.WindowSquareChatlist.AddChatMessage(RsString.Get(Ref_GameString.Chat_Server_Error));
            }
        }


    }

    /// <summary>
    /// Empties the layout and all three lists. Setting VerticalGroup to null makes the next add
    /// rebuild the layout group from scratch.
    /// </summary>
    public void ClearChatList()
    {
        m_SlotLayout.ClearLayout(false);

        ChatInfolist.Clear();
        m_ItemDatas.Clear();
        m_ItemDrawDatas.Clear();
        VerticalGroup = null;
        mLastMessageChatInfo = null;

        // Re-adds the notice and the connection error as the first rows, since the clear removed
        // them.
        if (notice != string.Empty)
        {
            AddChatMessage(string.Format(RsString.Get(Ref_GameString.Square_Chat_Noti_Desc_Color), notice));
        }
        if (!RsSquareMgr.Get.IsChatServerConnecting)
        {
            AddChatMessage(RsString.Get(Ref_GameString.Chat_Server_Error));
        }
    }

    /// <summary>
    /// Adds a player chat message. Live messages (bMissMessage false) are appended and drive gap
    /// detection. Messages fetched to fill a gap are inserted before the first slot with a larger
    /// messageId.
    /// </summary>
    public void AddChatMessage_New(Message2Csm res,ChannelPlayerInfo PlayerInfo, bool bMissMessage = false)
    {
        // A message whose id repeats the last stored entry's id is reported with both server
        // addresses and dropped.
        if (ChatInfolist.Count > 1 && ChatInfolist[ChatInfolist.Count -1].messageId == res.messageId)
        {
            RsUtil.Fabric_Exception("RsUIWindowSquareChat Message2Csm Overlap"
                , string.Format("playerId = {0}, serverIp_cur = {1} , serverIp_prev = {2}"
                , PlayerInfo._PlayerLocation.playerId, PlayerInfo._PlayerLocation.serverIp, ChatInfolist[ChatInfolist.Count - 1].serverIp), 2);
            return;
        }

        ChatInfo info = new ChatInfo();
        info.senderId = res.senderId;
        info.messageId = res.messageId;
        info.NickName = PlayerInfo._PlayerInfo.nickname;
        info.serverIp = PlayerInfo._PlayerLocation.serverIp;
        info.MsgType = SendMessageType.Message;
        // The user's own messages, friends' messages and others' messages get different color
        // tags. Only the own-message branch makes the view follow the bottom.
        if (RsGlobalUserMgr.Get.MyData.Profile.UserID == res.senderId)
        {
            bAutoDownPos = true;
            info.message = string.Format("[C7FF2B]{0}:[-][FFFFFF]{1}[-]", info.NickName, res.message);
        }
        else if (PlayerInfo.bFriend)
        {
            info.message = string.Format("[FFEE4E]{0}:{1}[-]", info.NickName, res.message);
        }
        else
        {
            info.message = string.Format("[FFFFFF]{0}:[-][FFFFFF]{1}[-]", info.NickName, res.message);

        }

        if (!bMissMessage)
        {
            // Gap check: with the last live id 40 and a new id 44, ids 41 to 43 are requested. An
            // older or next-in-line id requests nothing.
            if (mLastMessageChatInfo != null
            && info.messageId - 1 != mLastMessageChatInfo.messageId
            && info.messageId > mLastMessageChatInfo.messageId)
            {
                RsSquareMgr.Get._GetMessageReq(mLastMessageChatInfo.messageId + 1, info.messageId - 1);
            }

            // Only live messages move this marker, so gap-filled older messages never move it
            // backwards.
            mLastMessageChatInfo = info;
            this.UpdateLayoutScroll(info, RsGlobalUserMgr.Get.MyData.Profile.UserID == res.senderId);
        }
        else
        {
            // Finds the first slot with a larger messageId and skips slots without chat data. With
            // ids 10, 12, 15 shown and 13 arriving, addPosition is 2. If no id is larger it stays
            // -1 and the slot is appended.
            int addPosition = -1;
            for (int i = 0; i < m_ItemDatas.Count; i++)
            {
                RsUILayoutChatSlot.ChatSlotData slotData = m_ItemDatas[i].GetDrawData< RsUILayoutChatSlot.ChatSlotData>();
                if(slotData == null)
                {
                    continue;
                }
                if (slotData.chat.messageId > info.messageId)
                {
                    addPosition = i;
                    break;
                }
            }

            this.UpdateLayoutScroll(info, RsGlobalUserMgr.Get.MyData.Profile.UserID == res.senderId, addPosition);
        }
        // Arrival order, not message order: a gap-filled message goes to the end of this list even
        // when the layout inserts it mid-way.
        ChatInfolist.Add(info);
    }
    
    /// <summary>
    /// Adds an emotion row. The wording template from UserEmotion depends on who sent it and who,
    /// if anyone, it targets.
    /// </summary>
    public void AddChatMessage_New(Emotion2Csm res , DBC_UserEmotion UserEmotion, string NickName)
    {
        if (res == null) return;
        ChatInfo info = new ChatInfo();
        info.senderId = res.senderId;
        info.messageId = res.messageId;
        info.NickName = NickName; 
        info.MsgType = SendMessageType.Emotion;
        // With no target, the ChatMsg01 template gets the sender's nickname.
        if (res.targetPlayerId == null || res.targetPlayerId == string.Empty)
        {
            // Two-step format: the template is first wrapped in the color tag, then its own
            // placeholders are filled.
            info.message = string.Format("[FFAF00]{0}[-]", UserEmotion.ChatMsg01);
            info.message = string.Format(info.message, NickName);
        }
        else
        {
            // If the target is not in the channel, no message text is set, but the row is still
            // added.
            ChannelPlayerInfo target = RsSquareMgr.Get.GetChannelPlayer(res.targetPlayerId);
            if (target != null)
            {
                string tNickName = target._PlayerInfo.nickname;
                if (res.senderId == RsGlobalUserMgr.Get.MyData.Profile.UserID)
                {
                    // Own emotion toward someone: ChatMsg02 with the target's name. Targeted at
                    // the user: ChatMsg03 with the sender's name. Between two others: ChatMsg04
                    // with sender then target.
                    info.message = string.Format("[FFAF00]{0}[-]", UserEmotion.ChatMsg02);
                    info.message = string.Format(info.message, tNickName);
                }
                else if (res.targetPlayerId == RsGlobalUserMgr.Get.MyData.Profile.UserID)
                {
                    info.message = string.Format("[FFAF00]{0}[-]", UserEmotion.ChatMsg03);
                    info.message = string.Format(info.message, NickName);

                }
                else
                {
                    info.message = string.Format("[FFAF00]{0}[-]", UserEmotion.ChatMsg04);
                    info.message = string.Format(info.message, NickName, tNickName);

                }
            }
        }
        ChatInfolist.Add(info);
        this.UpdateLayoutScroll(info);
    }

    /// <summary>
    /// Adds a system row with messageId 0 and no sender, used for notices, errors and the Android
    /// metric dumps. It does not touch the gap marker.
    /// </summary>
    public void AddChatMessage(string msg)
    {
        ChatInfo info = new ChatInfo();
        info.senderId = string.Empty;
        info.messageId = 0;
        info.NickName = string.Empty;
        info.MsgType = SendMessageType.Notice;
        info.message = msg;
        ChatInfolist.Add(info);
        this.UpdateLayoutScroll(info);
    }

    /// <summary>
    /// Builds an empty vertical group between the optional top and bottom spaces. Later slots
    /// attach into VerticalGroup, so they land between the two spaces.
    /// </summary>
    void InitLayoutScroll()
    {
        //맨위로
        m_SlotLayout.ShowPositionToStartPosition();

        if (m_SlotLayout != null)
        {

            m_SlotLayout.BeginLayoutScroll(eRsLayoutDir.Vertical, true, null);

            //Top Space
            if (m_SlotLayout.MainTopSpace > 0)
            {
                m_SlotLayout.AddSpace(1, m_SlotLayout.MainTopSpace);
            }

            VerticalGroup = m_SlotLayout.BeginVertical("RsUIWindowGiftHistory_Slot_BeginVertical", eRsLayoutAlign.Center);

            //bottom space
            if (m_SlotLayout.MainBottomSpace > 0)
            {
                m_SlotLayout.AddSpace(1, m_SlotLayout.MainBottomSpace);
            }
            m_SlotLayout.EndVertical();
            m_SlotLayout.EndLayoutScroll();
            m_SlotLayout.RefreshScrollView();
        }
        m_SlotLayout.ApplyStartPosition();
    }

    /// <summary>
    /// Maps draw data to its slot type. UpdateLayoutScroll only passes chat slot data, so it always
    /// gets RsUILayoutChatSlot there.
    /// </summary>
    System.Type GetPrefabType(RsUILayoutItem.DrawData drawData)
    {
        if (drawData != null)
        {
            RsUILayoutChatSlot.ChatSlotData ChatSlotData = drawData as RsUILayoutChatSlot.ChatSlotData;
            if (ChatSlotData != null)
            {
                return typeof(RsUILayoutChatSlot);
            }
            RsUILayoutPagingSlot.SlotData _PagingSlotData= drawData as RsUILayoutPagingSlot.SlotData;
            if (_PagingSlotData!=null)
            {
                return typeof(RsUILayoutPagingSlot);
            }
        }
        return null;
    }
   
    /// <summary>
    /// Attaches one chat slot at insertPosition, where -1 means the end. It keeps m_ItemDatas
    /// matching the layout order and chooses whether to scroll to the new slot.
    /// </summary>
    public void UpdateLayoutScroll(ChatInfo AddChat, bool bFocusBottom = false, int insertPosition = -1)
    {
        if (m_SlotLayout == null)
        {
            return;
        }
        // The group is built on the first add after awake or ClearChatList.
        if (VerticalGroup == null)
        {
            InitLayoutScroll();
        }



        RsUILayoutItem.DrawData drawData = new RsUILayoutChatSlot.ChatSlotData(AddChat);

        //아이템 만들어서 UI만들기
        Type prefabType = GetPrefabType(drawData);
        if (prefabType == null)
        {
            return;
        }
        RsUILayoutItem aItem = m_SlotLayout.AttachItem(VerticalGroup, prefabType, drawData, insertPosition);
        if (aItem != null)
        {
            // An out-of-range position appends, matching AttachItem's append for -1.
            if (insertPosition >= 0 && insertPosition < m_ItemDatas.Count)
                m_ItemDatas.Insert(insertPosition, aItem);
            else
                m_ItemDatas.Add(aItem);
        }


        // Detaches from the front until at most nChatMaxCount slots remain; with the cap at 100,
        // the 101st add drops the oldest.
        while (m_ItemDatas.Count > nChatMaxCount)
        {
            if (m_ItemDatas[0] != null)
            {
                m_ItemDatas[0].Detach();
                m_ItemDatas.RemoveAt(0);
            }
        }

        // If the content did not scroll before, it refreshes and focuses the new slot only once
        // content overflows. If it already scrolled, it follows the new slot only when the
        // scroll-down button is hidden or the user sent it.
        if (!m_SlotLayout.shouldMoveVertically)
        {
            m_SlotLayout.RefreshScrollView();
            if (m_SlotLayout.shouldMoveVertically)
            {
                m_SlotLayout.FocusLayoutRect(aItem, eRsLayoutAlign.Bottom);
            }
        }
        else if (!CDSquareChat.Get.IsShowScrollDownBtn || bFocusBottom)
        {
            m_SlotLayout.RefreshScrollView();
            m_SlotLayout.FocusLayoutRect(aItem, eRsLayoutAlign.Bottom);
            

        }

    }

    /// <summary>
    /// Jumps to the first slot with this messageId and stops auto-follow. An unmatched id changes
    /// nothing.
    /// </summary>
    public void FocusLayoutRect(long messageId)
    {
        for (int i = 0; i < m_ItemDatas.Count; i++)
        {
            RsUILayoutItem item = m_ItemDatas[i];
            RsUILayoutChatSlot.ChatSlotData chatData = (RsUILayoutChatSlot.ChatSlotData)item.mDrawData;

            if (chatData != null && chatData.chat.messageId == messageId)
            {
                m_SlotLayout.FocusLayoutRect(item);
                bAutoDownPos = false;
                break;
            }
        }
    }

    /// <summary>
    /// Applies mChatBGSize by anchoring chatWidget to the matching size widget with zero offsets,
    /// so the widget takes exactly that widget's rectangle. It then syncs the size buttons and HUD
    /// windows and re-anchors the emoji panel.
    /// </summary>
    private void ChatBgSizeChange()
    {
        if (chatWidget == null)
        {
            return;
        }

        switch(this.mChatBGSize)
        {
            case eChatBgSize.Min:
                chatWidget.SetAnchor(this.ChatSize1.gameObject);
            break;
            case eChatBgSize.Normal:
                chatWidget.SetAnchor(this.ChatSize2.gameObject);
            break;
            case eChatBgSize.Max:
                // The keyboard-max anchor's top offset tracks the keyboard lift; with
                // nUIAddKeyBoadrHeight 640 it becomes -740. It is updated only on change, so
                // repeated Update calls don't re-anchor every frame.
                if(this.ChatSizeKeyBoardMax.topAnchor.absolute != -100 - nUIAddKeyBoadrHeight)
                {
                    this.ChatSizeKeyBoardMax.topAnchor.absolute = -100 - nUIAddKeyBoadrHeight;
                    this.ChatSizeKeyBoardMax.UpdateAnchors();
                }
                if (chatInput != null && chatInput.Keyboard != null)
                    chatWidget.SetAnchor(this.ChatSizeKeyBoardMax.gameObject);
                else
                    chatWidget.SetAnchor(this.ChatSizeMax.gameObject);
                break;
        }

        // Zeroing every offset drops any margin left over from the previous target.
        chatWidget.leftAnchor.absolute = 0;
        chatWidget.rightAnchor.absolute = 0;
        chatWidget.topAnchor.absolute = 0;
        chatWidget.bottomAnchor.absolute = 0;
        
        // The max button shows in Min and Normal and is replaced by the mini button in Max.
        CDSquareChat.Get.IsShowMaxBtn = mChatBGSize == eChatBgSize.Max?false:true;
        RsUtil.SetActive(btnMini, !CDSquareChat.Get.IsShowMaxBtn);
        RsUtil.SetActive(btnMax, CDSquareChat.Get.IsShowMaxBtn);

        // Max closes the room top and HUD group windows, and other sizes reopen them if hidden.
        if (mChatBGSize == eChatBgSize.Max)
        {
            RsUIWindow.CloseWindow(RsUIMode.WindowRoomTop);
            RsUIWindow.CloseWindow(RsUIMode.WindowSquarehudGroupRT);
        }
        else
        {
            if (RsUIMode.WindowRoomTop.IsShowWindow == false)
            {
                RsUIWindow.ShowWindow(RsUIMode.WindowRoomTop);
            }
            
            if (RsUIMode.WindowSquarehudGroupRT.IsShowWindow == false)
            {
                RsUIWindow.ShowWindow(RsUIMode.WindowSquarehudGroupRT);
            }
        }


        // OnButton_ScrollDonw always hides the scroll-down button, so its state is saved here and
        // restored after the forced scroll to the bottom.
        bool currentState = CDSquareChat.Get.IsShowScrollDownBtn;

        this.EventExecuteUpdateInfo();

        OnButton_ScrollDonw();
        CDSquareChat.Get.IsShowScrollDownBtn = currentState;

        // The emoji panel is anchored to this window's Emoji object, so it must re-evaluate its
        // anchors after the resize.
        RsUIMode.WindowSquareChatEmoji.ResetLoc();

    }

    /// <summary>
    /// Steps the size up one level per press, Min to Normal to Max; pressing at Max just re-applies
    /// Max.
    /// </summary>
    public void OnButton_Max()
    {
        if (this.mChatBGSize == eChatBgSize.Min)
        {
            this.mChatBGSize = eChatBgSize.Normal;
        }
        else if (this.mChatBGSize == eChatBgSize.Normal)
        {
            this.mChatBGSize = eChatBgSize.Max;
        }
        ChatBgSizeChange();
    }

    /// <summary>
    /// Only Max drops to Min; in Normal or Min the mode stays and is re-applied.
    /// </summary>
    public void OnButton_Min()
    {
        if (this.mChatBGSize == eChatBgSize.Max)
        {
            this.mChatBGSize = eChatBgSize.Min;
        }
        ChatBgSizeChange();
    }

    public void OnButton_Emoji()
    {
        if (RsUIMode.WindowSquareChatEmoji.IsShowWindow)
        {
            RsUIWindow.CloseWindow(RsUIMode.WindowSquareChatEmoji);
        }
        else
        {
            RsUIWindow.ShowWindow(RsUIMode.WindowSquareChatEmoji);
        }
    }

    public void OnButton_ChatList()
    {
        this.mChatBGSize = eChatBgSize.Min;
        ChatBgSizeChange();
    }

    public void OnButton_KeyBoard()
    {
        chatInput.isSelected = true;
    }

    /// <summary>
    /// Returns whether a send is allowed now and records the attempt. While blocked, it posts the
    /// tired notice until the block end passes. The first call after that clears the block and
    /// returns true without recording a time.
    /// </summary>
    public bool IsChat()
    {
        if (bChatBlock)
        {
            TimeSpan ts = RsNetwork.CalculateServerLocalNow - fChatBlockEndTime;
            if (ts.TotalSeconds > 0)
            {
                //리셋
                bChatBlock = false;
                return true;
            }
            else
            {
                AddChatMessage(RsString.Get(Ref_GameString.Chat_Too_Tired));
                return false;
            }
        }

        // The span is measured from the oldest stored time before the shift, so the attempt being
        // checked is recorded whether or not it passes.
        TimeSpan span = RsNetwork.CalculateServerLocalNow - fSeanMegTime[0];
        for (int i = 0; i < nChatBlockCount - 1; i++)
        {
            fSeanMegTime[i] = fSeanMegTime[i + 1];
        }

        fSeanMegTime[nChatBlockCount - 1] = RsNetwork.CalculateServerLocalNow;

        // Starting from the seeded times, eight sends at seconds 0 to 7 all pass. A ninth at
        // second 8 finds the oldest at 0, 8 seconds ago, so it is blocked until second 308.
        if (span.TotalSeconds > fChatCheckTime)
        {
            return true;
        }
        bChatBlock = true;
        // The end time uses server time, matching the check above.
        fChatBlockEndTime = RsNetwork.CalculateServerLocalNow.AddSeconds(fChatBlockDurTime);

        AddChatMessage(RsString.Get(Ref_GameString.Chat_Too_Tired));

        return false;

    }

    /// <summary>
    /// Sends the input text after the checks. Text is cleared after a rate-limit refusal, but kept
    /// after empty or blocked-word input.
    /// </summary>
    public void ChatSendMessage()
    {
        if (chatInput == null) return ;
        // When disconnected, the error notice is posted and the code below still runs.
        if (!RsSquareMgr.Get.IsChatServerConnecting)
        {
            AddChatMessage(RsString.Get(Ref_GameString.Chat_Server_Error));
        }
        string msg = chatInput.value;
        if (string.IsNullOrEmpty(msg))
            return;

        if (RsNGWordMgr.Get.IsContainNGWord(msg))
            return;

        if (IsChat())
        {
            RsSquareMgr.Get._SendMessageReq(SendMessageType.Message, msg);
        }

        chatInput.value = string.Empty;
    }

    /// <summary>
    /// Scrolls to the newest slot, hides the scroll-down button and sets the bar to 1.0.
    /// </summary>
    public void OnButton_ScrollDonw()
    {
        bAutoDownPos = true;
        if (m_ItemDatas.Count > 0)
        {
            RsUILayoutItem lastItem = m_ItemDatas[m_ItemDatas.Count - 1];
            if (lastItem != null)
            {
                m_SlotLayout.RefreshScrollView();
                m_SlotLayout.FocusLayoutRect(lastItem);
            }
        }
        CDSquareChat.Get.IsShowScrollDownBtn = false;
        if (m_SlotLayout.verticalScrollBar != null)
        {
            m_SlotLayout.verticalScrollBar.value = 1.0f;
        }
    }

    /// <summary>
    /// With fewer than two slots the flag is left as is. Otherwise the button shows only when
    /// content overflows and the bar is away from 1.0.
    /// </summary>
    public void OnScrollValueChange(UIScrollBar bar)
    {
        if (m_ItemDatas.Count < 2)
        {
            return;
        }

        if (bar != null)
        {
            if (m_SlotLayout.shouldMoveVertically)
            {
                CDSquareChat.Get.IsShowScrollDownBtn = (bar.value == 1.0f) ? false : true;
            }
            else
            {
                CDSquareChat.Get.IsShowScrollDownBtn = false;
            }

        }
    }

    /// <summary>
    /// Each frame while the keyboard is open on Android, lifts the window by the keyboard height in UI units
    /// and re-anchors; when it closes, drops back to 0.
    /// </summary>
    private void Update()
    {
        if (Application.platform == RuntimePlatform.Android && chatInput != null && chatInput.Keyboard != null && chatInput.Keyboard.active)
        {
            int VKPositionY = 0;
            int VKHeight = 0;
            int DisplayHeightPixels = 0;

            VKHeight = GetKeyboardHeight();
            DisplayHeightPixels = DisplayAndroidScreenHeight();
            // The keyboard height is the screen height minus the visible frame height. On a 2000
            // px screen with a 1200 px visible frame: 800 px, scaled 1280 * 800 / 2000 = 512, plus
            // 128 gives a lift of 640.
            VKHeight = DisplayHeightPixels - VKHeight;
            
            VKPositionY = (int)(1280.0f * VKHeight / DisplayHeightPixels);
            VKPositionY += 128;

            if (transform.localPosition.y != VKPositionY)
            {
                // Stored before the resize call so the Max keyboard anchor in ChatBgSizeChange
                // uses the new lift.
                nUIAddKeyBoadrHeight = VKPositionY;
                Vector3 vec = transform.localPosition;
                vec.y = VKPositionY;
                transform.localPosition = vec;

                ChatBgSizeChange();
            }
        }
        else if(transform.localPosition.y != 0)
        {
            Vector3 vec = transform.localPosition;
            vec.y = 0;
            transform.localPosition = vec;

            ChatBgSizeChange();
        }
    }

    /// <summary>
    /// Returns the height of the window's visible display frame, not the keyboard itself; Update
    /// subtracts it from the screen height. It has no platform check of its own.
    /// </summary>
    public int GetKeyboardHeight()
    {
        using (AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject unityPlayer = currentActivity.Get<AndroidJavaObject>("mUnityPlayer");
            AndroidJavaObject view = unityPlayer.Call<AndroidJavaObject>("getView");
            using (AndroidJavaObject rect = new AndroidJavaObject("android.graphics.Rect"))
            {
                view.Call("getWindowVisibleDisplayFrame", rect);
                return rect.Call<int>("height");
            }
        }
    }

    /// <summary>
    /// Also stores the height in HeightPixels. Off Android it returns 0.
    /// </summary>
    int DisplayAndroidScreenHeight()
    {
        if (Application.platform != RuntimePlatform.Android)
            return (0);

        using (AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaClass displayMetricsClass = new AndroidJavaClass("android.util.DisplayMetrics"))
        using (AndroidJavaObject displayMetrics = new AndroidJavaObject("android.util.DisplayMetrics"))
        using (AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity"))
        using (AndroidJavaObject window = activity.Call<AndroidJavaObject>("getWindowManager"))
        using (AndroidJavaObject display = window.Call<AndroidJavaObject>("getDefaultDisplay"))
        {
            display.Call("getMetrics", displayMetrics);
            HeightPixels = displayMetrics.Get<int>("heightPixels");
            return (HeightPixels);
        }
    }

    /// <summary>
    /// Returns the bottom edge of the visible display frame; GetKeyboardTop returns the top edge.
    /// </summary>
    public int GetKeyboardBottom()
    {
        using (AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject unityPlayer = currentActivity.Get<AndroidJavaObject>("mUnityPlayer");
            AndroidJavaObject view = unityPlayer.Call<AndroidJavaObject>("getView");
            using (AndroidJavaObject rect = new AndroidJavaObject("android.graphics.Rect"))
            {
                view.Call("getWindowVisibleDisplayFrame", rect);
                return rect.Get<int>("bottom");
            }
        }
    }

    public int GetKeyboardTop()
    {
        using (AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject unityPlayer = currentActivity.Get<AndroidJavaObject>("mUnityPlayer");
            AndroidJavaObject view = unityPlayer.Call<AndroidJavaObject>("getView");
            using (AndroidJavaObject rect = new AndroidJavaObject("android.graphics.Rect"))
            {
                view.Call("getWindowVisibleDisplayFrame", rect);
                return rect.Get<int>("top");
            }
        }
    }

    public void OnChange_Input()
    {
    }

    /// <summary>
    /// Posts the visible frame's height, bottom and top, plus the computed keyboard values, as chat
    /// notices. It has no platform check before the Java calls.
    /// </summary>
    public void KeyboardSizeLog( )
    {
        int VKPositionY = 0;
        int VKHeight = 0;
        string kkk = string.Empty;
        using (AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject unityPlayer = currentActivity.Get<AndroidJavaObject>("mUnityPlayer");
            AndroidJavaObject view = unityPlayer.Call<AndroidJavaObject>("getView");
            using (AndroidJavaObject rect = new AndroidJavaObject("android.graphics.Rect"))
            {
                view.Call("getWindowVisibleDisplayFrame", rect);
                VKHeight = rect.Call<int>("height");

                kkk = string.Format("[658b09]height : {0}[-]", rect.Call<int>("height").ToString());
                AddChatMessage(kkk);

                kkk = string.Format("[658b09]bottom : {0}[-]", rect.Get<int>("bottom").ToString());
                AddChatMessage(kkk);

                kkk = string.Format("[658b09]top : {0}[-]", rect.Get<int>("top").ToString());
                AddChatMessage(kkk);
            }
        }

        // This call also sets HeightPixels, which the division below relies on.
        int DisplayHeightPixels = DisplayAndroidScreenHeight();

        VKHeight = DisplayHeightPixels - VKHeight ;

        // Unlike Update, no 128 is added. A 2000 px screen with a 1200 px frame shows KeyBoard 512
        // and UI 800.
        VKPositionY = (int)(1280.0f * VKHeight / HeightPixels);

        kkk = string.Format("[658b09]KeyBoard : {0}, HeightPixels : {1}, UI : {2}[-]", VKPositionY, HeightPixels, VKHeight);
        AddChatMessage(kkk);
    }

    /// <summary>
    /// Android display metrics cached by DisplayMetricsAndroid. HeightPixels is also refreshed by
    /// DisplayAndroidScreenHeight.
    /// </summary>
    public static float Density { get; protected set; }
    public static int DensityDPI { get; protected set; }
    public static int HeightPixels { get; protected set; }
    public static int WidthPixels { get; protected set; }
    public static float ScaledDensity { get; protected set; }
    public static float XDPI { get; protected set; }
    public static float YDPI { get; protected set; }

    /// <summary>
    /// Reads each DisplayMetrics field into the static properties and posts each value as a chat
    /// notice. It then posts the display size's y from getSize. Off Android it does nothing.
    /// </summary>
    void DisplayMetricsAndroid()
    {

        if (Application.platform != RuntimePlatform.Android)
            return;

        using (AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaClass displayMetricsClass = new AndroidJavaClass("android.util.DisplayMetrics"))
        using (AndroidJavaObject displayMetrics = new AndroidJavaObject("android.util.DisplayMetrics"))
        using (AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity"))
        using (AndroidJavaObject window = activity.Call<AndroidJavaObject>("getWindowManager"))
        using (AndroidJavaObject display = window.Call<AndroidJavaObject>("getDefaultDisplay"))
        {
            display.Call("getMetrics", displayMetrics);
            RsUIWindowSquareChat.Density = displayMetrics.Get<float>("density");
            AddChatMessage(string.Format("[658b09] Density :{0}", RsUIWindowSquareChat.Density));
            RsUIWindowSquareChat.DensityDPI = displayMetrics.Get<int>("densityDpi");
            AddChatMessage(string.Format("[658b09] DensityDPI :{0}", RsUIWindowSquareChat.DensityDPI));
            RsUIWindowSquareChat.HeightPixels = displayMetrics.Get<int>("heightPixels");
            AddChatMessage(string.Format("[658b09] HeightPixels :{0}", RsUIWindowSquareChat.HeightPixels));
            RsUIWindowSquareChat.WidthPixels = displayMetrics.Get<int>("widthPixels");
            AddChatMessage(string.Format("[658b09] WidthPixels :{0}", RsUIWindowSquareChat.WidthPixels));
            RsUIWindowSquareChat.ScaledDensity = displayMetrics.Get<float>("scaledDensity");
            AddChatMessage(string.Format("[658b09] ScaledDensity :{0}", RsUIWindowSquareChat.ScaledDensity));
            RsUIWindowSquareChat.XDPI = displayMetrics.Get<float>("xdpi");
            AddChatMessage(string.Format("[658b09] XDPI :{0}", RsUIWindowSquareChat.XDPI));
            RsUIWindowSquareChat.YDPI = displayMetrics.Get<float>("ydpi");
            AddChatMessage(string.Format("[658b09] YDPI :{0}", RsUIWindowSquareChat.YDPI));
            AndroidJavaObject objPoint = new AndroidJavaObject("android.graphics.Point");
            if (objPoint == null)
            {
                AddChatMessage("[658b09] android.graphics.Point == null[-]");
            }
            else
            {
                display.Call("getSize", objPoint);
                if (objPoint == null)
                {
                    AddChatMessage("[658b09] getSize == null[-]");
                }
                else
                {
                    int y = objPoint.Get<int>("y");
                    string abcd = string.Format("[658b09] y :{0}[-]", y);
                    AddChatMessage(abcd);
                }
            }
        }
    }
}
