/*
 * Runs the request-board network calls: loading the list, posting a request, completing an
 * accepted request and giving one up. Each is a coroutine that normally shows the packet-wait
 * window, yields on its request and hides the window afterwards. RsNetwork.Kind chooses between
 * Valrinor requests and legacy REQ_/RES_ packets. On success the callbacks write server results
 * into CDRequest and the player data in RsGlobalUserMgr, then update RsUIMode windows. For
 * REFRESHED_GAME_DATA, LEAVED_PLAYER and SOCIAL_ALREADY_COMPLETE_REQUEST, the Valrinor accept and
 * give-up callbacks only set the static flags IsRefreshedGameData and IsAlreadyCompleteRequest.
 * The calling coroutine reads those flags after its yield to reload the list, show a message and
 * clear them.
 */
using System.Collections;
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;
using ZenteDex.GameContext;

public static partial class RsRequest
{
	#region 일반 의뢰목록 불러오기
	/// <summary>
	/// Loads the request list. Valrinor uses the square or personal endpoint depending on the
	/// current field, and the legacy server has one packet. With IsLock false the wait window is
	/// never touched, so the caller owns any lock. The window is hidden only after the yielded
	/// request returns.
	/// </summary>
	public static IEnumerator _Get_Request_List(bool IsLock = true)
	{
		if (IsLock)
		{
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);
		}

		// RsNetwork.Get is null-checked only here. The non-Valrinor branch calls it anyway, so a
		// missing network object throws there.
		if (RsNetwork.Get != null && RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			// A missing ObjectManager counts as not being in the square, so the personal-list
			// request is sent.
			bool IsSquare = ObjectManager.instance != null && ObjectManager.instance.CurFieldType == FieldType.Square;

			if (IsSquare)
			{
				var req = new GetSquareRequestsReq();
				req.squarePlayerIds = new List<string>();
				// Builds the id list from the keys of ChannelPlayerInfos, skipping the local
				// user's own id. For example, keys A, B and the user's own id send only A and B.
				// With no square manager or no channel info, an empty list is sent.
				if (RsSquareMgr.Get != null && RsSquareMgr.Get.ChannelPlayerInfos != null)
				{
					var enumerator = RsSquareMgr.Get.ChannelPlayerInfos.GetEnumerator();
					while (enumerator.MoveNext())
					{
						string key = enumerator.Current.Key;
						if (key != RsNetwork.Get.UserID)
						{
							req.squarePlayerIds.Add(key);
						}
					}
				}
				yield return RsNetwork.Get.RequestValrinor<GetSquareRequestsRes>(req, OnRes_GetSquareRequests_Valrinor, 0f, true, 0f, true, true);
			}
			else
			{
				var req = new GetMyRequestsReq();
				yield return RsNetwork.Get.RequestValrinor<GetMyRequestsRes>(req, OnRes_GetMyRequests_Valrinor, 0f, true, 0f, true, true);
			}
		}
		else
		{
			REQ_REQUEST_LIST req = new REQ_REQUEST_LIST();
			yield return RsNetwork.Get.Request<RES_REQUEST_LIST>(req, Res_RequestList);
		}

		if (IsLock)
		{
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
		}
	}

	/// <summary>
	/// Handles the square list. It stores the personal and square requests, then updates the
	/// hot-time event and the board. Any result other than SUCCESS returns NextExecute before local
	/// state is touched.
	/// </summary>
	private static eCommonResponse OnRes_GetSquareRequests_Valrinor(Ref_CmdResult cmdResult, GetSquareRequestsRes data, System.EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
	{
		Ref_CmdResult cmdResult2 = cmdResult;

		if (cmdResult2 != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		CDRequest.Get.SetValrinorMyRequests(data.myRequests, data.friendRequests, data.npcRequests);
		CDRequest.Get.SetValrinorSquareRequests(data.squarePlayerInfo, data.squarePlayerRequests);
		// EnableEvent is read before SetValrinorEvent so a change can be detected. If it goes from
		// false to true, or true to false, the field balloon is rebuilt. If it stays the same, the
		// balloon is left alone.
		bool IsEventDone = CDRequest.Get.EnableEvent;
		CDRequest.Get.SetValrinorEvent(data.currentHotTime);

		if (CDRequest.Get.EnableEvent != IsEventDone)
		{
			RsUIPanelFieldBalloon.Get.SettingHottimeEventBalloon(CDEditMode.Get.IsEditMode);
		}

		// The board is refreshed before the select window may open, so that window sees the
		// updated list.
		RsUIMode.WindowRequestMain.SetByUpdateList();

		// IsOpenGetItem asks for the select window to reopen after an item was obtained. When the
		// window limit blocks it, the flag is cleared so the request does not linger.
		if (RsUIMode.WindowRequestMain.IsOpenGetItem == true)
		{
			// 게시판 아이템 획득 후 연 선택 창이 많으면 열리지 않도록 처리
			if (RsUIGlobalWindowMgr.Get.IsCheckLimitOption(eRsWindowType.Request_Select) == false)
			{
				RsUIMode.WindowRequestSelect.ShowRequestSelectWindow();
			}
			else
			{
				RsUIMode.WindowRequestMain.IsOpenGetItem = false;
			}
		}

		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Same flow as the square handler but with personal requests only. _Accept_ValrinorRequest and
	/// _GiveUp_ValrinorRequest also reuse it for their deferred list reload.
	/// </summary>
	private static eCommonResponse OnRes_GetMyRequests_Valrinor(Ref_CmdResult cmdResult, GetMyRequestsRes data, System.EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
	{
		Ref_CmdResult cmdResult2 = cmdResult;

		if (cmdResult2 != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		CDRequest.Get.SetValrinorMyRequests(data.myRequests, data.friendRequests, data.npcRequests);
		bool IsEventDone = CDRequest.Get.EnableEvent;
		CDRequest.Get.SetValrinorEvent(data.currentHotTime);

		if (CDRequest.Get.EnableEvent != IsEventDone)
		{
			RsUIPanelFieldBalloon.Get.SettingHottimeEventBalloon(CDEditMode.Get.IsEditMode);
		}

		RsUIMode.WindowRequestMain.SetByUpdateList();

		if (RsUIMode.WindowRequestMain.IsOpenGetItem == true)
		{
			// 게시판 아이템 획득 후 연 선택 창이 많으면 열리지 않도록 처리
			if (RsUIGlobalWindowMgr.Get.IsCheckLimitOption(eRsWindowType.Request_Select) == false)
			{
				RsUIMode.WindowRequestSelect.ShowRequestSelectWindow();
			}
			else
			{
				RsUIMode.WindowRequestMain.IsOpenGetItem = false;
			}
		}

		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Legacy list handler. Connection failures and timeouts return PassThrough without changes,
	/// other non-success results return NextExecute, and only SUCCESS replaces the stored request
	/// items together with their friend info.
	/// </summary>
	public static eCommonResponse Res_RequestList(Ref_CmdResult cmdResult, RES_REQUEST_LIST res, System.EventArgs args)
	{
		switch (cmdResult)
		{
			case Ref_CmdResult.SERVER_CONNECT_FAILED:
			case Ref_CmdResult.SERVER_TIMEOUT:
			case Ref_CmdResult.CONNECT_ERROR:
				return eCommonResponse.PassThrough;
			case Ref_CmdResult.SUCCESS:
				break;
			default:
				return eCommonResponse.NextExecute;
		}
		CDRequest.Get.SetRequestItems(res.dbRequest, res.FriendInfoDict);
		RsUIMode.WindowRequestMain.SetByUpdateList();

		// This path leaves IsOpenGetItem set when the window limit blocks the select window,
		// unlike the Valrinor handlers.
		if (true == RsUIMode.WindowRequestMain.IsOpenGetItem)
		{
			// 게시판 아이템 획득 후 연 선택 창이 많으면 열리지 않도록 처리
			if (false == RsUIGlobalWindowMgr.Get.IsCheckLimitOption(eRsWindowType.Request_Select))
				RsUIMode.WindowRequestSelect.ShowRequestSelectWindow();
		}
		
		return eCommonResponse.PassThrough;
	}
	#endregion

	#region 의뢰 게시하기
	/// <summary>
	/// Posts a new request for ItemCount units of ItemId. CommissionValue reaches only the legacy
	/// packet.
	/// </summary>
	public static IEnumerator _Signup_Request(int ItemId, int ItemCount, int PriceValue, int CommissionValue)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			var req = new RegisterUserPlayerRequestReq();
			req.itemId = ItemId;
			req.itemCount = ItemCount;
			req.itemPrice = PriceValue;
			yield return RsNetwork.Get.RequestValrinor<RegisterUserPlayerRequestRes>(req, OnRes_RegisterUserPlayerRequest_Valrinor, 0f, true, 0f, true, true);
		}
		else
		{
			REQ_REQUEST_SIGNUP req = new REQ_REQUEST_SIGNUP();
			req.ItemId = ItemId;
			req.ItemCount = ItemCount;
			// The legacy server takes a total reward, for example 3 items at 50 gold give 150. The
			// Valrinor request sends the unit price and leaves out the commission.
			req.RewardValue = (ItemCount * PriceValue);
			req.CommissionValue = CommissionValue;
			req.PriceType = Ref_PriceType.GOLD;

			yield return RsNetwork.Get.Request<RES_REQUEST_SIGNUP>(req, Res_RequestSignup);
		}

		// Runs after either branch's request finishes, so the wait window always closes here.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	/// <summary>
	/// Valrinor signup result. On success it syncs money, adds the new request locally and switches
	/// from the select UI to the info window for that request.
	/// </summary>
	private static eCommonResponse OnRes_RegisterUserPlayerRequest_Valrinor(Ref_CmdResult cmdResult, RegisterUserPlayerRequestRes data, System.EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
	{
		switch (cmdResult)
		{
			case Ref_CmdResult.SUCCESS:
				// On Valrinor the server returns the full money balance, which replaces the local
				// value. The legacy path instead deducts res.PriceValue locally.
				RsGlobalUserMgr.Get.MyData.Profile.SetByDB(data.money);

				// The CDRequestItem returned by AddValrinorMyRequest is wrapped as slot data, so
				// the info window shows the stored entry rather than the raw server object.
				CDRequestItem AddRequest = CDRequest.Get.AddValrinorMyRequest(data.playerRequest);
				RsUILayoutRequestUserSlot.RequestUserSlotData UserData = new RsUILayoutRequestUserSlot.RequestUserSlotData(AddRequest);

				// Request_Select mode is ended before the info window is filled.
				// IsOpenRequestInfoWindow marks the main window as needing the info view.
				RsUIMode.End(eRsUIMode.Request_Select, RsUIMode.eOption.useWindowTask);
				RsUIMode.WindowRequestInfo.SetRequestInfoByUser(UserData);
				RsUIMode.WindowRequestMain.IsOpenRequestInfoWindow = true;
				RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
				break;
			default:
				return eCommonResponse.NextExecute;
		}

		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Legacy signup result. Network failures return PassThrough with no changes, and other errors
	/// return NextExecute.
	/// </summary>
	public static eCommonResponse Res_RequestSignup(Ref_CmdResult cmdResult, RES_REQUEST_SIGNUP res, System.EventArgs args)
	{
		switch (cmdResult)
		{
			case Ref_CmdResult.SERVER_CONNECT_FAILED:
			case Ref_CmdResult.SERVER_TIMEOUT:
			case Ref_CmdResult.CONNECT_ERROR:
				return eCommonResponse.PassThrough;
			case Ref_CmdResult.SUCCESS:
				break;
			default:
				return eCommonResponse.NextExecute;
		}

		// Deducts the posting cost from the local profile, using the price type and value the
		// server echoes back, before the request is added to the list.
		RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(res.PriceType, res.PriceValue, false);

		CDRequestItem AddRequest = CDRequest.Get.AddRequestItem(res.AddRequestItem, null);
		RsUILayoutRequestUserSlot.RequestUserSlotData UserData = new RsUILayoutRequestUserSlot.RequestUserSlotData(AddRequest);

		RsUIMode.End(eRsUIMode.Request_Select, RsUIMode.eOption.useWindowTask);
		RsUIMode.WindowRequestInfo.SetRequestInfoByUser(UserData);
		RsUIMode.WindowRequestMain.IsOpenRequestInfoWindow = true;

		return eCommonResponse.PassThrough;
	}
	#endregion

	#region 수락한 의뢰 완료
	/// <summary>
	/// Completes an accepted NPC or friend request on Valrinor. Friend requests from a blocked
	/// player skip the server and go straight to the "already done" path. On any other network
	/// kind, only the wait window is toggled.
	/// </summary>
	public static IEnumerator _Accept_ValrinorRequest(eRequestType RequestType, string UserPlayerRequestId, long UserNpcRequestId, string playerId)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			if (RequestType == eRequestType.Npc)
			{
				// The back button stays blocked while the completion request is in flight. The
				// callbacks unblock it on every non-success result. On SUCCESS they leave it
				// unchanged.
				RsUIBackButtonHandler.BlockExecuteBackButtonHandler = true;
				var req = new AccomplishUserNpcRequestReq();
				req.npcRequestId = UserNpcRequestId;
				yield return RsNetwork.Get.RequestValrinor<AccomplishUserNpcRequestRes>(req, OnRes_AccomplishUserNpcRequest_Valrinor, 0f, true, 0f, true, true);
			}
			else
			{
				if (CDFriend.Get.IsBlockerValrinorFriend(playerId) == true)
				{
					// 친구 요청이 차단 친구것 일 경우 서버 통신 하지 않고 바로 의뢰 리스트 출력
					IsAlreadyCompleteRequest = true;
				}
				else
				{
					RsUIBackButtonHandler.BlockExecuteBackButtonHandler = true;
					var req = new AccomplishUserPlayerRequestReq();
					req.requestId = UserPlayerRequestId;
					yield return RsNetwork.Get.RequestValrinor<AccomplishUserPlayerRequestRes>(req, OnRes_AccomplishUserPlayerRequestReq_Valrinor, 0f, true, 0f, true, true);
				}
			}

			// The flags are static and set inside the callbacks during the yield, so they are read
			// only after it. The reload goes through OnRes_GetMyRequests_Valrinor, which also
			// refreshes the board. Both flags are cleared at the end so the next call starts from
			// false.
			if (IsRefreshedGameData == true || IsAlreadyCompleteRequest == true)
			{
				var refreshreq = new GetMyRequestsReq();
				yield return RsNetwork.Get.RequestValrinor<GetMyRequestsRes>(refreshreq, OnRes_GetMyRequests_Valrinor, 0f, true, 0f, true, true);

				if (IsRefreshedGameData == true)
				{
					RsString.MsgBox(Ref_MessageBox.Request_Daily_Reset);
				}

				if (IsAlreadyCompleteRequest == true)
				{
					RsString.MsgBox(Ref_MessageBox.Request_Failed_Already_Done);
					RsUIMode.WindowRequestMain.UpdateByRequestAccept();
				}

				IsRefreshedGameData = false;
				IsAlreadyCompleteRequest = false;
			}
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	/// <summary>
	/// NPC completion result. REFRESHED_GAME_DATA only sets the flag, and the coroutine then
	/// reloads the list.
	/// </summary>
	private static eCommonResponse OnRes_AccomplishUserNpcRequest_Valrinor(Ref_CmdResult cmdResult, AccomplishUserNpcRequestRes data, System.EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
	{
		switch (cmdResult)
		{
			case Ref_CmdResult.REFRESHED_GAME_DATA:
				{
					RsUIBackButtonHandler.BlockExecuteBackButtonHandler = false;
					IsRefreshedGameData = true;
					return eCommonResponse.PassThrough;
				}
			case Ref_CmdResult.SUCCESS:
				break;
			default:
				{
					RsUIBackButtonHandler.BlockExecuteBackButtonHandler = false;
					return eCommonResponse.NextExecute;
				}
		}

		// GetAdjustValue is called while the profile still holds the old balance, before SetByDB
		// overwrites it, so the HUD effect is set up against the pre-reward money.
		CDHudDisplay.SettingBegin(RsGlobalUserMgr.Get.MyData.Profile.GetAdjustValue(data.money), true);

		RsGlobalUserMgr.Get.MyData.LevelInfo.SetByDB(data.userLevel, data.userExp);
		RsGlobalUserMgr.Get.MyData.Profile.SetByDB(data.money);
		RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(data.modifiedStackItems);
		// Dressroom changes are applied with the character's equipped items. Slot counts are
		// recalculated against the same equipment only after LateUpdateInfo.
		RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(data.modifiedDressroomItems, RsGlobalUserMgr.Get.MyData.Char.EquipItems);
		RsGlobalUserMgr.Get.MyData.GFInfo.SetByValrinor(data.modifiedNpcGfInfos);
		RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
		RsGlobalUserMgr.Get.MyData.Inventory.UpdateUniqueSlotCountInfo(RsGlobalUserMgr.Get.MyData.Char.EquipItems);

		// The completed NPC request is removed before the server's new NPC requests are added, and
		// null entries in the new list are skipped.
		if (data.completedNpcRequest != null)
		{
			CDRequest.Get.RemoveValrinorNpcRequest(data.completedNpcRequest.id);
		}

		if (data.newNpcRequests != null)
		{
			for (int i = 0; i < data.newNpcRequests.Count; i++)
			{
				UserNpcRequest wNpcRequest = data.newNpcRequests[i];
				if (wNpcRequest != null)
				{
					CDRequest.Get.AddValrinorNpcRequest(wNpcRequest);
				}
			}
		}

		RsUIMode.WindowRequestInfo.AfterValrinorNpcAcceptProcess(data.completedNpcRequest.requestDataId, data.sendPostReward);

		// Any level-up list is handed from subInfo to the info window and nulled on subInfo. The
		// client-side level-up field is always cleared, so only the Valrinor source is set after
		// this call.
		if (subInfo.levelUpInfos != null)
		{
			RsUIMode.WindowRequestInfo._resLevelUpInfo_Valrinor = subInfo.levelUpInfos;
			subInfo.levelUpInfos = null;
		}
		else
		{
			RsUIMode.WindowRequestInfo._resLevelUpInfo_Valrinor = null;
		}

		RsUIMode.WindowRequestInfo._resLevelUpInfo_Client = null;

		AddGoogleAchievement(Type_GoogleAchieveSteptype.REQUEST, 1);

		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Friend completion result. LEAVED_PLAYER and SOCIAL_ALREADY_COMPLETE_REQUEST both route to
	/// the "already done" reload, and REFRESHED_GAME_DATA routes to the daily-reset reload.
	/// </summary>
	private static eCommonResponse OnRes_AccomplishUserPlayerRequestReq_Valrinor(Ref_CmdResult cmdResult, AccomplishUserPlayerRequestRes data, System.EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
	{
		switch (cmdResult)
		{
			case Ref_CmdResult.REFRESHED_GAME_DATA:
				{
					RsUIBackButtonHandler.BlockExecuteBackButtonHandler = false;
					IsRefreshedGameData = true;
					return eCommonResponse.PassThrough;
				}
			case Ref_CmdResult.LEAVED_PLAYER:
				{
					RsUIBackButtonHandler.BlockExecuteBackButtonHandler = false;
					IsAlreadyCompleteRequest = true;
					return eCommonResponse.PassThrough;
				}
			// 이미 완료한 요청을 또 완료하려는 경우
			case Ref_CmdResult.SOCIAL_ALREADY_COMPLETE_REQUEST:
				{
					RsUIBackButtonHandler.BlockExecuteBackButtonHandler = false;
					IsAlreadyCompleteRequest = true;
					return eCommonResponse.PassThrough;
				}
			case Ref_CmdResult.SUCCESS:
				break;
			default:
				{
					RsUIBackButtonHandler.BlockExecuteBackButtonHandler = false;
					return eCommonResponse.NextExecute;
				}
		}

		// Only SUCCESS reaches this point, because every other case returns inside the switch.
		if (cmdResult == Ref_CmdResult.SUCCESS)
		{
			CDHudDisplay.SettingBegin(RsGlobalUserMgr.Get.MyData.Profile.GetAdjustValue(data.money), true);
			RsGlobalUserMgr.Get.MyData.Profile.SetByDB(data.money);
			RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(data.modifiedStackItems);
			RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(data.modifiedDressroomItems, RsGlobalUserMgr.Get.MyData.Char.EquipItems);
			RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
			RsGlobalUserMgr.Get.MyData.Inventory.UpdateUniqueSlotCountInfo(RsGlobalUserMgr.Get.MyData.Char.EquipItems);

			CDRequest.Get.RemoveValrinorFriendRequest(data.completedPlayerRequest != null ? data.completedPlayerRequest.id : string.Empty);

			if (data.newPlayerRequests != null)
			{
				for (int i = 0; i < data.newPlayerRequests.Count; i++)
				{
					UserPlayerRequest wPlayerRequest = data.newPlayerRequests[i];
					if (wPlayerRequest != null)
					{
						CDRequest.Get.AddValrinorFriendRequest(wPlayerRequest, eRequestPlaceType.Room);
					}
				}
			}

			// The completed request is also removed from the visited friend's data, if any is
			// loaded, so both views match.
			if (RsGlobalUserMgr.Get.FriendData != null)
			{
				RsGlobalUserMgr.Get.FriendData.RemoveValrinorFriendRequest(data.completedPlayerRequest);
			}
		}

		// Runs after the inventory and request lists have been updated, so the info window's
		// follow-up sees the new state.
		RsUIMode.WindowRequestInfo.AfterValrinorFriendAcceptProcess(data.completedPlayerRequest);

		if (subInfo != null && subInfo.levelUpInfos != null)
		{
			RsUIMode.WindowRequestInfo._resLevelUpInfo_Valrinor = subInfo.levelUpInfos;
			subInfo.levelUpInfos = null;
		}
		else
		{
			RsUIMode.WindowRequestInfo._resLevelUpInfo_Valrinor = null;
		}

		RsUIMode.WindowRequestInfo._resLevelUpInfo_Client = null;

		AddGoogleAchievement(Type_GoogleAchieveSteptype.REQUEST, 1);

		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Legacy completion request. While visiting a friend's home, the friend's user id is attached
	/// so the server can resolve a request that belongs to that friend.
	/// </summary>
	public static IEnumerator _Accept_Request(eRequestType RequestType, long RequestUniqueKey)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		REQ_REQUEST_ACCEPT req = new REQ_REQUEST_ACCEPT();
		req.RequestType = RequestType;
		req.RequestUniqueKey = RequestUniqueKey;
		if (ObjectManager.instance.isFriendHome == true && RsGlobalUserMgr.Get.FriendData != null)
		{
			req.Friend_UserId = RsGlobalUserMgr.Get.FriendData.Friend_UserId;
		}

		yield return RsNetwork.Get.Request<RES_REQUEST_ACCEPT>(req, Res_RequestAccept);
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	/// <summary>
	/// Legacy completion result. Player data is updated and the finished entry is swapped for the
	/// server's replacement before any UI runs.
	/// </summary>
	public static eCommonResponse Res_RequestAccept(Ref_CmdResult cmdResult, RES_REQUEST_ACCEPT res, System.EventArgs args)
	{
		switch (cmdResult)
		{
			case Ref_CmdResult.SERVER_CONNECT_FAILED:
			case Ref_CmdResult.SERVER_TIMEOUT:
			case Ref_CmdResult.CONNECT_ERROR:
				return eCommonResponse.PassThrough;
			case Ref_CmdResult.SUCCESS:
				break;
			default:
				return eCommonResponse.NextExecute;
		}

		RsGlobalUserMgr.Get.MyData.UpdateByRequestAccept(res);
		CDRequest.Get.RemoveRequestItem(res.Remove_RequestType, res.Remove_RequestUniqueKey);
		CDRequest.Get.AddNewRequestItem(res.AddRequestItem, res.AddFriendInfo);

		if (RsGlobalUserMgr.Get.FriendData != null)
		{
			RsGlobalUserMgr.Get.FriendData.RemoveRequestItem(res.Remove_RequestUniqueKey);
		}

		// When the server reports the request already done, only the message and the board update
		// run. The info-window follow-up and level-up handling are skipped.
		if (res.IsAlreadyDone == true)
		{
			RsString.MsgBox(Ref_MessageBox.Request_Failed_Already_Done);
			RsUIMode.WindowRequestMain.UpdateByRequestAccept();
		}
		else
		{
			RsUIMode.WindowRequestInfo.AfterAcceptProcess(res.Remove_RequestDataId, res.InventoryModifiedInfo.IsAddPost);

			if (res.LevelUpInfo != null && res.LevelUpInfo.IsLevelUp == true)
			{
				// The level-up data is copied for the client, and the response field is cleared so
				// it is not used again. The Valrinor level-up field is reset so only one source is
				// set.
				RsUIMode.WindowRequestInfo._resLevelUpInfo_Client = new ResLevelUpInfo(res.LevelUpInfo);
				res.LevelUpInfo = null;
			}
			else
			{
				RsUIMode.WindowRequestInfo._resLevelUpInfo_Client = null;
			}

			RsUIMode.WindowRequestInfo._resLevelUpInfo_Valrinor = null;
		}

		return eCommonResponse.PassThrough;

	}
	#endregion

	#region 의뢰 포기하기 (Valrinor)
	/// <summary>
	/// Gives up an NPC or friend request, or cancels the user's own request (Me). It uses the same
	/// deferred reload as the accept path. Request types other than these three send nothing. On
	/// non-Valrinor networks, only the wait window is toggled.
	/// </summary>
	public static IEnumerator _GiveUp_ValrinorRequest(eRequestType RequestType, string UserPlayerRequestId, long UserNpcRequestId)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			if (RequestType == eRequestType.Npc)
			{
				var req = new GiveUpUserNpcRequestReq();
				req.npcRequestId = UserNpcRequestId;
				yield return RsNetwork.Get.RequestValrinor<GiveUpUserNpcRequestRes>(req, OnRes_GiveUpUserNpcRequest_Valrinor, 0f, true, 0f, true, true);
			}
			else if (RequestType == eRequestType.Friend)
			{
				var req = new GiveUpUserPlayerRequestReq();
				req.requestId = UserPlayerRequestId;
				yield return RsNetwork.Get.RequestValrinor<GiveUpUserPlayerRequestRes>(req, OnRes_GiveUpUserPlayerRequest_Valrinor, 0f, true, 0f, true, true);
			}
			else if (RequestType == eRequestType.Me)
			{
				// The id is stored before the cancel call, for use by
				// OnRes_CancelUserPlayerRequest_Valrinor.
				CurrentUserRequestId = UserPlayerRequestId;

				var req = new CancelUserPlayerRequestReq();
				req.requestId = UserPlayerRequestId;
				yield return RsNetwork.Get.RequestValrinor<CancelUserPlayerRequestRes>(req, OnRes_CancelUserPlayerRequest_Valrinor, 0f, true, 0f, true, true);
			}
			// Same deferred refresh as in _Accept_ValrinorRequest; only the give-up handlers set
			// the flags here.
			if (IsRefreshedGameData == true || IsAlreadyCompleteRequest == true)
			{
				var refreshreq = new GetMyRequestsReq();
				yield return RsNetwork.Get.RequestValrinor<GetMyRequestsRes>(refreshreq, OnRes_GetMyRequests_Valrinor, 0f, true, 0f, true, true);

				if (IsRefreshedGameData == true)
				{
					RsString.MsgBox(Ref_MessageBox.Request_Daily_Reset);
				}

				if (IsAlreadyCompleteRequest == true)
				{
					RsString.MsgBox(Ref_MessageBox.Request_Failed_Already_Done);
					RsUIMode.WindowRequestMain.UpdateByRequestAccept();
				}

				IsRefreshedGameData = false;
				IsAlreadyCompleteRequest = false;
			}
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	/// <summary>
	/// NPC give-up result. REFRESHED_GAME_DATA only sets the flag. Unlike the accept handlers, it
	/// does not touch the back-button block.
	/// </summary>
	private static eCommonResponse OnRes_GiveUpUserNpcRequest_Valrinor(Ref_CmdResult cmdResult, GiveUpUserNpcRequestRes data, System.EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
	{
		switch (cmdResult)
		{
			case Ref_CmdResult.REFRESHED_GAME_DATA:
				{
					IsRefreshedGameData = true;
					return eCommonResponse.PassThrough;
				}
			case Ref_CmdResult.SUCCESS:
				break;
			default:
				return eCommonResponse.NextExecute;
		}

		// The local entry is removed and the server's returned copy is added back under the same
		// id, so the board shows the server's post-abandon state instead of deleting the request.
		if (data.abandonedNpcRequest != null)
		{
			CDRequest.Get.RemoveValrinorNpcRequest(data.abandonedNpcRequest.id);
			CDRequest.Get.AddValrinorNpcRequest(data.abandonedNpcRequest);

			RsUIMode.WindowRequestMain.UpdateByRequestAccept();
		}

		RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Friend give-up result. An already-completed request sets IsAlreadyCompleteRequest so the
	/// coroutine reloads the list and shows the "already done" message.
	/// </summary>
	private static eCommonResponse OnRes_GiveUpUserPlayerRequest_Valrinor(Ref_CmdResult cmdResult, GiveUpUserPlayerRequestRes data, System.EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
	{
		switch (cmdResult)
		{
			case Ref_CmdResult.REFRESHED_GAME_DATA:
				{
					IsRefreshedGameData = true;
					return eCommonResponse.PassThrough;
				}
			case Ref_CmdResult.SOCIAL_ALREADY_COMPLETE_REQUEST:
				{
					IsAlreadyCompleteRequest = true;
					return eCommonResponse.PassThrough;
				}
			case Ref_CmdResult.SUCCESS:
				break;
			default:
				return eCommonResponse.NextExecute;
		}

		// As with NPCs, the abandoned friend request is replaced by the server's copy, tagged with
		// the Room place type, and then the board is refreshed.
		if (data.abandonedPlayerRequest != null)
		{
			CDRequest.Get.RemoveValrinorFriendRequest(data.abandonedPlayerRequest.id);
			CDRequest.Get.AddValrinorFriendRequest(data.abandonedPlayerRequest, eRequestPlaceType.Room);

			RsUIMode.WindowRequestMain.UpdateByRequestAccept();
		}

		RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

		return eCommonResponse.PassThrough;
	}
	#endregion
}
