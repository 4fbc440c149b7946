/*
 * Keeps the same NPC shop tracking as the server-backed version, but in memory only and keyed by
 * the current RsNetwork user id. Each account therefore has its own purchase times, new-goods set
 * and refresh flag. Every method looks up the user id at call time, so results follow whichever
 * user is signed in. Unlike the server version, SetShopNpc replaces the history without looking
 * for changes and makes no network calls.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.Network;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
	public class ShopNpcLocalInfo //로컬 저장 샵 데이터
	{
		//최근 구매 이력
		public Dictionary<string, Dictionary<int, long>> PrevShopNpcGoods = new Dictionary<string, Dictionary<int, long>>(); //key : userId, key : shopId, value : PrevBuyTime

		//신규 상품 여부
		public Dictionary<string, Dictionary<int, bool>> NewShopNpcGoods = new Dictionary<string, Dictionary<int, bool>>(); //key : userId, key : shopId, value : 갱신 이벤트 재생 여부

		//서버 갱신 여부
		public Dictionary<string, bool> IsRefreshInfo = new Dictionary<string, bool>(); //key : userId, true : 모든 shopId 신규 상품 처리

		//ctor
		public ShopNpcLocalInfo()
		{

		}

		public void SetShopNpc(List<UserNpcShopItem> userNpcShopItemList)
		{
			var userId = RsNetwork.Get.UserID;

			// The user gets an empty history the first time; after that the old one is cleared
			// before refilling.
			if (!PrevShopNpcGoods.ContainsKey(userId))
			{
				PrevShopNpcGoods.Add(userId, new Dictionary<int, long>());
			}
			else
			{
				PrevShopNpcGoods[userId].Clear();
			}
		
			for (int i = 0; i < userNpcShopItemList.Count; i++)
			{
				var userNpcShopItem = userNpcShopItemList[i];

				// If a shop id appears more than once, only its first entry is kept.
				if (!PrevShopNpcGoods[userId].ContainsKey(userNpcShopItem.shopId))
				{
					PrevShopNpcGoods[userId].Add(userNpcShopItem.shopId, userNpcShopItem.prevBuyTime);
				}
			}
		}

		public bool IsNewShopNpc()
		{
			var userId = RsNetwork.Get.UserID;

			// Only the presence of the key matters, not its value. AddNewRefresh only writes true,
			// and ClearShopNpcLocal removes the key.
			if (IsRefreshInfo.ContainsKey(userId))
			{
				//모두 갱신 처리
				return true;
			}

			if (PrevShopNpcGoods.ContainsKey(userId))
			{
				System.DateTime buyDateTime = new System.DateTime();
				System.TimeSpan diffTime = new System.TimeSpan();

				List<UserNpcShopItem> tempUserNpcShopItemList = new List<UserNpcShopItem>();

				foreach (var kvp in PrevShopNpcGoods[userId])
				{
					var userNpcShopItem = new UserNpcShopItem();
					userNpcShopItem.shopId = kvp.Key;
					userNpcShopItem.prevBuyTime = kvp.Value;
					tempUserNpcShopItemList.Add(userNpcShopItem);

					// A time of 0 means there is no pending purchase, so the shop is skipped.
					if (kvp.Value != 0)
					{
						var shopGoodsData = DBC_ShopGoods.GetData(kvp.Key, true);
						if (shopGoodsData != null)
						{
							buyDateTime = RsUtil.UnixTimeStampToDateTime(kvp.Value);
							// The due time is the buy time plus StockTime seconds. When that is at
							// or before the server time, the shop is added as new.
							buyDateTime = buyDateTime + new System.TimeSpan(0, 0, shopGoodsData.StockTime);

							diffTime = buyDateTime - RsNetwork.PacketRecvServerTime;

							if (diffTime.TotalSeconds <= 0)
							{
								AddNewShopNpc(kvp.Key);
							}
						}
					}
				}

				//남은 상품 재고 시간 갱신
				if (NewShopNpcGoods.ContainsKey(userId) && NewShopNpcGoods[userId].Count > 0)
				{
					// New goods for this user return true. Otherwise the rebuilt list is handed to
					// CDShopNpc.
					return true;
				}
				else
				{
					CDShopNpc.Get.SetShopNpcGoods(tempUserNpcShopItemList, RsNetwork.PacketRecvServerTime);
				}
			}

			// Also returned when the user has no history at all.
			return false;
		}

		public void AddNewShopNpc(int shopId)
		{
			var userId = RsNetwork.Get.UserID;

			if (!NewShopNpcGoods.ContainsKey(userId))
			{
				NewShopNpcGoods.Add(userId, new Dictionary<int, bool>());
			}

			// Each shop is added once per user, starting as false.
			if (!NewShopNpcGoods[userId].ContainsKey(shopId))
			{
				NewShopNpcGoods[userId].Add(shopId, false);
			}
		}
		
		public void SetShopNpcBuyTime(int prevShopId, int ShopId, long buyTime)
		{
			//로컬 저장
			//이전 데이터 : PrevShopNpcGoods - prevShopId : buyTime
			//변경 후 갱신 : PrevShopNpcGoods - ShopId : buyTime
			var userId = RsNetwork.Get.UserID;
			// Does nothing when the user has no history dictionary yet.
			if (PrevShopNpcGoods.ContainsKey(userId))
			{
				if (PrevShopNpcGoods[userId].ContainsKey(prevShopId))
				{
					PrevShopNpcGoods[userId].Remove(prevShopId);
				}

				if (PrevShopNpcGoods[userId].ContainsKey(ShopId))
				{
					PrevShopNpcGoods[userId][ShopId] = buyTime;
				}
				else
				{
					PrevShopNpcGoods[userId].Add(ShopId, buyTime);
				}
			}
		}

		public void SetShopNpcForce(int ShopId)
		{
			//로컬 저장
			//Force 갱신 : PrevShopNpcGoods - ShopId : 0
			var userId = RsNetwork.Get.UserID;
			// Only an existing entry is zeroed, and a missing user or shop is ignored.
			if (PrevShopNpcGoods.ContainsKey(userId) && PrevShopNpcGoods[userId].ContainsKey(ShopId))
			{
				PrevShopNpcGoods[userId][ShopId] = 0;
			}
		}

		public void AddNewRefresh()
		{
			var userId = RsNetwork.Get.UserID;
			if (IsRefreshInfo.ContainsKey(userId))
			{
				IsRefreshInfo[userId] = true;
			}
			else
			{
				IsRefreshInfo.Add(userId, true);
			}
		}

		public void ClearShopNpcLocal(bool IsRemovePrevShopNpcGoods = false)
		{
			var userId = RsNetwork.Get.UserID;

			// The purchase history is removed only when asked. The refresh flag and new-goods set
			// are always removed for the current user.
			if (IsRemovePrevShopNpcGoods)
			{
				if (PrevShopNpcGoods.ContainsKey(userId))
				{
					PrevShopNpcGoods.Remove(userId);
				}
			}

			if (IsRefreshInfo.ContainsKey(userId))
			{
				IsRefreshInfo.Remove(userId);
			}

			if (NewShopNpcGoods.ContainsKey(userId))
			{
				NewShopNpcGoods.Remove(userId);
			}
		}
	}
}
