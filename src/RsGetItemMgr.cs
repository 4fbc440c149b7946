/// <summary>
/// Works out which shortcut destinations ("quick moves") exist for an item or a quest step, then
/// opens the screen for the one the user picks. GetItemQuickMove and GetQuestItemQuickMove OR
/// eQuickMove flags together from checks on the current field type, placed field objects, the
/// inventory, shop goods and crafting data. OnClickQuickMove sends one chosen flag to a private
/// Move method that switches UI mode, focuses a slot or the camera, or shows balloons.
/// InvenFocusItemId is shared static state: the checks reset it, IsInven writes into it, and
/// MoveInven reads it, so the inventory focus is only right if a check ran for the same item before
/// the click. IsQuestQuickkMove chains GetQuickItemIds into GetQuestItemQuickMove to decide whether
/// a quest step has any shortcut.
/// </summary>
public static class RsGetItemMgr
{
	/// <summary>
	/// Inventory item that MoveInven highlights; zero makes MoveInven fall back to the clicked
	/// item's own id. IsInven writes it through its ref parameter, and it is cleared at the start
	/// of GetQuestItemQuickMove and of the own-home path of GetItemQuickMove.
	/// </summary>
	public static int InvenFocusItemId = 0;

	/// <summary>
	/// Only items in the IsGetItem state get flags; any other state returns None. Each passing
	/// check adds its own flag, so several destinations can be offered at once.
	/// </summary>
	public static eQuickMove GetItemQuickMove(int ItemId, ZenteDex.Network.eItemState Item_State)
	{
		eQuickMove eQuickMove = eQuickMove.None;
		// In a friend's home only the market, request board and NPC shop are checked, against the
		// friend's placed objects. The method returns before InvenFocusItemId is cleared, so any
		// earlier focus value stays.
		if (ObjectManager.instance.CurFieldType == FieldType.FriendHome)
		{
			if (Item_State == ZenteDex.Network.eItemState.IsGetItem)
			{
				if (IsMarket(ItemId, true))
				{
					eQuickMove |= eQuickMove.Market;
				}
				if (IsRequest(ItemId, true))
				{
					eQuickMove |= eQuickMove.Request;
				}
				if (IsShopNpc(ItemId, true))
				{
					eQuickMove |= eQuickMove.ShopNpc;
				}
			}
			return eQuickMove;
		}
		// Cleared so that a focus left over from an earlier item cannot reach this item's
		// inventory move. IsInven below may set it again.
		InvenFocusItemId = 0;
		if (Item_State == ZenteDex.Network.eItemState.IsGetItem)
		{
			if (IsMarket(ItemId))
			{
				eQuickMove |= eQuickMove.Market;
			}
			if (IsRequest(ItemId))
			{
				eQuickMove |= eQuickMove.Request;
			}
			if (IsShopNpc(ItemId))
			{
				eQuickMove |= eQuickMove.ShopNpc;
			}
			if (IsShop(ItemId))
			{
				eQuickMove |= eQuickMove.Shop;
			}
			if (IsFarm(ItemId))
			{
				eQuickMove |= eQuickMove.Farm;
			}
			if (IsCrafting(ItemId))
			{
				eQuickMove |= eQuickMove.Crafting;
			}
			if (IsFriendVisit(ItemId))
			{
				eQuickMove |= eQuickMove.FriendVisit;
			}
			// IsParent true skips the direct ownership test and only looks for an owned producing
			// or crafting object that leads to the item. On a match, InvenFocusItemId becomes that
			// object's id rather than ItemId.
			if (IsInven(ItemId, ref InvenFocusItemId, true))
			{
				eQuickMove |= eQuickMove.Inven;
			}
			if (IsFieldObject(ItemId))
			{
				eQuickMove |= eQuickMove.FieldObject;
			}
			if (IsDressroomItem(ItemId))
			{
				eQuickMove |= eQuickMove.Dressroom;
			}
			// FarmStart uses the same placed-object test as FieldObject, so the two flags are
			// always set together here.
			if (IsFieldObject(ItemId))
			{
				eQuickMove |= eQuickMove.FarmStart;
			}
			if (IsLuckyBoxItem(ItemId))
			{
				eQuickMove |= eQuickMove.LuckyBox;
			}
		}
		return eQuickMove;
	}

	/// <summary>
	/// OPENUI steps pass when their UI link row exists and either needs no field check or a
	/// matching object is placed in the user's own home. ZONEOPENUI, EXTERNALLINK, GAMEFEEDUI and
	/// MOVEFIELD steps always pass. Every other step type passes only if its target item yields at
	/// least one quick-move flag.
	/// </summary>
	public static bool IsQuestQuickkMove(ZenteDex.GameContext.CDQuestStepInfo StepInfo)
	{
		ZenteDex.GameData.DBC_QuestStepTable data = ZenteDex.GameData.DBC_QuestStepTable.GetData(StepInfo.StepId, false);
		ZenteDex.GameData.DBC_StepType stepTypeData = ZenteDex.GameData.DBC_StepType.GetData((int)data.StepType, true);
		if (stepTypeData.ShortcutType == ZenteDex.GameData.Type_ShortcutType.OPENUI)
		{
			ZenteDex.GameData.DBC_UiLinkType uiLinkData = ZenteDex.GameData.DBC_UiLinkType.GetData((int)stepTypeData.UILink, false);
			if (uiLinkData != null)
			{
				if (uiLinkData.FieldCheck)
				{
					return IsPlaceByUILinkTypeObject(stepTypeData.UILink);
				}
				return true;
			}
			return false;
		}
		if (stepTypeData.ShortcutType == ZenteDex.GameData.Type_ShortcutType.ZONEOPENUI || stepTypeData.ShortcutType == ZenteDex.GameData.Type_ShortcutType.EXTERNALLINK || stepTypeData.ShortcutType == ZenteDex.GameData.Type_ShortcutType.GAMEFEEDUI || stepTypeData.ShortcutType == ZenteDex.GameData.Type_ShortcutType.MOVEFIELD)
		{
			return true;
		}
		// A gender-checked step uses Value6 for a character that is not a girl and Value1
		// otherwise. Steps without the gender check always use Value1. For example, IsGenderCheck
		// true with a boy character selects Value6.
		int targetItemId = ((data.IsGenderCheck && !RsGlobalUserMgr.Get.MyData.Char.IsGenderGirl()) ? data.Value6 : data.Value1);
		eQuickMove questItemQuickMove = GetQuestItemQuickMove(GetQuickItemIds(data.StepType, targetItemId), data.StepType);
		return questItemQuickMove != eQuickMove.None;
	}

	/// <summary>
	/// Turns a step's value into the item ids to check. START_FARMING treats Value as a farm data
	/// id and yields that farm's ItemId. UPGRADE_ITEM yields the lower-grade items of the same
	/// group. Every other step type yields Value unchanged. An unknown upgrade item gives an empty
	/// list.
	/// </summary>
	public static System.Collections.Generic.List<int> GetQuickItemIds(ZenteDex.GameData.Ref_StepType StepType, int Value)
	{
		System.Collections.Generic.List<int> itemIds = new System.Collections.Generic.List<int>();
		switch (StepType)
		{
		case ZenteDex.GameData.Ref_StepType.START_FARMING:
		{
			ZenteDex.GameData.DBC_FarmData farmData = ZenteDex.GameData.DBC_FarmData.GetData(Value, false);
			// A farm contributes its own item id only when it lists at least one product in
			// GetItemIdArray.
			if (farmData.GetItemIdArray.Length > 0)
			{
				itemIds.Add(farmData.ItemId);
			}
			break;
		}
		case ZenteDex.GameData.Ref_StepType.UPGRADE_ITEM:
		{
			ZenteDex.GameData.DBC_ItemData data = ZenteDex.GameData.DBC_ItemData.GetData(Value, true);
			if (data == null)
			{
				break;
			}
			System.Collections.Generic.List<ZenteDex.GameData.DBC_ItemData> all = ZenteDex.GameData.DBC_ItemData.GetAll();
			for (int i = 0; i < all.Count; i++)
			{
				ZenteDex.GameData.DBC_ItemData dBC_ItemData = all[i];
				// An item is added when it is not the target itself, shares the target's
				// ItemGroupId and has a strictly lower Grade. For example, a grade 3 target in
				// group 10 yields the grade 1 and grade 2 items of group 10; another grade 3 item
				// is left out.
				if (dBC_ItemData != null && data.ItemId != dBC_ItemData.ItemId && data.ItemGroupId == dBC_ItemData.ItemGroupId && data.Grade > dBC_ItemData.Grade)
				{
					itemIds.Add(dBC_ItemData.ItemId);
				}
			}
			break;
		}
		default:
			itemIds.Add(Value);
			break;
		}
		return itemIds;
	}

	/// <summary>
	/// For each candidate id, a flag is added only when the step type's To switch allows that
	/// destination and the item passes the matching check. The result is the union over all ids,
	/// and InvenFocusItemId keeps the value from the last IsInven call that matched.
	/// </summary>
	public static eQuickMove GetQuestItemQuickMove(System.Collections.Generic.List<int> ItemIds, ZenteDex.GameData.Ref_StepType StepType)
	{
		eQuickMove eQuickMove = eQuickMove.None;
		ZenteDex.GameData.DBC_StepType data = ZenteDex.GameData.DBC_StepType.GetData((int)StepType, true);
		InvenFocusItemId = 0;
		for (int i = 0; i < ItemIds.Count; i++)
		{
			int itemId = ItemIds[i];
			// IsFriendHome false here, so the market, request and NPC shop checks look only at the
			// user's own home objects.
			if (data.ToMarket && IsMarket(itemId, false))
			{
				eQuickMove |= eQuickMove.Market;
			}
			if (data.ToRequestBoard && IsRequest(itemId, false))
			{
				eQuickMove |= eQuickMove.Request;
			}
			if (data.ToShop && IsShop(itemId))
			{
				eQuickMove |= eQuickMove.Shop;
			}
			if (data.ToNpcShop && IsShopNpc(itemId, false))
			{
				eQuickMove |= eQuickMove.ShopNpc;
			}
			if (data.ToCrafting && IsCrafting(itemId))
			{
				eQuickMove |= eQuickMove.Crafting;
			}
			if (data.ToDressroom && IsDressroomItem(itemId))
			{
				eQuickMove |= eQuickMove.Dressroom;
			}
			if (data.ToField && IsFieldObject(itemId))
			{
				eQuickMove |= eQuickMove.FieldObject;
			}
			// CashShop is added whenever the step type allows it, with no check on the item.
			// MoveCashShop does nothing later if no shop goods row lists the item.
			if (data.ToCashShop)
			{
				eQuickMove |= eQuickMove.CashShop;
			}
			if (data.ToLuckyBox && IsLuckyBoxItem(itemId))
			{
				eQuickMove |= eQuickMove.LuckyBox;
			}
			// A directly owned item gives Inven only when it is not unique. A unique owned item
			// gets no flag from this pair, because the else branch runs only when the direct test
			// fails.
			if (data.ToInven && IsInven(itemId, ref InvenFocusItemId, false))
			{
				ZenteDex.GameData.DBC_ItemData itemData = ZenteDex.GameData.DBC_ItemData.GetData(itemId, true);
				if (!itemData.IsUnique)
				{
					eQuickMove |= eQuickMove.Inven;
				}
			}
			else if (data.ToInven && IsInven(itemId, ref InvenFocusItemId, true))
			{
				// When the item itself is not owned, an owned object that produces or crafts it
				// gives InvenParent instead.
				eQuickMove |= eQuickMove.InvenParent;
			}
			// For farming steps the candidate id is the farm object's own item (see
			// GetQuickItemIds). So FarmStart checks that this object is placed, and InvenParent
			// checks that it is owned directly. Other steps look for a placed farm that produces
			// the item and for an owned producer.
			if (StepType == ZenteDex.GameData.Ref_StepType.START_FARMING)
			{
				if (data.ToFarming && IsFieldObject(itemId))
				{
					eQuickMove |= eQuickMove.FarmStart;
				}
				if (data.ToInvenParent && IsInven(itemId, ref InvenFocusItemId, false))
				{
					eQuickMove |= eQuickMove.InvenParent;
				}
			}
			else
			{
				if (data.ToFarming && IsFarm(itemId))
				{
					eQuickMove |= eQuickMove.Farm;
				}
				if (data.ToInvenParent && IsInven(itemId, ref InvenFocusItemId, true))
				{
					eQuickMove |= eQuickMove.InvenParent;
				}
			}
		}
		return eQuickMove;
	}

	/// <summary>
	/// FieldObject uses the whole list, so balloons cover placed objects for every id. Every other
	/// flag uses only the first id, so an empty list throws here.
	/// </summary>
	public static void OnClickQuickMove(eQuickMove eQuick, System.Collections.Generic.List<int> itemIdlist)
	{
		if (eQuick == eQuickMove.FieldObject)
		{
			MoveFieldObject(itemIdlist);
		}
		else
		{
			OnClickQuickMove(eQuick, ZenteDex.GameData.DBC_ItemData.GetData(itemIdlist[0], true));
		}
	}

	/// <summary>
	/// The switch matches exact values, so eQuick must be a single flag; a combined flag set
	/// matches no case and nothing happens. Inven and InvenParent share MoveInven, and FieldObject
	/// and FarmStart share MoveFieldObject.
	/// </summary>
	public static void OnClickQuickMove(eQuickMove eQuick, ZenteDex.GameData.DBC_ItemData dbcItemData)
	{
		switch (eQuick)
		{
		case eQuickMove.Shop:
			MoveShop(dbcItemData);
			break;
		case eQuickMove.Farm:
			MoveFarm(dbcItemData);
			break;
		case eQuickMove.Market:
			MoveMarket(dbcItemData);
			break;
		case eQuickMove.Request:
			MoveRequest(dbcItemData);
			break;
		case eQuickMove.Crafting:
			MoveCrafting(dbcItemData);
			break;
		case eQuickMove.ShopNpc:
			MoveShopNpc(dbcItemData);
			break;
		case eQuickMove.FriendVisit:
			MoveFriendVisit(dbcItemData);
			break;
		case eQuickMove.Inven:
			MoveInven(dbcItemData);
			break;
		case eQuickMove.InvenParent:
			MoveInven(dbcItemData);
			break;
		case eQuickMove.FieldObject:
			MoveFieldObject(dbcItemData);
			break;
		case eQuickMove.FarmStart:
			MoveFieldObject(dbcItemData);
			break;
		case eQuickMove.Dressroom:
			MoveDressroom(dbcItemData);
			break;
		case eQuickMove.CashShop:
			MoveCashShop(dbcItemData);
			break;
		case eQuickMove.LuckyBox:
			MoveLuckyBox(dbcItemData);
			break;
		case eQuickMove.FarmAmpoule:
			MoveAmpouleAbleOjbect(dbcItemData);
			break;
		}
	}

	/// <summary>
	/// Returns false outside the user's own home. With IsParent false, it is true when the user has
	/// a stack of the item or owns a unique copy, and FocusItemId becomes ItemId. With IsParent
	/// true, inventory stacks are scanned and the first stack that leads to the item sets
	/// FocusItemId. FocusItemId is left unchanged when the result is false.
	/// </summary>
	private static bool IsInven(int ItemId, ref int FocusItemId, bool IsParent = false)
	{
		if (ObjectManager.instance.CurFieldType != FieldType.MyHome)
		{
			return false;
		}
		ZenteDex.GameData.DBC_ItemData data = ZenteDex.GameData.DBC_ItemData.GetData(ItemId, true);
		bool isInInventory = false;
		if (!IsParent)
		{
			isInInventory = RsGlobalUserMgr.Get.MyData.Inventory.GetStackItemCount(ItemId) > 0 || RsGlobalUserMgr.Get.MyData.Inventory.IsHaveUniqItem(ItemId);
		}
		// isInInventory can only be true when IsParent is false, so this branch runs exactly when
		// IsParent is true.
		if (!isInInventory && IsParent)
		{
			bool isRecipe = false;
			bool isCraftResult = false;
			int craftResultItemId = 0;
			ZenteDex.GameData.DBC_CraftingData dBC_CraftingData = null;
			// Finds the crafting entry whose reward contains the item, if there is one. Its
			// crafting object group drives the recipe, crafting-station and craft-result matches
			// in the loop below.
			dBC_CraftingData = RsNetGameData.Get.InContainItemInCraftingReward(ItemId, 0);
			if (dBC_CraftingData != null)
			{
				ZenteDex.GameData.DBC_ItemData craftObjData = ZenteDex.GameData.DBC_ItemData.GetData(dBC_CraftingData.CraftObjGroupId, false);
				if (RsUtil.IsRecipeItem(craftObjData))
				{
					isRecipe = true;
				}
				// A nonzero result is a stack item id that the loop below will accept as the one
				// to focus.
				craftResultItemId = RsNetGameData.Get.IsCraftingResultItem(dBC_CraftingData, ItemId);
				if (craftResultItemId != 0)
				{
					isCraftResult = true;
				}
			}
			for (int i = 0; i < RsGlobalUserMgr.Get.MyData.Inventory.StackItemList.Count; i++)
			{
				ZenteDex.GameContext.CDInventoryStackItem cDInventoryStackItem = RsGlobalUserMgr.Get.MyData.Inventory.StackItemList[i];
				// Producing placed items match when the farm linked by their FarmId lists the item
				// as a normal or rare product.
				if (cDInventoryStackItem != null && cDInventoryStackItem.ItemData.ItemType == ZenteDex.GameData.Ref_ItemType.PLACEITEM && cDInventoryStackItem.ItemData.PlaceType == ZenteDex.GameData.Type_ItemPlaceType.PRODUCETYPE)
				{
					ZenteDex.GameData.DBC_FarmData farmData = ZenteDex.GameData.DBC_FarmData.GetData(cDInventoryStackItem.ItemData.FarmId, false);
					if (farmData != null)
					{
						int[] getItemIdArray = farmData.GetItemIdArray;
						foreach (int getItemId in getItemIdArray)
						{
							if (ItemId == getItemId)
							{
								FocusItemId = cDInventoryStackItem.ItemData.ItemId;
								return true;
							}
						}
						getItemIdArray = farmData.RareItemIdArray;
						for (int j = 0; j < getItemIdArray.Length; j++)
						{
							if (ItemId == getItemIdArray[j])
							{
								FocusItemId = cDInventoryStackItem.ItemData.ItemId;
								return true;
							}
						}
					}
					else
					{
						// When FarmId has no farm data, farm rows whose ItemId equals the stack's
						// item id are searched instead. Only normal products are compared in this
						// fallback, not rare ones.
						System.Collections.Generic.List<ZenteDex.GameData.DBC_FarmData> all = ZenteDex.GameData.DBC_FarmData.GetAll();
						for (int k = 0; k < all.Count; k++)
						{
							ZenteDex.GameData.DBC_FarmData dBC_FarmData = all[k];
							if (dBC_FarmData == null || cDInventoryStackItem.Item_ID != dBC_FarmData.ItemId)
							{
								continue;
							}
							int[] getItemIdArray = dBC_FarmData.GetItemIdArray;
							foreach (int getItemId in getItemIdArray)
							{
								if (ItemId == getItemId)
								{
									FocusItemId = cDInventoryStackItem.ItemData.ItemId;
									return true;
								}
							}
						}
					}
				}
				else if (cDInventoryStackItem.ItemData.ItemType == ZenteDex.GameData.Ref_ItemType.PLACEITEM && cDInventoryStackItem.ItemData.PlaceType == ZenteDex.GameData.Type_ItemPlaceType.NONETYPE && dBC_CraftingData != null && cDInventoryStackItem.ItemData.ItemGroupId == dBC_CraftingData.CraftObjGroupId && dBC_CraftingData.CraftObjItemId <= cDInventoryStackItem.ItemData.ItemId)
				{
					// A plain placeable stack counts as the crafting station when it is in the
					// crafting object group and its id is at least CraftObjItemId.
					FocusItemId = cDInventoryStackItem.ItemData.ItemId;
					return true;
				}
				// These recipe and craft-result checks run for every stack, including producing
				// stacks whose farm checks did not match.
				if (isRecipe && dBC_CraftingData != null && dBC_CraftingData.CraftObjGroupId == cDInventoryStackItem.ItemData.ItemId)
				{
					FocusItemId = dBC_CraftingData.CraftObjGroupId;
					return true;
				}
				if (isCraftResult && craftResultItemId == cDInventoryStackItem.ItemData.ItemId)
				{
					FocusItemId = craftResultItemId;
					return true;
				}
			}
		}
		else if (isInInventory)
		{
			// The item itself is owned, so it is its own focus target.
			FocusItemId = ItemId;
		}
		return isInInventory;
	}

	/// <summary>
	/// True only in the user's own home and only when the shop goods contain the item.
	/// </summary>
	private static bool IsShop(int ItemId)
	{
		if (ObjectManager.instance.CurFieldType != FieldType.MyHome)
		{
			return false;
		}
		if (ZenteDex.GameContext.CDShop.Get.IsContainItem(ItemId) == null)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// True only in the user's own home when a placed producing object yields the item;
	/// IsContainFieldObject does the search.
	/// </summary>
	private static bool IsFarm(int ItemId)
	{
		if (ObjectManager.instance.CurFieldType != FieldType.MyHome)
		{
			return false;
		}
		if (IsContainFieldObject(ItemId) == null)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Needs a market object in the chosen home and an item marked tradable. IsRequest applies the
	/// same rule with the request board.
	/// </summary>
	private static bool IsMarket(int ItemId, bool IsFriendHome = false)
	{
		if (IsPlaceByUILinkTypeObject(ZenteDex.GameData.Ref_UiLinkType.MARKET, IsFriendHome))
		{
			return IsTradeItem(ItemId);
		}
		return false;
	}

	private static bool IsRequest(int ItemId, bool IsFriendHome = false)
	{
		if (IsPlaceByUILinkTypeObject(ZenteDex.GameData.Ref_UiLinkType.REQUESTBOARD, IsFriendHome))
		{
			return IsTradeItem(ItemId);
		}
		return false;
	}

	private static bool IsCrafting(int ItemId)
	{
		return IsPlaceCraftingObject(ItemId);
	}

	/// <summary>
	/// Needs an NPC shop object in the chosen home and an NPC shop listing for the item.
	/// </summary>
	private static bool IsShopNpc(int ItemId, bool IsFriendHome = false)
	{
		if (IsPlaceByUILinkTypeObject(ZenteDex.GameData.Ref_UiLinkType.NPCSHOP, IsFriendHome))
		{
			if (ZenteDex.GameContext.CDShopNpc.Get.IsContainItem(ItemId) == null)
			{
				return false;
			}
			return true;
		}
		return false;
	}

	private static bool IsFriendVisit(int ItemId)
	{
		return false;
	}

	/// <summary>
	/// The tab and the focused goods slot are set before the Shop_Main mode begins. Nothing happens
	/// when no shop goods entry contains the item.
	/// </summary>
	private static void MoveShop(ZenteDex.GameData.DBC_ItemData dbcItemData)
	{
		ZenteDex.GameData.DBC_ShopGoods dBC_ShopGoods = ZenteDex.GameContext.CDShop.Get.IsContainItem(dbcItemData.ItemId);
		if (dBC_ShopGoods != null)
		{
			RsUIMode.WindowShop.OpenTabType = (ZenteDex.GameData.Type_ShopTapType)dBC_ShopGoods.TabID;
			RsUIMode.WindowShop.FocusSlotByShopGoodsId(dBC_ShopGoods.ShopID, eRsIndicatorOption.DespawnByTouch);
			RsUIMode.Begin(eRsUIMode.Shop_Main, RsUIMode.eOption.useWindowTask);
		}
	}

	/// <summary>
	/// Acts only when a producing object for the item is placed. It enters Room mode, puts shortcut
	/// balloons on every matching producer, points the camera at the first one, and closes both
	/// quest windows if the main quest window is showing.
	/// </summary>
	private static void MoveFarm(ZenteDex.GameData.DBC_ItemData dbcItemData)
	{
		ZenteDex.GameContext.CDFieldObject cDFieldObject = IsContainFieldObject(dbcItemData.ItemId);
		if (cDFieldObject != null)
		{
			RsUIMode.Begin(eRsUIMode.Room, RsUIMode.eOption.useWindowTask);
			System.Collections.Generic.List<ZenteDex.GameContext.CDFieldObject> fieldObjects = FindFarmFieldObjecs(dbcItemData.ItemId);
			RsUIPanelFieldBalloon.Get.SettingShortCutBalloon(fieldObjects);
			if (fieldObjects.Count > 0)
			{
				RsPlacementObject furnitureByClientKey = ObjectManager.instance.GetFurnitureByClientKey(fieldObjects[0].FieldObject_ClientKey, true);
				if (furnitureByClientKey != null)
				{
					CameraCtrl.instance.FocusTarget(furnitureByClientKey.gameObject);
				}
			}
			if (RsUIMode.WindowQuestMain.IsShowWindow)
			{
				RsUIWindow.CloseWindow(RsUIMode.WindowQuestMain);
				RsUIWindow.CloseWindow(RsUIMode.WindowQuestStepShortcut);
			}
		}
	}

	/// <summary>
	/// Balloons are set on the placed objects whose item id equals the item, even if that list is
	/// empty. The camera moves only when at least one object is found.
	/// </summary>
	private static void MoveFieldObject(ZenteDex.GameData.DBC_ItemData dbcItemData)
	{
		RsUIMode.Begin(eRsUIMode.Room, RsUIMode.eOption.useWindowTask);
		System.Collections.Generic.List<ZenteDex.GameContext.CDFieldObject> fieldObjects = new System.Collections.Generic.List<ZenteDex.GameContext.CDFieldObject>();
		RsGlobalUserMgr.Get.MyData.Home.CurrentField.FindFieldObjectsByItemID(dbcItemData.ItemId, ref fieldObjects);
		RsUIPanelFieldBalloon.Get.SettingShortCutBalloon(fieldObjects);
		if (fieldObjects.Count > 0)
		{
			RsPlacementObject furnitureByClientKey = ObjectManager.instance.GetFurnitureByClientKey(fieldObjects[0].FieldObject_ClientKey, true);
			if (furnitureByClientKey != null)
			{
				CameraCtrl.instance.FocusTarget(furnitureByClientKey.gameObject);
			}
		}
		if (RsUIMode.WindowQuestMain.IsShowWindow)
		{
			RsUIWindow.CloseWindow(RsUIMode.WindowQuestMain);
			RsUIWindow.CloseWindow(RsUIMode.WindowQuestStepShortcut);
		}
	}

	/// <summary>
	/// Every id appends to the same list through the ref parameter. So the camera goes to the first
	/// placed object found, in the order of the ids.
	/// </summary>
	private static void MoveFieldObject(System.Collections.Generic.List<int> itemIdlist)
	{
		RsUIMode.Begin(eRsUIMode.Room, RsUIMode.eOption.useWindowTask);
		System.Collections.Generic.List<ZenteDex.GameContext.CDFieldObject> fieldObjects = new System.Collections.Generic.List<ZenteDex.GameContext.CDFieldObject>();
		for (int i = 0; i < itemIdlist.Count; i++)
		{
			int itemID = itemIdlist[i];
			RsGlobalUserMgr.Get.MyData.Home.CurrentField.FindFieldObjectsByItemID(itemID, ref fieldObjects);
		}
		RsUIPanelFieldBalloon.Get.SettingShortCutBalloon(fieldObjects);
		if (fieldObjects.Count > 0)
		{
			RsPlacementObject furnitureByClientKey = ObjectManager.instance.GetFurnitureByClientKey(fieldObjects[0].FieldObject_ClientKey, true);
			if (furnitureByClientKey != null)
			{
				CameraCtrl.instance.FocusTarget(furnitureByClientKey.gameObject);
			}
		}
		if (RsUIMode.WindowQuestMain.IsShowWindow)
		{
			RsUIWindow.CloseWindow(RsUIMode.WindowQuestMain);
			RsUIWindow.CloseWindow(RsUIMode.WindowQuestStepShortcut);
		}
	}

	/// <summary>
	/// Scans the loaded furniture. Reserve-type farms are tested with the reserved-farm ampoule
	/// check and every other object with the general one. If nothing matches, a use-failed message
	/// is shown and the mode is not changed. Either way, the quest windows close and a bottom list
	/// gets the focus.
	/// </summary>
	private static void MoveAmpouleAbleOjbect(ZenteDex.GameData.DBC_ItemData dbcItemData)
	{
		bool isReserveFarmFound = false;
		System.Collections.Generic.List<ZenteDex.GameContext.CDFieldObject> fieldObjects = new System.Collections.Generic.List<ZenteDex.GameContext.CDFieldObject>();
		for (int i = 0; i < ObjectManager.instance.furnitures.Count; i++)
		{
			RsPlacementObject rsPlacementObject = ObjectManager.instance.furnitures[i];
			if (rsPlacementObject == null)
			{
				continue;
			}
			if (rsPlacementObject.dbcItemData != null && (rsPlacementObject.dbcItemData.FarmType == ZenteDex.GameData.Type_FarmType.RESERVETYPE || rsPlacementObject.dbcItemData.FarmType == ZenteDex.GameData.Type_FarmType.RESERVEUSEITEMTYPE))
			{
				if (rsPlacementObject.IsPossibleUseAmpouleWithReservedFarm(dbcItemData.ItemId))
				{
					fieldObjects.Add(rsPlacementObject.contextData);
					isReserveFarmFound = true;
				}
			}
			else if (rsPlacementObject.IsPossibleUseAmpoule(dbcItemData.ItemId))
			{
				fieldObjects.Add(rsPlacementObject.contextData);
			}
		}
		if (fieldObjects.Count > 0)
		{
			RsUIMode.Begin(eRsUIMode.Room, RsUIMode.eOption.useWindowTask);
			RsUIPanelFieldBalloon.Get.SettingShortCutBalloon(fieldObjects);
			RsPlacementObject furnitureByClientKey = ObjectManager.instance.GetFurnitureByClientKey(fieldObjects[0].FieldObject_ClientKey, true);
			if (furnitureByClientKey != null)
			{
				CameraCtrl.instance.FocusTarget(furnitureByClientKey.gameObject);
			}
		}
		else
		{
			RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Item_Use_Failed);
		}
		if (RsUIMode.WindowQuestMain.IsShowWindow)
		{
			RsUIWindow.CloseWindow(RsUIMode.WindowQuestMain);
			RsUIWindow.CloseWindow(RsUIMode.WindowQuestStepShortcut);
		}
		if (isReserveFarmFound)
		{
			// Any matching reserve farm sends the focus to the farming bottom list, even when
			// other objects matched too. Otherwise the ampoule bottom list gets the item id.
			RsUIMode.WindowFarmingBottomList.FocusIndicatorByFarmID(dbcItemData.ItemId, eRsIndicatorOption.DespawnByTouch);
		}
		else
		{
			RsUIMode.WindowAmpouleBottomList.FocusItemId = dbcItemData.ItemId;
		}
	}

	/// <summary>
	/// The tutorial search keyword is set only when a tutorial manager exists; the market window
	/// opens in both cases.
	/// </summary>
	private static void MoveMarket(ZenteDex.GameData.DBC_ItemData dbcItemData)
	{
		if (RsTutorialManager.GET != null)
		{
			RsTutorialManager.GET.Market_SearchKeyword = dbcItemData.Name;
		}
		RsUIMode.WindowMarketMain.ShowMarketWindowByGetItem(dbcItemData);
	}

	/// <summary>
	/// The window first records whether it was opened from a friend's home and which item it is
	/// for. When sign-up is possible, the get-item path either shows the select window inside an
	/// existing Request mode (unless the limit option blocks it) or begins the mode. When sign-up
	/// is not possible, a focus indicator is set. Inside Request mode the info windows close and
	/// the indicator is rechecked; otherwise the mode begins.
	/// </summary>
	private static void MoveRequest(ZenteDex.GameData.DBC_ItemData dbcItemData)
	{
		RsUIMode.WindowRequestMain.IsOpenRequestInFriendHome = ObjectManager.instance.CurFieldType == FieldType.FriendHome;
		RsUIMode.WindowRequestMain.GetItemData = dbcItemData;
		if (ZenteDex.GameContext.CDRequest.Get.IsPossibleRequestSignUp())
		{
			RsUIMode.WindowRequestMain.IsOpenGetItem = true;
			if (RsUtil.IsExistModeNow(eRsUIMode.Request))
			{
				if (!RsUIGlobalWindowMgr.Get.IsCheckLimitOption(eRsWindowType.Request_Select, false))
				{
					RsUIMode.WindowRequestSelect.ShowRequestSelectWindow();
				}
			}
			else
			{
				RsUIMode.Begin(eRsUIMode.Request, RsUIMode.eOption.useWindowTask);
			}
		}
		else
		{
			RsUIMode.WindowRequestMain.SetFocusIndicator(eRsIndicatorOption.DespawnByTouch);
			if (RsUIMode.Current == eRsUIMode.Request)
			{
				RsUIMode.WindowItemInfo.CloseItemInfoWindow();
				RsUIMode.WindowRequestInfo.CloseWindowForce();
				RsUIMode.WindowRequestMain.CheckFocusIndicator();
			}
			else
			{
				RsUIMode.Begin(eRsUIMode.Request, RsUIMode.eOption.useWindowTask);
			}
		}
	}

	/// <summary>
	/// Returns at once when the item is no crafting reward. Only the first placed object of the
	/// crafting group is used. An object being upgraded gets Room mode, the camera, an upgrade
	/// balloon and a tooltip. A finished upgrade gets only Room mode and the camera. Any other
	/// state opens the crafting detail window, plus the make window when crafting is open.
	/// </summary>
	private static void MoveCrafting(ZenteDex.GameData.DBC_ItemData dbcItemData)
	{
		ZenteDex.GameData.DBC_CraftingData dBC_CraftingData = RsNetGameData.Get.InContainItemInCraftingReward(dbcItemData.ItemId, 0);
		if (dBC_CraftingData == null)
		{
			return;
		}
		RsPlacementObject rsPlacementObject = null;
		System.Collections.Generic.List<ZenteDex.GameContext.CDFieldObject> fieldObjectsByItemGroupId = RsGlobalUserMgr.Get.MyData.Home.CurrentField.GetFieldObjectsByItemGroupId(dBC_CraftingData.CraftObjGroupId);
		ZenteDex.GameContext.CDFieldObject cDFieldObject = ((fieldObjectsByItemGroupId.Count != 0) ? fieldObjectsByItemGroupId[0] : null);
		if (cDFieldObject != null && cDFieldObject.ItemData.ItemGroupId == dBC_CraftingData.CraftObjGroupId)
		{
			RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_info, false, null);
			rsPlacementObject = ObjectManager.instance.GetFurnitureByClientKey(cDFieldObject.FieldObject_ClientKey, true);
			if (rsPlacementObject != null && rsPlacementObject.contextData != null)
			{
				if (rsPlacementObject.contextData.UpgradeState == ZenteDex.Network.eFieldObjectState.UpgradeProgress)
				{
					RsUIMode.Begin(eRsUIMode.Room, RsUIMode.eOption.useWindowTask);
					CameraCtrl.instance.FocusTarget(rsPlacementObject.gameObject);
					if (RsUIPanelFieldBalloon.Get != null)
					{
						RsUIPanelFieldBalloon.Get.SettingUpgradeProgressBalloon(rsPlacementObject.contextData, false, true);
					}
					RsUIFieldBalloonInfo balloonInfo = RsUIPanelFieldBalloon.Get.GetBalloonInfo(ZenteDex.GameData.Ref_BalloonIconType.UPGRADEPROGRESS, rsPlacementObject.FieldObject_ClientKey);
					if (balloonInfo != null && balloonInfo.Balloon != null)
					{
						RsUIMode.WindowTooltipString.ShowTooltip(RsString.Get(ZenteDex.GameData.Ref_GameString.Dsc_Object_upgrade_Notice), default(UnityEngine.Vector3), balloonInfo.Balloon.transform, UIWidget.Pivot.Bottom, true, true);
					}
				}
				else if (rsPlacementObject.contextData.UpgradeState == ZenteDex.Network.eFieldObjectState.UpgradeFinish)
				{
					RsUIMode.Begin(eRsUIMode.Room, RsUIMode.eOption.useWindowTask);
					CameraCtrl.instance.FocusTarget(rsPlacementObject.gameObject);
				}
				else
				{
					ZenteDex.GameContext.CDCraftingDetailSlot cDCraftingDetailSlot = new ZenteDex.GameContext.CDCraftingDetailSlot(dBC_CraftingData);
					if (cDCraftingDetailSlot != null)
					{
						if (cDCraftingDetailSlot.IsOpenCrafting)
						{
							RsUIMode.WindowCraftingDetail.SetCraftingDetail(dBC_CraftingData.CraftType, cDFieldObject.Item_ID, cDFieldObject, true, true);
							RsUIMode.WindowCraftingDetail.FocusSlotByItemId(dBC_CraftingData.CraftId);
							RsUIMode.WindowCraftingMake.SetCraftingMakeWindow(new ZenteDex.GameContext.CDCraftingDetailSlot(dBC_CraftingData), cDFieldObject, true, false, false, true, false);
						}
						else
						{
							RsUIMode.WindowCraftingDetail.SetCraftingDetail(dBC_CraftingData.CraftType, cDFieldObject.Item_ID, cDFieldObject, false, false);
							RsUIMode.WindowCraftingDetail.FocusSlotByItemId(dBC_CraftingData.CraftId);
							RsUIMode.WindowCraftingDetail.IsNotOpenByGetItem = true;
						}
					}
				}
				// The return happens only when the placed object's furniture and context resolved.
				// With no placed object, or an unresolved one, control falls through to the item
				// info below.
				return;
			}
		}
		// For a recipe crafting object, the recipe's info is shown. Otherwise the craft result
		// item's info is shown, but only when IsCraftingResultItem returns a nonzero id.
		ZenteDex.GameData.DBC_ItemData data = ZenteDex.GameData.DBC_ItemData.GetData(dBC_CraftingData.CraftObjGroupId, false);
		if (RsUtil.IsRecipeItem(data))
		{
			RsUIMode.WindowItemInfo.SetShowItemInfo(dBC_CraftingData.CraftObjGroupId, ZenteDex.Network.eItemState.IsGetItem, false, false, 1, default(System.DateTime), 0, 0, false, true, true, false);
		}
		else
		{
			int craftResultItemId = RsNetGameData.Get.IsCraftingResultItem(dBC_CraftingData, dbcItemData.ItemId);
			if (craftResultItemId != 0)
			{
				RsUIMode.WindowItemInfo.SetShowItemInfo(craftResultItemId, ZenteDex.Network.eItemState.IsGetItem, false, false, 1, default(System.DateTime), 0, 0, false, true, true, false);
			}
		}
	}

	/// <summary>
	/// The focus slot is set before Shop_NPC mode begins. Nothing happens when the NPC shop has no
	/// listing for the item.
	/// </summary>
	private static void MoveShopNpc(ZenteDex.GameData.DBC_ItemData dbcItemData)
	{
		ZenteDex.GameData.DBC_ShopGoods dBC_ShopGoods = ZenteDex.GameContext.CDShopNpc.Get.IsContainItem(dbcItemData.ItemId);
		if (dBC_ShopGoods != null)
		{
			RsUIMode.WindowShopNpc.FocusSlotByShopGoodsId(dBC_ShopGoods.ShopID, eRsIndicatorOption.DespawnByTouch);
			RsUIMode.Begin(eRsUIMode.Shop_NPC, RsUIMode.eOption.useWindowTask);
		}
	}

	private static void MoveFriendVisit(ZenteDex.GameData.DBC_ItemData ItemData)
	{
	}

	/// <summary>
	/// A nonzero InvenFocusItemId, left by the last IsInven match, is focused in place of the item
	/// itself. This is how InvenParent moves highlight the producing object.
	/// </summary>
	private static void MoveInven(ZenteDex.GameData.DBC_ItemData ItemData)
	{
		RsUIMode.WindowInventory.FocusIndicatorByItemID((InvenFocusItemId != 0) ? InvenFocusItemId : ItemData.ItemId, eRsIndicatorOption.DespawnByTouch);
		RsUIMode.WindowInventory.OpenInventory();
	}

	/// <summary>
	/// The dress room focus is set before Room_Dress mode begins.
	/// </summary>
	private static void MoveDressroom(ZenteDex.GameData.DBC_ItemData ItemData)
	{
		RsUIMode.WindowDressRoom.FocusIndicatorByItemID(ItemData.ItemId, eRsIndicatorOption.DespawnByTouch);
		RsUIMode.Begin(eRsUIMode.Room_Dress, RsUIMode.eOption.useWindowTask);
	}

	/// <summary>
	/// The first shop goods row for the item picks the tab; with no row, nothing opens.
	/// </summary>
	private static void MoveCashShop(ZenteDex.GameData.DBC_ItemData ItemData)
	{
		ZenteDex.GameData.DBC_ShopGoods shopIdByItem = GetShopIdByItem(ItemData.ItemId);
		if (shopIdByItem != null)
		{
			RsUIMode.WindowShopCash.FocusIndicatorByItemID(ItemData.ItemId, eRsIndicatorOption.DespawnByTouch);
			RsUIMode.WindowShopCash.SetCashShopTab((ZenteDex.GameData.Type_ShopTapType)shopIdByItem.TabID);
			RsUIMode.Begin(eRsUIMode.Shop_Cash, RsUIMode.eOption.useWindowTask);
		}
	}

	/// <summary>
	/// A linear scan over every shop goods row; it returns the first row whose ItemId matches, or
	/// null when none does.
	/// </summary>
	private static ZenteDex.GameData.DBC_ShopGoods GetShopIdByItem(int itemId)
	{
		System.Collections.Generic.List<ZenteDex.GameData.DBC_ShopGoods> all = ZenteDex.GameData.DBC_ShopGoods.GetAll();
		for (int i = 0; i < all.Count; i++)
		{
			if (all[i].ItemId == itemId)
			{
				return all[i];
			}
		}
		return null;
	}

	/// <summary>
	/// First looks for a placed object with this UI link type in the own or friend's current field.
	/// It then falls back to the field tile manager for the request board, NPC shop and market
	/// modes. The fallback ignores IsFriendHome, and every other link type returns false.
	/// </summary>
	public static bool IsPlaceByUILinkTypeObject(ZenteDex.GameData.Ref_UiLinkType UILinkType, bool IsFriendHome = false)
	{
		System.Collections.Generic.List<ZenteDex.GameContext.CDFieldObject> fieldObjects = ((!IsFriendHome) ? RsGlobalUserMgr.Get.MyData.Home.CurrentField.FieldObjectList : RsGlobalUserMgr.Get.FriendData.Home.CurrentField.FieldObjectList);
		for (int i = 0; i < fieldObjects.Count; i++)
		{
			ZenteDex.GameContext.CDFieldObject cDFieldObject = fieldObjects[i];
			if (cDFieldObject != null && cDFieldObject.ItemData.UiLinkType == UILinkType)
			{
				return true;
			}
		}
		switch (UILinkType)
		{
		case ZenteDex.GameData.Ref_UiLinkType.REQUESTBOARD:
			return RsFieldTileMgr.Get.IsExistUIModeObject(eRsUIMode.Request);
		case ZenteDex.GameData.Ref_UiLinkType.NPCSHOP:
			return RsFieldTileMgr.Get.IsExistUIModeObject(eRsUIMode.Shop_NPC);
		default:
			if (UILinkType == ZenteDex.GameData.Ref_UiLinkType.MARKET)
			{
				return RsFieldTileMgr.Get.IsExistUIModeObject(eRsUIMode.Market);
			}
			return false;
		}
	}

	/// <summary>
	/// Returns false for an unknown item or one that is no crafting reward. It returns true when
	/// the crafting object is a recipe item or when any object of its group is placed. Otherwise
	/// the field tile manager decides.
	/// </summary>
	private static bool IsPlaceCraftingObject(int ItemId)
	{
		if (ZenteDex.GameData.DBC_ItemData.GetData(ItemId, true) == null)
		{
			return false;
		}
		ZenteDex.GameData.DBC_CraftingData dBC_CraftingData = RsNetGameData.Get.InContainItemInCraftingReward(ItemId, 0);
		if (dBC_CraftingData != null)
		{
			ZenteDex.GameData.DBC_ItemData data = ZenteDex.GameData.DBC_ItemData.GetData(dBC_CraftingData.CraftObjGroupId, false);
			if (RsUtil.IsRecipeItem(data))
			{
				return true;
			}
			System.Collections.Generic.List<ZenteDex.GameContext.CDFieldObject> fieldObjectsByItemGroupId = RsGlobalUserMgr.Get.MyData.Home.CurrentField.GetFieldObjectsByItemGroupId(dBC_CraftingData.CraftObjGroupId);
			// The loop returns on its first element, so this is true whenever the list is
			// non-empty.
			foreach (ZenteDex.GameContext.CDFieldObject item in fieldObjectsByItemGroupId)
			{
				return true;
			}
			return RsFieldTileMgr.Get.IsExistCraftingObject(dBC_CraftingData.CraftObjGroupId, 0);
		}
		return false;
	}

	/// <summary>
	/// A producing object whose current farm yields the item, as a normal or rare product, is
	/// returned at once. Collect-farming objects whose farm is not complete are skipped entirely,
	/// fallback included. Otherwise, matches found through the object's farm data rows are
	/// remembered, and the last such object in the field list is returned; null means none matched.
	/// </summary>
	private static ZenteDex.GameContext.CDFieldObject IsContainFieldObject(int ItemId)
	{
		ZenteDex.GameContext.CDFieldObject cDFieldObject = null;
		System.Collections.Generic.List<ZenteDex.GameContext.CDFieldObject> fieldObjectList = RsGlobalUserMgr.Get.MyData.Home.CurrentField.FieldObjectList;
		for (int i = 0; i < fieldObjectList.Count; i++)
		{
			ZenteDex.GameContext.CDFieldObject cDFieldObject2 = fieldObjectList[i];
			if (cDFieldObject2 == null || cDFieldObject2.ItemData.ItemType != ZenteDex.GameData.Ref_ItemType.PLACEITEM || cDFieldObject2.ItemData.PlaceType != ZenteDex.GameData.Type_ItemPlaceType.PRODUCETYPE)
			{
				continue;
			}
			if (cDFieldObject2.CurrentFarm != null && cDFieldObject2.CurrentFarm.FarmData != null)
			{
				if (cDFieldObject2.FarmingKind == ZenteDex.GameContext.CDFieldObject.eFarmingKind.CollectFarming && cDFieldObject2.CurrentFarm.CurrentStatus != ZenteDex.GameContext.CDFarm.eStatus.Complete)
				{
					continue;
				}
				int[] getItemIdArray = cDFieldObject2.CurrentFarm.FarmData.GetItemIdArray;
				foreach (int getItemId in getItemIdArray)
				{
					if (ItemId == getItemId)
					{
						return cDFieldObject2;
					}
				}
				getItemIdArray = cDFieldObject2.CurrentFarm.FarmData.RareItemIdArray;
				for (int j = 0; j < getItemIdArray.Length; j++)
				{
					if (ItemId == getItemIdArray[j])
					{
						return cDFieldObject2;
					}
				}
			}
			System.Collections.Generic.List<ZenteDex.GameData.DBC_FarmData> farmDatasByItemID = RsNetGameData.Get.GetFarmDatasByItemID(cDFieldObject2.Item_ID);
			for (int k = 0; k < farmDatasByItemID.Count; k++)
			{
				ZenteDex.GameData.DBC_FarmData dBC_FarmData = farmDatasByItemID[k];
				if (dBC_FarmData == null)
				{
					continue;
				}
				int[] getItemIdArray = dBC_FarmData.GetItemIdArray;
				foreach (int getItemId in getItemIdArray)
				{
					if (ItemId == getItemId)
					{
						cDFieldObject = cDFieldObject2;
						// The break leaves only the normal-product loop; the rare scan and later
						// farm rows still run.
						break;
					}
				}
				getItemIdArray = dBC_FarmData.RareItemIdArray;
				for (int j = 0; j < getItemIdArray.Length; j++)
				{
					if (ItemId == getItemIdArray[j])
					{
						cDFieldObject = cDFieldObject2;
						break;
					}
				}
			}
		}
		return cDFieldObject;
	}

	/// <summary>
	/// Collects every producing object whose farm data rows yield the item, skipping
	/// collect-farming objects whose current farm is not complete. The match flag is reset per
	/// object but not per row, so once one row matches, the object is added again for each later
	/// row.
	/// </summary>
	private static System.Collections.Generic.List<ZenteDex.GameContext.CDFieldObject> FindFarmFieldObjecs(int ItemId)
	{
		ZenteDex.GameContext.CDFieldObject cDFieldObject = null;
		System.Collections.Generic.List<ZenteDex.GameContext.CDFieldObject> fieldObjects = new System.Collections.Generic.List<ZenteDex.GameContext.CDFieldObject>();
		System.Collections.Generic.List<ZenteDex.GameContext.CDFieldObject> fieldObjectList = RsGlobalUserMgr.Get.MyData.Home.CurrentField.FieldObjectList;
		for (int i = 0; i < fieldObjectList.Count; i++)
		{
			ZenteDex.GameContext.CDFieldObject cDFieldObject2 = fieldObjectList[i];
			if (cDFieldObject2 == null || cDFieldObject2.ItemData.ItemType != ZenteDex.GameData.Ref_ItemType.PLACEITEM || cDFieldObject2.ItemData.PlaceType != ZenteDex.GameData.Type_ItemPlaceType.PRODUCETYPE || (cDFieldObject2.FarmingKind == ZenteDex.GameContext.CDFieldObject.eFarmingKind.CollectFarming && cDFieldObject2.CurrentFarm != null && cDFieldObject2.CurrentFarm.CurrentStatus != ZenteDex.GameContext.CDFarm.eStatus.Complete))
			{
				continue;
			}
			cDFieldObject = null;
			System.Collections.Generic.List<ZenteDex.GameData.DBC_FarmData> farmDatasByItemID = RsNetGameData.Get.GetFarmDatasByItemID(cDFieldObject2.Item_ID);
			for (int j = 0; j < farmDatasByItemID.Count; j++)
			{
				ZenteDex.GameData.DBC_FarmData dBC_FarmData = farmDatasByItemID[j];
				if (dBC_FarmData == null)
				{
					continue;
				}
				int[] getItemIdArray = dBC_FarmData.GetItemIdArray;
				foreach (int getItemId in getItemIdArray)
				{
					if (ItemId == getItemId)
					{
						cDFieldObject = cDFieldObject2;
						break;
					}
				}
				// Rare products are checked only when no normal product matched.
				if (cDFieldObject == null)
				{
					getItemIdArray = dBC_FarmData.RareItemIdArray;
					for (int k = 0; k < getItemIdArray.Length; k++)
					{
						if (ItemId == getItemIdArray[k])
						{
							cDFieldObject = cDFieldObject2;
							break;
						}
					}
				}
				if (cDFieldObject != null)
				{
					fieldObjects.Add(cDFieldObject2);
				}
			}
		}
		return fieldObjects;
	}

	/// <summary>
	/// True only in the user's own home when any placed object has exactly this item id.
	/// </summary>
	private static bool IsFieldObject(int ItemId)
	{
		if (ObjectManager.instance.CurFieldType != FieldType.MyHome)
		{
			return false;
		}
		System.Collections.Generic.List<ZenteDex.GameContext.CDFieldObject> fieldObjectList = RsGlobalUserMgr.Get.MyData.Home.CurrentField.FieldObjectList;
		for (int i = 0; i < fieldObjectList.Count; i++)
		{
			ZenteDex.GameContext.CDFieldObject cDFieldObject = fieldObjectList[i];
			if (cDFieldObject != null && cDFieldObject.Item_ID == ItemId)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Only in the user's own home, and only for an owned unique copy of the item.
	/// </summary>
	private static bool IsDressroomItem(int ItemId)
	{
		if (ObjectManager.instance.CurFieldType != FieldType.MyHome)
		{
			return false;
		}
		return RsGlobalUserMgr.Get.MyData.Inventory.IsHaveUniqItem(ItemId);
	}

	/// <summary>
	/// An unknown item counts as not tradable.
	/// </summary>
	private static bool IsTradeItem(int ItemId)
	{
		ZenteDex.GameData.DBC_ItemData data = ZenteDex.GameData.DBC_ItemData.GetData(ItemId, true);
		if (data != null && data.IsTrade)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// A lucky box id of zero is treated as no lucky box for this item.
	/// </summary>
	private static bool IsLuckyBoxItem(int ItemId)
	{
		if (RsLuckyBoxMgr.Get.GetLuckyBoxId(ItemId) == 0)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// The lucky box window focuses the box only when the item maps to one. ShowLuckyBoxGroup is
	/// set and LuckyBox_Main mode begins in both cases.
	/// </summary>
	private static void MoveLuckyBox(ZenteDex.GameData.DBC_ItemData ItemData)
	{
		int luckyBoxId = RsLuckyBoxMgr.Get.GetLuckyBoxId(ItemData.ItemId);
		if (luckyBoxId != 0)
		{
			RsUIMode.WindowLuckyBoxMain.FocusIndicatorByLuckyBoxID(luckyBoxId, eRsIndicatorOption.DespawnByTouch);
		}
		RsLuckyBoxMgr.ShowLuckyBoxGroup = 1;
		RsUIMode.Begin(eRsUIMode.LuckyBox_Main, RsUIMode.eOption.useWindowTask);
	}
}
