using UnityEngine;
using System.Collections.Generic;
using ZenteDex.Network;
using ZenteDex.GameData;

// For Network
#region Network
using System;
using EZData;
#endregion

namespace ZenteDex.GameContext
{
	/// 판매등록중인 아이템 리스트에 대한 Context를 관리하는 Class(마켓판매)
	public class CDMarket : EZData.Context
	{
	#region Static Values
		/// <summary>
		/// Created lazily by Get; there is no locking, so first access is expected from a single
		/// thread.
		/// </summary>
		private static CDMarket m_instance = null;
	#endregion // Static Values
		
	// Property--
	#region Properties
		/// <summary>
		/// 현재 생성되어 있는 Slot 확장 id
		/// </summary>
		public int CurrentMarketExpandId;

		/// <summary>
		/// 현재 Slot 확장 Data
		/// </summary>
		public DBC_MarketExpandData CurrentMarketExpandData;
		
		/// <summary>
		/// 확장 가능한 Slot 확장 Data
		/// </summary>
		public DBC_MarketExpandData NextMarketExpandData;
		
		/// <summary>
		/// 확장 가능한 Slot 확장 id
		/// </summary>
		public int NextMarketExpandId;
		
		/// <summary>
		/// Slot 확장 가능 여부
		/// </summary>
		public bool IsPossibleAddSlot;
		
		/// <summary>
		/// 최대 Slot 가능 갯수
		/// </summary>
		public int SignUpMaxSlotCount;
		
		/// <summary>
		/// 최대 지정 가능 키워드 수
		/// </summary>
		public const int MAX_KEYWORD_COUNT = 6;
		
		/// <summary>
		/// 하루에 판매 가능횟수보다 구매를 많이한경우 일단은 음수로 표현해서 처리하기로 되어있다.(처리를 할지 말지는 모르겠지만..)
		/// 서버에서도 이 상태로 누적되게 빼준다.
		/// </summary>
		public int TodayMarketPurchaseCount;
		
		/// <summary>
		/// 마켓 오브젝트
		/// </summary>
		public RsPlacementObject MarketObject;
	#endregion // Properties
		
		// Private Properties--
	#region PrivateProperties
		/// <summary>
		/// 마켓에 등록한 아이템 Dic
		/// </summary>
		private Dictionary<long, CDMarketItem> m_MyMarketProducts = new Dictionary<long, CDMarketItem>();
		
		/// <summary>
		/// 검색 정보 표시 여부
		/// </summary>
		PropertyBool _privateIsShowSearchInfoProperty = new PropertyBool();
		
		/// <summary>
		/// 검색 결과 여부
		/// </summary>
		PropertyBool _privateIsSearchResultProperty = new PropertyBool();
		
		/// <summary>
		/// 검색에 대한 기본 메시지
		/// </summary>
		PropertyString _privateSeachInfoMessageProperty = new PropertyString();
		
		/// <summary>
		/// 키워드 Widget 표시 여부
		/// </summary>
		PropertyBool _privateIsShowKeywordWidgetProperty = new PropertyBool();
	#endregion // Private Properties
		
		// Variables--
	#region Variables
		/// <summary>
		/// 마켓 키워드 리스트(최대 6개)
		/// 0번 index 가 최신 List(가장 마지막에 저장한 List)
		/// 6개가 넘으면 마지막걸(6번)은 지워지고 새로 저장된다.(가장 오래된 팝업일때에는 작동하지 않는다.)
		/// </summary>
		public List<string> MarketKeywordList = new List<string>();
		
		/// <summary>
		/// Zinny의 경우 판매물품의 상태를 저장해 놓을 변수
		/// </summary>
		List<UserMarketSale> ValrinorMySales = new List<UserMarketSale>();
	#endregion // Variables
		
		// Private Variables--
	#region PrivateVariables
		/// <summary>
		/// 구매 가능 횟수
		/// </summary>
		PropertyInt _privateTodayRemainPurchaseCountProperty = new PropertyInt(RsServerConstants.Get.MARKET_USE_LIMIT);
		
		/// <summary>
		/// 구매 가능 여부
		/// </summary>
		PropertyBool _privateIsPossiblePurchaseProperty = new PropertyBool();
	#endregion // Private Variables
		
		// Panel External Variables--
		/// <summary>
		/// 구매 횟수 초기화 타입 처리
		/// </summary>
		public CDUpdateTimer UpdateTimer = new CDUpdateTimer();

		/// <summary>
		/// 업데이트 시간
		/// </summary>
		DateTime m_UpdateTime = new DateTime();
		
		// For Valrinor Data--
		/// <summary>
		/// 마켓에 예약한(판매 및 구매) profileUrl을 보관하고 있을 Dictionary
		/// </summary>
		Dictionary<string, UserBriefProfile> salesProfileInfo = new Dictionary<string, UserBriefProfile>();
		
	// Constructor--
	#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public CDMarket()
		{
		}
	#endregion // Constructor

	// Properties--
	#region Properties
		/// <summary>
		/// 싱글턴 구조
		/// </summary>
		static public CDMarket Get
		{
			get
			{
				// Lazy creation on first access; every caller shares this one instance for the
				// rest of the run.
				if (null == m_instance)
				{
					m_instance = new CDMarket();
				}
				return m_instance;
			}
		}
		
		/// <summary>
		/// 판매물품 존재 여부
		/// </summary>
		public bool IsUpdateList
		{
			get
			{
				// The Valrinor network kind keeps its listings in ValrinorMySales, every other kind in
				// m_MyMarketProducts, so the check must follow the same split.
				if(RsNetwork.Kind == eRsNetworkKind.Valrinor)
				{
					return ValrinorMySales != null ? (0 < ValrinorMySales.Count ? true : false) : false;
				}
				return m_MyMarketProducts != null ? (0 < m_MyMarketProducts.Count ? true : false) : false;
				
			}
		}
		
		/// <summary>
		/// 검색 정보 표시 여부
		/// </summary>
		public PropertyBool IsShowSearchInfoProperty { get{ return _privateIsShowSearchInfoProperty; }}
		public bool IsShowSearchInfo { get{ return IsShowSearchInfoProperty.GetValue();} set{ IsShowSearchInfoProperty.SetValue(value); } }
		
		/// <summary>
		/// 검색 결과 여부
		/// </summary>
		public PropertyBool IsSearchResultProperty { get{ return _privateIsSearchResultProperty; }}
		public bool IsSearchResult { get{ return IsSearchResultProperty.GetValue();} set{ IsSearchResultProperty.SetValue(value); } }
		
		/// <summary>
		/// 검색시 출력할 메시지
		/// </summary>
		public PropertyString SeachInfoMessageProperty { get{ return _privateSeachInfoMessageProperty; }}
		public string SeachInfoMessage { get{ return SeachInfoMessageProperty.GetValue();} set{ SeachInfoMessageProperty.SetValue(value); } }

		/// <summary>
		/// 키워드 Widget 표시 여부
		/// </summary>
		public PropertyBool IsShowKeywordWidgetProperty { get{ return _privateIsShowKeywordWidgetProperty; }}
		public bool IsShowKeywordWidget { get{ return IsShowKeywordWidgetProperty.GetValue();} set{ IsShowKeywordWidgetProperty.SetValue(value); } }
	#endregion // Properties

		/// <summary>
		/// 키워드 추가
		/// </summary>
		public bool AddKeyword(string Keyword)
		{
			// Duplicates are removed first so a repeated keyword moves to index 0 instead of
			// appearing twice; e.g. list [a,b,c] plus "b" gives [b,a,c].
			if(MarketKeywordList != null)
			{
				// 이미 존재하는지 체크하여 있으면 삭제 시킨다.
				bool bIsExistKeyword = false;
				for(int i = 0 ; i < MarketKeywordList.Count ; i ++)
				{
					string SearchStr = MarketKeywordList[i];
					if(SearchStr == Keyword)
					{
						bIsExistKeyword = true;
						break;
					}
				}
				if(true == bIsExistKeyword)
				{
					MarketKeywordList.Remove(Keyword);
				}
				
				// 추가할때 6개이상의 리스트가 있을경우 마지막 리스트를 삭제 시킨다.(가장 오래된 팝업일때에는 작동하지 않는다.)
				if(MAX_KEYWORD_COUNT <= MarketKeywordList.Count)
				{
					MarketKeywordList.RemoveAt(MarketKeywordList.Count - 1);
				}
				
				// 추가할때는 가장 최신이므로 제일 처음에 추가시키도록 한다.
				MarketKeywordList.Insert(0, Keyword);
				
				return true;
			}
			return false;
		}

	// Private Properties--
	#region PrivateProperties
		/// <summary>
		/// 구매 가능 횟수
		/// </summary>
		public PropertyInt TodayRemainPurchaseCountProperty { get{ return _privateTodayRemainPurchaseCountProperty; }}
		public int TodayRemainPurchaseCount { get{ return TodayRemainPurchaseCountProperty.GetValue();} set{ TodayRemainPurchaseCountProperty.SetValue(value); } }
		
		/// <summary>
		/// 구매 가능 여부(하루 구매 회수가 15번 이하일때 음수일 경우 등록 불가로 처리)
		/// </summary>
		public PropertyBool IsPossiblePurchaseProperty { get{ return _privateIsPossiblePurchaseProperty; }}
		public bool IsPossiblePurchase { get{ return IsPossiblePurchaseProperty.GetValue();} set{ IsPossiblePurchaseProperty.SetValue(value); } }
	#endregion // Private Properties
		
		/// <summary>
		/// 업데이트 시간
		/// </summary>
		public DateTime UpdateTime
		{
			get
			{
				return m_UpdateTime;
			}
			set
			{
				// The timer is only re-armed when the time actually changes, so repeated
				// assignments of the same reset time do not restart it.
				if(m_UpdateTime != value)
				{
					m_UpdateTime = value;
					
					if(null != UpdateTimer)
					{
						// When the timer fires at the given KST time it sends the daily reset
						// request through _DailyReset_MarketPurchaseCount.
						UpdateTimer.SetUpdateTimer(m_UpdateTime, _DailyReset_MarketPurchaseCount, eStandardTime.Kst);
					}
				}
			}
		}
		
		
		/// <summary>
		/// 일일 구매 및 등록 가능 회수 초기화
		/// </summary>
		private void _DailyReset_MarketPurchaseCount()
		{
			RsTask.Get.Request(RsRequest._DailyReset_MarketPurchaseCount());
		}
		
		/// <summary>
		/// 오늘 구매 리스트를 갯수를 셋팅한다.
		/// </summary>
		public void SetTodayMarketPurchaseCount(int RemainPurchaseCnt, bool IsSetUpdateTime = false)
		{
			// 하루 리셋 횟수를 셋팅
			TodayRemainPurchaseCount = Math.Min(RemainPurchaseCnt, RsServerConstants.Get.MARKET_USE_LIMIT);
			
			// Temp : ValrinorLobby에서 Server Data를 내려줄 수 없기 때문에 셋팅하는 Data
			TodayMarketPurchaseCount = System.Math.Max(0, RsServerConstants.Get.MARKET_USE_LIMIT - TodayMarketPurchaseCount);
			
			// 일일 리셋을 체크 TodayRemainPurchaseCount
			IsPossiblePurchase = (TodayRemainPurchaseCount > 0);
			
			// 구매 물건의 세부 상세내역에 Update 시킨다.
			CDMarketSearchDetail.Get.SetPurchaseInfo();
			
			// Only callers that pass true schedule the next KST daily reset.
			if(IsSetUpdateTime == true)
			{
				UpdateTime = RsUtil.GetNextDailyResetTime(eStandardTime.Kst);
			}
		}
		
		/// <summary>
		/// Zinny인 경우의 MyData셋팅
		/// </summary>
		public void SetByDB(RsDBMarket dbMarket)
		{
			// Sign Up SlotList
			SetMyMarketInfo(dbMarket);
			
			// Slot Market Expand
			SetMyMarketSlotInfo(dbMarket.MarketExpandId);	
		}
		/// <summary>
		/// When sales is given, the list object itself is replaced, so the caller's list is shared
		/// from then on; when sales is null the existing list is just emptied.
		/// </summary>
		public void SetValrinorMySales(List<UserMarketSale> sales)
		{
			ValrinorMySales.Clear();
				
			if(sales != null)
			{
				ValrinorMySales = sales;
			}
		}
		
		/// <summary>
		/// 판매 완료한 정보가 존재하는가?
		/// </summary>
		public bool IsExistAlreadySellSale
		{
			get
			{
				if(ValrinorMySales != null)
				{
					for(int i = 0 ; i < ValrinorMySales.Count ; i++)
					{
						UserMarketSale sale = ValrinorMySales[i];
						// State 2 is treated as the sold state here, matching
						// IsAlreadySellMarketItem.
						if(2 == sale.state)
						{
							return true;
						}
					}
				}
				
				return false;
			}
		}
        public void AddValrinorMarketSale(UserMarketSale sale)
        {
            ValrinorMySales.Add(sale);
        }
		/// <summary>
		/// Only the first sale with a matching saleId is removed; returns false when none matches.
		/// </summary>
		public bool RemoveValrinorMarketSale(string saleId)
		{
			UserMarketSale sale = null;
			for(int i = 0 ; i < ValrinorMySales.Count ; i++)
			{
				UserMarketSale UserSale = ValrinorMySales[i];
				if(UserSale.saleId == saleId)
				{
					sale = UserSale;
					break;
				}
			}
			if(sale != null)
			{
				ValrinorMySales.Remove(sale);
				return true;
			}
			return false;
		}
		/// <summary>
		/// 마켓에 등록한 리스트를 셋팅한다.
		/// </summary>
		public void SetMyMarketInfo(RsDBMarket dbMarket)
		{
			// The dictionary is rebuilt from scratch, because AddMarketItem throws on a UniqueKey
			// that is already present.
			m_MyMarketProducts.Clear();
			foreach(KeyValuePair<long, RsDBMarketItem> iter in dbMarket.GetMyMarketProducts())
			{
				AddMarketItem(iter.Value);
			}
		}
		
		/// <summary>
		/// 현재 마켓 상태를 셋팅한다.
		/// </summary>
		public void SetMyMarketSlotInfo(int CurrentMarketExpandId)
		{
			// 기존 EZGUI Data에 대한 셋팅을 한다.
			this.CurrentMarketExpandId = CurrentMarketExpandId;
			
			// Expand ids are consecutive, so the next step is always the current id plus one and
			// is capped by MarketExpandMaxId.
			NextMarketExpandId = CurrentMarketExpandId + 1;
			IsPossibleAddSlot = (NextMarketExpandId <= RsNetGameData.Get.MarketExpandMaxId) ? true : false;
			CurrentMarketExpandData = DBC_MarketExpandData.GetData(CurrentMarketExpandId, true);
			// If table data is missing, the method returns early and SignUpMaxSlotCount keeps its
			// old value; the same happens when the next step's data is missing.
			if(null == CurrentMarketExpandData)
				return ;
			if(true == IsPossibleAddSlot)
			{
				NextMarketExpandData = DBC_MarketExpandData.GetData(NextMarketExpandId, true);
				if(null == NextMarketExpandData)
					return ;
			}
			
			// 최대 갯수를 셋팅한다.
			SignUpMaxSlotCount = CurrentMarketExpandData.MaxCnt;
		}
		/// <summary>
		/// 프로필정보들을 셋팅
		/// </summary>
		/// <param name="salesProfileInfo">Dictionary<string, UserBriefProfile></param>
		public void SetMarketBuyerProfileInfo(Dictionary<string, UserBriefProfile> salesProfileInfo)
		{
			// The caller's dictionary is stored by reference, and later AddSellerInfo calls change
			// it as well. A null argument turns off seller lookups.
			this.salesProfileInfo = salesProfileInfo;
		}
		public void AddSellerInfo(string buyerId, string NickName, string ProfileUrl)
		{
			if(salesProfileInfo != null)
			{
				if(salesProfileInfo.ContainsKey(buyerId) == true)
				{
					// An existing entry is updated in place, so every holder of that profile
					// object sees the new nickname and url.
					salesProfileInfo[buyerId].nickname = NickName;
					salesProfileInfo[buyerId].profileUrl = ProfileUrl;
				}
				else
				{
					UserBriefProfile BriefProfile = new UserBriefProfile();
					BriefProfile.nickname = NickName;
					BriefProfile.profileUrl = ProfileUrl;
					
					salesProfileInfo.Add(buyerId, BriefProfile);
				}
			}
		}
		
		
		/// <summary>
		/// id에 대한 별명
		/// </summary>
		/// <param name="buyerId">string</param>
		/// <returns>string</returns>
		public string GetSellerNickName(string buyerId)
		{
			if(salesProfileInfo != null)
			{
				if(!string.IsNullOrEmpty(buyerId))
				{
					if(salesProfileInfo.ContainsKey(buyerId) == true)
					{
						return salesProfileInfo[buyerId].nickname;
					}
				}
			}
			// An empty string is returned for a null or empty id, an unknown id, or a missing
			// dictionary.
			return string.Empty;
		}
		
		/// <summary>
		/// id에 대한 ProfileUrl
		/// </summary>
		/// <param name="buyerId">string</param>
		/// <returns>string</returns>
		public string GetSellerProfileUrl(string buyerId)
		{
			if(salesProfileInfo != null)
			{
				if(!string.IsNullOrEmpty(buyerId) && salesProfileInfo.ContainsKey(buyerId) == true)
				{
					return salesProfileInfo[buyerId].profileUrl;
				}
			}
			return string.Empty;
		}
		
		/// <summary>
		/// Zinny의 침판 판매 물품리스트
		/// </summary>
		public List<UserMarketSale> GetValrinorMySales()
		{
			return ValrinorMySales;
		}
		
		/// <summary>
		/// 현재 마켓 판매 물품 리스트를 얻는다.
		/// </summary>
		public Dictionary<long, CDMarketItem> GetMyMarketProducts()
		{
			return m_MyMarketProducts;
		}
		
		/// <summary>
		/// 현재 남은 슬롯
		/// </summary>
		public int GetEmptyMyMarketSlot()
		{
			if(RsNetwork.Kind == eRsNetworkKind.Valrinor)
			{
				// Clamped at zero so that, when the slot count shrinks below the listed count, the
				// result is 0 rather than negative.
				return Math.Max(SignUpMaxSlotCount - (ValrinorMySales != null ? ValrinorMySales.Count : 0), 0);
			}
			
			return Math.Max(SignUpMaxSlotCount - (m_MyMarketProducts != null ? m_MyMarketProducts.Count : 0), 0);
		}
		
		/// <summary>
		/// 마켓에 아이템 추가
		/// </summary>
		public CDMarketItem AddMarketItem(RsDBMarketItem dbMarketItem)
		{
			CDMarketItem MarketItem = new CDMarketItem(dbMarketItem);
			// Dictionary.Add throws if an item with this UniqueKey is already registered.
			m_MyMarketProducts.Add(dbMarketItem.UniqueKey, MarketItem);
			return MarketItem;
		}
		
		/// <summary>
		/// 마켓의 기존 판매 아이템을 삭제한다.
		/// </summary>
		public bool RemoveMarketItem(long Uniquekey)
		{
			if(m_MyMarketProducts.ContainsKey(Uniquekey) == true)
			{
				m_MyMarketProducts.Remove(Uniquekey);
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// 구매 완료후 구매 상태로 변경
		/// </summary>
		public bool PurchaseMarketItem(long Uniquekey)
		{
			if(m_MyMarketProducts.ContainsKey(Uniquekey) == true)
			{
				// The entry stays in the dictionary and is only marked sold, so it still takes up
				// a slot until RemoveMarketItem is called.
				m_MyMarketProducts[Uniquekey].MarketSlotState = eMarketSlotState.IsAlreadySell;
				return true;
			}
			return false;
		}

		/// <summary>
		/// 오늘 구매 리스트를 갯수를 셋팅한다.
		/// </summary>
		public void SetMarketInfo(int MarketExpandId)
		{
			// 기존 EZGUI Data에 대한 셋팅을 한다.
			this.CurrentMarketExpandId = MarketExpandId;
			
			// Market Data
			DBC_MarketExpandData MarketExpandData = DBC_MarketExpandData.GetData(CurrentMarketExpandId, true);
			
			// 최대 갯수를 셋팅한다.
			if(MarketExpandData != null)
			{
				// Unlike SetMyMarketSlotInfo, this leaves the next-expand fields untouched and
				// keeps the old max count when no data is found.
				SignUpMaxSlotCount = MarketExpandData.MaxCnt;
			}
		}

		/// <summary>
		/// 검색시 검색 결과에 따른 Message처리
		/// </summary>
		public void SetSearchInfo(CDMarketSearch.eSearchInfoState SearchInfoState)
		{
			switch(SearchInfoState)
			{
			case CDMarketSearch.eSearchInfoState.SearchReady:
				IsShowSearchInfo = true;
				IsSearchResult = true;
				SeachInfoMessage = RsString.Get(ZenteDex.GameData.Ref_GameString.Market_BuyList_Keyword);
				break;
				
			case CDMarketSearch.eSearchInfoState.SearchSuccess:
				// On success only the info panel is hidden; IsSearchResult and the message keep
				// their previous values.
				IsShowSearchInfo = false;
				break;
				
			case CDMarketSearch.eSearchInfoState.SearchFail:
				IsShowSearchInfo = true;
				IsSearchResult = false;
				SeachInfoMessage = RsString.Get(ZenteDex.GameData.Ref_GameString.Market_BuyList_Noname);
				break;
			}
		}
		
		/// <summary>
		/// 판매 완료한 정보가 존재하는가?
		/// </summary>
		public bool IsAlreadySellMarketItem()
		{
			if(RsNetwork.Kind == eRsNetworkKind.Valrinor)
			{
				// Unlike IsExistAlreadySellSale, this does not check ValrinorMySales for null.
				for(int i = 0 ; i < ValrinorMySales.Count ; i++)
				{
					UserMarketSale sale = ValrinorMySales[i];
					if(2 == sale.state)
					{
						return true;
					}
				}
				return false;
			}
			
			foreach(var Market in GetMyMarketProducts())
			{
				if(eMarketSlotState.IsAlreadySell == Market.Value.MarketSlotState)
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// 마켓 상태에 따른 Ani처리
		/// </summary>
		public void CheckChangeAnimObject(RsPlacementObject PlacementObject = null)
		{
			// With no object passed in, the first furniture whose field action opens the Market UI
			// is used; if none is found, nothing is animated or shown in a balloon.
			if(null == PlacementObject)
			{
				MarketObject = null;
				
				// 마켓일경우 지정된 특정 Object 정보를 얻는다.
				for(int i = 0 ; i < ObjectManager.instance.furnitures.Count ; i++)
				{
					RsPlacementObject _PlacementObject = ObjectManager.instance.furnitures[i];
					RsFieldActionCtrl _FieldActionCtrl = _PlacementObject.GetComponentInChildren<RsFieldActionCtrl>();
					if(_FieldActionCtrl != null)
					{
						// 액션 타입이 UI인 것만 찾고 타입이 Market인 것만 찾는다.
						if(_FieldActionCtrl.ActionType == RsFieldActionCtrl.eActionType.UI_BeginMode)
						{
							if(_FieldActionCtrl.UIMode == eRsUIMode.Market.ToString())
							{
								MarketObject = _PlacementObject;
								break;
							}
						}
					}
				}

				if(null == MarketObject)
				{
					return ;
				}
			}
			else
			{
				MarketObject = PlacementObject;
			}
			
			// 마켓 Active된 것만 처리
			RsFieldActionCtrl MarketFieldActionCtrl = MarketObject.GetComponentInChildren<RsFieldActionCtrl>();
			if(MarketFieldActionCtrl != null)
			{
				// 액션 타입이 UI인 것만 찾고 타입이 Market인 것만 찾는다.
				if(MarketFieldActionCtrl.ActionType == RsFieldActionCtrl.eActionType.UI_BeginMode)
				{
					if(MarketFieldActionCtrl.UIMode == eRsUIMode.Market.ToString())
					{
						// 구매할 것이 없으면 IsSell, 판매한 것 이외에 모든 것이 존재하지 않는 경우를 찾는다.
						if(ObjectManager.instance.isFriendHome == false && CDMarket.Get.IsAlreadySellMarketItem() == true)
						{
							MarketObject.SetAniState(Ref_AnimationLists.so_state02_stand01, RsSkelAnimControl.ePlayType.AutoSetting);
						}
						else
						{
							MarketObject.SetAniState(Ref_AnimationLists.so_state01_stand01, RsSkelAnimControl.ePlayType.AutoSetting);
						}
					}
					else
					{
						return;
					}
				}
				else
				{
					return;
				}
			}
			else
			{
				return;
			}
			
			// Valrinor shows a single market balloon; Client rebuilds the sale and sold balloons
			// itself.
			if( RsNetwork.Kind == eRsNetworkKind.Valrinor )
			{
				if( RsUIPanelFieldBalloon.Get != null )
				{
					RsUIPanelFieldBalloon.Get.AddMarketBalloon(MarketObject, false, ObjectManager.instance.isFriendHome);
				}
			}
			else if( RsNetwork.Kind == eRsNetworkKind.Client )
			{
				// 이전 말풍선 제거
				RsUIPanelFieldBalloon.Get.RemoveBalloon(Ref_BalloonIconType.MARKETSALE);
				RsUIPanelFieldBalloon.Get.RemoveBalloon(Ref_BalloonIconType.MARKETSOLD);

				// In a friend's home the sale balloon appears when any of the friend's items is
				// still on sale; at home the sold balloon appears when any of the player's own
				// items has sold.
				if(ObjectManager.instance.isFriendHome == true)
				{
					foreach(var Market in RsGlobalUserMgr.Get.FriendData.Market.GetMyMarketProducts())
					{
						if(eMarketSlotState.Normal == Market.Value.MarketSlotState)
						{
							RsUIPanelFieldBalloon.Get.AddDefaultBalloon(Ref_BalloonIconType.MARKETSALE, MarketObject, false);
							break;
						}
					}
				}
				else
				{
					foreach(var Market in CDMarket.Get.GetMyMarketProducts())
					{
						if(eMarketSlotState.IsAlreadySell == Market.Value.MarketSlotState)
						{
							RsUIPanelFieldBalloon.Get.AddDefaultBalloon(Ref_BalloonIconType.MARKETSOLD, MarketObject, false);
							break;
						}
					}
				}
			}
		}
	}

} // ZenteDex
