/*
 * Room-related requests for the static partial class RsRequest, covering buying, visiting,
 * leaving, swapping, upgrading, renaming, food locks and empty-plate clearing. Each public
 * coroutine checks its preconditions and then builds a request for whichever backend
 * RsNetwork.Kind selects: Valrinor, or the other protocol, which takes an extra 0.0f argument. It
 * yields on the network call, and a matching handler applies the result to user data, the field
 * and the UI. Visit and leave share the static flags bMyHomeFieldLoading and bRoomFieldLoading as
 * a guard. Upgrade and rename pass values between a coroutine and its handler through static
 * fields.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

/// <summary>
/// 방 관련 Request 들
/// </summary>
public static partial class RsRequest
{
	#region _Room_Buy

	/// <summary>
	/// Handles a Valrinor room purchase. On success it updates the user's data, tags the new room
	/// in the room list, refreshes the purchase info and opens the expand-result window, then
	/// returns PassThrough. Any other result returns NextExecute without touching local state.
	/// </summary>
	static eCommonResponse OnRes_RoomBuy_Valrinor(Ref_CmdResult cmdResult, BuyFieldRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
		if( cmdResult == Ref_CmdResult.SUCCESS )
		{
			RsGlobalUserMgr.Get.MyData.UpdateRoomBuy(res);

            // The new-room tag uses the field's unique key (fieldSeq), while the result window is
            // opened with the field id; the two are different identifiers.
            RsUIWindowRoomList.AddNewTag(res.field.fieldSeq);
			RsUIMode.WindowRoomList.RefreshBuyInfos();
			RsUIMode.WindowInventoryExpandResult.OpenRoom(res.fieldId);

			return eCommonResponse.PassThrough;
		}

		return eCommonResponse.NextExecute;
    }

    /// <summary>
    /// Same flow as the Valrinor buy handler, with the unique key and field id both read from
    /// res.m_dbRoomInfo.
    /// </summary>
    static eCommonResponse OnRes_RoomBuy_Client(Ref_CmdResult cmdResult, RES_ROOM_ADD res, EventArgs args)
    {
		if( cmdResult == Ref_CmdResult.SUCCESS )
		{
			RsGlobalUserMgr.Get.MyData.UpdateRoomBuy(res);

            RsUIWindowRoomList.AddNewTag(res.m_dbRoomInfo.Field_UniqueKey);
			RsUIMode.WindowRoomList.RefreshBuyInfos();
			RsUIMode.WindowInventoryExpandResult.OpenRoom(res.m_dbRoomInfo.Field_ID);

			return eCommonResponse.PassThrough;
		}

		return eCommonResponse.NextExecute;
    }

	#endregion



	#region Room_Visit

	// 방문신청 
    public static IEnumerator _Room_Visit(int roomField_UniqueKey)
    {
		// A visit is refused while either a visit or a leave is still loading, because both
		// rebuild the current field. Each flag that is set is reported through Fabric_Exception
		// before the coroutine exits.
		if (bMyHomeFieldLoading || bRoomFieldLoading)
        {
			if (bMyHomeFieldLoading)
				RsUtil.Fabric_Exception("RsRequest._Room_Visit", "bMyHomeFieldLoading = true");

			if (bRoomFieldLoading)
				RsUtil.Fabric_Exception("RsRequest._Room_Visit", "bRoomFieldLoading = true");

			yield break;
		}

		// The flag is raised before the remaining early exits, so each of those exits lowers it
		// again. Once a request is sent, it stays raised until a response handler fails,
		// _Loading_RoomVisit finds no field, or _Room_VisitEnd runs.
		bRoomFieldLoading = true;

		if( CDEditMode.Get.IsEditMode )
		{
			bRoomFieldLoading = false;
			yield break;
		}

    	// 현재 보는 중인 방일 경우에는 ㄴㄴ
		if ( ObjectManager.instance.CurFieldType == FieldType.MyHome )
		{
			// This only applies while the home field is shown: asking to visit the field already
			// being displayed is a no-op.
			CDField curField = RsGlobalUserMgr.Get.MyData.Home.CurrentField;
			if (curField.Field_UniqueKey == roomField_UniqueKey)
			{
				bRoomFieldLoading = false;				
				yield break;
			}
		}

        // Both branches send the same room unique key, as fieldSeq for Valrinor and as
        // m_RoomFieldUniqueKey for the other protocol.
        if( RsNetwork.Kind == eRsNetworkKind.Valrinor )
        {
			GetFieldObjectListReq req = new GetFieldObjectListReq();
            req.fieldSeq = roomField_UniqueKey;
			yield return RsNetwork.Get.RequestValrinor<GetFieldObjectListRes>( req, OnRes_RoomVisit_Valrinor );
        }
        else
        {
			REQ_ROOM_VISIT req = new REQ_ROOM_VISIT();
			req.m_RoomFieldUniqueKey = roomField_UniqueKey;
			yield return RsNetwork.Get.Request<RES_ROOM_VISIT>(req, OnRes_RoomVisit_Client, 0.0f);
        }
    }

    /// <summary>
    /// On success it despawns all NPCs, stores the received field as the room to show, and opens
    /// the main loading window with _Loading_RoomVisit as an extra task (constructed with 100 and
    /// 10000). On failure it only lowers bRoomFieldLoading. Both paths return PassThrough.
    /// </summary>
    static eCommonResponse OnRes_RoomVisit_Valrinor(Ref_CmdResult cmdResult, GetFieldObjectListRes res, EventArgs args, Res_ValrinorSubInfo subi)
    {
        if (cmdResult == Ref_CmdResult.SUCCESS)
        {
			RsGlobalUserMgr.Get.DespawnEveryNPCs();

			RsGlobalUserMgr.Get.MyData.Home.SettingRoomField(res);

			List<RsTask_Base> addTasks = new List<RsTask_Base>();
			addTasks.Add(new RsTask_Enumerator(_Loading_RoomVisit(), 100, 10000));
			RsUIGlobalCommon.Get.Loading(eRsSceneType.None, eRsLoadingOption.MainLoadingWindow | eRsLoadingOption.Tip_Priority, null, addTasks);
			
			return eCommonResponse.PassThrough;
        }

		bRoomFieldLoading = false;

        return eCommonResponse.PassThrough;
    }

	/// <summary>
	/// Client-protocol twin of the Valrinor visit handler, with the same success and failure
	/// handling.
	/// </summary>
	static eCommonResponse OnRes_RoomVisit_Client(Ref_CmdResult cmdResult, RES_ROOM_VISIT res, EventArgs args)
    {
        if (cmdResult == Ref_CmdResult.SUCCESS)
        {
			RsGlobalUserMgr.Get.DespawnEveryNPCs();

			RsGlobalUserMgr.Get.MyData.Home.SettingRoomField(res);

			List<RsTask_Base> addTasks = new List<RsTask_Base>();
			addTasks.Add(new RsTask_Enumerator(_Loading_RoomVisit(), 100, 10000));
			RsUIGlobalCommon.Get.Loading(eRsSceneType.None, eRsLoadingOption.MainLoadingWindow | eRsLoadingOption.Tip_Priority, null, addTasks);
			
			return eCommonResponse.PassThrough;
        }

		bRoomFieldLoading = false;

    	return eCommonResponse.PassThrough;
    }

	/// <summary>
	/// Runs inside the loading window started by a visit handler. If a current field is set, it
	/// switches the UI to SubRoom_Edit_Menu, unloads materials, and marks and resets the field as a
	/// Room. It then queues the setup tasks; if there is no field, the flag is lowered here because
	/// no end task will be queued.
	/// </summary>
	static IEnumerator _Loading_RoomVisit()
    {
		CDField curF = RsGlobalUserMgr.Get.MyData.Home.CurrentField;
		if (curF != null)
		{
			RsUIMode.WindowRoomMenu.SetRoominfo();
			RsUIMode.Init(eRsUIMode.SubRoom_Edit_Menu);
			RsUIMode.Begin(eRsUIMode.SubRoom_Edit_Menu, RsUIMode.eOption.useWindowTask);

			RsTk2dMaterialMgr.Get.UnLoadProcess(false);

			// CurFieldType must be Room before _Room_VisitEnd runs, because Room_CameraInit
			// chooses its camera branch from this value.
			ObjectManager.instance.CurFieldType = FieldType.Room;
			ObjectManager.instance.ResetField();

			// The same option set is used when returning home in _Loading_RoomLeave, so both
			// transitions fully rebuild characters, dynamic objects and meshes.
			eRsSettingFieldOption sfo = eRsSettingFieldOption.CharIsShow | eRsSettingFieldOption.CharIsFirstSet | eRsSettingFieldOption.DynamicIsFirstSet | eRsSettingFieldOption.CallGC | eRsSettingFieldOption.DestroyAllCommonMesh | eRsSettingFieldOption.DestoryAllDespawned;
            // Environment, field, pets and the end task are queued in this order. _Room_VisitEnd
            // is the only queued step that lowers bRoomFieldLoading, so removing it would block
            // later visits and leaves.
            RsTask.Get.AddTaskAtNext(new RsTask_SettingFieldEnviroment(curF, false, sfo));
			RsTask.Get.AddTaskAtNext(new RsTask_SettingField(curF, sfo));
            RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(RsPetManager.Get.initMyHome()));
			RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(_Room_VisitEnd()));
		}
		else
		{
			bRoomFieldLoading = false;
		}

		yield return true;
    }

	/// <summary>
	/// Final visit step: sets up the camera for the room, then lowers the loading flag.
	/// </summary>
	static IEnumerator _Room_VisitEnd()
    {
		Room_CameraInit();
		bRoomFieldLoading = false;

		yield return true;
    }

	#endregion



	#region Room_Leave
	
	/// <summary>
	/// Returns to the home field without any network request: it applies the same guard as a visit,
	/// raises bMyHomeFieldLoading and exits if home is already shown. Otherwise it starts the
	/// loading window with _Loading_RoomLeave.
	/// </summary>
	public static IEnumerator _Room_Leave(long errorClientKey = 0)
    {
		if (bMyHomeFieldLoading || bRoomFieldLoading)
		{
			if (bMyHomeFieldLoading)
				RsUtil.Fabric_Exception("RsRequest._Room_Visit", "bMyHomeFieldLoading = true");

			if (bRoomFieldLoading)
				RsUtil.Fabric_Exception("RsRequest._Room_Visit", "bRoomFieldLoading = true");

			yield break;
		}

		bMyHomeFieldLoading = true;

		// 이미 마이홈이면!
        if (ObjectManager.instance.CurFieldType == FieldType.MyHome)
        {
			bMyHomeFieldLoading = false;
            yield break;
        }

		// A nonzero errorClientKey names a piece of furniture that _Room_LeaveEnd puts back into
		// edit mode after the home field is rebuilt; the default 0 means none.
		m_RoomLeaveErrorClientKey = errorClientKey;

		List<RsTask_Base> nextTasks = new List<RsTask_Base>();
		nextTasks.Add(new RsTask_Enumerator(_Loading_RoomLeave(), 100, 10000));
		RsUIGlobalCommon.Get.Loading(eRsSceneType.None, eRsLoadingOption.MainLoadingWindow | eRsLoadingOption.Tip_Priority, null, nextTasks);

		yield return true;
    }

	/// <summary>
	/// Despawns NPCs and makes the home's current field the active one, then rebuilds it. If there
	/// is no current field it lowers bMyHomeFieldLoading, since no end task is queued.
	/// </summary>
	static IEnumerator _Loading_RoomLeave()
    {
		RsGlobalUserMgr.Get.DespawnEveryNPCs();

		RsGlobalUserMgr.Get.MyData.Home.SettingCurrentField();
		CDField curField = RsGlobalUserMgr.Get.MyData.Home.CurrentField;
		if (curField != null)
		{
			// The friend avatar manager may not exist, so its check is skipped when GET is null.
			if (RsFriendAvatarManager.GET != null)
			{
				RsFriendAvatarManager.GET.CheckLastAvatars();
			}

			RsUIMode.Init(eRsUIMode.Room);
			RsUIMode.Begin(eRsUIMode.Room, RsUIMode.eOption.useWindowTask);

            RsTk2dMaterialMgr.Get.UnLoadProcess(false);

			// Marking the field as MyHome here makes Room_CameraInit take its home branch when
			// _Room_LeaveEnd runs.
			ObjectManager.instance.CurFieldType = FieldType.MyHome;
			ObjectManager.instance.ResetField();
			
			eRsSettingFieldOption sfo = eRsSettingFieldOption.CharIsShow | eRsSettingFieldOption.CharIsFirstSet | eRsSettingFieldOption.DynamicIsFirstSet | eRsSettingFieldOption.CallGC | eRsSettingFieldOption.DestroyAllCommonMesh | eRsSettingFieldOption.DestoryAllDespawned;
            RsTask.Get.AddTaskAtNext(new RsTask_SettingFieldEnviroment(curField, false, sfo));
			RsTask.Get.AddTaskAtNext(new RsTask_SettingField(curField, sfo));
            RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(RsPetManager.Get.initMyHome()));
            RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(_Room_LeaveEnd()));
		}
		else
		{
			bMyHomeFieldLoading = false;
		}

		yield return true;
    }

	/// <summary>
	/// Shared camera setup for both end tasks. It initialises the camera and either the room grid
	/// maker, when one exists, or the camera's own grid maker. It then configures the background
	/// camera by field type and refreshes decoration info and dynamic-object depth.
	/// </summary>
	static void Room_CameraInit()
    {
        CameraCtrl.instance.init();

        if (null != RsRoomGridMaker.instance)
        {
            RsRoomGridMaker.instance.init();
        }
		else
		{
			CameraCtrl.instance.initGridMaker();
		}
		
		if (ObjectManager.instance.CurFieldType == FieldType.MyHome)
		{
			RsRoomBgCameraCtrl.Get.SetMyhomeField();
		}
		else
		{
			if (null != RsObjectHandler.UniqueRoomCharHandler)
			{
				// The camera matrix is updated before FocusTargetInstant so the instant focus on
				// the room character is computed from the current camera state.
				CameraCtrl.instance.m_tk2dCamera.UpdateCameraMatrix();
				CameraCtrl.instance.FocusTargetInstant(RsObjectHandler.UniqueRoomCharHandler.gameObject);
			}

			RsRoomBgCameraCtrl.Get.SetRoomField();
		}

        // Runs for both field types after the camera is set up.
        RsGlobalUserMgr.Get.MyData.UpdateRoomDeconInfo();

		// ZT-491
		RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.DynamicObject, null, false);
	}

	// 아무튼, 귀환했을때...
	static IEnumerator _Room_LeaveEnd()
    {
		// Unlike _Room_VisitEnd, the flag is lowered before the camera setup rather than after it.
		bMyHomeFieldLoading = false;
		Room_CameraInit();

		// m_RoomLeaveErrorClientKey is only written by _Room_Leave, so a nonzero key stays until
		// the next leave overwrites it. The furniture is only put into edit mode if it is found on
		// the rebuilt field.
		if( m_RoomLeaveErrorClientKey != 0 )
		{
			RsPlacementObject foHd = ObjectManager.instance.GetFurnitureByClientKey(m_RoomLeaveErrorClientKey, true);
			if(null != foHd )
			{
				foHd.EditModeOn();
			}
		}

		yield return true;
    }

	#endregion



	#region _Room_Swap

	// 맵 이동
	public static IEnumerator _Room_Swap(CDRoomInfo roominfo)
	{
		// Edit mode or a null room ends the swap before the input lock is taken, so neither exit
		// has anything to release.
		if( CDEditMode.Get.IsEditMode )
		{
			yield break;
		}

		if (roominfo == null)
		{
			yield break;
		}

		// Input stays locked under _RoomSwap from here on. The handlers release it only on
		// failure; on success it is still held after the swap loading window is shown.
		RsUIGlobalCommon.Get.GlobalInputLock(eRsLock._RoomSwap, true);

		// NPCs are despawned before the request is sent, so they are gone even if the swap fails.
		RsGlobalUserMgr.Get.DespawnEveryNPCs();

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			SwapZoneReq req = new SwapZoneReq();
			req.roomFieldSeq = roominfo.Field_UniqueKey;			
			yield return RsNetwork.Get.RequestValrinor<SwapZoneRes>(req, OnRes_RoomSwap_Valrinor);
		}
		else
		{
			REQ_ROOM_SWAP req = new REQ_ROOM_SWAP();
			req.m_room = roominfo.Field_UniqueKey;
			yield return RsNetwork.Get.Request<RES_ROOM_SWAP>(req,  OnRes_RoomSwap_Client, 0.0f);
		}
	}

	/// <summary>
	/// On success it hands the response to the room-swap loading window and returns PassThrough. On
	/// failure it releases the input lock and returns NextExecute.
	/// </summary>
	static eCommonResponse OnRes_RoomSwap_Valrinor(Ref_CmdResult cmdResult, SwapZoneRes res, EventArgs args, Res_ValrinorSubInfo subi)
    {
		if( cmdResult == Ref_CmdResult.SUCCESS )
		{
			RsUIMode.WindowRoomSwapLoading.ShowRoomSwapLoading(res);
			return eCommonResponse.PassThrough;
		}

		RsUIGlobalCommon.Get.GlobalInputLock(eRsLock._RoomSwap, false);
		return eCommonResponse.NextExecute;
	}

	/// <summary>
	/// Client-protocol twin of the Valrinor swap handler.
	/// </summary>
	static eCommonResponse OnRes_RoomSwap_Client(Ref_CmdResult cmdResult, RES_ROOM_SWAP res, EventArgs args)
    {
		if( cmdResult == Ref_CmdResult.SUCCESS )
		{
			RsUIMode.WindowRoomSwapLoading.ShowRoomSwapLoading(res);
			return eCommonResponse.PassThrough;
		}

		RsUIGlobalCommon.Get.GlobalInputLock(eRsLock._RoomSwap, false);
		return eCommonResponse.NextExecute;
    }
	#endregion



	#region _Room_Upgrade

	/// <summary>
	/// Drives a room upgrade around a crafting-loading window. It sends the request, signals the
	/// window that processing is done and waits until it completes, then applies the stored
	/// response. Finally it ends Craft_Loading mode, waits for the window to hide and shows the
	/// zone-open result.
	/// </summary>
	public static IEnumerator _Room_Upgrade(CDRoomInfo roominfo)
	{
        if(CDEditMode.Get.IsEditMode )
		{
			yield break;
		}

		if (roominfo == null)
		{
			yield break;
		}

		if (roominfo.FieldData == null)
		{
			yield break;
		}
		
		// Both stored responses are cleared first so that a response left over from an earlier
		// upgrade is never applied to this one.
		mFieldUpgradeRes_Valrinor = null;
		mFieldUpgradeRes_Client = null;

		RsUIMode.WindowCraftingLoading.ShowRoomUpgradeLoadingWindow(roominfo.FieldData);

		// Records the room being upgraded before the request so that the zone-open result shown at
		// the end can refer to it.
		CDUIZoneOpen.Get.SetRoomUpgrade(roominfo);

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            FieldUpgradeReq req = new FieldUpgradeReq();
            req.fieldSeq = roominfo.Field_UniqueKey;
			yield return RsNetwork.Get.RequestValrinor<FieldUpgradeRes>(req, OnRes_RoomUpgrade_Valrinor);
        }
        else
        {
			REQ_ROOM_UPGRADE req = new REQ_ROOM_UPGRADE();
			req.m_RoomFieldUniqueKey = roominfo.Field_UniqueKey;
			yield return RsNetwork.Get.Request<RES_ROOM_UPGRADE>(req, OnRes_RoomUpgrade_Client, 0.0f);
        }

		// IsProcessEnd tells the loading window the network step is finished. The loop then yields
		// a frame at a time until the window reports IsComplete.
		RsUIMode.WindowCraftingLoading.IsProcessEnd = true;
		while (!RsUIMode.WindowCraftingLoading.IsComplete)
		{
			yield return null;
		}

		if( RsUIGlobalCommon.Get.IsPacketWaitWindow( eRsLock._Wait_LoadingUI ) )
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow( eRsLock._Wait_LoadingUI, false );

		
        // 현재는 하나만 열어서, 얘가 오기전에는 res자체가 null..		
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			// The handler stores the response only on SUCCESS, so after a failed request this
			// value is still the null set before the request.
			RsGlobalUserMgr.Get.MyData.UpdateRoomUpgrade(mFieldUpgradeRes_Valrinor);
		}
        else
		{
			RsGlobalUserMgr.Get.MyData.UpdateRoomUpgrade(mFieldUpgradeRes_Client);
		}

		// Decoration info and the owned-room list are refreshed after the upgrade data so they
		// reflect the upgraded room.
		RsGlobalUserMgr.Get.MyData.UpdateRoomDeconInfo();
		RsUIMode.WindowRoomList.RefreshHavInfos();

		RsUIMode.End(eRsUIMode.Craft_Loading);

		while (RsUIMode.WindowCraftingLoading.IsShowWindow)
		{
			yield return null;
		}

		RsUIMode.WindowZoneOpenResult.ShowZoneOpenResult();

        mFieldUpgradeRes_Valrinor = null;
		mFieldUpgradeRes_Client = null;
    }

	/// <summary>
	/// Only stores a successful response; applying it is left to _Room_Upgrade, which waits for the
	/// loading window first.
	/// </summary>
	static eCommonResponse OnRes_RoomUpgrade_Valrinor(Ref_CmdResult cmdResult, FieldUpgradeRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.SUCCESS)
        {
			mFieldUpgradeRes_Valrinor = res;
            return eCommonResponse.PassThrough;
        }

        return eCommonResponse.NextExecute;
    }

	/// <summary>
	/// Client-protocol twin: stores a successful RES_ROOM_UPGRADE for _Room_Upgrade to apply.
	/// </summary>
	static eCommonResponse OnRes_RoomUpgrade_Client(Ref_CmdResult cmdResult, RES_ROOM_UPGRADE res, EventArgs args)
    {
        if (cmdResult == Ref_CmdResult.SUCCESS)
        {
			mFieldUpgradeRes_Client = res;
            return eCommonResponse.PassThrough;
        }

        return eCommonResponse.NextExecute;
    }

	#endregion



	#region _Room_SetName

	// 방이름 변경
	public static IEnumerator _Room_SetName(int uniqueKey, string roomName)
	{
		// The new name is also kept in m_RoomSetName, because the handlers read the name from
		// there and only take the room key from the response.
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            FieldNameChangeReq req = new FieldNameChangeReq();
            req.fieldSeq = uniqueKey;
            req.fieldName = roomName;

			m_RoomSetName = req.fieldName;
            yield return RsNetwork.Get.RequestValrinor<FieldNameChangeRes>( req, OnRes_RoomSetName_Valrinor );
        }
        else
        {
			REQ_ROOM_SETNAME req = new REQ_ROOM_SETNAME();
			req.m_roomFieldUniqueKey = uniqueKey;
			req.m_roomName = roomName;

			m_RoomSetName = req.m_roomName;
			yield return RsNetwork.Get.Request<RES_ROOM_SETNAME>( req, OnRes_RoomSetName_Client, 0.0f );
        }
	}

	/// <summary>
	/// CURRENT_FIELDNAME_SAME, meaning the name did not change, is treated as handled with no local
	/// update. Only this Valrinor handler has that case. On success the room is looked up by
	/// res.fieldSeq and renamed if found, and the room list is refreshed either way.
	/// </summary>
	static eCommonResponse OnRes_RoomSetName_Valrinor(Ref_CmdResult cmdResult, FieldNameChangeRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.CURRENT_FIELDNAME_SAME)
        {
			return eCommonResponse.PassThrough;
        }

        if (cmdResult == Ref_CmdResult.SUCCESS)
        {
            CDRoomInfo roomInfo = RsGlobalUserMgr.Get.MyData.Home.GetRoomInfoByUniqueKey(res.fieldSeq);
            if (roomInfo != null)
                roomInfo.RoomName = m_RoomSetName;

            RsUIMode.WindowRoomList.RefreshHavInfos();
            return eCommonResponse.PassThrough;
        }
        return eCommonResponse.NextExecute;
    }

	/// <summary>
	/// Client-protocol twin: the room key comes from res.Roominfo.Field_UniqueKey, and there is no
	/// same-name case.
	/// </summary>
	static eCommonResponse OnRes_RoomSetName_Client(Ref_CmdResult cmdResult, RES_ROOM_SETNAME res, EventArgs args)
    {
        if (cmdResult == Ref_CmdResult.SUCCESS)
        {
            CDRoomInfo roomInfo = RsGlobalUserMgr.Get.MyData.Home.GetRoomInfoByUniqueKey(res.Roominfo.Field_UniqueKey);
            if (roomInfo != null)
                roomInfo.RoomName = m_RoomSetName;

            RsUIMode.WindowRoomList.RefreshHavInfos();
            return eCommonResponse.PassThrough;
        }
        return eCommonResponse.NextExecute;
    }

	#endregion
    
    #region 음식 잠금 설정, 해제
    // 음식 잠금 설정
    public static IEnumerator SetFoodPassword(List<SetPasswordFoodObject> foodObjects)
    {
        // The packet-wait window stays up for the whole request and is turned off after the yield
        // whatever the result.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._SetFoodPassword, true);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            SetFoodPasswordReq req = new SetFoodPasswordReq();
            req.foodObjects = foodObjects;
            yield return RsNetwork.Get.RequestValrinor<SetFoodPasswordRes>(req, OnResSetFoodPassword_Valrinor);
        }
        else
        {
            REQ_SETFOODPASSWORD req = new REQ_SETFOODPASSWORD();
            req.m_foodObjects = foodObjects;
            yield return RsNetwork.Get.Request<RES_SETFOODPASSWORD>(req, OnResSetFoodPassword_Client, 0.0f);
        }
        
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._SetFoodPassword, false);
    }
    
    /// <summary>
    /// Applies newly locked food objects. On success it walks res.fieldObjects, treating each key
    /// as a field-object unique key (long) and each value as a UserFieldObject. Every object found
    /// locally is reloaded with SetByDB and, when an ObjectManager exists, pushed to the scene. The
    /// item-info window is then set to a locked state and a confirmation notice is shown.
    /// </summary>
    public static eCommonResponse OnResSetFoodPassword_Valrinor(Ref_CmdResult cmdResult, SetFoodPasswordRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
			return eCommonResponse.NextExecute;
        }

        IDictionaryEnumerator ie = res.fieldObjects.GetEnumerator();
        while (ie.MoveNext())
        {
            CDFieldObject foContext = RsGlobalUserMgr.Get.MyData.Home.GetFieldObjectByFieldObjectUniqueKey((long)ie.Key);
            if (foContext != null)
            {
                foContext.SetByDB((UserFieldObject)ie.Value, false);
				
				if( ObjectManager.instance != null )
					ObjectManager.instance.ApplyContextDataByFieldObjectUniqueKey((long)ie.Key, foContext);
            }
        }
        
        // The lock flags are only changed while the item-info window is showing, so an
        // opened-later window does not pick up this state.
        if (RsUIMode.WindowItemInfo.IsShowWindow)
        {
            CDItemInfo.Get.IsLockFood = true;
            CDItemInfo.Get.IsUnlockFood = false;
        }
        
        RsString.Notice(RsString.Get(Ref_MessageBox.FoodPassword_Confirm));

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Client-protocol twin: values are RsDBFieldObject, and SetByDB takes just the record.
    /// </summary>
    public static eCommonResponse OnResSetFoodPassword_Client(Ref_CmdResult cmdResult, RES_SETFOODPASSWORD res, EventArgs args)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
			return eCommonResponse.NextExecute;
        }

        // Key to data map as in the Valrinor handler. Each entry found locally is refreshed from its
        // DB record.
        IDictionaryEnumerator ie = res.m_foodObjects.GetEnumerator();
        while (ie.MoveNext())
        {
            CDFieldObject foContext = RsGlobalUserMgr.Get.MyData.Home.GetFieldObjectByFieldObjectUniqueKey((long)ie.Key);
            if (foContext != null)
            {
                foContext.SetByDB((RsDBFieldObject)ie.Value);
            }
			
			if( ObjectManager.instance != null )
				ObjectManager.instance.ApplyContextDataByFieldObjectUniqueKey((long)ie.Key, foContext);
        }
        
        // Same item-info flag update and confirmation notice as the Valrinor lock handler.
        if (RsUIMode.WindowItemInfo.IsShowWindow)
        {
            CDItemInfo.Get.IsLockFood = true;
            CDItemInfo.Get.IsUnlockFood = false;
        }
        
        RsString.Notice(RsString.Get(Ref_MessageBox.FoodPassword_Confirm));

        return eCommonResponse.PassThrough;
    }
    
    // 음식 잠금 헤제
    public static IEnumerator ReleaseFoodPassword(List<long> fieldObjectIds)
    {
        // Same packet-wait pattern as SetFoodPassword, under the _ReleaseFoodPassword lock key.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._ReleaseFoodPassword, true);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            ReleaseFoodPasswordReq req = new ReleaseFoodPasswordReq();
            req.fieldObjectIds = fieldObjectIds;
            yield return RsNetwork.Get.RequestValrinor<ReleaseFoodPasswordRes>(req, OnResReleaseFoodPassword_Valrinor);
        }
        else
        {
            REQ_RELEASEFOODPASSWORD req = new REQ_RELEASEFOODPASSWORD();
            req.m_foodUniqueKeys = fieldObjectIds;
            yield return RsNetwork.Get.Request<RES_RELEASEFOODPASSWORD>(req, OnResReleaseFoodPassword_Client, 0.0f);
        }
        
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._ReleaseFoodPassword, false);
    }
    
    /// <summary>
    /// Mirror of the lock handler: it reloads each returned food object and pushes it to the scene.
    /// It then sets the item-info flags the other way round (IsLockFood false, IsUnlockFood true)
    /// and shows the cleared notice.
    /// </summary>
    public static eCommonResponse OnResReleaseFoodPassword_Valrinor(Ref_CmdResult cmdResult, ReleaseFoodPasswordRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
			return eCommonResponse.NextExecute;
        }
		
        IDictionaryEnumerator ie = res.fieldObjects.GetEnumerator();
        while (ie.MoveNext())
        {
            CDFieldObject foContext = RsGlobalUserMgr.Get.MyData.Home.GetFieldObjectByFieldObjectUniqueKey((long)ie.Key);
            if (foContext != null)
            {
                foContext.SetByDB((UserFieldObject)ie.Value, false);
				if( ObjectManager.instance != null )
					ObjectManager.instance.ApplyContextDataByFieldObjectUniqueKey((long)ie.Key, foContext);
            }
        }
        
        if (RsUIMode.WindowItemInfo.IsShowWindow)
        {
            CDItemInfo.Get.IsLockFood = false;
            CDItemInfo.Get.IsUnlockFood = true;
        }
        
        RsString.Notice(RsString.Get(Ref_MessageBox.FoodPassword_Clear));

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Client-protocol twin of the release handler, reading RsDBFieldObject values from
    /// res.m_foodObjects.
    /// </summary>
    public static eCommonResponse OnResReleaseFoodPassword_Client(Ref_CmdResult cmdResult, RES_RELEASEFOODPASSWORD res, EventArgs args)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
			return eCommonResponse.NextExecute;
        }
		
        IDictionaryEnumerator ie = res.m_foodObjects.GetEnumerator();
        while (ie.MoveNext())
        {
            CDFieldObject foContext = RsGlobalUserMgr.Get.MyData.Home.GetFieldObjectByFieldObjectUniqueKey((long)ie.Key);
            if (foContext != null)
            {
                foContext.SetByDB((RsDBFieldObject)ie.Value);
				if( ObjectManager.instance != null )
					ObjectManager.instance.ApplyContextDataByFieldObjectUniqueKey((long)ie.Key, foContext);
            }
        }
        
        if (RsUIMode.WindowItemInfo.IsShowWindow)
        {
            CDItemInfo.Get.IsLockFood = false;
            CDItemInfo.Get.IsUnlockFood = true;
        }
        
        RsString.Notice(RsString.Get(Ref_MessageBox.FoodPassword_Clear));

        return eCommonResponse.PassThrough;
    }
    #endregion

	/// <summary>
	/// 빈접시 치우기
	/// </summary>
	public static void _PutAwayEmptyPlate(long fieldObjectId)
	{
		// The single id is kept in ResPutAwayEmptyPlate_UniqueKey; the list variant sets it to 0,
		// so a nonzero value marks the single-plate call. Both hand PutAwayEmptyPlateList to
		// RsTask.Get.Request instead of yielding on it.
		ResPutAwayEmptyPlate_UniqueKey = fieldObjectId;
		List<long> fieldObjectIds = new List<long>();
		fieldObjectIds.Add(fieldObjectId);
		RsTask.Get.Request( PutAwayEmptyPlateList(fieldObjectIds) );
    }

	/// <summary>
	/// 빈접시 치우기
	/// </summary>
    public static void _PutAwayEmptyPlateList(List<long> fieldObjectIds)
	{
		// 0 marks a list request, unlike the single-plate entry point, which stores its one id.
		ResPutAwayEmptyPlate_UniqueKey = 0;
		RsTask.Get.Request( PutAwayEmptyPlateList(fieldObjectIds) );
    }
}
