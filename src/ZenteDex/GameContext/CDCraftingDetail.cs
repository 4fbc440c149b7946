/*
 * Singleton model for a crafting detail screen that lists the recipes for one craft type and item.
 * UpdateCraftingDetailList(type, id) stores the selection, sets the item name and upgrade-button
 * flags, and rebuilds the recipe list. m_OrignCraftList keeps every recipe in sorted order, and
 * CraftingDetailSlotList holds the displayed subset, which UpdateCraftingDetailCollection refills.
 * Both lists hold the same slot objects, so a slot refreshed by UpdateSlotAfterCrafting changes in
 * both.
 */
using UnityEngine;
using EZData;
using ZenteDex.GameData;
using System.Collections.Generic;

namespace ZenteDex.GameContext
{
	public class CDCraftingDetail : Context
	{
		/// <summary>
		/// Created on the first access to Get and kept from then on.
		/// </summary>
		static CDCraftingDetail m_instance = null;

		/// <summary>
		/// Max means no selection yet, and the parameterless UpdateCraftingDetailList returns early
		/// while it holds.
		/// </summary>
		public Ref_CraftType CraftingType = Ref_CraftType.Max;
		public int CraftingItemId;

		public List<CDCraftingDetailSlot> CraftingDetailSlotList = new List<CDCraftingDetailSlot>();	// 제작소 슬롯 리스트
		List<CDCraftingDetailSlot> m_OrignCraftList = new List<CDCraftingDetailSlot>();					// 조합법 보관 리스트

		public static CDCraftingDetail Get
		{
			get
			{
				if (null == m_instance)
				{
					m_instance = new CDCraftingDetail();
				}
				return m_instance;
			}
		}

		private readonly PropertyString _privateItemNameProperty = new PropertyString();
		public PropertyString ItemNameProperty { get { return _privateItemNameProperty; } }
		public string ItemName { get { return ItemNameProperty.GetValue(); } set { ItemNameProperty.SetValue(value); } }


		private readonly PropertySafeInt _privateObjectUpgradeLevelProperty = new PropertySafeInt();
		public PropertySafeInt ObjectUpgradeLevelProperty { get { return _privateObjectUpgradeLevelProperty; } }
		public int ObjectUpgradeLevel { get { return ObjectUpgradeLevelProperty.GetValue(); } set { ObjectUpgradeLevelProperty.SetValue(value); } }

		private readonly PropertyBool _privateIsShowMaxButtonProperty = new PropertyBool();
		public PropertyBool IsShowMaxButtonProperty { get { return _privateIsShowMaxButtonProperty; } }
		public bool IsShowMaxButton { get { return IsShowMaxButtonProperty.GetValue(); } set { IsShowMaxButtonProperty.SetValue(value); } }

		private readonly PropertyBool _privateIsShowUpgradeButtonProperty = new PropertyBool();
		public PropertyBool IsShowUpgradeButtonProperty { get { return _privateIsShowUpgradeButtonProperty; } }
		public bool IsShowUpgradeButton { get { return IsShowUpgradeButtonProperty.GetValue(); } set { IsShowUpgradeButtonProperty.SetValue(value); } }

		private readonly PropertyBool _privateIsShowUpgradeConditionButtonProperty = new PropertyBool();
		public PropertyBool IsShowUpgradeConditionButtonProperty { get { return _privateIsShowUpgradeConditionButtonProperty; } }
		public bool IsShowUpgradeConditionButton { get { return IsShowUpgradeConditionButtonProperty.GetValue(); } set { IsShowUpgradeConditionButtonProperty.SetValue(value); } }

		/// <summary>
		/// The type and id are stored before the item lookup. If the item record is missing, the
		/// new selection is kept, but the name, upgrade flags and list keep their previous values.
		/// </summary>
		public void UpdateCraftingDetailList(Ref_CraftType CraftType, int ItemId)
		{
			CraftingType = CraftType;
			CraftingItemId = ItemId;

			// 제작 아이템 이름 셋팅
			DBC_ItemData dbcItemData = DBC_ItemData.GetData(ItemId);
			if (null == dbcItemData)
				return;

			ItemName = dbcItemData.Name;

			// 업그레이드 정보 셋팅
			SetUpgradeInfo(ItemId);

			UpdateCraftingDetailList();
		}

		/// <summary>
		/// ObjectUpgradeLevel shows the item's grade. The next grade in the same item group is then
		/// looked up. A result of -1 returns early and leaves the three button flags from the last
		/// call. A result of 0 means max grade, so only the max button is shown. Otherwise the next
		/// item's open conditions choose between the upgrade button (conditions met) and the
		/// condition button (not met). In every case that reaches the end, exactly one flag is
		/// true.
		/// </summary>
		public void SetUpgradeInfo(int ItemID)
		{
			DBC_ItemData dbcItemData = DBC_ItemData.GetData(ItemID);
			if (null != dbcItemData)
			{
				ObjectUpgradeLevel = dbcItemData.Grade;
				int nextItemId = RsNetGameData.Get.GetNextGradeItemID(dbcItemData.ItemGroupId, dbcItemData.Grade + 1);
				if(nextItemId == -1)
				{
					return;
				}
				bool isMax = (0 == nextItemId);
				bool openNext = false;
				if (false == isMax)
				{
					DBC_ItemData nextDbcItemData = DBC_ItemData.GetData(nextItemId);
					// A new CDUIOpenConditionRoot is passed to the check and is not kept
					// afterwards.
					CDUIOpenConditionRoot _root = new CDUIOpenConditionRoot();
					openNext = ContextUtills.IsCheckOpenCondition(nextDbcItemData.OpenDataIdArray, nextDbcItemData.OpenValueArray,_root);
				}

				IsShowMaxButton = isMax;
				IsShowUpgradeButton = !isMax && openNext;		// 아래이거
				IsShowUpgradeConditionButton = !isMax && !openNext;	// 조건보기
			}
		}

		/// <summary>
		/// Rebuilds both lists from RsNetGameData for the stored type and item. Both lists are
		/// cleared first, so a null result leaves them empty.
		/// </summary>
		public void UpdateCraftingDetailList()
		{
			if (CraftingType == Ref_CraftType.Max)
				return;

			m_OrignCraftList.Clear();
			CraftingDetailSlotList.Clear();


			Dictionary<int, DBC_CraftingData> getCraftingList = RsNetGameData.Get.GetCraftList(CraftingType, CraftingItemId);
			if (null == getCraftingList)
				return;

			foreach (KeyValuePair<int, DBC_CraftingData> item in getCraftingList)
			{
				m_OrignCraftList.Add(new CDCraftingDetailSlot(item.Value));
			}
			// Favorites come first, because true.CompareTo(false) is 1 and multiplying by -1 flips
			// it. Ties are broken by ascending SortIndex and then by CraftId. For example, a
			// favorite with SortIndex 5 comes before a non-favorite with SortIndex 1. Favorite
			// state is read during the sort, so a change to it shows only after a rebuild.
			m_OrignCraftList.Sort((left, right) =>
			{
				bool isLeftFavorite = RsNetworkEtcData.Get.HasLoadedValue(eEtcDataType.FavoriteCraft, left.dbcCraftingData.CraftId.ToString());
				bool isRightFavorite = RsNetworkEtcData.Get.HasLoadedValue(eEtcDataType.FavoriteCraft, right.dbcCraftingData.CraftId.ToString());
				int ret = isLeftFavorite.CompareTo(isRightFavorite) * -1;

				if (0 == ret)
				{
					ret = left.dbcCraftingData.SortIndex.CompareTo(right.dbcCraftingData.SortIndex);
				}
				if (0 == ret)
				{
					ret = left.dbcCraftingData.CraftId.CompareTo(right.dbcCraftingData.CraftId);
				}

				return ret;
			});


			// The displayed list starts as the full sorted list, with no filter applied.
			for(int i = 0; i < m_OrignCraftList.Count; i++)
			{
				CraftingDetailSlotList.Add(m_OrignCraftList[i]);
			}
		}

		/// <summary>
		/// Finds the first slot with the same CraftId and recomputes only its craftable count and
		/// flag. A null argument, or a slot not in the displayed list, changes nothing.
		/// </summary>
		public void UpdateSlotAfterCrafting(CDCraftingDetailSlot currCraftingDetailSlot)
		{
			if (null != currCraftingDetailSlot)
			{
				for (int i = 0; i < CraftingDetailSlotList.Count; i++)
				{
					CDCraftingDetailSlot temp = CraftingDetailSlotList[i];
					if(temp.dbcCraftingData.CraftId == currCraftingDetailSlot.dbcCraftingData.CraftId)
					{
						temp.CraftingMakePossibleCount = RsGlobalUserMgr.Get.MyData.GetMakePossibleCount(
							temp.dbcCraftingData.GetItemIdArray,
							temp.dbcCraftingData.GetItemValueArray,
							temp.dbcCraftingData.ReqItemIdArray,
							temp.dbcCraftingData.ReqItemValueArray
							);

						temp.IsCraftingMakePossible = temp.CraftingMakePossibleCount > 0 ? true : false;
						break;
                    }
				}
			}
		}
		/// <summary>
		/// With the filter on, keeps only slots that are both unlocked and craftable; with it off,
		/// restores every slot. The sorted order is kept. Slot flags are read as stored and are not
		/// recomputed here.
		/// </summary>
		public void UpdateCraftingDetailCollection(bool OpenCraftingOnly)
		{
			CraftingDetailSlotList.Clear();

			// 해금된 것만 보기
			for (int i = 0; i < m_OrignCraftList.Count; i++)
			{
				CDCraftingDetailSlot temp = m_OrignCraftList[i];
				if (OpenCraftingOnly)
				{
					if (temp.IsOpenCrafting && temp.IsCraftingMakePossible)
					{
						CraftingDetailSlotList.Add(temp);
					}
				}
				else
				{
					CraftingDetailSlotList.Add(temp);
				}
			}
		}
	}
}
