/*
 * Runs the client side of farm harvesting and farm selection. _Harvest_Direction plays one
 * object's harvest animation and swaps a temporary copy in for the animated object. It then shows
 * the rewards captured before the wait, while _Harvest_Reqeust sends every queued
 * HarvestEntityList entry in one request for the active network kind and then resets the shared
 * harvest state. Start_Farming_Select, Do_Farming_Select_One and End_Farming_Select move
 * FarmingSelectState from None to Start to End and fill ReqFarmingSelectInfo, which
 * _Farming_Select sends before returning to None. The response callbacks store level-up info in
 * static fields, and the request coroutines read those fields after the response arrives.
 */
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public static partial class RsRequest
{
    #region Start - Harvest Request
    /// <summary>
    /// Coroutine for one harvested object: it rejects an object already queued, registers a new
    /// entity, picks an afterStatus from the farm type, waits for the produce animation, applies
    /// that status and then shows rewards. Every value shown after the wait is copied first, so
    /// later changes to cdFarm do not alter what this harvest displays.
    /// </summary>
    static public IEnumerator _Harvest_Direction(RsPlacementObject placementObject, CDFarm cdFarm, int fieldUniqueKey)
    {
        DBC_FarmData dbcFarmData = cdFarm.FarmData;
        CDFieldObject cdFieldObject = placementObject.contextData;

        bool isExistError = false;
        // Linear scan by FieldObject_UniqueKey; null entries are skipped, so one object cannot be
        // queued twice in the same harvest batch.
        for(int i = 0; i < HarvestEntityList.Count; i++)
        {
            RsHarvestEntity entity = HarvestEntityList[i];
            if(entity != null && entity.FieldObject_UniqueKey == cdFieldObject.FieldObject_UniqueKey)
            {
                isExistError = true;
                break;
            }
        }

        if(isExistError)
        {
            // The coroutine ends here before HarvestDirectionCount is raised, so the later
            // decrement never runs for a rejected duplicate.
            RsUtil.Fabric_Exception("RsRequest._Harvest_Direction", string.Format("FieldObjectUniqueKey is Duplication !! [ {0} ]", dbcFarmData.Name), 2);
            yield break;
        }

        // Counts harvest animations in progress; it is lowered again after the wait and the status
        // switch below.
        ++HarvestDirectionCount;

        cdFarm.CurrentStatus = CDFarm.eStatus.HarvestByClientStart;
        RsHarvestEntity   newEntity = new RsHarvestEntity(placementObject);
        HarvestEntityList.Add(newEntity);

        CDShopEditBottom.Get.AddHarvestList(placementObject, cdFarm, fieldUniqueKey);

        Int64 fieldObjectClientKey = cdFieldObject.FieldObject_ClientKey;

        // The character animation is started first, then the object's own produce animation, whose
        // duration sets the wait below.
        placementObject.SetAniState(eRsPlacementAnimState.Char_Farming_Complete, true, RsSkelAnimControl.ePlayType.AutoSetting);

        eRsPlacementAnimState placementAnimState = eRsPlacementAnimState.Produce_Select_Complete;
        // A consume-type farm on its last use gets the remove animation: RemainCount 1 gives
        // Produce_Select_Remove, while RemainCount 3 gives Produce_Select_Complete and later
        // InitProduce.
        if(cdFarm.FarmData.FarmType == Type_FarmType.CONSUMETYPE && cdFieldObject.RemainCount <= 1)
            placementAnimState = eRsPlacementAnimState.Produce_Select_Remove;

        placementObject.SetAniState(placementAnimState, false, RsSkelAnimControl.ePlayType.AutoSetting);
        float duration = placementObject.GetAniDuration(placementAnimState);

        Vector3                 gridCenterPosition                  = placementObject.GridCenterPosition;
        // Only objects that have a current farm and are collect or consume type, or are
        // Produce_Dynamic, resnap the player character's tile coordinate at the end.
        bool                    needSetMyCoord                      = false;
        if (cdFieldObject.CurrentFarm != null)
        {
            if (dbcFarmData.FarmType == Type_FarmType.COLLECTTYPE ||
                dbcFarmData.FarmType == Type_FarmType.CONSUMETYPE ||
                placementObject.ObjectKind == eRsFieldObjectKind.Produce_Dynamic)
            {
                needSetMyCoord                  = true;
            }
        }
        // Sorting data, reward experience, the rare-effect flag and deep copies of the three
        // reward dictionaries are snapshotted here, before any yield.
        string                  sortingLayerName                    = placementObject.MyLastSortingLayerName;
        int                     sortingOrder                        = placementObject.MyStartSortingOrder;
        int                     directionRewardUserExp              = cdFarm.RewardUserExp;
        bool                    isDisplayRareEffect                 = cdFarm.FarmData.GetRareItemEffect;
        Dictionary<int, int>    directionBaseItemDic                = RsNetFunction.DeepCopyDictionary(cdFarm.BaseItemDic);
        Dictionary<int, int>    directionRareItemDic                = RsNetFunction.DeepCopyDictionary(cdFarm.RareItemDic);
        Dictionary<int, int>    directionQuestItemDic               = RsNetFunction.DeepCopyDictionary(cdFarm.QuestItemDic);
        CDFieldObject           oldTempObject                       = null;
        eHarvestAfterStatus     afterStatus                         = eHarvestAfterStatus.None;

        if (dbcFarmData.FarmType == Type_FarmType.CONSUMETYPE)
        {
            if (cdFieldObject.RemainCount <= 1)
            {
                // The clone gets a fresh client key, unique key 0 and the HarvestFarming_Direction
                // flag, and is applied under the original client key. The animating object then
                // carries the clone's data, and the Remove case later deletes it by the clone's
                // key.
                oldTempObject = cdFieldObject.Clone() as CDFieldObject;
                oldTempObject.FieldObject_ClientKey = RsKeyGenerator.Instance.NewKey(RsNetwork.Get.UserID, "HarvestDirection");
                oldTempObject.FieldObject_UniqueKey = 0L;
                oldTempObject.ClientStatus |= CDFieldObject.eStatus.HarvestFarming_Direction;

                if (ObjectManager.instance != null)
                    ObjectManager.instance.ApplyContextDataByClientKey(fieldObjectClientKey, oldTempObject, false);

                afterStatus = eHarvestAfterStatus.Remove;
            }
            else
            {
                afterStatus = eHarvestAfterStatus.InitProduce;
            }
        }
        else if (dbcFarmData.FarmType == Type_FarmType.COLLECTTYPE)
        {
            // For collect farms the animating object gets the same clone treatment, and the
            // original data is added again as a new furniture object to be repositioned.
            oldTempObject = cdFieldObject.Clone() as CDFieldObject;
            oldTempObject.FieldObject_ClientKey = RsKeyGenerator.Instance.NewKey(RsNetwork.Get.UserID, "HarvestDirection");
            oldTempObject.FieldObject_UniqueKey = 0L;
            oldTempObject.ClientStatus |= CDFieldObject.eStatus.HarvestFarming_Direction;
            if (ObjectManager.instance != null)
                ObjectManager.instance.ApplyContextDataByClientKey(fieldObjectClientKey, oldTempObject, false);
            ObjectManager.instance.AddFurniture(cdFieldObject, false, false);

            // The re-added object is flagged for position setting and placed one tile inside
            // RealEndCoord on each axis; for example RealEndCoord (40, 30) gives base tile (39,
            // 29). It is then hidden.
            cdFieldObject.ClientStatus |= CDFieldObject.eStatus.CollectFarm_Need_PosSetting;

            if (RsFieldTileMgr.Get != null)
            {
                cdFieldObject.baseTileCoord_X = RsFieldTileMgr.Get.RealEndCoord.x - 1;
                cdFieldObject.baseTileCoord_Y = RsFieldTileMgr.Get.RealEndCoord.y - 1;
                ObjectManager.instance.ApplyContextDataByClientKey(cdFieldObject.FieldObject_ClientKey, cdFieldObject, false);
            }
            RsPlacementObject _placementObject = ObjectManager.instance.GetFurnitureByClientKey(cdFieldObject.FieldObject_ClientKey);
            if (_placementObject != null) _placementObject.SetSpriteActive(false);
            // Depth is recalculated because a new furniture object has just joined the field.
            RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field | RsFieldDepthChecker.eSettingDepthOption.CalculateLayerKind);

            afterStatus = eHarvestAfterStatus.Invisible;
        }
        else if(dbcFarmData.FarmType == Type_FarmType.ONETOMULTITYPE || dbcFarmData.FarmType == Type_FarmType.USEITEMTYPE)
        {
            // One-to-multi and use-item farms only need a new visual when the prefab for the
            // current item differs from the one loaded on the animating object.
            string prefabName = RsUtil.GetFieldObjectPrefabName(cdFieldObject.ItemData);
            if(placementObject.LoadedPrefabName != prefabName)
            {
                oldTempObject = cdFieldObject.Clone() as CDFieldObject;
                RsNetFunction.CopyTo(oldTempObject, cdFieldObject);
                oldTempObject.FieldObject_ClientKey = RsKeyGenerator.Instance.NewKey(RsNetwork.Get.UserID, "HarvestDirection");
                oldTempObject.FieldObject_UniqueKey = 0L;
                oldTempObject.ClientStatus |= CDFieldObject.eStatus.HarvestFarming_Direction;

                // The farm is cleared on the original before it is added again, so the new
                // furniture is built from farm-less data while the clone keeps animating.
                cdFieldObject.CurrentFarm.Farm_ID = 0;
                if(ObjectManager.instance != null)
                    ObjectManager.instance.ApplyContextDataByClientKey(fieldObjectClientKey, oldTempObject, false);
                
                ObjectManager.instance.AddFurniture(cdFieldObject, false, false);
                
                RsPlacementObject newPlacementObject = ObjectManager.instance.GetFurnitureByClientKey(cdFieldObject.FieldObject_ClientKey);
                if(newPlacementObject != null)
                {
                    // The new object takes the old sorting layer and order, stays hidden with
                    // HarvestInVisibleColor, and has depth updates locked until the ResourceChange
                    // case unlocks it.
                    newPlacementObject.SetSpriteDepth(sortingLayerName, ref sortingOrder);
                    newPlacementObject.SetSpriteActive(false);
                    newPlacementObject.SetSpriteVisibleColor(eVisibleColor.InGame, HarvestInVisibleColor);
                    newPlacementObject.IsIgnoreSetSpriteDepth = true;
                }
                RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field | RsFieldDepthChecker.eSettingDepthOption.CalculateLayerKind);

                afterStatus = eHarvestAfterStatus.ResourceChange;
            }
            else
            {
                // When the prefab is unchanged, only the farm is cleared, and the same object
                // returns to Ready after the animation.
                cdFieldObject.CurrentFarm.Farm_ID = 0;
                afterStatus = eHarvestAfterStatus.InitReady;
            }
        }
        else
        {
            afterStatus = eHarvestAfterStatus.InitProduce;
        }

        // A zero or negative duration skips the wait, so the status change and reward popups
        // happen in the same frame.
        if(duration > 0f)
           yield return new WaitForSeconds(duration);

        switch(afterStatus)
        {
        // Status passes through HarvestByClientEnd before the final Ready or Produce1 value is
        // set.
        case eHarvestAfterStatus.InitReady:
            cdFieldObject.CurrentFarm.CurrentStatus = CDFarm.eStatus.HarvestByClientEnd;
            cdFieldObject.CurrentFarm.CurrentStatus = CDFarm.eStatus.Ready;
            break;
        case eHarvestAfterStatus.InitProduce:
            cdFieldObject.CurrentFarm.CurrentStatus = CDFarm.eStatus.HarvestByClientEnd;
            cdFieldObject.CurrentFarm.CurrentStatus = CDFarm.eStatus.Produce1;
            break;
        // ResourceChange hands the farming character from the animating object to the new one. It
        // unlocks and restores the new object's depth, color and visibility, drops the old
        // object's sorting order to 0, and removes the temporary clone.
        case eHarvestAfterStatus.ResourceChange:
            if (ObjectManager.instance != null)
            {
                // sortingOrder is reloaded from the animating object because the earlier
                // SetSpriteDepth call took it by ref.
                sortingOrder = placementObject.MyStartSortingOrder;

                if(RsObjectHandler.UniqueRoomCharHandler.CharObj != null)
                    placementObject.RemoveFarmingActionChar(RsObjectHandler.UniqueRoomCharHandler.CharObj);

                RsPlacementObject newPlacementObject = ObjectManager.instance.GetFurnitureByClientKey(cdFieldObject.FieldObject_ClientKey);
                if(newPlacementObject != null)
                {
                    if (RsObjectHandler.UniqueRoomCharHandler.CharObj != null)
                        RsObjectHandler.UniqueRoomCharHandler.CharObj.FarmingTargetPlacementObject = newPlacementObject;

                    newPlacementObject.AddFarmingActionChar(RsObjectHandler.UniqueRoomCharHandler.CharObj);
                    newPlacementObject.IsIgnoreSetSpriteDepth = false;
                    newPlacementObject.SetSpriteDepth(sortingLayerName, ref sortingOrder);
                    newPlacementObject.SetSpriteVisibleColor(eVisibleColor.InGame, Color.white);
                    newPlacementObject.SetSpriteActive(true);
                }

                sortingOrder = 0;
                placementObject.SetSpriteDepth(sortingLayerName, ref sortingOrder);

                ObjectManager.instance.RemoveFurniture(oldTempObject.FieldObject_ClientKey, false);
            }

            cdFieldObject.CurrentFarm.CurrentStatus = CDFarm.eStatus.HarvestByClientEnd;
            cdFieldObject.CurrentFarm.CurrentStatus = CDFarm.eStatus.Ready;

            // Depth is recalculated once more because one furniture object was removed and another
            // was made visible.
            RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field | RsFieldDepthChecker.eSettingDepthOption.CalculateLayerKind);
            break;
        // A used-up consume farm only has its temporary clone removed; no farm status is set here.
        case eHarvestAfterStatus.Remove:
            if (ObjectManager.instance != null)
                ObjectManager.instance.RemoveFurniture(oldTempObject.FieldObject_ClientKey, true);
            break;
        // Collect farms reset the original to Produce1 and refresh it from its farming info, then
        // remove the animating clone.
        case eHarvestAfterStatus.Invisible:
            cdFieldObject.CurrentFarm.CurrentStatus = CDFarm.eStatus.HarvestByClientEnd;
            cdFieldObject.CurrentFarm.CurrentStatus = CDFarm.eStatus.Produce1;
            if (placementObject != null) placementObject.UpdateByFarmingInfo();
            if (ObjectManager.instance != null)
                ObjectManager.instance.RemoveFurniture(oldTempObject.FieldObject_ClientKey, false);
            break;
        }
        --HarvestDirectionCount;

        // createIndex is passed by ref through every AddItem and the AddExp call, so base, rare
        // and quest popups and the experience popup share one sequence. Entries with a count of 0
        // or less produce no popup.
        int createIndex = 0;
        var e = directionBaseItemDic.GetEnumerator();
        while(e.MoveNext())
        {
            int addItemID = e.Current.Key;
            int addItemCount = e.Current.Value;

            if (addItemCount > 0 && RsUIPanelResultObjMgr.Get != null)
                RsUIPanelResultObjMgr.Get.AddItem(addItemID, addItemCount, ref createIndex
                                                , true, gridCenterPosition);
        }

        e = directionRareItemDic.GetEnumerator();
        while(e.MoveNext())
        {
            int addItemID = e.Current.Key;
            int addItemCount = e.Current.Value;

            if (addItemCount > 0 && RsUIPanelResultObjMgr.Get != null)
                RsUIPanelResultObjMgr.Get.AddItem(addItemID, addItemCount, ref createIndex
                                                , true, gridCenterPosition);
        }

        e = directionQuestItemDic.GetEnumerator();
        while(e.MoveNext())
        {
            int addItemID = e.Current.Key;
            int addItemCount = e.Current.Value;

            if (addItemCount > 0)
            {
                if (RsUIPanelResultObjMgr.Get != null)
                    RsUIPanelResultObjMgr.Get.AddItem(addItemID, addItemCount, ref createIndex
                                                    , true, gridCenterPosition);

                // Holds the inventory count after adding a quest item; each quest item overwrites
                // it, so after several only the last one enumerated remains.
                HarvestDirectionInventoryCount = RsGlobalUserMgr.Get.MyData.Inventory.GetCurrentCountAfterAddItem(addItemID, addItemCount);
            }
        }

        // Count is the number of dictionary entries, so a rare entry with count 0 still enables
        // the effect when the farm data flag is set. The result-panel test flag also forces the
        // effect.
        bool isDisplayRareEffectAndRareEntryCount = (directionRareItemDic.Count > 0 && isDisplayRareEffect);
        if(isDisplayRareEffectAndRareEntryCount || (RsUIPanelResultObjMgr.Get != null && RsUIPanelResultObjMgr.Get.TestEffect_HarvestBonus))
        {
            if(RsEffectPool.IsInstancing)
                RsEffectPool.Get.Spawn_Effect(eRsCommonEffect.HarvestRareGet, placementObject.BalloonPosition, Quaternion.identity, Vector3.one);
        }

        // AddExp receives this harvest's experience and the running total before it; for example,
        // a total of 30 and a reward of 10 call AddExp(10, 30) and leave the total at 40.
        if (RsUIPanelResultObjMgr.Get != null)
            RsUIPanelResultObjMgr.Get.AddExp(directionRewardUserExp, HarvestDirectionUserExp, ref createIndex
                                           , true, gridCenterPosition);

        HarvestDirectionUserExp += directionRewardUserExp;

        CDHudDisplay.SettingEnd();

        // Snaps the player character's tile coordinate to its current position after the object
        // under it changed.
        if(needSetMyCoord)
        {
            RsObjectHandler handler = RsObjectHandler.GetUniqueRoomChar(RsObjectHandler.eDisplay.MyChar);
            if( handler != null && handler.CharObj != null)
                handler.CharObj.SetTileCoordByPosition();           
        }

        yield return null;
    }

    /// <summary>
    /// Sends the whole queued harvest batch. It shows the packet wait window, clears old level-up
    /// info, optionally delays, builds the request for the active network kind and waits each frame
    /// for the response. On success it applies the result, then hides the window and clears all
    /// shared harvest state. The level-up info shown comes from the OnRes_Harvest_* callbacks,
    /// which run before this coroutine reads it.
    /// </summary>
    static public IEnumerator _Harvest_Reqeust(float waitSeconds)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._Harvest_Reqeust, true);
        Harvest_LevelUpInfo_Client = null;
        Harvest_LevelUpInfo_Valrinor = null;

        if (waitSeconds > 0f)
            yield return new WaitForSeconds(waitSeconds);

        ///< Start - Request
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            HarvestFarmedObjectReq request = new HarvestFarmedObjectReq();
            request.fieldSeq = RsGlobalUserMgr.Get.MyData.Home.CurrentFieldUniqueKey;
            request.harvestFarmObjects = new List<HarvestFarmObject>();

            // Offsets are measured from the first entity's harvest time in milliseconds, rounded
            // up; for example the first entity gets 0 and one 1.2 ms later gets 2. The field named
            // offsetSecond therefore carries milliseconds.
            DateTime startTime = HarvestEntityList[0].ClientHarvestTime;
            for (int i = 0; i < HarvestEntityList.Count; i++)
            {
                RsHarvestEntity srcEntity = HarvestEntityList[i];
                if (srcEntity == null)
                    continue;

                HarvestFarmObject navHarvestInfo = new HarvestFarmObject();
                navHarvestInfo.fieldObjectId = srcEntity.FieldObject_UniqueKey_Valrinor;
                TimeSpan diffTicks = srcEntity.ClientHarvestTime - startTime;
                navHarvestInfo.offsetSecond = (int)Math.Ceiling(diffTicks.TotalMilliseconds);

                request.harvestFarmObjects.Add(navHarvestInfo);
            }

            RsNetwork.Get.RequestValrinor<HarvestFarmedObjectRes>(request, OnRes_Harvest_Valrinor);

            // NPC gathering actions are triggered right after the request is sent, before the
            // response arrives.
            RsNPCManager.Get.SetRandomSummonNPCAction(Type_SummonNpcActionType.GATHERING);

            bool isSuccess = false;
            // Loops each frame until the Valrinor response arrives; a failed result also ends the
            // wait and is filtered just below.
            while (!(isSuccess = RsNetwork.Get.IsRecvResponse(typeof(HarvestFarmedObjectRes))))
                yield return null;

            // On a failed result the user data is left unchanged, but the cleanup after this block
            // still runs.
            IRsFunction function = RsNetwork.Get.GetRecvResponseFunc(typeof(HarvestFarmedObjectRes));
            if (function != null && function.GetResult() == Ref_CmdResult.SUCCESS)
            {
                HarvestFarmedObjectRes respone = function.GetResponse() as HarvestFarmedObjectRes;
                if(respone != null)
                {
                    RsGlobalUserMgr.Get.MyData.UpdateByFarmingHarvest(respone);
                    CDLevelUpResult.Get.ShowLevelUpInfo(Harvest_LevelUpInfo_Valrinor);
                }
            }
        }
        else
        {
            // The client branch sends keys, flip and tile coordinates per entity instead of time
            // offsets, and skips null entries in the same way.
            var request = new REQ_FARMING_HARVEST();
            request.Field_ID = RsGlobalUserMgr.Get.MyData.Home.CurrentFieldID;

            for (int i = 0; i < HarvestEntityList.Count; i++)
            {
                RsHarvestEntity srcEntity = HarvestEntityList[i];
                if (srcEntity == null)
                    continue;

                RsPacketHarvestInfo navHarvestInfo = new RsPacketHarvestInfo();
                navHarvestInfo.FieldObject_UniqueKey = srcEntity.FieldObject_UniqueKey;
                navHarvestInfo.CollectFarm_UniqueKey = srcEntity.CollectFarm_UniqueKey;
                navHarvestInfo.isFlip = srcEntity.isFlip;
                navHarvestInfo.baseTileCoord_X = srcEntity.baseTileCoord_X;
                navHarvestInfo.baseTileCoord_Y = srcEntity.baseTileCoord_Y;

                request.HarvestList.Add(navHarvestInfo);
            }

            RsNetwork.Get.Request<RES_FARMING_HARVEST>(request, OnRes_Harvest_Client);

            RsNPCManager.Get.SetRandomSummonNPCAction(Type_SummonNpcActionType.GATHERING);

            bool isSuccess = false;
            // Like the Valrinor branch, this waits only for arrival, so a failed result still
            // ends the wait and is filtered just below.
            while (!(isSuccess = RsNetwork.Get.IsRecvResponse(typeof(RES_FARMING_HARVEST))))
                yield return null;

            IRsFunction function = RsNetwork.Get.GetRecvResponseFunc(typeof(RES_FARMING_HARVEST));
            if (function != null && function.GetResult() == Ref_CmdResult.SUCCESS)
            {
                RES_FARMING_HARVEST respone = function.GetResponse() as RES_FARMING_HARVEST;
                // This path needs both the function result and the packet's own Result to be
                // Success before user data is updated.
                if (respone != null && respone.Result == RES_FARMING_HARVEST.eResult.Success)
                {
                    RsGlobalUserMgr.Get.MyData.UpdateByFarmingHarvest(respone);
                    CDLevelUpResult.Get.ShowLevelUpInfo(Harvest_LevelUpInfo_Client);
                }
            }
        }
        ///< End - Request

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._Harvest_Reqeust, false);
        // The wait window is hidden and the UI refreshed whether the request succeeded or failed.
        RsUtil.UpdateUIByChange();
        
        // The queue is set to null and the harvest state to None, and the level-up info is cleared
        // once shown.
        HarvestEntityList = null;
        FarmingHarvestState = eFarmingHarvestState.None;
        Harvest_LevelUpInfo_Client = null;
        Harvest_LevelUpInfo_Valrinor = null;
        yield return null;
    }

    /// <summary>
    /// True only once the Valrinor harvest response has arrived and its result is SUCCESS; false
    /// both before it arrives and after a failure.
    /// </summary>
    static bool IsRecvHarvestResponseSuccess()
    {
        bool isRecvResponse = RsNetwork.Get.IsRecvResponse(typeof(HarvestFarmedObjectRes));
        if (isRecvResponse)
        {
            IRsFunction function = RsNetwork.Get.GetRecvResponseFunc(typeof(HarvestFarmedObjectRes));
            if (function != null && function.GetResult() == Ref_CmdResult.SUCCESS)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Leaves stored info unchanged and returns NextExecute on failure. On success it moves
    /// levelUpInfos out of subInfo, nulling it there so only Harvest_LevelUpInfo_Valrinor holds it,
    /// and clears the client-side field.
    /// </summary>
    static eCommonResponse OnRes_Harvest_Valrinor(Ref_CmdResult cmdResult, HarvestFarmedObjectRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        Harvest_LevelUpInfo_Client = null;
        Harvest_LevelUpInfo_Valrinor = subInfo.levelUpInfos;
        subInfo.levelUpInfos = null;

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Mirrors the Valrinor callback: it takes LevelUpInfo from the packet, nulls it in the packet
    /// and clears the Valrinor-side field.
    /// </summary>
    static eCommonResponse OnRes_Harvest_Client(Ref_CmdResult cmdResult, RES_FARMING_HARVEST data, EventArgs args)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        Harvest_LevelUpInfo_Client = data.LevelUpInfo;

        data.LevelUpInfo = null;
        Harvest_LevelUpInfo_Valrinor = null;

        return eCommonResponse.PassThrough;
    }
    #endregion

    #region Start - Farming Select
    /// <summary>
    /// Selection state: Start_Farming_Select moves it from None to Start. End_Farming_Select moves
    /// it to End, then back to None at once if nothing was selected, or at the end of
    /// _Farming_Select otherwise.
    /// </summary>
    static public eFarmingSelectState   FarmingSelectState
    {
        get;
        set;
    }

    /// <summary>
    /// Works only from None. It resets the edit profile from the real profile, so prices paid
    /// during selection come from a working copy. It also creates a new request stamped with the
    /// start time and field ID; later offsets are measured from that start time.
    /// </summary>
    static public bool Start_Farming_Select()
    {
        if (FarmingSelectState == eFarmingSelectState.None)       
        {
            CDEditMode.Get.EditProfile.Init(RsGlobalUserMgr.Get.MyData.Profile);

            ReqFarmingSelectInfo = new REQ_FARMING_SELECT();
            ReqFarmingSelectInfo.ClientStartTime = RsTimeSystem.UtcNow;
            ReqFarmingSelectInfo.Field_ID = RsGlobalUserMgr.Get.MyData.Home.CurrentFieldID;
            ReqFarmingSelectInfo.SelectEntityDic.Clear();

            FarmingSelectState = eFarmingSelectState.Start;            
            return true;
        }
        return false;
    }

    /// <summary>
    /// Works only from Start and returns true even when nothing was selected. The state becomes End
    /// before the task is queued, so a repeated call returns false.
    /// </summary>
    static public bool End_Farming_Select(float waitSeconds = 0f)
    {
        if(FarmingSelectState == eFarmingSelectState.Start)
        {
            FarmingSelectState = eFarmingSelectState.End;
            if (ReqFarmingSelectInfo != null && ReqFarmingSelectInfo.SelectEntityDic.Count > 0)
            {
                ReqFarmingSelectInfo.ClientEndTime = RsTimeSystem.UtcNow;
                RsTask.Get.Request(_Farming_Select(waitSeconds), false);
            }
            else
            {
                FarmingSelectState = eFarmingSelectState.None;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Selects one object for farming. It returns true when the object was added, and also when the
    /// object is idle base farming but its item differs from TargetItemID. It returns false when
    /// the object is not eligible, farm data is missing, the price cannot be paid, no use item is
    /// left, the object was already selected, or this pick used the last use item.
    /// </summary>
    static public bool Do_Farming_Select_One(RsPlacementObject placementObject, int farmID, int TargetItemID)
    {
        //< 튜토리얼 채취일 땐 로컬에서 처리
        if(Constants.IsStartTutorial)
            return RsLocalFarming.Do_Farming_Select(placementObject, farmID, TargetItemID);

        if (placementObject == null)
            return false;

        CDFieldObject cdFieldObject = placementObject.contextData;
        if (cdFieldObject == null)
            return false;

        // Only idle base-farming objects qualify (Farm_ID 0 and status None), so an object already
        // started this round is not selected again here.
        if (cdFieldObject.FarmingKind == CDFieldObject.eFarmingKind.BaseFarming && cdFieldObject.CurrentFarm.Farm_ID == 0 && cdFieldObject.CurrentFarm.CurrentStatus == CDFarm.eStatus.None)
        {
            if (cdFieldObject.Item_ID == TargetItemID)
            {
                DBC_FarmData dbcFarmData = DBC_FarmData.GetData(farmID);

                if (dbcFarmData != null)
                {
                    bool isUseItemType = false;
                    int inventoryItemCount = 0;

                    switch (dbcFarmData.FarmType)
                    {
                        case Type_FarmType.ONETOMULTITYPE:
                            {
                                // The first PaymentPrice call with true only checks; the second
                                // deducts from the edit profile copy.
                                if (CDEditMode.Get.EditProfile.PaymentPrice(dbcFarmData.BuyPriceType, dbcFarmData.BuyPriceValue, true))
                                    CDEditMode.Get.EditProfile.PaymentPrice(dbcFarmData.BuyPriceType, dbcFarmData.BuyPriceValue);
                                else
                                {
                                    RsUtil.ShowNotEnoughValueMsgBox(dbcFarmData.BuyPriceType);
                                    return false;
                                }
                            }
                            break;
                        case Type_FarmType.USEITEMTYPE:
                            {
                                // Use-item farms need at least one item in the inventory; the
                                // number of picks is capped against this count below.
                                inventoryItemCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(dbcFarmData.UseItemId);
                                if (inventoryItemCount > 0)
                                {
                                    isUseItemType = true;
                                }
                                else
                                    return false;
                            }
                            break;
                    }

                    // The farm ID and status are set before the resource check, so a re-added
                    // object is built from the new farm data.
                    cdFieldObject.CurrentFarm.CurrentStatus = CDFarm.eStatus.StartByClient;
                    cdFieldObject.CurrentFarm.Farm_ID = farmID;

                    if (placementObject.IsSameResourceName(cdFieldObject) == false)
                    {
                        // When the visual changes, the object is rebuilt while keeping its
                        // previous sorting layer and order, and placementObject then refers to the
                        // new instance.
                        string tempLastSortingLayerName = placementObject.MyLastSortingLayerName;
                        int tempLastSortingOrder = placementObject.MyStartSortingOrder;

                        ObjectManager.instance.RemoveFurniture(placementObject);
                        ObjectManager.instance.AddFurniture(cdFieldObject, false, false);
                        ObjectManager.instance.ApplyContextDataByClientKey(cdFieldObject.FieldObject_ClientKey, cdFieldObject, false);
                        placementObject = ObjectManager.instance.GetFurnitureByClientKey(cdFieldObject.FieldObject_ClientKey);

                        placementObject.SetSpriteDepth(tempLastSortingLayerName, ref tempLastSortingOrder);
                        RsFieldDepthChecker.AddToSettingDepthDic(placementObject);
                    }

                    placementObject.SetAniState(eRsPlacementAnimState.Char_Farming_Start, true, RsSkelAnimControl.ePlayType.AutoSetting);

                    if (ReqFarmingSelectInfo.SelectEntityDic.ContainsKey(cdFieldObject.FieldObject_UniqueKey) == false)
                    {
                        if (isUseItemType)
                        {
                            // A new pick is added only while the inventory count exceeds the
                            // number of selected entries. For example, with 3 items and 2 entries
                            // the third is added, leftItemCount becomes 0, the slot shows 0 and
                            // the method returns false.
                            if (inventoryItemCount > ReqFarmingSelectInfo.SelectEntityDic.Count)
                            {
                                ReqFarmingSelectInfo.SelectEntityDic.Add(cdFieldObject.FieldObject_UniqueKey, new RsRequestFarmingSelectEntity(cdFieldObject.FieldObject_UniqueKey, farmID));
                            }

                            int leftItemCount = inventoryItemCount - ReqFarmingSelectInfo.SelectEntityDic.Count;
                            RsUIMode.WindowItemFarmingBottomList.SetSlotCount(dbcFarmData.UseItemId, leftItemCount);
                            if(leftItemCount > 0)
                                return true;
                            return false;
                        }
                        else
                        {
                            ReqFarmingSelectInfo.SelectEntityDic.Add(cdFieldObject.FieldObject_UniqueKey, new RsRequestFarmingSelectEntity(cdFieldObject.FieldObject_UniqueKey, farmID));
                        }
                        return true;
                    }
                }
            }
            else
            {
                return true;
            }            
        }
        return false;
    }

    /// <summary>
    /// Sends the collected selections. It shows the wait window, optionally delays, builds the
    /// request for the active network kind and yields on the request call. The
    /// OnRes_FarmingSelect_* callbacks handle the response, and afterwards the edit profile and
    /// selection state are reset.
    /// </summary>
    static public IEnumerator _Farming_Select(float waitSeconds)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

        if (waitSeconds > 0f)
            yield return new WaitForSeconds(waitSeconds);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            ReqFarmingSelect_Valrinor = new SelectFarmObjectReq();
            // The Valrinor request needs the field's unique key, looked up from the stored field
            // ID.
            var cdField = RsGlobalUserMgr.Get.MyData.Home.GetFieldByFieldID(ReqFarmingSelectInfo.Field_ID);
            ReqFarmingSelect_Valrinor.fieldSeq = cdField.Field_UniqueKey;
            ReqFarmingSelect_Valrinor.selectedFarmObjects = new List<SelectedFarmObject>();

            int maxOffsetMilliseconds = 0;
            IDictionaryEnumerator e = ReqFarmingSelectInfo.SelectEntityDic.GetEnumerator();
            while (e.MoveNext())
            {
                var ent = e.Value as RsRequestFarmingSelectEntity;

                var selectedFarmObject = new SelectedFarmObject();
                selectedFarmObject.fieldObjectId = ent.FieldObject_UniqueKey;
                selectedFarmObject.selectedFarmDataId = ent.Select_FarmID;
                // Each offset is the floored milliseconds from ClientStartTime to that selection;
                // the loop below subtracts the largest offset. For example, picks at 200 ms and
                // 900 ms become -700 and 0.
                selectedFarmObject.offsetSecond = Mathf.FloorToInt((float)(ent.ClientSelectTime - ReqFarmingSelectInfo.ClientStartTime).TotalMilliseconds);
                maxOffsetMilliseconds = Mathf.Max(maxOffsetMilliseconds, selectedFarmObject.offsetSecond);

                ReqFarmingSelect_Valrinor.selectedFarmObjects.Add(selectedFarmObject);

                // The tutorial manager is told about each selected farm, when a tutorial manager
                // exists.
                if(RsTutorialManager.GET != null)
                    RsTutorialManager.GET.CheckTutorialItemFarming(ent.Select_FarmID);
            }

            for (int i = 0; i < ReqFarmingSelect_Valrinor.selectedFarmObjects.Count; i++)
            {
                SelectedFarmObject selectedFarmObject = ReqFarmingSelect_Valrinor.selectedFarmObjects[i];
                if (selectedFarmObject != null)
                {
                    selectedFarmObject.offsetSecond -= maxOffsetMilliseconds;
                }
            }

            yield return RsNetwork.Get.RequestValrinor<SelectFarmObjectRes>(ReqFarmingSelect_Valrinor, OnRes_FarmingSelect_Valrinor);
        }
        else
            yield return RsNetwork.Get.Request<RES_FARMING_SELECT>(ReqFarmingSelectInfo, OnRes_FarmingSelect_Client);

        // The edit profile is re-initialized from the real profile, discarding the working copy's
        // deductions.
        CDEditMode.Get.EditProfile.Init(RsGlobalUserMgr.Get.MyData.Profile);

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
        // Both request objects are cleared and the state returns to None, so Start_Farming_Select
        // can begin a new round.
        ReqFarmingSelectInfo = null;
        ReqFarmingSelect_Valrinor = null;
        FarmingSelectState = eFarmingSelectState.None;
        yield return null;
    }
    #endregion
}
