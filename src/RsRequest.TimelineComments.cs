/*
 * Coroutines and response handlers for timeline comments, love and sharing reader lists, player
 * notices and mailbox attachment claims. Each coroutine raises the packet-wait overlay, builds a
 * request only when RsNetwork.Kind is Valrinor, yields on RsNetwork.Get.RequestValrinor with its
 * handler, and then lowers the overlay; writing and loading comments also have a non-Valrinor path
 * through RsNetwork.Get.Request. Every handler returns NextExecute on a non-success result and
 * PassThrough otherwise, and on success pushes data into UI windows or shared singletons such as
 * RsTimelineMgr, CDTimeline and CDMainMenu. Several handlers take their target from window state
 * rather than the response: the sympathy list's mArticleId and mCommentNo, the setting window's
 * GetCommentNo, and CDTimeline's SelectNoticeContentId. Callers must set that state before
 * starting the request.
 */
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static partial class RsRequest
{
	/// <summary>
	/// The article whose count is updated comes from WindowTimelineSympathyList.mArticleId, not
	/// from the response. The sympathy list must already hold the queried article when this runs,
	/// or the wrong article's count changes.
	/// </summary>
	private static eCommonResponse OnRes_GetLoveReaders_Valrinor(Ref_CmdResult cmdResult, GetLoveReadersRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		// On any non-success result no window is touched; the handler only returns NextExecute.
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		// The main and post windows get the new love count only while shown. The sympathy list is
		// filled every time, with the reader page and the total.
		if (RsUIMode.WindowTimelineMain.IsShowWindow)
		{
			RsUIMode.WindowTimelineMain.UpdateLoveCount(RsUIMode.WindowTimelineSympathyList.mArticleId, data.loveCount);
		}
		if (RsUIMode.WindowTimelinePost.IsShowWindow)
		{
			RsUIMode.WindowTimelinePost.UpdateLoveCount(RsUIMode.WindowTimelineSympathyList.mArticleId, data.loveCount);
		}
		RsUIMode.WindowTimelineSympathyList.SetLovePlayers(data.players, data.loveCount);
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Loads one page of readers who shared an article, limit TIMELINE_BODY_LOADING_COUNT from the
	/// given offset. On any other network kind no request is sent and the overlay is raised and
	/// lowered at once.
	/// </summary>
	public static IEnumerator _Timeline_GetSharingReaders(int offset, string articeId)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			GetSharingReadersReq req = new GetSharingReadersReq();
			req.articeId = articeId;
			req.offset = offset;
			req.limit = RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;
			// The overlay stays up across this yield. It is lowered below only once
			// RequestValrinor finishes, whatever the result.
			yield return RsNetwork.Get.RequestValrinor<GetSharingReadersRes>(req, new RsValrinorEvent<GetSharingReadersRes, EventArgs>(RsRequest.OnRes_GetSharingReaders_Valrinor), 0f, true, 0f, true, true);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
		yield break;
	}

	private static eCommonResponse OnRes_GetSharingReaders_Valrinor(Ref_CmdResult cmdResult, GetSharingReadersRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		// Sharers go into the same sympathy list through SetLovePlayers, with sharingCount as the
		// total. No article count is updated here, unlike the love reader handler.
		RsUIMode.WindowTimelineSympathyList.SetLovePlayers(data.players, data.sharingCount);
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Posts a comment. The Valrinor path copies four fields from the WriteComment and sends no
	/// tagged players. The other path sends the whole WriteComment object inside
	/// REQ_TIMELINE_COMMENT_WRITE.
	/// </summary>
	public static IEnumerator _Timeline_WriteComment(WriteComment com)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			WriteCommentReq req = new WriteCommentReq();
			req.articleId = com.articleId;
			req.content = com.content;
			req.commenterNickname = com.commenterNickname;
			req.commenterLevel = com.commenterLevel;
			req.tagePlayerIds = null;
			yield return RsNetwork.Get.RequestValrinor<WriteCommentRes>(req, new RsValrinorEvent<WriteCommentRes, EventArgs>(RsRequest.OnRes_WriteComment_Valrinor), 0f, true, 0f, true, true);
		}
		else
		{
			REQ_TIMELINE_COMMENT_WRITE req2 = new REQ_TIMELINE_COMMENT_WRITE();
			req2.Comment = com;
			yield return RsNetwork.Get.Request<RES_TIMELINE_COMMENT_WRITE>(req2, new RsCommandEvent<RES_TIMELINE_COMMENT_WRITE, EventArgs>(RsRequest.Res_Timeline_WriteComment_Client), 0f);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
		yield break;
	}

	/// <summary>
	/// On success with a returned comment, the post window's input is cleared, the new commentNo is
	/// recorded and comments are requested again from offset 0. A null comment leaves the window as
	/// it was.
	/// </summary>
	public static eCommonResponse OnRes_WriteComment_Valrinor(Ref_CmdResult cmdResult, WriteCommentRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		if (data.comment != null)
		{
			// The comment was written by the local user, so a missing profile URL falls back to
			// the user's own MainProfileUrl.
			if (data.comment.profileUrl == null)
			{
				data.comment.profileUrl = RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl;
			}
			RsUIMode.WindowTimelinePost.InputClear();
			RsUIMode.WindowTimelinePost.SetWriteCommentNo(data.comment.commentNo);
			RsUIMode.WindowTimelinePost.Timeline_GetTimeLineComments(0);
		}
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// The non-Valrinor write handler refreshes nothing on success; it only reports PassThrough.
	/// </summary>
	public static eCommonResponse Res_Timeline_WriteComment_Client(Ref_CmdResult cmdResult, RES_TIMELINE_COMMENT_WRITE res, EventArgs args)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Loads a page of comments for an article, with limit TIMELINE_REPLY_LOADING_COUNT. The
	/// non-Valrinor request also sends the local user's ID as readerId.
	/// </summary>
	public static IEnumerator _Timeline_GetTimeLineComments(string articleId, int offset)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);
		// Offset 0 clears RsTimelineMgr's comment cache before the request, so a first page
		// replaces old comments. Later offsets keep the cache. With a limit of 20, offsets 0, 20
		// and 40 give one cleared cache and then two more pages.
		if (offset == 0)
		{
			RsTimelineMgr.Get.CommentClear();
		}
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			GetCommentsReq req = new GetCommentsReq();
			req.articleId = articleId;
			req.offset = offset;
			req.limit = RsServerConstants.Get.TIMELINE_REPLY_LOADING_COUNT;
			yield return RsNetwork.Get.RequestValrinor<GetCommentsRes>(req, new RsValrinorEvent<GetCommentsRes, EventArgs>(RsRequest.OnRes_GetComments_Valrinor), 0f, true, 0f, true, true);
		}
		else
		{
			REQ_TIMELINE_GET_COMMENTS req2 = new REQ_TIMELINE_GET_COMMENTS();
			req2.readerId = RsGlobalUserMgr.Get.MyData.Profile.UserID;
			req2.articleId = articleId;
			req2.offset = offset;
			req2.limit = RsServerConstants.Get.TIMELINE_REPLY_LOADING_COUNT;
			yield return RsNetwork.Get.Request<RES_TIMELINE_GET_COMMENTS>(req2, new RsCommandEvent<RES_TIMELINE_GET_COMMENTS, EventArgs>(RsRequest.Res_Timeline_GetTimeLineComments_Client), 0f);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
		yield break;
	}

	private static eCommonResponse OnRes_GetComments_Valrinor(Ref_CmdResult cmdResult, GetCommentsRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		// The window gets the page through AddComment and the server's total through
		// RefreshArticleCommentCount. Nothing changes when the response or its list is null.
		if (data != null && data.comments != null)
		{
			RsUIMode.WindowTimelinePost.AddComment(data.comments);
			RsUIMode.WindowTimelinePost.RefreshArticleCommentCount(data.commentCount);
		}
		return eCommonResponse.PassThrough;
	}

	public static eCommonResponse Res_Timeline_GetTimeLineComments_Client(Ref_CmdResult cmdResult, RES_TIMELINE_GET_COMMENTS res, EventArgs args)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		// On the non-Valrinor path an empty page leaves the cache and list untouched. The window is
		// refreshed only when comments arrived.
		if (res.Comments != null && res.Comments.Count > 0)
		{
			RsTimelineMgr.Get.SetByComment(res.Comments);
			RsUIMode.WindowTimelinePost.RsfreshList(false);
		}
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Sends a love (true) or un-love (false) for one comment, keyed by its articleId and
	/// commentNo. Only the Valrinor kind sends anything.
	/// </summary>
	public static IEnumerator _Timeline_LoveComment(Comment comment, bool loveOrNot)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			LoveCommentReq req = new LoveCommentReq();
			req.articleId = comment.articleId;
			req.commentNo = comment.commentNo;
			req.loveOrNot = loveOrNot;
			yield return RsNetwork.Get.RequestValrinor<LoveCommentRes>(req, new RsValrinorEvent<LoveCommentRes, EventArgs>(RsRequest.OnRes_LoveComment_Valrinor), 0f, true, 0f, true, true);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
		yield break;
	}

	/// <summary>
	/// Success changes no counts or windows here. Any on-screen love count is left as it was.
	/// </summary>
	public static eCommonResponse OnRes_LoveComment_Valrinor(Ref_CmdResult cmdResult, LoveCommentRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Loads one page of players who loved a comment, keyed by article, commentNo and offset. The
	/// limit is TIMELINE_BODY_LOADING_COUNT, as for article readers.
	/// </summary>
	public static IEnumerator _Timeline_GetLoveCommentReaders(int offset, string articeId, int commentNo)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			GetLoveCommentReadersReq req = new GetLoveCommentReadersReq();
			req.articeId = articeId;
			req.offset = offset;
			req.commentNo = commentNo;
			req.limit = RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;
			yield return RsNetwork.Get.RequestValrinor<GetLoveCommentReadersRes>(req, new RsValrinorEvent<GetLoveCommentReadersRes, EventArgs>(RsRequest.OnRes_GetLoveCommentReaders_Valrinor), 0f, true, 0f, true, true);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
		yield break;
	}

	private static eCommonResponse OnRes_GetLoveCommentReaders_Valrinor(Ref_CmdResult cmdResult, GetLoveCommentReadersRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		if (RsUIMode.WindowTimelinePost.IsShowWindow)
		{
			// The comment to update comes from the sympathy list's mCommentNo, not from the
			// response. That field must name the queried comment.
			int commentNo = RsUIMode.WindowTimelineSympathyList.mCommentNo;
			RsUIMode.WindowTimelinePost.UpdateCommentLoveCount(commentNo, data.loveCount);
		}
		RsUIMode.WindowTimelineSympathyList.SetLovePlayers(data.players, data.loveCount);
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Deletes a comment, keyed by articleId and commentNo, on the Valrinor kind only.
	/// </summary>
	public static IEnumerator _Timeline_DeleteComment(Comment delComment)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			DeleteCommentReq req = new DeleteCommentReq();
			req.articleId = delComment.articleId;
			req.commentNo = delComment.commentNo;
			yield return RsNetwork.Get.RequestValrinor<DeleteCommentRes>(req, new RsValrinorEvent<DeleteCommentRes, EventArgs>(RsRequest.OnRes_DeleteComment_Valrinor), 0f, true, 0f, true, true);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
		yield break;
	}

	private static eCommonResponse OnRes_DeleteComment_Valrinor(Ref_CmdResult cmdResult, DeleteCommentRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		// The removed comment is the one in WindowTimelineSetting.GetCommentNo, not delComment.
		// The number is read before the setting window is closed on the next line, and that window
		// must still refer to the deleted comment.
		RsUIMode.WindowTimelinePost.RemoveComment(RsUIMode.WindowTimelineSetting.GetCommentNo);
		RsUIWindow.CloseWindow(RsUIMode.WindowTimelineSetting);
		RsString.MsgBox(Ref_MessageBox.Timeline_Delete_Confirm, null, new object[0]);
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Reports a comment by articleId and commentNo with a fixed reportType, on the Valrinor kind
	/// only.
	/// </summary>
	public static IEnumerator _Timeline_ReportComment(Comment ReportComment)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			ReportCommentReq req = new ReportCommentReq();
			req.articleId = ReportComment.articleId;
			req.commentNo = ReportComment.commentNo;
			req.reportType = "1";
			yield return RsNetwork.Get.RequestValrinor<ReportCommentRes>(req, new RsValrinorEvent<ReportCommentRes, EventArgs>(RsRequest.OnRes_ReportComment_Valrinor), 0f, true, 0f, true, true);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
		yield break;
	}

	private static eCommonResponse OnRes_ReportComment_Valrinor(Ref_CmdResult cmdResult, ReportCommentRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		// As with delete, the comment is taken from the setting window and removed before that
		// window closes. Only the message box differs.
		RsUIMode.WindowTimelinePost.RemoveComment(RsUIMode.WindowTimelineSetting.GetCommentNo);
		RsUIWindow.CloseWindow(RsUIMode.WindowTimelineSetting);
		RsString.MsgBox(Ref_MessageBox.Timeline_Hide_After_Report, null, new object[0]);
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Discards a comment by articleId and commentNo. The response uses the base Res_Valrinor type,
	/// because the handler reads no payload.
	/// </summary>
	public static IEnumerator _Timeline_DiscardComment(Comment DiscardComment)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			DiscardCommentReq req = new DiscardCommentReq();
			req.articleId = DiscardComment.articleId;
			req.commentNo = DiscardComment.commentNo;
			yield return RsNetwork.Get.RequestValrinor<Res_Valrinor>(req, new RsValrinorEvent<Res_Valrinor, EventArgs>(RsRequest.OnRes_DiscardComment_Valrinor), 0f, true, 0f, true, true);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
		yield break;
	}

	private static eCommonResponse OnRes_DiscardComment_Valrinor(Ref_CmdResult cmdResult, Res_Valrinor data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		// Same sequence as delete and report: remove the setting window's comment, close that
		// window, then show the hide confirmation.
		RsUIMode.WindowTimelinePost.RemoveComment(RsUIMode.WindowTimelineSetting.GetCommentNo);
		RsUIWindow.CloseWindow(RsUIMode.WindowTimelineSetting);
		RsString.MsgBox(Ref_MessageBox.Timeline_Hide_Confirm, null, new object[0]);
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Requests the player's unread notice count, with no parameters, on the Valrinor kind only.
	/// </summary>
	public static IEnumerator _Timeline_GetPlayerNoticeCount()
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			GetPlayerNoticeCountReq req = new GetPlayerNoticeCountReq();
			yield return RsNetwork.Get.RequestValrinor<GetPlayerNoticeCountRes>(req, new RsValrinorEvent<GetPlayerNoticeCountRes, EventArgs>(RsRequest.OnRes_GetPlayerNoticeCount_Valrinor), 0f, true, 0f, true, true);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
		yield break;
	}

	private static eCommonResponse OnRes_GetPlayerNoticeCount_Valrinor(Ref_CmdResult cmdResult, GetPlayerNoticeCountRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		// The count is stored both in CDTimeline and as the main-menu timeline alarm. The social
		// alarm is recomputed as guestbook unread plus timeline alarm; for example 3 unread
		// entries and 5 notices give 8.
		CDTimeline.Get.NoticeCount = data.playerNoticeCount;
		CDMainMenu.Get.TimelineAlarmCount = data.playerNoticeCount;
		CDMainMenu.Get.SocialAlarmCount = CDGuestBook.Get.UnreadCount + CDMainMenu.Get.TimelineAlarmCount;
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Loads a page of player notices. beforeDays limits it to the last
	/// TIMELINE_ALARM_KEEP_TIME_DAY days, and limit uses TIMELINE_BODY_LOADING_COUNT.
	/// </summary>
	public static IEnumerator _Timeline_GetPlayerNotices(int offest)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			GetPlayerNoticesReq req = new GetPlayerNoticesReq();
			req.offset = offest;
			req.limit = RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;
			req.beforeDays = RsServerConstants.Get.TIMELINE_ALARM_KEEP_TIME_DAY;
			yield return RsNetwork.Get.RequestValrinor<GetPlayerNoticesRes>(req, new RsValrinorEvent<GetPlayerNoticesRes, EventArgs>(RsRequest.OnRes_GetPlayerNotices_Valrinor), 0f, true, 0f, true, true);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
		yield break;
	}

	private static eCommonResponse OnRes_GetPlayerNotices_Valrinor(Ref_CmdResult cmdResult, GetPlayerNoticesRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		// Any successful page, first or later, zeroes the notice and timeline alarm counts. The
		// social alarm then falls back to the guestbook unread count alone; for example 3 unread
		// and 5 notices go from 8 to 3.
		RsUIMode.WindowTimelineActivity.AddPlayerNotice(data.playerNotices);
		CDTimeline.Get.NoticeCount = 0;
		CDMainMenu.Get.TimelineAlarmCount = 0;
		CDMainMenu.Get.SocialAlarmCount = CDGuestBook.Get.UnreadCount + CDMainMenu.Get.TimelineAlarmCount;
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Marks one notice, identified by noticeSeq, as read. The response goes to the timeline
	/// handler, which may open an article.
	/// </summary>
	public static IEnumerator _Timeline_ReadPlayerNotice(long noticeSeq)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			ReadPlayerNoticeReq req = new ReadPlayerNoticeReq();
			req.noticeSeq = noticeSeq;
			yield return RsNetwork.Get.RequestValrinor<ReadPlayerNoticeRes>(req, new RsValrinorEvent<ReadPlayerNoticeRes, EventArgs>(RsRequest.OnRes_ReadPlayerNotice_Valrinor), 0f, true, 0f, true, true);
		}
		// The wait overlay is lowered here after the yield, whatever the result or network kind.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
		yield break;
	}

	private static eCommonResponse OnRes_ReadPlayerNotice_Valrinor(Ref_CmdResult cmdResult, ReadPlayerNoticeRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		// The overlay is lowered here only while a guestbook activity or main window is shown.
		if (RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.Guestbook_Activity) || RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.Guestbook_main))
		{
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
		}
		else
		{
			// Reading a notice from outside the guestbook screens reopens the article that notice
			// points to. The following article fetch raises and clears its own wait overlay. In
			// the guestbook branch the overlay is cleared at once.
			RsTask.Get.Request(RsRequest._Timeline_GetArticle(CDTimeline.Get.SelectNoticeContentId), false, null, 100, 0);
		}
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Marks a notice read with the same request type, but routes the response to a handler that
	/// only lowers the overlay and never opens an article.
	/// </summary>
	public static IEnumerator _Guestbook_ReadPlayerNotice(long noticeSeq)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			ReadPlayerNoticeReq req = new ReadPlayerNoticeReq();
			req.noticeSeq = noticeSeq;
			yield return RsNetwork.Get.RequestValrinor<ReadPlayerNoticeRes>(req, new RsValrinorEvent<ReadPlayerNoticeRes, EventArgs>(RsRequest.OnRes_ReadGuestbookPlayerNotice_Valrinor), 0f, true, 0f, true, true);
		}
		// Like the timeline variant, the overlay is also lowered after the yield.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
		yield break;
	}

	private static eCommonResponse OnRes_ReadGuestbookPlayerNotice_Valrinor(Ref_CmdResult cmdResult, ReadPlayerNoticeRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		// Lowers the overlay only on success. The coroutine lowers it again after its yield in
		// every case.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Deletes one notice by noticeSeq, on the Valrinor kind only.
	/// </summary>
	public static IEnumerator _Timeline_DeletePlayerNotice(long noticeSeq)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			DeletePlayerNoticeReq req = new DeletePlayerNoticeReq();
			req.noticeSeq = noticeSeq;
			yield return RsNetwork.Get.RequestValrinor<DeletePlayerNoticeRes>(req, new RsValrinorEvent<DeletePlayerNoticeRes, EventArgs>(RsRequest.OnRes_DeletePlayerNotice_Valrinor), 0f, true, 0f, true, true);
		}
		// The overlay is lowered here. On success the handler queues an article reload, and that
		// reload raises its own overlay.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
		yield break;
	}

	private static eCommonResponse OnRes_DeletePlayerNotice_Valrinor(Ref_CmdResult cmdResult, DeletePlayerNoticeRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		// After a successful delete the article for CDTimeline.SelectNoticeContentId is fetched
		// again. That ID must still name the notice's article.
		RsTask.Get.Request(RsRequest._Timeline_GetArticle(CDTimeline.Get.SelectNoticeContentId), false, null, 100, 0);
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Claims one mail attachment, sending messageId, itemId and amount, on the Valrinor kind only.
	/// </summary>
	public static IEnumerator _GetAttachedBenefitReq(string messageId, int ItemID, int ItemCount)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			GetAttachedBenefitReq req = new GetAttachedBenefitReq();
			req.messageId = messageId;
			req.itemId = ItemID;
			req.amount = ItemCount;
			yield return RsNetwork.Get.RequestValrinor<GetAttachedBenefitRes>(req, new RsValrinorEvent<GetAttachedBenefitRes, EventArgs>(RsRequest.OnRes_GetAttachedBenefit_Valrinor), 0f, true, 0f, true, true);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
		yield break;
	}

	private static eCommonResponse OnRes_GetAttachedBenefit_Valrinor(Ref_CmdResult cmdResult, GetAttachedBenefitRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		// Only a response with state success changes anything. Any other state, or a null response
		// or benefit, returns PassThrough with no UI change.
		if (data != null && data.attachedBenefit != null)
		{
			if (data.attachedBenefit.state == AttachedBenefit.State.success)
			{
				// The HUD display is wrapped in SettingBegin/SettingEnd around the reward
				// handling. Money and experience are read before the mailbox window applies the
				// reward, so these pre-claim values go to ValrinorDeleteMessage.
				CDHudDisplay.SettingBegin(true, true, true, true, true);
				UserMoney money = RsGlobalUserMgr.Get.MyData.Profile.GetCurrentMoney();
				long userExp = RsGlobalUserMgr.Get.MyData.LevelInfo.UserExp;
				RsUIMode.WindowPostBox.Res_GetAttachedBenefit_Valrinor(data);
				// userExp is passed by ref, so ValrinorDeleteMessage may change the local copy.
				// The money snapshot and message ID come from before this call.
				RsUIMode.WindowPostBox.ValrinorDeleteMessage(data.attachedBenefit.messageId, data, money, ref userExp);
				CDHudDisplay.SettingEnd();
			}
			else if (data.attachedBenefit.state == AttachedBenefit.State.notEnoughSace)
			{
			}
		}
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Claims several mail attachments in one request. The three arrays are sent as given, with no
	/// check on their lengths.
	/// </summary>
	public static IEnumerator _GetAttachedBenefitsReq(string[] messageIds, int[] itemIds, int[] amounts)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			GetAttachedBenefitsReq req = new GetAttachedBenefitsReq();
			req.messageIds = messageIds;
			req.itemIds = itemIds;
			req.amounts = amounts;
			yield return RsNetwork.Get.RequestValrinor<GetAttachedBenefitsRes>(req, new RsValrinorEvent<GetAttachedBenefitsRes, EventArgs>(RsRequest.OnRes_GetAttachedBenefits_Valrinor), 0f, true, 0f, true, true);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
		yield break;
	}

	private static eCommonResponse OnRes_GetAttachedBenefits_Valrinor(Ref_CmdResult cmdResult, GetAttachedBenefitsRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		// The post box applies the benefits that came back, even when some messages failed.
		if (data.attachedBenefits != null)
		{
			RsUIMode.WindowPostBox.Res_GetAttachedBenefits_Valrinor(data);
		}
		// One message box covers all failures, however many IDs are listed. It can follow a
		// partial success from the block above.
		if (data.failedMessageIds != null && data.failedMessageIds.Count > 0)
		{
			RsString.MsgBox(Ref_MessageBox.MailBox_ConfirmAll_Failed, null, new object[0]);
		}
		return eCommonResponse.PassThrough;
	}
}
