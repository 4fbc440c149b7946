/*
 * Drives the dye preview popup: it previews the colors a dye can produce, sends the dye request,
 * and hands the outcome to the result window. OpenDyeReadyUI fills the item slots and either
 * builds DyeColorList for a random dye or applies a fixed custom color, and Update then cycles the
 * preview through DyeColorList. OnClickDye picks a weighted color index, closes the dye windows
 * and queues _DyeItem. _DyeItem waits for the loading window and then opens RsUIWindowDyeResult.
 * Both network kinds write the new color id into the inventory item and its equipped copy and take
 * one dye off the local count, but the client path does this inside its response handler while the
 * Valrinor path does it in ApplyDyeColor after loading ends.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 염색 팝업 UI.<br/>
/// UI Type : Ref_WindowType.TOP
/// </summary>
[ContextLink(typeof(CDDye))]
public class RsUIWindowDyeReady : RsUIWindow
{
	public RsUIBaseItemSlotInfo TargetItem;
	public RsUIBaseItemSlotInfo NewItem;

	public RsUICustomColorInfo TargetCustomColor;
	public RsUICustomColorInfo NewCustomColor;

	CDInventoryStackItem m_DyeItem = null;
	CDInventoryUniqItem m_DyeTargetItem = null;
	/// <summary>
	/// Seconds between preview color steps in Update. With the default 1.0 and lastTime 10.0, the
	/// next step happens once Time.time reaches 11.0.
	/// </summary>
	public float ChangeTime = 1.0f;

	/// <summary>
	/// Time of the last preview step. It is set only on the random-dye path of OpenDyeReadyUI, and
	/// Update ignores it while it is zero.
	/// </summary>
	float lastTime = 0;
	/// <summary>
	/// Keeps growing past the list size and is wrapped with a modulo in Update.
	/// </summary>
	int nColorIndex = 0;
	/// <summary>
	/// Turned off by OnHideAfter and on again by OpenDyeReadyUI, so the preview only cycles while
	/// the popup is open.
	/// </summary>
	bool bColorUpdate = true;

	#region Event Functions
	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();

		// 로컬 컨텍스트 설정.
		SetContext(CDDye.Get);
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();

		// Both preview colors start as white each time the window is shown.
		CDDye.Get.ReadyColorA = RsColor.white;
		CDDye.Get.ReadyColorB = RsColor.white;
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();

		bColorUpdate = false;
	}
	#endregion  // Event Functions

	#region Public Methods
	public CDInventoryUniqItem GetResultDyeItem()
	{
		return m_DyeTargetItem;
	}
	public void OpenDyeReadyUI(CDInventoryStackItem DyeItem, CDInventoryUniqItem DyeTargetItem)
	{
		ShowWindow();
		bColorUpdate = true;

		m_DyeItem = DyeItem;
		m_DyeTargetItem = DyeTargetItem;

		// The slots take their color ids from the inventory's own copy of the target item, looked
		// up by unique key. Only ItemData comes from the object passed in, so both slots start out
		// showing the item's current colors.
		var cachedDyeTargetItem = RsGlobalUserMgr.Get.MyData.Inventory.GetUniqItemByUniqueKey(DyeTargetItem.Item_UniqueKey);

		TargetItem.SetItemSlot(DyeTargetItem.ItemData, 1, cachedDyeTargetItem.SkinColorIdA, cachedDyeTargetItem.SkinColorIdB, false);
		NewItem.SetItemSlot(DyeTargetItem.ItemData, 1, cachedDyeTargetItem.SkinColorIdA, cachedDyeTargetItem.SkinColorIdB, false);

		// Null here means a random dye whose outcome is drawn from the dye's color list. Otherwise
		// a fixed custom color is previewed.
		var selectedCustomColorData = RsUIMode.WindowDyeMain.NewCustomColorData;

		if (TargetCustomColor != null)
		{
			TargetCustomColor.SetCustomColor(RsUIMode.WindowDyeMain.TargetCustomColorData);
		}
		if (NewCustomColor != null)
		{
			NewCustomColor.SetCustomColor(selectedCustomColorData);
		}
		
		// Cleared on both paths, so on the custom-color path the list stays empty and Update never
		// cycles the preview.
		DyeColorList.Clear();
		if (null == selectedCustomColorData)
		{
			List<RsUILayoutItem.DrawData> sendDrawDatas = new List<RsUILayoutItem.DrawData>();

			// Entries are added in index order so that a random index into DyeColorIdListArray
			// picks the matching color here. An id with no table entry gets a white placeholder
			// so the indices stay aligned.
			for (int i = 0; i < DyeItem.ItemData.DyeColorIdListArray.Length; i++)
			{
				DBC_ColorListData ColorListData = DBC_ColorListData.GetData(DyeItem.ItemData.DyeColorIdListArray[i]);
				if (ColorListData != null)
					sendDrawDatas.Add(new RsUILayoutDyeColorSlot.ItemSlotData(ColorListData));

				// Table values are 0–255 bytes scaled to Unity's 0–1 range. For example, a ColorR
				// of 128 becomes about 0.502.
				Color SlotColor = (ColorListData != null) ? new Color(ColorListData.ColorR / 255.0f, ColorListData.ColorG / 255.0f, ColorListData.ColorB / 255.0f, ColorListData.ColorA/255.0f) : Color.white;
				DyeColorList.Add(SlotColor);


			}

			nColorIndex = 0;
			lastTime = Time.time;
		}
		else
		{
			//update color
			Color pColor = Color.white;
			// Only color index 0 of the custom data is previewed. If the lookup returns false, the
			// dye and preview colors are left as they were.
			if (RsUtil.SetCustomColorByIdx(selectedCustomColorData, 0, ref pColor))
			{
				CDDye.Get.DyeColor = pColor;
				CDDye.Get.ReadyColorA = pColor;
			}
		}
	}

	/// <summary>
	/// Preview colors in the same order as DyeColorIdListArray, filled by OpenDyeReadyUI and read
	/// by Update and OnClickDye.
	/// </summary>
	List<Color> DyeColorList = new List<Color>();


	

	public void Update()
	{
		if (!bColorUpdate)
			return;

		// All three must hold: the random-dye setup has run, a dye item is set, and at least one
		// color exists.
		if (lastTime != 0 && m_DyeItem != null && DyeColorList.Count > 0)
		{
			if (lastTime + ChangeTime > Time.time)
				return;

			// Setting false before true makes the flag go through a change on every step, even
			// when it already held true.
			CDDye.Get.IsResultColorChange = false;
			CDDye.Get.IsResultColorChange = true;
			// The modulo wraps the counter. With 3 colors, an nColorIndex of 4 shows color 1.
			CDDye.Get.DyeColor = DyeColorList[(nColorIndex%DyeColorList.Count)];
			// The previewed color goes into whichever of the two skin color slots the main dye
			// window has selected.
			if(RsUIMode.WindowDyeMain.IsDyeSkinColorA)
				CDDye.Get.ReadyColorA = CDDye.Get.DyeColor;
			else
				CDDye.Get.ReadyColorB = CDDye.Get.DyeColor;

			lastTime = Time.time;
			nColorIndex++;
		}


	}


	public void OnClickDye()
	{
		// 염색 컬러 값 세팅.
		int RandValue = 0;
		// When custom color data is set, RandValue stays 0, so the non-Valrinor request sends the
		// first entry of DyeColorIdListArray.
		if (null == RsUIMode.WindowDyeMain.NewCustomColorData)
		{
			// Picks a weighted index into the dye's color list. The same index is used for
			// DyeColorList and for the colorId sent on the non-Valrinor path, so both lists must stay
			// aligned.
			RandValue = RsNetRandom.SelectChance(m_DyeItem.ItemData.DyeColorIdListArray);
			CDDye.Get.DyeColor = DyeColorList[RandValue];
		}

		if (RsUIMode.WindowDyeMain.IsDyeSkinColorA)
			CDDye.Get.ReadyColorA = CDDye.Get.DyeColor;
		else
			CDDye.Get.ReadyColorB = CDDye.Get.DyeColor;

		// The request is only queued. Both dye windows close right after, and _DyeItem keeps
		// reading m_DyeItem and m_DyeTargetItem from this instance.
		RsTask.Get.Request(_DyeItem(RandValue));

		CloseWindow();
		RsUIMode.WindowDyeMain.Close();

		// 나를 꾸민 캐릭터 정보를 hide
		RsObjectHandler.UniqueRoomCharHandler.IsObjectActive = false;

		if (RsFriendAvatarManager.GET != null)
			RsFriendAvatarManager.GET.SetActiveAll(false);

	}
	#endregion  // Public Methods

	#region Net-Process

	/// <summary>
	/// Sends a use request for one unit of the dye, keeping the packet wait window up until the
	/// response has been handled.
	/// </summary>
	IEnumerator _DyeItemUse()
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		REQ_ITEM_USE req = new REQ_ITEM_USE();
		if (m_DyeItem != null)
		{
			req.UseItemDict.Add(m_DyeItem.Item_ID, 1);
		}

		yield return RsNetwork.Get.Request<RES_ITEM_USE>(req, Res_DyeItemUse);

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	public eCommonResponse Res_DyeItemUse(Ref_CmdResult cmdResult, RES_ITEM_USE res, System.EventArgs args)
	{
		// On failure the inventory is left untouched and the response passes to the next handler.
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}

		// The inventory is updated from the server's used-item dictionaries, and then the
		// inventory window slots are refreshed.
		RsGlobalUserMgr.Get.MyData.Inventory.UpdateUseItems(res.UseItemDict, res.UseUniqItemDict, RsGlobalUserMgr.Get.MyData.Char.EquipItems);
		RsUIMode.WindowInventory.UpdateSlotInfo();

		if (m_DyeItem != null)
		{// 선택한 아이템의 수량 판단.
			int StackItemCount = RsGlobalUserMgr.Get.MyData.Inventory.GetStackItemCount(m_DyeItem.Item_ID);
			if (StackItemCount <= 0)
			{// 선택한 염색약이 없다면 처음의 선택 화면으로 이동함. (염색약이 모두 소진됨)
				RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_info, false);
			}
			else
			{
				CDItemInfo.Get.UpdateItemSlotCount(m_DyeItem.Item_Count);
			}
		}
		return eCommonResponse.PassThrough;
	}

	//------------------------------------------------------------------------------------------------
	//************************************************************
	//* > 염색
	//------------------------------------------------------------------------------------------------

	IEnumerator		_DyeItem(int RandValue)
	{
		yield return new WaitForFixedUpdate();	// Fix update에서 돌아가야함.

		// The loading window is shown before the request, so it covers the whole network wait.
		RsUIMode.WindowCraftingLoading.ShowDyeItemLoadingWindow(m_DyeItem.ItemData);

		// The Valrinor path leaves the color choice to the server. The other path sends the locally
		// picked colorId.
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			mReqItemColorChange_Valrinor = new ItemChangeColorReq();
			mReqItemColorChange_Valrinor.dyeItemId = m_DyeItem.Item_ID;
			mReqItemColorChange_Valrinor.dressroomItemId = m_DyeTargetItem.Item_UniqueKey;
			mReqItemColorChange_Valrinor.dyeColorA = RsUIMode.WindowDyeMain.IsDyeSkinColorA;
			// Both stored responses are cleared before sending, so the later checks only see this
			// request's result. Each stays null on failure.
			mResItemColorChange_Client = null;
			mResItemColorChange_Valrinor = null;
			yield return RsNetwork.Get.RequestValrinor<ItemChangeColorRes>(mReqItemColorChange_Valrinor, Res_DyeItem_Valrinor);
		}
		else
		{
			var req = new Req_ItemColorChange();
			req.dyeItemId = m_DyeItem.Item_ID;
			req.uniqItemId = m_DyeTargetItem.Item_UniqueKey;
			req.isDyeColorA = RsUIMode.WindowDyeMain.IsDyeSkinColorA;
			req.colorId = m_DyeItem.ItemData.DyeColorIdListArray[RandValue];
			mResItemColorChange_Client = null;
			mResItemColorChange_Valrinor = null;
			yield return RsNetwork.Get.Request<Res_ItemColorChange>(req, Res_DyeItem_Client);
		}
		

		// Tells the loading window that the network step is done, then waits frame by frame until
		// it reports completion.
		RsUIMode.WindowCraftingLoading.IsProcessEnd = true;
		while (RsUIMode.WindowCraftingLoading.IsComplete == false)
			yield return null;

		// The loading lock is released only if it is still held.
		if (RsUIGlobalCommon.Get.IsPacketWaitWindow(eRsLock._Wait_LoadingUI))
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._Wait_LoadingUI, false);
		RsUIMode.End(eRsUIMode.Craft_Loading, RsUIMode.eOption.None);
		
		// 염색이 완료되면 염색에 따른 처리
		while (RsUIMode.WindowCraftingLoading.IsShowWindow)
			yield return null;

		// 캐릭터 염색정보 갱신
		ApplyDyeColor();

		// If the request failed, both responses are null and no result window opens, but the
		// character is still rebuilt and the equipment refreshed.
		if (mResItemColorChange_Client != null)
		{
			RsUIMode.WindowDyeResult.OpenDyeResultUI(m_DyeTargetItem, mResItemColorChange_Client.colorId);
		}
		else if (mResItemColorChange_Valrinor != null)
		{
			RsUIMode.WindowDyeResult.OpenDyeResultUI(m_DyeTargetItem, mResItemColorChange_Valrinor.colorId);
		}

		// Rebuilds the player's character display so the new color id shows.
		RsObjectHandler.InitObjectAll(RsObjectHandler.eDisplay.MyChar);

		//설정값 삭제
		RsUIMode.WindowDyeMain.UpdateCharacterEquip();

		// Cleared so that a later dye run cannot see this run's responses.
		mReqItemColorChange_Valrinor = null;
		mResItemColorChange_Valrinor = null;
		mResItemColorChange_Client = null;

		yield return null;
	}

	


	ItemChangeColorReq mReqItemColorChange_Valrinor = null;
	/// <summary>
	/// On success it only stores the response for _DyeItem to read. A failure leaves the field
	/// null.
	/// </summary>
	public eCommonResponse Res_DyeItem_Valrinor(Ref_CmdResult cmdResult, ItemChangeColorRes res, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}

		mResItemColorChange_Valrinor = res;
		return eCommonResponse.PassThrough;
	}
	/// <summary>
	/// Set only by a successful Res_DyeItem_Client. _DyeItem reads it to pick the result color id.
	/// </summary>
	Res_ItemColorChange mResItemColorChange_Client = null;

	/// <summary>
	/// Set only by a successful Res_DyeItem_Valrinor. ApplyDyeColor and _DyeItem read it.
	/// </summary>
	ItemChangeColorRes mResItemColorChange_Valrinor = null;
	/// <summary>
	/// Applies the result inside the handler. The color id goes into slot A or B of the inventory
	/// item and of its equipped copy, the result color data goes into CDDye, and one dye is removed
	/// locally.
	/// </summary>
	public eCommonResponse Res_DyeItem_Client(Ref_CmdResult cmdResult, Res_ItemColorChange res, System.EventArgs args)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}

		mResItemColorChange_Client = res;

		// 담겨진 컬러 Id 를 넘겨 줌.
		CDInventoryUniqItem cacheUniq = RsGlobalUserMgr.Get.MyData.Inventory.GetUniqItemByUniqueKey(res.uniqItemId);

		if (cacheUniq != null)
		{
			if (res.isDyeColorA == true)
			{
				cacheUniq.SkinColorIdA = res.colorId;
			}
			else
			{
				cacheUniq.SkinColorIdB = res.colorId;
			}
		}

		if (RsGlobalUserMgr.Get.MyData.Char.IsEquipItem(cacheUniq) == true)
		{
			var cEquip = RsGlobalUserMgr.Get.MyData.Char.GetEquipItem(cacheUniq);
			
			if (cEquip != null)
			{
				if (res.isDyeColorA == true)
				{
					cEquip.SkinColorIdA = res.colorId;
				}
				else
				{
					cEquip.SkinColorIdB = res.colorId;
				}
			}
		}

		// The result window gets the inventory's cached instance. It can be null if the unique key
		// lookup found nothing.
		m_DyeTargetItem = cacheUniq;

		DBC_ColorListData ColorData = DBC_ColorListData.GetData(res.colorId);

		if (ColorData != null)
		{
			// A color counts as custom when its table row has any custom colors. A CustomColorsCnt
			// of 2 gives true and 0 gives false.
			CDDye.Get.IsCustomColor = ColorData.CustomColorsCnt > 0;
			if (RsUIMode.WindowDyeResult.CustomColor != null)
			{
				RsUIMode.WindowDyeResult.CustomColor.SetCustomColor(ColorData);
			}
			CDDye.Get.ResultColor = RsUtil.GetColorById(res.colorId);
			CDDye.Get.ResultColorName = ColorData.Name;
		}

		// 염색제 count 감소.
		Dictionary<int, int> DyeDict = new Dictionary<int, int>();
		// The response names only the dye item id, so one unit of it is removed through a
		// one-entry dictionary.
		DyeDict.Add(res.dyeItemId, 1);
		RsGlobalUserMgr.Get.MyData.Inventory.UpdateUseItems(DyeDict, null, RsGlobalUserMgr.Get.MyData.Char.EquipItems);
		RsUIMode.WindowInventory.UpdateSlotInfo();

		if (m_DyeItem != null)
		{// 선택한 아이템의 수량 판단.
			// If the dye stack has run out, the inventory info popup is shown. Otherwise the item
			// info slot count is refreshed.
			int StackItemCount = RsGlobalUserMgr.Get.MyData.Inventory.GetStackItemCount(m_DyeItem.Item_ID);
			if (StackItemCount <= 0)
			{// 선택한 염색약이 없다면 처음의 선택 화면으로 이동함. (염색약이 모두 소진됨)
				RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_info, false);
			}
			else
			{
				CDItemInfo.Get.UpdateItemSlotCount(m_DyeItem.Item_Count);
			}
		}


		return eCommonResponse.PassThrough;
	}


	/// <summary>
	/// Valrinor counterpart of Res_DyeItem_Client. It is applied after the loading window closes
	/// rather than inside the response handler.
	/// </summary>
	private void ApplyDyeColor()
	{
		// Null on the client path and after a failed Valrinor request, so nothing is applied.
		if (mResItemColorChange_Valrinor == null)
			return;

		// Valrinor responses name the target by dressroomItemId. Apart from that, the steps mirror
		// Res_DyeItem_Client field for field.
		CDInventoryUniqItem cacheUniq = RsGlobalUserMgr.Get.MyData.Inventory.GetUniqItemByUniqueKey(mResItemColorChange_Valrinor.dressroomItemId);
		
		if (cacheUniq != null)
		{
			if (mResItemColorChange_Valrinor.dyeColorA == true)
			{
				cacheUniq.SkinColorIdA = mResItemColorChange_Valrinor.colorId;
			}
			else
			{
				cacheUniq.SkinColorIdB = mResItemColorChange_Valrinor.colorId;
			}
		}

		if (RsGlobalUserMgr.Get.MyData.Char.IsEquipItem(cacheUniq) == true)
		{
			var cEquip = RsGlobalUserMgr.Get.MyData.Char.GetEquipItem(cacheUniq);
			
			if (cEquip != null)
			{
				if (mResItemColorChange_Valrinor.dyeColorA == true)
				{
					cEquip.SkinColorIdA = mResItemColorChange_Valrinor.colorId;
				}
				else
				{
					cEquip.SkinColorIdB = mResItemColorChange_Valrinor.colorId;
				}
			}
		}

		m_DyeTargetItem = cacheUniq;

		DBC_ColorListData ColorData = DBC_ColorListData.GetData(mResItemColorChange_Valrinor.colorId);

		if (ColorData != null)
		{
			CDDye.Get.IsCustomColor = ColorData.CustomColorsCnt > 0;
			if (RsUIMode.WindowDyeResult.CustomColor != null)
			{
				RsUIMode.WindowDyeResult.CustomColor.SetCustomColor(ColorData);
			}
			CDDye.Get.ResultColor = RsUtil.GetColorById(mResItemColorChange_Valrinor.colorId);
			CDDye.Get.ResultColorName = ColorData.Name;
		}

		// 염색제 count 감소.
		Dictionary<int, int> DyeDict = new Dictionary<int, int>();
		// Removes one unit of the dye named in the response, as the client handler does.
		DyeDict.Add(mResItemColorChange_Valrinor.dyeItemId, 1);
		RsGlobalUserMgr.Get.MyData.Inventory.UpdateUseItems(DyeDict, null, RsGlobalUserMgr.Get.MyData.Char.EquipItems);
		RsUIMode.WindowInventory.UpdateSlotInfo();

		if (m_DyeItem != null)
		{// 선택한 아이템의 수량 판단.
			int StackItemCount = RsGlobalUserMgr.Get.MyData.Inventory.GetStackItemCount(m_DyeItem.Item_ID);
			if (StackItemCount <= 0)
			{// 선택한 염색약이 없다면 처음의 선택 화면으로 이동함. (염색약이 모두 소진됨)
				RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_info, false);
			}
			else
			{
				CDItemInfo.Get.UpdateItemSlotCount(m_DyeItem.Item_Count);
			}
		}
	}

	#endregion  // Net-Process
}
