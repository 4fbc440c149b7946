/*
 * Model for one recipe row. The constructor calls SetCraftingDetailSlot, which stores the recipe
 * and then calls UpdateCraftingDetailSlotInfo to work out unlock status and craftable count from
 * the player's data in RsGlobalUserMgr. A null recipe hides the row and skips all other work.
 */
using UnityEngine;
using EZData;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
	public class CDCraftingDetailSlot : Context
	{
		public DBC_CraftingData dbcCraftingData;

		private readonly PropertyBool _privateIsShowCraftingSlotProperty = new PropertyBool();
		public PropertyBool IsShowCraftingSlotProperty { get { return _privateIsShowCraftingSlotProperty; } }
		public bool IsShowCraftingSlot { get { return IsShowCraftingSlotProperty.GetValue(); } set { IsShowCraftingSlotProperty.SetValue(value); } }

		private readonly PropertyBool _privateIsOpenCraftingProperty = new PropertyBool();
		public PropertyBool IsOpenCraftingProperty { get { return _privateIsOpenCraftingProperty; } }
		public bool IsOpenCrafting { get { return IsOpenCraftingProperty.GetValue(); } set { IsOpenCraftingProperty.SetValue(value); } }

		private readonly PropertyInt _privateCraftingMakePossibleCountProperty = new PropertyInt();
		public PropertyInt CraftingMakePossibleCountProperty { get { return _privateCraftingMakePossibleCountProperty; } }
		public int CraftingMakePossibleCount { get { return CraftingMakePossibleCountProperty.GetValue(); } set { CraftingMakePossibleCountProperty.SetValue(value); } }

		private readonly PropertyBool _privateIsCraftingMakePossibleProperty = new PropertyBool();
		public PropertyBool IsCraftingMakePossibleProperty { get { return _privateIsCraftingMakePossibleProperty; } }
		public bool IsCraftingMakePossible { get { return IsCraftingMakePossibleProperty.GetValue(); } set { IsCraftingMakePossibleProperty.SetValue(value); } }

		private readonly PropertyBool _privateIsShowCountProperty = new PropertyBool();
		public PropertyBool IsShowCountProperty { get { return _privateIsShowCountProperty; } }
		public bool IsShowCount { get { return IsShowCountProperty.GetValue(); } set { IsShowCountProperty.SetValue(value); } }

		private readonly PropertyString _privateCraftingIconNameProperty = new PropertyString();
		public PropertyString CraftingIconNameProperty { get { return _privateCraftingIconNameProperty; } }
		public string CraftingIconName { get { return CraftingIconNameProperty.GetValue(); } set { CraftingIconNameProperty.SetValue(value); } }

		private readonly PropertyBool _privateIsToggleProperty = new PropertyBool();
		public PropertyBool IsToggleProperty { get { return _privateIsToggleProperty; } }
		public bool IsToggle { get { return IsToggleProperty.GetValue(); } set { IsToggleProperty.SetValue(value); } }

		/// <summary>
		/// True only when the recipe allows more than one craft at a time (CraftMax above 1), and
		/// false when there is no recipe.
		/// </summary>
		public bool EnableAddCountBuff { get { return (null != dbcCraftingData) ? (dbcCraftingData.CraftMax > 1) : false; } }

		public CDCraftingDetailSlot(DBC_CraftingData dbcCraftingData)
		{
			SetCraftingDetailSlot(dbcCraftingData);
		}

		/// <summary>
		/// With a null record, IsShowCraftingSlot becomes false and the method returns, so the
		/// other flags keep their old values. With a record, IsToggle is reset to false, so a
		/// reassigned slot starts unselected.
		/// </summary>
		public void SetCraftingDetailSlot(DBC_CraftingData dbcCraftingData)
		{
			this.dbcCraftingData = dbcCraftingData;
			IsShowCraftingSlot = (null != this.dbcCraftingData) ? true : false;

			if (null == this.dbcCraftingData) return;

			// 아이콘 셋팅
			this.CraftingIconName = dbcCraftingData.IconId;

			// 제작 정보 갱신
			UpdateCraftingDetailSlotInfo();

			// 선택 여부
			IsToggle = false;

		}

		/// <summary>
		/// Unlock status starts as true and checks each condition pair by index, stopping at the
		/// first one that fails. An empty condition array therefore means unlocked. OpenValueArray
		/// is read at the same index, so it must be at least as long as OpenDataIdArray.
		/// </summary>
		public void UpdateCraftingDetailSlotInfo()
		{
			// 해금 정보 체크
			IsOpenCrafting = true;
			for (int i = 0; i < dbcCraftingData.OpenDataIdArray.Length; i++)
			{
				IsOpenCrafting = RsGlobalUserMgr.Get.MyData.IsOpenCondition(dbcCraftingData.OpenDataIdArray[i], dbcCraftingData.OpenValueArray[i]);
				if (false == IsOpenCrafting)
					break;
			}

			// 제작 가능 여부 검사
			if (null == dbcCraftingData)
				return;

			// The count is worked out from the recipe's produced-item arrays and required-item
			// arrays. Any value above 0 marks the recipe craftable, and IsShowCount copies that
			// flag, so the count label appears only when at least one craft is possible.
			CraftingMakePossibleCount = RsGlobalUserMgr.Get.MyData.GetMakePossibleCount(
				dbcCraftingData.GetItemIdArray,
				dbcCraftingData.GetItemValueArray,
				dbcCraftingData.ReqItemIdArray,
				dbcCraftingData.ReqItemValueArray
				);

			IsCraftingMakePossible = CraftingMakePossibleCount > 0 ? true : false;

			// MaxCount
			IsShowCount = IsCraftingMakePossible;
		}
	}
}
