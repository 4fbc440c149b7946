/*
 * Sends server requests for opening random and selection boxes, expanding farm slots, reserving
 * farm jobs, completing reserved farms at once, harvesting and applying ampoules, and applies each
 * reply to local user data and open windows. Each request coroutine turns on a packet-wait lock,
 * builds and awaits a request only when RsNetwork.Kind is Valrinor, then turns the lock off; a
 * static handler with the matching response type consumes the reply. Reserved farming and ampoule
 * use work in two phases: the Do_ methods check one tap and collect ids into static lists, and the
 * End_ methods start a coroutine that sends the whole list in one request. FarmingSelectState and
 * UseAmpouleState track where each phase is, and the handlers return NextExecute on failure and
 * PassThrough after applying a successful reply.
 */
using UnityEngine;
using ZenteDex;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

public static partial class RsRequest
{
    /// <summary>
    /// The wait window is locked under _GetSaleGroup; for any network kind other than Valrinor no
    /// request is built, and the lock is only switched on and off again.
    /// </summary>
    public static IEnumerator OpenRandomBox(int itemId)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._GetSaleGroup, true);
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            ZenteDex.Network.OpenRandomBoxReq req = new OpenRandomBoxReq();
            req.boxItemId = itemId;
            // Yielding the request keeps the lock on until RequestValrinor finishes, and the reply
            // goes to OnRes_OpenRandomBox_Valrinor.
            yield return RsNetwork.Get.RequestValrinor<OpenRandomBoxRes>(req, OnRes_OpenRandomBox_Valrinor);
        }
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._GetSaleGroup, false);
    }

    /// <summary>
    /// On success it closes the treasure box window and shows the rewards with the last flag false.
    /// Both branches return PassThrough, so a failed result gets no extra handling here.
    /// </summary>
    private static ZenteDex.Network.eCommonResponse OnRes_OpenRandomBox_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.OpenRandomBoxRes res, EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            RsUIMode.WindowTreaseurBox.Close();
            RsUIMode.WindowTutorialReward.ShowTreasureBoxReward(res.givenRewards, res.modifiedStackItems, res.modifiedUserDressroomItems, false);

            return ZenteDex.Network.eCommonResponse.PassThrough;
        }

        return ZenteDex.Network.eCommonResponse.PassThrough;
    }

    /// <summary>
    /// The caller's selectList object is placed into the request as it is, with no copy made here.
    /// </summary>
    public static IEnumerator OpenSelectBox(int itemId, List<int> selectList)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._GetSaleGroup, true);
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            ZenteDex.Network.SelectBoxReq req = new SelectBoxReq();
            req.boxItemId = itemId;
            req.selectItemIdList = selectList;
            yield return RsNetwork.Get.RequestValrinor<SelectBoxRes>(req, OnRes_OpenSelectBox_Valrinor);
        }
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._GetSaleGroup, false);
    }

    /// <summary>
    /// Unlike the random box handler, this one closes the confirm, select and box windows in turn
    /// and passes true as the last reward flag.
    /// </summary>
    private static ZenteDex.Network.eCommonResponse OnRes_OpenSelectBox_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.SelectBoxRes res, EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            RsUIMode.WindowTreaseurSelectConfirm.Close();
            RsUIMode.WindowTreaseurSelectBox.Close();
            RsUIMode.WindowTreaseurBox.Close();
            RsUIMode.WindowTutorialReward.ShowTreasureBoxReward(res.givenRewards, res.modifiedStackItems, res.modifiedUserDressroomItems, true);

            return ZenteDex.Network.eCommonResponse.PassThrough;
        }

        return ZenteDex.Network.eCommonResponse.PassThrough;
    }

    /// <summary>
    /// priceType is forwarded unchanged. For the Client kind the coroutine only waits one frame
    /// before the lock is released.
    /// </summary>
    public static IEnumerator _ExpandFarmSlotSize(long userFieldObjectId, int farmSlotIndex, int priceType)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._MineSlotExtend, true);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            ZenteDex.Network.ExpandFarmSlotSizeReq req = new ZenteDex.Network.ExpandFarmSlotSizeReq();
            req.userFieldObjectId = userFieldObjectId;
            req.farmSlotIndex = farmSlotIndex;
            req.priceType = priceType;
            yield return RsNetwork.Get.RequestValrinor<ExpandFarmSlotSizeRes>(req, OnResExpandFarmSlotSize_Valrinor);
        }
        else if (RsNetwork.Kind == eRsNetworkKind.Client)
        {
            yield return null;
        }
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._MineSlotExtend, false);
    }

    /// <summary>
    /// On success it applies money and slot data from the reply, refreshes the multi-slot window if
    /// it is open, then shows the slot-open message and closes the extend popup.
    /// </summary>
    static ZenteDex.Network.eCommonResponse OnResExpandFarmSlotSize_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.ExpandFarmSlotSizeRes res, EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }

        if (res.money != null) {
            // Money is written to both the real profile and the edit-mode profile so the two stay
            // equal.
            RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.money);
            CDEditMode.Get.EditProfile.SetByDB(res.money);
        }
        if (res.userFarmSlotData != null)
        {
            UserFarmSlotData userFarmSlotData = res.userFarmSlotData;
            RsGlobalUserMgr.Get.MyData.Home.SetUserFarmSlotData(userFarmSlotData);
            if (RsUIMode.WindowMineMultiSlot != null)
            {
                if (RsUIMode.WindowMineMultiSlot.IsShowWindow)
                {
                    RsUIMode.WindowMineMultiSlot.UpdateMineSlot(false);
                    // The effect index is the last slot: after an expansion to slotSize 3 it plays
                    // on index 2.
                    RsUIMode.WindowMineMultiSlot.OnPlayNewSlotOpenEffect(userFarmSlotData.slotSize - 1);

                    if (!RsUIMode.WindowFarmingBottomList.IsShowFarmingData)
                    {
                        // When the bottom list is not already showing farming data, it switches to
                        // reserved-farm selection for the window's placement object.
                        RsUIMode.WindowFarmingBottomList.ShowReservedFarmSelect(RsUIMode.WindowMineMultiSlot.m_placementObj);
                    }
                }
            }
        }

        // The message and the popup close also run when the reply had no slot data.
        RsString.MsgBox(Ref_MessageBox.Farm_Slot_Open);
        RsUIWindow.CloseWindow(RsUIMode.WindowPopupExtend);

        return ZenteDex.Network.eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Checks one tap during reserved farming and queues farmID into m_reservedFarmingIds. It
    /// returns false during the tutorial, for a null placement or context, a non-BaseFarming
    /// object, an item id other than targetItemID, missing farm data, or a failed price or item
    /// check. Once those checks pass it returns true, whether or not the id fit under the slot
    /// count.
    /// </summary>
    public static bool Do_Reserve_Farming_Select_One(RsPlacementObject placementObject, int farmID, int targetItemID)
    {
        if (Constants.IsStartTutorial) {
            return false;
        }
        if (placementObject == null)
        {
            return false;
        }

        var fieldObject = placementObject.contextData;
        if (fieldObject == null)
        {
            return false;
        }

        if (fieldObject.FarmingKind != CDFieldObject.eFarmingKind.BaseFarming)
        {
            return false;
        }

        if (fieldObject.Item_ID != targetItemID)
        {
            return false;
        }

        var data = DBC_FarmData.GetData(farmID, true);
        if (data != null)
        {
            int itemCount = 0;
            switch (data.FarmType)
            {
                case Type_FarmType.RESERVETYPE:
                    // The first call, with true, decides whether the price can be paid; only then
                    // is the call repeated with false. Both act on the edit-mode profile, which
                    // _ReservedFarming_Select later re-inits from the real profile.
                    if (CDEditMode.Get.EditProfile.PaymentPrice(data.BuyPriceType, data.BuyPriceValue, true))
                    {
                        CDEditMode.Get.EditProfile.PaymentPrice(data.BuyPriceType, data.BuyPriceValue, false);
                    }
                    else
                    {
                        RsUtil.ShowNotEnoughValueMsgBox(data.BuyPriceType);
                        return false;
                    }
                    break;
                // This type only requires at least one of the used item; the number of ids already
                // queued is not compared.
                case Type_FarmType.USEITEMTYPE:
                    itemCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(data.UseItemId, true, true);
                    if (0 >= itemCount)
                    {
                        return false;
                    }
                    break;
                case Type_FarmType.RESERVEUSEITEMTYPE:
                    // Every queued id counts against the item stock, whatever type queued it: with
                    // 3 items and 3 ids already queued the tap is refused.
                    itemCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(data.UseItemId, true, true);
                    if (0 >= itemCount || m_reservedFarmingIds.Count >= itemCount){
                        return false;
                    }
                    break;
            }

            // When the sprite resource does not match the field object, the furniture is rebuilt
            // from the context data and fetched again by client key. placementObject is reassigned
            // so the animation and key below use the new object, and the saved sorting layer and
            // order are put back on it.
            if (!placementObject.IsSameResourceName(fieldObject))
            {
                var sortingLayerName = placementObject.MyLastSortingLayerName;
                var sortingOrder = placementObject.MyStartSortingOrder;
                
                ObjectManager.instance.RemoveFurniture(placementObject, false);
                ObjectManager.instance.AddFurniture(fieldObject, false);
                ObjectManager.instance.ApplyContextDataByClientKey(fieldObject.FieldObject_ClientKey, fieldObject, false);
        
                placementObject = ObjectManager.instance.GetFurnitureByClientKey(fieldObject.FieldObject_ClientKey);
                // sortingOrder is passed by ref, so SetSpriteDepth may change the local copy.
                placementObject.SetSpriteDepth(sortingLayerName, ref sortingOrder);

                RsFieldDepthChecker.AddToSettingDepthDic(placementObject);
            }

            placementObject.SetAniState(eRsPlacementAnimState.Char_Farming_Start);

            // Without slot data the slot count stays 0, and no id is queued.
            var slotData = RsGlobalUserMgr.Get.MyData.Home.GetUserFarmSlotDataById(fieldObject.FieldObject_UniqueKey);

            var slotCount = 0;
            if (slotData != null)
            {
                slotCount = slotData.slotSize;
            }
            // Example: with slotSize 3 and 2 ids queued the third is added, while a fourth tap
            // passes all checks but adds nothing.
            if (m_reservedFarmingIds.Count < slotCount) {
                // Each added id overwrites the stored object key, and the single request later
                // sends every queued id for this one key.
                m_reservedFieldObject = placementObject.FieldObject_UniqueKey;
                m_reservedFarmingIds.Add(farmID);

                if (data.FarmType == Type_FarmType.RESERVEUSEITEMTYPE)
                {
                    // Example: 5 items and 2 queued ids show a remaining count of 3.
                    var leftCount = itemCount - m_reservedFarmingIds.Count;
                    RsUIMode.WindowFarmingBottomList.SetSlotCount(data.UseItemId, leftCount);
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only from Start with at least one queued id does it set End, schedule the send coroutine and
    /// return true; that coroutine later sets the state back to None. In every other case it
    /// refreshes an open multi-slot window, sets None and returns false without clearing the list.
    /// </summary>
    public static bool End_ReservedFarming_Select(float waitSeconds)
    {
        if (FarmingSelectState == RsRequest.eFarmingSelectState.Start)
        {
            FarmingSelectState = RsRequest.eFarmingSelectState.End;
            if (m_reservedFarmingIds != null && m_reservedFarmingIds.Count > 0)
            {
                RsTask.Get.Request(_ReservedFarming_Select(waitSeconds));
                return true;
            }
        }

        if (RsUIMode.WindowMineMultiSlot != null)
        {
            if (RsUIMode.WindowMineMultiSlot.IsShowWindow)
            {
                RsUIMode.WindowMineMultiSlot.UpdateSlot(false);
            }
        }
        FarmingSelectState = RsRequest.eFarmingSelectState.None;
        return false;
    }

    /// <summary>
    /// Sends the queued reservation after an optional delay and clears it afterwards, holding the
    /// CheckOnce lock the whole time.
    /// </summary>
    public static IEnumerator _ReservedFarming_Select(float waitSeconds)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);
        if (waitSeconds > 0)
        {
            // A delay of 0 or less skips the wait.
            yield return new WaitForSeconds(waitSeconds);
        }
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            ZenteDex.Network.SelectFarmObjectWithReservationReq req = new SelectFarmObjectWithReservationReq();
            req.userFieldObjectId = m_reservedFieldObject;
            // The request holds the same list object that is cleared further down, after the
            // request has been awaited.
            req.reservedFarmIds = m_reservedFarmingIds;
            yield return RsNetwork.Get.RequestValrinor<SelectFarmObjectWithReservationRes>(req, OnRes_ReservedFarming_Select_Valrinor);
        }
        else if (RsNetwork.Kind == eRsNetworkKind.Client)
        {

        }
        // Re-initing the edit-mode profile from the real profile undoes the local payments made
        // while selecting; it runs whatever the result of the request was.
        CDEditMode.Get.EditProfile.Init(RsGlobalUserMgr.Get.MyData.Profile);

        if (m_reservedFarmingIds != null)
        {
            // Clearing here and resetting the state readies the next selection round.
            m_reservedFarmingIds.Clear();
        }
        FarmingSelectState = RsRequest.eFarmingSelectState.None;

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
    }

    /// <summary>
    /// On success it applies money and changed stack items, then writes each returned farm entry to
    /// the field object named in the reply and refreshes an open multi-slot window.
    /// </summary>
    private static ZenteDex.Network.eCommonResponse OnRes_ReservedFarming_Select_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.SelectFarmObjectWithReservationRes res, System.EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }

        if (res.money != null)
        {
            RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.money);
        }

        if (res.modifiedStackItems != null)
        {
            RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(res.modifiedStackItems);
        }

        if (res.reservedFarmData != null)
        {
            var fieldObject = RsGlobalUserMgr.Get.MyData.Home.GetFieldObjectByFieldObjectUniqueKey(res.userFieldObjectId);
            for (int i = 0; i < res.reservedFarmData.Count; ++i)
            {
                var data = res.reservedFarmData[i];
                if (data != null)
                {
                    // An entry whose regTime equals the current farm's, or arrives while the
                    // current farm's regTime is 0, is written into the current farm; any other
                    // entry is stored as a reservation. fieldObject is used without a null check.
                    if (fieldObject.CurrentFarm.userFarmData.regTime == data.regTime || fieldObject.CurrentFarm.userFarmData.regTime == 0)
                    {
                        fieldObject.CurrentFarm.SetByDB(data);
                    }
                    else
                    {
                        fieldObject.SetReservedFarmDataToCDFarm(data);
                    }
                }
            }
        }

        if (RsUIMode.WindowMineMultiSlot != null)
        {
            if (RsUIMode.WindowMineMultiSlot.IsShowWindow)
            {
                RsUIMode.WindowMineMultiSlot.UpdateSlot(false);
            }
        }
        return ZenteDex.Network.eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Asks the server to complete one reserved farm, named by object id and registration time,
    /// under the _ImmediateFarming lock.
    /// </summary>
    public static IEnumerator _ImmediateReserveFarming(long userFieldObjectId, long reservedFarmRegTime)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._ImmediateFarming, true);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            ZenteDex.Network.CompleteReservedFarmingObjectReq req = new CompleteReservedFarmingObjectReq();
            req.userFieldObjectId = userFieldObjectId;
            req.reservedFarmRegTime = reservedFarmRegTime;

            yield return RsNetwork.Get.RequestValrinor<CompleteReservedFarmingObjectRes>(req, OnRes_ImmedateReserveFarming_Valrinor);
        }
        else if (RsNetwork.Kind == eRsNetworkKind.Client)
        {
            yield return null;
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._ImmediateFarming, false);
    }

    /// <summary>
    /// Applies money to both profiles and places returned farm entries on the field object, then
    /// refreshes an open multi-slot window.
    /// </summary>
    static ZenteDex.Network.eCommonResponse OnRes_ImmedateReserveFarming_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.CompleteReservedFarmingObjectRes res, EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }

        if (res.money != null)
        {
            RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.money);
            CDEditMode.Get.EditProfile.SetByDB(res.money);
        }

        if (res.reservedFarmData != null)
        {
            var fieldObject = RsGlobalUserMgr.Get.MyData.Home.GetFieldObjectByFieldObjectUniqueKey(res.userFieldObjectId);
            for (int i = 0; i < res.reservedFarmData.Count; ++i)
            {
                var data = res.reservedFarmData[i];
                if (data != null)
                {
                    // Unlike the select handler, a current-farm regTime of 0 is not accepted here,
                    // so only an exact match updates the current farm.
                    if (fieldObject.CurrentFarm.userFarmData.regTime == data.regTime)
                    {
                        fieldObject.CurrentFarm.SetByDB(data);
                    }
                    else
                    {
                        fieldObject.SetReservedFarmDataToCDFarm(data);
                    }
                }
            }
        }

        if (RsUIMode.WindowMineMultiSlot != null)
        {
            if (RsUIMode.WindowMineMultiSlot.IsShowWindow)
            {
                RsUIMode.WindowMineMultiSlot.UpdateSlot(false);
            }
        }
        return ZenteDex.Network.eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Starts the harvest of one finished farm only if all its drops fit in the inventory. It
    /// returns false during the tutorial, for a null farm or Farm_ID of 0 or less, a farm not in
    /// Complete status, or any space shortage.
    /// </summary>
    public static bool Do_ReservedFarming_Harvest_One(RsPlacementObject placementObj, CDFarm cdFarm, Vector3 worldPos)
    {
        if (Constants.IsStartTutorial) {
            return false;
        }
        if (cdFarm != null && cdFarm.Farm_ID > 0)
        {
            if (cdFarm.CurrentStatus != CDFarm.eStatus.Complete)
            {
                return false;
            }

            // Base, rare and quest drops are summed per item id so the space check sees each item
            // once.
            Dictionary<int, int> actualDropItemDic = new Dictionary<int, int>();
            var enumerator = cdFarm.BaseItemDic.GetEnumerator();
            while (enumerator.MoveNext())
            {
                int key = enumerator.Current.Key;
                int count = enumerator.Current.Value;
                int delta = 0;
                // A missing key leaves delta at 0: item 10 with 2 in base and 1 in rare ends up as
                // 3.
                actualDropItemDic.TryGetValue(key, out delta);
                actualDropItemDic[key] = delta + count;
            }

            enumerator = cdFarm.RareItemDic.GetEnumerator();
            while (enumerator.MoveNext())
            {
                int key = enumerator.Current.Key;
                int count = enumerator.Current.Value;
                int delta = 0;
                actualDropItemDic.TryGetValue(key, out delta);
                actualDropItemDic[key] = delta + count;
            }

            enumerator = cdFarm.QuestItemDic.GetEnumerator();
            while (enumerator.MoveNext())
            {
                int key = enumerator.Current.Key;
                int count = enumerator.Current.Value;
                int delta = 0;
                actualDropItemDic.TryGetValue(key, out delta);
                actualDropItemDic[key] = delta + count;
            }

            int useStack = 0;
            int useUnique = 0;
            // sr is a flag set; stack and unique overflow are tested on their own, so both notices
            // can appear for one tap.
            CDUser.eEnoughItemSlotResult sr = RsGlobalUserMgr.Get.MyData.IsEnoughItemSlotCount(actualDropItemDic.Keys.ToArray(), actualDropItemDic.Values.ToArray(), ref useStack, ref useUnique);
            if ((sr & CDUser.eEnoughItemSlotResult.StackItemOver) == CDUser.eEnoughItemSlotResult.StackItemOver)
            {
                if ((sr & CDUser.eEnoughItemSlotResult.IsCanInventoryExpand) == CDUser.eEnoughItemSlotResult.IsCanInventoryExpand)
                {
                    RsUIMode.WindowPopupExtend.ShowInventoryExtendWindow(RsString.Get(Ref_GameString.Store_Failed_Add_Space));
                }
                else
                {
                    RsString.MsgBox(Ref_MessageBox.Farming_Failed_No_Space);
                }
            }
            if ((sr & CDUser.eEnoughItemSlotResult.UniqueItemOver) == CDUser.eEnoughItemSlotResult.UniqueItemOver)
            {
                if ((sr & CDUser.eEnoughItemSlotResult.IsCanDressroomExpand) == CDUser.eEnoughItemSlotResult.IsCanDressroomExpand)
                {
                    RsUIMode.WindowPopupExtend.ShowDressRoomExtendWindow(RsString.Get(Ref_GameString.Store_Failed_Add_Dressroom));
                }
                else
                {
                    RsString.MsgBox(Ref_MessageBox.Farming_Failed_No_Dressroom);
                }
            }

            // The harvest starts only when the result is exactly None, with no flag set at all.
            if (sr == CDUser.eEnoughItemSlotResult.None)
            {
                RsTask.StartCoroutine(_Do_HarvestReservedFarming(placementObj, cdFarm, worldPos));
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The Vector3 passed by Do_ReservedFarming_Harvest_One converts implicitly to this Vector2
    /// parameter, dropping z.
    /// </summary>
    public static IEnumerator _Do_HarvestReservedFarming(RsPlacementObject placementObj, CDFarm cdFarm, Vector2 worldPos)
    {
        // The dictionaries returned by DeepCopyDictionary are iterated instead of the farm's own,
        // and the harvest request is queued only after this display work.
        var baseItemDic = ZenteDex.Network.RsNetFunction.DeepCopyDictionary(cdFarm.BaseItemDic);
        var RareItemDic = ZenteDex.Network.RsNetFunction.DeepCopyDictionary(cdFarm.RareItemDic);
        var questItemDic = ZenteDex.Network.RsNetFunction.DeepCopyDictionary(cdFarm.QuestItemDic);

        // createIndex is shared by ref across every AddItem call and AddExp, so each result object
        // receives the next index in turn.
        int createIndex = 0;
        var enumerator = baseItemDic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var key = enumerator.Current.Key;
            var value = enumerator.Current.Value;

            // Entries with a count of 0 or less, or no result manager, produce no floating item.
            if (value > 0 && RsUIPanelResultObjMgr.Get != null)
            {
                RsUIPanelResultObjMgr.Get.AddItem(key, value, ref createIndex, true, worldPos);
            }
        }

        enumerator = RareItemDic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var key = enumerator.Current.Key;
            var value = enumerator.Current.Value;

            if (value > 0 && RsUIPanelResultObjMgr.Get != null)
            {
                RsUIPanelResultObjMgr.Get.AddItem(key, value, ref createIndex, true, worldPos);
            }
        }

        enumerator = questItemDic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var key = enumerator.Current.Key;
            var value = enumerator.Current.Value;

            if (value > 0 && RsUIPanelResultObjMgr.Get != null)
            {
                RsUIPanelResultObjMgr.Get.AddItem(key, value, ref createIndex, true, worldPos);
            }
        }

        if (RsUIPanelResultObjMgr.Get != null)
        {
            // Experience starts from the object's grid center, not from worldPos.
            RsUIPanelResultObjMgr.Get.AddExp(cdFarm.RewardUserExp, RsGlobalUserMgr.Get.MyData.LevelInfo.UserExp, ref createIndex, true, placementObj.GridCenterPosition);
        }

        RsTask.Get.Request(_HarvestReserveFarming(placementObj, cdFarm));

        yield return null;
    }

    public static IEnumerator _HarvestReserveFarming(RsPlacementObject placementObj, CDFarm cdFarm)
    {
        // isLastFarming is read before the request, so the handler's change to the reservation
        // list does not affect it; a null list counts as not last.
        var reservedFarmList = placementObj.contextData.ReservedFarmDataList;
        var isLastFarming = reservedFarmList != null && reservedFarmList.Count == 0;
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._Harvest_Reqeust, true);
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            ZenteDex.Network.HarvestFarmedObjectWithReservationReq req = new HarvestFarmedObjectWithReservationReq();
            req.harvestFarmObjectId = placementObj.FieldObject_UniqueKey;
            req.reservedFarmRegTime = cdFarm.userFarmData.regTime;

            // The handler reads this static field to find the object whose farm data it updates,
            // so it must be set before the request.
            ReserveFarmingPlacementObject = placementObj;
            yield return RsNetwork.Get.RequestValrinor<HarvestFarmedObjectWithReservationRes>(req, OnRes_HarvestReserveFarming_Valrinor);
        }
        else if (RsNetwork.Kind == eRsNetworkKind.Client)
        {
            yield return null;
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._Harvest_Reqeust, false);

        if (isLastFarming)
        {
            // After the last farm, the completion animation plays for its full duration before the
            // farm status goes back to Ready.
            placementObj.SetAniState(eRsPlacementAnimState.Produce_Select_Complete);
            float duration = placementObj.GetAniDuration(eRsPlacementAnimState.Produce_Select_Complete);
            if (duration > 0)
            {
                yield return new WaitForSeconds(duration);
            }
            cdFarm.CurrentStatus = CDFarm.eStatus.Ready;
        }
    }

    /// <summary>
    /// On success it applies level, money and stack items, then removes the harvested farm from the
    /// placement object stored in ReserveFarmingPlacementObject and refreshes an open multi-slot
    /// window.
    /// </summary>
    private static ZenteDex.Network.eCommonResponse OnRes_HarvestReserveFarming_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.HarvestFarmedObjectWithReservationRes res, System.EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }

        // Level and experience are written only when both values are above 0.
        if (res.userExp > 0 && res.userLevel > 0)
        {
            RsGlobalUserMgr.Get.MyData.LevelInfo.SetByDB(res.userLevel, res.userExp);
        }

        if (res.money != null)
        {
            RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.money);
        }

        if (res.stackItemInventory != null)
        {
            RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(res.stackItemInventory);
        }

        if (res.removedFarmRegTime > 0)
        {
            if (ReserveFarmingPlacementObject != null)
            {
                var currentFarm = ReserveFarmingPlacementObject.contextData.CurrentFarm;
                if (currentFarm != null)
                {
                    if (currentFarm.userFarmData != null)
                    {
                        // When the removed farm is the current one, the first reservation moves
                        // into the current farm, or the farm is reset if none is left; otherwise
                        // only the reservation with that regTime is dropped.
                        if (currentFarm.userFarmData.regTime == res.removedFarmRegTime)
                        {
                            var reservedList = ReserveFarmingPlacementObject.contextData.ReservedFarmDataList;
                            if (reservedList != null && reservedList.Count > 0)
                            {
                                var reservedFarm = reservedList[0];
                                if (reservedFarm != null)
                                {
                                    var regTime = currentFarm.userFarmData.regTime;
                                    currentFarm.SetByDB(reservedFarm.userFarmData);
                                    // The current farm keeps its own regTime: with current 100 and
                                    // next reservation 200, the data from 200 is loaded but
                                    // regTime stays 100.
                                    currentFarm.userFarmData.regTime = regTime;

                                    ReserveFarmingPlacementObject.contextData.RemoveReservedFarmData(reservedFarm);
                                }
                            }
                            else
                            {
                                currentFarm.ResetFarmData();
                            }
                        }
                        else
                        {
                            ReserveFarmingPlacementObject.contextData.RemoveReservedFarmByRegTime(res.removedFarmRegTime);
                        }
                    }
                }
            }
        }


        if (RsUIMode.WindowMineMultiSlot != null)
        {
            if (RsUIMode.WindowMineMultiSlot.IsShowWindow)
            {
                RsUIMode.WindowMineMultiSlot.UpdateSlot(false);
            }
        }
        return ZenteDex.Network.eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Begins an ampoule round only from None, recording the ampoule id and clearing earlier
    /// targets; it returns false while a round is already running.
    /// </summary>
    public static bool Start_Use_Ampoule_ReservedFarming(int ampouleId)
    {
        if (UseAmpouleState == eUseAmpouleState.None)
        {
            m_ampouleItemId = ampouleId;
            m_ampouleReservedFarmingIds.Clear();
            UseAmpouleState = eUseAmpouleState.Start;

            return true;
        }

        return false;
    }

    /// <summary>
    /// From Start with at least one target it queues the send and returns true, leaving the state
    /// at Start until the coroutine sets None; otherwise it sets None and returns false.
    /// </summary>
    public static bool End_Use_Ampoule_ReservedFarming(float waitSeconds)
    {
        if (UseAmpouleState == eUseAmpouleState.Start)
        {
            if (m_ampouleReservedFarmingIds != null && m_ampouleReservedFarmingIds.Count > 0)
            {
                RsTask.Get.Request(_UseAmpouleReserveFarm());

                return true;
            }
        }
        UseAmpouleState = eUseAmpouleState.None;
        return false;
    }

    /// <summary>
    /// Adds one farm, named by its regTime, to the ampoule targets once the placement object
    /// accepts this ampoule for it. It returns false during the tutorial, for null inputs, an
    /// unsuitable farm, or a farm already queued.
    /// </summary>
    public static bool Do_Use_Ampoule_ReservedFarming(RsPlacementObject placementObject, int ampouleId, CDFarm cdFarm)
    {
        if (Constants.IsStartTutorial)
        {
            return false;
        }

        if (placementObject == null)
        {
            return false;
        }

        if (cdFarm == null)
        {
            return false;
        }

        if (placementObject.IsPossibleUseAmpouleByCDFarm(ampouleId, cdFarm))
        {
            // regTime identifies the farm, so the same farm cannot be queued twice.
            if (m_ampouleReservedFarmingIds.Contains(cdFarm.userFarmData.regTime))
            {
                return false;
            }

            var itemCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(ampouleId, true, true);

            // One ampoule is counted per queued farm: with 3 ampoules and 1 farm queued, this farm
            // is added and the remaining count is 1.
            if (itemCount > m_ampouleReservedFarmingIds.Count)
            {
                placementObject.SetAniState(eRsPlacementAnimState.Char_Farming_Start);
                cdFarm.IsAmpouleReady = true;
                m_ampouleReservedFieldObject = placementObject.FieldObject_UniqueKey;
                m_ampouleReservedFarmingIds.Add(cdFarm.userFarmData.regTime);
                RsUIPanelFieldBalloon.Get.AddAmpouleBalloon(placementObject, true, true);
                // The reduced alpha and the balloon mark the farm as selected until the request is
                // sent.
                placementObject.SetAlpha(0.3f);

                var  leftCount = itemCount - m_ampouleReservedFarmingIds.Count;
                RsUIMode.WindowAmpouleInfo.SetCount(leftCount);
                RsUIMode.WindowFarmingBottomList.SetSlotCount(ampouleId, leftCount);

                // When the remaining count reaches 0 the farm stays queued, but the message box is
                // shown and false is returned.
                if (leftCount > 0)
                {
                    return true;
                }
                else
                {
                    RsString.MsgBox(Ref_MessageBox.Farming_Ample_Use_Failed);
                    return false;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Sends every queued ampoule target for the stored object in one request under the
    /// _UseAmpouleFarming lock.
    /// </summary>
    public static IEnumerator _UseAmpouleReserveFarm()
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._UseAmpouleFarming, true);

        // The regTimes are sent in ascending order: [300, 100, 200] becomes [100, 200, 300].
        m_ampouleReservedFarmingIds.Sort((reft, right) => reft.CompareTo(right));

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            ZenteDex.Network.UseAmpouleFarmObjectWithReservationReq req = new UseAmpouleFarmObjectWithReservationReq();
            req.userFieldObjectId = m_ampouleReservedFieldObject;
            req.usedAmpouleItemId = m_ampouleItemId;
            // The list is not cleared here; Start_Use_Ampoule_ReservedFarming clears it when the
            // next round begins.
            req.targetFarmDataRegTimes = m_ampouleReservedFarmingIds;

            yield return RsNetwork.Get.RequestValrinor<UseAmpouleFarmObjectWithReservationRes>(req, OnRes_UseAmpouleReserveFarm);
        }
        else if (RsNetwork.Kind == eRsNetworkKind.Client)
        {
            yield return null;
        }
        // The state returns to None whatever the result was, so a new round can start.
        UseAmpouleState = eUseAmpouleState.None;

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._UseAmpouleFarming, false);
    }
}
