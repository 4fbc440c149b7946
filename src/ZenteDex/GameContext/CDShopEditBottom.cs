/*
 * Keeps the state of the bottom panel shown while bought shop goods are placed in edit mode, as a
 * lazily created singleton EZData context. Each placed purchase is appended to a list.
 * SetPrevBuyItem undoes the newest placement and ClearAllBuyItem undoes all of them, and both
 * remove the objects from the edit field and the object manager. GetContinuousBuyGoods turns the
 * list into purchase records. SetByShopGoods loads the item row and sets up the slider, count text
 * and deco display, then UpdateShopEditBottomInfo and CheckButton keep the count and the
 * plus/minus button states in step with the chosen count. A separate map collects harvest entities
 * per farm item id.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.Network;
using EZData;

namespace ZenteDex.GameContext
{
	public class CDShopEditBottom : EZData.Context
	{
		/// <summary>
		/// Created on first access to Get; the public constructor does not store into it, so an
		/// instance built directly is a separate object.
		/// </summary>
		private static CDShopEditBottom m_instance = null;

		/// <summary>
		/// Placement objects in the order they were placed; the last entry is the one
		/// SetPrevBuyItem removes.
		/// </summary>
		private List<RsPlacementObject> m_BuyGoodsList = new List<RsPlacementObject>();
		/// <summary>
		/// Outer key is the farm's ItemId, inner key the entity's FieldObject_UniqueKey_Valrinor.
		/// </summary>
		private Dictionary<int, Dictionary<long,RsRequest.RsHarvestEntity>> m_HarverstList = new Dictionary<int, Dictionary<long,RsRequest.RsHarvestEntity>>();


		/// <summary>
		/// Creates the shared instance on first call; later calls return the same object.
		/// </summary>
		public static CDShopEditBottom Get
		{
			get
			{
				if (null == m_instance)
				{
					m_instance = new CDShopEditBottom();
				}

				return m_instance;
			}
		}


		public CDShopEditBottom()
		{

		}
		/// <summary>
		/// Appends in placement order, and that order decides which object SetPrevBuyItem undoes.
		/// </summary>
		public void AddBuyItem(RsPlacementObject addObject)
		{
			m_BuyGoodsList.Add(addObject);
		}

		/// <summary>
		/// Counts the non-null entries in the buy list. The goods argument only gates the result:
		/// null goods gives 0, and any other goods gives the same count. E.g. a list of [obj, null,
		/// obj] returns 2.
		/// </summary>
		public int GetContinuousBuyGoodsCount(DBC_ShopGoods dbcShopGoods)
		{
			if (null == dbcShopGoods)
				return 0;

			int nNewPlacementObject = 0;
			for (int i = 0; i < m_BuyGoodsList.Count; ++i)
			{
				RsPlacementObject placementObject = m_BuyGoodsList[i];
				if (null == placementObject)
					continue;

				++nNewPlacementObject;

			}// end of for (int i = 0; i < m_BuyGoodsList.Count; ++i)

			return nNewPlacementObject;
		}

		/// <summary>
		/// Builds one purchase record per non-null placement. Item id, value and a one-unit price
		/// come from the goods row, and zone key, grid coordinates and flip flag come from the
		/// placement. Returns null for null goods and an empty list when nothing was placed.
		/// </summary>
		public List<ContinuousBuyGoods> GetContinuousBuyGoods(DBC_ShopGoods dbcShopGoods)
		{
			if (null == dbcShopGoods)
				return null;

			List<ContinuousBuyGoods> continuousBuyGoodsList = new List<ContinuousBuyGoods>();
			for (int i = 0; i < m_BuyGoodsList.Count; ++i)
			{
				RsPlacementObject placementObject = m_BuyGoodsList[i];
				if (null == placementObject)
					continue;

				placementObject.GetSaveData();

				ContinuousBuyGoods continuousBuyGoods = new ContinuousBuyGoods ();
				continuousBuyGoods.itemId = dbcShopGoods.ItemId;
				continuousBuyGoods.itemValue = dbcShopGoods.ItemValue;
				// The price is asked for a quantity of 1 for every record, so each entry carries a
				// single unit's total.
				continuousBuyGoods.totalItemPrice = RsRequest.GetTotalPriceByItemBuy (0, dbcShopGoods.ItemId, 1);
				continuousBuyGoods.zoneSeq = placementObject.contextData.Zone_UniqueKey;
				continuousBuyGoods.posX = placementObject.MyCoord.x;
				continuousBuyGoods.posY = placementObject.MyCoord.y;
				continuousBuyGoods.isFlip = placementObject.IsFlip;

				continuousBuyGoodsList.Add (continuousBuyGoods);
			}

			return continuousBuyGoodsList;
		}

		/// <summary>
		/// Only acts when there are two or more entries, so the first placement is never removed
		/// here.
		/// </summary>
		public void SetPrevBuyItem()		// 이전에 배치한 구매 아이템 제거.
		{
			if(m_BuyGoodsList.Count > 1)
			{
				// The newest placement is taken out of the edit field and the object manager
				// before it is dropped from the list.
				CDEditMode.Get.EditField.RemoveFieldObject(m_BuyGoodsList[m_BuyGoodsList.Count - 1].contextData);
				ObjectManager.instance.RemoveFurniture(m_BuyGoodsList[m_BuyGoodsList.Count - 1].contextData, true);

				m_BuyGoodsList.RemoveAt(m_BuyGoodsList.Count - 1);
				// After the removal the new last entry becomes the attached object, so the
				// placement before it is what the user now holds. E.g. with 3 entries, entry 3 is
				// removed and entry 2 is attached.
				ObjectManager.instance.attachObject = m_BuyGoodsList[m_BuyGoodsList.Count - 1];
			}
		}

		public void ClearAllBuyItem()		// 구매한 모든 아이템 제거
		{
			// Entries that are null or lack context data are not removed from the field, but the
			// Clear below still drops them from the list.
			for (int nIndex = 0; nIndex < m_BuyGoodsList.Count; nIndex++)
			{
				RsPlacementObject placementObj = m_BuyGoodsList[nIndex];

				if (placementObj != null && placementObj.contextData != null)
				{
					CDEditMode.Get.EditField.RemoveFieldObject(placementObj.contextData);
					ObjectManager.instance.RemoveFurniture(placementObj.contextData, true);
				}
			}

			m_BuyGoodsList.Clear();
		}

		/// <summary>
		/// Records only placements whose RemainCount is at most 1. Entities are grouped by the
		/// farm's ItemId and keyed by FieldObject_UniqueKey_Valrinor, so a repeat for the same field
		/// object is ignored.
		/// </summary>
		public void AddHarvestList(RsPlacementObject placementObject, CDFarm cdFarm, int fieldUniqueKey)
		{
			// 가축 농장이고, 수확만 있는 경우만 한다
			if (cdFarm != null
				&& cdFarm.FarmData != null
				&& cdFarm.FarmData.FarmType == Type_FarmType.CONSUMETYPE)
			{
				if(placementObject != null
					&& placementObject.contextData != null
					&& placementObject.contextData.RemainCount <= 1)
				{
					RsRequest.RsHarvestEntity addinfo = new RsRequest.RsHarvestEntity(placementObject);

					AddItem (cdFarm.FarmData.ItemId, addinfo);
				}
			}
		}

		/// <summary>
		/// Returns the stored inner dictionary, so ClearHarvestItem empties what callers hold; null
		/// if no entity for that item id was ever added.
		/// </summary>
		public Dictionary<long,RsRequest.RsHarvestEntity> GetPrevHarvestInfoByItemId(int ItemId)
		{
			if(m_HarverstList.ContainsKey(ItemId))
			{
				return m_HarverstList [ItemId];
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Creates the inner map on first use; an entity whose key is already present leaves the
		/// stored one unchanged.
		/// </summary>
		private void AddItem(int ItemId,RsRequest.RsHarvestEntity AddEntity)
		{
			if(!m_HarverstList.ContainsKey(ItemId))
			{
				m_HarverstList.Add (ItemId, new Dictionary<long, RsRequest.RsHarvestEntity>());
			}

			if(!m_HarverstList[ItemId].ContainsKey(AddEntity.FieldObject_UniqueKey_Valrinor))
			{
				m_HarverstList[ItemId].Add(AddEntity.FieldObject_UniqueKey_Valrinor,AddEntity);
			}
		}

		/// <summary>
		/// Empties the inner map but keeps the ItemId key, so GetPrevHarvestInfoByItemId then
		/// returns an empty dictionary rather than null.
		/// </summary>
		public void ClearHarvestItem(int ItemId)
		{
			if(m_HarverstList.ContainsKey(ItemId))
			{
				m_HarverstList [ItemId].Clear ();
			}

		}

		/// <summary>
		/// Each Property object is what EZData bindings observe; the plain property beside it reads
		/// and writes through it.
		/// </summary>
		readonly private PropertyBool _privateIsShowSliderProperty = new PropertyBool();
		public PropertyBool IsShowSliderProperty
		{
			get	{ return _privateIsShowSliderProperty; }
		}

		public bool IsShowSlider
		{
			get { return IsShowSliderProperty.GetValue(); }
			set { IsShowSliderProperty.SetValue(value); }
		}

		readonly private PropertyInt _privateSliderMaxCountProperty = new PropertyInt();
		public PropertyInt SliderMaxCountProperty
		{
			get	{ return _privateSliderMaxCountProperty; }
		}

		public int SliderMaxCount
		{
			get { return SliderMaxCountProperty.GetValue(); }
			set { SliderMaxCountProperty.SetValue(value); }
		}

		readonly private PropertyInt _privateCurrentBuyCountProperty = new PropertyInt();
		public PropertyInt CurrentBuyCountProperty
		{
			get	{ return _privateCurrentBuyCountProperty; }
		}

		public int CurrentBuyCount
		{
			get { return CurrentBuyCountProperty.GetValue(); }
			set { CurrentBuyCountProperty.SetValue(value); }
		}

		readonly private PropertyString _privateCountInfoTextProperty = new PropertyString();
		public PropertyString CountInfoTextProperty
		{
			get	{ return _privateCountInfoTextProperty; }
		}

		public string CountInfoText
		{
			get { return CountInfoTextProperty.GetValue(); }
			set { CountInfoTextProperty.SetValue(value); }
		}

		readonly private PropertyBool _privateIsShowCountInfoProperty = new PropertyBool();
		public PropertyBool IsShowCountInfoProperty
		{
			get	{ return _privateIsShowCountInfoProperty; }
		}

		public bool IsShowCountInfo
		{
			get { return IsShowCountInfoProperty.GetValue(); }
			set { IsShowCountInfoProperty.SetValue(value); }
		}

		readonly private PropertyInt _privateDecoInfoProperty = new PropertyInt();
		public PropertyInt DecoInfoProperty
		{
			get	{ return _privateDecoInfoProperty; }
		}

		public int DecoInfo
		{
			get { return DecoInfoProperty.GetValue(); }
			set { DecoInfoProperty.SetValue(value); }
		}

		readonly private PropertyBool _privateIsShowDecoInfoProperty = new PropertyBool();
		public PropertyBool IsShowDecoInfoProperty
		{
			get	{ return _privateIsShowDecoInfoProperty; }
		}

		public bool IsShowDecoInfo
		{
			get { return IsShowDecoInfoProperty.GetValue(); }
			set { IsShowDecoInfoProperty.SetValue(value); }
		}

		readonly private PropertyBool _privateIsEnableAddCountButtonProperty = new PropertyBool();
		public PropertyBool IsEnableAddCountButtonProperty
		{
			get	{ return _privateIsEnableAddCountButtonProperty; }
		}

		public bool IsEnableAddCountButton
		{
			get { return IsEnableAddCountButtonProperty.GetValue(); }
			set { IsEnableAddCountButtonProperty.SetValue(value); }
		}

		readonly private PropertyBool _privateIsEnableMinusCountButtonProperty = new PropertyBool();
		public PropertyBool IsEnableMinusCountButtonProperty
		{
			get	{ return _privateIsEnableMinusCountButtonProperty; }
		}

		public bool IsEnableMinusCountButton
		{
			get { return IsEnableMinusCountButtonProperty.GetValue(); }
			set { IsEnableMinusCountButtonProperty.SetValue(value); }
		}

		/// <summary>
		/// Deco points for one unit, multiplied by the count in UpdateShopEditBottomInfo; 0 turns
		/// the deco display off.
		/// </summary>
		private int PerDecoPoint = 0;
		private ZenteDex.GameData.DBC_ItemData m_CurrentItemData = null;
		/// <summary>
		/// Returns early on null goods or missing item data, and all displayed values then stay as
		/// they were.
		/// </summary>
		public void SetByShopGoods(DBC_ShopGoods dbcShopGoods, int MaxBuyCount, int CurrentBuyCount = 1)
		{
			if (null != dbcShopGoods)
			{
				m_CurrentItemData = DBC_ItemData.GetData(dbcShopGoods.ItemId,true);
				if (null == m_CurrentItemData)
				{
					return;
				}

				// The slider appears only when more than one unit can be bought.
				IsShowSlider = MaxBuyCount > 1;
				SliderMaxCount = MaxBuyCount;

				if (m_CurrentItemData.IsLimit)
				{
					CountInfoText = CDEditMode.Get.GetItemCountText(RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel, m_CurrentItemData, 0);
					IsShowCountInfo = true;
				}
				else
				{
					IsShowCountInfo = false;
				}

				if (0 != m_CurrentItemData.DecoPoint)
				{
					PerDecoPoint = m_CurrentItemData.DecoPoint;
					DecoInfo = m_CurrentItemData.DecoPoint;
					IsShowDecoInfo = true;
				}
				else
				{
					PerDecoPoint = 0;
					DecoInfo = 0;
					IsShowDecoInfo = false;
				}

				// Runs last so that the button states and the deco total use the slider max set
				// above.
				UpdateShopEditBottomInfo(CurrentBuyCount);
			}
		}

		/// <summary>
		/// Add is enabled below the slider max and minus above 1. E.g. Count 3 with max 5 enables
		/// both buttons, Count 5 disables add, and Count 1 disables minus.
		/// </summary>
		public void UpdateShopEditBottomInfo(int Count = 1)
		{
			CurrentBuyCount = Count;

			IsEnableAddCountButton = (CurrentBuyCount < SliderMaxCount) ? true : false;
			IsEnableMinusCountButton = (CurrentBuyCount > 1) ? true : false;

			if (null != m_CurrentItemData)
			{
				CountInfoText = CDEditMode.Get.GetItemCountText(RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel, m_CurrentItemData, 0);
			}

			if (PerDecoPoint != 0)
			{
				// E.g. 20 deco points per unit with Count 3 shows 60.
				DecoInfo = PerDecoPoint * Count;
			}

		}

		/// <summary>
		/// 가구 위치가 불가능 상태일 때, 버튼을 disable로 만들어주고,
		/// 가구 위치가 가능해지면 버튼을 able로 만들어준다.
		/// (단 슬라이더의 위치를 조절해서 최대슬라이드에 이르러 더 이상 배치할 수 없다면 버튼은 disable로 남아있게 한다)
		/// </summary>
		public void CheckButton()
		{
			// 증가 버튼.
			if (IsEnableAddCountButton == EditAreaCtrl.instance.isItemOnImpossible)
			{
				// 가구 설치 불가능한데 버튼이 able인 상태 = 버튼을 virtual disable로
				// 혹은
				// 가구 설치 가능한데 버튼이 disable인 상태 = 버튼을 able로
				IsEnableAddCountButton = (false == EditAreaCtrl.instance.isItemOnImpossible && false == (CurrentBuyCount == SliderMaxCount));
			}
			else
			{
				// 가구 설치 가능 상태인데 슬라이드 막대가 끝 = 버튼을 disable로
				if (IsEnableAddCountButton && (CurrentBuyCount == SliderMaxCount))
				{
					IsEnableAddCountButton = false;
				}
			}

			// 감소 버튼.
			if (1 == CurrentBuyCount)
			{
				// 기본상태의 버튼이 enable인 상태 = 버튼을 disable로
				if (IsEnableMinusCountButton)
				{
					IsEnableMinusCountButton = false;
				}
			}
			else
			{
				// For counts above 1 the minus button is turned on whatever the placement state.
				if (false == IsEnableMinusCountButton)
				{
					IsEnableMinusCountButton = true;
				}
			}
		}
	}
}
