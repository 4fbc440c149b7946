using UnityEngine;
using System;

// For Network
#region Network
using ZenteDex.Network;
#endregion

namespace ZenteDex.GameContext
{
	/// 판매등록중인 아이템(Widget Object)에 대한 Context를 관리하는 Class
	public class CDMarketItem
	{
		// Member Varialbes--
		/// <summary>
		/// Registration 한 Player 아이디
		/// </summary>
		public string UserID;
		
		/// <summary>
		/// Unique key to differ item(10001로 요청하면 서버에서 DB Update시 발생하는 Key)
		/// </summary>
		public long UniqueKey;
		
		/// <summary>
		/// Market 슬롯 상태(Market전용 Enum)
		/// </summary>
		public eMarketSlotState MarketSlotState;
		/// <summary>
		/// 아이템 ID
		/// </summary>
		public int ItemId;
		
		/// <summary>
		/// 아이템 갯수
		/// </summary>
		public int ItemCount;
		
		/// <summary>
		/// 보상 단가
		/// </summary>
		public int RewardUnitValue;
		
		// For Network--
		/// <summary>
		/// Registration 한 시간
		/// </summary>
		public DateTime SignUpTime = new DateTime();
		
		
		/// <summary>
		/// 판매 완료 처리가 된 사용자 profileUrl(현재 Client에서 할 수 있는 방법이 없음)
		/// </summary>
		public string PurchaseUserProfileUrl;
		
		/// <summary>
		/// 판매 완료 처리가 된 사용자 닉네임(현재 Client에서 할 수 있는 방법이 없음)
		/// </summary>
		public string PurchaseUserNickName;
		
		// For Material Color Change--
		/// <summary>
		/// Skin A Color
		/// </summary>
		public int SkinColorIdA;
		
		/// <summary>
		/// Skin B Color
		/// </summary>
		public int SkinColorIdB;
		
		// Constructor--
		/// <summary>
		/// Constructor
		/// </summary>
		public CDMarketItem(RsDBMarketItem dbMarketItem)
		{
			// Maps a server market record into the client view model; only the Normal and
			// IsAlreadySell states are mapped.
			Init(dbMarketItem.UserID,
				dbMarketItem.UniqueKey,
				dbMarketItem.MarketItemState,
				dbMarketItem.ItemId,
				dbMarketItem.ItemCount,
				dbMarketItem.RewardUnitValue,
				dbMarketItem.SignUpTime,
				dbMarketItem.SkinColorIdA,
				dbMarketItem.SkinColorIdB,
				dbMarketItem.PurchaseUserProfileUrl,
				dbMarketItem.PurchaseUserNickName
			);
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		public CDMarketItem(string UserID,
			long UniqueKey,
			// 마켓전용 Key(RsDBServerDefine.MARKET_STATE_NORMAL(판매중), RsDBServerDefine.MARKET_STATE_SOLD(판매완료)
			eMarketItemState MarketItemState,
			int    ItemId,
			int    ItemCount,
			// 확장에 대한 보상
			int    RewardUnitValue,
			DateTime SignUpTime,
			int    SkinColorIdA,
			int    SkinColorIdB,
			string PurchaseUserProfileUrl,
			string PurchaseUserNickName
		)
		{
			Init(UserID,
				UniqueKey,
				MarketItemState,
				ItemId,
				ItemCount,
				RewardUnitValue,
				SignUpTime,
				SkinColorIdA,
				SkinColorIdB,
				PurchaseUserProfileUrl,
				PurchaseUserNickName
			);
		}

		// Properties--
		/// <summary>
		/// 보상 전체 가치
		/// </summary>
		public int RewardAllValue
		{
			get
			{
				// Integer multiplication with no overflow check; e.g. a unit value of 300 times a
				// count of 5 gives 1500.
				return (RewardUnitValue * ItemCount);
			}
		}
		
		// Public Functions--
		/// <summary>
		/// 초기화
		/// </summary>
		public void Init(string UserID,
			long UniqueKey,
			// 마켓전용 Key(RsDBServerDefine.MARKET_STATE_NORMAL(판매중), RsDBServerDefine.MARKET_STATE_SOLD(판매완료)
			eMarketItemState MarketItemState,
			int    ItemId,
			int    ItemCount,
			// 확장에 대한 보상
			int    RewardUnitValue,
			DateTime SignUpTime,
			int    SkinColorIdA,
			int    SkinColorIdB,
			string PurchaseUserProfileUrl,
			string PurchaseUserNickName
		)
		{
			// 마켓전용 뷰 처리
			if(MarketItemState == eMarketItemState.Normal)
			{
				MarketSlotState = eMarketSlotState.Normal;
			}
			else if(MarketItemState == eMarketItemState.IsAlreadySell)
			{
				MarketSlotState = eMarketSlotState.IsAlreadySell;
			}
			
			this.UserID = UserID;
			this.UniqueKey = UniqueKey;
			this.ItemId = ItemId;
			this.ItemCount = ItemCount;
			this.RewardUnitValue = RewardUnitValue;
			this.SignUpTime = SignUpTime;
			this.SkinColorIdA = SkinColorIdA;
			this.SkinColorIdB = SkinColorIdB;
			this.PurchaseUserProfileUrl = PurchaseUserProfileUrl;
			this.PurchaseUserNickName = PurchaseUserNickName;
		}
	}
} // ZenteDex
