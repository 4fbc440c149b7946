/*
 * Sends quest and guest-book requests to the server as coroutines, and applies each reply through
 * a paired static handler. Each request coroutine fills a request object and yields
 * RequestValrinor with its handler. Most of them wrap that yield between raising and clearing the
 * packet wait lock. Handlers return NextExecute for any failure code they don't handle themselves.
 * On success they update local user data, shared counters or an open window, then return
 * PassThrough. Quest requests and the guest-book modify request are sent only when the network
 * kind is Valrinor; the other guest-book requests are sent on any kind. The unread-count reply
 * queues a second request for the activity count, and the social alarm total is built from both.
 */
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;
using System.Collections;

public static partial class RsRequest
{
	/// <summary>
	/// Pays to complete one step of a quest. The wait lock is shown before the request and cleared
	/// after it on every network kind; on a non-Valrinor kind nothing is sent.
	/// </summary>
	public static IEnumerator _CompleteQuestStepUsingMoneyReq(int QuestID, int StepID)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce);
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			CompleteQuestStepUsingMoneyReq compleateReq = new CompleteQuestStepUsingMoneyReq();
			compleateReq.questId = QuestID;
			compleateReq.questStepId = StepID;
			// The coroutine stays suspended here until the request enumerator finishes, so the
			// lock clear below can't run while the request is still in flight.
			yield return RsNetwork.Get.RequestValrinor<CompleteQuestStepUsingMoneyRes>(compleateReq, OnRes_CompleteQuestStepUsingMoney_Valrinor);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	/// <summary>
	/// On success the paid step is applied to local data in a fixed order: deleted dressroom items
	/// are removed against the equipped item list, then consumed stack items are removed, then the
	/// quest state is replaced, then the fee is charged. The quest window is refreshed last, so it
	/// reads data that is already updated.
	/// </summary>
	private static eCommonResponse OnRes_CompleteQuestStepUsingMoney_Valrinor(Ref_CmdResult cmdResult, CompleteQuestStepUsingMoneyRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		// Either item list may be absent from the reply, and a missing list is skipped rather than
		// treated as empty.
		if (data.deletedDressroomItems != null)
		{
			RsGlobalUserMgr.Get.MyData.Inventory.UpateRemoveUniqueItems(data.deletedDressroomItems, RsGlobalUserMgr.Get.MyData.Char.EquipItems);
		}
		if (data.subratedUserStackItems != null)
		{
			RsGlobalUserMgr.Get.MyData.Inventory.UpateRemoveStackItems(data.subratedUserStackItems);
		}
		RsGlobalUserMgr.Get.MyData.Quest.SetQuestInfo(data.userQuest);
		// A zero or negative fee skips the charge entirely. priceType arrives as a raw value and
		// is cast to Ref_PriceType to choose what PaymentPrice deducts from.
		if (data.feeAmount > 0L)
		{
			RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice((Ref_PriceType)data.priceType, (int)data.feeAmount);
		}
		// The refresh is done only while the window is shown, and it runs after SetQuestInfo so
		// the window displays the new step.
		if (RsUIMode.WindowQuestMain.IsShowWindow)
		{
			RsUIMode.WindowQuestMain.UpdateQuestInfo();
		}
		return eCommonResponse.PassThrough;
	}

	public static IEnumerator _DoQuest(int stepid, DoQuestReq.Type type)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce);
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			DoQuestReq doQuestReq = new DoQuestReq();
			doQuestReq.stepId = stepid;
			doQuestReq.type = type;
			yield return RsNetwork.Get.RequestValrinor<DoQuestRes>(doQuestReq, OnRes_DoQuest_Valrinor);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	/// <summary>
	/// Only the result code is classified here. No local quest state is changed, so any effect of
	/// the step has to come from elsewhere.
	/// </summary>
	private static eCommonResponse OnRes_DoQuest_Valrinor(Ref_CmdResult cmdResult, DoQuestRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// On Valrinor no clear follows the yield in this routine. The clear shown in this code happens
	/// in the handler's error-emoticon branch, and the success path hands the reply to the quest
	/// window.
	/// </summary>
	public static IEnumerator _CompleteFinishQuestReq(int QuestID)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce);
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			FinishQuestReq req = new FinishQuestReq();
			req.questId = QuestID;
			yield return RsNetwork.Get.RequestValrinor<FinishQuestRes>(req, OnRes_FinishQuest_Valrinor);
		}
		else
		{
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
		}
	}

	private static eCommonResponse OnRes_FinishQuest_Valrinor(Ref_CmdResult cmdResult, FinishQuestRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			if (cmdResult == Ref_CmdResult.FAIL_TO_GIVE_KAKAO_EMOTICON)
			{
				RsString.MsgBox(Ref_MessageBox.Kakao_Emoticon_Give_Error);
				RsUIMode.End(eRsUIMode.Quest);
				// This branch sends the reply as handled, so the shared error path never runs; the
				// quest mode is closed and the wait lock raised by _CompleteFinishQuestReq is
				// cleared here because that routine does not clear it on Valrinor.
				RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
				return eCommonResponse.PassThrough;
			}
			return eCommonResponse.NextExecute;
		}
		// The whole reply, along with args and subInfo, is passed to the quest main window, which
		// applies the completion. Nothing in MyData is touched directly here.
		RsUIMode.WindowQuestMain.Res_QuestComplete_Valrinor(data, args, subInfo);
		return eCommonResponse.PassThrough;
	}

	public static IEnumerator _ReadQuestReq(int QuestID)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce);
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			ReadQuestReq req = new ReadQuestReq();
			req.questId = QuestID;
			yield return RsNetwork.Get.RequestValrinor<ReadQuestRes>(req, OnRes_ReadQuest_Valrinor);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	private static eCommonResponse OnRes_ReadQuest_Valrinor(Ref_CmdResult cmdResult, ReadQuestRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		// A success reply with no body still returns PassThrough, but the quest is then not marked
		// as read locally.
		if (data != null)
		{
			RsGlobalUserMgr.Get.MyData.Quest.ReadQuest(data.questId);
		}
		return eCommonResponse.PassThrough;
	}

	public static IEnumerator _ResetQuest(int QuestID)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce);
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			ResetQuestReq req = new ResetQuestReq();
			req.questId = QuestID;
			yield return RsNetwork.Get.RequestValrinor<ResetQuestRes>(req, OnRes_ResetQuest_Valrinor);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	/// <summary>
	/// Only the result code is classified. Local quest data isn't reset here, so the client's quest
	/// state after a reset depends on other code.
	/// </summary>
	private static eCommonResponse OnRes_ResetQuest_Valrinor(Ref_CmdResult cmdResult, ResetQuestRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Unlike GetGuestBook, no wait lock is raised, so this request runs without the lock window.
	/// </summary>
	public static IEnumerator GetGuestBookNotice(string userId)
	{
		GetGuestNoticeReq req = new GetGuestNoticeReq();
		req.hostId = userId;
		yield return RsNetwork.Get.RequestValrinor<GetGuestNoticeRes>(req, OnResGuestNotice_Valrinor);
	}

	private static eCommonResponse OnResGuestNotice_Valrinor(Ref_CmdResult cmdResult, GetGuestNoticeRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		// The notice for the requested host is handed to the guest-book main window, which must
		// exist whenever this reply arrives.
		RsUIMode.WindowGuestBookMain.SetGuestBookNotice(data.guestBook);
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// offset and limit go to the server unchanged for paging. For example, offset 20 with limit 10
	/// asks for the third page of ten entries.
	/// </summary>
	public static IEnumerator GetGuestBook(string userId, int offset, int limit)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce);
		GetGuestBooksReq req = new GetGuestBooksReq();
		req.hostId = userId;
		req.offset = offset;
		req.limit = limit;
		yield return RsNetwork.Get.RequestValrinor<GetGuestBooksRes>(req, OnResGuestBook_Valrinor);
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	private static eCommonResponse OnResGuestBook_Valrinor(Ref_CmdResult cmdResult, GetGuestBooksRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		RsUIMode.WindowGuestBookMain.SetGuestBookDatas(data.guestBooks);
		return eCommonResponse.PassThrough;
	}

	public static IEnumerator GetGuestBook_UnreadCount()
	{
		GetUnreadCountReq req = new GetUnreadCountReq();
		yield return RsNetwork.Get.RequestValrinor<GetUnreadCountRes>(req, OnResGuestBook_UnreadCount_Valrinor);
	}

	private static eCommonResponse OnResGuestBook_UnreadCount_Valrinor(Ref_CmdResult cmdResult, GetUnreadCountRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		// The article count is stored first because the activity-count handler adds it to the
		// notice count. The follow-up request is queued through RsTask instead of being yielded,
		// so this handler returns without waiting for it.
		ZenteDex.GameContext.CDGuestBook.Get.UnreadArticleCount = data.count;
		RsTask.Get.Request(GetGuestBook_ActivityCount());
		return eCommonResponse.PassThrough;
	}

	public static IEnumerator GetGuestBook_ActivityCount()
	{
		GetGuestBookPlayerNoticeCountReq req = new GetGuestBookPlayerNoticeCountReq();
		yield return RsNetwork.Get.RequestValrinor<GetGuestBookPlayerNoticeCountRes>(req, OnResGuestBook_ActivityCount_Valrinor);
	}

	private static eCommonResponse OnResGuestBook_ActivityCount_Valrinor(Ref_CmdResult cmdResult, GetGuestBookPlayerNoticeCountRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		// The sums are built bottom-up: with 3 unread articles, 2 notices and a timeline alarm
		// count of 4, UnreadCount becomes 5 and SocialAlarmCount becomes 9. If this reply arrives
		// without a fresh unread-count request first, it adds the notices to whatever article
		// count was stored last.
		ZenteDex.GameContext.CDGuestBook.Get.NoticeCount = data.playerNoticeCount;
		ZenteDex.GameContext.CDGuestBook.Get.UnreadCount = ZenteDex.GameContext.CDGuestBook.Get.UnreadArticleCount + ZenteDex.GameContext.CDGuestBook.Get.NoticeCount;
		ZenteDex.GameContext.CDMainMenu.Get.SocialAlarmCount = ZenteDex.GameContext.CDGuestBook.Get.UnreadCount + ZenteDex.GameContext.CDMainMenu.Get.TimelineAlarmCount;
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// The caller chooses only the offset. The page size and how many days back to look both come
	/// from server constants.
	/// </summary>
	public static IEnumerator GetGuestBookActivity(int offset)
	{
		GetGuestBookPlayerNoticesReq req = new GetGuestBookPlayerNoticesReq();
		req.offset = offset;
		req.limit = RsServerConstants.Get.GUESTBOOK_LOADING_COUNT;
		req.beforeDays = RsServerConstants.Get.GUESTBOOK_ALARM_KEEP_TIME_DAY;
		yield return RsNetwork.Get.RequestValrinor<GetGuestBookPlayerNoticesRes>(req, OnResGuestBook_Activity_Valrinor);
	}

	private static eCommonResponse OnResGuestBook_Activity_Valrinor(Ref_CmdResult cmdResult, GetGuestBookPlayerNoticesRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		RsUIMode.WindowGuestBookActivity.SetPlayerNotices(data.playerNotices);
		return eCommonResponse.PassThrough;
	}

	public static IEnumerator GetGuestBookInfo(string guestbookId)
	{
		GetGuestBookReq req = new GetGuestBookReq();
		req.guestBookId = guestbookId;
		yield return RsNetwork.Get.RequestValrinor<GetGuestBookRes>(req, OnResGuestBookInfo_Valrinor);
	}

	private static eCommonResponse OnResGuestBookInfo_Valrinor(Ref_CmdResult cmdResult, GetGuestBookRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		// LEAVED_PLAYER is checked before the generic failure test. That code gets its own message
		// box and is treated as handled, while every other failure returns NextExecute.
		if (cmdResult == Ref_CmdResult.LEAVED_PLAYER)
		{
			RsString.MsgBox(Ref_MessageBox.User_Profile_Cannot_Open);
			return eCommonResponse.PassThrough;
		}
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		RsUIMode.WindowGuestBookActivity.ShowOneGuestBookDetail(data.guestBook);
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// The whole GuestBookJson is serialized into content, and its level and nickname are also
	/// copied into separate request fields. isFriend only decides which write window receives the
	/// completion.
	/// </summary>
	public static IEnumerator GetGuestBook_Write(string hostId, string guestId, ZenteDex.GameContext.GuestBookJson gb, string type, bool isFriend = false)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce);
		WriteGuestBookReq req = new WriteGuestBookReq();
		req.hostId = hostId;
		req.guestId = guestId;
		req.content = RsNetFunction.ToJson(gb, false);
		req.type = type;
		req.level = gb.level;
		req.nickname = gb.nickName;
		if (isFriend)
		{
			yield return RsNetwork.Get.RequestValrinor<WriteGuestBookRes>(req, OnResGuestBook_FriendWrite_Valrinor);
		}
		else
		{
			yield return RsNetwork.Get.RequestValrinor<WriteGuestBookRes>(req, OnResGuestBook_Write_Valrinor);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	private static eCommonResponse OnResGuestBook_Write_Valrinor(Ref_CmdResult cmdResult, WriteGuestBookRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		// cmdResult is always SUCCESS at this point, so the window receives that value together
		// with the created entry.
		RsUIMode.WindowGuestBookWrite.OnRegistGuestbookComplete(cmdResult, data.guestBook);
		return eCommonResponse.PassThrough;
	}

	private static eCommonResponse OnResGuestBook_FriendWrite_Valrinor(Ref_CmdResult cmdResult, WriteGuestBookRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		// This handler differs from the plain write handler only in its left-player message and in
		// the window it reports to.
		if (cmdResult == Ref_CmdResult.LEAVED_PLAYER)
		{
			RsString.MsgBox(Ref_MessageBox.Friend_Cannot_Visit);
			return eCommonResponse.PassThrough;
		}
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		RsUIMode.WindowGuestBookFriendWrite.OnRegistGuestbookComplete(cmdResult, data.guestBook);
		return eCommonResponse.PassThrough;
	}

	public static IEnumerator GetGuestBook_Remove(string guestBookId)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce);
		RemoveGuestBookReq req = new RemoveGuestBookReq();
		req.guestBookId = guestBookId;
		yield return RsNetwork.Get.RequestValrinor<RemoveGuestBookRes>(req, OnResGuestBook_Remove_Valrinor);
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	/// <summary>
	/// A left host or guest shows the same message as the friend-write path and counts as handled.
	/// Success tells the settings window that the deletion is done.
	/// </summary>
	private static eCommonResponse OnResGuestBook_Remove_Valrinor(Ref_CmdResult cmdResult, RemoveGuestBookRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult == Ref_CmdResult.LEAVED_PLAYER)
		{
			RsString.MsgBox(Ref_MessageBox.Friend_Cannot_Visit);
			return eCommonResponse.PassThrough;
		}
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		RsUIMode.WindowGuestBookSetting.OnResDelete();
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// The comment is sent as the serialized GuestBookJson and is addressed by the guest-book entry
	/// id. No separate comment id is passed.
	/// </summary>
	public static IEnumerator GetGuestBook_Comment_Write(string guestBookId, ZenteDex.GameContext.GuestBookJson gb)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce);
		WriteGuestBookCommentReq req = new WriteGuestBookCommentReq();
		req.guestBookId = guestBookId;
		req.comment = RsNetFunction.ToJson(gb, false);
		yield return RsNetwork.Get.RequestValrinor<WriteGuestBookCommentRes>(req, OnResGuestBook_Comment_Write_Valrinor);
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	private static eCommonResponse OnResGuestBook_Comment_Write_Valrinor(Ref_CmdResult cmdResult, WriteGuestBookCommentRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult == Ref_CmdResult.LEAVED_PLAYER)
		{
			RsString.MsgBox(Ref_MessageBox.User_Profile_Cannot_Open);
			return eCommonResponse.PassThrough;
		}
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		// The whole reply body goes to the write window. This is the same window that receives
		// plain guest-book write completions.
		RsUIMode.WindowGuestBookWrite.OnRegistGuestbookCommentComplete(data);
		return eCommonResponse.PassThrough;
	}

	public static IEnumerator GetGuestBook_Comment_Modify(string guestBookId, ZenteDex.GameContext.GuestBookJson gb)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce);
		ModifyGuestBookCommentReq req = new ModifyGuestBookCommentReq();
		req.guestBookId = guestBookId;
		req.comment = RsNetFunction.ToJson(gb, false);
		yield return RsNetwork.Get.RequestValrinor<ModifyGuestBookCommentRes>(req, OnResGuestBook_Comment_Modify_Valrinor);
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	private static eCommonResponse OnResGuestBook_Comment_Modify_Valrinor(Ref_CmdResult cmdResult, ModifyGuestBookCommentRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult == Ref_CmdResult.LEAVED_PLAYER)
		{
			RsString.MsgBox(Ref_MessageBox.User_Profile_Cannot_Open);
			return eCommonResponse.PassThrough;
		}
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		// This handler uses the same left-player message as comment write, and its success
		// likewise goes to the write window.
		RsUIMode.WindowGuestBookWrite.OnModifyGuestbookCommentComplete(data);
		return eCommonResponse.PassThrough;
	}

	public static IEnumerator GetGuestBook_Comment_Remove(string guestBookId)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce);
		RemoveGuestBookCommentReq req = new RemoveGuestBookCommentReq();
		req.guestBookId = guestBookId;
		yield return RsNetwork.Get.RequestValrinor<RemoveGuestBookCommentRes>(req, OnResGuestBook__Comment_Remove_Valrinor);
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	private static eCommonResponse OnResGuestBook__Comment_Remove_Valrinor(Ref_CmdResult cmdResult, RemoveGuestBookCommentRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		// There is no LEAVED_PLAYER case here, unlike comment write and modify, so that code
		// returns NextExecute like any other failure.
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		RsUIMode.WindowGuestBookSetting.OnResDeleteComment();
		return eCommonResponse.PassThrough;
	}

	public static IEnumerator ReportGuestBook(string guestBookId)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce);
		ReportGuestBookReq req = new ReportGuestBookReq();
		req.guestBookId = guestBookId;
		// Report and discard both expect only the base Res_Valrinor, because their handlers read
		// nothing from the reply body.
		yield return RsNetwork.Get.RequestValrinor<Res_Valrinor>(req, OnResReportGuestBook);
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	private static eCommonResponse OnResReportGuestBook(Ref_CmdResult cmdResult, Res_Valrinor data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		RsUIMode.WindowGuestBookSetting.OnResReport();
		return eCommonResponse.PassThrough;
	}

	public static IEnumerator DiscardGuestBook(string guestBookId)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce);
		DiscardGuestBookReq req = new DiscardGuestBookReq();
		req.guestBookId = guestBookId;
		yield return RsNetwork.Get.RequestValrinor<Res_Valrinor>(req, OnResDiscardGuestBook);
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	/// <summary>
	/// Success only tells the settings window that the discard is done. Local guest-book data and
	/// counters are left unchanged.
	/// </summary>
	private static eCommonResponse OnResDiscardGuestBook(Ref_CmdResult cmdResult, Res_Valrinor data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		RsUIMode.WindowGuestBookSetting.OnResDiscard();
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// fromFriend picks the handler; on a non-Valrinor kind no request is sent but the lock is still
	/// cleared.
	/// </summary>
	public static IEnumerator GuestBook_Modify(string guestbookId, ZenteDex.GameContext.GuestBookJson gb, bool fromFriend = false)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce);
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			ModifyGuestBookReq req = new ModifyGuestBookReq();
			req.guestBookId = guestbookId;
			// The guest id is taken from gb.userId rather than from a separate parameter, so gb
			// has to carry the author's id for the modify to target the right guest.
			req.guestId = gb.userId;
			req.content = RsNetFunction.ToJson(gb, false);
			req.level = gb.level;
			req.nickname = gb.nickName;
			// Both branches send the same request and differ only in which handler receives the
			// reply.
			if (!fromFriend)
			{
				yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.ModifyGuestBookRes>(req, OnResGuestBook_Modify_Valrinor);
			}
			else
			{
				yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.ModifyGuestBookRes>(req, OnResGuestBook_Modify_Friend_Valrinor);
			}
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}
}
