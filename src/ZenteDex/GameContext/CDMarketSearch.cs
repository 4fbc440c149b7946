using UnityEngine;

// For RsClientItemTable
using ZenteDex.GameData;
using EZData;

namespace ZenteDex.GameContext
{
	/// 마켓 구매 물품 검색에 대한 정보 Context를 관리하는 Class
	public class CDMarketSearch : EZData.Context
	{
	/// <summary>
	/// The order matches the cases handled in CDMarket.SetSearchInfo; SearchReady is pinned to 0.
	/// </summary>
	public enum eSearchInfoState
	{
		SearchReady = 0,
		SearchSuccess,
		SearchFail,
	}
	
	// Private Properties--
	/// <summary>
	/// 검색 물품이 없을때 메시지 처리
	/// </summary>
	PropertyBool _privateIsShowSearchMessageWidgetProperty = new PropertyBool();
	public PropertyBool IsShowSearchMessageWidgetProperty { get{ return _privateIsShowSearchMessageWidgetProperty; }}
	public bool IsShowSearchMessageWidget { get{ return IsShowSearchMessageWidgetProperty.GetValue();} set{ IsShowSearchMessageWidgetProperty.SetValue(value); } }
	
	/// <summary>
	/// 마켓에 등록된 물건이 없을 경우 표시
	/// </summary>
	PropertyString _privateSearchMessageProperty = new PropertyString();
	public PropertyString SearchMessageProperty { get{ return _privateSearchMessageProperty; }}
	public string SearchMessage { get{ return SearchMessageProperty.GetValue();} set{ SearchMessageProperty.SetValue(value); } }
	
	/// <summary>
	/// 소유한 아이템 개수
	/// </summary>
	PropertyString _privateHaveItemCountProperty = new PropertyString();
	public PropertyString HaveItemCountProperty { get{ return _privateHaveItemCountProperty; }}
	public string HaveItemCount { get{ return HaveItemCountProperty.GetValue();} set{ HaveItemCountProperty.SetValue(value); } }

	/// <summary>
	/// 현재 보여지는 리스트 등록중인지 아닌지에 대해 처리
	/// </summary>
	PropertyBool _privateIsRegistrationItemProperty = new PropertyBool();
	public PropertyBool IsRegistrationItemProperty { get{ return _privateIsRegistrationItemProperty; }}
	public bool IsRegistrationItem { get{ return IsRegistrationItemProperty.GetValue();} set{ IsRegistrationItemProperty.SetValue(value); } }
	
	// Variables--
	/// <summary>
	/// Min Search Count를 변경할때 완전히 Data를 변경하지 않고 UI작업이 끝나고 요청이 갔을때 마지막으로 변경하는 Data를 Apply시킨다.
	/// QA #3429(임시)
	/// </summary>
	public int CurrentMinSearchCount = 1;
	/// <summary>
	/// UI edits go into ModifiedMinSearchCount, and CurrentMinSearchCount only changes when
	/// ApplyMinSearchCount runs after the request is sent.
	/// </summary>
	public int ModifiedMinSearchCount = 1;
	
	/// <summary>
	/// 상태에 대한 메시지 표시
	/// </summary>
	public void SetSearchMessage(bool IsShow)
	{
		IsShowSearchMessageWidget = IsShow;
	}
	
	/// <summary>
	/// 최소 검색 개수 초기화
	/// </summary>
	public void InitMinSearchCount(int minSearchCount)
	{
		// Both values are set together, so no edit is pending right after initialization.
		CurrentMinSearchCount = minSearchCount;
		ModifiedMinSearchCount = minSearchCount;
	}
	
	/// <summary>
	/// ModifiedMinSearchCount의 정보로 변경
	/// </summary>
	public void ApplyMinSearchCount()
	{
		if(CurrentMinSearchCount != ModifiedMinSearchCount)
		{
			CurrentMinSearchCount = ModifiedMinSearchCount;
		}
	}
	
	/// <summary>
	/// 최소 검색 개수 저장 키
	/// </summary>
	public const string minSearchCountKey = "minSearchCount";
	
		static CDMarketSearch m_instance = null;

		/// <summary>
		/// The private constructor means Get is the only way to obtain an instance, and the default
		/// empty-market message is set at that point.
		/// </summary>
		private CDMarketSearch()
		{
			// 초기 마켓 리스트에는 하트가 없으므로
			SearchMessage = RsString.Get(ZenteDex.GameData.Ref_GameString.Market_BuyList_NotInMarket);
		}
		
		static public CDMarketSearch Get
		{
			get
			{
				// 싱글턴 구조
				if (null == m_instance)
				{
					m_instance = new CDMarketSearch();
				}
				return m_instance;
			}
		}
	}
} // ZenteDex
