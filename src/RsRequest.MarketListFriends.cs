/*
 * Sends market and friend requests to the game server and handles their responses, as one part of
 * a static partial class. Most public coroutines show the packet-wait window, send either the
 * Valrinor request or the other backend's packet depending on RsNetwork.Kind, yield until the
 * response handler has run, then hide the window. Handlers return NextExecute for a failed result
 * and PassThrough once they have handled the response; the non-Valrinor handlers also return
 * PassThrough for the three connection-failure codes. Static fields such as CurrentSale,
 * CurrentSummaryList, IsSuccessMarketList and CurrentSearchText carry request context from a
 * coroutine into its handler, so each is assigned before the request is yielded. Also kept here
 * are a keyed table of pending result displays, a list of pending heart/food request keys, and the
 * flow for visiting another user's home.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

public static partial class RsRequest
{
	#region GF_MARKET
	/// <summary>
	/// Handles collecting a market reward on the non-Valrinor backend: the gold gain is animated,
	/// the new profile is stored, and the collected item is removed from the local market data.
	/// </summary>
	public static eCommonResponse Res_MarketReceiveReward(Ref_CmdResult cmdResult, RES_MARKET_RECEIVE_REWARD res, EventArgs args)
	{
		if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || 
			cmdResult == Ref_CmdResult.SERVER_TIMEOUT || 
			cmdResult == Ref_CmdResult.CONNECT_ERROR)
			return eCommonResponse.PassThrough;

		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		if (RsUIPanelResultObjMgr.Get != null)
		{
			// resultValue is passed by ref to AddPrice; this method does not read it afterwards.
			int resultValue = 0;
			// The gold delta must be taken before SetByDB below replaces the local profile. For
			// example, server gold 1500 against local gold 1200 animates +300 toward the reward
			// gold position.
			int changeGoldValue = (int)(res.Profile.Gold - RsGlobalUserMgr.Get.MyData.Profile.Gold);

			RsUIPanelResultObjMgr.Get.AddPrice(
				Ref_PriceType.GOLD,
				changeGoldValue,
				(int)res.Profile.Gold,
				ref resultValue,
				false,
				RsUIMode.WindowMarketMain.RewardGoldPosition);
		}

		// The profile is applied after the animation setup and before the market window is
		// redrawn, so the window shows the new gold.
		RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.Profile);
		// The item is dropped by the unique key the server returned, and then
		// CheckChangeAnimObject is called with null.
		CDMarket.Get.RemoveMarketItem(res.Remove_MarketUniqueKey);
		CDMarket.Get.CheckChangeAnimObject(null);

		RsUIMode.WindowMarketMain.ShowMarketWindow();

		return eCommonResponse.PassThrough;
	}
	/// <summary>
	/// Opens the seller detail for a sale on the Valrinor backend. If either user has blocked the
	/// other, a message box is shown instead and no request is sent.
	/// </summary>
	public static IEnumerator _Valrinor_Market_ProductDetail(UserMarketSale sale)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		// IsBlockValrinorFriend covers sellers the current user has blocked. The next branch
		// covers sellers who have blocked the current user.
		if (CDFriend.Get.IsBlockValrinorFriend(sale.sellerId))
		{
			RsString.MsgBox(Ref_MessageBox.Block_User_Profile_Failed);
		}
		else if (CDFriend.Get.IsBlockerValrinorFriend(sale.sellerId)) // 상대가 나를 차단할 경우 상세보기 불가
		{
			RsString.MsgBox(Ref_MessageBox.User_Profile_Cannot_Open);
		}
		else
		{
			// The sale is stored before the request because OnRes_ProductDetail_Valrinor reads
			// CurrentSale to fill the detail window.
			CurrentSale = sale;

			GetProfileReq req = new GetProfileReq();
			req.targetPlayerId = sale.sellerId;
			yield return RsNetwork.Get.RequestValrinor<GetProfileRes>(req, OnRes_ProductDetail_Valrinor);
		}

		// This runs after every branch, so the wait window is hidden whether or not a request was
		// sent.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}
	private static eCommonResponse OnRes_ProductDetail_Valrinor(Ref_CmdResult cmdResult, GetProfileRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		// A seller who has left the game gets the same "cannot open" message as the blocker case,
		// and the response is treated as handled.
		if (cmdResult == Ref_CmdResult.LEAVED_PLAYER)
		{
			RsString.MsgBox(Ref_MessageBox.User_Profile_Cannot_Open);
			return eCommonResponse.PassThrough;
		}

		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		// When data or its profile is null, no window opens but the result still counts as
		// handled.
		if (data != null && data.profile != null)
		{
			RsUIMode.WindowMarketSearchDetail.ShowMarketSearchDetailWindow(data.profile.nickname, data.profile.profileUrl, CurrentSale);
		}

		return eCommonResponse.PassThrough;
	}
	/// <summary>
	/// Buys one more sale slot in the user's market, using the Valrinor or the non-Valrinor request
	/// depending on the backend.
	/// </summary>
	public static IEnumerator _Market_Open_Slot()
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			ExpandSaleTableReq req = new ExpandSaleTableReq();
			yield return RsNetwork.Get.RequestValrinor<ExpandSaleTableRes>(req, OnRes_ExpandSaleTable_Valrinor);
		}
		else
		{
			REQ_MARKET_OPEN_SLOT req = new REQ_MARKET_OPEN_SLOT();
			yield return RsNetwork.Get.Request<RES_MARKET_OPEN_SLOT>(req, Res_MarketOpenSlot);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}
	private static eCommonResponse OnRes_ExpandSaleTable_Valrinor(Ref_CmdResult cmdResult, ExpandSaleTableRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		// This response returns money rather than a full profile; the money object is passed to
		// the SetByDB overload that accepts it.
		RsGlobalUserMgr.Get.MyData.Profile.SetByDB(data.money);
		// The returned userMarketId updates the slot information before the list and scroll view
		// are rebuilt.
		CDMarket.Get.SetMyMarketSlotInfo(data.userMarketId);
		RsUIMode.WindowMarketMain.SetMarketMyList();
		RsUIMode.WindowMarketMain.UpdateLayoutScrollView(false);
		// The expansion popup opens only after the list has been refreshed.
		RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_expand);
		return eCommonResponse.PassThrough;
	}
	/// <summary>
	/// The non-Valrinor counterpart of OnRes_ExpandSaleTable_Valrinor. It takes the profile and the
	/// next expand id from the packet, then refreshes the same UI.
	/// </summary>
	public static eCommonResponse Res_MarketOpenSlot(Ref_CmdResult cmdResult, RES_MARKET_OPEN_SLOT res, EventArgs args)
	{
		if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || 
			cmdResult == Ref_CmdResult.SERVER_TIMEOUT || 
			cmdResult == Ref_CmdResult.CONNECT_ERROR)
		{
			return eCommonResponse.PassThrough;
		}

		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.Profile);
		CDMarket.Get.SetMyMarketSlotInfo(res.NextMarketExpandId);
		RsUIMode.WindowMarketMain.SetMarketMyList();
		RsUIMode.WindowMarketMain.UpdateLayoutScrollView(false);
		RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_expand);
		
		return eCommonResponse.PassThrough;
	}
	#endregion

	#region GF_MARKET_PURCHARSEMENU
	/// <summary>
	/// Searches sale listings for the given item ids. On Valrinor, a successful search also records
	/// the search text as a keyword and saves the keyword list to the server.
	/// </summary>
	public static IEnumerator _Market_Product_List(List<int> ItemList, string CurrentSearchValue)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			// The flag is cleared before the request; only a successful handler sets it, so a
			// failed search stores no keyword.
			IsSuccessMarketList = false;
			// The requested ids are kept so the handler can add zero-count entries for ids the
			// server left out.
			CurrentSummaryList = ItemList;

			SearchSaleSummaryReq req = new SearchSaleSummaryReq();
			req.itemIds = ItemList;
			yield return RsNetwork.Get.RequestValrinor<SearchSaleSummaryRes>(req, OnRes_SearchSaleSummary_Valrinor);

			if (IsSuccessMarketList == true)
			{
				// The keyword is added locally first; the whole keyword list is then joined with
				// '|' and saved as MarketKeyword etc data under the user's id.
				CDMarket.Get.AddKeyword(CurrentSearchValue);
				yield return RsNetworkEtcData.Get.RequestSetEtcData(eEtcDataType.MarketKeyword, RsNetwork.Get.UserID, 
					RsUtil.GetSplitStringByList<string>(CDMarket.Get.MarketKeywordList, '|'));
			}
		}
		else
		{ 
			REQ_MARKET_PRODUCT_LIST req = new REQ_MARKET_PRODUCT_LIST();
			req.ProductItemIdList = ItemList;
			yield return RsNetwork.Get.Request<RES_MARKET_PRODUCT_LIST>(req, Res_MarketProductList);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}
	/// <summary>
	/// Indexes the returned summaries by itemId, skipping nulls and keeping the first entry for a
	/// repeated id. It then pads the list and hands it to the market window.
	/// </summary>
	private static eCommonResponse OnRes_SearchSaleSummary_Valrinor(Ref_CmdResult cmdResult, SearchSaleSummaryRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		IsSuccessMarketList = true;

		Dictionary<int, SaleSummaryInfo> resultDic = new Dictionary<int, SaleSummaryInfo>();
		for (int i = 0; i < data.summarys.Count; i++)
		{
			SaleSummaryInfo info = data.summarys[i];
			if (info == null) continue;
			if (resultDic.ContainsKey(info.itemId) == false)
			{
				resultDic.Add(info.itemId, info);
			}
		}
		// 서버에서 바가 없어도 0으로 내려오지만 0일 경우 내려오지 않을수 있으니 임시처리. 
		if (CurrentSummaryList != null)
		{
			// Each requested id with no returned summary gets a summary with saleCount 0 appended.
			// For example, a request for [101, 102, 103] with summaries for 101 and 103 appends
			// 102 with count 0 after them.
			for (int i = 0; i < CurrentSummaryList.Count; i++)
			{
				int itemId = CurrentSummaryList[i];
				if (resultDic.ContainsKey(itemId) == false)
				{
					SaleSummaryInfo info = new SaleSummaryInfo();
					info.itemId = itemId;
					info.saleCount = 0;
					data.summarys.Add(info);
				}
			}
		}


		// The search state is set to success before the list is handed to the window and the
		// purchase scroll view is built.
		CDMarket.Get.SetSearchInfo(CDMarketSearch.eSearchInfoState.SearchSuccess);
		RsUIMode.WindowMarketMain.SetMarketSearchList(data.summarys);
		RsUIMode.WindowMarketMain.SettingPurchaseScrollView();
		return eCommonResponse.PassThrough;
	}
	public static eCommonResponse Res_MarketProductList(Ref_CmdResult cmdResult, RES_MARKET_PRODUCT_LIST res, EventArgs args)
	{
		if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED ||
			cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
			cmdResult == Ref_CmdResult.CONNECT_ERROR)
		{
			return eCommonResponse.PassThrough;
		}

		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		CDMarket.Get.SetSearchInfo(CDMarketSearch.eSearchInfoState.SearchSuccess);
		// The non-Valrinor backend returns a dictionary keyed by item id, which
		// SetMarketSearchList accepts directly without padding.
		RsUIMode.WindowMarketMain.SetMarketSearchList(res.ProductItemIdDict);
		RsUIMode.WindowMarketMain.SettingPurchaseScrollView();
		return eCommonResponse.PassThrough;
	}
	#endregion

	#region RS_MARKET_PURCHASE
	/// <summary>
	/// Reloads the user's market use-limit count, for example after a daily reset.
	/// </summary>
	public static IEnumerator _DailyReset_MarketPurchaseCount()
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		// Only the Valrinor backend has this request; on the other backend only the wait window is
		// toggled.
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			GetUserMarketUseLimitCountReq req = new GetUserMarketUseLimitCountReq();
			yield return RsNetwork.Get.RequestValrinor<GetUserMarketUseLimitCountRes>(req, OnRes_DailyReset_MarketPurchaseCount);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}
	private static eCommonResponse OnRes_DailyReset_MarketPurchaseCount(Ref_CmdResult cmdResult, GetUserMarketUseLimitCountRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		// The server's count replaces the local value, and true is passed as the second argument.
		CDMarket.Get.SetTodayMarketPurchaseCount(data.userMarketUseLimitCount, true);
		return eCommonResponse.PassThrough;
	}
	#endregion

	#region RS_MARKET_BUY_READY
	/// <summary>
	/// Fetches the recent popular sale price for one item on the Valrinor backend, for the
	/// sell-ready screen.
	/// </summary>
	public static IEnumerator _Get_RecentMarketSaleSummary(int ItemId)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			GetRecentMarketSaleSummaryReq req = new GetRecentMarketSaleSummaryReq();
			req.itemId = ItemId;
			yield return RsNetwork.Get.RequestValrinor<GetRecentMarketSaleSummaryRes>(req, OnRes_Get_RecentMarketSaleSummary);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}
	private static eCommonResponse OnRes_Get_RecentMarketSaleSummary(Ref_CmdResult cmdResult, GetRecentMarketSaleSummaryRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			// On failure, a message box offers a retry; choosing OK asks the sell-ready window to
			// send the request again.
			RsString.MsgBox(Ref_MessageBox.Market_GetPrice_Fail, (msgBox, result) =>
			{
				if (result == Type_MessageBoxResult.OK)
					RsUIMode.WindowMarketReady.RequestRecentMarketSaleSummary();
			});
			
			return eCommonResponse.NextExecute;
		}

		// The popular price is cast to int before it is stored for the sell-ready screen.
		CDMarketReady.Get.RecentSalePrice = (int)data.popularPrice;

		return eCommonResponse.PassThrough;
	}
	#endregion

	#region RS_FRIEND_MENU
	/// <summary>
	/// Loads the friend window's data. On Valrinor it also writes a summary log and, if it is not
	/// loaded yet, fetches the invite-friend promotion.
	/// </summary>
	public static IEnumerator _Get_Friend_List()
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			GetRelationsReq req = new GetRelationsReq();
			yield return RsNetwork.Get.RequestValrinor<GetRelationsRes>(req, OnRes_GetRelations_Valrinor);
			// Summary Log
			RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.socialAction_clickFriendList);
			// The promotion is requested only while InviteFriendRewardMaster is null. Once its
			// handler stores the data, later calls skip this request.
			if (CDFriendAdd.Get.InviteFriendRewardMaster == null)
			{ 
				GetInviteFriendPromotionReq rewardreq = new GetInviteFriendPromotionReq();
				yield return RsNetwork.Get.RequestValrinor<GetInviteFriendPromotionRes>(rewardreq, OnRes_GetInviteFriendPromotion_Valrinor);
			}
		}
		else
		{
			REQ_FRIEND_LIST req = new REQ_FRIEND_LIST();
			yield return RsNetwork.Get.Request<RES_FRIEND_LIST>(req, Res_FriendList_Client);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}
	private static eCommonResponse OnRes_GetRelations_Valrinor(Ref_CmdResult cmdResult, GetRelationsRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		// NPC friends and recommended friends are stored in CDFriend before the window opens with
		// the followed users.
		CDFriend.Get.SetNpcFriends(data.npcs);
		CDFriend.Get.SetRecommendFriends(data.recommended); // 추천 친구 정보
		RsUIMode.WindowFriend.ShowFriendWindow(data.followInfos); // 팔로우한 친구 정보 
		return eCommonResponse.PassThrough;
	}
	private static eCommonResponse OnRes_GetInviteFriendPromotion_Valrinor(Ref_CmdResult cmdResult, GetInviteFriendPromotionRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		CDFriendAdd.Get.SetPromotionRewardInfo(data.inviteFriendRewardMaster, data.invitingCount);
		return eCommonResponse.PassThrough;
	}
	public static eCommonResponse Res_FriendList_Client(Ref_CmdResult cmdResult, RES_FRIEND_LIST res, EventArgs args)
	{
		if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || 
			cmdResult == Ref_CmdResult.SERVER_TIMEOUT || 
			cmdResult == Ref_CmdResult.CONNECT_ERROR)
		{
			return eCommonResponse.PassThrough;
		}

		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		// The recommend update time is stored before the window opens with the friend list.
		CDFriend.Get.UpdateTime = res.RecommandUpdateTime;
		RsUIMode.WindowFriend.ShowFriendWindow(res.FriendInfos);

		return eCommonResponse.PassThrough;
	}
	#endregion

	#region GF_FRIEND ADD
	/// <summary>
	/// Searches users by nickname. On Valrinor the text is kept so the "not found" message can show
	/// it.
	/// </summary>
	public static IEnumerator _Friend_Search(string searchText)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{ 
			CurrentSearchText = searchText;
			
			SearchFriendReq req = new SearchFriendReq();
			req.nickname = searchText;
			yield return RsNetwork.Get.RequestValrinor<SearchFriendRes>(req, OnRes_SearchFriend_Valrinor);
		}
		else
		{ 
			REQ_FRIEND_SEARCH req = new REQ_FRIEND_SEARCH();
			req.SearchText = searchText;
			yield return RsNetwork.Get.Request<RES_FRIEND_SEARCH>(req, Res_FriendSearch_Client);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}
	private static eCommonResponse OnRes_SearchFriend_Valrinor(Ref_CmdResult cmdResult, SearchFriendRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		// 아래 사람들은 제거하고 셋팅한다.
		// 나 자신
		// 이미 친구
		// 차단한 사람
		List<UserProfile> friendProfiles = new List<UserProfile>();
		// Besides the cases listed above, null entries and users who have blocked the current user
		// (IsBlockerValrinorFriend) are also skipped.
		for (int i = 0; i < data.userProfiles.Count; i++)
		{
			UserProfile profile = data.userProfiles[i];

			if (profile == null)
				continue;

			if (RsNetwork.Get.UserID == profile.playerId)
				continue;

			if (CDFriend.Get.IsValrinorFriend(profile.playerId))
				continue;

			if (CDFriend.Get.IsBlockValrinorFriend(profile.playerId))
				continue;

			if (CDFriend.Get.IsBlockerValrinorFriend(profile.playerId))
				continue;

			friendProfiles.Add(profile);
		}

		// When no one is left, the message is shown, but the empty list is still set so earlier
		// results are replaced.
		if (friendProfiles.Count <= 0)
		{
			RsString.MsgBox(Ref_MessageBox.Friend_Search_Failed_Desc, null, CurrentSearchText);
		}

		RsUIMode.WindowFriendAdd.SetSearchFriendList(friendProfiles);
		return eCommonResponse.PassThrough;
	}
	public static eCommonResponse Res_FriendSearch_Client(Ref_CmdResult cmdResult, RES_FRIEND_SEARCH res, EventArgs args)
	{
		if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || 
			cmdResult == Ref_CmdResult.SERVER_TIMEOUT || 
			cmdResult == Ref_CmdResult.CONNECT_ERROR)
		{
			return eCommonResponse.PassThrough;
		}

		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		// Unlike the Valrinor handler, this handler also refreshes the scroll view, with tab None
		// and false.
		RsUIMode.WindowFriendAdd.SetSearchFriendList(res.FindFriendInfos);
		RsUIMode.WindowFriendAdd.UpdateLayoutScrollView(eFriendAddTabType.None, false);
		return eCommonResponse.PassThrough;
	}
	#endregion

	#region GF_FRIEND_BLOCK
	/// <summary>
	/// Loads the blocked-user list for the block window from either backend.
	/// </summary>
	public static IEnumerator _Get_BlockFriend_List()
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			GetBlockInfosReq req = new GetBlockInfosReq();
			yield return RsNetwork.Get.RequestValrinor<GetBlockInfosRes>(req, OnRes_GetBlockInfos_Valrinor);

		}
		else
		{ 
			REQ_BLOCKFRIEND_LIST req = new REQ_BLOCKFRIEND_LIST();
			yield return RsNetwork.Get.Request<RES_BLOCKFRIEND_LIST>(req, Res_BlockFriendList_Client);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}
	private static eCommonResponse OnRes_GetBlockInfos_Valrinor(Ref_CmdResult cmdResult, GetBlockInfosRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		// The Valrinor handler only sets the list, while the non-Valrinor handler opens the block
		// window with its list.
		RsUIMode.WindowBlockFriend.SetBlockFriendList(data.briefProfiles);
		return eCommonResponse.PassThrough;
	}
	public static eCommonResponse Res_BlockFriendList_Client(Ref_CmdResult cmdResult, RES_BLOCKFRIEND_LIST res, EventArgs args)
	{
		if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || 
			cmdResult == Ref_CmdResult.SERVER_TIMEOUT || 
			cmdResult == Ref_CmdResult.CONNECT_ERROR)
		{
			return eCommonResponse.PassThrough;
		}

		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		RsUIMode.WindowBlockFriend.ShowBlockFriendWindow(res.BlockFriendInfos);
		return eCommonResponse.PassThrough;
	}
	#endregion
	#region GF_FRIEND_RESULT
	/// <summary>
	/// Assigning through the indexer replaces any display already stored under the same key.
	/// </summary>
	public static void AddDisplayResultInfo(long uniqueKey, RsDisplayResultInfo info)
	{
		DisplayResultInfoDic[uniqueKey] = info;
	}
	/// <summary>
	/// Plays the stored display for a key at the given position and returns whether one was found.
	/// The entry is kept, so it can play again until ClearDisplayResultInfo is called.
	/// </summary>
	public static bool PlayDisplayResultIno(long uniqueKey, bool isFieldWorldPos, Vector3 worldPos)
	{
		RsDisplayResultInfo info = null;
		if (DisplayResultInfoDic.TryGetValue(uniqueKey, out info))
		{
			info.Play(isFieldWorldPos,worldPos);
			return true;
		}

		return false;
	}
	public static void ClearDisplayResultInfo()
	{
		DisplayResultInfoDic.Clear();
	}
	/// <summary>
	/// Checks for a pending key with a linear scan; an empty list returns false.
	/// </summary>
	public static bool IsHaveRequestUniqueKey(long uniqueKey)
	{
		if (RequestHeartNFoodUniqueKeyList.Count > 0)
		{
			for (int i = 0; i < RequestHeartNFoodUniqueKeyList.Count; i++)
			{
				long uk = RequestHeartNFoodUniqueKeyList[i];
				if (uniqueKey == uk)
					return true;
			}
		}

		return false;
	}
	/// <summary>
	/// Adds the key only if it is absent, so the list never holds duplicates. Returns false for a
	/// repeat.
	/// </summary>
	public static bool AddRequestUniqueKey(long uniqueKey)
	{
		if (IsHaveRequestUniqueKey(uniqueKey) == false)
		{
			RequestHeartNFoodUniqueKeyList.Add(uniqueKey);
			return true;
		}

		return false;
	}
	/// <summary>
	/// The default 0 clears every pending key; any other value removes just that key if it is
	/// present.
	/// </summary>
	public static void ClearRequestUniqueKey(long uniqueKey = 0)
	{ 
		if (uniqueKey == 0)
		{
			RequestHeartNFoodUniqueKeyList.Clear();
		}
		else
		{ 
			if (IsHaveRequestUniqueKey(uniqueKey) == true)
			{
				RequestHeartNFoodUniqueKeyList.Remove(uniqueKey);
			}
		}
	}
	#endregion

	/// <summary>
	/// Starts a visit to another user's home. In the Square field, the square or chat channel is
	/// left first.
	/// </summary>
	public static void UserVisit(string VisitUserID, bool openGuestBook = false)
	{
		if (ObjectManager.instance != null && ObjectManager.instance.CurFieldType == FieldType.Square)
		{
			if (RsSquareMgr.Get.IsChatServerConnecting == true)
			{ 
				// While the chat server connection is in progress, this method only calls
				// _ChannelLeave with the visit target and does not start _User_Visit.
				RsSquareMgr.Get._ChannelLeave(RsSquareMgr.Get.m_CurChannelID, VisitUserID);
			}
			else
			{
				// The square is left before the visit coroutine is queued.
				RsSquareMgr.Get.SquareLeave();
				RsTask.Get.Request(_User_Visit(VisitUserID, openGuestBook));
			}
		}
		else
		{
			RsTask.Get.Request(_User_Visit(VisitUserID, openGuestBook));
		}
	}
	public static IEnumerator _User_Visit(string VisitUserID, bool openGuestBook = false)
	{
		// Visiting a user blocked in either direction stops here, before the visit lock or the
		// wait window is set.
		if (RsUtil.IsBlockOrBlocker(VisitUserID))
		{
			RsString.MsgBox(Ref_MessageBox.Friend_Cannot_Visit);
			yield break;
		}
		else
		{
			// The lock is set before waiting and cleared only after the response. The guest-book
			// choice is kept for later use.
			User_Visit_Lock = true;
			VisitOpenGuestBook = openGuestBook;

			// This uses the _User_Visit lock rather than CheckOnce, and the same key is used to
			// hide the window below.
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._User_Visit, true);

			// 이 루틴에서는 친구 방문이 먼저 처리되도록 한다.  Heart_Or_Food_Req가 다 될때까지 대기한다. 
			while (Heart_Or_Food_Req_Count != 0)
				yield return null;

			if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
			{
				VisitToOtherHomeReq req = new VisitToOtherHomeReq();
				req.targetUserId = VisitUserID;

				// The log entry depends on whether the user is already at a friend's home when the
				// visit starts.
				if (ObjectManager.instance.isFriendHome == true)
					RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.visitAction_visitAnotherFriendHome, VisitUserID);
				else
					RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.visitAction_visitFriendHome, VisitUserID);
				
				yield return RsNetwork.Get.RequestValrinor<VisitToOtherHomeRes>(req, Res_UserVisit_Valrinor);
			}
			else
			{ 
				// 서버에 요청 
				REQ_VISIT_USER req = new REQ_VISIT_USER();
				req.VisitUserID = VisitUserID;
				// On the non-Valrinor backend the visit is a plain packet with the target id;
				// Res_UserVisit_Client handles the response.
				yield return RsNetwork.Get.Request<RES_VISIT_USER>(req, Res_UserVisit_Client);
			}

			// The wait window and the lock are released only after the visit request finishes, on
			// either backend.
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._User_Visit, false);
			User_Visit_Lock = false;
		}
	}
}
