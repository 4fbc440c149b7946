/*
 * Works on a separate copy of an inventory while items are placed, removed and sold in edit mode.
 * Init takes the source inventory, gives this copy its own item lists and remembers the source;
 * the filter, add, remove and sell methods then work on the copy's lists, and sales are tallied in
 * two sell dictionaries. GetEditMode_ModifiedInfo compares the copy with the remembered source to
 * report net stack changes, added and removed unique items and the sell tallies, so Init must run
 * before it. Several methods refresh slot info with SetSlotCountInfo after changing stacks.
 */
using System.Collections;
using System.Collections.Generic;
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
	public class CDEditModeInventory : CDInventory
	{
		/// <summary>
		/// Outcomes of adding an item: success, no free slot, or a unique key that is already
		/// present.
		/// </summary>
		public enum eResult
		{
			Success,
			AddFail_SlotIsMax,
			AddFail_DuplicationUniqueKey,
		}

		/// <summary>
		/// The inventory passed to Init and the baseline that GetEditMode_ModifiedInfo compares
		/// against; that method throws while this is still null.
		/// </summary>
		CDInventory originalInventory = null;

		/// <summary>
		/// Units sold per item ID, summed over every non-skin EditMode_SellItem call since the last
		/// Init, Clear or ClearAll.
		/// </summary>
		Dictionary<int, int>		SellStackItemDic = new Dictionary<int, int>();
		/// <summary>
		/// Sold unique items by key; a unique item missing from this copy is reported as removed
		/// only if its key is here.
		/// </summary>
		Dictionary<long, CDInventoryUniqItem> SellUniqItemDic = new Dictionary<long, CDInventoryUniqItem>();

		public CDEditModeInventory()
		{
		}

		/// <summary>
		/// Rebinds this copy to a source inventory: runs CopyTo with the source, gives this copy
		/// its own item lists from DeepCopyList so the diff in GetEditMode_ModifiedInfo compares
		/// two separate sets of lists, drops the display collection and empties both sell tallies.
		/// </summary>
		public void Init(CDInventory inventory)
		{
			var itemlist = StackItemList;
			var uniqItemList = UniqueItemList;
			this.CopyTo(inventory);
			StackItemList = itemlist;
			UniqueItemList = uniqItemList;
			StackItemList = inventory.StackItemList.DeepCopyList();
			UniqueItemList = inventory.UniqueItemList.DeepCopyList();
			DisPlayInventoryCollection = null;
			
			SellStackItemDic.Clear();
			SellUniqItemDic.Clear();

			originalInventory = inventory;

			SetSlotCountInfo(StackItemList, InventorySlotExpandID);		// Property 갱신 꼭 해주기

		}


		/// <summary>
		/// Clears the base inventory as well as the sell tallies, unlike Clear.
		/// </summary>
		public void ClearAll()
		{
			base.Clear();
			SellStackItemDic.Clear();
			SellUniqItemDic.Clear();
		}

		/// <summary>
		/// Only empties the sell tallies and does not call base.Clear, so every item stays;
		/// ClearAll empties the items too.
		/// </summary>
		public override void Clear()
		{
			SellStackItemDic.Clear();
			SellUniqItemDic.Clear();
		}

		/// <summary>
		/// Lists stack items placeable in the given edit kind: for FieldEdit, place items that are
		/// not skins; for RoomEdit, whatever IsPossiblePlaceInRoom accepts. Any other kind yields
		/// an empty array. The result is ordered by SortByIndex.
		/// </summary>
		public CDInventoryStackItem[] GetDisplayStackItems( CDEditMode.eKind kind )
		{
			var findStackItems = new List<CDInventoryStackItem>();
			
			for( int i=0; i<StackItemList.Count; i++ )
			{
				var stackItem = StackItemList[i];
				bool isAdd = false;
				switch(kind)
				{
				case CDEditMode.eKind.FieldEdit:
					if( stackItem.ItemData.ItemType == Ref_ItemType.PLACEITEM && stackItem.ItemData.PlaceType != Type_ItemPlaceType.SKINTYPE )
					{
						isAdd = true;
					}
					break;
				case CDEditMode.eKind.RoomEdit:
					isAdd = stackItem.ItemData.IsPossiblePlaceInRoom();
					break;
				}

				if( isAdd )
				{
					findStackItems.Add( stackItem );
				}
			}

			findStackItems = SortByIndex( findStackItems, false, Type_InvenTapType.Max, false );
			return findStackItems.ToArray();
		}

		/// <summary>
		/// Keeps a place item only when two separate tests both pass: the search type with an
		/// optional keyword sets isEdit, and the select flags set isPlace. The keyword is trimmed
		/// and matched with a case-sensitive Contains on the name, and only for TOTAL in FieldEdit
		/// and for TOTAL or FURNITURE in RoomEdit; other search types ignore it.
		/// </summary>
		public CDInventoryStackItem[] GetInventoryItemsBySearchType(CDEditMode.eKind editModeKind, EditSearchType searchType, EditSelectType selectType, string keyword = null)
		{
			var findStackItems = new List<CDInventoryStackItem>();

			for (int i = 0; i < StackItemList.Count; i++)
			{
				var stackItem = StackItemList[i];
				DBC_ItemData dbcItemData = stackItem.ItemData;

				if (dbcItemData.ItemType == Ref_ItemType.PLACEITEM )
				{
					bool isEdit = false;
					if (editModeKind == CDEditMode.eKind.FieldEdit)
					{
						switch (searchType)
						{
							case EditSearchType.TOTAL:
								if (dbcItemData.ItemType == Ref_ItemType.PLACEITEM && dbcItemData.PlaceType != Type_ItemPlaceType.SKINTYPE)
								{
									if (keyword != null)
									{
										if (dbcItemData.Name.Contains(keyword.Trim()))
											isEdit = true;
									}
									else
									{
										isEdit = true;
									}
								}
								break;
							// FURNITURE means no place type, not eatable and no craft type; FOOD
							// means eatable; FARMCRAFT means a produce place type or any craft
							// type.
							case EditSearchType.FURNITURE:
								if (dbcItemData.PlaceType == Type_ItemPlaceType.NONE && dbcItemData.Eatable == false && dbcItemData.CraftObjType == Ref_CraftType.NONE )
									isEdit = true;
								break;
							case EditSearchType.FOOD:
								if (dbcItemData.Eatable)
									isEdit = true;
								break;
							case EditSearchType.FARMCRAFT:
								if (dbcItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE || dbcItemData.CraftObjType != Ref_CraftType.NONE )
									isEdit = true;
								break;

							default:
								break;
						}
					}
					else if (editModeKind == CDEditMode.eKind.RoomEdit)
					{
						// RoomEdit accepts only TOTAL and FURNITURE; other search types leave
						// isEdit false, so nothing is returned for them.
						if (searchType == EditSearchType.TOTAL || searchType == EditSearchType.FURNITURE)
						{
							if (stackItem.ItemData.IsPossiblePlaceInRoom() && stackItem.ItemData.PlaceType == Type_ItemPlaceType.NONE)
							{
								if (keyword != null)
								{
									if (dbcItemData.Name.Contains(keyword.Trim()))
										isEdit = true;
								}
								else
								{
									isEdit = true;
								}
							}
						}
					}

					// isPlace starts false and each set flag can turn it true, so the flags
					// combine as an OR; for example WALL plus FLOOR keeps wall items and items
					// whose PlaceLocate is NONE.
					bool isPlace = false;

					if (selectType == EditSelectType.NONE)
					{
						isPlace = false;
					}
					if ((selectType & EditSelectType.WALL) != 0)
					{
						if (dbcItemData.PlaceLocate == Type_ItemPlaceLocateType.WALLTYPE)
						{
							isPlace = true;
						}
					}
					if ((selectType & EditSelectType.FLOOR) != 0)
					{
						if (dbcItemData.PlaceLocate == Type_ItemPlaceLocateType.NONE)
						{
							isPlace = true;
						}

					}
					if ((selectType & EditSelectType.INDOOR) != 0)
					{
						if (dbcItemData.IsFloor)
						{
							isPlace = true;
						}
					}
					// OUTDOOR needs an item that is not a wall type and is ground or fishery.
					if ((selectType & EditSelectType.OUTDOOR) != 0)
					{
						if (dbcItemData.PlaceLocate != Type_ItemPlaceLocateType.WALLTYPE)
						{
							if(dbcItemData.IsGround || dbcItemData.IsFishery)
							{
	                            isPlace = true;
							}
						}
					}

					// With no select flag bits set, every flag test fails and isPlace stays false,
					// so no item is returned.
					if (isEdit && isPlace)
					{
						findStackItems.Add(stackItem);
					}
				}
			}

			findStackItems = SortByIndex(findStackItems, false, Type_InvenTapType.Max, false);
			return findStackItems.ToArray();
		}

		/// <summary>
		/// Returns skin-type stack items: all of them when loadAllSkins is true, otherwise only
		/// those whose PlaceSkinType equals type. Unlike the other lookups here, the result keeps
		/// list order and is not sorted.
		/// </summary>
		public CDInventoryStackItem[] GetDisplaySkinStackItems(Type_ItemPlaceSkinType type, bool loadAllSkins)
		{
			var findStackItems = new List<CDInventoryStackItem>();
			for (int i = 0; i < StackItemList.Count; i++)
			{
				var stackItem = StackItemList[i];
				bool isAdd = false;
				if (stackItem.ItemData.PlaceType == Type_ItemPlaceType.SKINTYPE)
				{
					if (loadAllSkins)
						isAdd = true;

					if (stackItem.ItemData.PlaceSkinType == type)
						isAdd = true;
				}

				if (isAdd)
				{
					findStackItems.Add(stackItem);
				}
			}
			return findStackItems.ToArray();
		}

		/// <summary>
		/// Tells whether itemStack units fit. Items that use no slot always fit; otherwise a count
		/// of zero or less never does. A stackable item first fills the free room in its existing
		/// stacks, and the rest needs ceil(rest / max stack) new slots. A unique item needs one
		/// free slot.
		/// </summary>
		public bool IsCheck_InventorySlot( DBC_ItemData dbcItemData, int itemStack )
		{
			if (dbcItemData != null && dbcItemData.UseSlot == false)
				return true;

			if( itemStack <= 0 )
				return false;

			if( dbcItemData.IsUnique == false )
			{
				int itemMaxStack = dbcItemData.GetItemMaxStack();
				var stackItems = this.GetStackItems(dbcItemData.ItemId);

				// Example: max stack 10, stacks holding 7 and 10, request 15: free room is 3, so
				// 12 remain; 12 / 10 gives 1 with a remainder of 2, so 2 new slots are needed.
				int remainItemCount = itemStack;
				for (int j = 0; j < stackItems.Count; j++)
				{
					var itemSlot = stackItems[j];
					if (itemSlot.Item_Count < itemMaxStack)
						remainItemCount -= (itemMaxStack - itemSlot.Item_Count);
				}

				double division = remainItemCount / (double)itemMaxStack;
				double remainder = remainItemCount % (double)itemMaxStack;
				int needNewSlotCount = (int)division;

				// When the request fits in existing room, remainItemCount is negative, e.g. -1
				// with max 10: the cast gives 0 and the remainder is negative, so no new slot is
				// needed.
				if (remainder > 0)
					needNewSlotCount++;

				if ( this.RemainInventorySlotCount < needNewSlotCount)
					return false;
			}
			else
			{
				// Only one free slot is checked here, whatever itemStack is.
				if (this.RemainInventorySlotCount <= 0)
					return false;
			}		

			return true;
		}

		/// <summary>
		/// Adds a single unit: a stackable item gets one more in its stacks and the method returns
		/// true; a unique item is added under Item_UniqueKey and AddUniqItem's result is returned.
		/// No room check happens here; IsCheck_InventorySlot does that.
		/// </summary>
		public bool EditMode_AddItem( DBC_ItemData dbcItemData, long Item_UniqueKey )
		{
			if( dbcItemData.IsUnique == false )
			{
				this.AddStackItem(dbcItemData.ItemId, 1);
			}
			else
			{
			    return this.AddUniqItem(Item_UniqueKey, dbcItemData.ItemId);
			}

			return true;
		}

		/// <summary>
		/// Removes one unit by client key: a matching stack item loses one unit of its item ID and
		/// slot info is refreshed; otherwise a unique item with that client key is removed by its
		/// unique key. Returns false when nothing matches or the stack count is below one. A long
		/// argument picks this overload, an int picks the item ID one.
		/// </summary>
		public bool EditMode_RemoveItem( long itemClientKey )
		{
			var findStackItem = GetStackItem(itemClientKey);
			if( findStackItem != null )
			{
				if( this.GetStackItemCount(findStackItem.Item_ID) >= 1 )
				{
					this.RemoveStackItem(findStackItem.Item_ID, 1);

					this.SetSlotCountInfo(StackItemList, InventorySlotExpandID);		// Property 갱신 꼭 해주기
					return true;
				}
				return false;
			}
			else
			{
				var uniqItem = GetUniqItemByClientKey(itemClientKey);
				if( uniqItem != null )
				{
					return this.RemoveUniqItemByUniqueKey(uniqItem.Item_UniqueKey, uniqItem.Item_ID);
				}
			}
			return false;
		}

        /// <summary>
        /// Same steps as the client-key overload but looks items up by item ID; for a unique item
        /// it removes the first one in GetUniqItemList with that ID.
        /// </summary>
        public bool EditMode_RemoveItem( int itemId )
        {
            var findStackItem = GetStackItem(itemId);
            if (findStackItem != null)
            {
                if (this.GetStackItemCount(findStackItem.Item_ID) >= 1)
                {
                    this.RemoveStackItem(findStackItem.Item_ID, 1);

                    this.SetSlotCountInfo(StackItemList, InventorySlotExpandID); // Property 갱신 꼭 해주기
                    return true;
                }
                return false;
            }
            else
            {
                CDInventoryUniqItem uniqItem = null;
                foreach (CDInventoryUniqItem item in GetUniqItemList())
                {
                    if (item.Item_ID == itemId) { uniqItem = item; break; }
                }
                if (uniqItem != null)
                {
                    return this.RemoveUniqItemByUniqueKey(uniqItem.Item_UniqueKey, uniqItem.Item_ID);
                }
            }
            return false;
        }
		/// <summary>
		/// Sells sellCount units of a stackable item. It returns false with nothing changed when
		/// fewer units are held, no stack exists or the item has no table data; otherwise it
		/// removes the units, credits the profile and records the sale. Skin items go to the field
		/// skin manager's sell list under itemClientKey; other items add to SellStackItemDic. Slot
		/// info is not refreshed here.
		/// </summary>
		public bool EditMode_SellItem(int itemID, int sellCount, CDEditModeProfile profile, long itemClientKey)
		{
			int stackCount = GetStackItemCount(itemID);
			if( stackCount < sellCount )
			{
				return false;
			}

			var items = GetStackItems(itemID);
			if (items.Count <= 0)
			{
				return false;
			}
			DBC_ItemData dbcItem = DBC_ItemData.GetData(items[0].Item_ID);
			if (dbcItem == null)
			{
				return false;
			}

			this.RemoveStackItem(itemID, sellCount);

			// The tutorial check runs only when a tutorial manager exists.
			if (null != RsTutorialManager.GET)
			{
				RsTutorialManager.GET.CheckTutorialItemSell(itemID);
			}

			// Example: a price value of 50 and sellCount 3 credit 150 in the item's SellPriceType.
			profile.SellPrice( dbcItem.SellPriceType, dbcItem.SellPriceValue * sellCount  );

			if (dbcItem.PlaceType == Type_ItemPlaceType.SKINTYPE)
			{
				RsFieldSkinManager.instance.AddInvenToSellList(itemClientKey, itemID, sellCount, dbcItem.SellPriceValue);
			}
			else
			{
				// Sales of the same item ID add up, e.g. selling 2 and then 3 of one item leaves
				// 5.
				if (SellStackItemDic.ContainsKey(itemID) == true)
				{
					int count = 0;
					SellStackItemDic.TryGetValue(itemID, out count);
					count += sellCount;
					SellStackItemDic[itemID] = count;
				}
				else
				{
					SellStackItemDic.Add(itemID, sellCount);
				}
			}
			
			return true;
		}

		/// <summary>
		/// Fills the caller's dictionaries with the edit-mode changes and returns whether the copy
		/// differs from the original. All five outputs are filled before any return. The first four
		/// are cleared first, but sellUniqItemDic is only added to with Add, so it must come in
		/// empty or a repeated key throws.
		/// </summary>
		public bool GetEditMode_ModifiedInfo(ref Dictionary<int, int> stackItems, 
            ref Dictionary<long, CDInventoryUniqItem> newUniqItemDic, 
            ref Dictionary<long, CDInventoryUniqItem> removeUniqItemDic,
			ref Dictionary<int, int> sellStackItemDic, 
			ref Dictionary<long, CDInventoryUniqItem> sellUniqItemDic)
		{
			var orgInvenStackItems = originalInventory.GetStackItemList();
			var invenItems = this.GetStackItemList();

			// stackItems ends up holding edited minus original count per item ID, summed over all
			// stacks: e.g. original 10 of item 5 and edited 7 gives -3, and an item found only in
			// the copy with 2 gives +2.
			stackItems.Clear();

			// 넣은거
			//==============
			for (int i = 0; i < invenItems.Count; i++)
			{
				CDInventoryStackItem item = invenItems[i];
				int value = 0;
				stackItems.TryGetValue(item.Item_ID, out value);
				stackItems[item.Item_ID] = value + item.Item_Count;
			}
			// 뺀거
			for (int i = 0; i < orgInvenStackItems.Count; i++)
			{
				CDInventoryStackItem item = orgInvenStackItems[i];
				int value = 0;
				stackItems.TryGetValue(item.Item_ID, out value);
				stackItems[item.Item_ID] = value - item.Item_Count;
			}

			{
				newUniqItemDic.Clear();
				removeUniqItemDic.Clear();
			}

			//==================

			var orgInvenUniqItemDic = originalInventory.GetUniqItemClientKeyDic();
			var invenUniqItemDic = this.GetUniqItemClientKeyDic();

			IDictionaryEnumerator enumer = orgInvenUniqItemDic.GetEnumerator();
			while (enumer.MoveNext())
			{
				// A unique item is reported as removed only when it is gone from the copy and its
				// key is in SellUniqItemDic; one gone for any other reason is not reported.
				if( false == invenUniqItemDic.ContainsKey((long)enumer.Key) && SellUniqItemDic.ContainsKey((long)enumer.Key) )
				{
					removeUniqItemDic.Add((long)enumer.Key, enumer.Value as CDInventoryUniqItem);
				}
			}

			enumer = invenUniqItemDic.GetEnumerator();
			while (enumer.MoveNext())
			{
				// Any unique key in the copy but not in the original is reported as new.
				if (false == orgInvenUniqItemDic.ContainsKey((long)enumer.Key) )
				{
					newUniqItemDic.Add((long)enumer.Key, enumer.Value as CDInventoryUniqItem);
				}
			}

			{
				sellStackItemDic.Clear();

				enumer = SellStackItemDic.GetEnumerator();
				while (enumer.MoveNext())
				{
					sellStackItemDic.Add((int) enumer.Key, (int) enumer.Value);
				}
			}
			{
				enumer = SellUniqItemDic.GetEnumerator();
				while (enumer.MoveNext())
				{
					sellUniqItemDic.Add((long)enumer.Key, enumer.Value as CDInventoryUniqItem);
				}
			}

			// An added or removed unique item is enough to report a change; otherwise any nonzero
			// net stack count is, and the sell tallies are not checked.
			if( newUniqItemDic.Count > 0 )
			{
				return true;
			}

			if( removeUniqItemDic.Count > 0 )
			{
				return true;
			}

			enumer = stackItems.GetEnumerator();
			while (enumer.MoveNext())
			{
				int itemCount = (int)enumer.Value;

				if( itemCount != 0 )
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Appends a unique item straight to the list, with no room check, duplicate-key check or
		/// slot-info refresh.
		/// </summary>
		public void AddItem(CDInventoryUniqItem UniqItem)
		{
			var uniqList = GetUniqItemList();
			uniqList.Add( UniqItem );
		}

		// 스토어 아이템 교환을 위해 추가.
		// 에디트 모드 인벤토리에 복사된 것이니 충돌 없이 추가.
		public void	AddItem(CDInventoryItem Item)
		{
			// Merges the count into a stack with room; if that passes the max stack, the stack is
			// capped and the excess goes into a new stack copied from it. Example: max 99, stack
			// of 90, adding 20 gives 110, so the stack keeps 99 and a new stack gets 11.
			var findItem = GetAddEnableStackItem(Item.Item_ID);
			if (findItem != null)
			{
				findItem.Item_Count += Item.Item_Count;
				
				DBC_ItemData dbcItemData = DBC_ItemData.GetData(findItem.Item_ID);
				if (dbcItemData != null)
				{
					var maxStact = dbcItemData.GetItemMaxStack();
					if (findItem.Item_Count > maxStact)
					{
						var remainCount = findItem.Item_Count - maxStact;
						findItem.Item_Count = maxStact;

						CDInventoryStackItem item = new CDInventoryStackItem();
						item.CopyTo(findItem);
						item.Item_Count = remainCount;
						
						var stackList = GetStackItemList();
						stackList.Add(item);

						this.SetSlotCountInfo(StackItemList, InventorySlotExpandID); // Property 갱신 꼭 해주기
					}
				}
				else
				{
					// 그럴일 없을텐데, 아이템 데이터 캐싱이 이상하다거나
				}
			}
			else
			{
				// No stack with room: a new stack is made from the item with its whole count.
				CDInventoryStackItem item = new CDInventoryStackItem();
				item.CopyTo(Item);
				var stackList = GetStackItemList();
				stackList.Add(item);

				this.SetSlotCountInfo(StackItemList, InventorySlotExpandID); // Property 갱신 꼭 해주기
			}


			findItem = GetAddEnableStackItem(Item.Item_ID);
			findItem = GetAddEnableStackItem(Item.Item_ID);
		}
	}

}
