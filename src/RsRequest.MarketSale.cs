/*
 * Sends the market's sale actions (listing an item, cancelling a listing, looking up an item's
 * listings, buying, and collecting sale gold) to one of two request styles: Valrinor request types
 * or REQ_/RES_ packets. Some actions choose the style by checking RsNetwork.Kind, and others have
 * one method for each style. Each coroutine shows the packet-wait window, yields on the request
 * with a response callback, and then hides the window. Callbacks return NextExecute for unhandled
 * failures and PassThrough otherwise, after updating the user's data, the CDMarket state and the
 * market windows. The Valrinor paths share static fields that the coroutine writes before the
 * request and the callback or the coroutine reads later, so their order of calls matters.
 */
using System.Collections;
using System.Collections.Generic;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

using UnityEngine;
public static partial class RsRequest
{
	/// <summary>
	/// Lists an item for sale. On the Valrinor path only the id, count and price are sent, plus the
	/// unique key for unique items; the two skin colour ids are sent only on the packet path. The
	/// wait window is hidden after the yield on either path, so it closes once the request
	/// coroutine finishes.
	/// </summary>
	public static IEnumerator _Market_SignUp(int ItemId, int ItemCount, int RewardUnitValue, long ItemUniqueKey, int SkinColorIdA, int SkinColorIdB)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			// The Valrinor response only carries the sale, so the item id and unique key are kept in
			// statics for OnRes_RegisterSale_Valrinor. A second sign-up started before this one
			// answers would overwrite them.
			CurrentRegisterItemId = ItemId;
			CurrentRegisterItemUniqueKey = ItemUniqueKey;

			RegisterSaleReq req = new RegisterSaleReq();
			req.itemId = ItemId;
			req.itemCount = ItemCount;
			req.itemPrice = RewardUnitValue;
			DBC_ItemData data = DBC_ItemData.GetData(ItemId);
			// Unique items are identified by their unique key. For stack items dressroomItemId is
			// left unset, and the id and count describe the listing.
			if (data != null && data.IsUnique == true)
			{
			    req.dressroomItemId = ItemUniqueKey;
			}
			
			yield return RsNetwork.Get.RequestValrinor<RegisterSaleRes>(req, OnRes_RegisterSale_Valrinor);
		}
		else
		{
			var req = new REQ_MARKET_SIGNUP();
            req.ItemId = ItemId;
            req.ItemCount = ItemCount;
            req.RewardUnitValue = RewardUnitValue;
            req.ItemUniqueKey = ItemUniqueKey;
            req.SkinColorIdA = SkinColorIdA;
            req.SkinColorIdB = SkinColorIdB;

			yield return RsNetwork.Get.Request<RES_MARKET_SIGNUP>(req, Res_MarketSignUp);
		}
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
	}

	/// <summary>
	/// On a SUCCESS result, removes the listed item from the local inventory and adds the returned
	/// sale to CDMarket. It then marks the market as open, ends Market_Select if it is active and
	/// refreshes the UI. NOT_ENOUGH_ITEM is only logged through Fabric_Exception and then falls
	/// through to the non-success return.
	/// </summary>
	private static eCommonResponse OnRes_RegisterSale_Valrinor(Ref_CmdResult cmdResult, RegisterSaleRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult == Ref_CmdResult.NOT_ENOUGH_ITEM)
		{
		    RsUtil.Fabric_Exception("RegisterSaleRes Fail. Ref_CmdResult.NOT_ENOUGH_ITEM");
		}

		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}

		// The item comes from the id stored by _Market_SignUp, not from the response. If no item
		// data is found, the inventory is left as it is, but the sale is still added to CDMarket.
		DBC_ItemData dbcItemData = DBC_ItemData.GetData(CurrentRegisterItemId);
		if (dbcItemData != null)
		{
			if (dbcItemData.IsUnique == true)
			{
				List<long> DecreaseUniqueItemKeys = new List<long>();
				DecreaseUniqueItemKeys.Add(CurrentRegisterItemUniqueKey);
				RsGlobalUserMgr.Get.MyData.Inventory.UpateRemoveUniqueItems(DecreaseUniqueItemKeys, RsGlobalUserMgr.Get.MyData.Char.EquipItems);
			}
			else
			{
				Dictionary<int,int> DecreaseStackItems = new Dictionary<int,int>();
				// Stack items are reduced by the count in the returned sale. For example, listing
				// 5 of item 1001 removes 5 from item 1001.
				DecreaseStackItems.Add(CurrentRegisterItemId, data.sale.itemCount);
				RsGlobalUserMgr.Get.MyData.Inventory.UpateRemoveStackItems(DecreaseStackItems);
			}
		}

		CDMarket.Get.AddValrinorMarketSale(data.sale);

		RsUIMode.WindowMarketMain.IsOpenMarket = true;
		if (RsUtil.IsExistModeNow(eRsUIMode.Market_Select) == true)
		{
			RsUIMode.End(eRsUIMode.Market_Select);
		}

		RsUtil.UpdateUIByChange();

		// The price is only saved when the response holds a sale. The inventory and
		// AddValrinorMarketSale steps above read data.sale without this check.
		if (data.sale != null)
		{
			RsUtil.SaveEtcCurrentPrice(eEtcDataType.MarketKeyword, data.sale.itemId, (int)data.sale.itemPrice);
		}

		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// The three connection-failure codes return PassThrough and every other failure returns
	/// NextExecute. On success the user's data is updated from the response and the response's
	/// market item is added to CDMarket.
	/// </summary>
	public static eCommonResponse Res_MarketSignUp(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.RES_MARKET_SIGNUP res, System.EventArgs args)
    {
        if (cmdResult == ZenteDex.GameData.Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == ZenteDex.GameData.Ref_CmdResult.SERVER_TIMEOUT || cmdResult == ZenteDex.GameData.Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }

        if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
	    {
	        return eCommonResponse.NextExecute;
	    }

		RsGlobalUserMgr.Get.MyData.UpdateByMarketSignUp(res);

        CDMarket.Get.AddMarketItem(res.AddMarketItem);

		RsUIMode.WindowMarketMain.IsOpenMarket = true;
        // Unlike the Valrinor path, Market_Select is ended without first checking that it is open.
        RsUIMode.End(eRsUIMode.Market_Select);
        RsUtil.UpdateUIByChange();

        return eCommonResponse.PassThrough;
    }

	/// <summary>
	/// The sale id is stored so that OnRes_CancelMysale_Valrinor can remove that sale from
	/// CDMarket, because that callback never reads an id from the response.
	/// </summary>
	public static IEnumerator _Valrinor_Market_Cancel(string saleId)
	{
		CurrentSaleId = saleId;
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);

		CancelMySaleReq req = new CancelMySaleReq();
		req.saleId = saleId;
		yield return RsNetwork.Get.RequestValrinor<CancelMySaleRes>(req, OnRes_CancelMysale_Valrinor);

		// IsAlreadyCompleteSale is set by OnRes_CancelMysale_Valrinor when the sale already
		// completed. The list is then fetched again before the sold-out message, and the flag is
		// cleared so the next cancel starts false.
		if (IsAlreadyCompleteSale == true)
		{
			var refreshreq = new GetMySalesReq();
			yield return RsNetwork.Get.RequestValrinor<GetMySalesRes>(refreshreq, OnRes_GetMySales_Valrinor);

			RsString.MsgBox(Ref_MessageBox.Market_AlreadySoldout);
			IsAlreadyCompleteSale = false;
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
	}

	/// <summary>
	/// Handles the cancel result. When the dressroom is full, it tries to extend the dressroom
	/// slots and shows a message only if that fails. When gold is short, it shows the
	/// not-enough-gold box. Every other failure returns NextExecute.
	/// </summary>
	private static eCommonResponse OnRes_CancelMysale_Valrinor(Ref_CmdResult cmdResult, CancelMySaleRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
    {
	    if (cmdResult == Ref_CmdResult.MARKET_DRESSROOM_IS_FULL)
		{
            if (RsUIMode.WindowDressRoom.DressRoomSlotExtend() == false)
            {
                RsString.MsgBox(Ref_MessageBox.MailBox_Failed_No_Dressroom);
            }
	        return eCommonResponse.PassThrough;
		}

		if (cmdResult == Ref_CmdResult.NOT_ENOUGH_PRICE)
		{
			RsUtil.ShowNotEnoughValueMsgBox(Ref_PriceType.GOLD);
			return eCommonResponse.PassThrough;
		}

		if (cmdResult == Ref_CmdResult.SOCIAL_ALREADY_COMPLETE_SALE)
		{
			// This only raises the flag; the list refresh and message are left to
			// _Valrinor_Market_Cancel after the request returns.
			IsAlreadyCompleteSale = true;
			RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Market_Info);
			return eCommonResponse.PassThrough;
		}
        
		if (cmdResult != Ref_CmdResult.SUCCESS)
	    {
	        return eCommonResponse.NextExecute;
	    }

		// On success, money and returned items are applied first. Stack and dressroom items are
		// applied separately, each only when the response carries it, and only then is the sale
		// removed and the windows refreshed.
		RsGlobalUserMgr.Get.MyData.Profile.SetByDB(data.money);

        if (null != data.addedStackItem)
        {
            RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(data.addedStackItem);
        }

		if (null != data.addedDressroomItem)
		{
            RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(data.addedDressroomItem, RsGlobalUserMgr.Get.MyData.Char.EquipItems);
		}

		CDMarket.Get.RemoveValrinorMarketSale(CurrentSaleId);

		RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Market_Info);
		RsUIMode.WindowMarketMain.ShowMarketWindow();

		// The mailbox message is shown after the market windows have been reopened, so it appears
		// over them.
		if (data.sendPost == true)
		{
			RsString.MsgBox(Ref_MessageBox.Store_Failed_SendTo_Mailbox);
		}

		// LateUpdateInfo runs before the final UI refresh here, as in the other Valrinor success
		// paths.
		RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
        RsUtil.UpdateUIByChange();
        return eCommonResponse.PassThrough;
    }

	/// <summary>
	/// Packet-path cancel, with no network-kind check. The listing is identified by its numeric
	/// market key rather than a sale id string.
	/// </summary>
	public static IEnumerator _Market_Cancel(long MarketUniqueKey)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);
        var req = new REQ_MARKET_CANCEL();
        req.MarketUniqueKey = MarketUniqueKey;

		yield return RsNetwork.Get.Request<RES_MARKET_CANCEL>(req, Res_MarketCancel);
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
	}


    /// <summary>
    /// A SUCCESS result can still carry IsAlreadySell. The sold-out message is then shown, but the
    /// user's data, the CDMarket removal and the window refresh still run.
    /// </summary>
    public static eCommonResponse Res_MarketCancel(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.RES_MARKET_CANCEL res, System.EventArgs args)
    {
        if (cmdResult == ZenteDex.GameData.Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == ZenteDex.GameData.Ref_CmdResult.SERVER_TIMEOUT || cmdResult == ZenteDex.GameData.Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }

		if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
		{
	        return eCommonResponse.NextExecute;
		}

		if (res.MarketItemState == eMarketItemState.IsAlreadySell)
		{
			RsString.MsgBox(Ref_MessageBox.Market_AlreadySoldout);
		}

		RsGlobalUserMgr.Get.MyData.UpdateByMarketCancel(res);
        ZenteDex.GameContext.CDMarket.Get.RemoveMarketItem(res.Remove_MarketUniqueKey);
		RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Market_Info);
        RsUIMode.WindowMarketMain.ShowMarketWindow();
		RsUtil.UpdateUIByChange();
		return eCommonResponse.PassThrough;
    }

	/// <summary>
	/// Opens the listings for one item. Offset is sent only on the Valrinor path, and the packet
	/// path sends just the item id. With IsRefresh, the request count is taken from
	/// CDMarketSearch.CurrentMinSearchCount; otherwise itemCount is not set.
	/// </summary>
	public static IEnumerator _Market_Product_Detail(int ItemId, int Offset = 0, bool IsRefresh = false)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			CurrentMarketItemId = ItemId;
			// This is kept for OnRes_GetSalesByItemId_Valrinor, which passes it to the search window.
			IsRefreshMarketList = IsRefresh;

			GetSalesByItemIdReq req = new GetSalesByItemIdReq();
			req.itemId = ItemId;
			req.offset = Offset;
			if (IsRefresh == true)
			{
				req.itemCount = CDMarketSearch.Get.CurrentMinSearchCount;
			}

			yield return RsNetwork.Get.RequestValrinor<GetSalesByItemIdRes>(req, OnRes_GetSalesByItemId_Valrinor);
		}
		else
		{
			var req = new REQ_MARKET_PRODUCT_DETAIL();
			req.ItemId = ItemId;
			yield return RsNetwork.Get.Request<RES_MARKET_PRODUCT_DETAIL>(req, Res_MarketProductDetail);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
	}

	/// <summary>
	/// Passes the returned sales and seller profile info straight to the search window, together
	/// with the item id and refresh flag stored by the coroutine.
	/// </summary>
	private static eCommonResponse OnRes_GetSalesByItemId_Valrinor(Ref_CmdResult cmdResult, GetSalesByItemIdRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}

		RsUIMode.WindowMarketSearch.ShowSearchProductWindow(CurrentMarketItemId, data.sales, data.salesProfileInfo, IsRefreshMarketList);
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Packet-path callback shared by _Market_Product_Detail and _Market_Product_Detail_Direct, so
	/// both open the same search window from the response.
	/// </summary>
	public static eCommonResponse Res_MarketProductDetail(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.RES_MARKET_PRODUCT_DETAIL res, System.EventArgs args)
    {
        if (cmdResult == ZenteDex.GameData.Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == ZenteDex.GameData.Ref_CmdResult.SERVER_TIMEOUT || cmdResult == ZenteDex.GameData.Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }

        if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
	    {
	        return eCommonResponse.NextExecute;
	    }


		RsUIMode.WindowMarketSearch.ShowSearchProductWindow(res);

        return eCommonResponse.PassThrough;
    }

	/// <summary>
	/// Same request as _Market_Product_Detail but never a refresh. On the Valrinor path it uses a
	/// callback that first checks whether anyone other than the current user is selling the item.
	/// </summary>
	public static IEnumerator _Market_Product_Detail_Direct(int ItemId, int Offset = 0)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			CurrentMarketItemId = ItemId;
			IsRefreshMarketList = false;

			GetSalesByItemIdReq req = new GetSalesByItemIdReq();
			req.itemId = ItemId;
			req.offset = Offset;

			yield return RsNetwork.Get.RequestValrinor<GetSalesByItemIdRes>(req, OnRes_GetSalesByItemId_Direct_Valrinor);
		}
		else
		{
			var req = new REQ_MARKET_PRODUCT_DETAIL();
			req.ItemId = ItemId;
			yield return RsNetwork.Get.Request<RES_MARKET_PRODUCT_DETAIL>(req, Res_MarketProductDetail);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
	}

	/// <summary>
	/// Counts the sales whose sellerId differs from RsNetwork.Get.UserID. For example, 3 sales of
	/// which 2 are the user's own leave 1, and the window opens. If none remain, it shows
	/// Market_Search_Failed, clears IsMarketSearchItem and returns without opening the window.
	/// </summary>
	private static eCommonResponse OnRes_GetSalesByItemId_Direct_Valrinor(Ref_CmdResult cmdResult, GetSalesByItemIdRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}

		if (data != null)
		{
			List<UserMarketSale> SaleList = new List<UserMarketSale>();
			if (data.sales != null)
			{
				for (int i=0; i<data.sales.Count; ++i)
				{
					if (data.sales[i].sellerId != RsNetwork.Get.UserID)
					{
						SaleList.Add(data.sales[i]);
					}
				}
			}

			if (SaleList == null || SaleList.Count == 0)
			{
				RsString.MsgBox(Ref_MessageBox.Market_Search_Failed);
				CDMarketReady.Get.IsMarketSearchItem = false;
				return eCommonResponse.PassThrough;
			}
		}

		// The filtered list is used only for the empty check. The search window below receives the
		// full data.sales, including the user's own listings.
		RsUIMode.WindowMarketSearch.IsMoveMarketReady = false;
		RsUIMode.WindowMarketReady.IsMoveMarketSearch = true;
		if (RsUtil.IsExistModeNow(eRsUIMode.Market_Select) == true)
		{
			RsUIMode.End(eRsUIMode.Market_Select);
		}

		RsUIMode.WindowMarketSearch.ShowSearchProductWindow(CurrentMarketItemId, data.sales, data.salesProfileInfo, IsRefreshMarketList);
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Buys a Valrinor sale. CurrentSaleId is the id the callback uses when the response carries no
	/// sale. After a non-Fail result the coroutine waits MarketSuccessDelay seconds before showing
	/// the mailbox or inventory message.
	/// </summary>
	public static IEnumerator _Valrinor_Market_Purchase(string saleId)
	{
		CurrentSaleId = saleId;
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);

		BuySaleReq req = new BuySaleReq();
		req.saleId = saleId;
		yield return RsNetwork.Get.RequestValrinor<BuySaleRes>(req, OnRes_BuySale_Valrinor);

		// This reads state written by OnRes_BuySale_Valrinor during the yield above, so that callback
		// must run before the request coroutine finishes.
		if (MarketPurchaseResult != eMarketPurchaseResult.Fail)
		{
			yield return new WaitForSeconds(RsPlatformMgr.Get.MarketSuccessDelay);
			if (MarketPurchaseResult == eMarketPurchaseResult.SuccessToPost)
			{
				RsString.MsgBox(Ref_MessageBox.Store_Failed_SendTo_Mailbox);
			}
			else if (MarketPurchaseResult == eMarketPurchaseResult.SuccessToInven)
			{
				RsString.MsgBox(Ref_MessageBox.Shop_Buy_Inven_Success, null, new object[] { MarketPurchaseItemName });

				if (CurrentSale != null)
				{
					// CurrentSale is set by the callback only when the response holds a sale, so
					// the item-get animation is skipped without one.
					RsUIMode.WindowMarketSearch.ShowGetItemProcess(CurrentSale.itemId, CurrentSale.itemCount);
				}
			}
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
	}

	private static eCommonResponse OnRes_BuySale_Valrinor(Ref_CmdResult cmdResult, BuySaleRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		// These three statics are reset on every response, so a failure or early return leaves
		// MarketPurchaseResult as Fail. _Valrinor_Market_Purchase then skips the delayed success
		// message.
		CurrentSale = null;
		MarketPurchaseItemName = string.Empty;
		MarketPurchaseResult = eMarketPurchaseResult.Fail;

		// Full dressroom is handled as in the cancel callback, with the result left as Fail.
		if (cmdResult == Ref_CmdResult.MARKET_DRESSROOM_IS_FULL)
		{
			if (RsUIMode.WindowDressRoom.DressRoomSlotExtend() == false)
			{
				RsString.MsgBox(Ref_MessageBox.MailBox_Failed_No_Dressroom);
			}
			return eCommonResponse.PassThrough;
		}

		// A sale that was already completed is treated as sold out. The matching listing is
		// removed from the friend-home list or from the search window, using the response's sale
		// id or else CurrentSaleId.
		if (cmdResult == Ref_CmdResult.SOCIAL_ALREADY_COMPLETE_SALE)
		{
			RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.popup_Market_Sale_Info);

			if (ObjectManager.instance.isFriendHome == true)
			{
				RsGlobalUserMgr.Get.FriendData.UpdateBuySaleById(data.sale != null ? data.sale.saleId : CurrentSaleId);
				RsUIMode.WindowMarketFriend.SetMarketFriendList();
				CDMarket.Get.CheckChangeAnimObject(null);
			}
			else
			{
				RsUIMode.WindowMarketSearch.UpdateByValrinorPurchase(data.sale != null ? data.sale.saleId : CurrentSaleId);
			}

			RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
			RsString.MsgBox(Ref_MessageBox.Market_Buy_Failed_Sold_Out);
			return eCommonResponse.PassThrough;
		}

		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}

		if (data.money != null)
		{
			RsGlobalUserMgr.Get.MyData.Profile.SetByDB(data.money);
		}

		if (data.addedStackItem != null)
		{
			RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(data.addedStackItem);
		}

		if (data.addedDressroomItem != null)
		{
			RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(data.addedDressroomItem, RsGlobalUserMgr.Get.MyData.Char.EquipItems);
		}

		RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.popup_Market_Sale_Info);
		RsUIMode.WindowMarketSearch.UpdateByValrinorPurchase(data.sale != null ? data.sale.saleId : CurrentSaleId);
		// The daily purchase count is replaced by the limit count in the response.
		CDMarket.Get.SetTodayMarketPurchaseCount(data.userMarketUseLimitCount, false);

		// The result picks the message. sendPost wins and gives SuccessToPost. Otherwise
		// SuccessToInven is set only when the sale is present and its item data exists. In any
		// other case the result stays Fail even though money and items were applied, so no delayed
		// message is shown.
		if (data.sendPost == true)
		{
			if (data.sale != null)
			{
				CurrentSale = data.sale;
			}
			MarketPurchaseResult = eMarketPurchaseResult.SuccessToPost;
		}
		else if (data.sale != null && cmdResult == Ref_CmdResult.SUCCESS)
		{
			CurrentSale = data.sale;

			DBC_ItemData itemData = DBC_ItemData.GetData(data.sale.itemId);
			if (itemData != null)
			{
				MarketPurchaseResult = eMarketPurchaseResult.SuccessToInven;
				MarketPurchaseItemName = itemData.Name;
			}
		}

		// In a friend's home the friend's sale list and animation objects are refreshed as well.
		if (ObjectManager.instance.isFriendHome == true)
		{
			RsGlobalUserMgr.Get.FriendData.UpdateBuySale(data.sale);
			RsUIMode.WindowMarketFriend.SetMarketFriendList();
			CDMarket.Get.CheckChangeAnimObject(null);
		}

		RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
		RsUtil.UpdateUIByChange();
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Packet-path purchase, addressed by the seller's user id and the listing's market key.
	/// </summary>
	public static IEnumerator _Market_Purchase(string userid, long MarketUniqueKey)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);

		var req = new REQ_MARKET_PURCHASE();
		req.MarketUserID = userid;
        req.MarketUniqueKey = MarketUniqueKey;
		yield return RsNetwork.Get.Request<RES_MARKET_PURCHASE>(req, Res_MarketPurchase);
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
	}

	/// <summary>
	/// Unlike the Valrinor path, messages are shown at once with no delay. A sold-out state comes
	/// as IsAlreadySell on a SUCCESS result. In that case the user's data is not updated, but the
	/// listing is still removed from the search window and the friend-home list.
	/// </summary>
	public static eCommonResponse Res_MarketPurchase(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.RES_MARKET_PURCHASE res, System.EventArgs args)
	{
		if (cmdResult == ZenteDex.GameData.Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == ZenteDex.GameData.Ref_CmdResult.SERVER_TIMEOUT || cmdResult == ZenteDex.GameData.Ref_CmdResult.CONNECT_ERROR)
		{
			return eCommonResponse.PassThrough;
		}

		if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}

		RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.popup_Market_Sale_Info);
		RsUIMode.WindowMarketSearch.UpdateByPurchase(res.Remove_MarketUniqueKey);

		if (res.MarketItemState == eMarketItemState.IsAlreadySell)
		{
            RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Market_Buy_Failed_Sold_Out);
		}
		else
		{
			RsGlobalUserMgr.Get.MyData.UpdateByMarketPurchase(res);
			// IsAddPost means the item went to the mailbox, which is reported instead of the
			// item-name success message.
			if (res.InventoryModifiedInfo.IsAddPost == true)
			{
                RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Store_Failed_SendTo_Mailbox);
			}
			else
			{
				DBC_ItemData itemData = ZenteDex.GameData.DBC_ItemData.GetData(res.PurchaseItemId);
				// The success message needs the item's name, so nothing is shown when no item data
				// exists for PurchaseItemId.
				if (itemData != null)
				{
					RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Shop_Buy_Inven_Success, null, new object[] { itemData.Name });
				}
			}
		}

		if (ObjectManager.instance.isFriendHome == true)
		{
			RsGlobalUserMgr.Get.FriendData.Market.PurchaseMarketItem(res.Remove_MarketUniqueKey);
			RsUIMode.WindowMarketFriend.SetMarketFriendList();
			CDMarket.Get.CheckChangeAnimObject(null);
		}

		RsUtil.UpdateUIByChange();
        return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Collects the gold for a finished Valrinor sale. CurrentSaleId is used by the callback when
	/// the response has no sale.
	/// </summary>
	public static IEnumerator _Valrinor_Market_Receive_Reward(string saleId)
	{
		CurrentSaleId = saleId;
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);

		CompleteSaleReq req = new CompleteSaleReq();
		req.saleId = saleId;
		yield return RsNetwork.Get.RequestValrinor<CompleteSaleRes>(req, OnRes_CompleteSale_Valrinor);
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
	}

	/// <summary>
	/// Shows the gold gain, stores the new money and removes the sale from CDMarket. It then
	/// refreshes the market window and shows the receipt message.
	/// </summary>
	private static eCommonResponse OnRes_CompleteSale_Valrinor(Ref_CmdResult cmdResult, CompleteSaleRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}

		CDHudDisplay.SettingBegin(false, true, false, false, true);
		if (RsUIPanelResultObjMgr.Get != null)
		{
			int Delay = 0;
			// The gain is the response's gold minus the profile gold, so it must be read before
			// SetByDB below overwrites the profile. For example, 1,000 in the profile and 1,250 in
			// the response animates 250.
			int AddedValue = (int)(data.money.gold - RsGlobalUserMgr.Get.MyData.Profile.Gold);
			// Delay starts at 0 and is passed by ref, but it is not read again here. If
			// RsUIPanelResultObjMgr.Get is null, the animation is skipped while the money is still
			// updated.
			RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.GOLD, AddedValue, (int)data.money.gold, ref Delay, false, RsUIMode.WindowMarketMain.RewardGoldPosition);
		}
		CDHudDisplay.SettingEnd();
		RsGlobalUserMgr.Get.MyData.Profile.SetByDB(data.money);

		// The response's sale id is used when present, and CurrentSaleId otherwise.
		CDMarket.Get.RemoveValrinorMarketSale(data.sale != null ? data.sale.saleId : CurrentSaleId);
		CDMarket.Get.CheckChangeAnimObject(null);

		RsUIMode.WindowMarketMain.ShowMarketWindow();
		RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

		RsString.MsgBox(Ref_MessageBox.Market_SellingGold_Receipt);

		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Packet-path counterpart that sends the market key and yields on Res_MarketReceiveReward.
	/// </summary>
	public static IEnumerator _Market_Receive_Reward(long MarketUniqueKey)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);

		var req = new REQ_MARKET_RECEIVE_REWARD();
      	req.MarketUniqueKey = MarketUniqueKey;
		yield return RsNetwork.Get.Request<RES_MARKET_RECEIVE_REWARD>(req, Res_MarketReceiveReward);
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
	}
}
