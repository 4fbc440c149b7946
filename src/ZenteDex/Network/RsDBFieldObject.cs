/*
 * Represents one object placed on a zone's tile grid and runs its production cycle. Item_ID
 * selects the game item row, which ItemData caches. Only items of type PLACEITEM with place type
 * PRODUCETYPE get a FarmInfo, and the farm type decides whether InitFarming starts production at
 * once or waits for DoFarmingSelect. Harvest, completion and ampoule calls check the item and
 * FarmInfo before handing the work to RsDBFarm. After a harvest the farm is restarted, cleared or
 * counted down, depending on the farm type.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    [VersionAttribute(1)]
    public class RsDBFieldObject : RsDBVersion, ICloneable
    {
        #region Field

        /// <summary>
        /// The keys and the item ID are held in SafeInt and SafeInt64 wrappers and are only read or
        /// written through the Get and Set calls in the properties below.
        /// </summary>
        private SafeInt64 m_FieldObject_UniqueKey = new SafeInt64();
        private SafeInt m_Item_ID = new SafeInt();
        private SafeInt m_Zone_UniqueKey = new SafeInt();
        private SafeInt64 m_Parent_UniqueKey = new SafeInt64();

        public bool isFlip;
        public int baseTileCoord_X;
        public int baseTileCoord_Y;
        public DateTime UpgradeTime;
        public eFieldObjectState FieldObjectState;
        /// <summary>
        /// Defaults to the UTC time at construction, and that includes construction during JSON
        /// deserialization, before any stored value is assigned.
        /// </summary>
        public DateTime PlacementTime = RsTimeSystem.UtcNow;
        

        /// <summary>
        /// Number of harvests a CONSUMETYPE farm has left; DoHarvest lowers it by one after each
        /// successful reward.
        /// </summary>
        private SafeInt m_RemainCount = new SafeInt();

        public List<RsDBEater> EaterList = new List<RsDBEater>();

        public bool IsHavePassword;
        public int FoodPasswordColor;
        public List<int> FoodPassword;
        public RsDBFarm FarmInfo;
        #endregion

        #region local info

        protected DBC_ItemData mItemData;

        #endregion

        public RsDBFieldObject()
        {
        }

        #region property

        public long FieldObject_UniqueKey
        {
            get { return m_FieldObject_UniqueKey.Get(); }
            set => m_FieldObject_UniqueKey.Set(value);
        }

        public int Item_ID
        {
            get { return m_Item_ID.Get(); }
            set => m_Item_ID.Set(value);
        }
        public int Zone_UniqueKey { get { return m_Zone_UniqueKey.Get(); } set => m_Zone_UniqueKey.Set(value); }
        public long Parent_UniqueKey { get { return m_Parent_UniqueKey.Get(); } set => m_Parent_UniqueKey.Set(value); }

        public int RemainCount { get { return m_RemainCount.Get(); } set => m_RemainCount.Set(value); }
        #endregion

        /// <summary>
        /// Loads the item row lazily and reloads it whenever the cached row's ItemId differs from
        /// Item_ID, so setting Item_ID is enough to refresh it. Example: the cache holds item 100
        /// and Item_ID is set to 200, so the next read fetches row 200. An Item_ID of zero or below
        /// yields null.
        /// </summary>
        public DBC_ItemData ItemData
        {
            get
            {
                if (mItemData == null || mItemData.ItemId != Item_ID)
                {
                    if (Item_ID > 0)
                    {
                        mItemData = DBC_ItemData.GetData(Item_ID, true);
                    }
                    else
                    {
                        mItemData = null;
                    }
                }
                return mItemData;
            }
        }

        /// <summary>
        /// MemberwiseClone copies value fields and shares references. FarmInfo is cloned through
        /// RsDBFarm.Clone when present and EaterList is rebuilt by DeepCopyList, so the copy's farm
        /// progress and eaters change independently. Other reference fields still point to the
        /// source's objects.
        /// </summary>
        public object Clone()
        {
            RsDBFieldObject clone = (RsDBFieldObject)this.MemberwiseClone();
            if (FarmInfo != null)
            {
                clone.FarmInfo = (RsDBFarm)FarmInfo.Clone();
            }
            else
            {
                clone.FarmInfo = null;
            }
            clone.EaterList = RsNetFunction.DeepCopyList(EaterList);
            return clone;
        }

        /// <summary>
        /// The end time is relative to UtcNow: 600 seconds at 12:00:00 gives 12:10:00.
        /// UpgradeProgress is OR-ed in, so state flags that are already set stay set.
        /// </summary>
        public void SetUpgradeEndTime(int UpgradeTimeTotalSeconds)
        {
            UpgradeTime = RsTimeSystem.UtcNow + TimeSpan.FromSeconds(UpgradeTimeTotalSeconds);
            FieldObjectState |= eFieldObjectState.UpgradeProgress;
        }

        /// <summary>
        /// Rebuilds FarmInfo from scratch. Anything other than a placed PRODUCETYPE item ends with
        /// null, and a producing item always gets a new RsDBFarm. ONETOMULTITYPE and USEITEMTYPE
        /// farms stay idle until DoFarmingSelect picks a row. Other types start at once with zero
        /// elapsed seconds on the item's first farm data row, but only when that row's FarmType
        /// matches the item's.
        /// </summary>
        public void InitFarming(RsDBUser dbUser)
        {
            FarmInfo = null;                        // 초기에 초기화한다.
            DBC_ItemData ItemData = this.ItemData;              // 아이템 정보를 구한다.
            if (ItemData != null &&
                ItemData.ItemType == Ref_ItemType.PLACEITEM &&
                ItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
            {
                FarmInfo = new RsDBFarm();              // 생산시설은 항상 생성시킨다.
                if (ItemData.FarmType != Type_FarmType.ONETOMULTITYPE && ItemData.FarmType != Type_FarmType.USEITEMTYPE)
                {
                    List<DBC_FarmData> FarmDatas = RsNetGameData.Get.GetFarmDatasByItemID(ItemData.ItemId);
                    if (FarmDatas.Count > 0 && ItemData.FarmType == FarmDatas[0].FarmType)
                    {
                        FarmInfo.InitFarming(FarmDatas[0], 0, dbUser);
                    }
                }
            }
        }

        /// <summary>
        /// updateKind is tested as bit flags, so one call can do both parts. The return value only
        /// reports whether the farm changed during the FarmingTime part. The DecoPoint part adds
        /// this item's DecoPoint and DecoPanaltyTileCnt to the profile totals, for furniture and
        /// for producing items other than COLLECTTYPE, and it adds again on every call.
        /// </summary>
        public bool UpdateUserInfo(eRsDBUpdate updateKind, RsDBUser dbUser)
        {
            bool change = false;
            if ((updateKind & eRsDBUpdate.FarmingTime) == eRsDBUpdate.FarmingTime)
            {
                if (FarmInfo != null)
                {
                    if (FarmInfo.UpdateUserInfo(updateKind, dbUser))
                    {
                        change = true;
                    }
                }
            }
            if ((updateKind & eRsDBUpdate.DecoPoint) == eRsDBUpdate.DecoPoint)
            {
                DBC_ItemData ItemData = this.ItemData;
                if (ItemData != null)
                {
                    if (ItemData.PlaceType == Type_ItemPlaceType.FUNITURETYPE ||
                        (ItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE && ItemData.FarmType != Type_FarmType.COLLECTTYPE))
                    {
                        dbUser.Profile.AddCalculateDecoPoint(ItemData.DecoPoint);
                        dbUser.Profile.AddCalculateUseTileCount(ItemData.DecoPanaltyTileCnt);
                    }
                }
            }
            return change;
        }

        /// <summary>
        /// Farm timing is refreshed first, so readiness is judged on the current time. Any
        /// non-Success result from DoHarvestReward is passed straight back. After success,
        /// ONETOONETYPE restarts on its first farm data row. ONETOMULTITYPE, USEITEMTYPE and
        /// COLLECTTYPE drop FarmInfo, so a new InitFarming or DoFarmingSelect is needed, and
        /// CONSUMETYPE counts down.
        /// </summary>
        public RsDBFarm.eFarmResult DoHarvest(string userid, ref RsDBUser dbUser, Res_Base sendData)
        {
            UpdateUserInfo(eRsDBUpdate.FarmingTime, dbUser);
            DBC_ItemData ItemData = this.ItemData;
            if (ItemData != null &&
            ItemData.ItemType == Ref_ItemType.PLACEITEM &&
            ItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
            {
                if (FarmInfo == null)
                {
                    return RsDBFarm.eFarmResult.NotFarmingObject;
                }
                RsDBFarm.eFarmResult farmResult = FarmInfo.DoHarvestReward(userid, ref dbUser, sendData);
                if (farmResult != RsDBFarm.eFarmResult.Success)
                {
                    return farmResult;
                }
                if (ItemData.FarmType == Type_FarmType.ONETOONETYPE)
                {
                    List<DBC_FarmData> FarmDatas = RsNetGameData.Get.GetFarmDatasByItemID(ItemData.ItemId);
                    if (FarmDatas.Count > 0 && ItemData.FarmType == FarmDatas[0].FarmType)
                    {
                        FarmInfo.InitFarming(FarmDatas[0], 0, dbUser);
                    }
                    return RsDBFarm.eFarmResult.Success;
                }
                else if (ItemData.FarmType == Type_FarmType.ONETOMULTITYPE || ItemData.FarmType == Type_FarmType.USEITEMTYPE)
                {
                    FarmInfo = null;
                    return RsDBFarm.eFarmResult.Success;
                }
                else if (ItemData.FarmType == Type_FarmType.CONSUMETYPE)
                {
                    // 몇개 남았는지 확인하고 수량이 없으면 FarmInfo는 null로 바꾼다.
                    RemainCount--;
                    // Example: RemainCount 3 becomes 2 and the same FarmData starts again;
                    // RemainCount 1 becomes 0 and FarmInfo is dropped.
                    if (RemainCount <= 0)
                    {
                        FarmInfo = null;
                    }
                    else
                    {
                        FarmInfo.InitFarming(FarmInfo.FarmData, 0, dbUser);
                    }
                    return RsDBFarm.eFarmResult.Success;
                }
                else if (ItemData.FarmType == Type_FarmType.COLLECTTYPE)
                {
                    FarmInfo = null;
                    return RsDBFarm.eFarmResult.Success;
                }
                return RsDBFarm.eFarmResult.NotFarmingObject;// type not correct
            }
            return RsDBFarm.eFarmResult.NotFarmingObject;//object is not a farming object
        }
        
        /// <summary>
        /// Only ONETOMULTITYPE and USEITEMTYPE producing items accept a choice, and other producing
        /// types return NotFarmingSelect. FarmID must be one of the item's farm data rows and its
        /// open conditions must pass before anything is spent, so a rejected request costs nothing.
        /// An existing FarmInfo is reused and restarted with the given elapsedSeconds.
        /// </summary>
        public RES_FARMING_SELECT.eResult DoFarmingSelect(int FarmID, double elapsedSeconds, ref RsDBUser dbUser)
        {
            DBC_ItemData ItemData = this.ItemData;
            if (ItemData != null)
            {
                if (ItemData.ItemType == Ref_ItemType.PLACEITEM &&
                ItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
                {
                    if (ItemData.FarmType == Type_FarmType.ONETOMULTITYPE)
                    {   // 하나의 타일에서 여러개의 아이템을 생산할 수 있는 경우
                        List<DBC_FarmData> FarmList = RsNetGameData.Get.GetFarmDatasByItemID(ItemData.ItemId);
                        DBC_FarmData farm = FarmList.Find(d => d.FarmId == FarmID);
                        if (farm == null)
                        {
                            return RES_FARMING_SELECT.eResult.MissmathFarmingObject;
                        }
                        //open condition
                        if (!RsNetFunction.IsCheckOpenCondition(dbUser, farm.OpenDataIdArray, farm.OpenValueArray))
                        {
                            return RES_FARMING_SELECT.eResult.OpenConditionFailed;
                        }
                        //price
                        if (dbUser.Profile.PaymentPrice(farm.BuyPriceType, farm.BuyPriceValue))
                        {
                            if (FarmInfo == null)
                            {
                                FarmInfo = new RsDBFarm();
                            }
                            FarmInfo.InitFarming(farm, elapsedSeconds, dbUser);
                            return RES_FARMING_SELECT.eResult.Success;
                        }
                        return RES_FARMING_SELECT.eResult.NotEnoughPrice;
                    }
                    else if (ItemData.FarmType == Type_FarmType.USEITEMTYPE)
                    {
                        List<DBC_FarmData> FarmList = RsNetGameData.Get.GetFarmDatasByItemID(ItemData.ItemId);
                        DBC_FarmData farm = FarmList.Find(d => d.FarmId == FarmID);
                        if (farm == null)
                        {
                            return RES_FARMING_SELECT.eResult.MissmathFarmingObject;
                        }
                        //open condition
                        if (!RsNetFunction.IsCheckOpenCondition(dbUser, farm.OpenDataIdArray, farm.OpenValueArray))
                        {
                            return RES_FARMING_SELECT.eResult.OpenConditionFailed;
                        }
                        //use item
                        if (dbUser.Inventory.GetItemCount(farm.UseItemId, dbUser) > 0)
                        {
                            dbUser.Inventory.SubtractItem(farm.UseItemId, 1);
                            if (FarmInfo == null)
                            {
                                FarmInfo = new RsDBFarm();
                            }
                            FarmInfo.InitFarming(farm, elapsedSeconds, dbUser);
                            return RES_FARMING_SELECT.eResult.Success;
                        }
                        return RES_FARMING_SELECT.eResult.NotEnoughUseItem;
                    }
                    return RES_FARMING_SELECT.eResult.NotFarmingSelect;
                }
                return RES_FARMING_SELECT.eResult.NotFarmingObject;// type not correct
            }
            return RES_FARMING_SELECT.eResult.NotFarmingObject;//object is not a farming object
        }

        /// <summary>
        /// Refreshes farm timing, then hands the pass price type and value to
        /// FarmInfo.DoFarmingComplete along with the user's profile. Non-producing items, and
        /// producing items with no FarmInfo, return NotFarmingObject.
        /// </summary>
        public RsDBFarm.eFarmResult DoFarmingComplete(string userid, Ref_PriceType passPriceType, int passPriceValue, RsDBUser dbUser)
        {
            UpdateUserInfo(eRsDBUpdate.FarmingTime, dbUser);
            DBC_ItemData ItemData = this.ItemData;
            if (ItemData != null &&
                ItemData.ItemType == Ref_ItemType.PLACEITEM &&
                ItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
            {
                if (FarmInfo == null)
                {
                    return RsDBFarm.eFarmResult.NotFarmingObject;
                }
                RsDBFarm.eFarmResult result = FarmInfo.DoFarmingComplete(userid, passPriceType, passPriceValue, ref dbUser.Profile);
                return result;
            }
            return RsDBFarm.eFarmResult.NotFarmingObject;//object is not a farming object
        }

        /// <summary>
        /// Checks the same item and FarmInfo conditions as DoFarmingComplete but runs no
        /// FarmingTime refresh first. elapsedSeconds and the user go straight to
        /// FarmInfo.DoUseAmpoule, and its result is returned.
        /// </summary>
        public RES_USE_AMPOULE.eResult DoUseAmpoule(int ampouleItemId, double elapsedSeconds, ref RsDBUser dbUser)
        {
            DBC_ItemData ItemData = this.ItemData;
            if (ItemData != null &&
                ItemData.ItemType == Ref_ItemType.PLACEITEM &&
                ItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
            {
                if (FarmInfo == null)
                {
                    return RES_USE_AMPOULE.eResult.NotFarmingObject;
                }
                RES_USE_AMPOULE.eResult result = FarmInfo.DoUseAmpoule(ampouleItemId, elapsedSeconds, ref dbUser);
                return result;
            }
            return RES_USE_AMPOULE.eResult.NotFarmingObject;//object is not a farming object
        }
    }
}
