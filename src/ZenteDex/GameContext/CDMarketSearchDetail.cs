using UnityEngine;
using EZData;

namespace ZenteDex.GameContext
{
	/// 마켓 구매 물품 상세에 대한 정보 Context를 관리하는 Class
	public class CDMarketSearchDetail : EZData.Context
	{
	// Private Properties--
		/// <summary>
		/// 오늘 구매 가능 횟수
		/// </summary>
		PropertyInt _privateTodayRemainPurchaseCountProperty = new PropertyInt();
		public PropertyInt TodayRemainPurchaseCountProperty { get{ return _privateTodayRemainPurchaseCountProperty; }}
		public int TodayRemainPurchaseCount { get{ return TodayRemainPurchaseCountProperty.GetValue();} set{ TodayRemainPurchaseCountProperty.SetValue(value); } }
		
		/// <summary>
		/// 구매 가능 여부
		/// </summary>
		PropertyBool _privateIsPossiblePurchaseProperty = new PropertyBool();
		public PropertyBool IsPossiblePurchaseProperty { get{ return _privateIsPossiblePurchaseProperty; }}
		public bool IsPossiblePurchase { get{ return IsPossiblePurchaseProperty.GetValue();} set{ IsPossiblePurchaseProperty.SetValue(value); } }

		// Public Function--
		public void SetPurchaseInfo()
		{
			// 오늘 구매 가능 횟수
			TodayRemainPurchaseCount	= CDMarket.Get.TodayRemainPurchaseCount;
		
			// 구매 가능 여부
			IsPossiblePurchase			= CDMarket.Get.IsPossiblePurchase;
		}
		
		// Static Values--
		static CDMarketSearchDetail m_instance = null;
		
		// Constructor--
		/// <summary>
		/// Constructor
		/// </summary>
		public CDMarketSearchDetail()
		{
		}
		
		/// <summary>
		/// 싱글턴 구조
		/// </summary>
		static public CDMarketSearchDetail Get
		{
			get
			{
				// Lazy singleton; the constructor is public, so separately created instances do
				// not receive SetPurchaseInfo updates made through Get.
				if (null == m_instance)
				{
					m_instance = new CDMarketSearchDetail();
				}
				return m_instance;
			}
		}
	}
} // ZenteDex
