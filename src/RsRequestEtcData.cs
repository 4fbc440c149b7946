/*
 * Runs the login-time fetch of per-user stored data: one server request for a list of data types,
 * after which each SetEtcData_ step pushes the loaded values into client-side managers. The
 * coroutine shows a wait window and keeps IsRequestEtcData_Login false until the values are
 * applied, and only then uploads the local game options. Several steps apply data only when
 * RsNetwork.Kind is Valrinor, and the two invite-count steps share one counter, so their order
 * matters.
 */
using System.Collections;
using System.Collections.Generic;
using System;

using ZenteDex.GameContext;

// Login 이외의 상황에서 EtcData 를 Request() 하는 코루틴은 이곳에 함수로 작성해 주세요.
public class RsRequestEtcData
{
	public static IEnumerator _RequestEtcData_Login()
	{
		IsRequestEtcData_Login = false;

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._Etc_All, true, false);
		List<eEtcDataType> etcList = new List<eEtcDataType>();

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			etcList.Add(eEtcDataType.FriendInvite);
			etcList.Add(eEtcDataType.FriendWakeUp);
			etcList.Add(eEtcDataType.MarketKeyword);
			etcList.Add(eEtcDataType.RequestKeyword);
			etcList.Add(eEtcDataType.ShopNewTag);
			
			etcList.Add(eEtcDataType.ShopNormalNewTagItems);
			etcList.Add(eEtcDataType.ShopCashNewTagItems);
			etcList.Add(eEtcDataType.ShopSetNewTagItems);
		}
		
		etcList.Add(eEtcDataType.ShopNpcItems);
		etcList.Add(eEtcDataType.NPCBookTagInfo);
		etcList.Add(eEtcDataType.FavoriteItem);
		etcList.Add(eEtcDataType.FavoriteCraft);

		if (0 < etcList.Count)
		{
			// Waiting here ensures the loaded data exists before the SetEtcData_ steps read it.
			yield return RsNetworkEtcData.Get.RequestGetEtcData(etcList);
		}

		SetEtcData_FriendInfo();	
		SetEtcData_WakeUpFriend();
		SetEtcData_MarketKeyword();
		SetEtcData_RequestKeyword();
		SetEtcData_ShopNewTag();
		SetEtcData_ShopNpcNewTag();

		CDMainMenu.Get.GuideBook_ShowNewBadge = false;
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._Etc_All, false, false);


		// The flag turns true before the game-option upload, so code that waits on it does not
		// also wait for that upload.
		IsRequestEtcData_Login = true;

		// Local game options are serialized to JSON and stored under the GameOption type with the
		// key "Json".
		string gameOptionJson = ZenteDex.Network.RsNetFunction.ToJson(RsGlobalLocalDBMgr.Get.GameOption, false);
		yield return RsNetworkEtcData.Get.RequestSetEtcData(eEtcDataType.GameOption, "Json", gameOptionJson);
	}

	// 친구 초대 하루 최대 횟수를 체크해서 카카오 초대 버튼을 비활성 해줘야한다.
	public static bool IsRequestEtcData_Login = false;
	
	
	/// <summary>
	/// Resets TodayInviteCount, then counts FriendInvite values that parse as dates on the server's
	/// current UTC calendar day; values that fail to parse are skipped. Counting stops at the daily
	/// maximum: three entries from today with a maximum of 2 leave 2.
	/// </summary>
	private static void SetEtcData_FriendInfo()
	{
		if (RsNetwork.Kind != eRsNetworkKind.Valrinor)
		{
			return;
		}

		DateTime dateTime = new DateTime();

		Dictionary<string, string> etcDataDic = RsNetworkEtcData.Get.GetLoadedEtcDataByType(eEtcDataType.FriendInvite);

		// 친구 초대 하루 최대 횟수 체크.
		CDFriendAdd.Get.TodayInviteCount = 0;

		if (etcDataDic != null)
		{
			foreach (var it in etcDataDic)
			{
				if (DateTime.TryParse(it.Value, out dateTime) == true)
				{
					if (RsNetwork.CalculateServerUtcNow.Year == dateTime.Year &&
						RsNetwork.CalculateServerUtcNow.Month == dateTime.Month &&
						RsNetwork.CalculateServerUtcNow.Day == dateTime.Day)
					{
						CDFriendAdd.Get.TodayInviteCount++;
					}
				}

				if(CDFriendAdd.Get.TodayInviteCount >= RsServerConstants.Get.KAKAO_INVITE_DAY_MAX)
				{
					// 최대 횟수 초과시 탭 중지.
					break;
				}
			}
		}
		else
		{
		}
	}

	/// <summary>
	/// Adds today's wake-up entries to the same counter and checks the maximum before each one, so
	/// nothing is added once invites alone have reached it; it relies on SetEtcData_FriendInfo
	/// having reset the count first.
	/// </summary>
	private static void SetEtcData_WakeUpFriend()
	{
		if (RsNetwork.Kind != eRsNetworkKind.Valrinor)
		{
			return;
		}

		DateTime dateTime = new DateTime();

		Dictionary<string, string> etcDataDic = RsNetworkEtcData.Get.GetLoadedEtcDataByType(eEtcDataType.FriendWakeUp);

		if (etcDataDic != null)
		{

			foreach (KeyValuePair<string, string> it in etcDataDic)
			{
				if(CDFriendAdd.Get.TodayInviteCount >= RsServerConstants.Get.KAKAO_INVITE_DAY_MAX)
				{
					// 최대 횟수 초과시 탭 중지.
					break;
				}

				if(DateTime.TryParse(it.Value, out dateTime) == true)
				{
					if (RsNetwork.CalculateServerUtcNow.Year == dateTime.Year &&
						RsNetwork.CalculateServerUtcNow.Month == dateTime.Month &&
						RsNetwork.CalculateServerUtcNow.Day == dateTime.Day)
					{
						CDFriendAdd.Get.TodayInviteCount++;
					}
				}
			}
		}
		else
		{
		}
	}

	/// <summary>
	/// The keywords are stored under the user's ID as one string split on '|'; when nothing is
	/// stored, the current list is left as it is.
	/// </summary>
	private static void SetEtcData_MarketKeyword()
	{
		string resultData = string.Empty;
		string userId = RsNetwork.Get.UserID;
		if (RsNetworkEtcData.Get.TryGetLoadedEtcData(eEtcDataType.MarketKeyword, userId, out resultData) == true)
		{
			CDMarket.Get.MarketKeywordList = RsUtil.GetSplitListByString(resultData, '|');
		}
		else
		{
		}
	}

	private static void SetEtcData_RequestKeyword()
	{
		string resultData = string.Empty;
		string userId = RsNetwork.Get.UserID;
		if (RsNetworkEtcData.Get.TryGetLoadedEtcData(eEtcDataType.RequestKeyword, userId, out resultData) == true)
		{
			CDRequestSelect.Get.RequestKeywordList = RsUtil.GetSplitListByString(resultData, '|');
		}
		else
		{
		}
	}

	private static void SetEtcData_ShopNewTag()
	{
		Dictionary<string, string> etcDataDicTag = RsNetworkEtcData.Get.GetLoadedEtcDataByType(eEtcDataType.ShopNewTag);
		Dictionary<string, string> etcDataDicNormal = RsNetworkEtcData.Get.GetLoadedEtcDataByType(eEtcDataType.ShopNormalNewTagItems);
		Dictionary<string, string> etcDataDicCash = RsNetworkEtcData.Get.GetLoadedEtcDataByType(eEtcDataType.ShopCashNewTagItems);
		Dictionary<string, string> etcDataDicSet = RsNetworkEtcData.Get.GetLoadedEtcDataByType(eEtcDataType.ShopSetNewTagItems);
		
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			CDShop.Get.ShopTagCheck.SetNewTagInfosByEtcData(etcDataDicTag);
			// Tab items are cleared before the three item sets are added, so earlier loads don't
			// remain; tabs 201 to 203 then receive their cash-shop goods.
			CDShop.Get.ShopTagCheck.ShopItemByTabInfos.Clear();
			CDShop.Get.ShopTagCheck.SetShopItemsByEtcData(etcDataDicNormal);
			CDShop.Get.ShopTagCheck.SetShopItemsByEtcData(etcDataDicCash);
			CDShop.Get.ShopTagCheck.SetShopItemsByEtcData(etcDataDicSet);

			CDShop.Get.ShopTagCheck.SetItemListByTab(201, RsNetGameData.Get.GetCashShopGoodsDataByTabID(201));
			CDShop.Get.ShopTagCheck.SetItemListByTab(202, RsNetGameData.Get.GetCashShopGoodsDataByTabID(202));
			CDShop.Get.ShopTagCheck.SetItemListByTab(203, RsNetGameData.Get.GetCashShopGoodsDataByTabID(203));
		}

		// These coroutines start for every network kind and are not awaited.
		RsTask.StartCoroutine(RsRequest._TagUpdate_Get_SetGoods());
		RsTask.StartCoroutine(RsRequest._Get_SeasonOffInfoGoods());
	}

	private static void SetEtcData_ShopNpcNewTag()
	{
		Dictionary<string, string> etcDataDicNPC = RsNetworkEtcData.Get.GetLoadedEtcDataByType(eEtcDataType.ShopNpcItems);
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			// NPC shop data is applied only on Valrinor; the goods-list request below runs for
			// every network kind.
			CDShopNpc.Get.ShopNpcEtcData.SetShopNpcByEtcData(etcDataDicNPC);
			CDShopNpc.Get.SetShopNpcObject(CDShopNpc.Get.LoginResDailyReset);
		}

		// 기존 상점 NPC 구매 요청
		RsTask.StartCoroutine(RsRequest._GetShopNpc_GoodsList());
	}
}
