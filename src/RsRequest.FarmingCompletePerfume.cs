/*
 * Sends farming, ampoule, perfume and timeline requests to the server and applies their responses
 * to the user data held by RsGlobalUserMgr. Each public entry point checks local state, then runs
 * or queues a coroutine that builds a request by RsNetwork.Kind, and each kind names its own
 * response handler. Most handlers return NextExecute when the command result is not SUCCESS and
 * PassThrough otherwise; the farming and ampoule handlers then update MyData and queue an
 * RsTask_SettingField refresh of the current field. Ampoule use is a session kept in the static
 * UseAmpouleState and ReqUseAmpouleInfo: Start_Use_Ampoule opens it, Do_Use_Ampoule adds objects,
 * End_Use_Ampoule sends or drops it, and _Use_Ampoule resets it after the response.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System.Collections;
using UnityEngine;

public static partial class RsRequest
{
    private static eCommonResponse OnRes_FarmingSelect_Client(Ref_CmdResult cmdResult, RES_FARMING_SELECT data, System.EventArgs args)
    {
        // The edit profile is re-initialised from the live profile before the result check, so it
        // runs even when the command failed.
        CDEditMode.Get.EditProfile.Init(RsGlobalUserMgr.Get.MyData.Profile);
        if (cmdResult != Ref_CmdResult.SUCCESS) return eCommonResponse.NextExecute;

        // A nonzero Result leaves the user data and the field untouched, yet the handler still
        // returns PassThrough.
        if (data.Result == 0)
        {
            RsGlobalUserMgr.Get.MyData.UpdateByFarmingSelect(data);
            CDField currentField = RsGlobalUserMgr.Get.MyData.Home.CurrentField;
            if (currentField != null)
            {
                // The refresh is queued with AddTaskAtNext rather than run here, and only when a
                // field is current; the user data above is updated either way.
                RsTask.Get.AddTaskAtNext(new RsTask_SettingField(
                    currentField, eRsSettingFieldOption.CharIsShow, data.FieldModifiedInfo, null, null, false));
            }
        }
        else
        {
            // On Error.
        }
        return eCommonResponse.PassThrough;
    }
    private static eCommonResponse OnRes_FarmingSelect_Valrinor(Ref_CmdResult cmdResult, SelectFarmObjectRes data,
        System.EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        // Unlike the Client handler, there is no inner Result code to check, so any SUCCESS
        // response is applied directly.
        if (cmdResult != Ref_CmdResult.SUCCESS) return eCommonResponse.NextExecute;
        
        RsGlobalUserMgr.Get.MyData.UpdateByFarmingSelect(data);
        // Only the updated objects are passed on. The field task takes the Valrinor form as its fifth
        // argument and the Client form as its third.
        var modifiedInfo = new ModifiedInfo<long, UserFieldObject>();
        // The response's updated objects are assigned as they are, so the task reads the same
        // dictionary the response holds.
        modifiedInfo.updated = data.updatedUserFieldObjects;
        CDField currentField = RsGlobalUserMgr.Get.MyData.Home.CurrentField;
        if (currentField != null)
        {
            RsTask.Get.AddTaskAtNext(new RsTask_SettingField(
                currentField, eRsSettingFieldOption.CharIsShow, null, null, modifiedInfo, false));
        }

        // The summon NPC is activated with a random farming action only on the Valrinor path. The
        // 0.5f value is passed to SetRandomSummonNPCAction.
        RsNPCManager.Get.SetSummonNPCActive(true, true);
        RsNPCManager.Get.SetRandomSummonNPCAction(Type_SummonNpcActionType.FARMING, 0.5f);
        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Returns true only when a completion request was queued; every refusal returns false, and
    /// only a failed payment also shows a message box.
    /// </summary>
    public static bool Do_Farming_Complete(RsPlacementObject placementObject)
    {
        // During the tutorial the completion is handled by RsLocalFarming and no server request is
        // made.
        if (Constants.IsStartTutorial)
        {
            return RsLocalFarming.Do_Farming_Complete(placementObject);
        }
        CDField cdField = RsGlobalUserMgr.Get.MyData.Home.CurrentField;
        CDFieldObject cdFieldObject = placementObject.contextData;
        // Collect farming objects are excluded here, so they never reach the pass payment below.
        if (null != cdField && null != cdFieldObject && CDFieldObject.eFarmingKind.CollectFarming != cdFieldObject.FarmingKind)
        {
            CDFarm currentFarm = cdFieldObject.CurrentFarm;
            // A Farm_ID of zero or less counts as no active farm, and the method falls through to
            // false.
            if (null != currentFarm && currentFarm.Farm_ID > 0)
            {
                Ref_PriceType passPriceType = currentFarm.FarmData.PassPriceType;
                int currentPassValue = currentFarm.CurrentPassValue;
                // A farm that is already Complete returns false without charging anything.
                if(CDFarm.eStatus.Complete != currentFarm.CurrentStatus)
                {
                    // PaymentPrice on the profile must return true before the request is queued;
                    // on false the user sees the not-enough message for that price type and
                    // nothing is sent.
                    if(!RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(passPriceType, currentPassValue))
                    {

                        RsUtil.ShowNotEnoughValueMsgBox(passPriceType);
                        return false;
                    }
                }
                else
                {
                    return false;
                }
                // The price type and value charged here are sent only on the Client server kind.
                // The Valrinor request carries just the field and the object.
                RsTask.Get.Request(_Farming_Complete(cdField.Field_ID, cdFieldObject.FieldObject_UniqueKey, passPriceType, currentPassValue));
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// fieldUniqueKey receives cdField.Field_ID from Do_Farming_Complete, which is why the Valrinor
    /// branch looks it up with GetFieldByFieldID.
    /// </summary>
    public static IEnumerator _Farming_Complete(int fieldUniqueKey, long fieldObjectUniqueKey, Ref_PriceType passPriceType, int passPriceValue)
    {
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            var req = new CompleteFarmingObjectReq();
            // The Valrinor request needs the field's unique key rather than its ID, so the field must
            // exist in Home for this ID.
            CDField field = RsGlobalUserMgr.Get.MyData.Home.GetFieldByFieldID(fieldUniqueKey);
            req.fieldSeq = field.Field_UniqueKey;
            req.farmingObjectId = fieldObjectUniqueKey;
            
            yield return RsNetwork.Get.RequestValrinor<CompleteFarmingObjectRes>(req, OnRes_FarmingComplete_Valrinor);
        }
        else
        {
            REQ_FARMING_COMPLETE req = new REQ_FARMING_COMPLETE();
            req.Field_ID = fieldUniqueKey;
            req.FieldObject_UniqueKey = fieldObjectUniqueKey;
            req.PassPriceType = passPriceType;
            req.PassPriceValue = passPriceValue;
            yield return RsNetwork.Get.Request<RES_FARMING_COMPLETE>(req, OnRes_FarmingComplete_Client);
        }
        // The extra null yield gives one more frame after the request coroutine ends.
        yield return null;
    }

    private static eCommonResponse OnRes_FarmingComplete_Client(Ref_CmdResult cmdResult, RES_FARMING_COMPLETE data, System.EventArgs args)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS) return eCommonResponse.NextExecute;

        // A nonzero Result means the server refused; nothing is updated and PassThrough is still
        // returned.
        if (data.Result == 0)
        {
            RsGlobalUserMgr.Get.MyData.UpdateByFarmingComplete(data);
            CDField currentField = RsGlobalUserMgr.Get.MyData.Home.CurrentField;
            if (currentField != null)
            {
                RsTask.Get.AddTaskAtNext(new RsTask_SettingField(
                    currentField, eRsSettingFieldOption.CharIsShow, data.FieldModifiedInfo, null, null, false));
            }
        }
        else
        {
            // On Error.
        }
        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// The completion response carries one userFieldObject, which both the user-data update and the
    /// field refresh use.
    /// </summary>
    private static eCommonResponse OnRes_FarmingComplete_Valrinor(Ref_CmdResult cmdResult, CompleteFarmingObjectRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS) return eCommonResponse.NextExecute;
        RsGlobalUserMgr.Get.MyData.UpdateByFarmingComplete(data);

        CDField currentField = RsGlobalUserMgr.Get.MyData.Home.CurrentField;
        if (currentField != null)
        {
            // The Valrinor response carries a single updated object, so it is wrapped in an update
            // map for the field refresh.
            var modifiedInfo = new ModifiedInfo<long, UserFieldObject>();
            modifiedInfo.updated = new System.Collections.Generic.Dictionary<long, UserFieldObject>();
            // The map is keyed by the object's own id, so the field task finds it by the same key
            // the user data uses.
            modifiedInfo.updated.Add(data.userFieldObject.id, data.userFieldObject);
            RsTask.Get.AddTaskAtNext(new RsTask_SettingField(
                currentField, eRsSettingFieldOption.CharIsShow, null, null, modifiedInfo, false));
        }
        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Moves None, then Start from Start_Use_Ampoule, then End from End_Use_Ampoule, and back to
    /// None either in End_Use_Ampoule when nothing was selected or at the end of _Use_Ampoule.
    /// </summary>
    public static eUseAmpouleState UseAmpouleState { get; set; }

    /// <summary>
    /// Opens a session only from None; while a session is open or a request is in flight the call
    /// returns false and the existing request is kept.
    /// </summary>
    public static bool Start_Use_Ampoule(int ampouleId)
    {
        if (eUseAmpouleState.None == UseAmpouleState)
        {
            CDEditMode.Get.EditProfile.Init(RsGlobalUserMgr.Get.MyData.Profile);
            ReqUseAmpouleInfo = new REQ_USE_AMPOULE();
            // ClientStartTime is the base that each selection's offset is measured from in the
            // Valrinor request.
            ReqUseAmpouleInfo.ClientStartTime = RsTimeSystem.UtcNow;
            // The field is fixed at session start, so _Use_Ampoule later looks up this field ID
            // even if the current field has changed.
            ReqUseAmpouleInfo.Field_ID = RsGlobalUserMgr.Get.MyData.Home.CurrentFieldID;
            ReqUseAmpouleInfo.AmpouleItemId = ampouleId;
            ReqUseAmpouleInfo.AddEntityDic.Clear();
            UseAmpouleState = eUseAmpouleState.Start;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Returns true whenever a started session is ended, whether or not a request is sent;
    /// waitSeconds is passed on to delay that request.
    /// </summary>
    public static bool End_Use_Ampoule(float waitSeconds)
    {
        if (eUseAmpouleState.Start == UseAmpouleState)
        {
            UseAmpouleState = eUseAmpouleState.End;
            // With no selected objects the session is closed at once and no request or wait window
            // is started.
            if(null != ReqUseAmpouleInfo && 0 < ReqUseAmpouleInfo.AddEntityDic.Count)
            {
                // ClientEndTime is stamped before the request is queued, so any waitSeconds delay
                // is not counted in it.
                ReqUseAmpouleInfo.ClientEndTime = RsTimeSystem.UtcNow;
                RsTask.Get.Request(_Use_Ampoule(waitSeconds));
            }
            else
            {
                UseAmpouleState = eUseAmpouleState.None;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Needs ReqUseAmpouleInfo to have been created by Start_Use_Ampoule, because its AddEntityDic
    /// is read without a null check. Returns true only while more ampoules remain to spend after
    /// this selection.
    /// </summary>
    public static bool Do_Use_Ampoule(RsPlacementObject placementObject, RsPlacementObject selectedPlacementObject, int ampouleItemId)
    {
        if (Constants.IsStartTutorial)
        {
            return false;
        }

        if(null == placementObject) return false;

        CDFieldObject cdFieldObject = placementObject.contextData;
        if (null == cdFieldObject) return false;

        CDFarm currentFarm = cdFieldObject.CurrentFarm;
        if (null == currentFarm) return false;

        // The object must accept this ampoule item and belong to the same farm as the selected
        // object; otherwise nothing changes.
        if (placementObject.IsPossibleUseAmpoule(ampouleItemId) && placementObject.IsEqualFarm(selectedPlacementObject))
        {
            int possesCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(ampouleItemId);
            // Each selection spends one owned ampoule, so more can be added only while the owned
            // count exceeds the selections so far. With 3 owned, the first two additions return
            // true and the third leaves 0 and returns false; a fourth is refused here.
            if(possesCount > ReqUseAmpouleInfo.AddEntityDic.Count)
            {
                // The start animation plays before the duplicate check, so picking an object
                // already in the session replays it but adds nothing and returns false.
                placementObject.SetAniState(eRsPlacementAnimState.Char_Farming_Start, true, RsSkelAnimControl.ePlayType.AutoSetting);
                if (!ReqUseAmpouleInfo.AddEntityDic.ContainsKey(cdFieldObject.FieldObject_UniqueKey))
                {
                    // The farm is marked ready and the entry is keyed by the object's unique key,
                    // which keeps one entry per object.
                    currentFarm.IsAmpouleReady = true;
                    ReqUseAmpouleInfo.AddEntityDic.Add(cdFieldObject.FieldObject_UniqueKey, 
                        new RsRequestUseAmpouleEntity(cdFieldObject.FieldObject_UniqueKey));

                    RsUIPanelFieldBalloon.Get.AddAmpouleBalloon(placementObject);
                    // The faded alpha and the balloon show which objects are already in the
                    // session.
                    placementObject.SetAlpha(0.3f);

                    // maxChoice is what is left to spend after this pick; it drives both the info
                    // window count and the bottom list slot.
                    int maxChoice = possesCount - ReqUseAmpouleInfo.AddEntityDic.Count;                    
                    RsUIMode.WindowAmpouleInfo.SetCount(maxChoice);
                    RsUIMode.WindowAmpouleBottomList.SetSlotCount(ampouleItemId, maxChoice);
                    // Reaching zero shows the failure notice and returns false even though this
                    // object was added.
                    if (0 < maxChoice)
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
            else
            {
                return false;
            }
        }
        return false;
    }

    public static IEnumerator _Use_Ampoule(float waitSeconds)
    {
        // The wait window opens before any delay, so it also covers the waitSeconds pause.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);
        // A waitSeconds of zero or less skips the pause and sends at once.
        if (0 < waitSeconds) yield return new WaitForSeconds(waitSeconds);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            ReqUseAmpoule_Valrinor = new UseAmpouleFarmObjectReq();
            // The field is found by the ID stored at session start, and its unique key becomes the
            // request's fieldSeq.
            CDField cdField = RsGlobalUserMgr.Get.MyData.Home.GetFieldByFieldID(ReqUseAmpouleInfo.Field_ID);
            ReqUseAmpoule_Valrinor.fieldSeq = cdField.Field_UniqueKey;
            ReqUseAmpoule_Valrinor.usedAmpouleFarmObjects = new System.Collections.Generic.List<UsedAmpouleFarmObject>();
            
            int maxOffsetMilliseconds = 0;
            var dicEnum = ReqUseAmpouleInfo.AddEntityDic.GetEnumerator();
            while (dicEnum.MoveNext())
            {
                RsRequestUseAmpouleEntity value = dicEnum.Current.Value;
                var entity = new UsedAmpouleFarmObject();
                entity.fieldObjectId = value.FieldObject_UniqueKey;
                entity.usedAmpouleItemId = ReqUseAmpouleInfo.AmpouleItemId;
                // offsetSecond holds milliseconds here: the time from session start to each
                // entity's ClientSelectTime, floored to an int.
                entity.offsetSecond = Mathf.FloorToInt((float)(value.ClientSelectTime - ReqUseAmpouleInfo.ClientStartTime).TotalMilliseconds);
                // maxOffsetMilliseconds starts at 0, so it ends at the largest offset, or 0 if
                // every offset is negative.
                maxOffsetMilliseconds = Mathf.Max(maxOffsetMilliseconds, entity.offsetSecond);
                ReqUseAmpoule_Valrinor.usedAmpouleFarmObjects.Add(entity);
            }
            // Every offset is shifted by the largest, so the last selection sends 0 and earlier
            // ones negative values. Selections at 200 ms and 1500 ms become -1300 and 0.
            for (int i = 0; i < ReqUseAmpoule_Valrinor.usedAmpouleFarmObjects.Count; i++)
            {
                var entity = ReqUseAmpoule_Valrinor.usedAmpouleFarmObjects[i];
                if (entity != null)
                {
                    entity.offsetSecond -= maxOffsetMilliseconds;
                }
            }
            yield return RsNetwork.Get.RequestValrinor<UseAmpouleFarmObjectRes>(ReqUseAmpoule_Valrinor, OnRes_UseAmpoule_Valrinor);
        }
        else
        {
            // The Client request sends the whole session object, including its start and end times
            // and the selected entities.
            yield return RsNetwork.Get.Request<RES_USE_AMPOULE>(ReqUseAmpouleInfo, OnRes_UseAmpoule_Client);
        }
        // The cleanup runs after the request coroutine returns, whatever the response was, so the
        // session always goes back to None and a new Start_Use_Ampoule is allowed.
        CDEditMode.Get.EditProfile.Init(RsGlobalUserMgr.Get.MyData.Profile);
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
        // Clearing both requests after each send means the next session always builds fresh
        // objects.
        ReqUseAmpouleInfo = null;
        ReqUseAmpoule_Valrinor = null;
        UseAmpouleState = eUseAmpouleState.None;
        yield return null;
    }

    private static eCommonResponse OnRes_UseAmpoule_Client(Ref_CmdResult cmdResult, RES_USE_AMPOULE res, System.EventArgs args)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS) return eCommonResponse.NextExecute;

        // On a nonzero Result nothing is refreshed, so the ampoule windows keep showing their
        // state from before the request.
        if (res.Result == 0)
        {
            RsGlobalUserMgr.Get.MyData.UpdateUseAmpoule(res);
            CDField currentField = RsGlobalUserMgr.Get.MyData.Home.CurrentField;
            if (currentField != null)
            {
                RsTask.Get.AddTaskAtNext(new RsTask_SettingField(
                    currentField, eRsSettingFieldOption.CharIsShow, res.FieldModifiedInfo, null, null, false));
            }
            // The bottom list and info window are updated after the user data, so they read the
            // new counts.
            RsUIMode.WindowAmpouleBottomList.UpdateAllSlot();
            RsUIMode.WindowAmpouleInfo.UpdateInfo();
        }
        else
        {
            // On Error.
        }
        return eCommonResponse.PassThrough;
    }
    private static eCommonResponse OnRes_UseAmpoule_Valrinor(Ref_CmdResult cmdResult, UseAmpouleFarmObjectRes res,
        System.EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        // ALREADY_FULL_GROWN is handled before the success check: ampoule balloons on the current
        // field are turned off and slots refreshed, but the user data is not updated and
        // PassThrough is returned.
        if (cmdResult == Ref_CmdResult.ALREADY_FULL_GROWN)
        {
            RsUIPanelFieldBalloon.Get.SettingAmpouleBalloon(RsGlobalUserMgr.Get.MyData.Home.CurrentField, false);
            RsUIMode.WindowAmpouleBottomList.UpdateAllSlot();
            return eCommonResponse.PassThrough;
        }
        if (cmdResult != Ref_CmdResult.SUCCESS) return eCommonResponse.NextExecute;
        
        // The success path mirrors the Client handler, then also activates the summon NPC with a
        // farming action as the Valrinor select handler does.
        RsGlobalUserMgr.Get.MyData.UpdateUseAmpoule(res);
        var modifiedInfo = new ModifiedInfo<long, UserFieldObject>();
        modifiedInfo.updated = res.updatedUserFieldObjects;
        CDField currentField = RsGlobalUserMgr.Get.MyData.Home.CurrentField;
        if (currentField != null)
        {
            RsTask.Get.AddTaskAtNext(new RsTask_SettingField(
                currentField, eRsSettingFieldOption.CharIsShow, null, null, modifiedInfo, false));
        }
        RsUIMode.WindowAmpouleBottomList.UpdateAllSlot();
        RsUIMode.WindowAmpouleInfo.UpdateInfo();
        RsNPCManager.Get.SetSummonNPCActive(true, true);
        RsNPCManager.Get.SetRandomSummonNPCAction(Type_SummonNpcActionType.FARMING, 0.5f);
        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// removeItemId defaults to 0 and is sent as it is in both request kinds.
    /// </summary>
    public static IEnumerator _UsePerfume(int itemId, int removeItemId = 0)
    {
        // PerfumeItemId is stored before the request so the response handler can name the item in
        // its notice.
        PerfumeItemId = itemId;

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);
        // The request is sent half a second after the wait window opens.
        yield return new WaitForSeconds(0.5f);

        if (eRsNetworkKind.Valrinor == RsNetwork.Kind)
        {
            UseItemBuffReq req = new UseItemBuffReq();
            req.itemId = itemId;
            req.removeItemId = removeItemId;
            
            yield return RsNetwork.Get.RequestValrinor<UseItemBuffRes>(req, OnResUsePerfume_Valrinor);
        }
        else if (eRsNetworkKind.Client == RsNetwork.Kind)
        {
            REQ_USE_PERFUME req = new REQ_USE_PERFUME();
            req.ItemId = itemId;
            req.RemoveItemId = removeItemId;

            yield return RsNetwork.Get.Request<RES_USE_PERFUME>(req, OnResUsePerfume_Client);
        }        
        // The wait window closes after the request coroutine returns, on success or failure.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
    }
    private static eCommonResponse OnResUsePerfume_Valrinor(Ref_CmdResult cmdResult, UseItemBuffRes res, System.EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS) return eCommonResponse.NextExecute;

        // On Valrinor, the inventory is updated from the stack-item info alone. The Client path also
        // passes the post box and equipped items.
        RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(res.stackItemInfo);
        // The perfume buff state is replaced from the response before the effect buffs and info
        // are recalculated.
        RsGlobalUserMgr.Get.MyData.Perfume.SetByDB(res.itemConsumingBuffInfo);

        // LateUpdateEffectBuff and LateUpdateInfo run after both the inventory and the perfume are
        // set, so they read the new values.
        RsGlobalUserMgr.Get.MyData.LateUpdateEffectBuff();
        RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

        // The item name is read with PerfumeItemId, so another perfume request started before this
        // response would change the name shown.
        RsString.MsgBox(Ref_MessageBox.UseItemUse_Noti, null, DBC_ItemData.GetData(PerfumeItemId, true).Name);
        if (RsUIMode.WindowInventory.IsShowWindow)
        {
            // The inventory slots are redrawn only when that window is open.
            RsUIMode.WindowInventory.UpdateSlotInfo(true);
        }

        return eCommonResponse.PassThrough;
    }

    private static eCommonResponse OnResUsePerfume_Client(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.RES_USE_PERFUME res, System.EventArgs args)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS) return eCommonResponse.NextExecute;

        // Only a zero Result applies the change and shows the notice; otherwise the handler
        // returns PassThrough with nothing changed.
        if (res.Result == 0)
        {
            // The Client path passes the post box and equipped items along with the inventory
            // changes.
            RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(res.InventoryModifiedInfo,
                RsGlobalUserMgr.Get.MyData.PostBox,
                RsGlobalUserMgr.Get.MyData.Char.EquipItems);
            RsGlobalUserMgr.Get.MyData.Perfume.SetByDB(res.Perfume);

            RsGlobalUserMgr.Get.MyData.LateUpdateEffectBuff();
            RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

            RsString.MsgBox(Ref_MessageBox.UseItemUse_Noti, null, DBC_ItemData.GetData(PerfumeItemId, true).Name);
            if (RsUIMode.WindowInventory.IsShowWindow)
            {
                RsUIMode.WindowInventory.UpdateSlotInfo(true);
            }
        }

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Follows the same wait window, delay and kind choice as _UsePerfume, with only the item ID
    /// sent.
    /// </summary>
    public static IEnumerator _RemovePerfume(int itemId)
    {
        PerfumeItemId = itemId;

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);
        yield return new WaitForSeconds(0.5f);

        if (eRsNetworkKind.Valrinor == RsNetwork.Kind)
        {
            RemoveItemBuffReq req = new RemoveItemBuffReq();
            req.itemId = itemId;
            yield return RsNetwork.Get.RequestValrinor<RemoveItemBuffRes>(req, OnResRemovePerfume_Valrinor);
        }
        else if (eRsNetworkKind.Client == RsNetwork.Kind)
        {
            REQ_REMOVE_PERFUME req = new REQ_REMOVE_PERFUME();
            req.itemId = itemId;            
            yield return RsNetwork.Get.Request<RES_REMOVE_PERFUME>(req, OnResRemovePerfume_Client);
        }
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
    }
    private static eCommonResponse OnResRemovePerfume_Valrinor(Ref_CmdResult cmdResult, RemoveItemBuffRes res, System.EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS) return eCommonResponse.NextExecute;

        // Removal changes only the perfume buff state; the inventory is not touched.
        RsGlobalUserMgr.Get.MyData.Perfume.SetByDB(res.itemConsumingBuffInfo);

        RsGlobalUserMgr.Get.MyData.LateUpdateEffectBuff();
        RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

        RsString.MsgBox(Ref_MessageBox.UseItemRemove_Noti, null, DBC_ItemData.GetData(PerfumeItemId, true).Name);
        
        // The request windows are refreshed only when shown, after the buff state has been
        // recalculated.
        if(RsUIMode.WindowRequestMain.IsShowWindow) RsUIMode.WindowRequestMain.SetByUpdateList(true);
        if (RsUIMode.WindowRequestInfo.IsShowWindow) RsUIMode.WindowRequestInfo.ShowWindowForce();

        return eCommonResponse.PassThrough;
    }

    private static eCommonResponse OnResRemovePerfume_Client(Ref_CmdResult cmdResult, RES_REMOVE_PERFUME res, System.EventArgs args)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS) return eCommonResponse.NextExecute;

        // Same Result check as the other Client handlers; a nonzero Result shows no notice and
        // refreshes nothing.
        if (res.Result == 0)
        {
            RsGlobalUserMgr.Get.MyData.Perfume.SetByDB(res.Perfume);

            RsGlobalUserMgr.Get.MyData.LateUpdateEffectBuff();
            RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

            RsString.MsgBox(Ref_MessageBox.UseItemRemove_Noti, null, DBC_ItemData.GetData(PerfumeItemId, true).Name);

            if (RsUIMode.WindowRequestMain.IsShowWindow) RsUIMode.WindowRequestMain.SetByUpdateList(true);
            if (RsUIMode.WindowRequestInfo.IsShowWindow) RsUIMode.WindowRequestInfo.ShowWindowForce();
        }

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// The expiry request carries no fields on either kind; the reply supplies the new perfume
    /// state.
    /// </summary>
    public static IEnumerator _ExpiredPerfume()
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);
        yield return new WaitForSeconds(0.5f);

        if (eRsNetworkKind.Valrinor == RsNetwork.Kind)
        {
            DisplayItemBuffExpiredReq req = new DisplayItemBuffExpiredReq();

            yield return RsNetwork.Get.RequestValrinor<DisplayItemBuffExpiredRes>(req, OnResExpiredPerfume_Valrinor);
        }
        else if (eRsNetworkKind.Client == RsNetwork.Kind)
        {
            REQ_EXPIRED_PERFUME req = new REQ_EXPIRED_PERFUME();

            yield return RsNetwork.Get.Request<RES_EXPIRED_PERFUME>(req, OnResExpiredPerfume_Client);
        }
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
    }
    private static eCommonResponse OnResExpiredPerfume_Valrinor(Ref_CmdResult cmdResult, DisplayItemBuffExpiredRes res, System.EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS) return eCommonResponse.NextExecute;

        // NoticeExpired runs before SetByDB replaces the perfume data, so it still sees the
        // entries held before the response.
        RsGlobalUserMgr.Get.MyData.Perfume.NoticeExpired();
        RsGlobalUserMgr.Get.MyData.Perfume.SetByDB(res.itemConsumingBuffInfo);

        RsGlobalUserMgr.Get.MyData.LateUpdateEffectBuff();
        RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

        if(RsUIMode.WindowRequestMain.IsShowWindow) RsUIMode.WindowRequestMain.SetByUpdateList(true);
        if (RsUIMode.WindowRequestInfo.IsShowWindow) RsUIMode.WindowRequestInfo.ShowWindowForce();

        return eCommonResponse.PassThrough;
    }

    private static eCommonResponse OnResExpiredPerfume_Client(Ref_CmdResult cmdResult, RES_EXPIRED_PERFUME res, System.EventArgs args)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS) return eCommonResponse.NextExecute;

        if (res.Result == 0)
        {
            // Same order as the Valrinor handler: the expiry notice first, then the new perfume
            // state, then the recalculation.
            RsGlobalUserMgr.Get.MyData.Perfume.NoticeExpired();
            RsGlobalUserMgr.Get.MyData.Perfume.SetByDB(res.Perfume);

            RsGlobalUserMgr.Get.MyData.LateUpdateEffectBuff();
            RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

            if (RsUIMode.WindowRequestMain.IsShowWindow) RsUIMode.WindowRequestMain.SetByUpdateList(true);
            if (RsUIMode.WindowRequestInfo.IsShowWindow) RsUIMode.WindowRequestInfo.ShowWindowForce();
        }

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// offset and limit page the article IDs, and each page is TIMELINE_BODY_LOADING_COUNT long on
    /// both kinds.
    /// </summary>
    public static IEnumerator _Timeline_GetArticleIds(int offset)
    {
        // The wait window is opened here before the request of either kind is sent.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);
        if (eRsNetworkKind.Valrinor == RsNetwork.Kind)
        {           
            GetArticleIdsReq req = new GetArticleIdsReq();
            // Valrinor identifies the reader by the network user ID and also sends the last social
            // read time. The Client path uses the profile's user ID and sends no read time.
            req.readerId = RsNetwork.Get.UserID;
            req.offset = offset;
            req.limit = RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;
            req.socialReadTime = RsGlobalUserMgr.Get.MyData.SocialReadTime;
            
            yield return RsNetwork.Get.RequestValrinor<GetArticleIdsRes>(req, OnRes_GetArticleIds_Valrinor);
        }
        else
        {
            REQ_TIMELINE_GET_ARTICLE_IDS req = new REQ_TIMELINE_GET_ARTICLE_IDS();
            req.readerId = RsGlobalUserMgr.Get.MyData.Profile.UserID;
            req.offset = offset;
            req.limit = RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;
            yield return RsNetwork.Get.Request<RES_TIMELINE_GET_ARTICLE_IDS>(req, Res_Timeline_GetArticleIds_Client);
        }
    }
}
