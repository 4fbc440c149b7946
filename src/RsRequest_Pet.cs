/*
 * Sends pet actions to one of two server backends and applies the replies to the local user's pet
 * house, inventory and windows. Each action is a coroutine that raises a packet-wait lock, builds
 * the request type that matches RsNetwork.Kind (Valrinor or Client), yields on the network call
 * with a response handler, and then lowers the lock. Most handlers come in pairs that do the same
 * work on differently shaped replies; on failure they return NextExecute, and after updating state
 * they return PassThrough. Some public entry points return the IEnumerator to the caller, while
 * others queue it through RsTask. SendToPetInventory stores its isEquip argument in the shared
 * IsEquipPet member, and its handlers read that value back later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;
using Network = ZenteDex.Network;

//=======================================================================
//펫

public static partial class RsRequest
{
	#region 펫 장착
	
	//=======================================================================
	static Network.eCommonResponse OnResEquipPet_Client(Ref_CmdResult cmdResult, Network.RES_EQUIP_PET res, System.EventArgs args)
	{
		// On failure nothing local is changed. NextExecute is returned so the outcome is left to
		// whatever consumes that value.
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return Network.eCommonResponse.NextExecute;

		// All pet records the server reported as changed are applied in one call, so the pet house
		// matches the server before any code below reads it.
		RsGlobalUserMgr.Get.MyData.PetHouse.ChangePetByList(res.changedUserPetInfoMap);

		// Only one window is refreshed. The pet house window wins, and the catch-success scroll
		// view is updated only when the pet house window is not showing.
		if (RsUIMode.WindowPetHouse.IsShowWindow) RsUIMode.WindowPetHouse.UpdateInfo();
		else if (RsUIMode.WindowPetCatchSuccess.IsShowWindow) RsUIMode.WindowPetCatchSuccess.UpdateScrollView();

		// The field pet object is removed and then created again from the updated pet house, so it
		// reflects the new equipment.
		RsPetManager.Get.DespawnMyPet();
		RsPetManager.Get.SpawnMyPet();
		// Reflash runs after the pet house has changed.
		CDPetData.Get.Reflash();

		// The balloon panel may not exist, so the removal of the pet-buff item balloon is skipped
		// when Get is null.
		if (RsUIPanelFieldBalloon.Get != null)
			RsUIPanelFieldBalloon.Get.RemoveBalloon(Ref_BalloonIconType.PETBUFFGETITEM);

		// Only in the square field is the change reported through _PetChange_ModifyPlayer2Req.
		// With an equipped pet it sends the pet id, the evolution step and true; with none it
		// sends 0, 0 and false.
		if(ObjectManager.instance.CurFieldType == FieldType.Square)
		{
			// This is read after ChangePetByList, so it returns the pet that is equipped after the
			// change.
			CDPet nowEquipPet = RsGlobalUserMgr.Get.MyData.PetHouse.GetEquipPet();
			if(nowEquipPet != null)
				RsSquareMgr.Get._PetChange_ModifyPlayer2Req(nowEquipPet.PetId, nowEquipPet.PetEvolutionStep, true);
			else
				RsSquareMgr.Get._PetChange_ModifyPlayer2Req(0, 0, false);
		}

		// Pet care mode is ended only if it is the current mode.
		if(RsUIMode.Current == eRsUIMode.Pet_Care)
			RsUIMode.End(eRsUIMode.Pet_Care, RsUIMode.eOption.useWindowTask);

		return Network.eCommonResponse.PassThrough;
	}
	#endregion
	
	#region 펫하우스 확장
	// 펫하우스 확장
	//---------------------------------------------------------	
	public static IEnumerator _ExpendPetHouse()
	{
		// The CheckOnce wait window is shown before the delay and hidden again after the request
		// finishes.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		// Half a second passes before the request is built.
		yield return new WaitForSeconds(0.5f);
		// The requested id is the current id plus one; for example, house 3 requests 4. The local
		// id is not touched here and is set only from the reply.
		int nextPetHouseId = RsGlobalUserMgr.Get.MyData.PetHouse.petHouseId + 1;
		// If Kind is neither backend, no request is sent, but the wait window is still hidden
		// below.
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			Network.ExpendPetHouseReq req = new Network.ExpendPetHouseReq();
			req.nextPetHouseId = nextPetHouseId;
			// Yielding the request keeps this coroutine suspended until the returned request
			// finishes, so the wait window stays up for that time.
			yield return RsNetwork.Get.RequestValrinor<ExpendPetHouseRes>(req, OnResExpendPetHouse_Valrinor);
		}
		else if (RsNetwork.Kind == eRsNetworkKind.Client)
		{
			Network.REQ_EXPEND_PET_HOUSE req = new Network.REQ_EXPEND_PET_HOUSE();
			req.nextPetHouseId = nextPetHouseId;

			yield return RsNetwork.Get.Request<RES_EXPEND_PET_HOUSE>(req, OnResExpendPetHouse_Client);
		}

		// This runs after success and failure alike, because neither handler hides the window.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);

	}

	/// <summary>
	/// The Valrinor reply carries money as userMoney, while the client reply carries a Profile.
	/// Otherwise both handlers must stay in step.
	/// </summary>
	static Network.eCommonResponse OnResExpendPetHouse_Valrinor(Ref_CmdResult cmdResult, ExpendPetHouseRes res, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return Network.eCommonResponse.NextExecute;

		// The server's afterPetHouseId overwrites the local id instead of incrementing it, so the
		// local value follows the server even if it differs from the requested id.
		RsGlobalUserMgr.Get.MyData.PetHouse.petHouseId = res.afterPetHouseId;
		RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.userMoney);		
		// LateUpdateInfo runs once after both the house id and the money have been set.
		RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

		RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_expand, false);

		if (RsUIMode.WindowPetHouse.IsShowWindow) RsUIMode.WindowPetHouse.UpdateInfo();
		else if (RsUIMode.WindowPetCatchSuccess.IsShowWindow) RsUIMode.WindowPetCatchSuccess.UpdateScrollView();

		// The result window receives both ids (before 3, after 4 in the example above) to show the
		// change.
		RsUIMode.WindowInventoryExpandResult.OpenPetHouse(res.beforePetHouseId, res.afterPetHouseId);

		return Network.eCommonResponse.PassThrough;
	}

	/// <summary>
	/// This handler mirrors the Valrinor handler.
	/// </summary>
	static Network.eCommonResponse OnResExpendPetHouse_Client(Ref_CmdResult cmdResult, RES_EXPEND_PET_HOUSE res, System.EventArgs args)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return Network.eCommonResponse.NextExecute;

		RsGlobalUserMgr.Get.MyData.PetHouse.petHouseId = res.afterPetHouseId;
		// Here the money comes from res.Profile rather than userMoney.
		RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.Profile);
		RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

		RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_expand, false);

		if (RsUIMode.WindowPetHouse.IsShowWindow) RsUIMode.WindowPetHouse.UpdateInfo();
		else if (RsUIMode.WindowPetCatchSuccess.IsShowWindow) RsUIMode.WindowPetCatchSuccess.UpdateScrollView();

		RsUIMode.WindowInventoryExpandResult.OpenPetHouse(res.beforePetHouseId, res.afterPetHouseId);

		return Network.eCommonResponse.PassThrough;
	}
	#endregion	
	#region 펫 탐험 -> 회수
	// 펫 탐험 회수
	//---------------------------------------------------------	
	public static IEnumerator _ConfirmExplorePet(long petUid)
	{
		// The pattern matches _ExpendPetHouse: the CheckOnce lock, a half-second delay, a backend
		// switch, then the unlock.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		yield return new WaitForSeconds(0.5f);
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			Network.ConfirmExplorePetReq req = new Network.ConfirmExplorePetReq();
			req.petUid = petUid;
			yield return RsNetwork.Get.RequestValrinor<ConfirmExplorePetRes>(req, OnResConfirmExplorePet_Valrinor);
		}
		else if (RsNetwork.Kind == eRsNetworkKind.Client)
		{
			Network.REQ_CONFIRM_EXPLORE_PET req = new Network.REQ_CONFIRM_EXPLORE_PET();
			req.petUid = petUid;

			yield return RsNetwork.Get.Request<RES_CONFIRM_EXPLORE_PET>(req, OnResConfirmExplorePet_Client);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);

	}

	static Network.eCommonResponse OnResConfirmExplorePet_Valrinor(Ref_CmdResult cmdResult, ConfirmExplorePetRes res, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return Network.eCommonResponse.NextExecute;

		// The result window is shown from the reply before the local pet and inventory are
		// updated.
		RsUIMode.WindowTutorialReward.ShowPetExploreResult(res);

		// The flag is cleared on the pet returned from exploring, before ChangePet applies
		// the server's record.
		var explorePet = RsGlobalUserMgr.Get.MyData.PetHouse.GetPet(res.changedUserPetInfo.petUid);
		// If the pet is not in the local house, the flag step is skipped and only ChangePet runs.
		if (explorePet != null)
			explorePet.isCompleteExplore = false;
		RsGlobalUserMgr.Get.MyData.PetHouse.ChangePet(res.changedUserPetInfo);
		// The Valrinor inventory update takes only the stack items. The client handler also passes
		// the post box and the equipped items.
		RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(res.stackItemInventory);
		// LateUpdateInfo runs after both the pet and the inventory have changed.
		RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

		return Network.eCommonResponse.PassThrough;
	}

	static Network.eCommonResponse OnResConfirmExplorePet_Client(Ref_CmdResult cmdResult, RES_CONFIRM_EXPLORE_PET res, System.EventArgs args)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return Network.eCommonResponse.NextExecute;

		RsUIMode.WindowTutorialReward.ShowPetExploreResult(res);

		// The client record exposes the uid as PetUid, unlike petUid in the Valrinor reply.
		var explorePet = RsGlobalUserMgr.Get.MyData.PetHouse.GetPet(res.changedUserPetInfo.PetUid);
		if (explorePet != null)
			explorePet.isCompleteExplore = false;
		RsGlobalUserMgr.Get.MyData.PetHouse.ChangePet(res.changedUserPetInfo);
		RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(res.stackItemInventory, RsGlobalUserMgr.Get.MyData.PostBox, RsGlobalUserMgr.Get.MyData.Char.EquipItems);
		RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

		return Network.eCommonResponse.PassThrough;
	}
	#endregion
	#region 펫 잠금
	// 펫 잠금
	//---------------------------------------------------------	
	public static IEnumerator _LockPet(long petUid)
	{
		// This lock coroutine shares the CheckOnce lock and the half-second delay with the expand
		// and explore coroutines.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		yield return new WaitForSeconds(0.5f);
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			Network.LockPetReq req = new Network.LockPetReq();
			req.petUid = petUid;
			yield return RsNetwork.Get.RequestValrinor<LockPetRes>(req, OnResLockPet_Valrinor);
		}
		else if (RsNetwork.Kind == eRsNetworkKind.Client)
		{
			Network.REQ_LOCK_PET req = new Network.REQ_LOCK_PET();
			req.petUid = petUid;

			yield return RsNetwork.Get.Request<RES_LOCK_PET>(req, OnResLockPet_Client);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);

	}

	static Network.eCommonResponse OnResLockPet_Valrinor(Ref_CmdResult cmdResult, LockPetRes res, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return Network.eCommonResponse.NextExecute;

		// The server's record replaces the local pet, so the lock state comes from the reply and
		// not from a local toggle.
		RsGlobalUserMgr.Get.MyData.PetHouse.ChangePet(res.changedUserPetInfo);

		// The pet house window is refreshed only if it is showing. The lock message below is shown
		// either way.
		if (RsUIMode.WindowPetHouse.IsShowWindow) RsUIMode.WindowPetHouse.UpdateInfo();

		//잠겨있는 펫은 교체 불가 노트
		RsString.MsgBox(Ref_MessageBox.Pet_House_LockOn);
		return Network.eCommonResponse.PassThrough;
	}

	static Network.eCommonResponse OnResLockPet_Client(Ref_CmdResult cmdResult, RES_LOCK_PET res, System.EventArgs args)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return Network.eCommonResponse.NextExecute;

		RsGlobalUserMgr.Get.MyData.PetHouse.ChangePet(res.changedUserPetInfo);

		if (RsUIMode.WindowPetHouse.IsShowWindow) RsUIMode.WindowPetHouse.UpdateInfo();

		//잠겨있는 펫은 교체 불가 노트
		RsString.MsgBox(Ref_MessageBox.Pet_House_LockOn);
		return Network.eCommonResponse.PassThrough;
	}
	#endregion
	#region 펫 잠금 해제
	// 펫 잠금	해제
	//---------------------------------------------------------	
	public static IEnumerator _UnLockPet(long petUid)
	{
		// The unlock coroutine is the same as _LockPet apart from the request types and handlers.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		yield return new WaitForSeconds(0.5f);
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			Network.UnLockPetReq req = new Network.UnLockPetReq();
			req.petUid = petUid;
			yield return RsNetwork.Get.RequestValrinor<UnLockPetRes>(req, OnResUnLockPet_Valrinor);
		}
		else if (RsNetwork.Kind == eRsNetworkKind.Client)
		{
			Network.REQ_UN_LOCK_PET req = new Network.REQ_UN_LOCK_PET();
			req.petUid = petUid;

			yield return RsNetwork.Get.Request<RES_UN_LOCK_PET>(req, OnResUnLockPet_Client);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);

	}

	static Network.eCommonResponse OnResUnLockPet_Valrinor(Ref_CmdResult cmdResult, UnLockPetRes res, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return Network.eCommonResponse.NextExecute;

		RsGlobalUserMgr.Get.MyData.PetHouse.ChangePet(res.changedUserPetInfo);

		if (RsUIMode.WindowPetHouse.IsShowWindow) RsUIMode.WindowPetHouse.UpdateInfo();
		// The unlock message is shown after the state update, whether or not the pet house window
		// is open.
		RsString.MsgBox(Ref_MessageBox.Pet_House_LockOff);
		return Network.eCommonResponse.PassThrough;
	}

	static Network.eCommonResponse OnResUnLockPet_Client(Ref_CmdResult cmdResult, RES_UN_LOCK_PET res, System.EventArgs args)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return Network.eCommonResponse.NextExecute;

		RsGlobalUserMgr.Get.MyData.PetHouse.ChangePet(res.changedUserPetInfo);

		if (RsUIMode.WindowPetHouse.IsShowWindow) RsUIMode.WindowPetHouse.UpdateInfo();
		RsString.MsgBox(Ref_MessageBox.Pet_House_LockOff);
		return Network.eCommonResponse.PassThrough;
	}
	#endregion
	#region 펫 만들기 먹이 주기
	// 펫 만들기 먹이 주기
	//---------------------------------------------------------	
	public static void _PutPetFood(int foodItemId, int itemCount)
	{
		// This entry point queues the coroutine with RsTask instead of returning it, so callers do
		// not start it themselves.
		RsTask.Get.Request(PutPetFood(foodItemId, itemCount));
	}

	static IEnumerator PutPetFood(int foodItemId, int itemCount)
	{
		// This action uses its own _PutPetFood lock and has no half-second delay.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._PutPetFood, true);

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			Network.PutFoodReq req = new Network.PutFoodReq();
			req.foodItemId = foodItemId;
			// Only the Valrinor request carries the client-side count.
			req.foodItemCliCnt = itemCount;
			// The Valrinor reply handler is passed alongside the request.
			yield return RsNetwork.Get.RequestValrinor<PutFoodRes>(req, OnResPutPetFood_Valrinor);
		}
		else if (RsNetwork.Kind == eRsNetworkKind.Client)
		{
			Network.REQ_PUT_FOOD req = new Network.REQ_PUT_FOOD();
			req.foodItemId = foodItemId;

			// The client request sends only the food item id.
			yield return RsNetwork.Get.Request<RES_PUT_FOOD>(req, OnResPutPetFood_Client);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._PutPetFood, false);

	}

	static Network.eCommonResponse OnResPutPetFood_Valrinor(Ref_CmdResult cmdResult, PutFoodRes res, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			// On failure the food sprite in the taming background window is reset, but only if
			// that window is showing.
			if(RsUIMode.WindowPetTamBg.IsShowWindow)
				RsUIMode.WindowPetTamBg.ResetFoodSprite();

			return Network.eCommonResponse.NextExecute;
		}

		// Inventory is updated before any window reacts to the reply.
		RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(res.stackItemInventory);


		// The pet object is spawned from the petId and grade in the reply.
		if (RsUIMode.WindowPetTamBg.IsShowWindow)
		{
			RsUIMode.WindowPetTamBg.SpawnPetObject(res.petId, res.grade);
		}
		// This block is independent of the one above, so both can run. The ready window is closed
		// before the action window opens with the food id, success flag, pet id and buff id.
		if (RsUIMode.WindowPetReady.IsShowWindow)
		{
			RsUIWindow.CloseWindow(RsUIMode.WindowPetReady);
			RsUIMode.WindowPetAction.ShowPetAction(res.foodItemId, res.isSuccess,res.petId, res.buffId);
		}

		return Network.eCommonResponse.PassThrough;
	}

	static Network.eCommonResponse OnResPutPetFood_Client(Ref_CmdResult cmdResult, RES_PUT_FOOD res, System.EventArgs args)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return Network.eCommonResponse.NextExecute;

		RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(res.stackItemInventory, RsGlobalUserMgr.Get.MyData.PostBox, RsGlobalUserMgr.Get.MyData.Char.EquipItems);

		if (RsUIMode.WindowPetTamBg.IsShowWindow)
		{
			RsUIMode.WindowPetTamBg.SpawnPetObject(res.petId, res.grade);
		}
		if (RsUIMode.WindowPetReady.IsShowWindow)
		{
			RsUIWindow.CloseWindow(RsUIMode.WindowPetReady);
			RsUIMode.WindowPetAction.ShowPetAction(res.foodItemId, res.isSuccess, res.petId, res.buffId);
		}

		return Network.eCommonResponse.PassThrough;
	}
	#endregion
	#region 펫 만들기 포켓몬 생성
	// 펫 만들기 포켓몬 생성
	//---------------------------------------------------------	
	public static void _CatchPet(int petId, int buffId, int channderNumber)
	{
		// The channderNumber argument is passed on as channelNumber.
		RsTask.Get.Request(CatchPet(petId, buffId, channderNumber));
	}

	static IEnumerator CatchPet(int petId, int buffId, int channelNumber)
	{
		// The _CatchPet lock is held for the whole request, with no delay before sending.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._CatchPet, true);

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			Network.CatchPetReq req = new Network.CatchPetReq();
			req.petId = petId;
			req.buffId = buffId;
			req.channelNumber = channelNumber;
			yield return RsNetwork.Get.RequestValrinor<CatchPetRes>(req, OnResCatchPet_Valrinor);
		}
		else if (RsNetwork.Kind == eRsNetworkKind.Client)
		{
			Network.REQ_CATCH_PET req = new Network.REQ_CATCH_PET();
			req.petId = petId;
			req.buffId = buffId;
			req.channelNumber = channelNumber;
			yield return RsNetwork.Get.Request<RES_CATCH_PET>(req, OnResCatchPet_Client);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._CatchPet, false);

	}

	static Network.eCommonResponse OnResCatchPet_Valrinor(Ref_CmdResult cmdResult, CatchPetRes res, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return Network.eCommonResponse.NextExecute;

		// When tempUserPetInfo is null, nothing changes and the windows stay open, yet PassThrough
		// is still returned.
		if (res.tempUserPetInfo != null)
		{		

			//임시테이블 정보에 데이터 갱신
			CDPet newTamPet = new CDPet();
			// A new CDPet is built from the reply and stored as TempPet, replacing any earlier
			// temporary pet.
			newTamPet.SetByDB(res.tempUserPetInfo);
			RsGlobalUserMgr.Get.MyData.PetHouse.TempPet = newTamPet;

			// The taming background and action windows close before the catch-success window is
			// shown.
			RsUIWindow.CloseWindow(RsUIMode.WindowPetTamBg);
			RsUIWindow.CloseWindow(RsUIMode.WindowPetAction);
			RsUIMode.WindowPetCatchSuccess.ShowPetCatch();
		}

		return Network.eCommonResponse.PassThrough;
	}

	static Network.eCommonResponse OnResCatchPet_Client(Ref_CmdResult cmdResult, RES_CATCH_PET res, System.EventArgs args)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return Network.eCommonResponse.NextExecute;

		if (res.tempUserPetInfo != null)
		{		

			//임시테이블 정보에 데이터 갱신
			CDPet newTamPet = new CDPet();
			newTamPet.SetByDB(res.tempUserPetInfo);
			RsGlobalUserMgr.Get.MyData.PetHouse.TempPet = newTamPet;

			RsUIWindow.CloseWindow(RsUIMode.WindowPetTamBg);
			RsUIWindow.CloseWindow(RsUIMode.WindowPetAction);
			RsUIMode.WindowPetCatchSuccess.ShowPetCatch();
		}

		return Network.eCommonResponse.PassThrough;
	}
	#endregion
	#region 펫 만들기 -> 포켓 담기/데리고 나가기
	// 펫 만들기 포켓	담기
	//---------------------------------------------------------
	public static void _SendToPetInventory(long petUId, bool isEquip)
	{
		// The coroutine is queued through RsTask, as in _PutPetFood.
		RsTask.Get.Request(SendToPetInventory(petUId, isEquip));
	}

	///<summary>
	///펫 만들기-> 포켓 담기/데리고 나가기
	///</summary>
	static IEnumerator SendToPetInventory(long petUId, bool isEquip)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._SendToPetInventory, true);

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			Network.KeepPetReq req = new Network.KeepPetReq();
			req.petUid = petUId;
			req.isEquip = isEquip;
			// IsEquipPet is set before the request so the handler can read it after the reply. The
			// value persists until the next call overwrites it.
			IsEquipPet = isEquip;
			yield return RsNetwork.Get.RequestValrinor<KeepPetRes>(req, OnResSendToPetInventory_Valrinor);
		}
		else if (RsNetwork.Kind == eRsNetworkKind.Client)
		{
			Network.REQ_KEEP_PET req = new Network.REQ_KEEP_PET();
			req.petUid = petUId;
			req.isEquip = isEquip;
			IsEquipPet = isEquip;
			yield return RsNetwork.Get.Request<RES_KEEP_PET>(req, OnResSendToPetInventory_Client);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._SendToPetInventory, false);
	}

	static Network.eCommonResponse OnResSendToPetInventory_Valrinor(Ref_CmdResult cmdResult, KeepPetRes res, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return Network.eCommonResponse.NextExecute;

		CDPetHouse petHouse = RsGlobalUserMgr.Get.MyData.PetHouse;
		// TempPet is cleared first, because the kept pet now lives in the pet house.
		petHouse.TempPet = null;

		// The map values are copied to a list. Null entries are skipped, known uids are updated,
		// and all others are added as new pets.
		List<UserPetInfo> tempList = res.changedUserPetInfoMap.Values.ToList();

		for (int i = 0; i < tempList.Count; i++)
		{
			var curPetInfo = tempList[i];
			if (curPetInfo == null)
				continue;

			var pet = petHouse.GetPet(curPetInfo.petUid);
			if (pet != null)
				petHouse.ChangePet(curPetInfo);
			else
				petHouse.AddPet(curPetInfo);
		}

		// The value stored by SendToPetInventory decides this step. Unlike the equip handler, the
		// square update is sent without checking the field type, only when an equipped pet is
		// found, and SpawnMyPet runs without a prior despawn.
		if (IsEquipPet)
		{
			CDPet equipPet = RsGlobalUserMgr.Get.MyData.PetHouse.GetEquipPet();
			if (equipPet != null)
			{
				RsSquareMgr.Get._PetChange_ModifyPlayer2Req(equipPet.PetId, equipPet.PetEvolutionStep, true);
			}

			RsPetManager.Get.SpawnMyPet();
		}

		// Taming mode is ended only if it is the current mode.
		if (RsUIMode.Current == eRsUIMode.Pet_Taming)
			RsUIMode.End(eRsUIMode.Pet_Taming, RsUIMode.eOption.useWindowTask);
		return Network.eCommonResponse.PassThrough;
	}

	static Network.eCommonResponse OnResSendToPetInventory_Client(Ref_CmdResult cmdResult, RES_KEEP_PET res, System.EventArgs args)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return Network.eCommonResponse.NextExecute;

		CDPetHouse petHouse = RsGlobalUserMgr.Get.MyData.PetHouse;
		petHouse.TempPet = null;

		List<RsDBPet> tempList = res.changedUserPetInfoMap.Values.ToList();

		for (int i = 0; i < tempList.Count; i++)
		{
			var curPetInfo = tempList[i];
			if (curPetInfo == null)
				continue;

			// The client record uses PetUid, as in the explore handler.
			var pet = petHouse.GetPet(curPetInfo.PetUid);
			if (pet != null)
				petHouse.ChangePet(curPetInfo);
			else
				petHouse.AddPet(curPetInfo);
		}

		// This is the same equip follow-up as the Valrinor handler, driven by the shared
		// IsEquipPet.
		if (IsEquipPet)
		{
			CDPet equipPet = RsGlobalUserMgr.Get.MyData.PetHouse.GetEquipPet();
			if (equipPet != null)
			{
				RsSquareMgr.Get._PetChange_ModifyPlayer2Req(equipPet.PetId, equipPet.PetEvolutionStep, true);
			}

			RsPetManager.Get.SpawnMyPet();
		}

		if (RsUIMode.Current == eRsUIMode.Pet_Taming)
			RsUIMode.End(eRsUIMode.Pet_Taming, RsUIMode.eOption.useWindowTask);
		return Network.eCommonResponse.PassThrough;
	}
	#endregion

	#region 펫 스타 펫 센터로 보내기
	/// <summary>
	/// 수호펫 => 스타펫 센터로 보내기
	/// </summary>
	public static void _SendToStarPetCenter(long petUId)
	{
		// The coroutine is queued through RsTask.
		RsTask.Get.Request(SendToStarPetCenter(petUId));
	}

	/// <summary>
	/// 수호펫 => 스타펫 센터로 보내기
	/// </summary>
	static IEnumerator SendToStarPetCenter(long petUId)
	{
		// The _SendToStarPetCenter lock is held across the request, with no delay before sending.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._SendToStarPetCenter, true);
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			Network.ReleasePetReq req = new Network.ReleasePetReq();
			req.petUid = petUId;
			// The Valrinor handler here is named without the _Valrinor suffix.
			yield return RsNetwork.Get.RequestValrinor<ReleasePetRes>(req, OnResSendToStarPetCenter);
		}
		else if (RsNetwork.Kind == eRsNetworkKind.Client)
		{
			Network.REQ_RELEASE_PET req = new Network.REQ_RELEASE_PET();
			req.petUid = petUId;
			yield return RsNetwork.Get.Request<RES_RELEASE_PET>(req, OnResSendToStarPetCenter_Client);
		}

		// The lock is released whether or not the release succeeded.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._SendToStarPetCenter, false);
	}
	#endregion
}
