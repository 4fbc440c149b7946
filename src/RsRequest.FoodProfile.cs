/*
 * Handles eating food, putting away plates, fetching food info and loading the profile, for two
 * network kinds: Valrinor, and a second kind whose packet types are in upper case. Each coroutine
 * shows a packet-wait lock, picks its request by RsNetwork.Kind, yields until the request
 * finishes, then hides the lock and acts on the updated data. Most response handlers return
 * PassThrough on connection errors and NextExecute on other failures. On success they copy server
 * values into the global user data, store display-result info under a field-object key, and
 * refresh scene objects or UI. The eat-food and put-away handlers take the target key from the
 * static fields ResEatFood_FieldObject_UniqueKey and ResPutAwayPlate_FieldObject_UniqueKey, not
 * from their arguments, so that key must be set before the request is sent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using UnityEngine;

public static partial class RsRequest
{
    #region EatFood
	/// <summary>
	/// Handles the Valrinor eat-food response by sorting failures into groups, each with its own
	/// cleanup. A food-gone result zeroes the count, shows a box and closes the balloon and keypad.
	/// A max-count result shows a box and closes them without touching the count. A wrong password
	/// shows a notice and clears the typed password. On success it stores the reward, replaces the
	/// day's count, money and stack items, records the eaten object and the visited user, and
	/// refreshes the friend-room and keypad UI.
	/// </summary>
	public static eCommonResponse Res_EatFood_Valrinor(Ref_CmdResult cmdResult, EatFoodRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
        // Connection errors return before any count, balloon or keypad is touched.
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED ||
            cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
            cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }

        if (cmdResult == Ref_CmdResult.LEAVED_PLAYER)
        {
            // The blocked-visit box is shown only while at a friend's home. Its OK button sends
            // the player back to their own room, and any other button does nothing.
            if (ObjectManager.instance.isFriendHome)
            {
                RsString.MsgBox(Ref_MessageBox.Blocked_User_Visit_Failed, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
                {
                    if (result == Type_MessageBoxResult.OK)
                    {
                        RsUIMode.WindowFriendRoomTop.OnMyRoom();
                    }
                });
            }
            return eCommonResponse.PassThrough;
        }

        // These four results mean the food cannot be eaten now. The local copy is set to zero
        // remaining, which also re-applies the scene object, so the food shows as empty without
        // waiting for a refresh.
        if (cmdResult == Ref_CmdResult.NO_REMAINED_FOOD ||
            cmdResult == Ref_CmdResult.NOT_REMAINED_COUNT ||
            cmdResult == Ref_CmdResult.NOT_FOUND_FOOD ||
            cmdResult == Ref_CmdResult.ALREADY_EAT_FOOD)
        {
            SettingFoodRemainCount(ResEatFood_FieldObject_UniqueKey, 0);
            RsString.MsgBox(Ref_MessageBox.Food_Eat_Failed);
            RsUIPanelFieldBalloon.Get.CloseBalloon(ResEatFood_BalloonIconType, ResEatFood_FieldObject_ClientKey);

            if (RsUIMode.WindowFoodPasswordKeypad.IsShowWindow)
            {
                RsUIWindow.CloseWindow(RsUIMode.WindowFoodPasswordKeypad);
            }
            return eCommonResponse.PassThrough;
        }
        // Unlike the group above, the remaining count is left unchanged here and only the message
        // differs.
        if (cmdResult == Ref_CmdResult.MAX_COUNT_OVER)
        {
            RsString.MsgBox(Ref_MessageBox.No_More_Eat_Food);
            RsUIPanelFieldBalloon.Get.CloseBalloon(ResEatFood_BalloonIconType, ResEatFood_FieldObject_ClientKey);

            if (RsUIMode.WindowFoodPasswordKeypad.IsShowWindow)
            {
                RsUIWindow.CloseWindow(RsUIMode.WindowFoodPasswordKeypad);
            }
            return eCommonResponse.PassThrough;
        }
        // No message and no cleanup here, so the keypad and the balloon stay as they are.
        if (cmdResult == Ref_CmdResult.INVALID_FOOD_PASSWORD)
        {
            return eCommonResponse.PassThrough;
        }
        // The keypad is left open on this branch, unlike the other failures. The entered password
        // and the request key for this object are cleared, so the player can type again.
        if (cmdResult == Ref_CmdResult.UNCORRECT_FOOD_PASSWORD)
        {
            RsString.Notice(RsString.Get(Ref_MessageBox.FoodPassword_Wrong));
            ClearRequestUniqueKey(ResEatFood_FieldObject_UniqueKey);
            CDFoodPassword.Get.ClearPassword();
            return eCommonResponse.PassThrough;
        }

        // Any other non-success result returns NextExecute instead of PassThrough.
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        // The reward is stored under the eaten object's unique key so it can be shown later.
        RsDisplayResultInfo displayResultInfo = new RsDisplayResultInfo();
        displayResultInfo.SetReward(res);
        AddDisplayResultInfo(ResEatFood_FieldObject_UniqueKey, displayResultInfo);

        // Server values replace the local ones rather than being added to them.
        RsGlobalUserMgr.Get.MyData.Profile.TodayFoodCount = res.foodCountOnToday;
        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.money);
        RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(res.modifiedInventoryStackItems);

        // Marks this object as eaten in the visit info, and the visited user
        // (CDVisitInfo.Get.UserID) in the friend data, before the friend-room top window is
        // refreshed.
        CDVisitInfo.Get.AddEatFoodObject(ResEatFood_FieldObject_UniqueKey);
        SettingFoodRemainCount(ResEatFood_FieldObject_UniqueKey, res.remainCount);
        CDFriend.Get.AddUserEatFood(CDVisitInfo.Get.UserID);
        if (RsUIMode.WindowFriendRoomTop.IsShowWindow)
        {
            RsUIMode.WindowFriendRoomTop.UpdateEatFood();
        }
        AddGoogleAchievement(Type_GoogleAchieveSteptype.FOOD);

        // On success through the password keypad, the balloon is closed, the correct-password
        // notice shown and the keypad closed. Without the keypad the balloon is not closed here.
        if (RsUIMode.WindowFoodPasswordKeypad.IsShowWindow)
        {
            RsUIPanelFieldBalloon.Get.CloseBalloon(ResEatFood_BalloonIconType, ResEatFood_FieldObject_ClientKey);
            RsString.Notice(RsString.Get(Ref_MessageBox.FoodPassword_Correct));
            RsUIWindow.CloseWindow(RsUIMode.WindowFoodPasswordKeypad);
        }
        return eCommonResponse.PassThrough;
    }
    /// <summary>
    /// Looks up the object in FriendData's home, so it affects only food at the friend home being
    /// visited; if nothing is found it does nothing. At zero or below, the scene object is
    /// re-applied so it shows as empty. For example, 3 only stores the count, while 0 stores it and
    /// re-applies. The lookup uses the static key while the scene call uses the parameter; every
    /// call here passes that same static key.
    /// </summary>
    private static void SettingFoodRemainCount(long fieldObjectUniqueKey, int remainCount)
    {
        CDFieldObject fieldObject = RsGlobalUserMgr.Get.FriendData.Home.GetFieldObjectByFieldObjectUniqueKey(ResEatFood_FieldObject_UniqueKey);
        if (fieldObject != null)
        {
            fieldObject.RemainCount = remainCount;

            if (remainCount <= 0)
            {
                ObjectManager.instance.ApplyContextDataByFieldObjectUniqueKey(fieldObjectUniqueKey, fieldObject, false);
            }
        }
    }
    /// <summary>
    /// Second-kind eat-food response. Once cmdResult is SUCCESS, the outcome comes from res.Result.
    /// Success stores the reward, replaces the profile, applies inventory changes together with the
    /// post box and equipped items, then marks the object as eaten and sets its count.
    /// RemainCountZeroFood only zeroes the count. Any other result changes nothing and still
    /// returns PassThrough. There are no message boxes, daily count, friend or achievement updates
    /// on this path.
    /// </summary>
    public static eCommonResponse Res_EatFood_Client(Ref_CmdResult cmdResult, RES_EATFOOD res, EventArgs args)
    {
        #region 커먼 처리 결과
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED ||
            cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
            cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }
        #endregion

        // 각각의 처리 결과 (응답에 있는 값)
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        if (res.Result == RES_EATFOOD.eResult.Success)
        {
            RsDisplayResultInfo displayResultInfo = new RsDisplayResultInfo();
            displayResultInfo.SetReward(res);
            AddDisplayResultInfo(ResEatFood_FieldObject_UniqueKey, displayResultInfo);
            // 결과 처리
            RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.Profile);
            RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(res.InventoryModifiedInfo, RsGlobalUserMgr.Get.MyData.PostBox, RsGlobalUserMgr.Get.MyData.Char.EquipItems);

            CDVisitInfo.Get.AddEatFoodObject(ResEatFood_FieldObject_UniqueKey);
            SettingFoodRemainCount(ResEatFood_FieldObject_UniqueKey, res.RemainCount);
        }   
        else if (res.Result == RES_EATFOOD.eResult.RemainCountZeroFood)
        {
            SettingFoodRemainCount(ResEatFood_FieldObject_UniqueKey, 0);
        }

        return eCommonResponse.PassThrough;
    }
    #endregion

    #region 식기 정리하기
    /// <summary>
    /// 식기 처리하기를 누르는 행위.
    /// </summary>
    public static void Do_PutAwayPlate(CDFieldObject fieldObject, bool isFoodEmpty)
    {
        // Both checks return silently: with no scene furniture for the client key, or with a
        // failed position check, no request is made and no lock is shown.
        RsPlacementObject plateObject = ObjectManager.instance.GetFurnitureByClientKey(fieldObject.FieldObject_ClientKey);
        if (plateObject == null)
        {
            return;
        }

        if (ObjectManager.instance.CheckPositionCorrect(plateObject, RsObjectType.FOOD) == false)
        {
            return;
        }
        
        // The coroutine is queued through RsTask rather than run here. On Valrinor, isFoodEmpty
        // decides whether the leftover-food request goes first.
        RsTask.Get.Request(_PutAway_Plate(plateObject, fieldObject.FieldObject_UniqueKey, isFoodEmpty));
    }

    /// <summary>
    /// The lock is shown before any request and hidden only after all requests finish. The display
    /// result is then played at the plate's grid centre, whether or not the requests succeeded.
    /// </summary>
    public static IEnumerator _PutAway_Plate(RsPlacementObject placementObject, Int64 fieldObjectUniqueKey, bool isFoodEmpty)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._PutAway_Plate, true, false);

        // The Valrinor path may make two requests. When food remains, it first puts away the
        // leftovers, and then it clears the plate.
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            if (isFoodEmpty == false)
            {
                PutAwayRemainedFoodReq packet = new PutAwayRemainedFoodReq();
                packet.fieldObjectId = placementObject.contextData.FieldObject_UniqueKey;
                // The static key must be set before the request because the response handler reads
                // it instead of the packet.
                ResPutAwayPlate_FieldObject_UniqueKey = placementObject.contextData.FieldObject_UniqueKey;
                yield return RsNetwork.Get.RequestValrinor<PutAwayRemainedFoodRes>(packet, Res_PutAway_RemainedFood_Valrinor);

                // After the leftover request, its recorded result is read back.
                // NO_REMAINED_FOOD_ON_PLATE flips isFoodEmpty, so the empty-plate request is sent
                // in the same run. For example, isFoodEmpty false with that result sends two
                // requests, while SUCCESS sends only one.
                IRsFunction func = RsNetwork.Get.GetRecvResponseFunc(typeof(PutAwayRemainedFoodRes));
                if (func != null && func.GetResult() == Ref_CmdResult.NO_REMAINED_FOOD_ON_PLATE)
                {
                    isFoodEmpty = true;
                }
            }

            if (isFoodEmpty)
            {
                PutAwayEmptyPlateReq packet = new PutAwayEmptyPlateReq();
                packet.fieldObjectId = placementObject.contextData.FieldObject_UniqueKey;
                ResPutAwayPlate_FieldObject_UniqueKey = placementObject.contextData.FieldObject_UniqueKey;
                yield return RsNetwork.Get.RequestValrinor<PutAwayEmptyPlateRes>(packet, Res_PutAway_EmptyPlate_Valrinor);
            }
        }
        else
        {
            // The second kind clears the plate with a single request and never looks at
            // isFoodEmpty.
            REQ_PUTAWAYPLATE req = new REQ_PUTAWAYPLATE();
            req.FieldObject_UniqueKey = placementObject.contextData.FieldObject_UniqueKey;
            ResPutAwayPlate_FieldObject_UniqueKey = placementObject.contextData.FieldObject_UniqueKey;
            yield return RsNetwork.Get.Request<RES_PUTAWAYPLATE>(req, Res_PutAway_Plate_Client);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._PutAway_Plate, false, false);

        PlayDisplayResultIno(placementObject.FieldObject_UniqueKey, true, placementObject.GridCenterPosition);
    }
    /// <summary>
    /// On success it stores the reward, money and stack items, then removes the plate from its
    /// field in the player's own home. It queues a field-setting task that carries only the removed
    /// key. If the field or the object is not found, the data is still updated, but nothing is
    /// removed and no task is queued.
    /// </summary>
    public static eCommonResponse Res_PutAway_EmptyPlate_Valrinor(Ref_CmdResult cmdResult, PutAwayEmptyPlateRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED ||
            cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
            cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }

        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        RsDisplayResultInfo displayResultInfo = new RsDisplayResultInfo();
        displayResultInfo.SetReward(res);
        AddDisplayResultInfo(ResPutAwayPlate_FieldObject_UniqueKey, displayResultInfo);
        
        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.money);
        RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(res.stackItemInventory);

        // Stays null unless both the field and the object are found. It gates the task below, so a
        // field refresh is queued only when something was removed.
        ModifiedInfo<Int64, UserFieldObject> removedFieldObjectInfo = null;
        CDField field = RsGlobalUserMgr.Get.MyData.Home.GetFieldByFieldObjectUniqueKey(ResPutAwayPlate_FieldObject_UniqueKey);
        if (field != null)
        {
            CDFieldObject fieldObject = RsGlobalUserMgr.Get.MyData.Home.GetFieldObjectByFieldObjectUniqueKey(ResPutAwayPlate_FieldObject_UniqueKey);
            if (fieldObject != null)
            {
                removedFieldObjectInfo = new ModifiedInfo<Int64, UserFieldObject>();
                removedFieldObjectInfo.removed = new List<Int64>();
                removedFieldObjectInfo.removed.Add(ResPutAwayPlate_FieldObject_UniqueKey);
                field.RemoveFieldObject(fieldObject);
            }
        }

        if (removedFieldObjectInfo != null)
        {
            // The task is built for CurrentField, not for the field the plate was removed from.
            // The removal goes in the slot after the two nulls.
            RsTask.Get.AddTaskAtNext(new RsTask_SettingField(RsGlobalUserMgr.Get.MyData.Home.CurrentField, eRsSettingFieldOption.CharIsShow, null, null, removedFieldObjectInfo, false));
        }


        return eCommonResponse.PassThrough;
    }
    /// <summary>
    /// Same shape as the empty-plate handler, but success replaces only the money and not the
    /// inventory. On success the object is also removed here, so the food and the plate both leave
    /// the field.
    /// </summary>
    public static eCommonResponse Res_PutAway_RemainedFood_Valrinor(Ref_CmdResult cmdResult, PutAwayRemainedFoodRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED ||
            cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
            cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }

        // Passed through quietly so _PutAway_Plate can read this result back and follow up with
        // the empty-plate request.
        if (cmdResult == Ref_CmdResult.NO_REMAINED_FOOD_ON_PLATE)
        {
            return eCommonResponse.PassThrough;
        }

        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;


        RsDisplayResultInfo displayResultInfo = new RsDisplayResultInfo();
        displayResultInfo.SetReward(res);
        AddDisplayResultInfo(ResPutAwayPlate_FieldObject_UniqueKey, displayResultInfo);

        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.money);

        ModifiedInfo<Int64, UserFieldObject> removedFieldObjectInfo = null;
        CDField field = RsGlobalUserMgr.Get.MyData.Home.GetFieldByFieldObjectUniqueKey(ResPutAwayPlate_FieldObject_UniqueKey);
        if (field != null)
        {
            CDFieldObject fieldObject = RsGlobalUserMgr.Get.MyData.Home.GetFieldObjectByFieldObjectUniqueKey(ResPutAwayPlate_FieldObject_UniqueKey);
            if (fieldObject != null)
            {
                removedFieldObjectInfo = new ModifiedInfo<Int64, UserFieldObject>();
                removedFieldObjectInfo.removed = new List<Int64>();
                removedFieldObjectInfo.removed.Add(ResPutAwayPlate_FieldObject_UniqueKey);
                field.RemoveFieldObject(fieldObject);
            }
        }

        if (removedFieldObjectInfo != null)
        {
            RsTask.Get.AddTaskAtNext(new RsTask_SettingField(RsGlobalUserMgr.Get.MyData.Home.CurrentField, eRsSettingFieldOption.CharIsShow, null, null, removedFieldObjectInfo, false));
        }


        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Second-kind plate response. On Success it replaces the profile and inventory, and applies
    /// res.FieldModifiedInfo to the field found by res.FieldUniqueKey. It then queues a
    /// field-setting task with the same modified info.
    /// </summary>
    public static eCommonResponse Res_PutAway_Plate_Client(Ref_CmdResult cmdResult, RES_PUTAWAYPLATE res, EventArgs args)
    {
        #region 커먼 처리 결과
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED ||
            cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
            cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }
        #endregion

        // 각각의 처리 결과 (응답에 있는 값)
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        if (res.Result == RES_PUTAWAYPLATE.eResult.Success)
        {
            RsDisplayResultInfo displayResultInfo = new RsDisplayResultInfo();
            displayResultInfo.SetReward(res);
            AddDisplayResultInfo(ResPutAwayPlate_FieldObject_UniqueKey, displayResultInfo);
            // 결과 처리
            RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.Profile);
            RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(res.InventoryModifiedInfo, RsGlobalUserMgr.Get.MyData.PostBox, RsGlobalUserMgr.Get.MyData.Char.EquipItems);
            
            CDField field = RsGlobalUserMgr.Get.MyData.Home.GetFieldByFieldID(res.FieldUniqueKey);
            if (field != null)
                field.SetByModifiedInfo(res.FieldModifiedInfo);

            // The task is queued even when no field matched res.FieldUniqueKey.
            RsTask.Get.AddTaskAtNext(new RsTask_SettingField(RsGlobalUserMgr.Get.MyData.Home.CurrentField, eRsSettingFieldOption.CharIsShow, res.FieldModifiedInfo, null, null));
        }

        return eCommonResponse.PassThrough;
    }
    #endregion


    #region GetFoodInfoOne
    /// <summary>
    /// Queues _GetFoodInfoOne as a task and returns at once.
    /// </summary>
    public static void Do_GetFoodInfoOne(long fieldObject_UniqueKey)
    {
        RsTask.Get.Request(_GetFoodInfoOne(fieldObject_UniqueKey));
    }
    /// <summary>
    /// Only Valrinor sends a request; on the other kind the local data is shown as it stands. This
    /// coroutine uses the same lock as _GetFoodInfos. It hides the lock even when the object is not
    /// in the player's home and no window opens.
    /// </summary>
    public static IEnumerator _GetFoodInfoOne(long fieldObject_UniqueKey)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._GetFoodInfos, true, false);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            GetFoodInfoReq req = new GetFoodInfoReq();
            req.fieldObjectId = fieldObject_UniqueKey;
            yield return RsNetwork.Get.RequestValrinor<GetFoodInfoRes>(req, Res_GetFoodInfoOne);
        }

        CDFieldObject cdFieldObject = RsGlobalUserMgr.Get.MyData.Home.GetFieldObjectByFieldObjectUniqueKey(fieldObject_UniqueKey);
        if (cdFieldObject != null)
        {
            // Checks the friend-info response flag once per frame. Neither window opens, and the
            // lock stays up, until the flag is true.
            while(RsKaKaoFriendInfo.Get.IsResponseDone == false)
            {
                yield return null;
            }
            // A count of zero or less opens the empty-food list; otherwise the item info window
            // opens.
            if (cdFieldObject.RemainCount <= 0)
            {
                RsUIMode.WindowFoodEmptyList.ShowFoodEmptyList(fieldObject_UniqueKey);
            }
            else
            {
                RsUIMode.WindowItemInfo.ShowFoodInfo(cdFieldObject, true);
            }
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._GetFoodInfos, false, false);
    }

    /// <summary>
    /// Applies the returned food info to the player's own home. Scene objects are re-applied and
    /// balloons rebuilt only when something changed and the player is not at a friend's home.
    /// </summary>
    public static eCommonResponse Res_GetFoodInfoOne(Ref_CmdResult cmdResult, GetFoodInfoRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        #region 커먼 처리 결과
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED ||
            cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
            cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }
        #endregion

        // 각각의 처리 결과 (응답에 있는 값)
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        // Passes false as SetFoodInfo's second argument, where Res_GetFoodInfos passes true.
        List<CDFieldObject> changedFoodObjects = RsGlobalUserMgr.Get.MyData.Home.SetFoodInfo(res.foodInfos, false);
        if (changedFoodObjects != null && ObjectManager.instance != null && changedFoodObjects.Count > 0 && ObjectManager.instance.isFriendHome == false)
        {
            for (int i = 0; i < changedFoodObjects.Count; i++)
            {
                CDFieldObject fieldObject = changedFoodObjects[i];

                if (fieldObject != null)
                {
                    ObjectManager.instance.ApplyContextDataByFieldObjectUniqueKey(fieldObject.FieldObject_UniqueKey, fieldObject, false);
                }
            }

            // Balloons are rebuilt once, after all changed objects have been re-applied.
            if (RsUIPanelFieldBalloon.Get != null)
            {
                CDField currentField = null;
                if (ObjectManager.instance.isFriendHome)
                {
                    currentField = RsGlobalUserMgr.Get.FriendData.Home.CurrentField;
                }
                else
                {
                    currentField = RsGlobalUserMgr.Get.MyData.Home.CurrentField;
                }

                RsUIPanelFieldBalloon.Get.SettingFieldObjectBalloon(currentField, ObjectManager.instance.isFriendHome, ObjectManager.instance.isEditMode);
            }
        }

        return eCommonResponse.PassThrough;
    }
    #endregion

    #region GetFoodInfos
    /// <summary>
    /// Queues _GetFoodInfos as a task. The last two arguments are used only for the time-gap check
    /// after the response.
    /// </summary>
    public static void Do_GetFoodInfos(long fieldObject_UniqueKey, bool checkServerTimeGap, double backupPacketRecvTimeGap)
    {
        RsTask.Get.Request(_GetFoodInfos(fieldObject_UniqueKey, checkServerTimeGap, backupPacketRecvTimeGap));
    }

    /// <summary>
    /// Same display flow as _GetFoodInfoOne, but the request fetches food info without naming an
    /// object. After the lock is hidden, it can check the gap in packet receive time.
    /// </summary>
    public static IEnumerator _GetFoodInfos(long fieldObject_UniqueKey, bool checkServerTimeGap, double backupPacketRecvTimeGap)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._GetFoodInfos, true, false);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            GetFoodInfosReq req = new GetFoodInfosReq();
            
            // The request is sent with no fields set, unlike GetFoodInfoReq, which names one
            // object.
            yield return RsNetwork.Get.RequestValrinor<GetFoodInfosRes>(req, Res_GetFoodInfos);
        }

        if (RsGlobalUserMgr.Get != null)
        {
            CDFieldObject cdFieldObject = RsGlobalUserMgr.Get.MyData.Home.GetFieldObjectByFieldObjectUniqueKey(fieldObject_UniqueKey);
            if (cdFieldObject != null)
            {
                while (RsKaKaoFriendInfo.Get.IsResponseDone == false)
                {
                    yield return null;
                }
                if (cdFieldObject.RemainCount <= 0)
                {
                    RsUIMode.WindowFoodEmptyList.ShowFoodEmptyList(fieldObject_UniqueKey);
                }
                else
                {
                    RsUIMode.WindowItemInfo.ShowFoodInfo(cdFieldObject, true);
                }
            }
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._GetFoodInfos, false, false);

        // Runs only when the caller asks for it and a GetFoodInfosRes with SUCCESS was recorded.
        // The thresholds are in seconds and checked from largest to smallest. Above 3600 or 600 it
        // logs and switches to ReLogin; above 60 it only logs; 60 or less does nothing. For
        // example, 700 − 50 = 650 forces ReLogin, while 120 − 30 = 90 only logs.
        if (checkServerTimeGap)
        {
            if (RsNetwork.Get.IsRecvResponse(typeof(GetFoodInfosRes)))
            {
                IRsFunction func = RsNetwork.Get.GetRecvResponseFunc(typeof(GetFoodInfosRes));
                if (func != null && func.GetResult() == Ref_CmdResult.SUCCESS)
                {
                    // Subtracts the baseline the caller passed in from the current receive-time
                    // gap.
                    double timeGap = RsNetwork.PacketRecvTimeGap.TotalSeconds - backupPacketRecvTimeGap;

                    
                    if (timeGap > 3600)
                    {
                        RsUtil.Fabric_Exception("RsRequest._GetFoodInfos", "checkServerTimeGap over 3600", 2);
                        RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.ReLogin;
                    }
                    else if (timeGap > 600)
                    {
                        RsUtil.Fabric_Exception("RsRequest._GetFoodInfos", "checkServerTimeGap over 600", 2);
                        RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.ReLogin;
                    }
                    else if (timeGap > 60)
                    {
                        RsUtil.Fabric_Exception("RsRequest._GetFoodInfos", "checkServerTimeGap over 60", 2);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Like Res_GetFoodInfoOne but passes true to SetFoodInfo. It checks for missing global data
    /// and logs an exception report instead of throwing.
    /// </summary>
    public static eCommonResponse Res_GetFoodInfos(Ref_CmdResult cmdResult, GetFoodInfosRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        #region 커먼 처리 결과
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED ||
            cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
            cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }
        #endregion

        // 각각의 처리 결과 (응답에 있는 값)
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        if (RsGlobalUserMgr.Get != null)
        {
            if (RsGlobalUserMgr.Get.MyData != null)
            {
                List<CDFieldObject> changedFoodObjects = RsGlobalUserMgr.Get.MyData.Home.SetFoodInfo(res.foodInfos, true);
                if (changedFoodObjects != null && changedFoodObjects.Count > 0 && ObjectManager.instance != null && ObjectManager.instance.isFriendHome == false)
                {
                    // In edit mode, scene objects are not re-applied, but balloons are still
                    // rebuilt with the edit-mode flag.
                    if (ObjectManager.instance.isEditMode == false)
                    {
                        for (int i = 0; i < changedFoodObjects.Count; i++)
                        {
                            CDFieldObject fieldObject = changedFoodObjects[i];

                            if (fieldObject != null)
                            {
                                ObjectManager.instance.ApplyContextDataByFieldObjectUniqueKey(fieldObject.FieldObject_UniqueKey, fieldObject, false);
                            }
                        }
                    }
                    
                    if (RsUIPanelFieldBalloon.Get != null)
                    {
                        CDField currentField = null;
                        if (ObjectManager.instance.isFriendHome)
                        {
                            currentField = RsGlobalUserMgr.Get.FriendData.Home.CurrentField;
                        }
                        else
                        {
                            currentField = RsGlobalUserMgr.Get.MyData.Home.CurrentField;
                        }

                        RsUIPanelFieldBalloon.Get.SettingFieldObjectBalloon(currentField, ObjectManager.instance.isFriendHome, ObjectManager.instance.isEditMode);
                    }
                }
            }
            else
            {
                RsUtil.Fabric_Exception("RsRequest.Res_GetFoodInfos [ RsGlobalUserMgr.MyData is null ]");
            }
        }
        else
        {
            RsUtil.Fabric_Exception("RsRequest.Res_GetFoodInfos [ RsGlobalUserMgr is null ]");
        }
        return eCommonResponse.PassThrough;
    }
    #endregion

    #region Profile
    /// <summary>
    /// Loads the profile under the CheckOnce lock. Both handlers open the profile window from the
    /// response without storing anything in the user data.
    /// </summary>
    public static IEnumerator _Profile_Update()
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            GetFriendInfoReq req = new GetFriendInfoReq();
            // On Valrinor, the player's own profile is fetched through the friend-info request, using
            // the player's own id.
            req.objectPlayerId = RsNetwork.Get.UserID;
            yield return RsNetwork.Get.RequestValrinor<GetFriendInfoRes>(req, OnRes_GetProfile_Valrinor);
        }
        else
        {
            REQ_PROFILE_UPDATE req = new REQ_PROFILE_UPDATE();

            yield return RsNetwork.Get.Request<RES_PROFILE_UPDATE>(req, Res_ProfileUpdate);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
    }

    /// <summary>
    /// Has no separate connection-error branch, so any non-SUCCESS result, connection errors
    /// included, returns NextExecute.
    /// </summary>
    private static eCommonResponse OnRes_GetProfile_Valrinor(Ref_CmdResult cmdResult, GetFriendInfoRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;
    
        RsUIMode.WindowProfile.ShowProfileWindow(data.friendInfo, data.todayVisitCount);
        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Opens the profile window from the response's profile and visit-friend info and stores
    /// nothing locally.
    /// </summary>
    public static eCommonResponse Res_ProfileUpdate(Ref_CmdResult cmdResult, RES_PROFILE_UPDATE res, EventArgs args)
    {
        #region 커먼 처리 결과
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED ||
            cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
            cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }
        #endregion

        // 각각의 처리 결과 (응답에 있는 값)
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        RsUIMode.WindowProfile.ShowProfileWindow(res.dbProfile, res.VisitFriendInfo);

        return eCommonResponse.PassThrough;

    }
    #endregion

}
