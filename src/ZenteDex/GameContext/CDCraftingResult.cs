/*
 * Holds the values a crafting result screen shows, as one shared instance created on first access.
 * A caller passes one of the two SetCraftingResultContext overloads a crafting response, the
 * widget for the main item and the widgets for rare items. The overload looks up the crafting
 * table row, derives texts, flags and counts, and binds item info objects to the widgets.
 * SavePrevLevelInfo snapshots the user's experience before the CraftItemRes overload runs, so that
 * overload can work out the gain from a total.
 */
using UnityEngine;
using System;
using EZData;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using System.Collections.Generic;

namespace ZenteDex.GameContext
{
	public class CDCraftingResult : Context
	{
		/// <summary>
		/// Created once and reused; it is refilled each time a result is set.
		/// </summary>
		public CDCommonItemInfo MainGetItemInfo;
		/// <summary>
		/// Rebuilt on every result and holds only the rare items that were actually given a widget
		/// slot.
		/// </summary>
		public List<CDCommonItemInfo> RareGetItemInfoList = new List<CDCommonItemInfo>();
		public int CurrentMakeItemCount;
		public int GetMainItemId;
		public int GetMainItemCount;
		/// <summary>
		/// Experience gained by the craft, as computed by the last SetCraftingResultContext call.
		/// </summary>
		public long GetCurrentAddExp;
		
		/// <summary>
		/// Snapshot from SavePrevLevelInfo. Zero means no snapshot, and then the CraftItemRes
		/// overload compares against the current user experience instead.
		/// </summary>
		private int PrevUserLevel = 0;
		private long PrevUserExp = 0L;
		
		private static CDCraftingResult m_instance = null;

		/// <summary>
		/// Lazily creates the single shared instance on first access.
		/// </summary>
		public static CDCraftingResult Get
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new CDCraftingResult();
				}
				return m_instance;
			}
		}

		/// <summary>
		/// Each Property object below holds the value, and the plain property beside it reads and
		/// writes through that object, so both give the same value.
		/// </summary>
		private readonly PropertyString _privateUserExpProperty = new PropertyString();

		public PropertyString UserExpProperty
		{
			get { return _privateUserExpProperty; }
		}

		public string UserExp
		{
			get { return UserExpProperty.GetValue(); }
			set { UserExpProperty.SetValue(value); }
		}


		private readonly PropertyString _privateNoticeMessageProperty = new PropertyString();

		public PropertyString NoticeMessageProperty
		{
			get { return _privateNoticeMessageProperty; }
		}

		public string NoticeMessage
		{
			get { return NoticeMessageProperty.GetValue(); }
			set { NoticeMessageProperty.SetValue(value); }
		}


		private readonly PropertyString _privateItemNameProperty = new PropertyString();

		public PropertyString ItemNameProperty
		{
			get { return _privateItemNameProperty; }
		}

		public string ItemName
		{
			get { return ItemNameProperty.GetValue(); }
			set { ItemNameProperty.SetValue(value); }
		}


		private readonly PropertyBool _privateIsShowRareItemWindowProperty = new PropertyBool();

		public PropertyBool IsShowRareItemWindowProperty
		{
			get { return _privateIsShowRareItemWindowProperty; }
		}

		public bool IsShowRareItemWindow
		{
			get { return IsShowRareItemWindowProperty.GetValue(); }
			set { IsShowRareItemWindowProperty.SetValue(value); }
		}
		
		private readonly PropertyBool _privateIsBtnShareProperty = new PropertyBool();

		public PropertyBool IsBtnShareProperty
		{
			get { return _privateIsBtnShareProperty; }
		}

		public bool IsBtnShare
		{
			get { return IsBtnShareProperty.GetValue(); }
			set { IsBtnShareProperty.SetValue(value); }
		}


		private readonly PropertyInt _privateCraftingIDProperty = new PropertyInt();

		public PropertyInt CraftingIDProperty
		{
			get { return _privateCraftingIDProperty; }
		}

		public int CraftingID
		{
			get { return CraftingIDProperty.GetValue(); }
			set { CraftingIDProperty.SetValue(value); }
		}
		
		private readonly PropertyBool _privateIsReduceGetExpProperty = new PropertyBool();
		
		public PropertyBool IsReduceGetExpProperty
		{
			get { return _privateIsReduceGetExpProperty; }
		}
		
		public bool IsReduceGetExp
		{
			get { return IsReduceGetExpProperty.GetValue(); }
			set { IsReduceGetExpProperty.SetValue(value); }
		}
		
		private readonly PropertyBool _privateIsShowBuffExpProperty = new PropertyBool();
		
		public PropertyBool IsShowBuffExpProperty
		{
			get { return _privateIsShowBuffExpProperty; }
		}
		
		public bool IsShowBuffExp
		{
			get { return IsShowBuffExpProperty.GetValue(); }
			set { IsShowBuffExpProperty.SetValue(value); }
		}
		
		private readonly PropertyString _privateUserBuffExpProperty = new PropertyString();
		
		public PropertyString UserBuffExpProperty
		{
			get { return _privateUserBuffExpProperty; }
		}
		
		public string UserBuffExp
		{
			get { return UserBuffExpProperty.GetValue(); }
			set { UserBuffExpProperty.SetValue(value); }
		}
		
		private readonly PropertyBool _privateIsShowGetMainItemBuffCountProperty = new PropertyBool();
		
		public PropertyBool IsShowGetMainItemBuffCountProperty
		{
			get { return _privateIsShowGetMainItemBuffCountProperty; }
		}
		
		public bool IsShowGetMainItemBuffCount
		{
			get { return IsShowGetMainItemBuffCountProperty.GetValue(); }
			set { IsShowGetMainItemBuffCountProperty.SetValue(value); }
		}
		
		private readonly PropertySafeInt  _privateGetMainItemBuffCountProperty = new PropertySafeInt();
		
		public PropertySafeInt GetMainItemBuffCountProperty
		{
			get { return _privateGetMainItemBuffCountProperty; }
		}
		
		public int GetMainItemBuffCount
		{
			get { return GetMainItemBuffCountProperty.GetValue(); }
			set { GetMainItemBuffCountProperty.SetValue(value); }
		}

		/// <summary>
		/// Fills the screen from a RES_CRAFTING_MAKEITEM response. If the crafting ID has no table
		/// row, it returns before changing anything, so the previous result's values stay.
		/// </summary>
		public void SetCraftingResultContext(RES_CRAFTING_MAKEITEM res, RsUICommonItemInfo mainGetItemInfo, RsUICommonItemInfo[] rareGetItemInfoList, int CurrentMakeCount)
		{
			DBC_CraftingData craftingData = DBC_CraftingData.GetData(res.CraftingID);
			if (craftingData == null)
			{
				return;
			}

			CraftingID = res.CraftingID;
			
            // The notice depends on whether the response reports items added to the post or all
            // items going to the inventory.
            if(res.InventoryModifiedInfo.IsAddPost)
            {
                NoticeMessage = RsString.Get(Ref_GameString.Item_Sent_MessageBox_Part);

            }
            else
			{
				NoticeMessage = RsString.Get(Ref_GameString.Item_Sent_Inventory_All);
			}
			
			ItemName = craftingData.Name;
			
            // Experience strings carry a sign; for example, AddUserExp 150 and AddUserBuffExp 30
            // give "+150" and "(+30)".
            UserExp = string.Format("+{0}",res.AddUserExp);
			UserBuffExp = string.Format("(+{0})",res.AddUserBuffExp);
			
			// Decided by how many rare items the server reported, not by how many get a widget
			// below.
			IsShowRareItemWindow = (res.GetRareItems.Count > 0) ? true : false;
	
			GetMainItemId = craftingData.GetItemIdArray[0];
			// Only the first reward slot of the crafting row is the main item, and its per-craft
			// amount is scaled by the number made; for example, 3 per craft times 4 crafts gives
			// 12.
			GetMainItemCount = craftingData.GetItemValueArray[0] * CurrentMakeCount;
			GetCurrentAddExp = res.AddUserExp;
			// True when the table's experience exceeds what was actually granted; for example, a
			// table value of 200 against 150 granted.
			IsReduceGetExp = craftingData.UserExp > GetCurrentAddExp;
			IsShowBuffExp = res.AddUserBuffExp > 0;
			
			GetMainItemBuffCount = 0;
			// The bonus count comes from the first entry only and stays 0 when the list is empty.
			if(res.AddBaseItemCounts.Count > 0)
			{
				GetMainItemBuffCount = res.AddBaseItemCounts[0];
			}
			
			IsShowGetMainItemBuffCount = GetMainItemBuffCount > 0;
			
			
			
			DBC_ItemData mainGetItemData = DBC_ItemData.GetData(GetMainItemId);
			if(MainGetItemInfo == null)
			{
				MainGetItemInfo = new CDCommonItemInfo();
			}
			// The shared main item info is filled from the widget, the item row and the scaled
			// count, then handed back to the widget as its context.
			MainGetItemInfo.SetItemDataInfo(
					mainGetItemInfo,
					mainGetItemData,
					craftingData.GetItemValueArray[0] * CurrentMakeCount
			);
			mainGetItemInfo.SetContext(MainGetItemInfo);


			//Rare ItemInfo
			int setCount = 0;
			RareGetItemInfoList.Clear();
			
			// Rare items fill widget slots in order. The loop stops at the first item with no
			// table row, or once every slot is used, so later items are not shown.
			foreach (KeyValuePair<int, int> item in res.GetRareItems)
			{
				DBC_ItemData rareGetItemData = DBC_ItemData.GetData(item.Key);
				if (rareGetItemData == null)
				{
					break;
				}
				
				if (setCount >= rareGetItemInfoList.Length)
				{
					break;
				}
				
				RsUtil.SetActive(rareGetItemInfoList[setCount].gameObject, true);
				CDCommonItemInfo rareGetItem = new CDCommonItemInfo();
				rareGetItem.SetItemDataInfo(
						rareGetItemInfoList[setCount],
						rareGetItemData,
						item.Value
				);
				
				rareGetItemInfoList[setCount].SetContext(rareGetItem);
				RareGetItemInfoList.Add(rareGetItem);
				
				setCount++;
			}
			
			
			// Leftover slots are hidden; for example, 2 rare items and 5 slots leave slots 2 to 4
			// hidden.
			for (int i = setCount; i < rareGetItemInfoList.Length; ++i)
			{
				RsUtil.SetActive(rareGetItemInfoList[i].gameObject, false);
			}
		}
		
		/// <summary>
		/// Must be called before the user's experience is updated from the crafting response, so
		/// the CraftItemRes overload can subtract the pre-craft value.
		/// </summary>
		public void SavePrevLevelInfo()
		{
			PrevUserLevel = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
			PrevUserExp = RsGlobalUserMgr.Get.MyData.LevelInfo.UserExp;
		}
		
		/// <summary>
		/// Fills the screen from a CraftItemRes response. This response carries the user's total
		/// experience rather than the gain, so the gain is derived here.
		/// </summary>
		public void SetCraftingResultContext(CraftItemRes res, RsUICommonItemInfo mainGetItemInfo, RsUICommonItemInfo[] rareGetItemInfoList, int CurrentMakeCount)
		{
			DBC_CraftingData craftingData = DBC_CraftingData.GetData(res.craftingId);
			if (craftingData == null)
			{
				return;
			}

			CraftingID = res.craftingId;

			NoticeMessage = RsString.Get(Ref_GameString.Item_Sent_Inventory_All);
			
			GetCurrentAddExp = 0;
			
			// With a snapshot, the gain is the response total minus the snapshot; for example,
			// 1350 minus 1200 gives 150. The snapshot is then cleared, so it serves one result
			// only. Without a snapshot, the current user experience is subtracted instead.
			// Negative differences are clamped to 0.
			if(PrevUserExp != 0)
			{
				GetCurrentAddExp = Math.Max(0, res.userExp - PrevUserExp);
				PrevUserLevel = 0;
				PrevUserExp = 0;
			}
			else
			{
				GetCurrentAddExp = Math.Max(0, res.userExp - RsGlobalUserMgr.Get.MyData.LevelInfo.UserExp);
			}

			int addUserBuffExp = res.buffedExp;
			
			ItemName = craftingData.Name;
			
			UserExp = string.Format("+{0}",GetCurrentAddExp);
			UserBuffExp = string.Format("(+{0})",addUserBuffExp);
			
			IsReduceGetExp = craftingData.UserExp > GetCurrentAddExp;
			IsShowBuffExp = addUserBuffExp > 0;
			
			IsShowRareItemWindow = (res.gachaRareItems.Count > 0) ? true : false;
	
			GetMainItemId = craftingData.GetItemIdArray[0];
			GetMainItemCount = craftingData.GetItemValueArray[0] * CurrentMakeCount;
			
			GetMainItemBuffCount = 0;
			// Bonus items are keyed by item ID, and only the main item's entry counts. A missing
			// key leaves the count at 0.
			if(res.buffedItemInfo != null && res.buffedItemInfo.Count > 0)
			{
				int buffItemCount = 0;
				res.buffedItemInfo.TryGetValue(GetMainItemId, out buffItemCount);
				GetMainItemBuffCount = buffItemCount;
			}
			
			IsShowGetMainItemBuffCount = GetMainItemBuffCount > 0;
			
			
			DBC_ItemData mainGetItemData = DBC_ItemData.GetData(GetMainItemId);
			if(MainGetItemInfo == null)
			{
				MainGetItemInfo = new CDCommonItemInfo();
			}
			MainGetItemInfo.SetItemDataInfo(
					mainGetItemInfo,
					mainGetItemData,
					craftingData.GetItemValueArray[0] * CurrentMakeCount
			);
			mainGetItemInfo.SetContext(MainGetItemInfo);


			//Rare ItemInfo
			int setCount = 0;
			RareGetItemInfoList.Clear();
			
			// Uses the same slot filling, stopping and hiding as the other overload, with the
			// gacha rare items.
			foreach (KeyValuePair<int, int> item in res.gachaRareItems)
			{
				DBC_ItemData rareGetItemData = DBC_ItemData.GetData(item.Key);
				if (rareGetItemData == null)
				{
					break;
				}
				
				if (setCount >= rareGetItemInfoList.Length)
				{
					break;
				}
				
				RsUtil.SetActive(rareGetItemInfoList[setCount].gameObject, true);
				CDCommonItemInfo rareGetItem = new CDCommonItemInfo();
				rareGetItem.SetItemDataInfo(
						rareGetItemInfoList[setCount],
						rareGetItemData,
						item.Value
				);
				
				rareGetItemInfoList[setCount].SetContext(rareGetItem);
				RareGetItemInfoList.Add(rareGetItem);
				
				setCount++;
			}
			
			
			for (int i = setCount; i < rareGetItemInfoList.Length; ++i)
			{
				RsUtil.SetActive(rareGetItemInfoList[i].gameObject, false);
			}
		}
		
	}
	
	
}
