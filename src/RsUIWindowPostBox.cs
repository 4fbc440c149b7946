/*
 * Drives a mailbox window that works in one of two modes chosen by RsNetwork.Kind. In Valrinor
 * mode it keeps a local list of NZMessage objects, which AddMessage fills and MessageStateCheck
 * trims by expiry and slot cap. In the other mode it shows CDPost entries from the user's PostBox
 * dictionary, which it requests from the server. Showing the window sets the slot cap and loads
 * posts, and every later change goes through UpdataPostlistInfo, which rebuilds the scroll layout
 * and m_ItemDatas. Receive and delete requests run as queued network coroutines; their response
 * handlers update profile, level, inventory and post box data before refreshing the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;
using Valrinor.SDK;
using System.Linq;
using System;
using Newtonsoft.Json;

/// <summary>
/// Window class for the post box, tied to CDPost through the ContextLink attribute; all of its
/// state is in the four lists below plus the shared user data reached through RsGlobalUserMgr.
/// </summary>
[ContextLink(typeof(CDPostBox))]
public class RsUIWindowPostBox : RsUIWindow
{
	#region Param

	#region UiParam
	public RsUILayoutScrollView PostSlotLayout;
	public UIProgressBar m_PostSlotProgressBar;
	#endregion //UiParam

	#region Data	
	/// <summary>
	/// Layout items returned by the last AutoSettingLayout call, one per drawn slot. They are
	/// replaced on every refresh and searched by ValrinorDeleteMessage to find a slot by message
	/// id.
	/// </summary>
	List<RsUILayoutItem> m_ItemDatas = new List<RsUILayoutItem>();
	/// <summary>
	/// Sorted, non-expired posts produced by SortPost. The same list instance is cleared and reused
	/// on each sort, and OnClickAllReceive reads it in the non-Valrinor mode.
	/// </summary>
	List<CDPost> PostList = new List<CDPost>();
	/// <summary>
	/// Post keys collected for one receive request; ReceivePost and OnClickAllReceive both clear it
	/// before filling it.
	/// </summary>
	List<long> PostReceiveList = new List<long>();

	/// <summary>
	/// Valrinor-mode message list. PostLoad clears it, AddMessage appends to it, and the delete,
	/// expiry and benefit handlers remove from it.
	/// </summary>
	List<NZMessage> messages = new List<NZMessage>();
	#endregion //Data

	#endregion //Param

	#region UIFunction
	/*----------------------------------------------------------------------------------------
		함수 설명: UI 생성 및 데이터 초기화  
		인수 :	
		리턴 :	
	----------------------------------------------------------------------------------------*/
	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
	}

	/*----------------------------------------------------------------------------------------
		함수 설명: 생성 및 데이터 초기화 후  
		인수 :	
		리턴 :	
	----------------------------------------------------------------------------------------*/
	protected override void OnShowBefore()
	{
		base.OnShowBefore();

		// The cap is set before PostLoad so that SortPost and MessageStateCheck trim against the
		// server constant and not a stale value.
		RsGlobalUserMgr.Get.MyData.PostBox.PostMaxCount = RsServerConstants.Get.POSTBOX_SLOT_MAX;

		PostLoad();
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
	}

	/*----------------------------------------------------------------------------------------
		함수 설명: 파괴 및 Clear  
		인수 :	
		리턴 :	
	----------------------------------------------------------------------------------------*/
	protected override void OnHideBefore()
	{
		base.OnHideBefore();

		// Both the item list and the layout are cleared on hide, so the next show starts with no
		// stale slots for ValrinorDeleteMessage to match.
		this.m_ItemDatas.Clear();
		PostSlotLayout.ClearLayout(false);

	}
	#endregion //UIFunction

	void PostLoad()
	{
		// Messages from any earlier load are dropped, so the messages that AddMessage appends
		// after LoadMessages make up the whole list.
		messages.Clear();
		m_PostSlotProgressBar.value = 0;

		if(RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			RsNetValrinorMsg_Post.LoadMessages();
		}
		else
		{
			// The dictionary is emptied before the request so a failed query leaves an empty box
			// rather than old posts. The query asks for up to 100 posts starting at index 0.
			RsGlobalUserMgr.Get.MyData.PostBox.PostDict.Clear();
			RsTask.Get.Request(_PostBoxInfo(0, 100));        //메일함 리스트 정보를 쿼리해서 가져온다.
		}
	}
	/// <summary>
	/// Removes the first message with this id from the local list, then plays the receive action on
	/// the matching slot with the benefit result and the previous money and exp. prevExp is passed
	/// through by reference.
	/// </summary>
	public void ValrinorDeleteMessage(string messageId, GetAttachedBenefitRes BenefitRes, UserMoney prevMoney, ref long prevExp)
    {
		for(int i=0; i<messages.Count; ++i)
        {
			var message = messages[i];
			if(message.messageId == messageId)
            {
				messages.Remove(message);
				break;
            }
        }

		// The slot is looked up before UpdataPostlistInfo runs, because that refresh rebuilds
		// m_ItemDatas from messages and the removed message's slot would no longer be found.
		for(int i=0;i< m_ItemDatas.Count;++i)
		{
			var item = m_ItemDatas[i];
			var postSlotData = item.mDrawData as RsUILayoutPostSlot.ItemSlotData;
			if (postSlotData == null)
				continue;
			if (postSlotData.NZPost.messageId == messageId)
			{
				var postSlotItem = item.GetDrawItem<RsUILayoutPostSlot>();
				postSlotItem.ReceiveAction(postSlotData.NZPost, BenefitRes, prevMoney, ref prevExp);
				break;
			}
		}

		UpdataPostlistInfo();
	}
	/// <summary>
	/// For each message to delete, removes only the first local message with the same id. A
	/// duplicate id in the local list leaves the second copy in place. The layout is refreshed once
	/// at the end.
	/// </summary>
	public void DeleteMessages(List<NZMessage> delMessages)
	{
		for (int i = 0; i < delMessages.Count; ++i)
		{
			var delItem = delMessages[i];
			for (int j = 0; j < messages.Count; ++j)
			{
				var message = messages[j];
				if (message.messageId == delItem.messageId)
				{
					messages.Remove(message);
					break;
				}
			}
		}
		UpdataPostlistInfo();
	}
	public void AddMessage(List<NZMessage> NZmessages)
    {
		for (int i = 0; i < NZmessages.Count; ++i)
			messages.Add(NZmessages[i]);
	}
	public void LoadMessageComplate(string msgboxID)
    {
		// The check runs as a coroutine and only reaches its first yield after trimming, so the
		// refresh on the next line already sees expired and over-cap messages removed.
		StartCoroutine(MessageStateCheck());

		UpdataPostlistInfo();
	}
	/// <summary>
	/// Walks messages in list order and decides which ones to drop. System-box messages stop
	/// counting once PostMaxCount is reached. For example, with a cap of 3 and five unexpired
	/// system messages, the first three are kept and the last two are deleted. Any message whose
	/// expiry time is before server UTC now is also dropped.
	/// </summary>
	IEnumerator MessageStateCheck()
	{
		List<NZMessage> DeletePost = new List<NZMessage>();

		int nPostCount = 0;
		for (int i = 0; i < messages.Count; ++i)
        {
			// The cap test comes before the expiry test, so once the count is full, later system
			// messages are dropped without checking their expiry.
			if(messages[i].messageBoxId == RsNetValrinorMsg_Post.SystemMessageBoxId && nPostCount >= RsGlobalUserMgr.Get.MyData.PostBox.PostMaxCount)
            {
				DeletePost.Add(messages[i]);
            }
			else
			{
				DateTime expiryTime = RsUtil.UnixTimeStampToDateTime(messages[i].expiryTime);
				TimeSpan time = expiryTime - RsNetwork.CalculateServerUtcNow;
				if (time.TotalSeconds < 0)
				{
					DeletePost.Add(messages[i]);
				}
				else if (messages[i].messageBoxId == RsNetValrinorMsg_Post.SystemMessageBoxId)
				{
					nPostCount += 1;
				}
			}
		}

		for(int i=0;i< DeletePost.Count;++i)
        {
			NZMessage post = DeletePost[i];
			messages.Remove(post);
        }

		if(DeletePost.Count > 0)
            RsNetValrinorMsg_Post.PostDelete(DeletePost);

		// Only unexpired system-box messages within the cap are counted, and this count becomes
		// the box's current count.
		RsGlobalUserMgr.Get.MyData.PostBox.PostCurCount = nPostCount;

		List<NZMessage> readMsg = new List<NZMessage>();
		for (int i = 0; i < messages.Count; ++i)
		{
			NZMessage post = messages[i];
			// State is a flag set, so a message counts as unread when the Unread bit is set,
			// whatever other bits are also set.
			if ((post.state & NZMessage.NZMessageState.Unread) == NZMessage.NZMessageState.Unread)
				readMsg.Add(post);
		}

		if (readMsg.Count > 0)
			yield return RsNetValrinorMsg_Post.ReadMessages(readMsg);

		yield return null;
	}
	public void UpdataPostlistInfo(List<NZMessage> messages)
	{
		UpdateLayoutScrollPost(messages);
	}
	/// <summary>
	/// Picks the source by network mode. After the layout is rebuilt, an empty m_ItemDatas is
	/// passed to SetPostBoxStateClose.
	/// </summary>
	public void UpdataPostlistInfo()
	{
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
			UpdateLayoutScrollPost(messages);
		else
			UpdateLayoutScrollPost(RsGlobalUserMgr.Get.MyData.PostBox.PostDict);     //메일함 밖으로 나가도 Update

		RsGlobalUserMgr.Get.MyData.PostBox.SetPostBoxStateClose(m_ItemDatas.Count == 0);
	}

	/*
	 * 우편함에 있던 개인우편들의 보관기간 확인해서 삭제함
	 * 나머지 보관기간 내에 지났으면서 아이템을 아직 수령하지 않은 우편들은 위 정보를 서버에 통보후 서버에 보관시키지 않음
	 */
	public List<CDPost> SortPost(Dictionary<long, CDPost> DisplayItems)
	{
		// Splits the dictionary into kept and expired posts, sorts the kept posts with the newest
		// CreateDate first, and queues deletion of expired posts and of every post past
		// PostMaxCount. Each post's Post_UniqueKey is overwritten with its dictionary key.
		// PostList is cleared first because it is a shared field.
		PostList.Clear();

		List<long> DeletePostkeyList = new List<long>();

		IDictionaryEnumerator DicIt = DisplayItems.GetEnumerator();
		while (DicIt.MoveNext()) 
		{
			CDPost Post				= DicIt.Value as CDPost;
			Post.Post_UniqueKey		= (long)DicIt.Key;

			if (IsExpirePost(Post) == false)
			{
				PostList.Add(Post);
			}
			else
			{
				DeletePostkeyList.Add(Post.Post_UniqueKey);		//만기된 보상
			}
		}

		// Descending by creation time; equal times fall back to ascending unique key, so the order
		// is stable across refreshes.
		PostList.Sort(delegate (CDPost left, CDPost right)
		{
			DateTime leftTime	= RsUtil.stringToDateTime(left.CreateDate);
			DateTime rightTime	= RsUtil.stringToDateTime(right.CreateDate);

			// 동일한 시간
			if (leftTime.Equals(rightTime) == true)
			{
				return left.Post_UniqueKey.CompareTo(right.Post_UniqueKey);
			}
			else 
			{
				if (leftTime < rightTime)
					return 1;
				else
					return -1;
			}
		});


		// 메일 최대 갯수 넘으면 삭제
		if(PostList.Count > RsGlobalUserMgr.Get.MyData.PostBox.PostMaxCount)
		{
			// Indices from PostMaxCount upward hold the oldest posts. With a cap of 3 and 5 posts,
			// indices 3 and 4 are queued for deletion but still stay in the returned list.
			for(int i = RsGlobalUserMgr.Get.MyData.PostBox.PostMaxCount; i < PostList.Count; ++i)
			{
				DeletePostkeyList.Add(PostList[i].Post_UniqueKey);
			}
		}

		if (DeletePostkeyList.Count > 0)
			RsTask.Get.Request(_DeletePost(DeletePostkeyList));

		return PostList;
	}

	// 만기되었는가.
	bool IsExpirePost(CDPost Post)
	{
		// Mailbox types whose table row has IsExpire false never expire. Otherwise ExpireTime is
		// compared in seconds with the post's age measured against server local time.
		DBC_MailBox mailbox = DBC_MailBox.GetData((int)Post.MailBoxType);

		if (mailbox.IsExpire == false)
			return false;

		DateTime createDateTime = RsUtil.stringToDateTime(Post.CreateDate);

		TimeSpan timeSpan = RsNetwork.CalculateServerLocalNow - createDateTime;
		// For example, with ExpireTime 86400 and a post created 25 hours ago (90000 s), diffTime
		// is -3600, so the post is expired; a value of exactly 0 also counts as expired.
		double diffTime = mailbox.ExpireTime - timeSpan.TotalSeconds;

		if (diffTime <= 0)
			return true;

		return false;
	}

	
	public void OnClickRefresh()
	{
		PostLoad();
	}

	/// <summary>
	/// Builds one slot per message in the given order and counts the system-box ones as
	/// PostCurCount. If the layout or the list is null, no layout is built and the count is set to
	/// 0.
	/// </summary>
	public void UpdateLayoutScrollPost(List<NZMessage> DisplayItems, bool bShowPosSave = true)
	{
		int postcount = 0;
		if (PostSlotLayout != null && DisplayItems != null)
		{
			List<RsUILayoutItem.DrawData> Drawlist = new List<RsUILayoutItem.DrawData>();
			for (int i = 0; i < DisplayItems.Count; ++i)
			{
				Drawlist.Add(new RsUILayoutPostSlot.ItemSlotData(DisplayItems[i]));
				if (DisplayItems[i].messageBoxId == RsNetValrinorMsg_Post.SystemMessageBoxId)
					++postcount;
			}
			m_ItemDatas = PostSlotLayout.AutoSettingLayout(bShowPosSave, Drawlist.Count, Drawlist);
			PostSlotLayout.RefreshScrollView();
		}
		RsGlobalUserMgr.Get.MyData.PostBox.PostCurCount = postcount;
	}
	/// <summary>
	/// SortPost runs before the null check, so expiry and cap deletions are requested even when the
	/// layout is missing. The slots follow the sorted list, not the dictionary order.
	/// </summary>
	public void UpdateLayoutScrollPost(Dictionary<long, CDPost> DisplayItems, bool bShowPosSave = true)      //메인 메뉴에서 보기
	{
		List<CDPost> DisplayList = SortPost(DisplayItems);
		if (PostSlotLayout != null && DisplayItems != null)
		{
			List<RsUILayoutItem.DrawData> Drawlist = new List<RsUILayoutItem.DrawData>();
			IDictionaryEnumerator DicIt = DisplayItems.GetEnumerator();
			for (int i = 0; i < DisplayList.Count; ++i)
			{
				Drawlist.Add(new RsUILayoutPostSlot.ItemSlotData(DisplayList[i]));
			}
			m_ItemDatas = PostSlotLayout.AutoSettingLayout(bShowPosSave, Drawlist.Count, Drawlist);
		}
	}

	// 아이템 정보 보여주기
	public void ShowItemInfo(CDPost Post)
	{
		ShowItemInfo(Post.Post_Value);
	}

	public void ShowItemInfo(int ItemID)
	{
		DBC_ItemData ItemData = DBC_ItemData.GetData(ItemID);

		// Currency-like reward items (gold, cash, heart, exp, GF) return early, so only real items
		// open the item info window.
		if (ItemData != null
			&& (ItemData.ItemType == Ref_ItemType.GETGOLDITEM
				|| ItemData.ItemType == Ref_ItemType.GETCASHITEM
				|| ItemData.ItemType == Ref_ItemType.GETHEARTITEM
				|| ItemData.ItemType == Ref_ItemType.GETEXPITEM 
				|| ItemData.ItemType == Ref_ItemType.GETGFITEM 
				))
			return;

		RsUIMode.WindowItemInfo.ShowItemInfo(
			ItemID
			, Ref_UIString.Btn_Item_Get
			, null
			);
	}

	public bool Call_Mail_ItemGet(CDPost Post)
	{
		return false;
	}
	#region Packet

	/// <summary>
	/// The packet-wait window is turned on before the request and off only after the yielded
	/// request finishes, which brackets the whole round trip.
	/// </summary>
	IEnumerator _PostBoxInfo(int nStart, int nCount)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);

		REQ_POSTBOX_INFO msg = new REQ_POSTBOX_INFO();
		msg.nStart = nStart;
		msg.nCount = nCount;

		yield return RsNetwork.Get.Request<RES_POSTBOX_INFO>(msg, Res_PostBoxInfo);

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
	}
	public eCommonResponse Res_PostBoxInfo(Ref_CmdResult cmdResult, RES_POSTBOX_INFO res, EventArgs args)
	{
		// Connection-level failures return PassThrough and other non-success results return
		// NextExecute; in both cases the post box data is left unchanged.
		if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED
			|| cmdResult == Ref_CmdResult.SERVER_TIMEOUT
			|| cmdResult == Ref_CmdResult.CONNECT_ERROR)
		{
			return eCommonResponse.PassThrough;
		}
		else if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			// 실패하면 다음으로 진행
			return eCommonResponse.NextExecute;
		}

		// On success the response dictionary replaces the post box contents, and the refresh then
		// sorts it and may queue deletions.
		RsGlobalUserMgr.Get.MyData.PostBox.SetByDB(res.PostDict);

		UpdataPostlistInfo();

		return eCommonResponse.PassThrough;
	}

	public void ReceivePost(CDPost Post, bool bMsgBox = true)
	{
		if (IsEnableReceivePost(Post, true) == true)
		{
			// PostReceiveList is cleared here, so only this post's key is sent.
			PostReceiveList.Clear();
			PostReceiveList.Add(Post.Post_UniqueKey);				//우편 값 수령 요청

			RsTask.Get.Request(_ReceivePost(PostReceiveList));		//우편 받기 쿼리
		}
	}

	// 즉시 받을수 있는 상태인가.
	bool IsEnableReceivePost(CDPost Post, bool bMsgBox = false)
	{
		// 받을수 있지만, 인벤토리 공간이 없다면?
		if (Post.Post_ValueKind == Ref_RewardType.ITEM)
		{
			if (Post.UniqItem != null)
			{
				// Unique slot counts are recalculated from the equipped items first, so
				// IsDressRoomInvenFull reflects the current equipment.
				RsGlobalUserMgr.Get.MyData.Inventory.UpdateUniqueSlotCountInfo(RsGlobalUserMgr.Get.MyData.Char.EquipItems);
				if (RsGlobalUserMgr.Get.MyData.Inventory.IsDressRoomInvenFull == false)
				{
					return true;
				}

				if (bMsgBox == true)
				{
					if (RsGlobalUserMgr.Get.MyData.Inventory.IsDressRoomInvenExpand == true)
					{
						// The next expansion step is the current expansion id plus one, and the
						// extend context is set for it before the expand popup opens.
						int CurDataID = RsGlobalUserMgr.Get.MyData.Inventory.DressRoomExpandDataID + 1;

						// 확장에 필요한 스톤 정보 재설정
						if (CDDressRoomInventoryExtend.Get != null)
						{
							CDDressRoomInventoryExtend.Get.SetDressRoomExtendContext(CurDataID, null);
						}

						RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.DressRoom_invenroty_popup_expand, true, null);
					}
					else
					{
						RsString.MsgBox(
							Ref_MessageBox.MailBox_Failed_No_Space
							, delegate (RsUIMessageBox msgBox, Type_MessageBoxResult result)
							{
								if (result == Type_MessageBoxResult.OK)
								{
								}
							}
						);
					}
				}
				return false;
			}
			else if (Post.StackItem != null)
			{
				CDInventoryStackItem StackItem = RsGlobalUserMgr.Get.MyData.Inventory.GetAddEnableStackItem(Post.StackItem.Item_ID);

				DBC_ItemData ItemData = DBC_ItemData.GetData(Post.StackItem.Item_ID);

				if (ItemData == null)
				{
					return false;
				}

				// 보유제한 수령 가능한가
				if (ItemData.IsLimit == true)
				{
					// 대충 체크
					if (RsGlobalUserMgr.Get.MyData.IsEnoughLimitCount(Post.StackItem.Item_ID, Post.Post_SubValue) == true)
					{
						return true;
					}
					if (bMsgBox == true)
					{
						int _limitCount = RsGlobalUserMgr.Get.MyData.GetItemLimitCount(ItemData.LimitCntLevelArray, ItemData.LimitCntArray);
						RsString.MsgBox(Ref_MessageBox.MailBox_Failed_Possession_Limit, delegate (RsUIMessageBox msgBox, Type_MessageBoxResult result)
						{
							if (result == Type_MessageBoxResult.OK)
							{
								List<long> deletePostList = new List<long>();
								deletePostList.Add(Post.Post_UniqueKey);

								RsTask.Get.Request(_DeletePost(deletePostList));        //메일함에 있는 우편물을 1건을 삭제 처리한다.
							}
						}, _limitCount);
					}
					return false;
				}
				else
				{
					// Counts how many new stack slots the reward needs. With a max stack of 99, an
					// existing count of 150 (remainder 51) and 60 incoming, (51+60)/99 = 1 and
					// 111%99 is not 0, so 1 slot is needed. With 48 incoming, 99/99 = 1, minus 1
					// for the exact fit, gives 0.
					int CheckAddSlotCount = 0;
					int nItemMaxCount = RsUtil.GetItemMaxStack(ItemData);

					if (StackItem != null)
					{
						int remainder = StackItem.Item_Count % nItemMaxCount;

						CheckAddSlotCount = (remainder + Post.Post_SubValue) / nItemMaxCount;
						CheckAddSlotCount = CheckAddSlotCount - ((remainder + Post.Post_SubValue) % nItemMaxCount == 0 ? 1 : 0);
					}
					else
					{
						// With no existing stack, 60 incoming gives 60/99+1 = 1 slot, and 198
						// incoming gives 2+1 minus 1 for the exact multiple = 2 slots.
						CheckAddSlotCount = Post.Post_SubValue / nItemMaxCount + 1;
						CheckAddSlotCount = CheckAddSlotCount - (Post.Post_SubValue % nItemMaxCount == 0 ? 1 : 0);
					}

					// A reward that needs no new slot is accepted even when the inventory is full.
					if (CheckAddSlotCount == 0 || (RsGlobalUserMgr.Get.MyData.Inventory.InventorySlotCount >= RsGlobalUserMgr.Get.MyData.Inventory.CurrentInventorySlotCount + CheckAddSlotCount))
					{
						return true;
					}

					if (bMsgBox == true)
					{
						if (RsNetGameData.Get.IsNextInventoryExpandData(RsGlobalUserMgr.Get.MyData.Inventory.InventorySlotExpandID) == true)
						{
							RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_expand, true, null);
						}
						else
						{
							RsString.MsgBox(
								 Ref_MessageBox.MailBox_Failed_No_Space
								, delegate (RsUIMessageBox msgBox, Type_MessageBoxResult result)
								{
									if (result == Type_MessageBoxResult.OK)
									{
									}
								}
							);
						}
					}
					return false;
				}
			}
		}
		else
		{
			if (Post.Post_SubValue <= 0)
				return false;

			return Post.Post_ValueKind == Ref_RewardType.EXP
				|| Post.Post_ValueKind == Ref_RewardType.GOLD
				|| Post.Post_ValueKind == Ref_RewardType.HEART
				|| Post.Post_ValueKind == Ref_RewardType.CASH;
		}
		return false;
	}
	
	// 전부 수령
	public void OnClickAllReceive()
	{
		if(RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
			List<NZMessage> DeletePost = new List<NZMessage>();
			List<string> MessageID = new List<string>();
			List<int> itemCodes = new List<int>();
			List<int> quantitys = new List<int>();

			for (int i = 0; i < messages.Count; ++i)
			{
				// Only the first attached item's code and quantity are sent for each message.
				// Messages with no attachments are not part of the request; they are deleted on
				// the server and removed locally.
				if (messages[i].items.Count > 0)
				{
					MessageID.Add(messages[i].messageId);

					itemCodes.Add(Convert.ToInt32(messages[i].items[0].itemCode));
					quantitys.Add((int)messages[i].items[0].quantity);
				}
				else DeletePost.Add(messages[i]);
			}

			RsTask.Get.Request(RsRequest._GetAttachedBenefitsReq(MessageID.ToArray(), itemCodes.ToArray(), quantitys.ToArray()));

			if(DeletePost.Count > 0)
            {
				RsNetValrinorMsg_Post.PostDelete(DeletePost);
				DeleteMessages(DeletePost);
			}
		}
		else
		{
			PostReceiveList.Clear();

			int PostCount = PostList.Count;
			// Walks PostList from its last entry to its first, so the oldest posts are checked
			// first. IsEnableReceivePost is called without message boxes, so skipped posts raise
			// no pop-ups.
			for (int i = PostCount; i > 0; --i)
			{
				CDPost Post = PostList[i - 1];

				if (IsEnableReceivePost(Post) == true)
				{
					if (Post.UniqItem != null)
					{
						// Each receivable post's item is added to CDEditMode's edit inventory as
						// it is accepted.
						CDEditMode.Get.EditInventory.AddItem(Post.UniqItem);
					}
					else if (Post.StackItem != null)
					{
						CDEditMode.Get.EditInventory.AddItem(Post.StackItem);
					}

					PostReceiveList.Add(Post.Post_UniqueKey);
				}
			}

			if (PostReceiveList.Count > 0)
				RsTask.Get.Request(_ReceivePost(PostReceiveList));

			// A single failure message is shown when at least one post in the list was not
			// accepted, whether some or all of them failed.
			if ((PostCount - PostReceiveList.Count) != 0)           //전체 우편개수에서 수령 우편개수를 뺀 것의 차이
			{
				// 전부 실패에 대응
				RsString.MsgBox(Ref_MessageBox.MailBox_ConfirmAll_Failed);
			}
		}
	}
	/// <summary>
	/// Sends the given keys as one receive request, inside the same packet-wait window bracket as
	/// _PostBoxInfo.
	/// </summary>
	IEnumerator _ReceivePost(List<long> ReceivePostList)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);

		REQ_POSTBOX_RECEIVE msg = new REQ_POSTBOX_RECEIVE();
		msg.ReceivePostList = ReceivePostList;

		yield return RsNetwork.Get.Request<RES_POSTBOX_RECEIVE>(msg, Res_ReceivePost);

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
	}
	public eCommonResponse Res_ReceivePost(Ref_CmdResult cmdResult, RES_POSTBOX_RECEIVE res, EventArgs args)
	{
		if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED
			|| cmdResult == Ref_CmdResult.SERVER_TIMEOUT
			|| cmdResult == Ref_CmdResult.CONNECT_ERROR)
		{
			return eCommonResponse.PassThrough;
		}
		else if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}

		CDPost		post = null;

		// Only keys the server returns and that are still in PostDict are removed; unknown keys
		// are ignored.
		for (int i = 0; i < res.ReceivePostList.Count; ++i)
		{
			if (RsGlobalUserMgr.Get.MyData.PostBox.PostDict.TryGetValue(res.ReceivePostList[i], out post) == true)
			{
				RsGlobalUserMgr.Get.MyData.PostBox.RemovePost(res.ReceivePostList[i]);
			}
		}

		// Profile, level and inventory are applied from the response before RefreshPostBoxObject
		// and the list refresh, so the refreshed view reflects the new totals.
		RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.Profile);
		RsGlobalUserMgr.Get.MyData.LevelInfo.SetByDB(res.LevelInfo);

		RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(res.InventoryModifiedInfo, RsGlobalUserMgr.Get.MyData.PostBox, RsGlobalUserMgr.Get.MyData.Char.EquipItems);
		RsGlobalUserMgr.Get.MyData.PostBox.RefreshPostBoxObject();

		UpdataPostlistInfo();

		return eCommonResponse.PassThrough;
	}
	public void Res_GetAttachedBenefits_Valrinor(GetAttachedBenefitsRes BenefitsRes)       //valrinor 전체 받기
	{
		List<NZMessage> DeleteMessage = new List<NZMessage>();
		// Money and level are overwritten only when userMoney is present, and userLevel and
		// userExp are applied under that same check.
		if (BenefitsRes.userMoney != null)      //우편 수령 완료 후 액수 보정
		{
			RsGlobalUserMgr.Get.MyData.Profile.SetByDB(BenefitsRes.userMoney);
			RsGlobalUserMgr.Get.MyData.LevelInfo.SetByDB(BenefitsRes.userLevel, BenefitsRes.userExp);
		}
		for (int i = 0; i < BenefitsRes.attachedBenefits.Count; ++i)
		{
			AttachedBenefit itemInfo = BenefitsRes.attachedBenefits[i];
			SetAttachedBenefit_Valrinor(itemInfo);

			// Each benefit marks at most one local message with the same id. The messages are
			// removed in one DeleteMessages call after the additional items are applied.
			for (int j = 0; j < messages.Count; ++j)    //메시지 리스트 제거
			{
				var msg = messages[j];
				if (itemInfo.messageId == msg.messageId)
				{
					DeleteMessage.Add(msg);
					break;
				}
			}
		}
		SetAdditionalItem(BenefitsRes.additionalUserStackItem, BenefitsRes.additionalUserDressroomItem);

		if(DeleteMessage.Count > 0)
        {
			DeleteMessages(DeleteMessage);
		}
		// LateUpdateInfo runs last, after every user data change for this response.
		RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
	}
	public void Res_GetAttachedBenefit_Valrinor(GetAttachedBenefitRes BenefitRes)      //Valrinor 단일 받기
	{
		DBC_ItemData ItemData = DBC_ItemData.GetData(BenefitRes.attachedBenefit.itemId);
		ResourceResult resourceResult = BenefitRes.attachedBenefit.addingUserItemResult.resourceResult;
		// GET-type and money items with a resource result update only the matching total: level
		// and exp, money, GF exp, or money when present. Every other case falls through to
		// SetAttachedBenefit_Valrinor.
		if ((RsGlobalUserMgr.Get.MyData.IsItemTypeGET(ItemData.ItemType) || ItemData.ItemType == Ref_ItemType.MONEYITEM) &&
			resourceResult != null)
		{
			if (ItemData.ItemType == Ref_ItemType.GETEXPITEM)
			{
				RsGlobalUserMgr.Get.MyData.LevelInfo.SetByDB(BenefitRes.userLevel, BenefitRes.userExp);
			}
			else if (ItemData.ItemType == Ref_ItemType.GETGOLDITEM || ItemData.ItemType == Ref_ItemType.GETCASHITEM || ItemData.ItemType == Ref_ItemType.GETHEARTITEM)
			{
				RsGlobalUserMgr.Get.MyData.Profile.SetByDB(BenefitRes.userMoney);
			}
			else if (ItemData.ItemType == Ref_ItemType.GETGFITEM)
			{
				RsGlobalUserMgr.Get.MyData.GFInfo.SetGFExp(resourceResult.npcId, resourceResult.deltaNpcGF);
			}
			else if(ItemData.ItemType == Ref_ItemType.MONEYITEM)
            {
				if(BenefitRes.userMoney != null)
					RsGlobalUserMgr.Get.MyData.Profile.SetByDB(BenefitRes.userMoney);
            }
		}
		else
			SetAttachedBenefit_Valrinor(BenefitRes.attachedBenefit);

		SetAdditionalItem(BenefitRes.additionalUserStackItem, BenefitRes.additionalUserDressroomItem);

		RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
	}
	/// <summary>
	/// Applies one benefit to user data. Among GET-type and money items only GF items change
	/// anything here. Non-unique items are added as a stack and the slot counts are then
	/// recomputed, while unique items get one dress room entry per returned id.
	/// </summary>
	public void SetAttachedBenefit_Valrinor(AttachedBenefit attachedBenefit)
	{
		int itemId = attachedBenefit.addingUserItemResult.itemId;
		int itemCnt = attachedBenefit.addingUserItemResult.itemCnt;

		DBC_ItemData ItemData = DBC_ItemData.GetData(itemId);

		AddingUserItemResult addingItemResult = attachedBenefit.addingUserItemResult;

		if (RsGlobalUserMgr.Get.MyData.IsItemTypeGET(ItemData.ItemType) || ItemData.ItemType == Ref_ItemType.MONEYITEM)
		{
			if (ItemData.ItemType == Ref_ItemType.GETGFITEM)                    //GFInfo
			{
				RsGlobalUserMgr.Get.MyData.GFInfo.SetGFExp(addingItemResult.resourceResult.npcId, addingItemResult.resourceResult.deltaNpcGF);
			}
		}
		else if (ItemData.IsUnique == false)
		{
			RsGlobalUserMgr.Get.MyData.Inventory.AddStackItem(itemId, itemCnt);
			RsGlobalUserMgr.Get.MyData.Inventory.SetSlotCountInfo(RsGlobalUserMgr.Get.MyData.Inventory.StackItemList, RsGlobalUserMgr.Get.MyData.Inventory.InventorySlotExpandID);
		}
		else
		{
			if (attachedBenefit.addingUserItemResult.ids.Count > 0)
			{
				for (int i = 0; i < addingItemResult.ids.Count; ++i)
				{
					// Each id becomes a dress room item with both skin color ids set to 0 before
					// it is applied together with the equipped items.
					UserDressroomItem useritem = new UserDressroomItem();           //임시로 넣어준 useritem
					useritem.id = addingItemResult.ids[i];
					useritem.itemId = addingItemResult.itemId;
					useritem.skinColorIdA = 0;
					useritem.skinColorIdB = 0;
					RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(useritem, RsGlobalUserMgr.Get.MyData.Char.EquipItems);
				}
			}
		}
	}
	/// <summary>
	/// Applies extra items from a benefit response. Stack slot counts are recomputed once after all
	/// stacks are added, and each dress room item is applied with the equipped items. A null
	/// dictionary is skipped.
	/// </summary>
	public void SetAdditionalItem(Dictionary<int, UserStackItem> StackItems, Dictionary<long, UserDressroomItem> DressroomItems)
	{
		if (StackItems != null)
		{
			IDictionaryEnumerator DicIt = StackItems.GetEnumerator();
			while (DicIt.MoveNext())
			{
				UserStackItem item = DicIt.Value as UserStackItem;
				RsGlobalUserMgr.Get.MyData.Inventory.AddStackItem(item.itemId, item.count);
			}
			RsGlobalUserMgr.Get.MyData.Inventory.SetSlotCountInfo(RsGlobalUserMgr.Get.MyData.Inventory.StackItemList, RsGlobalUserMgr.Get.MyData.Inventory.InventorySlotExpandID);
		}
		if (DressroomItems != null)
		{
			IDictionaryEnumerator DicIt = DressroomItems.GetEnumerator();
			while (DicIt.MoveNext())
			{
				UserDressroomItem item = DicIt.Value as UserDressroomItem;
				RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(item, RsGlobalUserMgr.Get.MyData.Char.EquipItems);
			}
		}
	}

    // 우편 삭제
    public IEnumerator _DeletePost(List<long> DeletePostList)
	{
		// Sends the keys as one delete request inside the packet-wait window bracket; SortPost and
		// the possession-limit prompt both queue it.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);

		REQ_POSTBOX_DELETE msg = new REQ_POSTBOX_DELETE();
		msg.DeletePostList = DeletePostList;

		yield return RsNetwork.Get.Request<RES_POSTBOX_DELETE>(msg, Res_DeletePost);

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
	}
	public eCommonResponse Res_DeletePost(Ref_CmdResult cmdResult, RES_POSTBOX_DELETE res, EventArgs args)     //삭제 처리
	{
		if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED
			|| cmdResult == Ref_CmdResult.SERVER_TIMEOUT
			|| cmdResult == Ref_CmdResult.CONNECT_ERROR)
		{
			return eCommonResponse.PassThrough;
		}
		else if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}

		// The keys come from the server response, not from the request. In dictionary mode the
		// refresh below runs SortPost again, so any post still expired or over the cap is
		// requested for deletion again.
		for (int i = 0; i < res.DeletePostList.Count; ++i)
		{
			RsGlobalUserMgr.Get.MyData.PostBox.RemovePost(res.DeletePostList[i]);
		}

		UpdataPostlistInfo();

		return eCommonResponse.PassThrough;
	}

    #endregion //Packet
}
