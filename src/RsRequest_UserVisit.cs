/*
 * Handles visiting another user's home and the actions taken there. The visit responses store the
 * friend's data in the global user manager and queue field-setup tasks behind a loading window.
 * The history requests fetch visitor lists into profile or room windows, and the heart and food
 * requests send one call per field object and apply the rewards. Each flow has a Valrinor path and
 * a Client path with their own request and response types, chosen by RsNetwork.Kind. Heart and
 * food flows share RsRequest state: the set of in-flight request unique keys, Harvest_Heart_Lock,
 * Heart_Or_Food_Req_Count, and display-result info stored by a response handler under a
 * field-object id and later played by the coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;


/// <summary>
/// 유저방문 방문
/// </summary>
public static partial class RsRequest
{
	/// <summary>
	/// Connection failures and timeouts return PassThrough with no message, and a left player gets
	/// the cannot-visit box; any other non-success code returns NextExecute. On success the friend
	/// data and visit greeting are stored first, because the field read next comes from
	/// FriendData.Home.
	/// </summary>
	[Log (LogAttribute.eMask.Request)]
	#region Valrinor
	
	public static eCommonResponse Res_UserVisit_Valrinor (Ref_CmdResult cmdResult, VisitToOtherHomeRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if ((cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED)
			|| (cmdResult == Ref_CmdResult.SERVER_TIMEOUT)
			|| (cmdResult == Ref_CmdResult.CONNECT_ERROR)) return eCommonResponse.PassThrough;

		if (cmdResult == Ref_CmdResult.LEAVED_PLAYER)
		{
			RsString.MsgBox (Ref_MessageBox.Friend_Cannot_Visit, null);
			return eCommonResponse.PassThrough;
		}

		if (cmdResult != Ref_CmdResult.SUCCESS) return eCommonResponse.NextExecute;

		RsGlobalUserMgr.Get.FriendData.SetByDB (res);
		RsGlobalUserMgr.Get.MyData.Greeting.SetVisitMessage (res);

		CDField field = RsGlobalUserMgr.Get.FriendData.Home.CurrentField;
		// Without a current field nothing is loaded: a critical exception is logged and the
		// cannot-visit box is shown, and the handler still returns PassThrough.
		if (field != null)
		{
			List<RsTask_Base> loadTask = new List<RsTask_Base> ();
			// The enumerator becomes the only load task and is handed to the main loading window,
			// which shows a random tip while it runs.
			loadTask.Add (new RsTask_Enumerator (_Loading_UserVisit_Valrinor (res, field), 100, 10000));
			RsUIGlobalCommon.Get.Loading (eRsSceneType.None, eRsLoadingOption.MainLoadingWindow | eRsLoadingOption.Tip_Random, null, loadTask);
		}
		else
		{
			RsDebug.Fabric_Critical_Exception ("RsRequest._Loading_UserVisit_Valrinor [ currentField is null ]");
			RsString.MsgBox (Ref_MessageBox.Friend_Cannot_Visit, null);
		}

		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Switches the UI to friend-home mode and clears pending request keys and stored display
	/// results, so keys from the previous field no longer block taps here. It then sets the field
	/// type and queues the setup tasks. All work happens before the single yield, so the enumerator
	/// finishes after one step.
	/// </summary>
	static public IEnumerator _Loading_UserVisit_Valrinor (VisitToOtherHomeRes res, CDField field)
	{
		RsUIMode.Init (eRsUIMode.Friend_home);
		RsUIMode.WindowFriendRoomTop.UserVisit (res);
		RsUIPanelFieldBalloon.Get.RemoveBalloon (Ref_BalloonIconType.FRIENDHEART);

		ClearRequestUniqueKey ();
		ClearDisplayResultInfo ();

		ObjectManager.instance.CurFieldType = FieldType.FriendHome;

		// Same flag set as the Client path. The NPC check below can add IsNpcFriendVisit, when
		// res.info.npc is true.
		eRsSettingFieldOption FieldOption = eRsSettingFieldOption.CharIsShow |
											eRsSettingFieldOption.CharIsFirstSet |
											eRsSettingFieldOption.UsePrevCoord |
											eRsSettingFieldOption.FriendVisit |
											eRsSettingFieldOption.DynamicIsFirstSet |
											eRsSettingFieldOption.CallGC |
											eRsSettingFieldOption.DestroyAllCommonMesh | 
											eRsSettingFieldOption.DestoryAllDespawned;

		if (res != null && res.info != null && res.info.npc == true) {
			// NPC가 이름과 대사를 등록한 방문의 경우 따로 처리해준다.
			// NPC 방문용 처리옵션 추가
			FieldOption = FieldOption | eRsSettingFieldOption.IsNpcFriendVisit;
		}

		//친구집 입장 완료
		RsTask.Get.AddTaskAtNext (new RsTask_SettingFieldEnviroment (field, false, FieldOption)); // 4. 배경 설치
		// The trailing step numbers run 4, 3, 2 in the order these calls are made, so the task
		// order follows from AddTaskAtNext's placement. Reordering the calls changes which setup
		// runs first.
		RsTask.Get.AddTaskAtNext (new RsTask_SettingField (field, FieldOption)); // 3. 정원 동적 객체 설치
		RsTask.Get.AddTaskAtNext (new RsTask_SettingFriendSummonNPC (field)); //2. 카드 보정치 설치
		if (ObjectManager.instance != null)
		{
			ObjectManager.instance.CurrentViewMode = ViewModeType.NORMAL;
			RsTask.Get.AddTaskAtNext (new RsTask_SetLastViewmode ());
			// Camera init runs only inside the ObjectManager check, after the view mode is reset
			// to NORMAL.
			CameraCtrl.instance.init ();
		}
		ZenteDex.GameContext.CDRequest.Get.ChangeAnimObject ();
		RsTask.Get.AddTaskAtNext (new RsTask_Enumerator (RsPetManager.Get.initFriendHome ()));

		// When VisitOpenGuestBook is set and guest-book mode begins, the book switches to the
		// friend's user id. The write-window task goes in with AddTaskAtLast, not AddTaskAtNext
		// like the setup tasks.
		if (VisitOpenGuestBook == true)
		{
			if (RsUIMode.Begin (eRsUIMode.Friend_Guestbook, RsUIMode.eOption.useWindowTask) == true)
			{
				RsUIMode.WindowGuestBookMain.ChangeGuestBook (RsGlobalUserMgr.Get.FriendData.Profile.UserID);
				RsTask.Get.AddTaskAtLast (new RsTask_OpenFriendGuestbookWrite ());
			}
		}
		yield return null;
	}
	
	/// <summary>
	/// Yields true once and ends.
	/// </summary>
	static IEnumerator _Loading_UserVisit_End ()
	{
		yield return true;
	}
	
	/// <summary>
	/// Fills the friend guest-book write window with the friend's id and nickname, then waits until
	/// the end of the frame.
	/// </summary>
	static IEnumerator OpenGuestBookWrite ()
	{
		RsUIMode.WindowGuestBookFriendWrite.InitByFriendId (RsGlobalUserMgr.Get.FriendData.Profile.UserID, RsGlobalUserMgr.Get.FriendData.Profile.NickName);
		yield return new WaitForEndOfFrame ();
	}
	
	
	#endregion

	#region Client

	/// <summary>
	/// Same result checks as the Valrinor handler. Here the friend data is not stored before
	/// loading; the loading enumerator does that, and the window shows a priority tip instead of a
	/// random one.
	/// </summary>
	public static eCommonResponse Res_UserVisit_Client (Ref_CmdResult cmdResult, RES_VISIT_USER res, EventArgs args)
	{
		if ((cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED)
			|| (cmdResult == Ref_CmdResult.SERVER_TIMEOUT)
			|| (cmdResult == Ref_CmdResult.CONNECT_ERROR)) return eCommonResponse.PassThrough;

		if (cmdResult == Ref_CmdResult.LEAVED_PLAYER)
		{
			RsString.MsgBox (Ref_MessageBox.Friend_Cannot_Visit, null);
			return eCommonResponse.PassThrough;
		}

		if (cmdResult != Ref_CmdResult.SUCCESS) return eCommonResponse.NextExecute;

		List<RsTask_Base> loadTask = new List<RsTask_Base> ();
		loadTask.Add (new RsTask_Enumerator (_Loading_UserVisit_Client (res), 100, 10000));
		RsUIGlobalCommon.Get.Loading (eRsSceneType.None, eRsLoadingOption.MainLoadingWindow | eRsLoadingOption.Tip_Priority, null, loadTask);

		return eCommonResponse.PassThrough;
	}

	static public IEnumerator _Loading_UserVisit_Client (RES_VISIT_USER res)
	{
		// The Client response carries the friend's profile, character, home, level and market as
		// separate parts, plus the visit friend info and friend requests.
		RsGlobalUserMgr.Get.FriendData.SetByDB (res.Profile, res.Char, res.Home, res.LevelInfo, res.Market);
		RsGlobalUserMgr.Get.FriendData.SetFriendRequest (res.VisitFriendInfo, res.FriendRequests);//친구리퀘스트

		CDField field = RsGlobalUserMgr.Get.FriendData.Home.CurrentField;

		RsUIPanelFieldBalloon.Get.RemoveBalloon (Ref_BalloonIconType.FRIENDHEART);
		ObjectManager.instance.CurFieldType = FieldType.MyHome;
        
		RsUIMode.WindowFriendRoomTop.UserVisit (res);
		eRsSettingFieldOption FieldOption = eRsSettingFieldOption.CharIsShow |
													eRsSettingFieldOption.CharIsFirstSet |
													eRsSettingFieldOption.UsePrevCoord |
													eRsSettingFieldOption.FriendVisit |
													eRsSettingFieldOption.DynamicIsFirstSet |
													eRsSettingFieldOption.CallGC |
													eRsSettingFieldOption.DestroyAllCommonMesh | 
													eRsSettingFieldOption.DestoryAllDespawned;
        
		// Unlike the Valrinor path, no NPC flag, summon-NPC task, camera init, pet setup or guest
		// book step is queued here.
		RsTask.Get.AddTaskAtNext (new RsTask_SettingFieldEnviroment (field, false, FieldOption)); // 4. 배경 설치
		RsTask.Get.AddTaskAtNext (new RsTask_SettingField (field, FieldOption)); // 3. 정원 동적 객체 설치
		
		if (ObjectManager.instance != null)
		{
			ObjectManager.instance.CurrentViewMode = ViewModeType.NORMAL;
			RsTask.Get.AddTaskAtNext (new RsTask_SetLastViewmode ());
		}
       
		yield return null;
	}

	#endregion

	#region History

	/// <summary>
	/// Asks for the current user's own visit history from offset, 50 entries by default. The
	/// Valrinor response hands data.historys to the profile window.
	/// </summary>
	public static IEnumerator _GetMyRoomVisitHistory (int offset, int limit = 50)
	{
		// The wait window is shown and hidden around the request; on non-Valrinor networks no request
		// is sent and the window is only toggled.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (eRsLock.CheckOnce, true);

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			GetVisitHistoryReq req = new GetVisitHistoryReq ();
			req.playerId = RsNetwork.Get.UserID;
			req.offset = offset;
			req.limit = limit;
			yield return RsNetwork.Get.RequestValrinor<GetVisitHistoryRes> (req, OnRes_GetMyRoomVisitHistory_Valrinor);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (eRsLock.CheckOnce, false);
	}

	private static eCommonResponse OnRes_GetMyRoomVisitHistory_Valrinor (Ref_CmdResult cmdResult, GetVisitHistoryRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS) return eCommonResponse.NextExecute;
        
        RsUIMode.WindowProfile.SetVisitFriendLayoutView (data.historys);
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Same request as the own-history one, but for the given player id. Results go to the friend
	/// profile window instead.
	/// </summary>
	public static IEnumerator _GetFriendRoomVisitHistory (string playerId, int offset, int limit = 50)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (eRsLock.CheckOnce, true);

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			GetVisitHistoryReq req = new GetVisitHistoryReq ();
			req.playerId = playerId;
			req.offset = offset;
			req.limit = limit;
			yield return RsNetwork.Get.RequestValrinor<GetVisitHistoryRes> (req, OnRes_GetFriendRoomVisitHistory_Valrinor);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (eRsLock.CheckOnce, false);
	}

	private static eCommonResponse OnRes_GetFriendRoomVisitHistory_Valrinor (Ref_CmdResult cmdResult, GetVisitHistoryRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS) return eCommonResponse.NextExecute;
        
        RsUIMode.WindowFriendProfile.SetVisitFriendLayoutView (data.historys);
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// The page size comes from the server constant TODAY_VISITOR_LOADING_COUNT rather than a
	/// parameter. Results go to the friend room top window.
	/// </summary>
	public static IEnumerator _GetVisitHistoryReq (int offest)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (eRsLock.CheckOnce, true);

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			GetVisitHistoryReq req = new GetVisitHistoryReq ();
			req.playerId = RsNetwork.Get.UserID;
			req.offset = offest;
			req.limit = RsServerConstants.Get.TODAY_VISITOR_LOADING_COUNT;
			
			yield return RsNetwork.Get.RequestValrinor<GetVisitHistoryRes> (req, OnRes_GetVisitHistory_Valrinor);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (eRsLock.CheckOnce, false);
	}

	private static eCommonResponse OnRes_GetVisitHistory_Valrinor (Ref_CmdResult cmdResult, GetVisitHistoryRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS) return eCommonResponse.NextExecute;

		RsUIMode.WindowFriendRoomTop.Res_GetVisitHistory_Valrinor (data.historys);
		return eCommonResponse.PassThrough;
	}

	#endregion


	#region Get Heart

	/// <summary>
	/// Returns false without a request if the user-visit or heart lock is set, contextData is null,
	/// CDVisitInfo says the object cannot be acquired, or its key is already in flight. When the
	/// balloon panel exists, a missing heart balloon also returns false. The key is registered
	/// before the coroutine starts, so a second tap on the same object returns false while the
	/// first request is pending.
	/// </summary>
	public static bool Do_Visiting_Heart (RsPlacementObject placementObject)
	{
		if (RsRequest.User_Visit_Lock == true) return false;
		if (RsRequest.Harvest_Heart_Lock == true) return false;
		CDFieldObject cd = placementObject.contextData;
		if (cd != null)
		{
			if (CDVisitInfo.Get.IsAcquireObject (cd.FieldObject_UniqueKey) == false) return false;
			if (IsHaveRequestUniqueKey (cd.FieldObject_UniqueKey) == false)
			{
				if (RsUIPanelFieldBalloon.Get != null)
				{
					RsUIFieldBalloonInfo balloonInfo = RsUIPanelFieldBalloon.Get.GetBalloonInfo (Ref_BalloonIconType.FRIENDHEART, placementObject.contextData.FieldObject_ClientKey);
					if (balloonInfo == null) return false;	
					RsUIPanelFieldBalloon.Get.CloseBalloon (balloonInfo);
				}
				
				AddRequestUniqueKey (cd.FieldObject_UniqueKey);
				RsPlatformMgr.Get.Write_SummaryLog (RsPlatformMgr.eSummaryLog.visitAction_getHeart, null);
				RsTask.StartCoroutine (_HeartAcquire_One (placementObject, cd.CurrentFarm, cd.FieldObject_UniqueKey, 0));
				return true;
			}
		}
		return false;
	}



	/// <summary>
	/// Exits before touching the lock or counter when the object or its data is null, so the
	/// counter stays balanced. Otherwise it holds Harvest_Heart_Lock for the length of the network
	/// request.
	/// </summary>
	public static IEnumerator _HeartAcquire_One (RsPlacementObject placementObject, CDFarm cdFarm, long fieldObjectUniqueKey, long collectFarmUniqueKey)
	{
		if ((placementObject == null) || (placementObject.contextData == null)) yield break;
		Harvest_Heart_Lock = true;
		++Heart_Or_Food_Req_Count;

		cdFarm.CurrentStatus = CDFarm.eStatus.HarvestByClientStart;
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (eRsLock._HeartAcquire_One, true);

		// The +1 counts this pending acquisition. With a per-friend limit of 5 and 4 already
		// acquired, 4+1 >= 5 closes every friend heart balloon; with 2 acquired only this object's
		// balloon closes.
		if ((CDVisitInfo.Get.GetAcquireObjectCount () + 1) >= RsServerConstants.Get.DAILY_HEART_BALLOON_MAX_PER_FRIEND)
		{
			RsUIPanelFieldBalloon.Get.CloseBalloonAll (Ref_BalloonIconType.FRIENDHEART);
		}
		else
		{
			RsUIPanelFieldBalloon.Get.CloseBalloon (	Ref_BalloonIconType.FRIENDHEART	,	placementObject.contextData.FieldObject_ClientKey);
		}

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			HarvestHeartReq req = new HarvestHeartReq ();
			req.ownerId = CDVisitInfo.Get.UserID;
			req.fieldObjectId = fieldObjectUniqueKey;
			yield return RsNetwork.Get.RequestValrinor<HarvestHeartRes> (req, Res_Friend_HeartAcquire_Valrinor);
		}
		else
		{
			var req = new REQ_VISIT_HEART_ACQUIRE ();
			req.FriendID = CDVisitInfo.Get.UserID;
			req.FieldObject_UniqueKey = fieldObjectUniqueKey;
			yield return RsNetwork.Get.Request<RES_VISIT_HEART_ACQUIRE> (req, Res_Friend_HeartAcquire_Client);
		}
		// The lock and wait window are released after the request returns, whatever its result.
		// That happens before the animation wait, so new heart taps are accepted during it.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (eRsLock._HeartAcquire_One, false);
		Harvest_Heart_Lock = false;
		placementObject.SetAniState (eRsPlacementAnimState.Char_Farming_Select, true, RsSkelAnimControl.ePlayType.AutoSetting);

		// The wait used is 0.8 seconds, taken before the result display so the selection animation
		// plays first.
		float duration = placementObject.GetAniDuration (eRsPlacementAnimState.Char_Farming_Select); duration = 0.8f;
		if (duration > 0.0f) yield return new WaitForSeconds (duration);

		// Plays the display result that the response handler stored under this object's unique
		// key.
		PlayDisplayResultIno (placementObject.FieldObject_UniqueKey, true, placementObject.GridCenterPosition);
		
		--Heart_Or_Food_Req_Count;
		yield return null;
	}

	/// <summary>
	/// A left player on a friend's home gets a blocked-visit box whose right button returns to the
	/// user's own room. MAX_COUNT_OVER and FRIEND_NO_MORE_HEART both show the no-more-hearts box.
	/// </summary>
	public static eCommonResponse Res_Friend_HeartAcquire_Valrinor (Ref_CmdResult cmdResult, HarvestHeartRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if ((cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED)
		|| (cmdResult == Ref_CmdResult.SERVER_TIMEOUT)
		|| (cmdResult == Ref_CmdResult.CONNECT_ERROR)) return eCommonResponse.PassThrough;

		if (cmdResult == Ref_CmdResult.LEAVED_PLAYER)
		{
			if (ObjectManager.instance.isFriendHome == true)
			{
				RsString.MsgBox (Ref_MessageBox.Blocked_User_Visit_Failed, (msgBox, result) =>
				{
					if (result == Type_MessageBoxResult.RIGHT)
					{
						RsUIMode.WindowFriendRoomTop.OnMyRoom ();
					}
				});
			}
			return eCommonResponse.PassThrough;
		}

		if ((cmdResult == Ref_CmdResult.MAX_COUNT_OVER)
			|| (cmdResult == Ref_CmdResult.FRIEND_NO_MORE_HEART))
		{
			RsString.MsgBox (Ref_MessageBox.No_More_Get_Heart);
			return eCommonResponse.PassThrough;
		}

		if (cmdResult != Ref_CmdResult.SUCCESS) return eCommonResponse.NextExecute;

		// The reward is stored under friendFieldObjectId for _HeartAcquire_One to play after its
		// wait.
		RsDisplayResultInfo info = new RsDisplayResultInfo ();
		info.SetReward (res);
		AddDisplayResultInfo (res.harvestHeartInfo.friendFieldObjectId, info);
		RsGlobalUserMgr.Get.MyData.Profile.TodayHeartCount = res.heartCountOnToday;// 하루에 받을 수 있는 하트 보상을 모두 받은 후에 풍선이 더뜨지 않도록
		if (RsGlobalUserMgr.Get.MyData.Profile.TodayHeartCount >= RsServerConstants.Get.DAILY_HEART_BALLOON_MAX_TOTAL)
		{
			RsUIPanelFieldBalloon.Get.CloseBalloonAll (Ref_BalloonIconType.FRIENDHEART);
		}
		RsGlobalUserMgr.Get.MyData.Profile.SetByDB (res.money);
		RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo (res.stackItemInventory);
		// The Valrinor path appends the one acquired object id, while the Client handler replaces
		// the whole list.
		CDVisitInfo.Get.AcquireObjectUniqueKeyList.Add (res.harvestHeartInfo.friendFieldObjectId);

		//친구집에 갔을 때만...
		if (ObjectManager.instance.CurFieldType == FieldType.FriendHome)
		{
			// The heart count display and IsShowHeartCount change only on a friend-home field.
			// Once the profile reports IsHeartMax, the heart count stops being shown.
			RsUIMode.WindowFriendRoomTop.UpdateTodayHeartCount (res.harvestHeartInfo, res.heartCountOnToday);

			if (RsGlobalUserMgr.Get.MyData.Profile.IsHeartMax == true)
			{
				CDVisitInfo.Get.IsShowHeartCount = false;
			}
		}

		AddGoogleAchievement (Type_GoogleAchieveSteptype.HEART, 1);

		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Connection failures pass through and other failures return NextExecute. On success the
	/// display result is stored under the response's unique key, and profile and inventory are
	/// updated.
	/// </summary>
	public static eCommonResponse Res_Friend_HeartAcquire_Client (Ref_CmdResult cmdResult, RES_VISIT_HEART_ACQUIRE res, EventArgs args)
	{
		if ((cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED)
			|| (cmdResult == Ref_CmdResult.SERVER_TIMEOUT)
			|| (cmdResult == Ref_CmdResult.CONNECT_ERROR)) return eCommonResponse.PassThrough;

		if (cmdResult != Ref_CmdResult.SUCCESS) return eCommonResponse.NextExecute;

		RsDisplayResultInfo info = new RsDisplayResultInfo ();
		info.SetReward (res);
		AddDisplayResultInfo (res.FieldObject_UniqueKey, info);

		RsGlobalUserMgr.Get.MyData.Profile.SetByDB (res.Profile);
		RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo (res.InventoryModifiedInfo, RsGlobalUserMgr.Get.MyData.PostBox, RsGlobalUserMgr.Get.MyData.Char.EquipItems);
		// The acquired list is replaced from the response only when bAcquireSuccess is true;
		// otherwise the previous list stays.
		if (res.bAcquireSuccess == true) CDVisitInfo.Get.AcquireObjectUniqueKeyList = res.AcquireObjectUniqueKeyList;

		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Returns false unless the visit is unlocked, the user is on a friend's home, the position
	/// check passes, the food is eatable and its key is not in flight. With a password list the
	/// balloon lookup is skipped. The icon type is kept in ResEatFood_BalloonIconType for use after
	/// the request, and the coroutine goes through RsTask.Get.Request.
	/// </summary>
	public static bool Do_Eat_Food (RsPlacementObject placementObject, Ref_BalloonIconType iconType, Boolean ignorePassword = false, List<int> foodPassword = null)
	{
		if (RsRequest.User_Visit_Lock == true) return false;
		if (ObjectManager.instance.isFriendHome == false) return false;
		if (ObjectManager.instance.CheckPositionCorrect (placementObject, RsObjectType.MAX) == false) return false;

		CDFieldObject cd = placementObject.contextData;
		if (cd != null)
		{
			if (CDVisitInfo.Get.IsCanEatFoodObject (cd.FieldObject_UniqueKey) == false) return false;
			if (IsHaveRequestUniqueKey (cd.FieldObject_UniqueKey) == false)
			{
				AddRequestUniqueKey (cd.FieldObject_UniqueKey);

				if (foodPassword == null)
				{
					if (RsUIPanelFieldBalloon.Get != null)
					{
						RsUIFieldBalloonInfo balloonInfo = RsUIPanelFieldBalloon.Get.GetBalloonInfo (iconType, placementObject.contextData.FieldObject_ClientKey);
						if (balloonInfo == null) return false;
						RsUIPanelFieldBalloon.Get.CloseBalloon (balloonInfo);
					}
				}
				ResEatFood_BalloonIconType = iconType;
				RsTask.Get.Request (_Eat_Food (placementObject, cd.FieldObject_UniqueKey, ignorePassword, foodPassword), false);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Moves the room character to the food and shows the wait window. Without a password it closes
	/// the cash-food or normal food balloon, according to the item's CashFood flag.
	/// </summary>
	public static IEnumerator _Eat_Food (	RsPlacementObject placementObject, long fieldObjectUniqueKey, Boolean ignorePassword,
	                                           List<int> foodPassword = null)
	{
		if ((placementObject == null) || (placementObject.contextData == null)) yield break;
		++Heart_Or_Food_Req_Count;

		RsObjectHandler.UniqueRoomCharHandler.MoveToFieldObject (placementObject, true);

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (eRsLock._Eat_Food, true);
		
		RsObjectHandler.UniqueRoomCharHandler.MoveToFieldObject (placementObject, true);
		long foodObjectClientKey = placementObject.contextData.FieldObject_ClientKey;

		if (foodPassword == null)
		{
			if (placementObject.contextData.ItemData != null && placementObject.contextData.ItemData.CashFood == true)
			{
				RsUIPanelFieldBalloon.Get.CloseBalloon (Ref_BalloonIconType.FRIENDCASHFOOD, foodObjectClientKey);
			}
			else
			{
				RsUIPanelFieldBalloon.Get.CloseBalloon (Ref_BalloonIconType.FRIENDFOOD, foodObjectClientKey);
			}
		}

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			RsPlatformMgr.Get.Write_SummaryLog (RsPlatformMgr.eSummaryLog.visitAction_eatFood, null);

			EatFoodReq req = new EatFoodReq ();
			// The unique and client keys are copied to shared fields before the request, so they
			// are available when the response arrives.
			ResEatFood_FieldObject_UniqueKey = placementObject.contextData.FieldObject_UniqueKey;
			ResEatFood_FieldObject_ClientKey = placementObject.contextData.FieldObject_ClientKey;
			req.fieldObjectId = placementObject.contextData.FieldObject_UniqueKey;
			req.ownerId = CDVisitInfo.Get.UserID;
			req.password = foodPassword;
			req.ignorePassword = ignorePassword;

			yield return RsNetwork.Get.RequestValrinor<EatFoodRes> (req, Res_EatFood_Valrinor);
		}
		else
		{
			REQ_EATFOOD req = new REQ_EATFOOD ();
			ResEatFood_FieldObject_UniqueKey = placementObject.contextData.FieldObject_UniqueKey;
			ResEatFood_FieldObject_ClientKey = placementObject.contextData.FieldObject_ClientKey;
			req.FieldObject_UniqueKey = placementObject.contextData.FieldObject_UniqueKey;
			req.OwnerId = CDVisitInfo.Get.UserID;
			
			yield return RsNetwork.Get.Request<RES_EATFOOD> (req, Res_EatFood_Client);
		}

		// The count is checked after the response. At the daily per-friend food limit both normal
		// and cash food balloons close for all objects.
		if (CDVisitInfo.Get.EatFoodCount () >= RsServerConstants.Get.DAILY_FOOD_BALLOON_MAX_PER_FRIEND)
		{
			RsUIPanelFieldBalloon.Get.CloseBalloonAll (Ref_BalloonIconType.FRIENDFOOD);
			RsUIPanelFieldBalloon.Get.CloseBalloonAll (Ref_BalloonIconType.FRIENDCASHFOOD);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (eRsLock._Eat_Food, false);
        
		// The eat animation plays only when PlayDisplayResultIno returns true for this object's
		// key.
		if(PlayDisplayResultIno (placementObject.FieldObject_UniqueKey, true, placementObject.GridCenterPosition))
		{
			placementObject.SetAniState (eRsPlacementAnimState.Char_Eat_Food, true, RsSkelAnimControl.ePlayType.AutoSetting);
		}

		// Balances the increment at the start. An early exit on null data returns before either
		// change.
		--Heart_Or_Food_Req_Count;
		yield return null;
	}
	#endregion
}
