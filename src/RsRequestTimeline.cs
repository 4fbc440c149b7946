/*
 * Sends the timeline requests (article ids, hashtags, article bodies, writing, removing, liking,
 * reporting and hiding) and hands each response to the timeline window that shows it. Most request
 * coroutines open the packet wait window with eRsLock.CheckOnce, build a request only when
 * RsNetwork.Kind is Valrinor, yield on RequestValrinor with a matching OnRes_ handler, and close
 * the wait window again. A few also have a non-Valrinor branch that sends an older REQ_ packet
 * through Request with a Res_..._Client handler. Most handlers return NextExecute for any result
 * other than SUCCESS and PassThrough once the response is applied. The exceptions are the
 * connection-failure case of Res_Timeline_GetArticleIds_Client and the NOT_ENOUGH_PRICE case of
 * the game-feed write handler.
 */
using System.IO.Compression;
using System;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public static partial class RsRequest
{
	/// <summary>
	/// Sends the id list to the main timeline window. No request coroutine in this class registers
	/// this handler.
	/// </summary>
	private static eCommonResponse OnRes_GetArticleIds_Valrinor(Ref_CmdResult cmdResult, GetArticleIdsRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		// On failure it returns before data is read, so no window is touched.
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		// A null data object still ends in PassThrough. Nothing is loaded in that case.
		if(data != null)
		{
			// When notices exist, the article ids are appended onto data.noticeIds in place, so
			// notices come first. For example, notices [n1] and articles [a1, a2] give [n1, a1,
			// a2]. When noticeIds is null or empty, articleIds is passed on alone.
			if( data.noticeIds != null && data.noticeIds.Count > 0)
            {
                for (int iLoop = 0; iLoop < data.articleIds.Count; iLoop++)
                {
                    string contentId = data.articleIds[iLoop];
                    data.noticeIds.Add(contentId);
                }
				RsUIMode.WindowTimelineMain.Timeline_GetArticles(data.noticeIds);
			}
			else
				RsUIMode.WindowTimelineMain.Timeline_GetArticles(data.articleIds);
		}

		return eCommonResponse.PassThrough;
	}

	public static eCommonResponse Res_Timeline_GetArticleIds_Client(Ref_CmdResult cmdResult, RES_TIMELINE_GET_ARTICLE_IDS res, EventArgs args)
	{
		// Connection-level failures return PassThrough, the same value as success, while other
		// non-success codes return NextExecute. In neither failure case is the timeline loaded.
		if ( cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED ||
			cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
			cmdResult == Ref_CmdResult.CONNECT_ERROR)
		{
			return eCommonResponse.PassThrough;
		}

		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		// res.articleIds goes to the same window method that the Valrinor handler uses.
		RsUIMode.WindowTimelineMain.Timeline_GetArticles(res.articleIds);
		return eCommonResponse.PassThrough;
	}


	//원하는 Author의 Article 콘텐츠id 값들 모두 받아오기
	public static IEnumerator _Timeline_GetArticleIdsOfAuthor(int offset)
	{
		// The wait window opens before the network kind is checked, so on other kinds the
		// coroutine only opens and closes it and sends nothing.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			GetArticleIdsOfAuthorReq req = new GetArticleIdsOfAuthorReq();
			// The author is the current user's own id from RsNetwork, so this pages through the
			// user's own articles.
			req.authorId = RsNetwork.Get.UserID;
			req.offset = offset;
			// The page size comes from the server constant TIMELINE_BODY_LOADING_COUNT, and offset
			// selects where the page starts.
			req.limit = RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;

			yield return RsNetwork.Get.RequestValrinor<GetArticleIdsOfAuthorRes>(req, OnRes_GetArticleIdsOfAuthor_Valrinor, 0, true, 0.0f, true, true);
		}

		// The close runs after the yield returns, once the request and its handler have finished.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	private static eCommonResponse OnRes_GetArticleIdsOfAuthor_Valrinor(Ref_CmdResult cmdResult, GetArticleIdsOfAuthorRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		// Unlike OnRes_GetArticleIds_Valrinor, this handler has no null check and no notice
		// merging.
		RsUIMode.WindowTimelineMain.Timeline_GetArticles(data.articleIds);
		return eCommonResponse.PassThrough;
	}

	public static IEnumerator _Timeline_GetRecommendHashTagsReq()
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			GetRecommendHashTagsReq req = new GetRecommendHashTagsReq();
			// The request carries no fields. Only the handler's use of data.hashTags matters.
			yield return RsNetwork.Get.RequestValrinor<GetRecommendHashTagsRes>(req, OnRes_GetRecommendHashTags_Valrinor, 0, true, 0.0f, true, true);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	private static eCommonResponse OnRes_GetRecommendHashTags_Valrinor(Ref_CmdResult cmdResult, GetRecommendHashTagsRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		// The recommended tags fill the hashtag list window, not the main timeline.
		RsUIMode.WindowTimelineHashTagList.SetTagList(data.hashTags);
		return eCommonResponse.PassThrough;
	}

	public static IEnumerator _Timeline_GetArticleIdsByHashTagReq(string hashTag, int offset)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			GetArticleIdsByHashTagReq req = new GetArticleIdsByHashTagReq();
			req.readerId = RsNetwork.Get.UserID;
			req.hashTag = hashTag;
			req.offset = offset;
			req.limit = RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;
			// The user's stored SocialReadTime is sent along with the paging values.
			req.socialReadTime = RsGlobalUserMgr.Get.MyData.SocialReadTime;

			yield return RsNetwork.Get.RequestValrinor<GetArticleIdsByHashTagRes>(req, OnRes_GetArticleIdsByHash_Valrinor, 0, true, 0.0f, true, true);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	private static eCommonResponse OnRes_GetArticleIdsByHash_Valrinor(Ref_CmdResult cmdResult, GetArticleIdsByHashTagRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		// Hashtag results go to the hashtag result window through its own Timeline_TagGetArticles
		// method.
		RsUIMode.WindowTimelineHashTagResult.Timeline_TagGetArticles(data.articleIds);
		return eCommonResponse.PassThrough;
	}

	//ContentId 값들로 게시물 내용 받아오기
	public static IEnumerator _Timeline_GetArticles(List<string> articleIds, bool bShareArticle = false)
	{
		// This coroutine does not open the wait window. It closes it only when bShareArticle is
		// true and otherwise leaves the window as it found it.
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			GetArticlesReq req = new GetArticlesReq();
			req.articleIds = articleIds;

			// bShareArticle picks the handler. With false the articles are routed by the current
			// UI type, and with true they are added as shared articles on the main window.
			if (!bShareArticle)
				yield return RsNetwork.Get.RequestValrinor<GetArticlesRes>(req, OnRes_GetArticles_Valrinor, 0, true, 0.0f, true, true);
			else
				yield return RsNetwork.Get.RequestValrinor<GetArticlesRes>(req, OnRes_GetShareArticles_Valrinor, 0, true, 0.0f, true, true);
		}
		else
		{
			REQ_TIMELINE_GET_ARTICLES req = new REQ_TIMELINE_GET_ARTICLES();
			// The non-Valrinor branch ignores bShareArticle and takes the reader id from the
			// stored profile, not from RsNetwork.
			req.readerId = RsGlobalUserMgr.Get.MyData.Profile.UserID;
			req.articleIds = articleIds;

			yield return RsNetwork.Get.Request<RES_TIMELINE_GET_ARTICLES>(req, Res_Timeline_GetArticles_Client);
		}

		if (bShareArticle)
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	private static eCommonResponse OnRes_GetArticles_Valrinor(Ref_CmdResult cmdResult, GetArticlesRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		// The routing uses CDTimeline's current UIType, not anything in the response.
		var uiType = CDTimeline.Get.UIType;
		switch (uiType)
		{
			// The Tag view appends the articles to the hashtag result window. Every other UI type
			// falls to the main window's GetShareArticles.
			case CDTimeline.UIArticleType.Tag:
				RsUIMode.WindowTimelineHashTagResult.AddArticle(data.articles);
				break;
			default:
				RsUIMode.WindowTimelineMain.GetShareArticles(data.articles);
				break;
		}

		return eCommonResponse.PassThrough;
	}

	private static eCommonResponse OnRes_GetShareArticles_Valrinor(Ref_CmdResult cmdResult, GetArticlesRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		// Shared articles are added to the main window whatever the current UIType is.
		RsUIMode.WindowTimelineMain.AddShareArticle(data.articles);
		return eCommonResponse.PassThrough;
	}

	public static eCommonResponse Res_Timeline_GetArticles_Client( Ref_CmdResult cmdResult, RES_TIMELINE_GET_ARTICLES res, EventArgs args )
	{
		if ( cmdResult != Ref_CmdResult.SUCCESS )
			return eCommonResponse.NextExecute;

		// On the non-Valrinor path the manager is filled first and the list is refreshed from it
		// afterwards, so the refresh must stay after the set.
		RsTimelineMgr.Get.SetByArticle( res.GFarticleIds );
		RsUIMode.WindowTimelineMain.RsfreshList(false);
		return eCommonResponse.PassThrough;
	}

	//원하는 1개 게시물 내용 가져오기
	public static IEnumerator _Timeline_GetArticle(string contentId)
	{
		// Fetches a single article by content id and opens it in the post window.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			GetArticleReq req = new GetArticleReq();
			req.readerId = RsNetwork.Get.UserID;
			req.articleId = contentId;

			// The reader id sent is the current user's RsNetwork id.
			yield return RsNetwork.Get.RequestValrinor<GetArticleRes>(req, OnRes_GetArticle_Valrinor, 0, true, 0.0f, true, true);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	private static eCommonResponse OnRes_GetArticle_Valrinor(Ref_CmdResult cmdResult, GetArticleRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		// The post window opens only when both the response and its article are present. A
		// successful reply with no article just returns PassThrough.
		if (data != null && data.article != null)
			RsUIMode.WindowTimelinePost.Open(data.article);

		return eCommonResponse.PassThrough;
	}

	//작성한 게시물 쓰기
	public static IEnumerator _Timeline_WriteGameFeedArticle(WriteGameFeedArticle Article)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		// The Valrinor branch copies the caller's WriteGameFeedArticle field by field into the
		// request. The else branch sends the whole object inside REQ_TIMELINE_WRITE_ARTICLE.
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			WriteGameFeedArticleReq req = new WriteGameFeedArticleReq();
			req.nickname = Article.nickname;
			req.level = Article.level;
			req.content = Article.content;
			req.openLevel = Article.openLevel;
			// The language is fixed here and is not taken from Article.
			req.lang = "ko";
			req.imageUrl = Article.imageUrl;
			req.thumbnailUrl = Article.thumbnailUrl;
			req.gameFeedType = Article.type;
			req.gameFeedTags = Article.tag;
			req.gameFeedValue1 = Article.value1;
			req.gameFeedValue2 = Article.value2;

			yield return RsNetwork.Get.RequestValrinor<WriteGameFeedArticleRes>(req, OnRes_WriteGameFeedArticle_Valrinor, 0, true, 0.0f, true, true);
		}
		else
		{
			REQ_TIMELINE_WRITE_ARTICLE req = new REQ_TIMELINE_WRITE_ARTICLE();
			req.GFWriteArticle = Article;

			yield return RsNetwork.Get.Request<RES_TIMELINE_WRITE_ARTICLE>(req, Res_Timeline_WriteArticle_Client);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	private static eCommonResponse OnRes_WriteGameFeedArticle_Valrinor(Ref_CmdResult cmdResult, WriteGameFeedArticleRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			// A shortage of price shows the heart shortage box and returns PassThrough. Every
			// other failure shows the write-failed message and returns NextExecute.
			if (cmdResult == Ref_CmdResult.NOT_ENOUGH_PRICE)
			{
				RsUtil.ShowNotEnoughValueMsgBox(Ref_PriceType.HEART);
				return eCommonResponse.PassThrough;
			}
			else
			{
				RsString.MsgBox(Ref_MessageBox.Timeline_Write_Failed, null);
				return eCommonResponse.NextExecute;
			}
		}
		// The write window closes only on success, before any per-type handling.
		RsUIWindow.CloseWindow(RsUIMode.WindowTimelineWrite);

		// A response without gameFeed skips the per-type switch but still reaches the price and
		// success-message steps.
		if (data.article.gameFeed != null)
		{
			// Most types clear IsBtnShare on the matching result screen's data object. GFT_MODE_10
			// instead starts a task with the request-info window's Valrinor request id, and
			// GFT_SHARE_ARTICLE records value1 as a share target and adds the new article to the
			// main list. Types not listed change nothing here.
			switch (data.article.gameFeed.type)
			{
				case GFType.GFT_STAGE_CLEAR:
					CDUIZoneOpen.Get.IsBtnShare = false;
					break;
				case GFType.GFT_ACTION_RPG_ITEM_CREATE:
					CDCraftingResult.Get.IsBtnShare = false;
					break;
				case GFType.GFT_ACTION_RPG_ITEM_FORGE:
					CDItemUpgradeResult.Get.IsBtnShare = false;
					break;
				case GFType.GFT_ACTION_RPG_ITEM_DYE:
					CDDye.Get.IsBtnShare = false;
					break;
				case GFType.GFT_ACHIEVE:
					CDAchieveResult.Get.IsBtnShare = false;
					break;
				case GFType.GFT_LEVEL_UP:
					CDLevelUpResult.Get.IsBtnShare = false;
					break;
				case GFType.GFT_MODE_10:
					RsTask.Get.Request(_SetShareTimeUserPlayerRequest(RsUIMode.WindowRequestInfo.RequestId_Valrinor));
					break;
				case GFType.GFT_SHARE_ARTICLE:
					RsUIMode.WindowTimelineMain.AddShareTargetArticle(data.article.gameFeed.value1);
					RsUIMode.WindowTimelineMain.AddArticle(data.article);
					break;
				case GFType.GFT_CHEST:
					CDLuckyBoxResult.Get.IsBtnShare = false;
					break;
				case GFType.GFT_TUTORIAL:
					// For the tutorial type the share button itself is deactivated, and the button
					// row is realigned so the remaining buttons close the gap.
					RsUtil.SetActive(RsUIMode.WindowTutorialReward.Button_Share, false);
					RsUIMode.WindowTutorialReward.ButtonAlign.ReAlign();
					break;
			}
		}

		// A non-zero sharePriceValue is charged to the profile using sharePriceType cast to
		// Ref_PriceType. For the player-background type the same charge is also applied to the
		// edit-mode profile copy.
		if (data.sharePriceValue != 0)
		{
			RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice((Ref_PriceType)data.sharePriceType, data.sharePriceValue);
			if (data.article.gameFeed.type == GFType.GFT_PLAYER_BACKGROUND)
			{
				CDEditMode.Get.EditProfile.PaymentPrice((Ref_PriceType)data.sharePriceType, data.sharePriceValue);
			}
		}

		RsString.MsgBox(Ref_MessageBox.Timeline_Write_Success, null);
		return eCommonResponse.PassThrough;
	}

	public static eCommonResponse Res_Timeline_WriteArticle_Client(Ref_CmdResult cmdResult, RES_TIMELINE_WRITE_ARTICLE res, EventArgs args)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		// The client path clears IsBtnShare for a smaller set of types than the Valrinor handler.
		// It charges no price and shows no success message.
		RsUIWindow.CloseWindow(RsUIMode.WindowTimelineWrite);
        switch (res.GameFeedType)
        {
            case GFType.GFT_STAGE_CLEAR:
                CDUIZoneOpen.Get.IsBtnShare = false;
                break;
            case GFType.GFT_ACTION_RPG_ITEM_CREATE:
                CDCraftingResult.Get.IsBtnShare = false;
                break;
            case GFType.GFT_ACTION_RPG_ITEM_FORGE:
                CDItemUpgradeResult.Get.IsBtnShare = false;
                break;
            case GFType.GFT_ACTION_RPG_ITEM_DYE:
                CDDye.Get.IsBtnShare = false;
                break;
            case GFType.GFT_ACHIEVE:
                CDAchieveResult.Get.IsBtnShare = false;
                break;
            case GFType.GFT_CHEST:
                CDLuckyBoxResult.Get.IsBtnShare = false;
                break;
        }
        return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// The request is built by the caller and sent as is; only the Valrinor network kind sends
	/// anything.
	/// </summary>
	public static IEnumerator _Timeline_WriteUserArticle(WriteUserArticleReq req)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			// req is sent without changes. Nothing in this class fills its fields.
			yield return RsNetwork.Get.RequestValrinor<WriteUserArticleRes>(req, OnRes_WriteUserArticle_Valrinor, 0, true, 0.0f, true, true);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	private static eCommonResponse OnRes_WriteUserArticle_Valrinor(Ref_CmdResult cmdResult, WriteUserArticleRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		// The article returned by the server is added to the main list before the success message.
		RsUIMode.WindowTimelineMain.AddArticle(data.article);
		RsString.MsgBox(Ref_MessageBox.Timeline_Write_Success, null);
		return eCommonResponse.PassThrough;
	}

	//원하는 게시물 삭제하기
	public static IEnumerator _Timeline_RemoveArticle(string articleId)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			RemoveArticleReq req = new RemoveArticleReq();
			// Only the article id is sent. The handler works from the id the server reports back.
			req.articleId = articleId;

			yield return RsNetwork.Get.RequestValrinor<RemoveArticleRes>(req, OnRes_RemoveArtic_Valrinor, 0, true, 0.0f, true, true);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	private static eCommonResponse OnRes_RemoveArtic_Valrinor(Ref_CmdResult cmdResult, RemoveArticleRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;
		// The post window is closed only if it is showing, while the setting window is closed
		// unconditionally.
		if(RsUIMode.WindowTimelinePost.IsShowWindow)
			RsUIWindow.CloseWindow(RsUIMode.WindowTimelinePost);

		RsUIWindow.CloseWindow(RsUIMode.WindowTimelineSetting);
		// The id used here is data.removedArticleId from the response. Shared-article references
		// are updated before the layout item is removed.
		RsUIMode.WindowTimelineMain.UpdateRemoveShareArticle(data.removedArticleId);
		RsUIMode.WindowTimelineMain.RemoveLayoutItem(data.removedArticleId);
		RsString.MsgBox(Ref_MessageBox.Timeline_Delete_Confirm, null);

		return eCommonResponse.PassThrough;
	}

	//원하는 게시물에 적합한 value값 추가, 기존값 있을 시 삭제
	public static IEnumerator _Timeline_PreferArticle( string articleId, bool Value )
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			PreferArticleReq req = new PreferArticleReq();
			req.articleId = articleId;
			// Value is sent as addOrSubtract. The Valrinor request carries no reader id, while the
			// client request sets one from the profile.
			req.addOrSubtract = Value;

			yield return RsNetwork.Get.RequestValrinor<PreferArticleRes>(req, OnRes_PreferArticle_Valrinor, 0, true, 0.0f, true, true);
		}
		else
		{
			REQ_TIMELINE_PREFER_ARTICLE req = new REQ_TIMELINE_PREFER_ARTICLE();
			req.articleId = articleId;
			req.readerId = RsGlobalUserMgr.Get.MyData.Profile.UserID;
			req.addOrSubtract = Value;

			yield return RsNetwork.Get.Request<RES_TIMELINE_PREFER_ARTICLE>(req, Res_Timeline_PreferArticle_Client);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	private static eCommonResponse OnRes_PreferArticle_Valrinor(Ref_CmdResult cmdResult, PreferArticleRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		// Both prefer handlers only map the result code. No window is updated here, so any
		// on-screen change must happen elsewhere.
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		return eCommonResponse.PassThrough;
	}

	public static eCommonResponse Res_Timeline_PreferArticle_Client(Ref_CmdResult cmdResult, RES_TIMELINE_PREFER_ARTICLE res, EventArgs args)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		return eCommonResponse.PassThrough;
	}

	//원하는 게시물 신고하기
	public static IEnumerator _Timeline_ReportArticle(string articleId, string reportType = "1")
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			ReportArticleReq req = new ReportArticleReq();
			req.articleId = articleId;
			// reportType is sent exactly as given and falls back to the default string when
			// omitted.
			req.reportType = reportType;

			yield return RsNetwork.Get.RequestValrinor<ReportArticleRes>(req, OnRes_ReportArticle_Valrinor, 0, true, 0.0f, true, true);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	private static eCommonResponse OnRes_ReportArticle_Valrinor(Ref_CmdResult cmdResult, ReportArticleRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;
		if (RsUIMode.WindowTimelinePost.IsShowWindow)
			RsUIWindow.CloseWindow(RsUIMode.WindowTimelinePost);

		RsUIWindow.CloseWindow(RsUIMode.WindowTimelineSetting);
		RsString.MsgBox(Ref_MessageBox.Timeline_Hide_After_Report, null);

		// The removed item's id is read from the setting window's GetArticleId after that window
		// has been closed, not from the articleId that was sent.
		RsUIMode.WindowTimelineMain.RemoveLayoutItem(RsUIMode.WindowTimelineSetting.GetArticleId);
		return eCommonResponse.PassThrough;
	}

	//원하는 게시물 숨기기
	public static IEnumerator _Timeline_DiscardArticle(string articleId)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			DiscardArticleReq req = new DiscardArticleReq();
			req.articleId = articleId;

			yield return RsNetwork.Get.RequestValrinor<DiscardArticleRes>(req, OnRes_DiscardArticle_Valrinor, 0, true, 0.0f, true, true);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	private static eCommonResponse OnRes_DiscardArticle_Valrinor(Ref_CmdResult cmdResult, DiscardArticleRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		// The same setting-window id is used here, but the item is removed before the post and
		// setting windows close.
		RsUIMode.WindowTimelineMain.RemoveLayoutItem(RsUIMode.WindowTimelineSetting.GetArticleId);
		if (RsUIMode.WindowTimelinePost.IsShowWindow)
			RsUIWindow.CloseWindow(RsUIMode.WindowTimelinePost);

		RsUIWindow.CloseWindow(RsUIMode.WindowTimelineSetting);
		RsString.MsgBox(Ref_MessageBox.Timeline_Hide_Confirm, null);
		return eCommonResponse.PassThrough;
	}

	//작성자에게 좋아요 한 Reader Id리스트 가져오기
	public static IEnumerator _Timeline_GetLoveReaderIds(string articeId)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			GetLoveReaderIdsReq req = new GetLoveReaderIdsReq();
			// The request field is named articeId and is filled from the parameter of the same
			// spelling.
			req.articeId = articeId;

			yield return RsNetwork.Get.RequestValrinor<GetLoveReaderIdsRes>(req, OnRes_GetLoveReaderIds_Valrinor, 0, true, 0.0f, true, true);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	private static eCommonResponse OnRes_GetLoveReaderIds_Valrinor(Ref_CmdResult cmdResult, GetLoveReaderIdsRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		// On success the returned reader ids are not used. Only the result code decides the return
		// value.
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		return eCommonResponse.PassThrough;
	}
	//좋아요를 한 Reader들 정보 받아오기
	public static IEnumerator _Timeline_GetLoveReaders(int offset, string articeId)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			GetLoveReadersReq req = new GetLoveReadersReq();
			req.articeId = articeId;
			req.offset = offset;
			// Love readers are paged with the same TIMELINE_BODY_LOADING_COUNT limit as the
			// article lists, starting at offset.
			req.limit = RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;

			yield return RsNetwork.Get.RequestValrinor<GetLoveReadersRes>(req, OnRes_GetLoveReaders_Valrinor, 0, true, 0.0f, true, true);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}
}
