/*
 * Runs a timed pet-taming minigame and also keeps a capped chat list in a scroll layout.
 * ShowPetAction stores the food, pet and result, then opens the window. OnShowBefore picks a
 * random eat-food length and starts the countdown. Each frame, UpdateRemainCount moves into hit
 * mode while the remaining seconds are inside a short window, and calls TryCatch(false) when that
 * window passes or time runs out. TryCatch acts once per showing: it either sends a catch request
 * or closes the windows and shows the failure. The chat methods build colored ChatInfo entries and
 * attach them as slots.
 */
using UnityEngine;
using ZenteDex.GameData;
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.Network;

public class RsUIWindowPetAction : RsUIWindow
{
	public RsUISubState m_subState;

	public UIWidget m_normalButtonWidget;
	public UIWidget m_hitButtonWidget;

	public RsUITweenAnimPlayer m_remainCircle;
	private UISprite m_remainCircleSprite;

	public RsUILayoutScrollView m_SlotLayout;
	private RsUILayoutGroup VerticalGroup;
	private List<RsUILayoutItem> m_ItemDatas = new List<RsUILayoutItem>();

	/// <summary>
	/// Caps only the attached slots in m_ItemDatas; ChatInfolist keeps every entry added.
	/// </summary>
	int nChatMaxCount = 10;
	List<ChatInfo> ChatInfolist = new List<ChatInfo>();
	bool bAutoDownPos = true;
	/// <summary>
	/// Newest live (not missed) message, used to spot gaps in messageId.
	/// </summary>
	private ChatInfo mLastMessageChatInfo;

	/// <summary>
	/// Only the Valrinor network reads these timings from server constants; others use fixed values.
	/// </summary>
	private int PET_START_RANDOM_EAT_FOOD_ANI_TIME
	{
		get
		{
			if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
				return RsServerConstants.Get.PET_START_RANDOM_EAT_FOOD_ANI_TIME;
			// Non-Valrinor defaults are in the same units as the countdown: 5, 15 and 60.
			return 5;
		}
	}

	private int PET_END_RANDOM_EAT_FOOD_ANI_TIME
	{
		get
		{
			if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
				return RsServerConstants.Get.PET_END_RANDOM_EAT_FOOD_ANI_TIME;
			return 15;
		}
	}
	private int PET_HIT_COUNTDOWN
	{
		get
		{
			if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
				return RsServerConstants.Get.PET_HIT_COUNTDOWN;
			return 60;
		}
	}

	/// <summary>
	/// 窗口实始化
	/// </summary>
	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
		
		m_remainCircleSprite = m_remainCircle.gameObject.GetComponent<UISprite>();
	}

	/// <summary>
	/// 窗口打开之前
	/// </summary>
	protected override void OnShowBefore()
	{
		base.OnShowBefore();
		
		WindowShowState();

		int RandomEatfoodAniTime = RsNetRandom.CreateRandomNumber(PET_START_RANDOM_EAT_FOOD_ANI_TIME, PET_END_RANDOM_EAT_FOOD_ANI_TIME);
		// Example: countdown 60 and a random 12 give m_randomTime 48, so the hit window opens when
		// 48 remain.
		m_randomTime = PET_HIT_COUNTDOWN - RandomEatfoodAniTime;
		// Restarts the timer that UpdateRemainCount reads through IsRemainCountTime and
		// RemainSeconds.
		CDPetTamingAction.Get.InitTimer(PET_HIT_COUNTDOWN);

		if (RsUIMode.WindowPetTamBg != null && RsUIMode.WindowPetTamBg.IsShowWindow)
			RsUIMode.WindowPetTamBg.PlayPetAnimation(Ref_AnimationLists.Pet_tamingSpawn01, RsSkelAnimControl.ePlayType.CompleteNext);

		// The circle runs for the same random length, so it ends as the remaining time reaches
		// m_randomTime (60 - 12 = 48).
		if (m_remainCircle != null)
			m_remainCircle.SetSelfEnableDataDuration(RandomEatfoodAniTime);

		if (m_remainCircleSprite != null)
			m_remainCircleSprite.enabled = true;

		// Re-arms the once-only guard so this showing can resolve a catch.
		m_isOnceTryCatch = false;
	}
	protected override void OnShowActionFinish()
	{
		base.OnShowActionFinish();

		// The ready window closes only after this window's show action finishes.
		if (RsUIMode.WindowPetReady != null && RsUIMode.WindowPetReady.IsShowWindow)
			CloseWindow(RsUIMode.WindowPetReady);
	}

	/// <summary>
	/// 窗口运行逻辑
	/// </summary>
	protected override void OnUpdateUI()
	{
		base.OnUpdateUI();
		UpdateRemainCount();
	}

	/// <summary>
	/// 窗口关闭之后
	/// </summary>
	protected override void OnHideAfter()
	{
		base.OnHideAfter();

		if (m_SlotLayout != null)
			m_SlotLayout.ClearLayout(false);

		// Dismisses a pending close confirmation so its callback cannot end the mode after hiding.
		if (m_captureFailMsgBox != null)
		{
			m_captureFailMsgBox.CloseMsgBox();
			m_captureFailMsgBox = null;			
		}
	}

	public void ShowPetAction(int foodItemId, bool isSuccess, int petId, int petBuffId)
	{
		// Falls back to one second of hit window when the item or its food type has no data.
		m_petCatchTime = 1;
		DBC_ItemData itemData = DBC_ItemData.GetData(foodItemId);
		if (itemData != null)
		{
			DBC_PetFoodType foodType = DBC_PetFoodType.GetData(itemData.UseAloneValue);
			if (foodType != null)
				m_petCatchTime = foodType.PetCatchTime / 100.0f;
		}

		m_foodItemId = foodItemId;
		m_isSuccess = isSuccess;
		m_tempPetId = petId;
		m_tempPetBuffId = petBuffId;				

		// The fields are set first because UpdateRemainCount and TryCatch read them once the
		// window runs.
		ShowWindow();
	}

	/// <summary>
	/// 남은시간 갱신
	/// </summary>
	public void UpdateRemainCount()
	{
		if (CDPetTamingAction.Get.IsRemainCountTime)
		{
			// Hit window is [m_randomTime - m_petCatchTime, m_randomTime]. With 48 and 1.5,
			// remaining times from 46.5 to 48 allow hitting.
			if (((m_randomTime - m_petCatchTime) <= CDPetTamingAction.Get.RemainSeconds) && (m_randomTime >= CDPetTamingAction.Get.RemainSeconds))
			{
				if (!m_isHitMode)
					HitAbleState();
			}
			else
			{
				// Leaving the window after it opened means the hit was missed.
				if (m_isHitMode)
					TryCatch(false);
			}
		}
		else
		{
			// The countdown is over; the TryCatch guard stops this from acting again on later
			// frames.
			TryCatch(false);
		}
	}

	#region State
	public void WindowShowState()
	{
		SetSubState(eRsUISubState.Window_Show);
		// Clears hit mode so the next showing must enter the window again.
		m_isHitMode = false;
	}
	public void HitAbleState()
	{
		SetSubState(eRsUISubState.Toggle_On);
		m_isHitMode = true;

		// The countdown circle is hidden once hitting is allowed.
		if (m_remainCircle != null)
			m_remainCircle.gameObject.SetActive(false);

		if (m_remainCircleSprite != null)
			m_remainCircleSprite.enabled = false;

		if (RsUIMode.WindowPetTamBg != null && RsUIMode.WindowPetTamBg.IsShowWindow)
			RsUIMode.WindowPetTamBg.PlayPetAnimation(Ref_AnimationLists.Pet_tamingPoint01, RsSkelAnimControl.ePlayType.CompleteNext);
	}
	protected void SetSubState(eRsUISubState subState)
	{
		m_subState.SetState(subState, false);
	}
	#endregion

	private int m_tempPetId = 0;
	private int m_tempPetBuffId = 0;
	private int m_foodItemId = 0;
	private float m_randomTime = 0;
	private float m_petCatchTime = 0;
	private bool m_isSuccess = true;
	private bool m_isHitMode = false;
	private bool m_isOnceTryCatch = false;
	protected void TryCatch(bool isSuccess)
	{
		// Only the first call in a showing does anything.
		if (m_isOnceTryCatch) return;
		if (!m_isOnceTryCatch)
			m_isOnceTryCatch = true;

		if (isSuccess)
		{
			// The success path only sends the request and closes nothing here.
			RsRequest._CatchPet(m_tempPetId, m_tempPetBuffId, RsSquareMgr.Get.m_CurChannelID);
		}
		else
		{
			CloseWindow(RsUIMode.WindowPetTamBg);
			CloseWindow(RsUIMode.WindowPetAction);
			// The failure window gets the food id that was used.
			RsUIMode.WindowPetFail.ShowPetCatchFail(m_foodItemId);
			DBC_PetData petData = DBC_PetData.GetData(m_tempPetId);
			// The fail action is logged only when the pet has data.
			if (petData != null)
				RsPlatformMgr.Get.Write_ActionLog(RsPlatformMgr.eActionLog.petFail, petData.PetGrade.ToString(), string.Empty, m_tempPetId.ToString());
		}
	}

	/// <summary>
	/// 일반 버튼 클릭
	/// </summary>
	public void OnButton_Normal()
	{
		TryCatch(false);
	}

	/// <summary>
	/// 스페셜 버튼 클릭
	/// </summary>
	public void OnButton_Hit()
	{
		// Whether a hit succeeds was set earlier by ShowPetAction's isSuccess, not decided here.
		TryCatch(m_isSuccess);
		
		// 스파크
		if(RsUIMode.WindowPetTamBg != null && RsUIMode.WindowPetTamBg.IsShowWindow)
		{
			RsUIMode.WindowPetTamBg.PlaySpark();
		}
	}

	RsUIMessageBox m_captureFailMsgBox = null;
	public void OnButton_Close()
	{
		// Kept so OnHideAfter can close it. Only Ok ends Pet_Taming mode; other results just close
		// the box.
		m_captureFailMsgBox = RsString.MsgBox(Ref_MessageBox.PetCapture_Fail, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result) {
			if (result == Type_MessageBoxResult.Ok)
			{
				RsUIMode.End(eRsUIMode.Pet_Taming, RsUIMode.eOption.useWindowTask);
			}
		});
	}

	public void AddChatMessage_New(Message2Csm res, ChannelPlayerInfo PlayerInfo, bool bMissMessage = false)
	{
		// Duplicates are checked only against the newest entry, and only when two or more entries
		// exist.
		if (ChatInfolist.Count > 1 && ChatInfolist[ChatInfolist.Count - 1].messageId == res.messageId)
		{
			RsUtil.Fabric_Exception("RsUIWindowSquareChat Message2Csm Overlap", string.Format("playerId = {0}, serverIp_cur = {1} , serverIp_prev = {2}"
			, PlayerInfo._PlayerLocation.playerId
			, PlayerInfo._PlayerLocation.serverIp
			, ChatInfolist[ChatInfolist.Count - 1].serverIp), 2);
			// A duplicate is reported and dropped: no slot, no list entry.
			return;
		}

		ChatInfo AddChat = new ChatInfo();
		AddChat.senderId			= res.senderId;
		AddChat.messageId			= res.messageId;
		AddChat.NickName			= PlayerInfo._PlayerInfo.nickname;
		AddChat.serverIp			= PlayerInfo._PlayerLocation.serverIp;
		AddChat.MsgType				= SendMessageType.Message;

		// Own messages, friends and others each get different color tags around the name and text.
		if (RsGlobalUserMgr.Get.MyData.Profile.UserID == res.senderId)
		{
			bAutoDownPos = true;	// 내챗은위치 고정
			AddChat.message = string.Format("[C7FF2B]{0}:[-][FFFFFF]{1}[-]", AddChat.NickName, res.message);
		}
		else if (PlayerInfo.bFriend)
		{
			AddChat.message = string.Format("[FFEE4E]{0}:{1}[-]", AddChat.NickName, res.message);
		}
		else
		{
			AddChat.message = string.Format("[FFFFFF]{0}:[-][FFFFFF]{1}[-]", AddChat.NickName, res.message);
		}

		// 메시지를 놓쳤으면 메시지 요청
		if (bMissMessage == false)
		{
			// A gap triggers a fetch of the skipped ids. Example: last 7 and new 10 request 8
			// through 9. Consecutive or older ids request nothing.
			if (null != mLastMessageChatInfo && (AddChat.messageId - 1) != mLastMessageChatInfo.messageId && AddChat.messageId > mLastMessageChatInfo.messageId)
				RsSquareMgr.Get._GetMessageReq(mLastMessageChatInfo.messageId + 1, AddChat.messageId - 1);

			// Only live messages move the gap baseline, so fetched missed messages never reset it.
			mLastMessageChatInfo = AddChat;

			UpdateLayoutScroll(AddChat, RsGlobalUserMgr.Get.MyData.Profile.UserID == res.senderId);
		}
		else
		{
			// 놓친메시지를 수신했을때는 들여씀(horzReposition)을 하면 맞지 않기 때문에 비교해서 순차적으로 집어 넣어준다.
			int IndexForSort = -1;
			// Finds the first slot with a larger messageId and inserts before it. If none is
			// found, -1 appends at the end.
			for (int i = 0; i < m_ItemDatas.Count; i++)
			{
				RsUILayoutChatSlot.ChatSlotData s = m_ItemDatas[i].GetDrawData<RsUILayoutChatSlot.ChatSlotData>();
				if (s == null)
					continue;

				if (s.chat.messageId > AddChat.messageId)
				{
					IndexForSort = i;
					break;
				}
			}

			UpdateLayoutScroll(AddChat, RsGlobalUserMgr.Get.MyData.Profile.UserID == res.senderId, IndexForSort);
		}
		// Both live and missed messages are stored, after their slot is attached.
		ChatInfolist.Add(AddChat);
	}

	public void AddChatMessage_New(Emotion2Csm res, ZenteDex.GameData.DBC_UserEmotion UserEmotion, string NickName)
	{
		if (res == null)
			return;

		ChatInfo AddChat = new ChatInfo();
		AddChat.senderId			= res.senderId;
		AddChat.messageId			= res.messageId;
		AddChat.NickName			= NickName;
		AddChat.MsgType				= SendMessageType.Emotion;

		ChannelPlayerInfo PlayerInfo;
		// No target means a broadcast emotion; the table text is wrapped in color, then used as a
		// format template.
		if (res.targetPlayerId == null || res.targetPlayerId == string.Empty)
		{
			// X가 좋아요를 했습니다.			
			AddChat.message = string.Format("[FFAF00]{0}[-]", UserEmotion.ChatMsg01);
			// ChatMsg01 takes the sender's nickname as {0}.
			AddChat.message = string.Format(AddChat.message, NickName);
		}
		else
		{
			PlayerInfo = RsSquareMgr.Get.GetChannelPlayer(res.targetPlayerId);
			// If the target is not in the channel, message is left unset but the entry is still
			// added.
			if (PlayerInfo != null)
			{
				string TargetNickName = PlayerInfo._PlayerInfo.nickname;
				if (res.senderId == RsGlobalUserMgr.Get.MyData.Profile.UserID)
				{
					// 당신이 X에게 응원을 했습니다.					
					AddChat.message = string.Format("[FFAF00]{0}[-]", UserEmotion.ChatMsg02);
					AddChat.message = string.Format(AddChat.message, TargetNickName);
				}
				else if (res.targetPlayerId == RsGlobalUserMgr.Get.MyData.Profile.UserID)
				{
					// X이 당신에게 응원을 했습니다.					
					AddChat.message = string.Format("[FFAF00]{0}[-]", UserEmotion.ChatMsg03);
					AddChat.message = string.Format(AddChat.message, NickName);
				}
				else
				{
					// X가 Y에게 응원을 했습니다.
					AddChat.message = string.Format("[FFAF00]{0}[-]", UserEmotion.ChatMsg04);
					AddChat.message = string.Format(AddChat.message, NickName, TargetNickName);
				}
			}
		}
		ChatInfolist.Add(AddChat);
		UpdateLayoutScroll(AddChat);
	}

	public void AddChatMessage(string msg)
	{
		ChatInfo AddChat = new ChatInfo();
		// Notices carry no sender and id 0, so they never affect gap detection.
		AddChat.senderId			= string.Empty;
		AddChat.messageId			= 0;
		AddChat.NickName			= string.Empty;
		AddChat.MsgType				= SendMessageType.Notice;
		AddChat.message				= msg;
		ChatInfolist.Add(AddChat);
		UpdateLayoutScroll(AddChat);
	}

	/// <summary>
	/// 새로운 채팅 데이타가 추가 됬을때 호출되는 함수...
	/// </summary>
	private void InitLayoutScroll()
	{
		// 리스트를 초기 위치로...
		m_SlotLayout.ShowPositionToStartPosition();

		// Builds an empty vertical group once, with optional top and bottom spacing; VerticalGroup
		// then receives every slot.
		if (m_SlotLayout != null)
		{
			m_SlotLayout.BeginLayoutScroll(eRsLayoutDir.Vertical, true);

			if (m_SlotLayout.MainTopSpace > 0)
				m_SlotLayout.AddSpace(1, m_SlotLayout.MainTopSpace);

			VerticalGroup = m_SlotLayout.BeginVertical("RsUIWindowGiftHistory_Slot_BeginVertical", eRsLayoutAlign.Center);
			
			if (m_SlotLayout.MainBottomSpace > 0)
				m_SlotLayout.AddSpace(1, m_SlotLayout.MainBottomSpace);

			m_SlotLayout.EndVertical();

			m_SlotLayout.EndLayoutScroll();
			m_SlotLayout.RefreshScrollView(true, false);
		}

		m_SlotLayout.ApplyStartPosition();
	}

	/// <summary>
	/// 해당 드로잉 데이터에 리소스 프리팹 타입을 반환한다.
	/// </summary>
	/// <returns></returns>
	private System.Type GetPrefabType(RsUILayoutItem.DrawData drawData)
	{
		// Maps draw data to its slot prefab type; null stops UpdateLayoutScroll from attaching.
		if (drawData != null)
		{
			RsUILayoutChatSlot.ChatSlotData _ChatSlotData = drawData as RsUILayoutChatSlot.ChatSlotData;
			if (_ChatSlotData != null)
				return typeof(RsUILayoutChatSlot);

			RsUILayoutPagingSlot.SlotData _SlotData = drawData as RsUILayoutPagingSlot.SlotData;
			if (_SlotData != null)
				return typeof(RsUILayoutPagingSlot);
		}
		return null;
	}

	public void UpdateLayoutScroll(ChatInfo AddChat, bool bFocusBottom = false, int insertPosition = -1)
	{
		if (m_SlotLayout == null)
			return;

		// The layout is built on the first message that arrives.
		if (VerticalGroup == null)
			InitLayoutScroll();

		RsUILayoutItem.DrawData _DrawData = new RsUILayoutChatSlot.ChatSlotData(AddChat);
		System.Type prefabType = GetPrefabType(_DrawData);
		if (prefabType == null)
			return;

		// 레이아웃에 슬롯 등록한다
		RsUILayoutItem findItem = m_SlotLayout.AttachItem(VerticalGroup, prefabType, _DrawData, insertPosition);
		// Only attached items are tracked, so the cap counts real slots.
		if (findItem != null)
			m_ItemDatas.Add(findItem);

		// Drops the oldest slots from the front until the cap is met. With 10, the eleventh add
		// detaches the first.
		while (m_ItemDatas.Count > nChatMaxCount)
		{
			if (m_ItemDatas[0] != null)
			{
				m_ItemDatas[0].Detach();
				m_ItemDatas.RemoveAt(0);
			}
		}

		// Content that did not scroll before is refreshed, and focused to the bottom only if it
		// now overflows.
		if (m_SlotLayout.shouldMoveVertically == false)
		{
			// 항상 최하단 고정인 상태...
			m_SlotLayout.RefreshScrollView(true, false);
			if (m_SlotLayout.shouldMoveVertically == true)
				m_SlotLayout.FocusLayoutRect(findItem, eRsLayoutAlign.Bottom);
		}
		else if (CDSquareChat.Get.IsShowScrollDownBtn == false || bFocusBottom == true)
		{			
			// When already scrolling, it snaps to the bottom only if the scroll-down button is
			// hidden or the caller asked for it.
			m_SlotLayout.RefreshScrollView(true, false);
			m_SlotLayout.FocusLayoutRect(findItem, eRsLayoutAlign.Bottom);
		}
	}
}
