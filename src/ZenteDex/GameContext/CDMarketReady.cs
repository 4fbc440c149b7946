using UnityEngine;
using System;

// For RsClientItemTable
using ZenteDex.GameData;
using EZData;

namespace ZenteDex.GameContext
{
	/// 판매등록 중인 물품에 대한 정보 Context를 관리하는 Class(마켓판매)
	public class CDMarketReady : EZData.Context
	{
		static CDMarketReady m_instance = null;
		
		// 현재 사용하는 아이템 데이터
		public CDInventoryItem CurrentInventoryItem;
		
		// 아이템에 대한 골드 값 증감
		public int PriceChangeUnit;
		/// <summary>
		/// The price bounds are plain fields that are not bound to the UI; SetPriceInfo sets them
		/// and they drive the button states.
		/// </summary>
		public int PriceMinValue;
		public int PriceMaxValue;

	// Constructor--
	/// <summary>
	/// Constructor
	/// </summary>
	public CDMarketReady()
	{
	}
	
	/// <summary>
	/// Singleton 구조
	/// </summary>
	static public CDMarketReady Get
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new CDMarketReady();
			}
			return m_instance;
		}
	}

	// Private Properties--
	/// <summary>
	/// 개수(Int Type)
	/// </summary>
	PropertySafeInt _privateCountValueProperty = new PropertySafeInt();
	public PropertySafeInt CountValueProperty { get{ return _privateCountValueProperty; }}
	public int CountValue { get{ return CountValueProperty.GetValue();} set{ CountValueProperty.SetValue(value); } }
	
	/// <summary>
	/// 최대 개수(Int Type)
	/// </summary>
	PropertySafeInt _privateCountMaxValueProperty = new PropertySafeInt();
	public PropertySafeInt CountMaxValueProperty { get{ return _privateCountMaxValueProperty; }}
	public int CountMaxValue { get{ return CountMaxValueProperty.GetValue();} set{ CountMaxValueProperty.SetValue(value); } }
	
	/// <summary>
	/// 가격(Int Type)
	/// </summary>
	PropertySafeInt _privatePriceValueProperty = new PropertySafeInt();
	public PropertySafeInt PriceValueProperty { get{ return _privatePriceValueProperty; }}
	public int PriceValue { get{ return PriceValueProperty.GetValue();} set{ PriceValueProperty.SetValue(value); } }
	
	/// <summary>
	/// 합계 가격(Int Type)
	/// </summary>
	PropertySafeInt _privateRewardValueProperty = new PropertySafeInt();
	public PropertySafeInt RewardValueProperty { get{ return _privateRewardValueProperty; }}
	public int RewardValue { get{ return RewardValueProperty.GetValue();} set{ RewardValueProperty.SetValue(value); } }
	
	// External Functions--
	/// <summary>
	/// 버튼이 작동가능한가에 대하여(+, -, 아이템 추가)에 대한 버튼을 Active제어한다.
	/// </summary>
	PropertyBool _privateIsEnableAddCountButtonProperty = new PropertyBool();
	public PropertyBool IsEnableAddCountButtonProperty { get{ return _privateIsEnableAddCountButtonProperty; }}
	public bool IsEnableAddCountButton { get{ return IsEnableAddCountButtonProperty.GetValue();} set{ IsEnableAddCountButtonProperty.SetValue(value); } }

	/// <summary>
	/// 버튼이 작동가능한가에 대하여(+, -, 아이템 추가)에 대한 버튼을 Active제어한다.
	/// </summary>
	PropertyBool _privateIsEnableMinusCountButtonProperty = new PropertyBool();
	public PropertyBool IsEnableMinusCountButtonProperty { get{ return _privateIsEnableMinusCountButtonProperty; }}
	public bool IsEnableMinusCountButton { get{ return IsEnableMinusCountButtonProperty.GetValue();} set{ IsEnableMinusCountButtonProperty.SetValue(value); } }
	
	/// <summary>
	/// 버튼이 작동가능한가에 대하여(+, -, 아이템 추가)에 대한 버튼을 Active제어한다.
	/// </summary>
	PropertyBool _privateIsEnableAddPriceButtonProperty = new PropertyBool();
	public PropertyBool IsEnableAddPriceButtonProperty { get{ return _privateIsEnableAddPriceButtonProperty; }}
	public bool IsEnableAddPriceButton { get{ return IsEnableAddPriceButtonProperty.GetValue();} set{ IsEnableAddPriceButtonProperty.SetValue(value); } }
	
	/// <summary>
	/// 버튼이 작동가능한가에 대하여(+, -, 아이템 추가)에 대한 버튼을 Active제어한다.
	/// </summary>
	PropertyBool _privateIsEnableMinusPriceButtonProperty = new PropertyBool();
	public PropertyBool IsEnableMinusPriceButtonProperty { get{ return _privateIsEnableMinusPriceButtonProperty; }}
	public bool IsEnableMinusPriceButton { get{ return IsEnableMinusPriceButtonProperty.GetValue();} set{ IsEnableMinusPriceButtonProperty.SetValue(value); } }
	
	/// <summary>
	/// 소유하고 있는 아이템 개수
	/// </summary>
	PropertyString _privateHaveItemCountProperty = new PropertyString();
	public PropertyString HaveItemCountProperty { get{ return _privateHaveItemCountProperty; }}
	public string HaveItemCount { get{ return HaveItemCountProperty.GetValue();} set{ HaveItemCountProperty.SetValue(value); } }

	/// <summary>
	/// 최근 판매 내역
	/// </summary>
	PropertyString _privateRecentSalePriceTextProperty = new PropertyString();
	public PropertyString RecentSalePriceTextProperty { get{ return _privateRecentSalePriceTextProperty; }}
	public string RecentSalePriceText { get{ return RecentSalePriceTextProperty.GetValue();} set{ RecentSalePriceTextProperty.SetValue(value); } }

	/// <summary>
	/// 최근 판매 내역
	/// </summary>
	PropertyInt _privateRecentSalePriceProperty = new PropertyInt();
	public PropertyInt RecentSalePriceProperty { get{ return _privateRecentSalePriceProperty; }}
	public int RecentSalePrice
	{ 
		get
		{ 
			return RecentSalePriceProperty.GetValue();
		} 
		set
		{ 
			RecentSalePriceProperty.SetValue(value); 
			// Zero means there is no recent sale and is shown as "-"; otherwise thousands
			// separators are used, e.g. 12000 is shown as "12,000".
			RecentSalePriceText = value != 0 ? string.Format("{0:#,0}", value) : "-";
		} 
	}
	
	// Public Functions--	
	/// <summary>
	/// 개수 정보를 셋팅
	/// </summary>
	public void SetCountInfo(int Count, int MaxCount)
	{
		CountValue = Count;
		CountMaxValue = MaxCount;
		
		// Plus is enabled while below the max and minus while above 1, so the count is kept
		// between 1 and MaxCount.
		IsEnableAddCountButton = (CountValue < MaxCount) ? true : false;
		IsEnableMinusCountButton = (CountValue > 1) ? true : false;
	}

	/// <summary>
	/// 가격 정보를 셋팅
	/// </summary>
	public void SetPriceInfo(int CurrentPrice, int MinPrice, int MaxPrice)
	{
		// The bounds must be set before the button states are computed, because both comparisons
		// read them.
		PriceMinValue = MinPrice;
		PriceMaxValue = MaxPrice;
		PriceValue = CurrentPrice;
	
		// At PriceMinValue the minus button turns off and at PriceMaxValue the plus button turns
		// off; equal min and max turn off both.
		IsEnableAddPriceButton = (PriceValue < PriceMaxValue) ? true : false;
		IsEnableMinusPriceButton = (PriceValue > PriceMinValue) ? true : false;
	}

	/// <summary>
	/// 개수 및 가격정보에 따른 합산 정보(판매 예상금액)
	/// </summary>
	public void UpdatePriceInfo()
	{
		// The total is only updated while an inventory item is selected; otherwise RewardValue
		// keeps its last value.
		if(CurrentInventoryItem != null)
		{
			// For example, 3 items at 200 each give 600; the multiplication is not checked for
			// overflow.
			int Total = CountValue * PriceValue;
			RewardValue = Total;
		}
	}

	/// <summary>
	/// 마켓이 기본리스트인경우 선택하면 CDMarketProductDetail으로 넘어가는데 기본리스트가 아닌 경우에는 구매 인벤토리로 넘어가기때문에 체크하여 마켓상세 Enable처리한다.
	/// </summary>
	PropertyBool _privateIsMarketSearchItemProperty = new PropertyBool();
	public PropertyBool IsMarketSearchItemProperty { get{ return _privateIsMarketSearchItemProperty; }}
	public bool IsMarketSearchItem { get{ return IsMarketSearchItemProperty.GetValue();} set{ IsMarketSearchItemProperty.SetValue(value); } }
}

} // ZenteDex
