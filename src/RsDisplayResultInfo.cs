using System.Collections.Generic;

using ZenteDex.Network;

public class RsDisplayResultInfo
{
    private        long                 Gold;
    private        int                  Cash_Free;
    private        int                  Cash_Pay;
    private        int                  Heart;

    private        long                 TotalGold;
    private        int                  TotalCash_Free;
    private        int                  TotalCash_Pay;
    private        int                  TotalHeart;

    private        Dictionary<int, int> ItemDic = new Dictionary<int, int>();

    public void Clear()
    {
        Gold = 0;
        Cash_Free = 0;
        Cash_Pay = 0;
        Heart = 0;

        ItemDic.Clear();
    }

    private void SetMoney(UserMoney money)
    {
        if (money != null)
        {
            TotalGold = money.gold;
            TotalHeart = money.heart;
            TotalCash_Free = money.cashFree;
            TotalCash_Pay = money.cashPay;

            Gold = money.gold - RsGlobalUserMgr.Get.MyData.Profile.Gold;
            Heart = money.heart - RsGlobalUserMgr.Get.MyData.Profile.Heart;
            Cash_Free = money.cashFree - RsGlobalUserMgr.Get.MyData.Profile.Cash_Free;
            Cash_Pay = money.cashPay - RsGlobalUserMgr.Get.MyData.Profile.Cash_Pay;
        }

        CheckHudDisplay();
    }

    private void SetMoney(RsDBProfile profile)
    {
        if (profile != null)
        {
            TotalGold = profile.Gold;
            TotalHeart = profile.Heart;
            TotalCash_Free = profile.Cash_Free;
            TotalCash_Pay = profile.Cash_Pay;

            Gold = profile.Gold - RsGlobalUserMgr.Get.MyData.Profile.Gold;
            Heart = profile.Heart - RsGlobalUserMgr.Get.MyData.Profile.Heart;
            Cash_Free = profile.Cash_Free - RsGlobalUserMgr.Get.MyData.Profile.Cash_Free;
            Cash_Pay = profile.Cash_Pay - RsGlobalUserMgr.Get.MyData.Profile.Cash_Pay;
        }

        CheckHudDisplay();
    }

    private void SetItemModified(ModifiedInfo<int, UserStackItem> modifiedInfo)
    {
        if (modifiedInfo != null)
        {
            if (modifiedInfo.added != null)
            {
                foreach (var item in modifiedInfo.added.Values)
                {
                    var stackItem = item;
                    if (stackItem != null)
                    {
                        int tempCount = 0;
                        ItemDic.TryGetValue(stackItem.itemId, out tempCount);

                        ItemDic[stackItem.itemId] = tempCount + stackItem.count;
                    }
                }
            }

            if (modifiedInfo.updated != null)
            {
                foreach (var item in modifiedInfo.updated.Values)
                {
                    var stackItem = item;
                    if (stackItem != null)
                    {
                        var oldCount = RsGlobalUserMgr.Get.MyData.Inventory.GetStackItemCount(stackItem.itemId);

                        var gap = stackItem.count - oldCount;
                        if (gap > 0)
                        {
                            int tempCount = 0;
                            ItemDic.TryGetValue(stackItem.itemId, out tempCount);

                            ItemDic[stackItem.itemId] = tempCount + stackItem.count - oldCount;
                        }
                    }
                }
            }
        }
    }

    private void SetItemModified(RsPacketInventoryModifiedInfo modifiedInfo)
    {
        if (modifiedInfo != null)
        {
            if (modifiedInfo.AddItemList != null)
            {
                for (int i = 0; i < modifiedInfo.AddItemList.Count; ++i)
                {
                    var item = modifiedInfo.AddItemList[i];

                    int tempCount = 0;
                    ItemDic.TryGetValue(item.Item_ID, out tempCount);

                    ItemDic[item.Item_ID] = tempCount + item.ItemStackCount;
                }
            }

            if (modifiedInfo.UpdateStackList != null)
            {
                foreach (int key in modifiedInfo.UpdateStackList.Keys)
                {
                    var modifiedStack = modifiedInfo.UpdateStackList[key];
                    var oldCount = RsGlobalUserMgr.Get.MyData.Inventory.GetStackItemCount(key);

                    if (oldCount < modifiedStack.NewStack)
                    {
                        int tempCount = 0;
                        ItemDic.TryGetValue(key, out tempCount);

                        ItemDic[key] = tempCount + modifiedStack.NewStack - oldCount;
                    }
                }
            }
        }
    }

    public void SetReward(RES_VISIT_HEART_ACQUIRE res)
    {
        Clear();

        foreach (int key in res.RewHeartDic.Keys)
        {
            int value = res.RewHeartDic[key];

            // heart
            if (key == -99)
            {
                Heart += value;
            }
            // item
            else
            {
                ItemDic[key] = value;
            }
        }

        SetMoney(res.Profile);
    }
    public void SetReward(HarvestHeartRes res)
    {
        Clear();

        SetMoney(res.money);
        
        SetItemModified(res.stackItemInventory);
    }

    public void SetReward(RES_EATFOOD res)
    {
        Clear();

        foreach (int key in res.RewardDic.Keys)
        {
            int value = res.RewardDic[key];

            // heart
            if (key == -99)
            {
                Heart += value;
            }
            // item
            else
            {
                ItemDic[key] = value;
            }
        }

        SetMoney(res.Profile);
    }
    public void SetReward(EatFoodRes res)
    {
        Clear();

        SetMoney(res.money);

        SetItemModified(res.modifiedInventoryStackItems);
    }

    public void SetReward(RES_PUTAWAYPLATE res)
    {
        Clear();

        SetMoney(res.Profile);

        SetItemModified(res.InventoryModifiedInfo);
    }
    public void SetReward(PutAwayPlateRes res)
    {
        Clear();

        SetMoney(res.money);

        SetItemModified(res.stackItemInventory);
    }

    public void SetReward(PutAwayEmptyPlateRes res)
    {
        Clear();

        SetMoney(res.money);

        SetItemModified(res.stackItemInventory);
    }

    public void SetReward(PutAwayRemainedFoodRes res)
    {
        Clear();

        SetMoney(res.money);
    }

    public void SetReward(InviteNpcFoodRes res)
    {
        Clear();

        SetMoney(res.money);

        SetItemModified(res.modifiedInventoryStackItems);
    }
    public void SetReward(RES_INVITENPCFOOD res)
    {
        Clear();

        SetItemModified(res.m_modifiedInfo);
    }

    private void CheckHudDisplay()
    {
        if (CDHudDisplay.Get != null)
        {
            if (Gold > 0)
            {
                CDHudDisplay.Get.Gold.Status = eRsHudStatus.HaveResultObj;
            }

            if (Cash_Free > 0 || Cash_Pay > 0)
            {
                CDHudDisplay.Get.Cash.Status = eRsHudStatus.HaveResultObj;
            }

            if (Heart > 0)
            {
                CDHudDisplay.Get.Heart.Status = eRsHudStatus.HaveResultObj;
            }
        }
    }

    public void Play(bool isFieldWorldPos, UnityEngine.Vector3 worldPos)
    {
        if (RsUIPanelResultObjMgr.Get == null)
        {
            return;
        }

        int spawnIndex = 0;

        // 골드
        if (Gold > 0 && Gold < int.MaxValue)
        {
            RsUIPanelResultObjMgr.Get.AddPrice(ZenteDex.GameData.Ref_PriceType.GOLD, (int)Gold, (int)TotalGold, ref spawnIndex,
                                               isFieldWorldPos, worldPos);
        }

        if (Heart > 0)
        {
            RsUIPanelResultObjMgr.Get.AddPrice(ZenteDex.GameData.Ref_PriceType.HEART, Heart, TotalHeart, ref spawnIndex,
                                               isFieldWorldPos, worldPos);
        }

        if (Cash_Free > 0 || Cash_Pay > 0)
        {
            RsUIPanelResultObjMgr.Get.AddPrice(ZenteDex.GameData.Ref_PriceType.CASH, Cash_Free + Cash_Pay, TotalCash_Free + TotalCash_Pay,
                                               ref spawnIndex, isFieldWorldPos, worldPos);
        }

        foreach (int key in ItemDic.Keys)
        {
            int value = ItemDic[key];

            UnityEngine.Vector3 pos = UnityEngine.Vector3.zero;

            var data = ZenteDex.GameData.DBC_ItemData.GetData(key, false);
            if (data != null)
            {
                if (!string.IsNullOrEmpty(data.IconId))
                {
                    RsUIPanelResultObjMgr.Get.AddItem(key, value, ref spawnIndex, isFieldWorldPos, worldPos);
                }
                else
                {
#if UNITY_EDITOR
                    UnityEngine.Debug.LogError("Attempt to show item icon but item icon is not exist. ItemID : " + key);
#endif
                }
            }
            else
            {
#if UNITY_EDITOR
                UnityEngine.Debug.LogError("Attempt to show item icon but ItemData is null. ItemID : " + key);
#endif
            }
        }
    }
}
