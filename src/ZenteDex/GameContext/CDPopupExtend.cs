/*
 * Backs an expansion popup with one shared set of bindable values, used for inventory, market,
 * dress room, pet house and mine slots. Each Set...ExtendContext method writes the title and
 * notice text first, then looks up the next expansion step in game data and, when it exists,
 * stores how many slots it adds, its price and its price type. SetBuyPriceIconName fills the
 * currency icon names. IsSetExtend is set to the same value the method returns. A false result
 * leaves count, price and icon values from the previous call in place. Only the mine-slot path can
 * switch to multi-price mode, where separate gold, cash and heart prices replace the single price.
 */
using UnityEngine;
using EZData;
using ZenteDex.Network;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
	/// <summary>
	/// Created on first access through Get and shared by every caller, so each setter call
	/// overwrites whatever the previous popup showed.
	/// </summary>
	public class CDPopupExtend : EZData.Context
	{
		#region Singleton
		static CDPopupExtend m_instance = null;
		public static CDPopupExtend Get {
			get
			{
				if (m_instance == null) {
					m_instance = new CDPopupExtend();
				}
				return m_instance;
			}
		}
		#endregion

		public CDPopupExtend()
		{
		}

		/// <summary>
		/// Plain fields, not bound to the UI. CurrPriceType holds the single price type picked by
		/// the last successful single-price setup. The multi-price branch of
		/// SetMineSlotExtendContext does not assign it. CurrExdata is only assigned by
		/// SetInventoryExtendContext.
		/// </summary>
		public Ref_PriceType CurrPriceType;		
		DBC_InventoryExpandData CurrExdata;
		
		#region ExtendCount
		/// <summary>
		/// Each region pairs a readonly EZData property object, which is what a binding attaches
		/// to, with a plain accessor that reads and writes that object's value. The setters below
		/// push values to the popup by assigning the plain accessors.
		/// </summary>
		private readonly PropertyInt _privateExtendCountProperty = new PropertyInt();
		public PropertyInt ExtendCountProperty
		{
			get
			{
				return _privateExtendCountProperty;
			}

		}
		public int ExtendCount
		{
			get
			{
				return ExtendCountProperty.GetValue();
			}

			set
			{
				ExtendCountProperty.SetValue(value);
			}

		}
		#endregion
		
		#region ExtendPrice
		private readonly PropertyInt _privateExtendPriceProperty = new PropertyInt();
		public PropertyInt ExtendPriceProperty
		{
			get
			{
				return _privateExtendPriceProperty;
			}

		}
		public int ExtendPrice
		{
			get
			{
				return ExtendPriceProperty.GetValue();
			}

			set
			{
				ExtendPriceProperty.SetValue(value);
			}

		}
		#endregion
		
		#region LargeIconName
		/// <summary>
		/// The large, medium and small icon names are written together, and only by
		/// SetBuyPriceIconName.
		/// </summary>
		private readonly PropertyString _privateLargeIconNameProperty = new PropertyString();
		public PropertyString LargeIconNameProperty
		{
			get
			{
				return _privateLargeIconNameProperty;
			}

		}
		public string LargeIconName
		{
			get
			{
				return LargeIconNameProperty.GetValue();
			}

			set
			{
				LargeIconNameProperty.SetValue(value);
			}

		}
		#endregion

		private readonly PropertyString _privateMediumIconNameProperty = new PropertyString();
		public PropertyString MediumIconNameProperty
		{
			get
			{
				return _privateMediumIconNameProperty;
			}

		}
		public string MediumIconName
		{
			get
			{
				return MediumIconNameProperty.GetValue();
			}

			set
			{
				MediumIconNameProperty.SetValue(value);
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
		
		#region IsSetExtend
		/// <summary>
		/// Every setter method assigns this to match its own return value, so the popup can read
		/// whether the last setup found a purchasable step.
		/// </summary>
		private readonly PropertyBool _privateIsSetExtendProperty = new PropertyBool();
		public PropertyBool IsSetExtendProperty
		{
			get
			{
				return _privateIsSetExtendProperty;
			}

		}
		public bool IsSetExtend
		{
			get
			{
				return IsSetExtendProperty.GetValue();
			}

			set
			{
				IsSetExtendProperty.SetValue(value);
			}

		}
		#endregion
		
		#region NoticeMessage
		private readonly PropertyString _privateNoticeMessageProperty = new PropertyString();
		public PropertyString NoticeMessageProperty
		{
			get
			{
				return _privateNoticeMessageProperty;
			}

		}
		public string NoticeMessage
		{
			get
			{
				return NoticeMessageProperty.GetValue();
			}

			set
			{
				NoticeMessageProperty.SetValue(value);
			}

		}
		#endregion

		
		#region TitleMessage
		private readonly PropertyString _privateTitleMessageProperty = new PropertyString();
		public PropertyString TitleMessageProperty
		{
			get
			{
				return _privateTitleMessageProperty;
			}

		}
		public string TitleMessage
		{
			get
			{
				return TitleMessageProperty.GetValue();
			}

			set
			{
				TitleMessageProperty.SetValue(value);
			}

		}
		#endregion
		
		#region IsMultiPriceType
		/// <summary>
		/// Set true only in SetMineSlotExtendContext, when the next row lists two or more price
		/// types. In that mode the per-currency prices and IsUse flags carry the cost, and
		/// ExtendPrice and CurrPriceType are left untouched.
		/// </summary>
		private readonly PropertyBool _privateIsMultiPriceTypeProperty = new PropertyBool();
		public PropertyBool IsMultiPriceTypeProperty
		{
			get
			{
				return _privateIsMultiPriceTypeProperty;
			}

		}
		public bool IsMultiPriceType
		{
			get
			{
				return IsMultiPriceTypeProperty.GetValue();
			}

			set
			{
				IsMultiPriceTypeProperty.SetValue(value);
			}

		}
		#endregion
		
		#region GoldPrice		
		private readonly PropertyInt _privateGoldPriceProperty = new PropertyInt();
		public PropertyInt GoldPriceProperty
		{
			get
			{
				return _privateGoldPriceProperty;
			}

		}
		public int GoldPrice
		{
			get
			{
				return GoldPriceProperty.GetValue();
			}

			set
			{
				GoldPriceProperty.SetValue(value);
			}

		}
		
		#endregion
		
		#region CashPrice		
		private readonly PropertyInt _privateCashPriceProperty = new PropertyInt();
		public PropertyInt CashPriceProperty
		{
			get
			{
				return _privateCashPriceProperty;
			}

		}
		public int CashPrice
		{
			get
			{
				return CashPriceProperty.GetValue();
			}

			set
			{
				CashPriceProperty.SetValue(value);
			}

		}
		
		#endregion
		
		#region HeartPrice		
		private readonly PropertyInt _privateHeartPriceProperty = new PropertyInt();
		public PropertyInt HeartPriceProperty
		{
			get
			{
				return _privateHeartPriceProperty;
			}

		}
		public int HeartPrice
		{
			get
			{
				return HeartPriceProperty.GetValue();
			}

			set
			{
				HeartPriceProperty.SetValue(value);
			}

		}
		
		#endregion
		
		#region IsUseGoldPriceType
		private readonly PropertyBool _privateIsUseGoldPriceTypeProperty = new PropertyBool();
		public PropertyBool IsUseGoldPriceTypeProperty
		{
			get
			{
				return _privateIsUseGoldPriceTypeProperty;
			}

		}
		public bool IsUseGoldPriceType
		{
			get
			{
				return IsUseGoldPriceTypeProperty.GetValue();
			}

			set
			{
				IsUseGoldPriceTypeProperty.SetValue(value);
			}

		}
		#endregion
		
		#region IsUseCashPriceType
		private readonly PropertyBool _privateIsUseCashPriceTypeProperty = new PropertyBool();
		public PropertyBool IsUseCashPriceTypeProperty
		{
			get
			{
				return _privateIsUseCashPriceTypeProperty;
			}

		}
		public bool IsUseCashPriceType
		{
			get
			{
				return IsUseCashPriceTypeProperty.GetValue();
			}

			set
			{
				IsUseCashPriceTypeProperty.SetValue(value);
			}

		}
		#endregion
		
		#region IsUseHeartPriceType
		private readonly PropertyBool _privateIsUseHeartPriceTypeProperty = new PropertyBool();
		public PropertyBool IsUseHeartPriceTypeProperty
		{
			get
			{
				return _privateIsUseHeartPriceTypeProperty;
			}

		}
		public bool IsUseHeartPriceType
		{
			get
			{
				return IsUseHeartPriceTypeProperty.GetValue();
			}

			set
			{
				IsUseHeartPriceTypeProperty.SetValue(value);
			}

		}
		#endregion

		/// <summary>
		/// Uses the row found by slotExpandId as the current step and the row with its InvenId + 1
		/// as the next step. It fails when the current row is missing, when RsNetGameData reports
		/// no next step for that InvenId, or when the next row is missing.
		/// </summary>
		public bool SetInventoryExtendContext(int slotExpandId, string noticeMessage = null)
		{
			IsMultiPriceType = false;
			// Title and notice are written before any lookup, so they change even when the method
			// returns false. Passing a non-null noticeMessage replaces the default ask text.
			TitleMessage = RsString.Get(Ref_UIString.Title_Inventory_Expand);
			if( noticeMessage != null )
			{
				NoticeMessage = noticeMessage;
			}
			else
			{
				NoticeMessage = RsString.Get(Ref_GameString.Expand_Inventory_Ask);
			}

			CurrExdata = DBC_InventoryExpandData.GetData(slotExpandId, true);
			if (CurrExdata != null)
			{
				if (RsNetGameData.Get.IsNextInventoryExpandData(CurrExdata.InvenId) == false)
				{
					IsSetExtend = false;
					return false;
				}

				var nextExpandData = DBC_InventoryExpandData.GetData(CurrExdata.InvenId + 1, true);
				if( nextExpandData != null )
				{

					// ExtendCount is the gain in MaxCnt between the two steps: a current MaxCnt of
					// 40 and a next MaxCnt of 50 give 10. The price and its type come from the
					// next row.
					ExtendCount = nextExpandData.MaxCnt - CurrExdata.MaxCnt;
					ExtendPrice = nextExpandData.BuyPriceValue;
					SetBuyPriceIconName((int)nextExpandData.BuyPriceType);			
					CurrPriceType = nextExpandData.BuyPriceType;
					IsSetExtend = true;
					return true;
				}
				IsSetExtend = false;
				return false;					
			}
			
			IsSetExtend = false;
			return false;
		}

		/// <summary>
		/// The next step comes from the CDMarket singleton, which must already hold
		/// NextMarketExpandData. Here ExtendCount is that row's AddCnt taken directly, not a
		/// difference between two rows.
		/// </summary>
		public bool SetMarketExtendContext(string noticeMessage = null)
		{
			IsMultiPriceType = false;
			TitleMessage = RsString.Get(Ref_UIString.Title_Market_Expand);
			if( noticeMessage != null )
			{
				NoticeMessage = noticeMessage;
			}
			else
			{
				NoticeMessage = RsString.Get(Ref_GameString.Expand_Market_Ask);
			}

			if (CDMarket.Get.IsPossibleAddSlot && CDMarket.Get.NextMarketExpandData != null)
			{
				ExtendCount = CDMarket.Get.NextMarketExpandData.AddCnt;
				ExtendPrice = CDMarket.Get.NextMarketExpandData.BuyPriceValue;
				SetBuyPriceIconName((int)CDMarket.Get.NextMarketExpandData.BuyPriceType);			
				CurrPriceType = CDMarket.Get.NextMarketExpandData.BuyPriceType;
				IsSetExtend = true;
				return true;
			}
			
			IsSetExtend = false;
			return false;
		}

		public bool SetDressRoomExtendContext(string noticeMessage = null)
		{
			IsMultiPriceType = false;
			TitleMessage = RsString.Get(Ref_UIString.Title_Dressroom_Expand);
			if (noticeMessage != null)
			{
				NoticeMessage = noticeMessage;
			}
			else
			{
				NoticeMessage = RsString.Get(Ref_GameString.Expand_Dressroom_Ask);
			}
			
			// The next row id is the user's stored dress room id plus one: a stored id of 3 looks
			// up row 4. A missing row means there is no further step, and the method returns
			// false.
			int nNextId = RsGlobalUserMgr.Get.MyData.Inventory.DressRoomExpandDataID + 1;
			var nextExpandData = DBC_DressroomExpandData.GetData(nNextId, false);
			if (nextExpandData != null )
			{
				ExtendCount = nextExpandData.AddCnt;
				ExtendPrice = nextExpandData.BuyPriceValue;
				CurrPriceType = nextExpandData.BuyPriceType;
				SetBuyPriceIconName((int)CurrPriceType);
				IsSetExtend = true;
				return true;
			}
			
			IsSetExtend = false;
			return false;
		}

		/// <summary>
		/// Both the current row (the user's petHouseId) and the next row must exist, because the
		/// count is the difference in PetHouseSlotNum.
		/// </summary>
		public bool SetPetHouseExtendContext(string noticeMessage = null)
		{
			IsMultiPriceType = false;
			TitleMessage = RsString.Get(Ref_GameString.PetHouse_Expend_Title);
			if (noticeMessage != null)
			{
				NoticeMessage = noticeMessage;
			}
			else
			{
				NoticeMessage = RsString.Get(Ref_GameString.PetHouse_Expend_Desc);
			}

			int nCurExpendId = RsGlobalUserMgr.Get.MyData.PetHouse.petHouseId;

			var curExpendData = DBC_PetHouseExpend.GetData(nCurExpendId, false);
			var nextExpendData = DBC_PetHouseExpend.GetData(nCurExpendId + 1, false);
			if (curExpendData != null && nextExpendData != null)
			{
				// Mathf.Max clamps the count at zero. A current value of 8 and a next value of 6
				// give 0 instead of -2.
				ExtendCount = Mathf.Max(0, nextExpendData.PetHouseSlotNum - curExpendData.PetHouseSlotNum);
				ExtendPrice = nextExpendData.PetHouseBuyPriceValue;
				CurrPriceType = nextExpendData.PetHouseBuyPriceType;
				SetBuyPriceIconName((int)CurrPriceType);
				IsSetExtend = true;
				return true;
			}

			IsSetExtend = false;
			return false;
		}

		/// <summary>
		/// Resolves the farm slot from the field object selected in RsUIMode.WindowMineMultiSlot,
		/// so that key must be set before calling. This is the only setter that may choose
		/// multi-price mode.
		/// </summary>
		public bool SetMineSlotExtendContext(string noticeMessage = null)
		{
			TitleMessage = RsString.Get(Ref_GameString.Field01_Expend_Title);

			if( noticeMessage != null )
			{
				NoticeMessage = noticeMessage;
			}
			else
			{
				NoticeMessage = RsString.Get(Ref_GameString.Expand_Field01_Ask);
			}

			UserFarmSlotData userFarmSlotData = RsGlobalUserMgr.Get.MyData.Home.GetUserFarmSlotDataById(RsUIMode.WindowMineMultiSlot.fieldObject_uniqueKey);
			if( userFarmSlotData == null )
			{
				IsSetExtend = false;
				return false;
			}

			CDFieldObject cdFieldObject = RsGlobalUserMgr.Get.MyData.Home.GetFieldObjectByFieldObjectUniqueKey(RsUIMode.WindowMineMultiSlot.fieldObject_uniqueKey);
			if( cdFieldObject == null )
			{
				IsSetExtend = false;
				return false;
			}

			// Both data rows must belong to this FarmSlotId. The index walk moves through rows by
			// farmSlotIndex, which can cross into another farm's rows.
			int farmId = cdFieldObject.ItemData.FarmSlotId;

			var curData = DBC_FarmSlotData.GetData(userFarmSlotData.farmSlotIndex, true);
			var nextData = DBC_FarmSlotData.GetData(userFarmSlotData.farmSlotIndex + 1, true);

			// Requires the next row to carry the same FarmSlotId. If the current index is the last
			// row for this farm, the next row belongs to another farm (or is missing), and the
			// method reports no expansion. The count is the FarmSlotCnt gain, e.g. 4 to 6 gives 2.
			if (curData != null && curData.FarmSlotId == farmId && nextData != null && nextData.FarmSlotId == farmId)
			{
				ExtendCount = nextData.FarmSlotCnt - curData.FarmSlotCnt;

				var priceTypeArray = nextData.SlotOpenPriceTypeArray;
				// Two or more price types on the next row switch the popup to multi-price mode.
				// One type keeps the single-price layout.
				IsMultiPriceType = priceTypeArray.Length >= 2 ? true : false;
				if (IsMultiPriceType == true)
				{
					// Prices are cleared first so that a currency absent from this row does not
					// keep a price from an earlier popup.
					GoldPrice = 0;
					CashPrice = 0;
					HeartPrice = 0;
					
					// The type and value arrays are read in parallel by index. Types other than
					// GOLD, CASH and HEART are skipped. If a type repeats, the later index wins.
					// Types [GOLD, CASH] with values [500, 20] give gold 500, cash 20 and heart 0.
					for (int i = 0; i < priceTypeArray.Length; ++i)
					{
						switch ((Ref_PriceType)priceTypeArray[i])
						{
						case Ref_PriceType.GOLD:
							GoldPrice = nextData.SlotOpenPriceValueArray[i];
							break;
						case Ref_PriceType.CASH:
							CashPrice = nextData.SlotOpenPriceValueArray[i];
							break;
						case Ref_PriceType.HEART:
							HeartPrice = nextData.SlotOpenPriceValueArray[i];
							break;
						}
					}

					// A currency is offered only if its price is positive. With the prices above,
					// the gold and cash flags are true and the heart flag is false.
					IsUseGoldPriceType = GoldPrice > 0 ? true : false;
					IsUseCashPriceType = CashPrice > 0 ? true : false;
					IsUseHeartPriceType = HeartPrice > 0 ? true : false;
				}
				else
				{
					// Single-price mode reads index 0 of both arrays and then loads that
					// currency's icons.
					ExtendPrice = nextData.SlotOpenPriceValueArray[0];
					CurrPriceType = (Ref_PriceType)nextData.SlotOpenPriceTypeArray[0];

					SetBuyPriceIconName((int)CurrPriceType);
				}

				IsSetExtend = true;
				return true;
			}
			IsSetExtend = false;
			return false;
		}
		
		/// <summary>
		/// Looks up the price-type row for the given id. If no row is found, the three icon names
		/// keep their previous values.
		/// </summary>
		public void SetBuyPriceIconName(int BuyPriceType)
		{
			var buyPriceType = DBC_PriceType.GetData(BuyPriceType, true);
			if( buyPriceType != null )
			{
				LargeIconName = buyPriceType.LargeIcon;
				MediumIconName = buyPriceType.MediumIcon;
				SmallIconName = buyPriceType.SmallIcon;
			}
		}
	}
}
