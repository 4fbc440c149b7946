/*
 * Runs a farming cycle on the client without a server round trip. Do_Farming_Select checks the
 * object, charges the price, starts the farm and records the field object in LocalFarmingDic;
 * Do_Farming_Complete and Do_Farming_Harvest act only on objects found there. Harvest queues
 * _Harvest_One, which plays the end animations, waits, clears the farm, rebuilds the placement
 * object when its resource differs, shows the item and exp rewards, and removes the entry at the
 * very end. The placement object's contextData and CurrentFarm are the state all three steps
 * share.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public static class RsLocalFarming
{
    /// <summary>
    /// Keyed by FieldObject_UniqueKey; an entry lives from a successful select until the harvest
    /// coroutine finishes.
    /// </summary>
    private static Dictionary<long, CDFieldObject> LocalFarmingDic = new Dictionary<long, CDFieldObject>();

    public static bool Do_Farming_Select(RsPlacementObject placementObject, int farmID, int TargetItemID)
    {
        if (placementObject == null)
            return false;

        CDFieldObject cdFieldObject = placementObject.contextData;
        if (cdFieldObject == null)
            return false;


        //기초 파밍이고 현재 수확 대기중인 팜이 없을 경우에만 처리
        if (cdFieldObject.FarmingKind == CDFieldObject.eFarmingKind.BaseFarming
            && cdFieldObject.CurrentFarm.Farm_ID == 0
            && cdFieldObject.CurrentFarm.CurrentStatus == CDFarm.eStatus.None)
        {
            // The tutorial check runs for any farm id once the base-farming conditions hold, even
            // when the item id check below fails.
            if (RsTutorialManager.GET != null)
                RsTutorialManager.GET.CheckTutorialItemFarming(farmID);

            // The farm starts only when the object's item matches TargetItemID; this and all other
            // failed checks except the price return false with no message.
            if (cdFieldObject.Item_ID == TargetItemID)
            {
                DBC_FarmData farmData = DBC_FarmData.GetData(farmID);
                if (farmData != null)
                {
                    // PaymentPrice runs twice: first with the extra true argument as a gate, then
                    // without it; a false gate shows the not-enough message and calls
                    // End_Farming_Select.
                    if (CDEditMode.Get.EditProfile.PaymentPrice(farmData.BuyPriceType, farmData.BuyPriceValue, true) == true)
                    {
                        CDEditMode.Get.EditProfile.PaymentPrice(farmData.BuyPriceType, farmData.BuyPriceValue);

                        cdFieldObject.CurrentFarm.Farm_ID = farmID;

                        // When the object must show a different resource, it's removed and
                        // re-added from cdFieldObject, keeping its sorting layer and start order;
                        // placementObject then refers to the new object.
                        if (placementObject.IsSameResourceName(cdFieldObject) == false)
                        {
                            //Produce_Select가 별도에 리소스라면 리소스 로드필요
                            string lastLayerName = placementObject.MyLastSortingLayerName;
                            int lastOrder = placementObject.MyStartSortingOrder;

                            ObjectManager.instance.RemoveFurniture(placementObject);
                            ObjectManager.instance.AddFurniture(cdFieldObject, false);

                            placementObject = ObjectManager.instance.GetFurnitureByClientKey(cdFieldObject.FieldObject_ClientKey);
                            placementObject.SetSpriteDepth(lastLayerName, ref lastOrder);
                            RsFieldDepthChecker.AddToSettingDepthDic(placementObject);
                        }

                        placementObject.SetAniState(eRsPlacementAnimState.Char_Farming_Start, true, RsSkelAnimControl.ePlayType.AutoSetting);
                        cdFieldObject.CurrentFarm.InitFarmingByTutorial(farmData);

                        // Overwrites any earlier entry for the same key.
                        LocalFarmingDic[cdFieldObject.FieldObject_UniqueKey] = cdFieldObject;
                        return true;
                    }
                    else
                    {
                        RsUtil.ShowNotEnoughValueMsgBox(farmData.BuyPriceType);
                        RsRequest.End_Farming_Select();     //파밍 처리를 할수 없는 상태 입니다.
                    }
                }
            }
        }
        //Produce_Select에 명령한 파밍의 처리를 할수없는 상태 입니다.
        return false;
    }

    public static bool Do_Farming_Complete(RsPlacementObject placementObject)
    {
        if (placementObject == null)
            return false;

        CDFieldObject cdFieldObject = placementObject.contextData;
        if (cdFieldObject == null)
            return false;

        if (LocalFarmingDic.ContainsKey(cdFieldObject.FieldObject_UniqueKey) == false)
            return false;

        if (RsTutorialManager.GET != null)
            RsTutorialManager.GET.CheckTutorialItemHarvestNow(cdFieldObject.Item_ID);

        // Sets both status fields with no timer check; only membership in LocalFarmingDic is
        // required.
        cdFieldObject.CurrentFarm.CurrentStatus = CDFarm.eStatus.Complete;
        cdFieldObject.CurrentFarm.FarmState = eRsFarmState.Complete;

        return true;
    }

    public static bool Do_Farming_Harvest(RsPlacementObject placementObject)
    {
        if (placementObject == null)
            return false;

        CDFieldObject cdFieldObject = placementObject.contextData;
        if (cdFieldObject == null)
            return false;

        if (LocalFarmingDic.ContainsKey(cdFieldObject.FieldObject_UniqueKey) == false)
            return false;


        // Returns true as soon as the coroutine is queued, before any harvest work runs.
        RsTask.StartCoroutine(_Harvest_One(placementObject, cdFieldObject.CurrentFarm));
        return true;
    }

    //결과물을 수거하는 루틴
    public static IEnumerator _Harvest_One(RsPlacementObject placementObject, CDFarm cdFarm)
    {
        if (RsTutorialManager.GET != null)
            RsTutorialManager.GET.CheckTutorialItemHarvestOne(cdFarm.Farm_ID);

        cdFarm.CurrentStatus = CDFarm.eStatus.HarvestByClientStart;

        CDFieldObject cdFieldObject = placementObject.contextData;
        
        //수확&파밍 종료
        placementObject.SetAniState(eRsPlacementAnimState.Char_Farming_Complete, true, RsSkelAnimControl.ePlayType.AutoSetting);

        var nextState = eRsPlacementAnimState.Produce_Select_Complete;
        // On a consume-type farm with one use or fewer left, the removal animation plays instead:
        // RemainCount 1 picks Produce_Select_Remove, 2 picks Produce_Select_Complete.
        if(cdFarm.FarmData.FarmType == Type_FarmType.CONSUMETYPE  &&  cdFieldObject.RemainCount <= 1)
        {
            nextState = eRsPlacementAnimState.Produce_Select_Remove;
        }
        placementObject.SetAniState(nextState, false, RsSkelAnimControl.ePlayType.AutoSetting);

        // Waits only for a positive duration, so a zero length goes on in the same frame.
        float duration = placementObject.GetAniDuration(nextState);
        if (duration > 0)
        {
            yield return new WaitForSeconds(duration);
        }
        cdFarm.CurrentStatus = CDFarm.eStatus.HarvestByClientEnd;

        // FarmData is read before Clear so the type checks at the end use the value from before
        // clearing.
        DBC_FarmData farmData = cdFarm.FarmData;
        cdFarm.Clear();

        // Same resource swap as in select, keeping the sorting layer and start order.
        if (placementObject.IsSameResourceName(cdFieldObject) == false)
        {
            //Produce_Select가 별도에 리소스라면 리소스 로드필요
            string lastLayerName = placementObject.MyLastSortingLayerName;
            int lastOrder = placementObject.MyStartSortingOrder;

            ObjectManager.instance.RemoveFurniture(placementObject);
            ObjectManager.instance.AddFurniture(cdFieldObject , false , false);
            placementObject = ObjectManager.instance.GetFurnitureByClientKey(cdFieldObject.FieldObject_ClientKey);
            placementObject.SetSpriteDepth(lastLayerName, ref lastOrder);

            RsFieldDepthChecker.AddToSettingDepthDic(placementObject);
        }
        //대기 상태로 세팅
        placementObject.SetAniState(eRsPlacementAnimState.Produce_Normal_Ready, true, RsSkelAnimControl.ePlayType.AutoSetting);

        //결과물을 표시한다.
        {
            int createIndex = 0;

            // BaseItemDic is walked with a non-generic enumerator, so keys and values are cast to
            // int; createIndex goes by ref so each shown item and the exp entry take the next
            // index.
            IDictionaryEnumerator itr = cdFarm.BaseItemDic.GetEnumerator();
            while (itr.MoveNext())
            {
                int idItem = (int)itr.Key;
                int count = (int)itr.Value;
                if (count > 0 && RsUIPanelResultObjMgr.Get != null)
                {
                    RsUIPanelResultObjMgr.Get.AddItem(idItem, count, ref createIndex, true, placementObject.GridCenterPosition);
                }
            }

            // The exp display gets the reward and the total after it: with 100 current exp and a
            // reward of 20 it receives 20 and 120.
            if (RsUIPanelResultObjMgr.Get != null)
                RsUIPanelResultObjMgr.Get.AddExp(cdFarm.RewardUserExp,
                                                    RsGlobalUserMgr.Get.MyData.LevelInfo.UserExp + cdFarm.RewardUserExp,
                                                    ref createIndex, true, placementObject.GridCenterPosition);
        }

        //내방 캐릭터도 움직여야하니 체크
        if (placementObject.contextData != null && placementObject.contextData.CurrentFarm != null)
        {
            DBC_FarmData farmItem = farmData;
            if (farmItem != null)
            {
                // The player's room character re-reads its tile from its position for collect and
                // consume farms and for Produce_Dynamic objects.
                if (farmItem.FarmType == Type_FarmType.COLLECTTYPE
                    || farmItem.FarmType == Type_FarmType.CONSUMETYPE
                    || placementObject.ObjectKind == eRsFieldObjectKind.Produce_Dynamic)
                {
                    RsObjectHandler rsH = RsObjectHandler.GetUniqueRoomChar(RsObjectHandler.eDisplay.MyChar);
                    if (rsH != null && rsH.CharObj != null)
                    {
                        rsH.CharObj.SetTileCoordByPosition();
                    }
                }
            }
        }

        // Removing the key last keeps Complete and Harvest accepting this object while the
        // coroutine runs.
        LocalFarmingDic.Remove(cdFieldObject.FieldObject_UniqueKey);
        yield return null;
    }
}
