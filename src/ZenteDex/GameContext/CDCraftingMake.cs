/*
 * Holds the state for a crafting window as one shared, lazily created instance, exposing its
 * flags, counts, prices, experience values and icon names as EZData property objects.
 * SetCraftingMakeWindow runs first for a crafting record: it fills the top item info, the material
 * and rare slot lists, and places the material slots. UpdateContextData then stores the record and
 * ends by calling ChangedCurrentSetMakeCount, which recomputes price, discount, experience,
 * min/max flags and material counts for a make count. ChangedCurrentSetMakeCount returns at once
 * until UpdateContextData has stored a record, since no other member assigns it. A separate group
 * of methods fills the main, previous and sub target-count widgets, the step icons and the move
 * buttons.
 */
using System;
using System.Collections.Generic;
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;
namespace ZenteDex.GameContext
{
	/// <summary>
	/// Reached through the static Get property rather than built by callers, so every user reads
	/// and writes the same fields.
	/// </summary>
	public class CDCraftingMake : Context
	{
		/// <summary>
		/// Created on the first SetCraftingMakeWindow call and reused by later calls, which refill
		/// it through SetCraftingDataInfo.
		/// </summary>
		public CDCommonItemInfo TopItemInfo;

		/// <summary>
		/// Assigned only in UpdateContextData; GetCurrentItemId and ChangedCurrentSetMakeCount read
		/// it and fall back (0, or an early return) while it is null.
		/// </summary>
		private ZenteDex.GameData.DBC_CraftingData m_CurrentCraftingData;

		/// <summary>
		/// Filled through a ref argument by CDItemMaterialSlot.SetItemMaterialSlot;
		/// ChangedCurrentSetMakeCount passes the make count to each entry.
		/// </summary>
		public List<CDItemMaterialSlot> ItemMaterialSlotList = new List<CDItemMaterialSlot>();

		/// <summary>
		/// Filled through a ref argument by CDItemMaterialSlot.SetCraftingRareSlot at the end of
		/// SetCraftingMakeWindow.
		/// </summary>
		public List<CDItemMaterialSlot> CraftingRareSlotList = new List<CDItemMaterialSlot>();

		/// <summary>
		/// Counts crafts, not output items: reset to 1 by SetCraftingMakeWindow and overwritten by
		/// UpdateContextData.
		/// </summary>
		public int CurrentMakeCount;

		/// <summary>
		/// Output items per craft, taken from the first GetItemValueArray entry or 1; the max and
		/// set counts are crafts multiplied by this.
		/// </summary>
		public int GetItemValuePerOnce;

		/// <summary>
		/// The IsSettingTarget parameters of SetMainStepContext and SetActiveTargetCount share this
		/// name and hide this field inside those methods.
		/// </summary>
		public bool IsSettingTarget;

		/// <summary>
		/// Written by SetMainStepContext only when the crafted item's data is found; otherwise the
		/// previous id stays and is still passed to the required-count lookups.
		/// </summary>
		public int MainTargetItemId;

		/// <summary>
		/// Creates the instance on first read and returns the same object on every later read.
		/// </summary>
		public static CDCraftingMake Get
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new CDCraftingMake();
				}
				return m_instance;
			}
		}

		/// <summary>
		/// Each bindable value is a readonly property object exposed for binding, paired with a
		/// plain property that reads and writes through GetValue and SetValue; the pairs below
		/// follow this layout.
		/// </summary>
		private readonly PropertyBool _privateIsShowDyeingColorWidgetProperty = new PropertyBool();

		public PropertyBool IsShowDyeingColorWidgetProperty
		{
			get
			{
				return _privateIsShowDyeingColorWidgetProperty;
			}
		}

		public bool IsShowDyeingColorWidget
		{
			get
			{
				return IsShowDyeingColorWidgetProperty.GetValue();
			}
			set
			{
				IsShowDyeingColorWidgetProperty.SetValue(value);
			}
		}

		private readonly PropertyBool _privateIsShowRareItemInfoProperty = new PropertyBool();

		public PropertyBool IsShowRareItemInfoProperty
		{
			get
			{
				return _privateIsShowRareItemInfoProperty;
			}
		}

		public bool IsShowRareItemInfo
		{
			get
			{
				return IsShowRareItemInfoProperty.GetValue();
			}
			set
			{
				IsShowRareItemInfoProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Upper bound in output items, set in UpdateContextData as possible crafts times
		/// GetItemValuePerOnce.
		/// </summary>
		private readonly PropertySafeInt _privateCraftingMaxMakeCountProperty = new PropertySafeInt();

		public PropertySafeInt CraftingMaxMakeCountProperty
		{
			get
			{
				return _privateCraftingMaxMakeCountProperty;
			}
		}

		public int CraftingMaxMakeCount
		{
			get
			{
				return CraftingMaxMakeCountProperty.GetValue();
			}
			set
			{
				CraftingMaxMakeCountProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Chosen amount in output items: makeCount times GetItemValuePerOnce, set in
		/// ChangedCurrentSetMakeCount.
		/// </summary>
		private readonly PropertySafeInt _privateCraftingSetMakeCountProperty = new PropertySafeInt();

		public PropertySafeInt CraftingSetMakeCountProperty
		{
			get
			{
				return _privateCraftingSetMakeCountProperty;
			}
		}

		public int CraftingSetMakeCount
		{
			get
			{
				return CraftingSetMakeCountProperty.GetValue();
			}
			set
			{
				CraftingSetMakeCountProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Experience for the whole chosen count after the level table in GetUserExp is applied.
		/// </summary>
		private readonly PropertySafeInt _privateGetUserExpValueProperty = new PropertySafeInt();

		public PropertySafeInt GetUserExpValueProperty
		{
			get
			{
				return _privateGetUserExpValueProperty;
			}
		}

		public int GetUserExpValue
		{
			get
			{
				return GetUserExpValueProperty.GetValue();
			}
			set
			{
				GetUserExpValueProperty.SetValue(value);
			}
		}

		private readonly PropertyBool _privateIsShowGetExpProperty = new PropertyBool();

		public PropertyBool IsShowGetExpProperty
		{
			get
			{
				return _privateIsShowGetExpProperty;
			}
		}

		public bool IsShowGetExp
		{
			get
			{
				return IsShowGetExpProperty.GetValue();
			}
			set
			{
				IsShowGetExpProperty.SetValue(value);
			}
		}

		/// <summary>
		/// True when the level table lowers per-craft experience below the record's base UserExp.
		/// </summary>
		private readonly PropertyBool _privateIsReduceGetExpProperty = new PropertyBool();

		public PropertyBool IsReduceGetExpProperty
		{
			get
			{
				return _privateIsReduceGetExpProperty;
			}
		}

		public bool IsReduceGetExp
		{
			get
			{
				return IsReduceGetExpProperty.GetValue();
			}
			set
			{
				IsReduceGetExpProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Full price for the chosen count before buff discounts; ReducePriceValue is subtracted
		/// from it.
		/// </summary>
		private readonly PropertySafeInt _privateTotalPriceValueProperty = new PropertySafeInt();

		public PropertySafeInt TotalPriceValueProperty
		{
			get
			{
				return _privateTotalPriceValueProperty;
			}
		}

		public int TotalPriceValue
		{
			get
			{
				return TotalPriceValueProperty.GetValue();
			}
			set
			{
				TotalPriceValueProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Amount saved through the flat and percentage crafting-gold buffs, not the price left to
		/// pay.
		/// </summary>
		private readonly PropertySafeInt _privateReducePriceValueProperty = new PropertySafeInt();

		public PropertySafeInt ReducePriceValueProperty
		{
			get
			{
				return _privateReducePriceValueProperty;
			}
		}

		public int ReducePriceValue
		{
			get
			{
				return ReducePriceValueProperty.GetValue();
			}
			set
			{
				ReducePriceValueProperty.SetValue(value);
			}
		}

		private readonly PropertyBool _privateIsShowReducePriceProperty = new PropertyBool();

		public PropertyBool IsShowReducePriceProperty
		{
			get
			{
				return _privateIsShowReducePriceProperty;
			}
		}

		public bool IsShowReducePrice
		{
			get
			{
				return IsShowReducePriceProperty.GetValue();
			}
			set
			{
				IsShowReducePriceProperty.SetValue(value);
			}
		}

		private readonly PropertyString _privateSmallIconNameProperty = new PropertyString();

		public PropertyString SmallIconNameProperty
		{
			get
			{
				return _privateSmallIconNameProperty;
			}
		}

		public string SmallIconName
		{
			get
			{
				return SmallIconNameProperty.GetValue();
			}
			set
			{
				SmallIconNameProperty.SetValue(value);
			}
		}

		private readonly PropertyBool _privateIsMakePossibleUseMaterialProperty = new PropertyBool();

		public PropertyBool IsMakePossibleUseMaterialProperty
		{
			get
			{
				return _privateIsMakePossibleUseMaterialProperty;
			}
		}

		public bool IsMakePossibleUseMaterial
		{
			get
			{
				return IsMakePossibleUseMaterialProperty.GetValue();
			}
			set
			{
				IsMakePossibleUseMaterialProperty.SetValue(value);
			}
		}

		private readonly PropertyBool _privateIsHaveDyeingColorProperty = new PropertyBool();

		public PropertyBool IsHaveDyeingColorProperty
		{
			get
			{
				return _privateIsHaveDyeingColorProperty;
			}
		}

		public bool IsHaveDyeingColor
		{
			get
			{
				return IsHaveDyeingColorProperty.GetValue();
			}
			set
			{
				IsHaveDyeingColorProperty.SetValue(value);
			}
		}

		/// <summary>
		/// True when the make count is 1 or less.
		/// </summary>
		private readonly PropertyBool _privateIsMinCountProperty = new PropertyBool();

		public PropertyBool IsMinCountProperty
		{
			get
			{
				return _privateIsMinCountProperty;
			}
		}

		public bool IsMinCount
		{
			get
			{
				return IsMinCountProperty.GetValue();
			}
			set
			{
				IsMinCountProperty.SetValue(value);
			}
		}

		/// <summary>
		/// True when the chosen output amount has reached CraftingMaxMakeCount.
		/// </summary>
		private readonly PropertyBool _privateIsMaxCountProperty = new PropertyBool();

		public PropertyBool IsMaxCountProperty
		{
			get
			{
				return _privateIsMaxCountProperty;
			}
		}

		public bool IsMaxCount
		{
			get
			{
				return IsMaxCountProperty.GetValue();
			}
			set
			{
				IsMaxCountProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Large and small slot backgrounds are chosen by material count in SetMaterialPosition;
		/// with no materials both stay false.
		/// </summary>
		private readonly PropertyBool _privateIsShowLargeSlotBGProperty = new PropertyBool();

		public PropertyBool IsShowLargeSlotBGProperty
		{
			get
			{
				return _privateIsShowLargeSlotBGProperty;
			}
		}

		public bool IsShowLargeSlotBG
		{
			get
			{
				return IsShowLargeSlotBGProperty.GetValue();
			}
			set
			{
				IsShowLargeSlotBGProperty.SetValue(value);
			}
		}

		private readonly PropertyBool _privateIsShowSmallSlotBGProperty = new PropertyBool();

		public PropertyBool IsShowSmallSlotBGProperty
		{
			get
			{
				return _privateIsShowSmallSlotBGProperty;
			}
		}

		public bool IsShowSmallSlotBG
		{
			get
			{
				return IsShowSmallSlotBGProperty.GetValue();
			}
			set
			{
				IsShowSmallSlotBGProperty.SetValue(value);
			}
		}

		private readonly PropertyString _privateCraftingObjectNameProperty = new PropertyString();

		public PropertyString CraftingObjectNameProperty
		{
			get
			{
				return _privateCraftingObjectNameProperty;
			}
		}

		public string CraftingObjectName
		{
			get
			{
				return CraftingObjectNameProperty.GetValue();
			}
			set
			{
				CraftingObjectNameProperty.SetValue(value);
			}
		}

		private readonly PropertySafeInt _privateCraftingObjectLevelProperty = new PropertySafeInt();

		public PropertySafeInt CraftingObjectLevelProperty
		{
			get
			{
				return _privateCraftingObjectLevelProperty;
			}
		}

		public int CraftingObjectLevel
		{
			get
			{
				return CraftingObjectLevelProperty.GetValue();
			}
			set
			{
				CraftingObjectLevelProperty.SetValue(value);
			}
		}

		private readonly PropertyBool _privateEnoughPriceProperty = new PropertyBool();

		public PropertyBool EnoughPriceProperty
		{
			get
			{
				return _privateEnoughPriceProperty;
			}
		}

		public bool EnoughPrice
		{
			get
			{
				return EnoughPriceProperty.GetValue();
			}
			set
			{
				EnoughPriceProperty.SetValue(value);
			}
		}

		private readonly PropertyBool _privateIsRecipeCraftingProperty = new PropertyBool();

		public PropertyBool IsRecipeCraftingProperty
		{
			get
			{
				return _privateIsRecipeCraftingProperty;
			}
		}

		public bool IsRecipeCrafting
		{
			get
			{
				return IsRecipeCraftingProperty.GetValue();
			}
			// Writing this also drives the title and select-button flags, so setting those two
			// directly afterwards overrides what this setter chose.
			set
			{
				IsRecipeCraftingProperty.SetValue(value);
				// Recipe mode hides the title and select button; leaving it shows both again.
				IsShowCraftingObjectTitle = !value;
				IsShowCraftingSelectButton = !value;
			}
		}

		private readonly PropertyBool _privateIsShowCraftingObjectTitleProperty = new PropertyBool();

		public PropertyBool IsShowCraftingObjectTitleProperty
		{
			get
			{
				return _privateIsShowCraftingObjectTitleProperty;
			}
		}

		public bool IsShowCraftingObjectTitle
		{
			get
			{
				return IsShowCraftingObjectTitleProperty.GetValue();
			}
			set
			{
				IsShowCraftingObjectTitleProperty.SetValue(value);
			}
		}

		private readonly PropertyBool _privateIsShowCraftingSelectButtonProperty = new PropertyBool();

		public PropertyBool IsShowCraftingSelectButtonProperty
		{
			get
			{
				return _privateIsShowCraftingSelectButtonProperty;
			}
		}

		public bool IsShowCraftingSelectButton
		{
			get
			{
				return IsShowCraftingSelectButtonProperty.GetValue();
			}
			set
			{
				IsShowCraftingSelectButtonProperty.SetValue(value);
			}
		}

		private readonly PropertySafeInt _privateGetUserBuffExpValueProperty = new PropertySafeInt();

		public PropertySafeInt GetUserBuffExpValueProperty
		{
			get
			{
				return _privateGetUserBuffExpValueProperty;
			}
		}

		public int GetUserBuffExpValue
		{
			get
			{
				return GetUserBuffExpValueProperty.GetValue();
			}
			set
			{
				GetUserBuffExpValueProperty.SetValue(value);
			}
		}

		private readonly PropertyBool _privateIsShowBuffExpProperty = new PropertyBool();

		public PropertyBool IsShowBuffExpProperty
		{
			get
			{
				return _privateIsShowBuffExpProperty;
			}
		}

		public bool IsShowBuffExp
		{
			get
			{
				return IsShowBuffExpProperty.GetValue();
			}
			set
			{
				IsShowBuffExpProperty.SetValue(value);
			}
		}

		private readonly PropertyBool _privateIsShowBuffCraftCountProperty = new PropertyBool();

		public PropertyBool IsShowBuffCraftCountProperty
		{
			get
			{
				return _privateIsShowBuffCraftCountProperty;
			}
		}

		public bool IsShowBuffCraftCount
		{
			get
			{
				return IsShowBuffCraftCountProperty.GetValue();
			}
			set
			{
				IsShowBuffCraftCountProperty.SetValue(value);
			}
		}

		private readonly PropertyBool _privateIsShowTooltipExpProperty = new PropertyBool();

		public PropertyBool IsShowTooltipExpProperty
		{
			get
			{
				return _privateIsShowTooltipExpProperty;
			}
		}

		public bool IsShowTooltipExp
		{
			get
			{
				return IsShowTooltipExpProperty.GetValue();
			}
			set
			{
				IsShowTooltipExpProperty.SetValue(value);
			}
		}

		private readonly PropertyBool _privateIsShowTooltipDotLineProperty = new PropertyBool();

		public PropertyBool IsShowTooltipDotLineProperty
		{
			get
			{
				return _privateIsShowTooltipDotLineProperty;
			}
		}

		public bool IsShowTooltipDotLine
		{
			get
			{
				return IsShowTooltipDotLineProperty.GetValue();
			}
			set
			{
				IsShowTooltipDotLineProperty.SetValue(value);
			}
		}

		private readonly PropertyBool _privateIsFavoriteCraftingProperty = new PropertyBool();

		public PropertyBool IsFavoriteCraftingProperty
		{
			get
			{
				return _privateIsFavoriteCraftingProperty;
			}
		}

		public bool IsFavoriteCrafting
		{
			get
			{
				return IsFavoriteCraftingProperty.GetValue();
			}
			set
			{
				IsFavoriteCraftingProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Returns the first output item id of the stored record, or 0 when no record is stored or
		/// it lists no output items.
		/// </summary>
		public int GetCurrentItemId
		{
			get
			{
				if (m_CurrentCraftingData != null && m_CurrentCraftingData.GetItemIdArray.Length > 0)
				{
					return m_CurrentCraftingData.GetItemIdArray[0];
				}
				return 0;
			}
		}

		/// <summary>
		/// Prepares the window for a record: the top info is filled for one craft, CurrentMakeCount
		/// resets to 1, the material and rare slots are filled, and the favourite flag is read. A
		/// null record returns before anything changes, so the previous record's state stays on
		/// screen.
		/// </summary>
		public void SetCraftingMakeWindow(RsUICommonItemInfo TopInfo, RsUIItemMaterialSlot[] ItemMaterialSlots, RsUIItemMaterialSlot[] CraftingRareSlots, DBC_CraftingData dbcCraftingData)
		{
			if (dbcCraftingData == null)
			{
				return;
			}
			// Cleared on each setup, so the dyeing color widget starts hidden for every record.
			IsShowDyeingColorWidget = false;
			if (TopItemInfo == null)
			{
				TopItemInfo = new CDCommonItemInfo();
			}
			TopItemInfo.SetCraftingDataInfo(TopInfo, dbcCraftingData, 1);
			// TopInfo is dereferenced here, so callers must pass a UI object.
			TopInfo.SetContext(TopItemInfo);
			CurrentMakeCount = 1;
			// Example: GetItemValueArray {3} gives 3 items per craft; a null or empty array gives
			// 1.
			GetItemValuePerOnce = ((dbcCraftingData != null && dbcCraftingData.GetItemValueArray != null && dbcCraftingData.GetItemValueArray.Length > 0) ? dbcCraftingData.GetItemValueArray[0] : 1);
			CDItemMaterialSlot.SetItemMaterialSlot(ItemMaterialSlots, dbcCraftingData.ReqItemIdArray, dbcCraftingData.ReqItemValueArray, ref ItemMaterialSlotList);
			// Must follow SetItemMaterialSlot so the slots being moved are the ones just filled
			// for this record.
			SetMaterialPosition(ItemMaterialSlots, dbcCraftingData);
			IsShowRareItemInfo = false;
			// The rare info shows only when RareItemCnt is positive and at least one
			// RareItemUIShowArray entry is true; the loop stops at the first true entry.
			if (dbcCraftingData.RareItemCnt > 0)
			{
				for (int i = 0; i < dbcCraftingData.RareItemUIShowArray.Length; i++)
				{
					if (dbcCraftingData.RareItemUIShowArray[i])
					{
						IsShowRareItemInfo = true;
						break;
					}
				}
			}
			// The favourite state is looked up under the craft id written as a string key.
			IsFavoriteCrafting = RsNetworkEtcData.Get.HasLoadedValue(eEtcDataType.FavoriteCraft, dbcCraftingData.CraftId.ToString());
			CDItemMaterialSlot.SetCraftingRareSlot(CraftingRareSlots, dbcCraftingData, ref CraftingRareSlotList);
		}

		/// <summary>
		/// Moves the first materialCount slots onto anchor objects from the crafting window: odd
		/// counts use OddPosition, even counts EvenPosition. Example: 3 materials use
		/// OddPosition[0..2] and the large background; 2 use EvenPosition[0..1] and the small
		/// background; 0 moves nothing.
		/// </summary>
		public void SetMaterialPosition(RsUIItemMaterialSlot[] ItemMaterialSlots, DBC_CraftingData dbcCraftingData)
		{
			// ReqItemIdArray is read without a null check, so the record must carry it.
			int materialCount = dbcCraftingData.ReqItemIdArray.Length;
			IsShowLargeSlotBG = (materialCount > 0 && materialCount >= 3);
			IsShowSmallSlotBG = (materialCount > 0 && materialCount <= 2);
			// Taken only when the slot array exists, holds every material and the count is odd.
			if (ItemMaterialSlots != null && ItemMaterialSlots.Length >= materialCount && materialCount % 2 == 1)
			{
				UnityEngine.GameObject[] oddPosition = RsUIMode.WindowCraftingMake.OddPosition;
				// When the anchor array is missing or shorter than the count, the slots keep their
				// current positions.
				if (oddPosition != null && oddPosition.Length >= materialCount)
				{
					for (int i = 0; i < materialCount; i++)
					{
						ItemMaterialSlots[i].transform.position = oddPosition[i].transform.position;
					}
				}
			}
			else
			{
				// Reached with an odd count only when the slot array is null or too short, so this
				// returns without moving anything.
				if (ItemMaterialSlots == null || ItemMaterialSlots.Length < materialCount || materialCount % 2 != 0)
				{
					return;
				}
				UnityEngine.GameObject[] evenPosition = RsUIMode.WindowCraftingMake.EvenPosition;
				if (evenPosition != null && evenPosition.Length >= materialCount)
				{
					for (int j = 0; j < materialCount; j++)
					{
						ItemMaterialSlots[j].transform.position = evenPosition[j].transform.position;
					}
				}
			}
		}

		/// <summary>
		/// A null item leaves the previous name and level in place.
		/// </summary>
		public void SetCraftingObjectInfo(DBC_ItemData dbcItemData)
		{
			if (dbcItemData != null)
			{
				CraftingObjectName = dbcItemData.Name;
				CraftingObjectLevel = dbcItemData.Grade;
			}
		}

		/// <summary>
		/// Copies the detail slot's makeable flag and record into this context, then recomputes
		/// everything for CurrentMakeCount. The parameter CurrentMakeCount hides the field, which
		/// is why the field is written through this. detailInfo and its record are dereferenced
		/// without checks.
		/// </summary>
		public void UpdateContextData(CDCraftingDetailSlot detailInfo, int MakePossibleCount, int CurrentMakeCount, int AddCount)
		{
			IsMakePossibleUseMaterial = detailInfo.IsCraftingMakePossible;
			this.CurrentMakeCount = CurrentMakeCount;
			// Example: 4 possible crafts at 3 items per craft gives a maximum of 12.
			CraftingMaxMakeCount = MakePossibleCount * GetItemValuePerOnce;
			// When the craft is not possible the price is for one craft;
			// ChangedCurrentSetMakeCount below recomputes TotalPriceValue from the count it is
			// given.
			TotalPriceValue = RsNetFunction.GetCraftingPrice(detailInfo.dbcCraftingData, detailInfo.IsCraftingMakePossible ? CurrentMakeCount : 1);
			SetBuyPriceIconName((int)detailInfo.dbcCraftingData.CraftPriceType);
			// Must be stored before ChangedCurrentSetMakeCount runs, because that method returns
			// early while the record is null.
			m_CurrentCraftingData = detailInfo.dbcCraftingData;
			// The bonus-count flag shows only when the slot allows the count buff and AddCount is
			// positive.
			IsShowBuffCraftCount = (detailInfo.EnableAddCountBuff ? (AddCount > 0) : false);
			ChangedCurrentSetMakeCount(CurrentMakeCount);
		}

		/// <summary>
		/// Recomputes every count-dependent value for makeCount using the stored record; callable
		/// again whenever the chosen count changes.
		/// </summary>
		public void ChangedCurrentSetMakeCount(int makeCount)
		{
			if (m_CurrentCraftingData == null)
			{
				return;
			}
			// A zero or negative count is priced as one craft.
			TotalPriceValue = RsNetFunction.GetCraftingPrice(m_CurrentCraftingData, (makeCount > 0) ? makeCount : 1);
			EnoughPrice = RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(m_CurrentCraftingData.CraftPriceType, TotalPriceValue, true);
			// The flat buff is subtracted first and the result held at 1 or more; the percentage
			// buff then applies only when more than 1 remains. Example: total 1000, flat 100 gives
			// 900, 10 percent removes 90, leaving 810, so ReducePriceValue is 190. Total 50 with
			// flat 100 gives 1 and a reduction of 49.
			int reducedPrice = Math.Max(1, TotalPriceValue - RsGlobalUserMgr.Get.MyData.GetBuffValue(Ref_BuffDesc.BN_CRAFTGOLD));
			if (reducedPrice > 1)
			{
				reducedPrice -= reducedPrice * RsGlobalUserMgr.Get.MyData.GetBuffValue(Ref_BuffDesc.BN_CRAFTGOLD_PERCENTAGE) / 100;
			}
			ReducePriceValue = TotalPriceValue - reducedPrice;
			// The saving is shown only when the player can pay and the saving is positive.
			IsShowReducePrice = (EnoughPrice && ReducePriceValue > 0);
			CraftingSetMakeCount = makeCount * GetItemValuePerOnce;
			int userExp = GetUserExp(m_CurrentCraftingData);
			// Example: 20 experience per craft at count 3 gives 60; a count of 0 or less gives one
			// craft's 20.
			GetUserExpValue = ((makeCount > 0) ? (userExp * makeCount) : userExp);
			// Buff experience is a percentage of the total with a negative buff treated as 0.
			// Example: 60 at 15 percent gives 9 after integer division.
			GetUserBuffExpValue = GetUserExpValue * Math.Max(0, RsGlobalUserMgr.Get.MyData.GetBuffValue(Ref_BuffDesc.BN_CRAFTEXP)) / 100;
			IsShowBuffExp = (GetUserBuffExpValue > 0);
			IsShowGetExp = true;
			IsReduceGetExp = m_CurrentCraftingData.UserExp > userExp;
			// CraftingMaxMakeCount is measured in output items (crafts times GetItemValuePerOnce),
			// so it is compared with CraftingSetMakeCount, which is in output items too.
			IsMaxCount = (CraftingSetMakeCount >= CraftingMaxMakeCount) ? true : false;
			IsMinCount = ((makeCount <= 1) ? true : false);
			// The experience tooltip shows when either the level reduction or the buff applies;
			// the dot line between them only when both do.
			IsShowTooltipExp = (IsReduceGetExp || IsShowBuffExp);
			IsShowTooltipDotLine = (IsReduceGetExp && IsShowBuffExp);
			// While materials are not enough, the slot counts keep whatever they showed before.
			if (!IsMakePossibleUseMaterial)
			{
				return;
			}
			for (int i = 0; i < ItemMaterialSlotList.Count; i++)
			{
				CDItemMaterialSlot cDItemMaterialSlot = ItemMaterialSlotList[i];
				cDItemMaterialSlot.UpdateSelectedCount(makeCount);
			}
		}

		/// <summary>
		/// Starts from the base UserExp and walks UserExpLevelArray in order, taking the matching
		/// UserExpLimitArray entry for each threshold the player's level reaches and stopping at
		/// the first one it does not. Example: thresholds {10,20,30} with limits {50,40,30} at
		/// level 25 give 40. Because the walk stops early, later thresholds are never checked. An
		/// empty threshold array returns the base value.
		/// </summary>
		private int GetUserExp(DBC_CraftingData dbcCraftingData)
		{
			int userExp = dbcCraftingData.UserExp;
			int userLevel = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
			if (dbcCraftingData.UserExpLevelArray.Length > 0)
			{
				for (int i = 0; i < dbcCraftingData.UserExpLevelArray.Length; i++)
				{
					if (userLevel >= dbcCraftingData.UserExpLevelArray[i])
					{
						// UserExpLimitArray is indexed with the same i, so it needs an entry for
						// every threshold reached.
						userExp = dbcCraftingData.UserExpLimitArray[i];
						continue;
					}
					break;
				}
				return userExp;
			}
			return dbcCraftingData.UserExp;
		}

		/// <summary>
		/// Looks up price-type data by id; when none is found SmallIconName keeps its previous
		/// value.
		/// </summary>
		public void SetBuyPriceIconName(int BuyPriceType)
		{
			DBC_PriceType dBC_PriceType = DBC_PriceType.GetData(BuyPriceType, true);
			if (dBC_PriceType != null)
			{
				SmallIconName = dBC_PriceType.SmallIcon;
			}
		}

		/// <summary>
		/// The four step-icon flags below are written together by SetMainStepContext.
		/// </summary>
		private readonly PropertyBool _privateIsShowQuestIconProperty = new PropertyBool();

		public PropertyBool IsShowQuestIconProperty
		{
			get
			{
				return _privateIsShowQuestIconProperty;
			}
		}

		public bool IsShowQuestIcon
		{
			get
			{
				return IsShowQuestIconProperty.GetValue();
			}
			set
			{
				IsShowQuestIconProperty.SetValue(value);
			}
		}

		private readonly PropertyBool _privateIsShowZoneOpenIconProperty = new PropertyBool();

		public PropertyBool IsShowZoneOpenIconProperty
		{
			get
			{
				return _privateIsShowZoneOpenIconProperty;
			}
		}

		public bool IsShowZoneOpenIcon
		{
			get
			{
				return IsShowZoneOpenIconProperty.GetValue();
			}
			set
			{
				IsShowZoneOpenIconProperty.SetValue(value);
			}
		}

		private readonly PropertyBool _privateIsShowRequestIconProperty = new PropertyBool();

		public PropertyBool IsShowRequestIconProperty
		{
			get
			{
				return _privateIsShowRequestIconProperty;
			}
		}

		public bool IsShowRequestIcon
		{
			get
			{
				return IsShowRequestIconProperty.GetValue();
			}
			set
			{
				IsShowRequestIconProperty.SetValue(value);
			}
		}

		private readonly PropertyBool _privateIsShowUpgradeIconProperty = new PropertyBool();

		public PropertyBool IsShowUpgradeIconProperty
		{
			get
			{
				return _privateIsShowUpgradeIconProperty;
			}
		}

		public bool IsShowUpgradeIcon
		{
			get
			{
				return IsShowUpgradeIconProperty.GetValue();
			}
			set
			{
				IsShowUpgradeIconProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Main, previous and sub count widgets each have a visibility flag set by
		/// SetActiveTargetCount and counts set by their own setter methods.
		/// </summary>
		private readonly PropertyBool _privateIsShowMainTargetCountInfoProperty = new PropertyBool();

		public PropertyBool IsShowMainTargetCountInfoProperty
		{
			get
			{
				return _privateIsShowMainTargetCountInfoProperty;
			}
		}

		public bool IsShowMainTargetCountInfo
		{
			get
			{
				return IsShowMainTargetCountInfoProperty.GetValue();
			}
			set
			{
				IsShowMainTargetCountInfoProperty.SetValue(value);
			}
		}

		private readonly PropertySafeInt _privateMainCurrentTargetCountProperty = new PropertySafeInt();

		public PropertySafeInt MainCurrentTargetCountProperty
		{
			get
			{
				return _privateMainCurrentTargetCountProperty;
			}
		}

		public int MainCurrentTargetCount
		{
			get
			{
				return MainCurrentTargetCountProperty.GetValue();
			}
			set
			{
				MainCurrentTargetCountProperty.SetValue(value);
			}
		}

		private readonly PropertySafeInt _privateMainRequireTargetCountProperty = new PropertySafeInt();

		public PropertySafeInt MainRequireTargetCountProperty
		{
			get
			{
				return _privateMainRequireTargetCountProperty;
			}
		}

		public int MainRequireTargetCount
		{
			get
			{
				return MainRequireTargetCountProperty.GetValue();
			}
			set
			{
				MainRequireTargetCountProperty.SetValue(value);
			}
		}

		private readonly PropertyBool _privateIsShowPrevCountInfoProperty = new PropertyBool();

		public PropertyBool IsShowPrevCountInfoProperty
		{
			get
			{
				return _privateIsShowPrevCountInfoProperty;
			}
		}

		public bool IsShowPrevCountInfo
		{
			get
			{
				return IsShowPrevCountInfoProperty.GetValue();
			}
			set
			{
				IsShowPrevCountInfoProperty.SetValue(value);
			}
		}

		private readonly PropertySafeInt _privatePrevCurrentCountProperty = new PropertySafeInt();

		public PropertySafeInt PrevCurrentCountProperty
		{
			get
			{
				return _privatePrevCurrentCountProperty;
			}
		}

		public int PrevCurrentCount
		{
			get
			{
				return PrevCurrentCountProperty.GetValue();
			}
			set
			{
				PrevCurrentCountProperty.SetValue(value);
			}
		}

		private readonly PropertySafeInt _privatePrevRequireCountProperty = new PropertySafeInt();

		public PropertySafeInt PrevRequireCountProperty
		{
			get
			{
				return _privatePrevRequireCountProperty;
			}
		}

		public int PrevRequireCount
		{
			get
			{
				return PrevRequireCountProperty.GetValue();
			}
			set
			{
				PrevRequireCountProperty.SetValue(value);
			}
		}

		private readonly PropertyBool _privateIsShowSubCountInfoProperty = new PropertyBool();

		public PropertyBool IsShowSubCountInfoProperty
		{
			get
			{
				return _privateIsShowSubCountInfoProperty;
			}
		}

		public bool IsShowSubCountInfo
		{
			get
			{
				return IsShowSubCountInfoProperty.GetValue();
			}
			set
			{
				IsShowSubCountInfoProperty.SetValue(value);
			}
		}

		private readonly PropertySafeInt _privateSubCurrentCountProperty = new PropertySafeInt();

		public PropertySafeInt SubCurrentCountProperty
		{
			get
			{
				return _privateSubCurrentCountProperty;
			}
		}

		public int SubCurrentCount
		{
			get
			{
				return SubCurrentCountProperty.GetValue();
			}
			set
			{
				SubCurrentCountProperty.SetValue(value);
			}
		}

		private readonly PropertySafeInt _privateSubRequireCountProperty = new PropertySafeInt();

		public PropertySafeInt SubRequireCountProperty
		{
			get
			{
				return _privateSubRequireCountProperty;
			}
		}

		public int SubRequireCount
		{
			get
			{
				return SubRequireCountProperty.GetValue();
			}
			set
			{
				SubRequireCountProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Holds Possible or Exchangeable as decided by SetSubTargetCount.
		/// </summary>
		private readonly Property<Type_EnoughMaterial> _privateSubEnoughMaterialTypeProperty = new Property<Type_EnoughMaterial>();

		public Property<Type_EnoughMaterial> SubEnoughMaterialTypeProperty
		{
			get
			{
				return _privateSubEnoughMaterialTypeProperty;
			}
		}

		public Type_EnoughMaterial SubEnoughMaterialType
		{
			get
			{
				return SubEnoughMaterialTypeProperty.GetValue();
			}
			set
			{
				SubEnoughMaterialTypeProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Visibility of the previous and next move buttons, set together by
		/// SetActiveTargetMoveButton.
		/// </summary>
		private readonly PropertyBool _privateIsShowPrevWidgetProperty = new PropertyBool();

		public PropertyBool IsShowPrevWidgetProperty
		{
			get
			{
				return _privateIsShowPrevWidgetProperty;
			}
		}

		public bool IsShowPrevWidget
		{
			get
			{
				return IsShowPrevWidgetProperty.GetValue();
			}
			set
			{
				IsShowPrevWidgetProperty.SetValue(value);
			}
		}

		private readonly PropertyBool _privateIsShowNextWidgetProperty = new PropertyBool();

		public PropertyBool IsShowNextWidgetProperty
		{
			get
			{
				return _privateIsShowNextWidgetProperty;
			}
		}

		public bool IsShowNextWidget
		{
			get
			{
				return IsShowNextWidgetProperty.GetValue();
			}
			set
			{
				IsShowNextWidgetProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Copies the four icon flags, resets both main counts to 0, reads the owned count of the
		/// crafted item, then picks the required count from the first true flag in the order
		/// request, zone open, quest, upgrade. With every flag false the required count stays 0.
		/// </summary>
		public void SetMainStepContext(CDCraftingDetailSlot CraftingTarget, bool IsSettingTarget, bool IsRequest, bool IsZoneOpen, bool IsQuest, bool IsUpgrade)
		{
			IsShowRequestIcon = IsRequest;
			IsShowZoneOpenIcon = IsZoneOpen;
			IsShowQuestIcon = IsQuest;
			IsShowUpgradeIcon = IsUpgrade;
			MainCurrentTargetCount = 0;
			MainRequireTargetCount = 0;
			// With no target or record, the owned count stays 0 and MainTargetItemId keeps its
			// earlier value.
			if (CraftingTarget != null && CraftingTarget.dbcCraftingData != null)
			{
				DBC_ItemData craftingGetItemData = RsUtil.GetCraftingGetItemData(CraftingTarget.dbcCraftingData);
				if (craftingGetItemData != null)
				{
					MainTargetItemId = craftingGetItemData.ItemId;
					MainCurrentTargetCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(MainTargetItemId, true, true, false);
				}
			}
			// The request window's count is read without the item id; the other three windows are
			// asked about MainTargetItemId.
			if (IsShowRequestIcon)
			{
				MainRequireTargetCount = RsUIMode.WindowRequestInfo.CurrentRequestRequireCount();
			}
			else if (IsShowZoneOpenIcon)
			{
				MainRequireTargetCount = RsUIMode.WindowZoneOpenReady.CurrentZoneOpenRequireCount(MainTargetItemId);
			}
			else if (IsShowQuestIcon)
			{
				MainRequireTargetCount = RsUIMode.WindowQuestMain.CurrentQuestRequireCount(MainTargetItemId);
			}
			else if (IsShowUpgradeIcon)
			{
				MainRequireTargetCount = RsUIMode.WindowItemUpgrade.CurrentUpgradeOpenRequireCount(MainTargetItemId);
			}
		}

		/// <summary>
		/// Each count widget shows only when target setting is active and its own flag is true;
		/// several can show at once, and inactive target setting hides all three.
		/// </summary>
		public void SetActiveTargetCount(bool IsSettingTarget, bool IsMain = false, bool IsPrev = false, bool IsSub = false)
		{
			IsShowMainTargetCountInfo = (IsSettingTarget && IsMain);
			IsShowPrevCountInfo = (IsSettingTarget && IsPrev);
			IsShowSubCountInfo = (IsSettingTarget && IsSub);
		}

		/// <summary>
		/// Overwrites the counts SetMainStepContext computed, without touching any visibility flag.
		/// </summary>
		public void SetMainTargetCount(int Current, int Require)
		{
			MainCurrentTargetCount = Current;
			MainRequireTargetCount = Require;
		}

		public void SetSubTargetCount(int Current, int Require)
		{
			SubCurrentCount = Current;
			SubRequireCount = Require;
			// Example: 5 of 5 gives Possible; 4 of 5 gives Exchangeable.
			SubEnoughMaterialType = ((Current >= Require) ? Type_EnoughMaterial.Possible : Type_EnoughMaterial.Exchangeable);
		}

		/// <summary>
		/// Stores the previous-step counts only; visibility comes from SetActiveTargetCount.
		/// </summary>
		public void SetPrevTargetCount(int Current, int Require)
		{
			PrevCurrentCount = Current;
			PrevRequireCount = Require;
		}

		/// <summary>
		/// The two buttons are set independently, so both, either or neither can show.
		/// </summary>
		public void SetActiveTargetMoveButton(bool Prev, bool Next)
		{
			IsShowPrevWidget = Prev;
			IsShowNextWidget = Next;
		}

		/// <summary>
		/// Backing field for Get; stays null until the first read of Get.
		/// </summary>
		private static CDCraftingMake m_instance = null;
	}
}
