/*
 * Runs the crafting window that makes items. SetCraftingMakeWindow fills the shared CDCraftingMake
 * context from a crafting slot and sizes the count slider. OnButton_MakeItem checks the time
 * window, counts, inventory space and price, then queues the _MakeItem coroutine. That coroutine
 * sends one of three requests, depending on the network kind and the field type. The response
 * handlers only store the result in fields; once the loading window completes, Res_MakeItemProcess
 * applies and clears it, so a handler must run before processing. m_detailInfo and CraftingObject
 * hold the current selection for every later button.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ContextLink(typeof(CDCraftingMake))]
public class RsUIWindowCraftingMake : RsUIWindow
{
	public RsUICommonItemInfo m_TopDataInfo;

	public UIWidget m_DyeingColorInfoWidget;

	public UISlider m_CountSlider;

	public RsUIItemMaterialSlot[] m_ItemMaterialSlots;

	public RsUIItemMaterialSlot[] m_CraftingRareSlots;

	/// <summary>
	/// Slot last passed to SetCraftingMakeWindow; null until then, and reused by refresh, make,
	/// favorite and back actions.
	/// </summary>
	private CDCraftingDetailSlot m_detailInfo;

	/// <summary>
	/// Field object the window was opened from; null for recipe crafting, in which case the
	/// home-field request sends 0 as its key.
	/// </summary>
	private CDFieldObject CraftingObject;

	public RsUIChildWidgetAlign m_Align;

	public UIToggle m_BuffTooltipToggle;

	public GameObject[] OddPosition;

	public GameObject[] EvenPosition;

	public RsPlacementObject CraftingTool;

	public RsObjectHandler m_OrignTargetHandler;

	public RsObjectHandler m_CurrentTargetHandler;

	public RsUIBaseItemSlotInfo m_OrignItemSlotInfo;

	public RsUIBaseItemSlotInfo m_CurrentTargetItemSlotInfo;

	public CDFieldObject OrignTargetCraftingObject;

	public CDFieldObject CurrentTargetCraftingObject;

	/// <summary>
	/// Set by Res_MakeItem_Client and cleared by Res_MakeItemProcess; when non-null it is processed
	/// in preference to _resValrinor.
	/// </summary>
	private RES_CRAFTING_MAKEITEM _resClient;

	/// <summary>
	/// Filled by both Valrinor handlers; the visited response is copied into a CraftItemRes so
	/// processing has a single Valrinor path.
	/// </summary>
	private CraftItemRes _resValrinor;

	/// <summary>
	/// Level-up list detached from the Valrinor sub-info; each successful Valrinor handler
	/// overwrites it, with null when none came.
	/// </summary>
	private List<LevelUpInfo> _resValrinorLevelUpInfo;

	private ResLevelUpInfo _resLevelUpInfo;

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
	}

	/// <summary>
	/// While the tutorial runs, the slider thumb's collider is off, so the count cannot be dragged.
	/// </summary>
	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		if (Constants.IsStartTutorial)
		{
			m_CountSlider.thumb.GetComponent<Collider2D>().enabled = false;
		}
		else
		{
			m_CountSlider.thumb.GetComponent<Collider2D>().enabled = true;
		}
	}

	/// <summary>
	/// Hides the dyeing color widget and releases the detail window's current slot before the
	/// window goes away.
	/// </summary>
	protected override void OnHideBefore()
	{
		CDCraftingMake.Get.IsShowDyeingColorWidget = false;
		RsUIMode.WindowCraftingDetail.OffCurrentSlot();
	}

	/// <summary>
	/// Crafting steps are cleared unless Craft_Ready is still active. The room character and friend
	/// avatars hidden by SetCraftingMakeWindow are restored for recipe crafting or when neither
	/// craft mode remains. If Craft_Select is current, the detail window gets IsMoveAterEnd, which
	/// OnButton_Close reads to skip the camera rollback.
	/// </summary>
	protected override void OnHideAfter()
	{
		if (!RsUtil.IsExistModeNow(eRsUIMode.Craft_Ready))
		{
			RsCraftingStepMgr.Get.ClearStep();
		}
		if (CDCraftingMake.Get.IsRecipeCrafting)
		{
			RsObjectHandler.UniqueRoomCharHandler.IsObjectActive = true;
			if (RsFriendAvatarManager.GET != null)
			{
				RsFriendAvatarManager.GET.SetActiveAll(true);
			}
		}
		else if (!RsUtil.IsExistModeNow(eRsUIMode.Craft_Select, eRsUIMode.Craft_Ready))
		{
			RsObjectHandler.UniqueRoomCharHandler.IsObjectActive = true;
			if (RsFriendAvatarManager.GET != null)
			{
				RsFriendAvatarManager.GET.SetActiveAll(true);
			}
		}
		else if (RsUIMode.Current == eRsUIMode.Craft_Select)
		{
			RsUIMode.WindowCraftingDetail.IsMoveAterEnd = true;
		}
	}

	/// <summary>
	/// Moves the crafting step toward the original target; the current-target button passes true.
	/// </summary>
	public void OnButton_MoveOrignCrafting()
	{
		RsCraftingStepMgr.Get.MoveStep(false);
	}

	public void OnButton_MoveCurrentCrafting()
	{
		RsCraftingStepMgr.Get.MoveStep(true);
	}

	/// <summary>
	/// Redraws from the stored slot as update-only, so there is no date check, no mode change and
	/// no target setup, and the recipe flag is left as it was.
	/// </summary>
	public void UpdateCraftingMakeWindow()
	{
		if (m_detailInfo != null)
		{
			SetCraftingMakeWindow(m_detailInfo, CraftingObject, SetFirstTarget: false, IsUpdateOnly: true, UseMoveBtn: false, IsSetTarget: false, IsRecipeCrafting: false);
		}
	}

	/// <summary>
	/// Recipe crafting has no field object, so item data comes from the detail window's
	/// ItemDataByCraftingObjectItemId instead.
	/// </summary>
	public void SetRecipeCraftingMakeWindow(CDCraftingDetailSlot detailInfo)
	{
		if (detailInfo != null)
		{
			SetCraftingMakeWindow(detailInfo, null, SetFirstTarget: false, IsUpdateOnly: false, UseMoveBtn: false, IsSetTarget: true, IsRecipeCrafting: true);
		}
	}

	/// <summary>
	/// Stores the selection, fills the context and slider, and on a first open pushes the crafting
	/// UI modes; a null slot is ignored.
	/// </summary>
	public void SetCraftingMakeWindow(CDCraftingDetailSlot detailInfo, CDFieldObject CraftingObject, bool SetFirstTarget = false, bool IsUpdateOnly = false, bool UseMoveBtn = false, bool IsSetTarget = true, bool IsRecipeCrafting = false)
	{
		if (detailInfo == null)
		{
			return;
		}
		this.CraftingObject = CraftingObject;
		m_detailInfo = detailInfo;
		DBC_CraftingData craftingData = detailInfo.dbcCraftingData;
		if (craftingData == null)
		{
			craftingData = DBC_CraftingData.GetData(detailInfo.dbcCraftingData.CraftId);
		}
		if (craftingData != null)
		{
			// The date check applies only when the window is first opened, not on an update or
			// while it is already shown.
			if (!IsUpdateOnly && !RsUIMode.WindowCraftingMake.IsShowWindow && !RsUtil.IsAvailableByDateTime(craftingData.StartDate, craftingData.EndDate))
			{
				RsString.MsgBox(Ref_MessageBox.Craft_Timeover);
				return;
			}
			// The room character stays hidden while the window is up; OnHideAfter turns it back
			// on.
			if (RsObjectHandler.UniqueRoomCharHandler.IsObjectActive)
			{
				RsObjectHandler.UniqueRoomCharHandler.IsObjectActive = false;
			}
			// Step targets are set up only for a direct selection, not when called through the
			// move buttons.
			if (!UseMoveBtn && IsSetTarget)
			{
				RsCraftingStepMgr.Get.SettingStep(detailInfo, CraftingObject, SetFirstTarget, IsRecipeCrafting);
			}
			// Cleared before the context is refilled for the new recipe.
			CDCraftingMake.Get.IsHaveDyeingColor = false;
			CDCraftingMake.Get.SetCraftingMakeWindow(m_TopDataInfo, m_ItemMaterialSlots, m_CraftingRareSlots, craftingData);
			CDCraftingMake.Get.SetCraftingObjectInfo((CraftingObject != null) ? CraftingObject.ItemData : RsUIMode.WindowCraftingDetail.ItemDataByCraftingObjectItemId);
			detailInfo.UpdateCraftingDetailSlotInfo();
			// Runs after the slot info is updated, so the slider is sized from the refreshed
			// counts.
			SetMakeValueInfo(detailInfo);
			SetContext(CDCraftingMake.Get);
			// A plain refresh keeps the earlier recipe flag; only a fresh open or a move-button
			// call replaces it.
			if (!IsUpdateOnly || UseMoveBtn)
			{
				CDCraftingMake.Get.IsRecipeCrafting = IsRecipeCrafting;
			}
			// With recipe crafting, or when Craft_Select is already open, only Craft_Ready is
			// pushed; otherwise Select and Ready are begun together as a mode task list.
			if (!IsUpdateOnly && !RsUIMode.WindowCraftingMake.IsShowWindow)
			{
				if (CDCraftingMake.Get.IsRecipeCrafting || RsUtil.IsExistModeNow(eRsUIMode.Craft_Select))
				{
					RsUIMode.Begin(eRsUIMode.Craft_Ready);
				}
				else
				{
					RsUIMode.BeginList(RsUIMode.eOption.useModeTask, eRsUIMode.Craft_Select, eRsUIMode.Craft_Ready);
				}
			}
			if (m_Align != null)
			{
				m_Align.ReAlign();
			}
			if (m_BuffTooltipToggle != null)
			{
				m_BuffTooltipToggle.Set(state: false, forceUpdate: true);
			}
			EventExecuteUpdateInfo();
		}
	}

	/// <summary>
	/// The slider gets one step per makeable count. Its value starts at 1 when there is a single
	/// step and at 0 otherwise; both map to a count of 1 in GetCurrentMakeCount.
	/// </summary>
	public void SetMakeValueInfo(CDCraftingDetailSlot detailInfo)
	{
		if (null == m_CountSlider)
		{
			return;
		}
		int addCraftCount = GetAddCraftCount();
		int makePossibleCount = GetMakePossibleCount(detailInfo, addCraftCount);
		m_CountSlider.numberOfSteps = makePossibleCount;
		int makePossible = (detailInfo.IsCraftingMakePossible ? 1 : 0);
		CDCraftingMake.Get.UpdateContextData(detailInfo, makePossibleCount, makePossible, addCraftCount);
		m_CountSlider.value = ((m_CountSlider.numberOfSteps == 1) ? 1 : 0);
		m_CountSlider.ForceUpdate();
	}

	/// <summary>
	/// Adds the user's craft-count buff to a pet bonus. The pet bonus counts only when the equipped
	/// pet is not angry and its buff type is GETITEMANDCRAFT or CRAFTCOUNTMAX, and only if its
	/// preset row exists.
	/// </summary>
	private int GetAddCraftCount()
	{
		int buffValue = RsGlobalUserMgr.Get.MyData.GetBuffValue(Ref_BuffDesc.BN_CRAFTCOUNTMAX);
		CDPet equipPet = RsGlobalUserMgr.Get.MyData.PetHouse.GetEquipPet();
		if (equipPet != null && !equipPet.IsAngry)
		{
			switch (equipPet.GetPetBuffType())
			{
			case Type_PetBuffType.GETITEMANDCRAFT:
			case Type_PetBuffType.CRAFTCOUNTMAX:
			{
				DBC_PetBuffPresetData petBuffPresetData = DBC_PetBuffPresetData.GetData(equipPet.GetPetBuffPresetId());
				if (petBuffPresetData != null)
				{
					buffValue += petBuffPresetData.AddCraftCount;
				}
				break;
			}
			}
		}
		return buffValue;
	}

	/// <summary>
	/// Caps the slot's makeable count at CraftMax plus the bonus, when the slot allows the bonus.
	/// For example, CraftMax 10 with a bonus of 5 gives 15, so a makeable count of 20 becomes 15
	/// and 7 stays 7.
	/// </summary>
	private int GetMakePossibleCount(CDCraftingDetailSlot detailInfo, int addCraftCount)
	{
		int maxCount = detailInfo.dbcCraftingData.CraftMax + (detailInfo.EnableAddCountBuff ? addCraftCount : 0);
		return (detailInfo.CraftingMakePossibleCount >= maxCount) ? maxCount : detailInfo.CraftingMakePossibleCount;
	}

	public void OnButton_AddMakeCount()
	{
		if (!(null == m_CountSlider))
		{
			// One step is 1/(steps-1); with 5 steps it is 0.25, and the result is clamped to 1.
			// With a single step the float division gives infinity, which the clamp turns into 1.
			float step = 1f / (m_CountSlider.numberOfSteps - 1);
			m_CountSlider.value = Mathf.Min(1f, m_CountSlider.value + step);
		}
	}

	public void OnButton_MinusMakeCount()
	{
		if (!(null == m_CountSlider))
		{
			float step = 1f / (m_CountSlider.numberOfSteps - 1);
			m_CountSlider.value = Mathf.Max(0f, m_CountSlider.value - step);
		}
	}

	/// <summary>
	/// When the materials are not enough the value is forced to 0, but a single-step slider is then
	/// pushed back to 1. Only a multi-step slider reports its count to the context.
	/// </summary>
	public void OnChanged_SetMakeCountValue()
	{
		if (null == m_CountSlider)
		{
			return;
		}
		if (!CDCraftingMake.Get.IsMakePossibleUseMaterial)
		{
			m_CountSlider.value = 0f;
		}
		if (m_CountSlider.numberOfSteps == 1)
		{
			m_CountSlider.value = 1f;
		}
		else if (m_CountSlider.numberOfSteps > 1)
		{
			CDCraftingMake.Get.ChangedCurrentSetMakeCount(GetCurrentMakeCount());
		}
		EventExecuteUpdateInfo();
	}

	/// <summary>
	/// Maps the slider value to a count from 1 to steps. With 5 steps, 0 gives 1, 0.25 gives
	/// (int)1.25+1 = 2, 0.5 gives 3, 0.75 gives 4, and 1 gives 5.
	/// </summary>
	public int GetCurrentMakeCount()
	{
		if (null == m_CountSlider)
		{
			return 1;
		}
		if (m_CountSlider.value == 0f)
		{
			return 1;
		}
		if (m_CountSlider.value == 1f)
		{
			return m_CountSlider.numberOfSteps;
		}
		int count = (int)(m_CountSlider.value * m_CountSlider.numberOfSteps);
		return count + 1;
	}

	/// <summary>
	/// CheckLimitCount shows its own possession-limit message when it fails; the general failure
	/// message appears only when the limits pass.
	/// </summary>
	public void OnButton_LackMatertal()
	{
		if (CheckLimitCount())
		{
			RsString.MsgBox(Ref_MessageBox.Craft_Failed);
		}
	}

	public void OnButton_MakeItem()
	{
		if (m_detailInfo == null)
		{
			return;
		}
		// A misplaced crafting object stops the craft before any other check.
		RsPlacementObject craftObject = ObjectManager.instance.GetCraftObject(m_detailInfo.dbcCraftingData.CraftType);
		if (craftObject != null && !ObjectManager.instance.CheckPositionCorrect(craftObject, RsObjectType.CRAFTING))
		{
			ObjectManager.Fabric_Exception_CheckPositionCorrect("CRAFTING");
			return;
		}
		if (!RsUtil.IsAvailableByDateTime(m_detailInfo.dbcCraftingData.StartDate, m_detailInfo.dbcCraftingData.EndDate))
		{
			RsString.MsgBox(Ref_MessageBox.Craft_Timeover);
			return;
		}
		if (0 >= m_detailInfo.CraftingMakePossibleCount)
		{
			RsString.MsgBox(Ref_MessageBox.Craft_Failed);
			return;
		}
		if (!CheckLimitCount())
		{
			return;
		}
		int makePossibleCount = GetMakePossibleCount(m_detailInfo, GetAddCraftCount());
		// The selected count is compared with the makeable count times the per-craft item value;
		// if it is larger, the UI is refreshed and the buff-ended message is shown.
		if (GetCurrentMakeCount() > makePossibleCount * CDCraftingMake.Get.GetItemValuePerOnce)
		{
			RsUtil.UpdateUIByChange();
			RsString.MsgBox(Ref_MessageBox.CraftFailed_MaxCntBuffEnd);
			return;
		}
		bool isEnoughSlot = true;
		// Each output item is checked for inventory space at its amount times the count, with the
		// required items passed along; the first shortfall stops the craft.
		for (int i = 0; i < m_detailInfo.dbcCraftingData.GetItemIdArray.Length; i++)
		{
			isEnoughSlot = RsUtil.IsEnoghInventorySlot(m_detailInfo.dbcCraftingData.GetItemIdArray[i], m_detailInfo.dbcCraftingData.GetItemValueArray[i] * GetCurrentMakeCount(), m_detailInfo.dbcCraftingData.ReqItemIdArray, m_detailInfo.dbcCraftingData.ReqItemValueArray);
			if (!isEnoughSlot)
			{
				return;
			}
		}
		Ref_PriceType craftPriceType = m_detailInfo.dbcCraftingData.CraftPriceType;
		// A cash price asks for confirmation through Res_MakeItem, while any other affordable
		// price sends the request at once.
		if (RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(craftPriceType, CDCraftingMake.Get.TotalPriceValue))
		{
			if (craftPriceType == Ref_PriceType.CASH)
			{
				DBC_PriceType data = DBC_PriceType.GetData((int)craftPriceType);
				if (data != null)
				{
					RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask, Res_MakeItem, CDCraftingMake.Get.TotalPriceValue, data.Name);
				}
			}
			else
			{
				RsTask.Get.Request(_MakeItem());
			}
		}
		else
		{
			RsUtil.ShowNotEnoughValueMsgBox(craftPriceType);
		}
	}

	/// <summary>
	/// Checks the possession limit for every output item at its amount times the current count. On
	/// the first failure it shows the limit computed from the item's level arrays and returns
	/// false; an empty output list passes.
	/// </summary>
	private bool CheckLimitCount()
	{
		bool result = true;
		for (int i = 0; i < m_detailInfo.dbcCraftingData.GetItemIdArray.Length; i++)
		{
			result = RsGlobalUserMgr.Get.MyData.IsEnoughLimitCount(m_detailInfo.dbcCraftingData.GetItemIdArray[i], m_detailInfo.dbcCraftingData.GetItemValueArray[i] * GetCurrentMakeCount());
			if (!result)
			{
				DBC_ItemData data = DBC_ItemData.GetData(m_detailInfo.dbcCraftingData.GetItemIdArray[i]);
				if (data != null)
				{
					RsString.MsgBox(Ref_MessageBox.Item_Make_Failed_Possession_Limit, null, RsGlobalUserMgr.Get.MyData.GetItemLimitCount(data.LimitCntLevelArray, data.LimitCntArray));
				}
				return result;
			}
		}
		return result;
	}

	private void Res_MakeItem(RsUIMessageBox msgBox, Type_MessageBoxResult result)
	{
		if (result == Type_MessageBoxResult.OK)
		{
			RsTask.Get.Request(_MakeItem());
		}
	}

	/// <summary>
	/// The count sent is the slider count capped at the slot's makeable count. Valrinor crafting at
	/// home includes the field object key, while in another field it uses the visited request
	/// without it; other networks use REQ_CRAFTING_MAKEITEM. The loading window is shown before
	/// each request, and processing waits until it completes.
	/// </summary>
	private IEnumerator _MakeItem()
	{
		if (m_detailInfo == null || m_detailInfo.dbcCraftingData == null)
		{
			yield break;
		}
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			int craftingId = m_detailInfo.dbcCraftingData.CraftId;
			int count = Mathf.Min(GetCurrentMakeCount(), m_detailInfo.CraftingMakePossibleCount);
			long fieldObjectId = ((CraftingObject != null) ? CraftingObject.FieldObject_UniqueKey : 0);
			if (0 >= count)
			{
				RsString.MsgBox(Ref_MessageBox.Craft_Failed);
				yield break;
			}
			if (ObjectManager.instance.CurFieldType == FieldType.MyHome)
			{
				CraftItemReq req = new CraftItemReq();
				req.fieldObjectId = fieldObjectId;
				req.craftingId = craftingId;
				req.count = count;
				RsUIMode.WindowCraftingLoading.ShowCraftingLoadingWindow(m_detailInfo.dbcCraftingData);
				yield return RsNetwork.Get.RequestValrinor<CraftItemRes>(req, Res_MakeItem_Valrinor);
			}
			else
			{
				CraftItemVisitedReq req2 = new CraftItemVisitedReq();
				req2.craftingId = craftingId;
				req2.count = count;
				RsUIMode.WindowCraftingLoading.ShowCraftingLoadingWindow(m_detailInfo.dbcCraftingData);
				yield return RsNetwork.Get.RequestValrinor<CraftItemVisitedRes>(req2, Res_MakeItem_Visited_Valrinor);
			}
		}
		else
		{
			REQ_CRAFTING_MAKEITEM req3 = new REQ_CRAFTING_MAKEITEM();
			req3.MakeCraftingID = m_detailInfo.dbcCraftingData.CraftId;
			req3.MakeItemCount = Mathf.Min(GetCurrentMakeCount(), m_detailInfo.CraftingMakePossibleCount);
			RsUIMode.WindowCraftingLoading.ShowCraftingLoadingWindow(m_detailInfo.dbcCraftingData);
			yield return RsNetwork.Get.Request<RES_CRAFTING_MAKEITEM>(req3, Res_MakeItem_Client);
		}
		while (!RsUIMode.WindowCraftingLoading.IsComplete)
		{
			yield return null;
		}
		// Releases the loading-UI wait lock if it is still up before the result is applied.
		if (RsUIGlobalCommon.Get.IsPacketWaitWindow(eRsLock._Wait_LoadingUI))
		{
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._Wait_LoadingUI, false);
		}
		RsUIMode.WindowCraftingMake.Res_MakeItemProcess();
	}

	/// <summary>
	/// Connection failures and timeouts pass through without storing anything, and other errors go
	/// on to the next handler. On success the loading window is told the process ended, the result
	/// and any level-up are stored for Res_MakeItemProcess, and hasCraftComplete is set for
	/// OnButton_Close.
	/// </summary>
	public eCommonResponse Res_MakeItem_Client(Ref_CmdResult cmdResult, RES_CRAFTING_MAKEITEM res, EventArgs args)
	{
		if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
		{
			return eCommonResponse.PassThrough;
		}
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		RsUIMode.WindowCraftingLoading.IsProcessEnd = true;
		_resClient = res;
		if (res.LevelUpInfo != null && res.LevelUpInfo.IsLevelUp)
		{
			_resLevelUpInfo = new ResLevelUpInfo(res.LevelUpInfo);
			// The level-up info is detached from the response once it has been copied.
			res.LevelUpInfo = null;
		}
		else
		{
			_resLevelUpInfo = null;
		}
		RsNPCManager.Get.hasCraftComplete = true;
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Same result handling as the client handler, with level-ups taken from the Valrinor sub-info.
	/// </summary>
	public eCommonResponse Res_MakeItem_Valrinor(Ref_CmdResult cmdResult, CraftItemRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
		{
			return eCommonResponse.PassThrough;
		}
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		RsUIMode.WindowCraftingLoading.IsProcessEnd = true;
		_resValrinor = res;
		if (subInfo.levelUpInfos != null)
		{
			_resValrinorLevelUpInfo = subInfo.levelUpInfos;
			subInfo.levelUpInfos = null;
		}
		else
		{
			_resValrinorLevelUpInfo = null;
		}
		RsNPCManager.Get.hasCraftComplete = true;
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// A visited craft's response is copied into a CraftItemRes so that Res_MakeItemProcess handles
	/// it like a home craft.
	/// </summary>
	public eCommonResponse Res_MakeItem_Visited_Valrinor(Ref_CmdResult cmdResult, CraftItemVisitedRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
		{
			return eCommonResponse.PassThrough;
		}
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		RsUIMode.WindowCraftingLoading.IsProcessEnd = true;
		_resValrinor = new CraftItemRes();
		RsNetFunction.CopyTo(_resValrinor, res);
		if (subInfo.levelUpInfos != null)
		{
			_resValrinorLevelUpInfo = subInfo.levelUpInfos;
			subInfo.levelUpInfos = null;
		}
		else
		{
			_resValrinorLevelUpInfo = null;
		}
		RsNPCManager.Get.hasCraftComplete = true;
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Applies the stored result: HUD money change, result window and user data. The slot is then
	/// refreshed from the table row of the returned crafting id. With no stored result it returns
	/// before any refresh. Both results are nulled at the end so a later call does not apply them
	/// again.
	/// </summary>
	public void Res_MakeItemProcess()
	{
		int craftingId = 0;
		if (_resClient != null)
		{
			craftingId = _resClient.CraftingID;
			UserMoney adjustValue = RsGlobalUserMgr.Get.MyData.Profile.GetAdjustValue(_resClient.Profile);
			CDHudDisplay.SettingBegin(true, adjustValue, true);
			RsUIMode.WindowCraftingResult.SetCraftingResultWindow(_resClient, _resLevelUpInfo);
			RsGlobalUserMgr.Get.MyData.UpdateByCraftingMakeItem_Client(_resClient);
		}
		else
		{
			if (_resValrinor == null)
			{
				return;
			}
			craftingId = _resValrinor.craftingId;
			UserMoney adjustValue = RsGlobalUserMgr.Get.MyData.Profile.GetAdjustValue(_resValrinor.money);
			CDHudDisplay.SettingBegin(true, adjustValue, true);
			RsUIMode.WindowCraftingResult.SetCraftingResultWindow(_resValrinor, _resValrinorLevelUpInfo);
			RsGlobalUserMgr.Get.MyData.UpdateByCraftingMakeItem_Valrinor(_resValrinor);
		}
		if (m_detailInfo != null)
		{
			DBC_CraftingData data = DBC_CraftingData.GetData(craftingId);
			if (data != null)
			{
				m_detailInfo.SetCraftingDetailSlot(data);
			}
		}
		RsUtil.UpdateUIByChange();
		RsUIMode.WindowCraftingDetail.UpdateCraftingDetailList();
		RsUIMode.WindowCraftingDetail.UpdateByCrafting(m_detailInfo);
		_resClient = null;
		_resValrinor = null;
	}

	/// <summary>
	/// An item id of 0 means nothing to show.
	/// </summary>
	public void OnButton_ShowItemInfo()
	{
		if (CDCraftingMake.Get.GetCurrentItemId != 0)
		{
			RsUIMode.WindowItemInfo.SetShowItemInfo(CDCraftingMake.Get.GetCurrentItemId);
		}
	}

	public void OnButton_HideInfoPanel()
	{
		if (CDCraftingMake.Get.IsHaveDyeingColor)
		{
			CDCraftingMake.Get.IsShowDyeingColorWidget = false;
		}
	}

	public void OnButton_ShowDyeingColorPanel()
	{
		if (CDCraftingMake.Get.IsHaveDyeingColor)
		{
			CDCraftingMake.Get.IsShowDyeingColorWidget = true;
		}
	}

	/// <summary>
	/// Outside Craft_Select, the first field object in the current home field whose group matches
	/// the recipe is looked up. If one is found, the Ready mode is ended and the detail list is
	/// rebuilt on that object inside one show/hide batch that ends in Craft_Select; if none is
	/// found, nothing changes.
	/// </summary>
	public void OnButton_BackToCraftingSelect()
	{
		if (!RsUtil.IsExistModeNow(eRsUIMode.Craft_Select))
		{
			if (m_detailInfo != null && m_detailInfo.dbcCraftingData != null)
			{
				List<CDFieldObject> fieldObjectsByItemGroupId = RsGlobalUserMgr.Get.MyData.Home.CurrentField.GetFieldObjectsByItemGroupId(m_detailInfo.dbcCraftingData.CraftObjGroupId);
				CraftingObject = ((fieldObjectsByItemGroupId.Count != 0) ? fieldObjectsByItemGroupId[0] : null);
				if (CraftingObject != null && (CraftingObject == null || CraftingObject.ItemData.ItemGroupId == m_detailInfo.dbcCraftingData.CraftObjGroupId))
				{
					RsUIGlobalWindowMgr.Get.BeginShowHideBatchProcessing("BackToCraftingSelectProcess");
					RsUIMode.End(eRsUIMode.Craft_Ready, default(RsUIMode.eOption));
					RsUIMode.WindowCraftingDetail.SetCraftingDetail(m_detailInfo.dbcCraftingData.CraftType, CraftingObject.Item_ID, CraftingObject, false, false);
					RsUIMode.WindowCraftingDetail.FocusSlotByItemId(m_detailInfo.dbcCraftingData.CraftId);
					RsUIGlobalWindowMgr.Get.EndShowHideBatchProcessing("BackToCraftingSelectProcess", new RsUIModeArgs(eRsUIMode.Craft_Select));
				}
			}
			else
			{
				RsUIMode.End(eRsUIMode.Craft_Ready);
			}
		}
		else
		{
			RsUIMode.End(eRsUIMode.Craft_Ready);
		}
	}

	/// <summary>
	/// Ends both craft modes or only Ready. The camera is rolled back only when the detail window
	/// is in crafting mode and not flagged to move after ending. Summon NPCs are reactivated, and a
	/// pending craft completion triggers one random craft action before the flag is reset.
	/// </summary>
	public void OnButton_Close()
	{
		if (RsUtil.IsExistModeNow(eRsUIMode.Craft_Select))
		{
			RsUIMode.EndList(default(RsUIMode.eOption), eRsUIMode.Craft_Ready, eRsUIMode.Craft_Select);
			if (!RsUIMode.WindowCraftingDetail.IsMoveAterEnd && RsUIMode.WindowCraftingDetail.isCraftingMode)
			{
				CameraCtrl.instance.RollBackCamera_Carft();
			}
		}
		else
		{
			RsUIMode.End(eRsUIMode.Craft_Ready);
		}
		if (RsNPCManager.Get != null)
		{
			RsNPCManager.Get.SetSummonNPCActive(isActive: true, isAction: true);
			if (RsNPCManager.Get.hasCraftComplete)
			{
				RsNPCManager.Get.SetRandomSummonNPCAction(Type_SummonNpcActionType.CRAFT);
				RsNPCManager.Get.hasCraftComplete = false;
			}
		}
	}

	public void OnButton_ExpLimitAlarm()
	{
		RsString.MsgBox(Ref_MessageBox.CraftingExp_Limit_Alarm);
	}

	/// <summary>
	/// Toggles the favorite keyed by the craft id string, using whether that key is already loaded.
	/// The wait lock stays up until the add or remove callback arrives.
	/// </summary>
	public void OnButton_SetFavorite()
	{
		if (m_detailInfo != null)
		{
			string strSubKey = m_detailInfo.dbcCraftingData.CraftId.ToString();
			bool isFavorite = RsNetworkEtcData.Get.HasLoadedValue(eEtcDataType.FavoriteCraft, strSubKey);
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._SetFavorite, true);
			if (isFavorite)
			{
				RsNetworkEtcData.Get.RequestRemoveEtcData(eEtcDataType.FavoriteCraft, strSubKey, OnResRemoveFavorite);
			}
			else
			{
				RsNetworkEtcData.Get.RequestSetEtcData(eEtcDataType.FavoriteCraft, strSubKey, string.Empty, OnResAddFavorite);
			}
		}
	}

	private void OnResAddFavorite()
	{
		OnResSetFavorite(Ref_MessageBox.Crafting_Favorite_On, IsFavorite: true);
	}

	private void OnResRemoveFavorite()
	{
		OnResSetFavorite(Ref_MessageBox.Crafting_Favorite_Off, IsFavorite: false);
	}

	/// <summary>
	/// Releases the wait lock and rereads the favorite state from the loaded data instead of
	/// trusting the flag, then refocuses the slot and refreshes the list.
	/// </summary>
	private void OnResSetFavorite(Ref_MessageBox msg, bool IsFavorite)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._SetFavorite, false);
		RsString.MsgBox(msg);
		if (m_detailInfo != null)
		{
			CDCraftingMake.Get.IsFavoriteCrafting = RsNetworkEtcData.Get.HasLoadedValue(eEtcDataType.FavoriteCraft, m_detailInfo.dbcCraftingData.CraftId.ToString());
			RsUIMode.WindowCraftingDetail.FocusSlotByItemId(m_detailInfo.dbcCraftingData.CraftId);
		}
		RsUIMode.WindowCraftingDetail.UpdateCraftingDetailList();
	}
}
