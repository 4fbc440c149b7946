/*
 * Requests shop data (set goods, season-offer goods, NPC shop goods), buys season offers, passes
 * NPC stock time, and removes or writes etc-data entries, choosing the Valrinor or the other
 * backend by RsNetwork.Kind. Each coroutine raises a packet-wait lock, yields one network request
 * with a response handler, then releases the same lock. Every handler returns PassThrough on
 * connection failure, timeout or connect error, and NextExecute on any other non-success code. On
 * success it writes the response into CDShop, CDShopNpc or the user profile, then refreshes
 * whichever windows are open. Static fields such as IsChangeDisCountInfo, ShopNpcUpdateByLevelUp,
 * IsShopNpcForceUpdate and ReqGoodsBuyShopId carry values from a coroutine to its handler, so each
 * is assigned before the request is yielded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

//
// Request모음.
//
public static partial class RsRequest
{
#region 상점 & NPC 상점 (Shop & NPCShop)

    #region Valrinor Response

    /// <summary>
    /// Response handler for a set-goods request that differs from Res_Get_SetGoods_Valrinor. Before
    /// rebuilding set goods it also closes the item info, set buy info and set preview windows, and
    /// saves the shop's current tab.
    /// </summary>
    public static eCommonResponse Res_Update_Get_SetGoods_Valrinor(Ref_CmdResult cmdResult, GetSetGoodsRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        // Transport-level failures return PassThrough before any window or shop data is touched.
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED    // 연결 실패.
            || cmdResult == Ref_CmdResult.SERVER_TIMEOUT     // 타임 아웃.
            || cmdResult == Ref_CmdResult.CONNECT_ERROR         // B1 - 연결 에러이므로 Pass!!
        )
        {
            return eCommonResponse.PassThrough;
        }

        // Any other non-success code returns NextExecute, unlike the transport failures above.
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        // 상점 아이템 자세히 보기 UI Window 아이템 정보 창 닫기.
        RsUIMode.WindowItemInfo.CloseItemInfoWindow();

        // These windows are closed before SettingSetGoods replaces the set goods they were built
        // from.
        RsUIMode.WindowShopSetBuyInfo.CloseShopSetBuyInfoWindow();
        RsUIMode.WindowShopSetPreview.CloseShopSetPreviewWindow();

        // The tab is saved only while the main shop window exists, before the data is replaced and
        // WindowOpenProcess runs again below.
        if (RsUIGlobalWindowMgr.Get.IsHaveWindow(eRsWindowType.Shop_Main) == true)
        {
            RsUIMode.WindowShop.SaveCurrentTabType();
        }

        // 획득한 정보 자료형 생성하기.
        CDShop.Get.SettingSetGoods(res);

        // Main 윈도우 열려 있다면 갱신.
        if (RsUIGlobalWindowMgr.Get.IsHaveWindow(eRsWindowType.Shop_Main) == true)
        {
            // WindowOpenProcess runs only after SettingSetGoods, so the reopened window reads the
            // new set goods.
            RsUIMode.WindowShop.WindowOpenProcess();
        }

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Holds the CheckOnce lock around one set-goods request. The request type and handler follow
    /// the backend: GetSetGoodsReq with the Valrinor handler, or Req_GetSetGoods with the client
    /// handler. The lock is released after either yield.
    /// </summary>
    public static IEnumerator _Get_SetGoods()
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            GetSetGoodsReq req = new GetSetGoodsReq();

            // The handler runs on the response and stores the data. The same trailing argument
            // pattern is passed to every RequestValrinor call in this file.
            yield return RsNetwork.Get.RequestValrinor<GetSetGoodsRes>(req, Res_Get_SetGoods_Valrinor, 0.0f, true, 0.0f, true, true);
        }
        else
        {
            Req_GetSetGoods req = new Req_GetSetGoods();

            yield return RsNetwork.Get.Request<Res_GetSetGoods>(req, Res_Get_SetGoods_Client, 0.0f);
        }


        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
    }

    /// <summary>
    /// Same result handling as the update variant, but no windows are closed and the tab is not
    /// saved before the data is replaced.
    /// </summary>
    public static eCommonResponse Res_Get_SetGoods_Valrinor(Ref_CmdResult cmdResult, GetSetGoodsRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED    // 연결 실패.
            || cmdResult == Ref_CmdResult.SERVER_TIMEOUT     // 타임 아웃.
            || cmdResult == Ref_CmdResult.CONNECT_ERROR         // 연결 에러이므로 Pass!!
        )
        {
            return eCommonResponse.PassThrough;
        }

        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        // 획득한 정보 자료형 생성하기.
        CDShop.Get.SettingSetGoods(res);

        // Main 윈도우 열려 있다면 갱신.
        if (RsUIGlobalWindowMgr.Get.IsHaveWindow(eRsWindowType.Shop_Main) == true)
        {
            RsUIMode.WindowShop.WindowOpenProcess();
        }


        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Client-backend counterpart. It uses the SettingSetGoods overload that takes Res_GetSetGoods,
    /// then refreshes the main window the same way.
    /// </summary>
    public static eCommonResponse Res_Get_SetGoods_Client(Ref_CmdResult cmdResult, Res_GetSetGoods res, EventArgs args)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED    // 연결 실패.
            || cmdResult == Ref_CmdResult.SERVER_TIMEOUT     // 타임 아웃.
            || cmdResult == Ref_CmdResult.CONNECT_ERROR         // 연결 에러이므로 Pass!!
        )
        {
            return eCommonResponse.PassThrough;
        }

        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        // 획득한 정보 자료형 생성하기.
        CDShop.Get.SettingSetGoods(res);

        // Main 윈도우 열려 있다면 갱신.
        if (RsUIGlobalWindowMgr.Get.IsHaveWindow(eRsWindowType.Shop_Main) == true)
        {
            RsUIMode.WindowShop.WindowOpenProcess();
        }


        return eCommonResponse.PassThrough;
    }

    #endregion

    #region E등급상점

    /// <summary>
    /// Only the Valrinor backend has season offers, so on other backends this just takes and releases
    /// the lock.
    /// </summary>
    public static IEnumerator _Get_SeasonOffInfoGoods()
    {
        // This lock is shared with _Get_Refresh_SeasonOffInfoGoods, which sends the same request
        // with a different handler.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._GetSeasonOffInfoGoods, true, false);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            GetSeasonShopSetReq req = new GetSeasonShopSetReq();

            yield return RsNetwork.Get.RequestValrinor<GetSeasonShopSetRes>(req, Res_Get_SeasonOffInfoGoods_Valrinor, 0.0f, true, 0.0f, true, true);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._GetSeasonOffInfoGoods, false, false);
    }

    /// <summary>
    /// Stores the season-offer data on success, then tags it for the shop tabs.
    /// </summary>
    public static eCommonResponse Res_Get_SeasonOffInfoGoods_Valrinor(Ref_CmdResult cmdResult, GetSeasonShopSetRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED    // 연결 실패.
            || cmdResult == Ref_CmdResult.SERVER_TIMEOUT     // 타임 아웃.
            || cmdResult == Ref_CmdResult.CONNECT_ERROR         // 연결 에러이므로 Pass!!
        )
        {
            return eCommonResponse.PassThrough;
        }

        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        // Must run before the tab tagging below, because that reads the stored data back through
        // GetSeasonShopSetInfoData.
        CDShop.Get.SettingSeasonOffInfos(res);


        // 상점 Tab Check.
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            // Tags season offers under tab 107 using every set type; only the Valrinor backend
            // receives this data.
            CDShop.Get.ShopTagCheck.SeasonOffItemListByTab(107, CDShop.Get.GetSeasonShopSetInfoData(Type_SetItemType.NONE));
        }



        return eCommonResponse.PassThrough;
    }


#endregion

    #region E등급상점 - 최신 갱신정보 받아오기.

    /// <summary>
    /// Sends the same season-offer request as _Get_SeasonOffInfoGoods, but its handler also closes
    /// the purchase window, updates the shop layout and shows a message. _BuySeasonShopItems starts
    /// it when a purchase reports a changed discount rate.
    /// </summary>
    public static IEnumerator _Get_Refresh_SeasonOffInfoGoods()
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._GetSeasonOffInfoGoods, true, false);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            GetSeasonShopSetReq req = new GetSeasonShopSetReq();

            yield return RsNetwork.Get.RequestValrinor<GetSeasonShopSetRes>(req, Res_Get_Refresh_SeasonOffInfoGoods_Valrinor, 0.0f, true, 0.0f, true, true);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._GetSeasonOffInfoGoods, false, false);
    }

    /// <summary>
    /// On success it replaces the stored season offers before any UI step. The purchase window
    /// close and the layout update each depend on their own window or mode check.
    /// </summary>
    public static eCommonResponse Res_Get_Refresh_SeasonOffInfoGoods_Valrinor(Ref_CmdResult cmdResult, GetSeasonShopSetRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED    // 연결 실패.
            || cmdResult == Ref_CmdResult.SERVER_TIMEOUT     // 타임 아웃.
            || cmdResult == Ref_CmdResult.CONNECT_ERROR         // 연결 에러이므로 Pass!!
        )
        {
            return eCommonResponse.PassThrough;
        }

        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        CDShop.Get.SettingSeasonOffInfos(res);

        // 아이템 정보 갱신 알리고 창을 닫는다.
        if (RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.Shop_SeasonItem_Purchase))
        {
            RsUIWindow.CloseWindow(RsUIMode.WindowShopSeasonOffInfo);
        }

        // 상점에 갱신 포지션.
        if (RsUtil.IsExistModeNow(eRsUIMode.Shop_Main))
        {
            RsUIMode.WindowShop.UpdateLayout();
        }


        // Shown on every successful refresh, whether or not either window above was open.
        RsString.MsgBox(Ref_MessageBox.Shop_Sale_Rate_Change);


        return eCommonResponse.PassThrough;
    }


    #endregion

    #region E등급상점 - 상품 구매 요청.

    /// <summary>
    /// Resets IsChangeDisCountInfo before the request. Only the Valrinor handler sets it, on
    /// CHANGED_ITEM_DISCOUNT_RATE. Example: the server answers CHANGED_ITEM_DISCOUNT_RATE, so the
    /// flag becomes true and the refresh coroutine is requested. That coroutine reloads the season
    /// data and shows Shop_Sale_Rate_Change.
    /// </summary>
    public static IEnumerator _BuySeasonShopItems(List<int> SelectItemIdxs, int SelectAllPrice)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._BuySeasonOffInfoGoods, true, false);
        IsChangeDisCountInfo = false;
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            BuySeasonShopSetItemsReq req = new BuySeasonShopSetItemsReq();
            req.setItemIdList = SelectItemIdxs;
            // priceType is always sent as 1. priceValue carries the caller's total for all
            // selected items.
            req.priceType = 1;
            req.priceValue = SelectAllPrice;

            yield return RsNetwork.Get.RequestValrinor<BuySeasonShopSetItemsRes>(req, Res_BuySeasonShopItems_Valrinor, 0.0f, true, 0.0f, true, true);
            // Read after the yield, so it reflects the handler's result for this request only.
            if(IsChangeDisCountInfo == true)
            {
                // Handed to RsTask rather than yielded, so the buy lock below is released without
                // waiting for the refresh. The refresh takes its own _GetSeasonOffInfoGoods lock.
                RsTask.Get.Request(_Get_Refresh_SeasonOffInfoGoods());
            }
        }
        else
        {
            REQ_SEASONGOODS_BUY req = new REQ_SEASONGOODS_BUY();

            req.SelectItemIdxs = SelectItemIdxs;
            req.SelectAllPrice = SelectAllPrice;

            yield return RsNetwork.Get.Request<RES_SEASONGOODS_BUY>(req, Res_BuySeasonShopItems_Client, 0.0f);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._BuySeasonOffInfoGoods, false, false);
    }

    public static eCommonResponse Res_BuySeasonShopItems_Valrinor(Ref_CmdResult cmdResult, BuySeasonShopSetItemsRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED    // 연결 실패.
            || cmdResult == Ref_CmdResult.SERVER_TIMEOUT     // 타임 아웃.
            || cmdResult == Ref_CmdResult.CONNECT_ERROR         // 연결 에러이므로 Pass!!
        )
        {
            return eCommonResponse.PassThrough;
        }
        // A shortage shows the cash message and returns PassThrough, so this code never reaches
        // NextExecute.
        if(cmdResult == Ref_CmdResult.NOT_ENOUGH_PRICE)
        {
            RsUtil.ShowNotEnoughValueMsgBox(Ref_PriceType.CASH);
            return eCommonResponse.PassThrough;
        }
        // A changed discount rate is only flagged here. The coroutine that sent the request starts
        // the refresh after its yield.
        if(cmdResult == Ref_CmdResult.CHANGED_ITEM_DISCOUNT_RATE)
        {
            IsChangeDisCountInfo = true;
            return eCommonResponse.PassThrough;
        }
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        // Profile update and message run only when the response body exists; a null body still
        // returns PassThrough.
        if(res != null)
        {
            RsGlobalUserMgr.Get.MyData.UpdateBySeasonShopSetItems(res);
            // 최상단 메쎄지 출력.
            RsUIMode.WindowShopSeasonOffInfo.MsgBuySelectItem();
        }

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Client-backend purchase handler. It has no not-enough-price or discount-change branches, so
    /// those codes fall through to NextExecute.
    /// </summary>
    public static eCommonResponse Res_BuySeasonShopItems_Client(Ref_CmdResult cmdResult, RES_SEASONGOODS_BUY res, EventArgs args)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED    // 연결 실패.
            || cmdResult == Ref_CmdResult.SERVER_TIMEOUT     // 타임 아웃.
            || cmdResult == Ref_CmdResult.CONNECT_ERROR         // 연결 에러이므로 Pass!!
        )
        {
            return eCommonResponse.PassThrough;
        }

        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsGlobalUserMgr.Get.MyData.UpdateBySeasonGoodsBuy(res);

        // 최상단 메쎄지 출력.
        RsUIMode.WindowShopSeasonOffInfo.MsgBuySelectItem();


        return eCommonResponse.PassThrough;
    }


#endregion

#region NPC 상점

    /// <summary>
    /// IsRequest_GetShopNpc_GoodsList is false while the request runs and true once the lock is
    /// released. ShopNpcUpdateByLevelUp and IsShopNpcForceUpdate are set before the yield because
    /// the handler reads them. On the client backend, IsLevelup and IsDailyReset are not used, and
    /// ShopNpcUpdateByLevelUp keeps its previous value.
    /// </summary>
    public static IEnumerator _GetShopNpc_GoodsList(bool IsForceUpdate = false, bool IsLevelup = false, bool IsDailyReset = false)
    {
        IsRequest_GetShopNpc_GoodsList = false;
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._GetShopNpcGoods, true, false);
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            ShopNpcUpdateByLevelUp = IsLevelup;
            IsShopNpcForceUpdate = IsForceUpdate;
            GetNpcShopGoodsReq req = new GetNpcShopGoodsReq();
            req.isForceUpdate = IsForceUpdate;
            if(IsLevelup == true)
            {
                // Called only for level-up refreshes, before the request is sent.
                CDHudDisplay.SettingBegin(false, false, false, false);
            }
            yield return RsNetwork.Get.RequestValrinor<GetNpcShopGoodsRes>(req, Res_GetShopNpcGoodsList_Valrinor, 0.0f, true, 0.0f, true, true);

            if(IsDailyReset == true)
            {
                // Runs after the yield, so it follows the handler's SetShopNpcGoods call. It runs
                // whatever result the request returned.
                CDShopNpc.Get.UpdateTime = RsUtil.GetNextDailyResetTime(eStandardTime.Kst);
            }
        }
        else
        {
            IsShopNpcForceUpdate = IsForceUpdate;
            REQ_GOODS_NPCSHOP req = new REQ_GOODS_NPCSHOP();
            req.IsForceUpdate = IsForceUpdate;
            yield return RsNetwork.Get.Request<RES_GOODS_NPCSHOP>(req, Res_GetShopNpcGoodsList_Client, 0.0f);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._GetShopNpcGoods, false, false);
        IsRequest_GetShopNpc_GoodsList = true;
    }

    /// <summary>
    /// After the result checks, a null body returns PassThrough before any state changes. Money is
    /// applied unless this is a level-up refresh. The goods are stored with the server receive
    /// time, then the NPC window is refreshed or marked, and level-up extras are applied.
    /// </summary>
    public static eCommonResponse Res_GetShopNpcGoodsList_Valrinor(Ref_CmdResult cmdResult, GetNpcShopGoodsRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED    // 연결 실패.
            || cmdResult == Ref_CmdResult.SERVER_TIMEOUT     // 타임 아웃.
            || cmdResult == Ref_CmdResult.CONNECT_ERROR         // 연결 에러이므로 Pass!!
)
        {
            return eCommonResponse.PassThrough;
        }

        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }
        if(res == null)
        {
            return eCommonResponse.PassThrough;
        }

        if(res.money != null && RsGlobalUserMgr.Get.MyData != null && RsGlobalUserMgr.Get.MyData.Profile != null && ShopNpcUpdateByLevelUp == false) // 레벨업 되면서 갱신할때는 홀딩금액('D'로 표시된거) 초기화 안시킨다.
        {
            RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.money);
        }
        // The etc data records the received items before the goods are stored below.
        if(RsNetwork.Kind == eRsNetworkKind.Valrinor && CDShopNpc.Get.ShopNpcEtcData != null)
        {
            CDShopNpc.Get.ShopNpcEtcData.SetShopNpc(res.npcShopItems);
        }
        CDShopNpc.Get.SetShopNpcGoods(res.npcShopItems, RsNetwork.PacketRecvServerTime);

        // NPC 상점 갱신해 주기. ( 불러온 정보 자료형에 넣어 준 이후로 해야 함. )
        if (RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.Shop_Npc) == false)
        {
            CDShopNpc.Get.IsUpdateList = false;
        }
        else
        {
            if (RsNetwork.Kind == eRsNetworkKind.Valrinor && CDShopNpc.Get.ShopNpcEtcData != null)
            {
                CDShopNpc.Get.ShopNpcEtcData.ClearShopNpcEtc();
            }

            if (RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.Shop_Npc))
            {
                if (IsShopNpcForceUpdate == true)
                {
                    RsUIMode.WindowShopNpc.UpdateStockProcess();
                }
                else
                {
                    RsUIMode.WindowShopNpc.UpdateShopNpcWindow();
                }
            }
        }

        // 갱신 후 처리.
        if (ShopNpcUpdateByLevelUp == true)
        {
            if (RsNetwork.Kind == eRsNetworkKind.Valrinor && CDShopNpc.Get.ShopNpcEtcData != null)
            {
                CDShopNpc.Get.ShopNpcEtcData.AddNewRefresh();
            }
            RsUIMode.WindowShopNpc.SetNewGoodsStocked(true);
        }

        return eCommonResponse.PassThrough;
    }

    // 퀘스트 체크 전용
    public static eCommonResponse Res_GetShopNpcGoodsList_Quest_Valrinor(Ref_CmdResult cmdResult, GetNpcShopGoodsRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED    // 연결 실패.
            || cmdResult == Ref_CmdResult.SERVER_TIMEOUT     // 타임 아웃.
            || cmdResult == Ref_CmdResult.CONNECT_ERROR         // 연결 에러이므로 Pass!!
        )
        {
            return eCommonResponse.PassThrough;
        }

        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.money);

        CDShopNpc.Get.SetShopNpcGoods(res.npcShopItems, RsNetwork.PacketRecvServerTime);

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Client-backend counterpart of the goods list handler. Instead of setting money from the
    /// response, it charges the response's price, then stores the goods.
    /// </summary>
    public static eCommonResponse Res_GetShopNpcGoodsList_Client(Ref_CmdResult cmdResult, RES_GOODS_NPCSHOP res, EventArgs args)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED    // 연결 실패.
            || cmdResult == Ref_CmdResult.SERVER_TIMEOUT     // 타임 아웃.
            || cmdResult == Ref_CmdResult.CONNECT_ERROR         // 연결 에러이므로 Pass!!
        )
        {
            return eCommonResponse.PassThrough;
        }

        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        // 가격.
        if (res.PriceValue > 0)
        {
            RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(res.PriceType, res.PriceValue, false);
        }

        // 백업 및 갱신.
        CDShopNpc.Get.SetShopNpcGoods(res.dbShopNpc);

        // NPC 상점 갱신해 주기. ( 불러온 정보 자료형에 넣어 준 이후로 해야 함. )
        if (RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.Shop_Npc) == false)
        {
            CDShopNpc.Get.IsUpdateList = false;
        }
        else
        {
            if (RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.Shop_Npc) == true)
            {
                if (IsShopNpcForceUpdate == true)
                {
                    RsUIMode.WindowShopNpc.UpdateStockProcess();
                }
                else
                {
                    RsUIMode.WindowShopNpc.UpdateShopNpcWindow();
                }
            }
        }


        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// On Valrinor, the request is sent only when DBC_ShopGoods has an entry for the id. Otherwise
    /// no request is made and the lock is simply released.
    /// </summary>
    public static IEnumerator _ShopNpc_GoodsPassStockTime(int ShopGoodsId)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);
        // Kept in a static because the Valrinor response carries its own shop id, but the etc data
        // update uses the requested one.
        ReqGoodsBuyShopId = ShopGoodsId;
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            SetStockTimeOfNpcShopReq req = new SetStockTimeOfNpcShopReq();
            req.shopId = ShopGoodsId;
            DBC_ShopGoods dbcShopGoods = DBC_ShopGoods.GetData(ShopGoodsId, true);
            if (dbcShopGoods != null)
            {
                yield return RsNetwork.Get.RequestValrinor<SetStockTimeOfNpcShopRes>(req, Res_ShopNpc_GoodsPassStockTime_Valrinor, 0.0f, true, 0.0f, true, true);
            }
        }
        else
        {
            REQ_GOODS_PASS_STOCKTIME req = new REQ_GOODS_PASS_STOCKTIME();
            req.ShopGoodsId = ShopGoodsId;
            yield return RsNetwork.Get.Request<RES_GOODS_PASS_STOCKTIME>(req, Res_ShopNpc_GoodsPassStockTime_Client, 0.0f);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
    }

    /// <summary>
    /// Money comes from the response. The etc data is marked with the requested id kept in
    /// ReqGoodsBuyShopId, while stock time, focus and refresh use the response's npcShopId. buyTime
    /// is converted from a Unix timestamp before it is stored.
    /// </summary>
    public static eCommonResponse Res_ShopNpc_GoodsPassStockTime_Valrinor(Ref_CmdResult cmdResult, SetStockTimeOfNpcShopRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED    // 연결 실패.
            || cmdResult == Ref_CmdResult.SERVER_TIMEOUT     // 타임 아웃.
            || cmdResult == Ref_CmdResult.CONNECT_ERROR         // B1 - 연결 에러이므로 Pass!!
        )
        {
            return eCommonResponse.PassThrough;
        }

        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }



        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.money);
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            CDShopNpc.Get.ShopNpcEtcData.SetShopNpcForce(ReqGoodsBuyShopId);
        }
        CDShopNpc.Get.SetGoodsPassStockTime(res.npcShopId, RsUtil.UnixTimeStampToDateTime(res.buyTime));
        RsUIMode.WindowShopNpc.FocusSlotByShopGoodsId(res.npcShopId, eRsIndicatorOption.DespawnByTouch);
        RsUIMode.WindowShopNpc.UpdateShopNpcWindow(false);


        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Charges the price only when PriceValue is above 0. It then records the pass with the
    /// response's ShopGoodsId, using the one-argument overload with no time, and refreshes the
    /// window.
    /// </summary>
    public static eCommonResponse Res_ShopNpc_GoodsPassStockTime_Client(Ref_CmdResult cmdResult, RES_GOODS_PASS_STOCKTIME res, EventArgs args)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED    // 연결 실패.
            || cmdResult == Ref_CmdResult.SERVER_TIMEOUT     // 타임 아웃.
            || cmdResult == Ref_CmdResult.CONNECT_ERROR         // B1 - 연결 에러이므로 Pass!!
        )
        {
            return eCommonResponse.PassThrough;
        }

        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        if (res.PriceValue > 0)
        {
            RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(res.PriceType, res.PriceValue, false);
        }

        // 구했다고 쳤으니까 DB 갱신은 해준다.
        CDShopNpc.Get.SetGoodsPassStockTime(res.ShopGoodsId);
        RsUIMode.WindowShopNpc.UpdateShopNpcWindow();
        return eCommonResponse.PassThrough;
    }


#endregion


#region 친구 정보 EtcData

    /// <summary>
    /// Removes the FriendInvite etc-data entry for each id in RemoveFriendIds, one request at a
    /// time, each yielded before the next. On other backends only the lock is taken and released.
    /// </summary>
    public static IEnumerator _RemoveEtcData_FriendInfo()
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            if(RemoveFriendIds != null)
            {
                // The ids are copied into a new list, so the loop works through this copy even if
                // RemoveFriendIds changes while a removal is yielded.
                List<string> RemoveEtcDataByFriendIds = new List<string>();
                for (int i = 0; i < RemoveFriendIds.Count; i++)
                {
                    string Ids = RemoveFriendIds[i];
                    RemoveEtcDataByFriendIds.Add(Ids);
                }
                for (int i = 0; i < RemoveEtcDataByFriendIds.Count; i++)
                {
                    string Ids = RemoveEtcDataByFriendIds[i];
                    yield return RsNetworkEtcData.Get.RequestRemoveEtcData(eEtcDataType.FriendInvite, Ids);
                }
            }
            yield return null;
        }
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
    }



#endregion


#region 버전3.0 NPCBook

    /// <summary>
    /// Removes every loaded NPCBookTagInfo etc-data entry, one key per yielded request, only on the
    /// Valrinor backend.
    /// </summary>
    public static IEnumerator _RemoveEtcData_NPCBookTag()
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            Dictionary<string, string> resultDic = RsNetworkEtcData.Get.GetLoadedEtcDataByType(eEtcDataType.NPCBookTagInfo);
            if(resultDic != null)
            {
                // Keys are copied into a list, so the loop does not enumerate the dictionary
                // across the yielded removals.
                List<string> keys = new List<string>(resultDic.Keys);
                for (int i = 0; i < keys.Count; i++)
                {
                    string key = keys[i];
                    yield return RsNetworkEtcData.Get.RequestRemoveEtcData(eEtcDataType.NPCBookTagInfo, key);
                }
            }
            yield return null;
        }
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
    }


#endregion


#region ETCData

    /// <summary>
    /// Serializes the local GameOption to JSON and stores it as the GameOption etc data under the
    /// key "Json". This coroutine has no backend check, so it sends on either kind.
    /// </summary>
    public static IEnumerator _SetEtcData_GameOption()
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._Etc_GameOption, true, false);

        string gameOptionJson = RsNetFunction.ToJson(RsGlobalLocalDBMgr.Get.GameOption);

        yield return RsNetworkEtcData.Get.RequestSetEtcData(eEtcDataType.GameOption, "Json", gameOptionJson);

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._Etc_GameOption, false, false);
    }


#endregion
#endregion
}
