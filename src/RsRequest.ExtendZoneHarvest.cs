/*
 * Handles server replies for inventory and dress room expansion, the zone-opening flow, and the
 * collect phase of a farming harvest session. Each request chooses one of two protocol paths from
 * RsNetwork.Kind, and each response handler returns PassThrough or NextExecute to the network
 * layer. To open a zone, Do_OpenZone checks the price and may ask for confirmation, then starts
 * _OpenZone. _OpenZone sends the request, and its handler stores a successful reply in the static
 * mResFieldOpenZone fields, which the coroutine reads once the loading window finishes. A harvest
 * session needs Start_Farming_Harvest first; Do_Farming_Harvest_One works only while the state is
 * Start, and End_Farming_Harvest closes the session.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

public static partial class RsRequest
{
	/// <summary>
	/// Applies a successful inventory expansion. Slot counts for both the live inventory and the
	/// edit-mode inventory are recomputed from res.expandId, the price is deducted locally, and the
	/// extend popup and inventory window are refreshed.
	/// </summary>
	public static eCommonResponse Res_InventoryExtend_Client(Ref_CmdResult cmdResult, Res_InvenExpand res, EventArgs args)
	{
		// 패스스루 : 패킷이 실패했거나, 네트워크 오류가 발생
		if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED
			|| cmdResult == Ref_CmdResult.SERVER_TIMEOUT
			|| cmdResult == Ref_CmdResult.CONNECT_ERROR)
		{
			return eCommonResponse.PassThrough;
		}

		// NextExecute : 패킷이 여러개일때, 최종 실패했을 경우
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}

		RsGlobalUserMgr.Get.MyData.Inventory.SetSlotCountInfo(RsGlobalUserMgr.Get.MyData.Inventory.StackItemList, res.expandId);

		CDEditMode.Get.EditInventory.SetSlotCountInfo(RsGlobalUserMgr.Get.MyData.Inventory.StackItemList, res.expandId);

		RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(res.priceType, res.priceValue, false);

		// 이후 메세지가 들어올 수도 있기 때문에 PassThrough 처리

		CDPopupExtend.Get.SetInventoryExtendContext(RsGlobalUserMgr.Get.MyData.Inventory.InventorySlotExpandID);

		RsUIMode.WindowInventory.SetExtendButtonEnable();
		RsUIMode.WindowInventory.UpdateSlotInfo(true);

		RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_expand, false);

		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Requests the next dress room expansion step, which is the current DressRoomExpandDataID plus
	/// one; for example, stored id 3 requests 4. The wait window is locked before the request and
	/// released only after the yielded request finishes.
	/// </summary>
	public static IEnumerator _DressRoom_Inven_Extend()
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			ExpandDressroomReq req = new ExpandDressroomReq();
			req.dressroomId = RsGlobalUserMgr.Get.MyData.Inventory.DressRoomExpandDataID + 1;

			yield return RsNetwork.Get.RequestValrinor<ExpandDressroomRes>(req, Res_DressRoomInventoryExtend_Valrinor, 0f, true, 0f, true);
		}
		else
		{
			Req_DressroomInvenExpand req = new Req_DressroomInvenExpand();
			req.expandId = RsGlobalUserMgr.Get.MyData.Inventory.DressRoomExpandDataID + 1;

			yield return RsNetwork.Get.Request<Res_DressroomInvenExpand>(req, Res_DressRoomInventoryExtend_Client);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	/// <summary>
	/// Valrinor reply handler. On success it stores the returned dress room id in the live and
	/// edit-mode inventories, and recomputes each copy's unique slot counts against that copy's own
	/// equipped items.
	/// </summary>
	public static eCommonResponse Res_DressRoomInventoryExtend_Valrinor(Ref_CmdResult cmdResult, ExpandDressroomRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		// 패스스루 : 패킷이 실패했거나, 네트워크 오류가 발생
		if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
			return eCommonResponse.PassThrough;

		// NextExecute : 패킷이 여러개일때, 최종 실패했을 경우
		
		if (cmdResult == Ref_CmdResult.NO_NEEDS_EXPAND_DRESSROOM)
		{
			// NO_NEEDS_EXPAND_DRESSROOM is tested before the general non-success branch, so this
			// result returns PassThrough instead of NextExecute.
			RsString.Get(Ref_MessageBox.Expand_Failed);

			return eCommonResponse.PassThrough;
		}

		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}

		RsGlobalUserMgr.Get.MyData.Inventory.DressRoomExpandDataID = res.dressroomId;

		CDEditMode.Get.EditInventory.DressRoomExpandDataID = res.dressroomId;
		
		RsGlobalUserMgr.Get.MyData.Inventory.UpdateUniqueSlotCountInfo(RsGlobalUserMgr.Get.MyData.Char.EquipItems);

		CDEditMode.Get.EditInventory.UpdateUniqueSlotCountInfo(CDEditMode.Get.EditCharactrEquip.EquipItems);

		// On this path money is overwritten with the server's value through SetByDB rather than
		// deducted locally.
		RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.money);

		CDEditMode.Get.EditProfile.SetByDB(res.money);

		// 이후 메세지가 였을 수 있기 때문에 PassThrough 처리
		RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_expand, false);

		RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

		// Opens the result window with the id that was just stored.
		RsUIMode.WindowInventoryExpandResult.Open(false, RsGlobalUserMgr.Get.MyData.Inventory.DressRoomExpandDataID);

		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Client-path counterpart of the Valrinor handler. It deducts priceType and priceValue from
	/// both profiles instead of setting money, recomputes unique slot counts only for the live
	/// inventory, and opens no result window.
	/// </summary>
	public static eCommonResponse Res_DressRoomInventoryExtend_Client(Ref_CmdResult cmdResult, Res_DressroomInvenExpand res, EventArgs args)
	{
		// 패스스루 : 패킷이 실패했거나, 네트워크 오류가 발생
		if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED
			|| cmdResult == Ref_CmdResult.SERVER_TIMEOUT
			|| cmdResult == Ref_CmdResult.CONNECT_ERROR)
		{
			return eCommonResponse.PassThrough;
		}

		// NextExecute : 패킷이 여러개일때, 최종 실패했을 경우
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}

		RsGlobalUserMgr.Get.MyData.Inventory.DressRoomExpandDataID = res.expandId;

		CDEditMode.Get.EditInventory.DressRoomExpandDataID = res.expandId;

		RsGlobalUserMgr.Get.MyData.Inventory.UpdateUniqueSlotCountInfo(RsGlobalUserMgr.Get.MyData.Char.EquipItems);

		CDEditMode.Get.EditProfile.PaymentPrice(res.priceType, res.priceValue, false);

		RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(res.priceType, res.priceValue, false);

		// 이후 메세지가 들어올 수도 있기 때문에 PassThrough 처리
		RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_expand, false);

		RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// PaymentPrice is called with true and its return value serves as the affordability test; on
	/// false the not-enough message for that currency is shown. Cash and real cash purchases ask
	/// for confirmation, showing the price and the currency name, while other currencies start the
	/// request at once.
	/// </summary>
	public static void Do_OpenZone(int zoneID, Ref_PriceType priceType, int priceValue)
	{
		if (RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(priceType, priceValue, true))
		{
			var priceTypeData = DBC_PriceType.GetData(( int)priceType);
			if (priceTypeData != null)
			{
				if (priceType == Ref_PriceType.CASH || priceType == Ref_PriceType.REALCASH)
				{
					RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask, (RsUIMessageBox msgBox, Type_MessageBoxResult result) =>
					{
						if (result == Type_MessageBoxResult.OK)
						{
							// CurrentFieldID is read when OK is pressed, not when the box opens.
							RsTask.Get.Request(_OpenZone(RsGlobalUserMgr.Get.MyData.Home.CurrentFieldID, zoneID, priceType));
						}

					}, priceValue, priceTypeData.Name);
				}
				else
				{
					RsTask.Get.Request(_OpenZone(RsGlobalUserMgr.Get.MyData.Home.CurrentFieldID, zoneID, priceType));
				}
			}
			else
			{
				//Error.
			}
		}
		else
		{
			RsUtil.ShowNotEnoughValueMsgBox(priceType);
		}
	}

	/// <summary>
	/// Shows the zone-open loading window, sends the request, and waits for the loading animation
	/// to finish. It then applies any stored reply, shows the result window, and queues follow-up
	/// tasks.
	/// </summary>
	public static IEnumerator _OpenZone(int fieldUniqueKey, int zoneID, Ref_PriceType priceType)
	{
		// Clears the shared reply fields so a reply left from an earlier open cannot be applied;
		// the handlers set them only on success.
		mResFieldOpenZone_Client = null;
		mResFieldOpenZone_Valrinor = null;

		CDField cdField = null;

		RsUIMode.WindowCraftingLoading.ShowZoneOpenLoadingWindow(DBC_ZoneList.GetData(zoneID));

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			OpenZoneReq req = new OpenZoneReq();

			// The Valrinor request names the field by its unique key, looked up from the field id,
			// while the client request sends the field id directly.
			cdField = RsGlobalUserMgr.Get.MyData.Home.GetFieldByFieldID(fieldUniqueKey);

			req.fieldSeq = cdField.Field_UniqueKey;
			req.zoneId = zoneID;
			req.priceType = (int)priceType;
			
			yield return RsNetwork.Get.RequestValrinor<OpenZoneRes>(req, OnRes_OpenZone_Valrinor, 0f, true, 0f, true);
		}
		else
		{
			REQ_OPEN_ZONE req = new REQ_OPEN_ZONE();

			req.Field_ID = fieldUniqueKey;
			req.Zone_ID = zoneID;
			req.PayPriceType = priceType;

			yield return RsNetwork.Get.Request<RES_OPEN_ZONE>(req, OnRes_OpenZone_Client);
		}

		// Signals to the loading window that the server work is over, then polls once per frame
		// until it reports IsComplete.
		RsUIMode.WindowCraftingLoading.IsProcessEnd = true;
		while (RsUIMode.WindowCraftingLoading.IsComplete == false)
		{
			yield return null;
		}

		if (RsUIGlobalCommon.Get.IsPacketWaitWindow(eRsLock._Wait_LoadingUI))
		{
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._Wait_LoadingUI, false);
		}

		// Gathers the unique keys of field objects unlocked by the zone. The Valrinor path merges
		// the keys of the added and updated dictionaries; the client path takes
		// FieldObject_UniqueKey from each non-null entry.
		List<long> unlockObjectUniqueKeyList = new List<long>();
		
		// If neither field is set, nothing is applied. cdField then keeps the field found before
		// the request on the Valrinor path and stays null on the client path.
		if (mResFieldOpenZone_Client != null || mResFieldOpenZone_Valrinor != null)
		{
			if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
			{
				RsGlobalUserMgr.Get.MyData.UpdateByOpenZone(mResFieldOpenZone_Valrinor);

				cdField = RsGlobalUserMgr.Get.MyData.Home.GetFieldByUniqueKey(mResFieldOpenZone_Valrinor.fieldSeq);

				if (mResFieldOpenZone_Valrinor.fieldObjects != null)
				{
					if (mResFieldOpenZone_Valrinor.fieldObjects.added != null)
						unlockObjectUniqueKeyList.AddRange(mResFieldOpenZone_Valrinor.fieldObjects.added.Keys.ToList());
					if (mResFieldOpenZone_Valrinor.fieldObjects.updated != null)
						unlockObjectUniqueKeyList.AddRange(mResFieldOpenZone_Valrinor.fieldObjects.updated.Keys.ToList());
				}
			}
			else
			{
				RsGlobalUserMgr.Get.MyData.UpdateByOpenZone(mResFieldOpenZone_Client);

				cdField = RsGlobalUserMgr.Get.MyData.Home.GetFieldByFieldID(mResFieldOpenZone_Client.Field_ID);

				if (mResFieldOpenZone_Client.UnLockedFieldObjects != null)
				{
					for (int i = 0; i < mResFieldOpenZone_Client.UnLockedFieldObjects.Count; i++)
					{
						var fieldObjectData = mResFieldOpenZone_Client.UnLockedFieldObjects[i];

						if (fieldObjectData != null)
						{
							unlockObjectUniqueKeyList.Add(fieldObjectData.FieldObject_UniqueKey);
						}
					}
				}
			}
		}


		// Ends the crafting-loading UI mode and waits until its window is hidden before the result
		// window is shown.
		RsUIMode.End(eRsUIMode.Craft_Loading);
		while (RsUIMode.WindowCraftingLoading.IsShowWindow)
		{
			yield return null;
		}

		RsUIMode.WindowZoneOpenResult.ShowZoneOpenResult();

		// 기본 팜 세팅은 오브젝트가 다 만들어진 데시 잡아줌
		if (cdField != null && cdField == RsGlobalUserMgr.Get.MyData.Home.CurrentField)
		{
			RsTask.Get.AddTaskAtNext(new RsTask_SettingZoneState(cdField, unlockObjectUniqueKeyList));
		}

		if (RsRoomGridMaker.instance != null)
			RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(RsRoomGridMaker.instance.CreateGridTask(zoneID)));

		// Clears the shared fields again so no later read sees this reply.
		mResFieldOpenZone_Client = null;
		mResFieldOpenZone_Valrinor = null;

		yield return null;
	}

	/// <summary>
	/// Stores the reply only when data.Result is Success. NotEnoughPayment shows the message for
	/// the reply's price type, and any other result shows a box with the error code.
	/// </summary>
	private static eCommonResponse OnRes_OpenZone_Client(Ref_CmdResult cmdResult, RES_OPEN_ZONE data, EventArgs args)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}

		if (data.Result == RES_OPEN_ZONE.eResult.Success)
		{
			mResFieldOpenZone_Client = data;
		}
		else if (data.Result == RES_OPEN_ZONE.eResult.NotEnoughPayment)
		{
			RsUtil.ShowNotEnoughValueMsgBox(data.PayPriceType);
		}
		else
		{
			RsString.MsgBoxOk(string.Format("Zone Open Failed !!! ErrorCode = {0}", data.Result), null);
		}

		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Stores any successful reply; on failure the field stays null, so _OpenZone applies nothing.
	/// </summary>
	private static eCommonResponse OnRes_OpenZone_Valrinor(Ref_CmdResult cmdResult, OpenZoneRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		else
		{
			mResFieldOpenZone_Valrinor = data;
		}

		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Shared session state: None, then Start, then End. The empty-list branch of
	/// End_Farming_Harvest returns it to None.
	/// </summary>
	public static eFarmingHarvestState FarmingHarvestState { get; set; } = eFarmingHarvestState.None;

	/// <summary>
	/// Starts a session only when the state is None and no entity list exists, which prevents a
	/// second session from starting. It also records the user's experience and used slot count at
	/// the start.
	/// </summary>
	public static bool Start_Farming_Harvest()
	{
		if (FarmingHarvestState == eFarmingHarvestState.None
			&& HarvestEntityList == null)
		{
			HarvestEntityList = new List<RsHarvestEntity>();
			FarmingHarvestState = eFarmingHarvestState.Start;

			CDHudDisplay.SettingBegin(true, false, false, false, true);

			HarvestDirectionUserExp = RsGlobalUserMgr.Get.MyData.LevelInfo.UserExp;
			HarvestDirectionInventoryCount = RsGlobalUserMgr.Get.MyData.Inventory.CurrentInventorySlotCount;

			return true;
		}

		return false;
	}

	/// <summary>
	/// Succeeds only from Start. If entities were collected, they are handed to _Harvest_Reqeust
	/// together with waitSeconds; otherwise the list and state are reset at once. Returns true
	/// whenever the state was Start.
	/// </summary>
	public static bool End_Farming_Harvest(float waitSeconds)
	{
		if (FarmingHarvestState == eFarmingHarvestState.Start)
		{
			FarmingHarvestState = eFarmingHarvestState.End;

			if (HarvestEntityList != null && HarvestEntityList.Count > 0)
			{
				RsTask.Get.Request(_Harvest_Reqeust(waitSeconds));
			}
			else
			{
				HarvestEntityList = null;

				FarmingHarvestState = eFarmingHarvestState.None;
			}
			return true;
		}

		return false;
	}

	/// <summary>
	/// During the tutorial, the harvest is handed to RsLocalFarming without any session checks.
	/// Otherwise the object must belong to a farm with Farm_ID above zero and Complete status.
	/// </summary>
	public static bool Do_Farming_Harvest_One(RsPlacementObject placementObject)
	{
		if (Constants.IsStartTutorial)
		{
			return RsLocalFarming.Do_Farming_Harvest(placementObject);
		}

		if (FarmingHarvestState != eFarmingHarvestState.Start)
		{
			return false;
		}

		CDField currentField = RsGlobalUserMgr.Get.MyData.Home.CurrentField;
		CDFieldObject cdFieldObject = placementObject.contextData;
		if (currentField != null && cdFieldObject != null && cdFieldObject.FarmingKind != CDFieldObject.eFarmingKind.Non)
		{
			CDFarm cdFarm = cdFieldObject.CurrentFarm;
			if (cdFarm != null && cdFarm.Farm_ID > 0)
			{
				if (cdFarm.CurrentStatus != CDFarm.eStatus.Complete)
				{
					return false;
				}

				// Sums the base, rare and quest item counts per item id. For example, base {5:2},
				// rare {5:1} and quest {7:1} give {5:3, 7:1}.
				Dictionary<int, int> nextItemDic = new Dictionary<int, int>();

				IDictionaryEnumerator enumerator = cdFarm.BaseItemDic.GetEnumerator();
				while (enumerator.MoveNext())
				{
					int itemID = (int)enumerator.Key;
					int value = (int)enumerator.Value;

					int nextValue = 0;
					// A missing key leaves nextValue at 0, so the first amount is stored as is.
					nextItemDic.TryGetValue(itemID, out nextValue);
					nextItemDic[itemID] = nextValue + value;
				}

				enumerator = cdFarm.RareItemDic.GetEnumerator();
				while (enumerator.MoveNext())
				{
					int itemID = (int)enumerator.Key;
					int value = (int)enumerator.Value;

					int nextValue = 0;
					nextItemDic.TryGetValue(itemID, out nextValue);
					nextItemDic[itemID] = nextValue + value;
				}

				enumerator = cdFarm.QuestItemDic.GetEnumerator();
				while (enumerator.MoveNext())
				{
					int itemID = (int)enumerator.Key;
					int value = (int)enumerator.Value;

					int nextValue = 0;
					nextItemDic.TryGetValue(itemID, out nextValue);
					nextItemDic[itemID] = nextValue + value;
				}

				int nextInventoryUsedSlot = 0;
				int nextInventoryStackSlot = 0;
				// Checks whether the inventory can take every summed item; the result is a set of
				// flags tested bitwise below.
				CDUser.eEnoughItemSlotResult result = RsGlobalUserMgr.Get.MyData.IsEnoughItemSlotCount(nextItemDic.Keys.ToArray(),
					nextItemDic.Values.ToArray(), ref nextInventoryUsedSlot, ref nextInventoryStackSlot);

				// Check Slot
				if ((result & CDUser.eEnoughItemSlotResult.StackItemOver) == CDUser.eEnoughItemSlotResult.StackItemOver)
				{
					if ((result & CDUser.eEnoughItemSlotResult.IsCanInventoryExpand) == CDUser.eEnoughItemSlotResult.IsCanInventoryExpand)
					{
						RsUIMode.WindowPopupExtend.ShowInventoryExtendWindow(RsString.Get(Ref_GameString.Store_Failed_Add_Space));
					}
					else
					{
						RsString.MsgBox(Ref_MessageBox.Farming_Failed_No_Space);
					}
				}

				if ((result & CDUser.eEnoughItemSlotResult.UniqueItemOver) == CDUser.eEnoughItemSlotResult.UniqueItemOver)
				{
					if ((result & CDUser.eEnoughItemSlotResult.IsCanDressroomExpand) == CDUser.eEnoughItemSlotResult.IsCanDressroomExpand)
					{
						RsUIMode.WindowPopupExtend.ShowDressRoomExtendWindow(RsString.Get(Ref_GameString.Store_Failed_Add_Dressroom));
					}
					else
					{
						RsString.MsgBox(Ref_MessageBox.Farming_Failed_No_Dressroom);
					}
				}

				// The harvest animation starts only when the result is exactly Success. Any other
				// flag combination skips it, and the method still returns true.
				if (result == CDUser.eEnoughItemSlotResult.Success)
				{
					RsTask.StartCoroutine(_Harvest_Direction(placementObject, cdFarm, currentField.Field_ID));
				}

				return true; //여기서는 false 리턴하면 안됩니다 !! 이거 소스 문제있는 거임; fieldobject에서도 이렇게 하면 파밍이 멈춤.
			}
		}

		return false;
	}
}
