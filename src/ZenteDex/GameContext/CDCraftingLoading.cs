/*
 * Singleton model for a loading window used during crafting, zone opening, dyeing and room
 * upgrades. Each Set...LoadingWindow method reuses one CDCommonItemInfo, fills it through the
 * matching Set...Info call, binds it to the widget with SetContext, copies the icon and name, and
 * resets progress to a full bar and 0 percent. SetPercentValue then moves the progress forward.
 */
using UnityEngine;
using EZData;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
	public class CDCraftingLoading : Context
	{
		static CDCraftingLoading m_instance = null;

		/// <summary>
		/// Created by the first Set...LoadingWindow call and reused afterwards, so every window
		/// binds the same model object.
		/// </summary>
		public CDCommonItemInfo MainGetItemInfo;

		public static CDCraftingLoading Get
		{
			get
			{
				if (null == m_instance)
				{
					m_instance = new CDCraftingLoading();
				}
				return m_instance;
			}
		}

		private readonly PropertyString _privateItemIconNameProperty = new PropertyString();
		public PropertyString ItemIconNameProperty { get { return _privateItemIconNameProperty; } }
		public string ItemIconName { get { return ItemIconNameProperty.GetValue(); } set { ItemIconNameProperty.SetValue(value); } }

		private readonly PropertyString _privateItemNameProperty = new PropertyString();
		public PropertyString ItemNameProperty { get { return _privateItemNameProperty; } }
		public string ItemName { get { return ItemNameProperty.GetValue(); } set { ItemNameProperty.SetValue(value); } }

		private readonly PropertyInt _privateItemProcessValueProperty = new PropertyInt();
		public PropertyInt ItemProcessValueProperty { get { return _privateItemProcessValueProperty; } }
		public int ItemProcessValue { get { return ItemProcessValueProperty.GetValue(); } set { ItemProcessValueProperty.SetValue(value); } }

		private readonly PropertyFloat _privateItemProgressBarValueProperty = new PropertyFloat();
		public PropertyFloat ItemProgressBarValueProperty { get { return _privateItemProgressBarValueProperty; } }
		public float ItemProgressBarValue { get { return ItemProgressBarValueProperty.GetValue(); } set { ItemProgressBarValueProperty.SetValue(value); } }

		/// <summary>
		/// Does anything only when the recipe produces at least one normal or rare item; otherwise
		/// every window field keeps its earlier value. ItemIconName here is the raw recipe IconId,
		/// while the dye path resolves the name through GetSpriteName with a fallback.
		/// </summary>
		public void SetCraftingLoadingWindow(DBC_CraftingData dbcCraftingData, RsUICommonItemInfo mainGetItemInfo)
		{
			if (dbcCraftingData.GetItemIdArray.Length > 0 || dbcCraftingData.RareItemIdArray.Length > 0)
			{
				if (null == MainGetItemInfo)
					MainGetItemInfo = new CDCommonItemInfo();

				MainGetItemInfo.SetCraftingDataInfo(mainGetItemInfo, dbcCraftingData);

				// Binds the widget to the shared model only after it has been filled for this
				// recipe.
				mainGetItemInfo.SetContext(MainGetItemInfo);
				ItemIconName = dbcCraftingData.IconId;
				ItemName = dbcCraftingData.Name;
				ItemProgressBarValue = 1;
				ItemProcessValue = 0;
			}
		}

		public void SetZoneOpenLoadingWindow(DBC_ZoneList dbcZoneList, RsUICommonItemInfo mainGetItemInfo)
		{
			if (null == MainGetItemInfo)
				MainGetItemInfo = new CDCommonItemInfo();

			MainGetItemInfo.SetZoneListInfo(mainGetItemInfo, dbcZoneList);

			mainGetItemInfo.SetContext(MainGetItemInfo);
			ItemIconName = dbcZoneList.IconId;
			ItemName = dbcZoneList.Name;
			ItemProgressBarValue = 1;
			ItemProcessValue = 0;
		}

		public void SetDyeItemLoadingWindow(DBC_ItemData dbcItemData, RsUICommonItemInfo mainGetItemInfo)
		{
			if (null == MainGetItemInfo)
				MainGetItemInfo = new CDCommonItemInfo();

			MainGetItemInfo.SetDyeItemInfo(mainGetItemInfo, dbcItemData);

			mainGetItemInfo.SetContext(MainGetItemInfo);
			ItemIconName = RsUIAtlasManager.Get.GetSpriteName(dbcItemData.AtlasType, dbcItemData.IconId.ToString(), "dummy_item_icon");
			ItemName = dbcItemData.Name;
			ItemProgressBarValue = 1;
			ItemProcessValue = 0;
		}
		public void SetRoomUpgradeLoadingWindow(DBC_FieldList dbcField, RsUICommonItemInfo mainGetItemInfo)
		{
			if (null == MainGetItemInfo)
				MainGetItemInfo = new CDCommonItemInfo();

			MainGetItemInfo.SetRoomUpgradeInfo(mainGetItemInfo, dbcField);

			mainGetItemInfo.SetContext(MainGetItemInfo);
			ItemIconName = dbcField.FieldIcon;
			ItemName = dbcField.Name;
			ItemProgressBarValue = 1;
			ItemProcessValue = 0;
		}

		/// <summary>
		/// The bar moves opposite to the percent: 0 gives 1.0, 25 gives 0.75 and 100 gives 0.0. The
		/// displayed number is cut off toward zero, so 42.9 shows as 42.
		/// </summary>
		public void SetPercentValue(float PercentValue)
		{
			ItemProgressBarValue = 1.0f - PercentValue * 0.01f;
			ItemProcessValue = (int)PercentValue;
		}
	}
}
