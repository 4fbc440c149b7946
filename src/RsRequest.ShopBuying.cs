using System;
using System.Collections;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

/// <summary>
/// The Welvevio login kinds, as the login result's "login_type" number (RsPlatformMgr.WelvevioLoginType)
/// and the profile's welvevioUser hold them.
/// </summary>
public static class eRsWelvevioLoginType
{
    public const int None = 0;
    public const int Kakao = 1;
    public const int Facebook = 2;
    public const int Google = 3;
}

public static partial class RsRequest
{
    /// <summary>
    /// Loads the set goods again after login's etc data; the answer refreshes the set goods and
    /// their shop tab's new-tag (CDShop.SettingSetGoods).
    /// </summary>
    public static IEnumerator _TagUpdate_Get_SetGoods()
    {
        return _Get_SetGoods();
    }

    /// <summary>
    /// Loads the set goods again when a set's sale time ran out while it was shown; the answer
    /// goes to Res_Update_Get_SetGoods_Valrinor, which closes the set windows and reopens the shop
    /// on its tab.
    /// </summary>
    public static IEnumerator _Update_Get_SetGoods()
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            yield return RsNetwork.Get.RequestValrinor<GetSetGoodsRes>(new GetSetGoodsReq(), Res_Update_Get_SetGoods_Valrinor, 0.0f, true, 0.0f, true, true);
        }
        else
        {
            yield return RsNetwork.Get.Request<Res_GetSetGoods>(new Req_GetSetGoods(), Res_Get_SetGoods_Client, 0.0f);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
    }

    /// <summary>
    /// Asks for the goods' current discount rates (after a purchase changed them); the answer
    /// goes to the shop as the discount push does.
    /// </summary>
    public static IEnumerator _GetGoodsDiscountRate()
    {
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            GetGoodsDiscountRateReq req = new GetGoodsDiscountRateReq();

            yield return RsNetwork.Get.RequestValrinor<GetGoodsDiscountRateRes>(req, Res_GetGoodsDiscountRate_Valrinor);
        }
    }

    public static eCommonResponse Res_GetGoodsDiscountRate_Valrinor(Ref_CmdResult cmdResult, GetGoodsDiscountRateRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return IsConnectionFailure(cmdResult) ? eCommonResponse.PassThrough : eCommonResponse.NextExecute;
        }

        CDShop.Get.SetDisCountInfos(res.goodsDiscountRateInfo);

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// The goods bought one after another in edit mode: the money, the deco points and the bought
    /// objects (now with their server ids) go to the player's data.
    /// </summary>
    public static eCommonResponse Res_Continuorus_Buy_Goods_Valrinor(Ref_CmdResult cmdResult, ContinuousBuyGoodsRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return IsConnectionFailure(cmdResult) ? eCommonResponse.PassThrough : eCommonResponse.NextExecute;
        }

        if (res.money != null)
        {
            RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.money);
            CDEditMode.Get.EditProfile.SetByDB(res.money);
        }
        if (res.decoInfo != null)
        {
            RsGlobalUserMgr.Get.MyData.Profile.SetDecoPoint(res.decoInfo);
        }
        CDField currentField = RsGlobalUserMgr.Get.MyData.Home.CurrentField;
        if (res.fieldObjectList != null && currentField != null)
        {
            currentField.SetByModifiedInfo(res.fieldObjectList, null, null);
            // The bought pieces stand in the room; the shop's edit mode then goes on with the next
            // piece, or ends with the reason it can't.
            foreach (UserFieldObject bought in res.fieldObjectList)
            {
                CDFieldObject fieldObject = currentField.GetFieldObjectByFieldObjectUniqueKey(bought.id);
                if (fieldObject != null)
                    ObjectManager.instance.AddFurniture(fieldObject, false);
            }
            RsUIMode.WindowShopEditBottom.CheckContinueShopEditBuy(ReqGoodsBuyShopId, true);
        }

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// The same purchase answered by the client mode: the profile, the field and the inventory
    /// changes go to the player's data.
    /// </summary>
    public static eCommonResponse Res_Continuorus_Buy_Goods_Client(Ref_CmdResult cmdResult, RES_CONTINUORUS_GOODS_BUY res, EventArgs args)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        CDUser myData = RsGlobalUserMgr.Get.MyData;
        if (res.Profile != null)
        {
            myData.Profile.SetByDB(res.Profile);
        }
        if (res.FieldModifiedInfo != null && myData.Home.CurrentField != null)
        {
            myData.Home.CurrentField.SetByModifiedInfo(res.FieldModifiedInfo);
        }
        if (res.InventoryModifiedInfo != null)
        {
            myData.Inventory.SetByModifiedInfo(res.InventoryModifiedInfo, myData.PostBox, myData.Char.EquipItems);
        }

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Ends an edit-mode purchase: the wait window the purchase opened is closed.
    /// </summary>
    static IEnumerator _Item_Buying_Edit_Finished(RsProgressPrint print)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._Item_Buying_Edit, false, false);
        yield break;
    }

    /// <summary>
    /// A shop set's name in the current language.
    /// </summary>
    public static string GetName(UserShopSetInfo shopSetInfo)
    {
        if (shopSetInfo == null)
        {
            return string.Empty;
        }
        switch (RsLanguage.CurrentLanguage)
        {
            case RsLanguage.eDefine._Eng: return shopSetInfo.name_Eng;
            case RsLanguage.eDefine._Jpn: return shopSetInfo.name_Jpn;
            default: return shopSetInfo.name_Kor;
        }
    }

    /// <summary>
    /// A shop set's description in the current language.
    /// </summary>
    public static string GetDesc(UserShopSetInfo shopSetInfo)
    {
        if (shopSetInfo == null)
        {
            return string.Empty;
        }
        switch (RsLanguage.CurrentLanguage)
        {
            case RsLanguage.eDefine._Eng: return shopSetInfo.desc_Eng;
            case RsLanguage.eDefine._Jpn: return shopSetInfo.desc_Jpn;
            default: return shopSetInfo.desc_Kor;
        }
    }

    /// <summary>
    /// What buying count pieces of an item costs at its shop price (the item's buy price times
    /// the count); 0 for an unknown item.
    /// </summary>
    public static long GetTotalPriceByItemBuy(int shopGoodsId, int itemId, int count)
    {
        DBC_ItemData itemData = DBC_ItemData.GetData(itemId, false);
        if (itemData == null)
        {
            return 0;
        }
        return (long)itemData.BuyPriceValue * Math.Max(count, 1);
    }

    // ==============================================================
    // Buying from the shops

    /// <summary>
    /// Buys goods into the inventory: by shop goods id (the goods' item and count), or, with no
    /// goods id, the given item and count (a set's single item, a promotion's item). The answer
    /// goes to Res_Item_Buying_Valrinor.
    /// </summary>
    public static IEnumerator _Item_Buying(Goods_BuyPlaceType buyPlaceType, int shopGoodsId, int itemId, int itemValue, int shopSetId, int popupPromotionId = 0)
    {
        if (shopGoodsId > 0)
        {
            DBC_ShopGoods shopGoods = DBC_ShopGoods.GetData(shopGoodsId);
            if (shopGoods != null)
            {
                itemId = shopGoods.ItemId;
                itemValue = shopGoods.ItemValue;
            }
        }

        ReqGoodsBuyShopId = shopGoodsId;
        ReqGoodsBuyItemID = itemId;
        ReqGoodsBuyPopupPromotionId = popupPromotionId;

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            BuyGoodsReq req = new BuyGoodsReq();
            req.shopId = shopGoodsId;
            req.itemId = itemId;
            req.itemValue = itemValue;
            req.totalItemPrice = GetTotalPriceByItemBuy(shopGoodsId, itemId, itemValue);
            req.buyPlaceType = (int)buyPlaceType;
            req.shopSetId = shopSetId;
            req.popupPromotionId = popupPromotionId;

            yield return RsNetwork.Get.RequestValrinor<BuyGoodsRes>(req, Res_Item_Buying_Valrinor);
            if (IsChangeDisCountInfo)
            {
                RsTask.Get.Request(_GetGoodsDiscountRate(), false, null, 100, 0);
            }
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
    }

    /// <summary>
    /// What a purchase brought: money, deco points, the inventory or dressroom item, a placed
    /// object, and the NPC shop's replacement goods.
    /// </summary>
    public static eCommonResponse Res_Item_Buying_Valrinor(Ref_CmdResult cmdResult, BuyGoodsRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return IsConnectionFailure(cmdResult) ? eCommonResponse.PassThrough : eCommonResponse.NextExecute;
        }

        CDUser myData = RsGlobalUserMgr.Get.MyData;
        if (res.money != null)
        {
            myData.Profile.SetByDB(res.money);
        }
        if (res.decoInfo != null)
        {
            myData.Profile.SetDecoPoint(res.decoInfo);
        }
        if (res.stackItemInventory != null)
        {
            myData.Inventory.SetByModifiedInfo(res.stackItemInventory);
        }
        if (res.dressroomItem != null)
        {
            myData.Inventory.SetByModifiedInfo(res.dressroomItem, myData.Char.EquipItems);
        }
        if (res.fieldObject != null && myData.Home.CurrentField != null)
        {
            myData.Home.CurrentField.AddFieldObject(res.fieldObject, false);
        }
        if (res.npcShopItem != null)
        {
            CDShopNpc.Get.ChangeShopGoodsbyBuying(res.shopId, res.npcShopItem, RsNetwork.CalculateServerUtcNow);
        }
        if (ReqGoodsBuyPopupPromotionId > 0)
        {
            // a promotion bought: its result message, and the promotion list pruned
            RsCashPromotionMgr.Get.OnPurhcaseSuccess();
        }

        return eCommonResponse.PassThrough;
    }

    /// <summary>The promotion the last purchase was made from (0: none).</summary>
    static int ReqGoodsBuyPopupPromotionId;

    /// <summary>
    /// Buys cash-shop goods; the answer's money and changed items go to the player's data.
    /// </summary>
    public static IEnumerator _Item_Buying_ShopCash(int shopGoodsId)
    {
        DBC_ShopGoods shopGoods = DBC_ShopGoods.GetData(shopGoodsId);
        if (shopGoods == null)
        {
            yield break;
        }

        ReqGoodsBuyShopId = shopGoodsId;
        ReqGoodsBuyItemID = shopGoods.ItemId;

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            BuyCashGoodsReq req = new BuyCashGoodsReq();
            req.shopId = shopGoodsId;
            req.itemValue = shopGoods.ItemValue;
            req.totalItemPrice = GetTotalPriceByItemBuy(shopGoodsId, shopGoods.ItemId, shopGoods.ItemValue);

            yield return RsNetwork.Get.RequestValrinor<BuyCashGoodsRes>(req, Res_Item_Buying_ShopCash_Valrinor);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
    }

    public static eCommonResponse Res_Item_Buying_ShopCash_Valrinor(Ref_CmdResult cmdResult, BuyCashGoodsRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        CDUser myData = RsGlobalUserMgr.Get.MyData;
        if (res.userMoney != null)
        {
            myData.Profile.SetByDB(res.userMoney);
        }
        if (res.modifiedStackItems != null)
        {
            myData.Inventory.SetByModifiedInfo(res.modifiedStackItems);
        }
        if (res.modifiedDressroomItems != null)
        {
            myData.Inventory.SetByModifiedInfo(res.modifiedDressroomItems, myData.Char.EquipItems);
        }

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Buys a whole shop set; its items go to the inventory and dressroom.
    /// </summary>
    public static IEnumerator _Set_Item_Buying(int shopSetId)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            BuySetGoodsReq req = new BuySetGoodsReq();
            req.shopSetId = shopSetId;

            yield return RsNetwork.Get.RequestValrinor<BuySetGoodsRes>(req, Res_Set_Item_Buying_Valrinor);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
    }

    public static eCommonResponse Res_Set_Item_Buying_Valrinor(Ref_CmdResult cmdResult, BuySetGoodsRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        CDUser myData = RsGlobalUserMgr.Get.MyData;
        if (res.money != null)
        {
            myData.Profile.SetByDB(res.money);
        }
        if (res.inventoryItems != null)
        {
            for (int i = 0; i < res.inventoryItems.Count; ++i)
            {
                myData.Inventory.SetByModifiedInfo(res.inventoryItems[i]);
            }
        }
        if (res.dressroomItems != null)
        {
            myData.Inventory.SetByModifiedInfo(res.dressroomItems, null, null, myData.Char.EquipItems);
        }

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// The results that mean the answer never came (connection failed, timed out): the network
    /// layer reports those itself, so the request's handler passes them through.
    /// </summary>
    static bool IsConnectionFailure(Ref_CmdResult cmdResult)
    {
        return cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED
            || cmdResult == Ref_CmdResult.SERVER_TIMEOUT
            || cmdResult == Ref_CmdResult.CONNECT_ERROR;
    }
}
