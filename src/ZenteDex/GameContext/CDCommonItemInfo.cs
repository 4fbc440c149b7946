/*
 * Fills a bindable item-info model from one of four table record kinds (item, crafting recipe,
 * zone, field) and pushes matching icons onto an RsUICommonItemInfo widget. Each public Set method
 * resolves an icon name and atlas and then calls the shared private helpers SetNameInfo,
 * SetSizeInfo and SetCountInfo; the item and crafting paths also call SetSprite and
 * SetColorLayerInfo. Display values live in property objects read back through GetValue, while
 * ItemId and BaseItemInfo are plain fields. Nothing is cleared between calls, so values a later
 * call does not set keep what an earlier call wrote.
 */
using UnityEngine;
using EZData;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
	public class CDCommonItemInfo : Context
	{
		/// <summary>
		/// Taken from the item record on the item and crafting paths, reset to 0 on the zone, dye
		/// and room-upgrade paths, and left as it is by SetItemIcon.
		/// </summary>
		public int ItemId;
		/// <summary>
		/// Null until SetColorLayerInfo or SetItemIcon creates it on first use; after that the same
		/// instance is reused and reinitialized.
		/// </summary>
		public CDOutGameItemSlot BaseItemInfo;

		private readonly PropertyBool _privateIsShowItemIconProperty = new PropertyBool();
		public PropertyBool IsShowItemIconProperty { get { return _privateIsShowItemIconProperty; } }
		public bool IsShowItemIcon { get { return IsShowItemIconProperty.GetValue(); } set { IsShowItemIconProperty.SetValue(value); } }

		private readonly PropertyString _privateItemIconNameProperty = new PropertyString();
		public PropertyString ItemIconNameProperty { get { return _privateItemIconNameProperty; } }
		public string ItemIconName { get { return ItemIconNameProperty.GetValue(); } set { ItemIconNameProperty.SetValue(value); } }

		private readonly PropertyString _privateItemNameProperty = new PropertyString();
		public PropertyString ItemNameProperty { get { return _privateItemNameProperty; } }
		public string ItemName { get { return ItemNameProperty.GetValue(); } set { ItemNameProperty.SetValue(value); } }

		private readonly PropertyString _privateItemDescProperty = new PropertyString();
		public PropertyString ItemDescProperty { get { return _privateItemDescProperty; } }
		public string ItemDesc { get { return ItemDescProperty.GetValue(); } set { ItemDescProperty.SetValue(value); } }

		private readonly PropertyBool _privateIsShowSizeInfoProperty = new PropertyBool();
		public PropertyBool IsShowSizeInfoProperty { get { return _privateIsShowSizeInfoProperty; } }
		public bool IsShowSizeInfo { get { return IsShowSizeInfoProperty.GetValue(); } set { IsShowSizeInfoProperty.SetValue(value); } }

		private readonly PropertyString _privateItemSizeProperty = new PropertyString();
		public PropertyString ItemSizeProperty { get { return _privateItemSizeProperty; } }
		public string ItemSize { get { return ItemSizeProperty.GetValue(); } set { ItemSizeProperty.SetValue(value); } }

		private readonly PropertySafeInt _privateItemCountProperty = new PropertySafeInt();
		public PropertySafeInt ItemCountProperty { get { return _privateItemCountProperty; } }
		public int ItemCount { get { return ItemCountProperty.GetValue(); } set { ItemCountProperty.SetValue(value); } }

		private readonly PropertyBool _privateIsShowItemCountProperty = new PropertyBool();
		public PropertyBool IsShowItemCountProperty { get { return _privateIsShowItemCountProperty; } }
		public bool IsShowItemCount { get { return IsShowItemCountProperty.GetValue(); } set { IsShowItemCountProperty.SetValue(value); } }

		private readonly EZData.Property<Type_AtlasType> _privateIconAtlasTypeProperty = new EZData.Property<Type_AtlasType>();
		public EZData.Property<Type_AtlasType> IconAtlasTypeProperty { get { return _privateIconAtlasTypeProperty; } }
		public Type_AtlasType IconAtlasType { get { return IconAtlasTypeProperty.GetValue(); } set { IconAtlasTypeProperty.SetValue(value); } }

		/// <summary>
		/// Returns with nothing changed when the record is null. Count defaults to 1, and
		/// SetCountInfo hides the count at 1 or less, so a count label appears only for values such
		/// as 3. The description is passed through RsString.GetWithFormat before it is stored.
		/// </summary>
		public void SetItemDataInfo(RsUICommonItemInfo ItemInfo, DBC_ItemData dbcItemData, int Count = 1)
		{
			if (null == dbcItemData)
				return;

			ItemId = dbcItemData.ItemId;

			// 아이템 아이콘 셋팅
			SetSprite(ItemInfo, dbcItemData);

			// 아이템 이름, 설명 세팅
			SetNameInfo(dbcItemData.Name, RsString.GetWithFormat(dbcItemData.Desc));

			// 아이템 사이즈 세팅
			SetSizeInfo(dbcItemData.PlaceWidth, dbcItemData.PlaceHeight, dbcItemData.DecoPanaltyTileCnt);

			// 레시피 재료 개수 세팅
			SetCountInfo(Count);

			// 컬러 레이어 정보
			SetColorLayerInfo(ItemInfo, dbcItemData);
		}

		/// <summary>
		/// Icon, size and color layer come from the item the recipe produces, found through
		/// RsUtil.GetCraftingGetItemData. Name and description come from the recipe record itself,
		/// and the description is stored without GetWithFormat. The method returns without changes
		/// if either record is null.
		/// </summary>
		public void SetCraftingDataInfo(RsUICommonItemInfo ItemInfo, DBC_CraftingData dbcCraftingData, int Count = 1)
		{
			if (null == dbcCraftingData)
				return;

			DBC_ItemData dbcItemData = RsUtil.GetCraftingGetItemData(dbcCraftingData);
			if (null == dbcItemData)
				return;

			ItemId = dbcItemData.ItemId;

			// 아이템 정보 셋팅
			SetSprite(ItemInfo, dbcItemData);

			// 아이템 이름, 설명 세팅
			SetNameInfo(dbcCraftingData.Name, dbcCraftingData.Desc);

			// 아이템 사이즈 세팅
			SetSizeInfo(dbcItemData.PlaceWidth, dbcItemData.PlaceHeight, dbcItemData.DecoPanaltyTileCnt);

			// 레시피 재료 개수 세팅
			SetCountInfo(Count);

			// 컬러 레이어 정보
			SetColorLayerInfo(ItemInfo, dbcItemData);

		}

		/// <summary>
		/// Zone records have no item id, so ItemId becomes 0. The icon comes straight from the
		/// zone's IconId and AtlasType, with no sprite-name fallback. Size is fixed at 1X1, which
		/// is shown, and the count is 0, which is hidden. BaseItemInfo is not touched.
		/// </summary>
		public void SetZoneListInfo(RsUICommonItemInfo ItemInfo, DBC_ZoneList dbcZoneList)
		{
			if (null == dbcZoneList)
				return;

			this.ItemId = 0;

			this.ItemIconName = dbcZoneList.IconId;
			this.IconAtlasType = dbcZoneList.AtlasType;

			// Despawns the widget's 3D object and zeroes both display ids, so only the 2D icon
			// sprite is shown.
			if (null != ItemInfo && null != ItemInfo.m_ObjectHandler)
			{
				ItemInfo.m_ObjectHandler.DespawnObject();
				ItemInfo.m_ObjectHandler.DisplayFarmObjectID = 0;
				ItemInfo.m_ObjectHandler.DisplayFieldObjectID = 0;
			}

			if (null != ItemInfo.m_ItemIconSprite)
			{
				RsUIAtlasManager.Get.SetSpriteInfo(ItemInfo.m_ItemIconSprite, dbcZoneList.AtlasType, dbcZoneList.IconId);
			}

			// 아이템 이름, 설명 세팅
			SetNameInfo(dbcZoneList.Name, dbcZoneList.Desc);

			// 아이템 사이즈 세팅
			SetSizeInfo(1, 1, 1);

			// 레시피 재료 개수 세팅
			SetCountInfo(0);

			// The sprite is activated and IsShowItemIcon is set to true whatever SetSpriteInfo
			// did.
			RsUtil.SetActive(ItemInfo.m_ItemIconSprite, true);
			IsShowItemIcon = true;
		}
		
		/// <summary>
		/// The icon is first set through GetSpriteName with the "dummy_item_icon" fallback.
		/// SetSprite then resolves ItemIconName and IconAtlasType again and replaces IsShowItemIcon
		/// with the isShow result from RsUtil.SetTk2dSprite. Size is fixed at 1X1 and the count at
		/// 1, so the count label stays hidden.
		/// </summary>
		public void SetDyeItemInfo(RsUICommonItemInfo ItemInfo, DBC_ItemData dbcItemData)
		{
			if (null == dbcItemData)
				return;

			this.ItemId = 0;

			this.ItemIconName = RsUIAtlasManager.Get.GetSpriteName(dbcItemData.AtlasType, dbcItemData.IconId.ToString(), "dummy_item_icon");
			this.IconAtlasType = dbcItemData.AtlasType;

			if (null != ItemInfo)
			{
				RsUIAtlasManager.Get.SetSpriteInfo(ItemInfo.m_ItemIconSprite, dbcItemData.AtlasType, this.ItemIconName);
			}
			IsShowItemIcon = true;

			// 아이템 정보 셋팅
			SetSprite(ItemInfo, dbcItemData);

			// 아이템 이름, 설명 세팅
			SetNameInfo(dbcItemData.Name, RsString.GetWithFormat(dbcItemData.Desc));

			// 아이템 사이즈 세팅
			SetSizeInfo(1, 1, 1);

			// 레시피 재료 개수 세팅
			SetCountInfo(1);

			// 컬러 레이어 정보
			SetColorLayerInfo(ItemInfo, dbcItemData);
		}

		/// <summary>
		/// Follows the same steps as SetZoneListInfo, but takes its icon, atlas, name and
		/// description from the field record's FieldIcon and FieldAtlasType.
		/// </summary>
		public void SetRoomUpgradeInfo(RsUICommonItemInfo ItemInfo, DBC_FieldList dbcField)
		{
			if (null == dbcField)
				return;

			this.ItemId = 0;

			this.ItemIconName = dbcField.FieldIcon;
			this.IconAtlasType = dbcField.FieldAtlasType;

			if (null != ItemInfo && null != ItemInfo.m_ObjectHandler)
			{
				ItemInfo.m_ObjectHandler.DespawnObject();
				ItemInfo.m_ObjectHandler.DisplayFarmObjectID = 0;
				ItemInfo.m_ObjectHandler.DisplayFieldObjectID = 0;
			}
			

			if (null != ItemInfo.m_ItemIconSprite)
			{
				RsUIAtlasManager.Get.SetSpriteInfo(ItemInfo.m_ItemIconSprite, dbcField.FieldAtlasType, dbcField.FieldIcon);
			}

			// 아이템 이름, 설명 세팅
			SetNameInfo(dbcField.Name, dbcField.Desc);

			// 아이템 사이즈 세팅
			SetSizeInfo(1, 1, 1);

			// 레시피 재료 개수 세팅
			SetCountInfo(0);

			RsUtil.SetActive(ItemInfo.m_ItemIconSprite, true);
			IsShowItemIcon = true;
		}
		/// <summary>
		/// Replaces only the icon. Names, size and count keep their earlier values. The 3D object
		/// is despawned, but its display ids are not cleared. The icon is written to the properties
		/// and is not pushed to the widget's sprite. Both skin layers of BaseItemInfo are hidden,
		/// and BaseItemInfo is created first if it is missing.
		/// </summary>
		public void SetItemIcon(RsUICommonItemInfo ItemInfo, string ItemIconName, Type_AtlasType AtlasType)
		{
			if (null == ItemInfo)
				return;

			if (null != ItemInfo.m_ObjectHandler)
			{
				ItemInfo.m_ObjectHandler.DespawnObject();
			}

			this.ItemIconName = RsUIAtlasManager.Get.GetSpriteName(AtlasType, ItemIconName, "dummy_item_icon");
			this.IconAtlasType = AtlasType;


			IsShowItemIcon = true;

			if (BaseItemInfo == null)
			{
				BaseItemInfo = new CDOutGameItemSlot();
			}

			BaseItemInfo.ItemSkinA_IsShow = false;
			BaseItemInfo.ItemSkinB_IsShow = false;
		}

		/// <summary>
		/// RsUtil.SetTk2dSprite draws the item on the widget and reports through isShow whether the
		/// icon should be visible. The icon name is then looked up from the IconId text in the
		/// item's atlas, with "dummy_item_icon" as the fallback. IsShowItemIcon always follows
		/// isShow.
		/// </summary>
		void SetSprite(RsUICommonItemInfo ItemInfo, DBC_ItemData dbcItemData)
		{
			bool isShow;
			RsUtil.SetTk2dSprite(ItemInfo.m_ObjectHandler
				, dbcItemData
				, ItemInfo.m_ItemIconSprite
				, out isShow
				);
			if(null != dbcItemData)
            {
				this.ItemIconName = RsUIAtlasManager.Get.GetSpriteName(dbcItemData.AtlasType, dbcItemData.IconId.ToString(), "dummy_item_icon");
				this.IconAtlasType = dbcItemData.AtlasType;
			}

			IsShowItemIcon = isShow;
		}

		void SetNameInfo(string ItemName, string ItemDesc)
		{
			this.ItemName = ItemName;
			this.ItemDesc = ItemDesc;
		}

		/// <summary>
		/// The size label is shown only when both sides are positive, but the text is always
		/// formatted. For example, 2 and 3 give a visible "2X3", while 0 and 3 give a hidden "0X3".
		/// </summary>
		void SetSizeInfo(int PlaceWidth, int PlaceHeight, int decoPanaltyTileCnt)
		{
			if (PlaceWidth > 0 && PlaceHeight > 0)
			{
				IsShowSizeInfo = true;
			}
			else
			{
				IsShowSizeInfo = false;
			}
			ItemSize = string.Format("{0}X{1}", PlaceWidth, PlaceHeight);
		}

		/// <summary>
		/// The count is always stored. The label is shown only above 1, so 0 and 1 are hidden and 2
		/// is shown.
		/// </summary>
		void SetCountInfo(int Count)
		{
			ItemCount = Count;
			if (Count > 1)
			{
				IsShowItemCount = true;
			}
			else
			{
				IsShowItemCount = false;
			}
		}

		/// <summary>
		/// Creates BaseItemInfo on first use and then reinitializes it from the item record with
		/// the fixed arguments 1, 0 and 0 on every call.
		/// </summary>
		void SetColorLayerInfo(RsUICommonItemInfo ItemInfo, DBC_ItemData dbcItemData)
		{
			if (BaseItemInfo == null)
			{
				this.BaseItemInfo = new CDOutGameItemSlot();
			}

			BaseItemInfo.InitItemSlot(dbcItemData, 1, 0, 0);
		}
	}
}
