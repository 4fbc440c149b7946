/*
 * Tracks NPC shop purchase times and keeps them in step with server-side etc data.
 * SetShopNpcByEtcData loads the stored dictionary into PrevShopNpcGoods. SetShopNpc compares a
 * fresh item list with it; on the first changed or unknown shop it saves the list, turns on the
 * refresh flag and marks new goods as stocked. IsNewShopNpc reports new goods when the refresh
 * flag is set or a shop's buy time plus stock time has passed. SetShopNpcBuyTime and
 * SetShopNpcForce change memory only and set IsSetEtcData, and CheckShopNpcSetEtcData then sends
 * that state.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.Network;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
	public class ShopNpcEtcInfo //서버 저장 샵 데이터
	{
		//서버 갱신 여부
		public bool IsRefreshInfo = false; //true : 모든 shopId 신규 상품 처리

		//서버 갱신 값 저장 성공 여부
		public bool IsSetEtcData = false;

		//최근 구매 이력
		public Dictionary<int, long> PrevShopNpcGoods = new Dictionary<int, long>(); //key : shopId, value : PrevBuyTime

		//신규 상품 여부
		public Dictionary<int, bool> NewShopNpcGoods = new Dictionary<int, bool>(); //key : shopId, value : 갱신 이벤트 재생 여부

		//ctor
		public ShopNpcEtcInfo()
		{

		}

		public void SetShopNpcByEtcData(Dictionary<string, string> ShopItemsDic)
		{
			// Reset before parsing, so a missing or unparsable value leaves the flag false.
			IsRefreshInfo = false;

			if (ShopItemsDic != null && ShopItemsDic.ContainsKey("IsRefreshInfo"))
			{
				int IsRefreshInfo_Int = 0;
				if (int.TryParse(ShopItemsDic["IsRefreshInfo"], out IsRefreshInfo_Int))
				{
					// Only the value 1 turns the flag on; any other number leaves it off.
					IsRefreshInfo = IsRefreshInfo_Int == 1 ? true : false;
				}
			}

			if (ShopItemsDic != null && ShopItemsDic.ContainsKey("ShopId") && ShopItemsDic.ContainsKey("PrevTime"))
			{
				// Both lists are split on '|' and matched by index. Example: "101|102" with
				// "5000|0" gives {101: 5000, 102: 0}.
				var ShopIdList = RsUtil.GetSplitListByString(ShopItemsDic["ShopId"], '|');
				var PrevTimeList = RsUtil.GetSplitListByString(ShopItemsDic["PrevTime"], '|');

				if (ShopIdList.Count == PrevTimeList.Count)
				{
					// Old history is cleared only when the two lists have the same length. On a
					// length mismatch nothing is loaded and the earlier history stays.
					int TryParseShopId = 0;
					long TryParsePrevBuyTime = 0;

					//이전 PrevTime 리셋
					PrevShopNpcGoods.Clear();

					for (int i = 0; i < ShopIdList.Count; i++)
					{
						if (int.TryParse(ShopIdList[i], out TryParseShopId))
						{
							if (long.TryParse(PrevTimeList[i], out TryParsePrevBuyTime))
							{
								// Pairs that fail to parse are skipped. Dictionary.Add throws if a
								// shop id appears twice in the list.
								PrevShopNpcGoods.Add(TryParseShopId, TryParsePrevBuyTime);
							}
						}
					}
				}
			}
			else if (ShopItemsDic != null) //이전 버전 지원 체크
			{
				int TryParseShopId = 0;
				long TryParsePrevBuyTime = 0;

				//이전 PrevTime 리셋
				PrevShopNpcGoods.Clear();

				// This older layout uses each shop id as a key with its time as the value, which
				// is the layout SetNpcGoodsInfos writes. The "IsRefreshInfo" key fails int parsing
				// and is skipped.
				foreach (var KeyValue in ShopItemsDic)
				{
					if (int.TryParse(KeyValue.Key, out TryParseShopId))
					{
						if (long.TryParse(KeyValue.Value, out TryParsePrevBuyTime))
						{
							PrevShopNpcGoods.Add(TryParseShopId, TryParsePrevBuyTime);
						}
					}
				}
			}
		}

		public void CheckShopNpcSetEtcData()
		{	
			// Sends the state only when an edit is waiting, then clears the flag so the next call
			// does nothing.
			if (IsSetEtcData)
			{
				SetNpcGoodsInfos(PrevShopNpcGoods);

				IsSetEtcData = false;
			}
		}

		public void SetNpcGoodsInfos(Dictionary<int, long> shopNpcInfos)
		{
			if (shopNpcInfos != null)
			{
				//최근 갱신 상점 목록 서버 저장
				var ShopNpcDic = new Dictionary<string, string>();
				// Writes the refresh flag next to the shopId→time pairs, so the whole state goes
				// out in one request.
				ShopNpcDic.Add("IsRefreshInfo", IsRefreshInfo ? "1" : "0");
				foreach (var kvp in shopNpcInfos)
				{
					ShopNpcDic.Add(kvp.Key.ToString(), kvp.Value.ToString());
				}

				RsNetworkEtcData.Get.RequestReplaceEtcDatas(eEtcDataType.ShopNpcItems, ShopNpcDic, null);
			}
		}

		public void SetShopNpc(List<UserNpcShopItem> userNpcShopItemList)
		{
			if (userNpcShopItemList == null)
				return;

			// If a shop id appears more than once, only its first entry is kept.
			Dictionary<int, long> TempShopNpcGoods = new Dictionary<int, long>();
			for (int i = 0; i < userNpcShopItemList.Count; i++)
			{
				var userNpcShopItem = userNpcShopItemList[i];
				if (userNpcShopItem == null)
					continue;

				if (!TempShopNpcGoods.ContainsKey(userNpcShopItem.shopId))
				{
					TempShopNpcGoods.Add(userNpcShopItem.shopId, userNpcShopItem.prevBuyTime);
				}
			}

			//변경됐는지 확인
			foreach (var kvp in TempShopNpcGoods)
			{
				// Only shops in the new list are checked, so a shop that has dropped out triggers
				// nothing. A changed time or an unknown shop saves the list once and then stops
				// the loop.
				if (PrevShopNpcGoods.ContainsKey(kvp.Key))
				{
					if (PrevShopNpcGoods[kvp.Key] != kvp.Value)
					{
						//서버 저장
						SetNpcGoodsInfos(TempShopNpcGoods);

						AddNewRefresh();

						CDShopNpc.Get.IsNewGoodsStocked = true;
						break;
					}
				}
				else
				{
					//서버 저장
					SetNpcGoodsInfos(TempShopNpcGoods);

					AddNewRefresh();

					CDShopNpc.Get.IsNewGoodsStocked = true;
					break;
				}
			}

			// The new list replaces the history whether or not a change was found.
			PrevShopNpcGoods = TempShopNpcGoods;
		}

		public bool IsNewShopNpc()
		{
			if (IsRefreshInfo)
			{
				//모두 갱신 처리
				return true;
			}

			// A flagged refresh returns true at once and skips the stock-time check.
			System.DateTime buyDateTime = new System.DateTime();
			System.TimeSpan diffTime = new System.TimeSpan();

			List<UserNpcShopItem> tempUserNpcShopItemList = new List<UserNpcShopItem>();

			foreach (var kvp in PrevShopNpcGoods)
			{
				var userNpcShopItem = new UserNpcShopItem();
				userNpcShopItem.shopId = kvp.Key;
				userNpcShopItem.prevBuyTime = kvp.Value;
				tempUserNpcShopItemList.Add(userNpcShopItem);

				// A time of 0 means there is no pending purchase, as set by StockEndGoods or
				// SetShopNpcForce, so the shop is skipped.
				if (kvp.Value != 0)
				{
					var shopGoodsData = DBC_ShopGoods.GetData(kvp.Key, false);
					if (shopGoodsData != null)
					{
						buyDateTime = RsUtil.UnixTimeStampToDateTime(kvp.Value);
						// The due time is the buy time plus StockTime seconds. Example: bought at
						// 1000 with StockTime 3600 gives 4600; at a server time of 4700 the
						// difference is -100, so the shop is new.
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
			if (NewShopNpcGoods.Count > 0)
			{
				// NewShopNpcGoods is never cleared in this method. Once it holds an entry, this
				// keeps returning true until ClearShopNpcEtc runs.
				return true;
			}
			else
			{
				// With no new goods, the rebuilt list and the server time go to CDShopNpc.
				CDShopNpc.Get.SetShopNpcGoods(tempUserNpcShopItemList, RsNetwork.PacketRecvServerTime);
				return false;
			}
		}

		public void StockEndGoods(int shopId)
		{
			//재고 끝난 상품의 구매 이력 삭제 처리
			if (PrevShopNpcGoods.ContainsKey(shopId))
			{
				// Keeps the key but sets its time to 0, so IsNewShopNpc skips the shop.
				PrevShopNpcGoods[shopId] = 0;
			}
		}

		public void AddNewShopNpc(int shopId)
		{
			if (!NewShopNpcGoods.ContainsKey(shopId))
			{
				NewShopNpcGoods.Add(shopId, false);
			}
		}

		public void AddNewRefresh()
		{
			IsRefreshInfo = true;

			// Sends only the flag key, not the purchase history.
			RsNetworkEtcData.Get.RequestSetEtcData(eEtcDataType.ShopNpcItems, "IsRefreshInfo", "1", null);
		}

		public void SetShopNpcBuyTime(int prevShopId, int ShopId, long buyTime)
		{
			//서버 저장
			//이전 데이터 : PrevShopNpcGoods - prevShopId : buyTime
			//변경 후 갱신 : PrevShopNpcGoods - ShopId : buyTime

			if (PrevShopNpcGoods.ContainsKey(prevShopId))
			{
				// Moves the buy time from the old shop id to the new one. If both ids are the
				// same, the entry is removed and then added back.
				PrevShopNpcGoods.Remove(prevShopId);
			}

			if (PrevShopNpcGoods.ContainsKey(ShopId))
			{
				PrevShopNpcGoods[ShopId] = buyTime;
			}
			else
			{
				PrevShopNpcGoods.Add(ShopId, buyTime);
			}

			// The server save is deferred until CheckShopNpcSetEtcData.
			IsSetEtcData = true;
		}

		public void SetShopNpcForce(int ShopId)
		{
			//서버 저장
			//Force 갱신 : PrevShopNpcGoods - ShopId : 0

			if (PrevShopNpcGoods.ContainsKey(ShopId))
			{
				// Only an existing entry is set to zero, but the save is flagged either way.
				PrevShopNpcGoods[ShopId] = 0;
			}

			IsSetEtcData = true;
		}

		public void ClearShopNpcEtc()
		{
			// Clears both the new-goods set and the refresh flag, and sends a 0 for the flag to
			// the server.
			NewShopNpcGoods.Clear();

			IsRefreshInfo = false;

			RsNetworkEtcData.Get.RequestSetEtcData(eEtcDataType.ShopNpcItems, "IsRefreshInfo", "0", null);
		}
	}
}
