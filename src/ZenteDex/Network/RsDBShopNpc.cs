/*
 * Manages a user's daily list of shop NPC goods: a slot dictionary keyed 0, 1, 2 and so on that is
 * rebuilt once the KST daily reset time passes. Goods appointed for the current weekday always get
 * a slot. The rest are added directly when few enough, or drawn by weighted random from their
 * DailyRateArray entry for that weekday. Buying restarts an appointed goods' slot in WaitStock or
 * replaces the slot with a newly drawn goods in WaitStock, and CheckShopNpcGoodsList moves waiting
 * slots back to AvailablePurchase as their stock times end.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenteDex.Network
{
    [Version(1)]
    public class RsDBShopNpc : RsDBVersion, ICloneable
    {
        //상점판매NPC(Firework)
        public Dictionary<int, RsDBShopNpcItem> m_ShopNpcItems;

        /// <summary>
        /// The next KST daily reset time after the last rebuild; CheckShopNpcGoodsList rebuilds the
        /// list once this is reached, and MinValue forces a rebuild on the first check.
        /// </summary>
        public DateTime UpdateTime = DateTime.MinValue;

        //임시 변경사항
        public int CheatDayofWeek = -1;

        public RsDBShopNpc()
        {
        }

        /// <summary>
        /// CheatDayofWeek replaces the computed weekday whenever it is not -1.
        /// </summary>
        public int DayofWeek
        {
            get
            {
                if (CheatDayofWeek == -1)
                {
                    // Sunday is 0, matching the index into IsAppointedArray and DailyRateArray.
                    // The weekday is the KST date on which the current daily reset period began.
                    return (int)RsUtil.GetNextDailyResetTime(eStandardTime.Kst).AddDays(-1).DayOfWeek;
                }

                return CheatDayofWeek;
            }
        }

        public object Clone()
        {
            RsDBShopNpc result = (RsDBShopNpc)this.MemberwiseClone();

            result.m_ShopNpcItems = RsNetFunction.DeepCopyDictionary(m_ShopNpcItems);

            return result;
        }
        /// <summary>
        /// Hands out the live dictionary, so callers' changes affect this object.
        /// </summary>
        public Dictionary<int, RsDBShopNpcItem> GetShopNpcGoodsList()
        {
            return m_ShopNpcItems;
        }

        /// <summary>
        /// A missing list or a passed UpdateTime triggers a full rebuild; otherwise only the slots'
        /// stock timers are advanced.
        /// </summary>
        public void CheckShopNpcGoodsList(RsDBUser dbUser)
        {
            if ((m_ShopNpcItems == null) ||
                (UpdateTime <= RsTimeSystem.UtcNow))
            {
                //신규 리스트 생성
                SetShopNpcGoodsList(dbUser);
            }
            else
            {
                foreach (var item in m_ShopNpcItems)
                {
                    item.Value.CheckStockTime();
                }
            }
        }

        //STOCK 판매 기다리는 상품을 판매가능 상태로 설정해준다.
        public bool SetGoodsPassStockTime(int ShopGoodsId)
        {
            // Only the first slot holding this goods in WaitStock is released; false means no such
            // slot was waiting.
            foreach (var item in m_ShopNpcItems)
            {
                var ShopNpcItem = item.Value;

                if (ShopGoodsId == ShopNpcItem.ShopGoodsID)
                {
                    if (ShopNpcItem.ShopNpcItemState == eShopNpcItemState.WaitStock)
                    {
                        ShopNpcItem.ShopNpcItemState = eShopNpcItemState.AvailablePurchase;
                        return true;
                    }
                }
            }
            return false;
        }

        //구매를 했으므로 이제 해당 상품을 판매 중지하고 다른 상품 하나를 선택하여 다시 시작
        public RsDBShopNpcItem ChangeShopGoodsbyBuying(RsDBUser dbUser, int ShopGoodsId)
        {
            // Returns the slot's item after restart or replacement, or null when the goods is not
            // in the list, no day's goods data exists, or no replacement was drawn.
            int key = 0;
            int DOW = DayofWeek;
            RsDBShopNpcItem dbShopNpcItem = null;

            foreach (var item in m_ShopNpcItems)
            {
                var ShopNpcItem = item.Value;

                if (ShopGoodsId == ShopNpcItem.ShopGoodsID)
                {
                    var DbcGoods = ShopNpcItem.GetShopGoodsData();

                    // Goods appointed for today keep their slot and goods id and only wait out
                    // StockTime before they can be bought again.
                    if ((DbcGoods.IsAppointedArray != null) &&
                        (DbcGoods.IsAppointedArray.Length > DOW) &&
                        (DbcGoods.IsAppointedArray[DOW]))
                    {
                        // 중지하지 않고 WaitStock 상태 그대로 재시작
                        ShopNpcItem.ShopNpcItemState = eShopNpcItemState.WaitStock;
                        ShopNpcItem.SetStockEndTime(DbcGoods.StockTime);

                        return ShopNpcItem; //1시 타입
                    }
                    key = item.Key;
                    dbShopNpcItem = ShopNpcItem;
                    break;
                }
            }

            // 상품별 판매 중지
            if (dbShopNpcItem == null)
            {
                return null;
            }

            // Zeroing the slot's goods id before the filtering below means IsPossibleAddGoods no
            // longer sees the bought goods in this slot, so it may be drawn again; if no draw
            // succeeds the slot stays in the list with id 0.
            dbShopNpcItem.ShopGoodsID = 0;

            List<DBC_ShopGoods> dbcShopGoodsList = RsNetGameData.Get.GetDayShopGoodsData();

            if (dbcShopGoodsList == null)
            {
                return null;
            }

            //새로운 상점 NPC 아이템을 넣어줍니다
            int RateAmount = 0;
            List<DBC_ShopGoods> tempGoodsList = new List<DBC_ShopGoods>();

            // Unlike SetShopNpcGoodsList, appointed goods are not set aside here, so they take
            // part in the draw with their rate.
            for (int i = 0; i < dbcShopGoodsList.Count; i++ )
            {
                DBC_ShopGoods dBC_ShopGoods = dbcShopGoodsList[i];

                if (IsPossibleAddGoods(dbUser, dBC_ShopGoods))
                {
                    tempGoodsList.Add(dBC_ShopGoods);

                    if ((dBC_ShopGoods.DailyRateArray != null) &&
                        (dBC_ShopGoods.DailyRateArray.Length > DOW))
                    {
                        RateAmount += dBC_ShopGoods.DailyRateArray[DOW];
                    }
                }
            }

            int RateSum = 0;
            // Weighted pick: with rates 3, 5 and 2 the total is 10, and a draw of 4 passes the
            // first goods (running sum 3) and lands on the second (sum 8). Goods whose
            // DailyRateArray has no entry for the weekday can never be chosen.
            int random = RsNetRandom.CreateRandomNumber(0, RateAmount);

            for (int i = 0; i < tempGoodsList.Count; i++)
            {
                DBC_ShopGoods dBC_ShopGoods = tempGoodsList[i];

                if ((dBC_ShopGoods.DailyRateArray != null) &&
                    (dBC_ShopGoods.DailyRateArray.Length > DOW))
                {
                    RateSum += dBC_ShopGoods.DailyRateArray[DOW];

                    if (random < RateSum)
                    {
                        // The old slot object is replaced under the same key by a new item waiting
                        // on the drawn goods' StockTime.
                        m_ShopNpcItems.Remove(key);
                        dbShopNpcItem = new RsDBShopNpcItem(dBC_ShopGoods.ShopID, eShopNpcItemState.WaitStock);
                        dbShopNpcItem.SetStockEndTime(dBC_ShopGoods.StockTime);

                        m_ShopNpcItems.Add(key, dbShopNpcItem);
                        break;
                    }
                }
            }

            // dbShopNpcItem is here either the new item or, when nothing was drawn, the zeroed old
            // slot, whose id 0 yields null.
            if (dbShopNpcItem.ShopGoodsID == 0)
            {
                return null;
            }

            return dbShopNpcItem;
        }

        //일단위로 상품을 결정합니다 새로운 상점 NPC 아이템
        public void SetShopNpcGoodsList(RsDBUser dbUser, bool IsForceUpdate = false)
        {
            // Starting from an empty dictionary means IsPossibleAddGoods finds no existing slot,
            // so goods are filtered only by item data, open conditions and limit counts. A null
            // day list leaves the list empty and UpdateTime unchanged.
            m_ShopNpcItems = new Dictionary<int, RsDBShopNpcItem>();
            List<DBC_ShopGoods> dbcShopGoodsList = RsNetGameData.Get.GetDayShopGoodsData();

            if (dbcShopGoodsList == null)
            {
                return;
            }

            List<DBC_ShopGoods> tempGoodsList = new List<DBC_ShopGoods>();

            for (int i = 0; i < dbcShopGoodsList.Count; i++ )
            {
                DBC_ShopGoods dBC_ShopGoods = dbcShopGoodsList[i];

                if (IsPossibleAddGoods(dbUser, dBC_ShopGoods))
                {
                    tempGoodsList.Add(dBC_ShopGoods);
                }
            }

            int RateAmount = 0;
            int Key = 0;
            int DOW = DayofWeek;
            List<DBC_ShopGoods> removeGoodsList = new List<DBC_ShopGoods>();

            // Goods appointed for today take the first keys and are moved out of the pool; rates
            // are summed only for the remaining goods.
            for (int i = 0; i < tempGoodsList.Count; i++)
            {
                DBC_ShopGoods dBC_ShopGoods = tempGoodsList[i];

                //일정시간마다 (예.매일1시) 업데이트 되는 NPC 중 지정판매인 경우 항상 1개 추가
                bool Isbool = false;

                if ((dBC_ShopGoods.IsAppointedArray != null) &&
                    (dBC_ShopGoods.IsAppointedArray.Length > DOW))
                {
                    Isbool = dBC_ShopGoods.IsAppointedArray[DOW];

                    if (Isbool)
                    {
                        if (!m_ShopNpcItems.ContainsKey(Key))
                        {
                            m_ShopNpcItems.Add(Key, new RsDBShopNpcItem(dBC_ShopGoods.ShopID, eShopNpcItemState.AvailablePurchase));
                        }

                        removeGoodsList.Add(dBC_ShopGoods);
                        Key++;
                    }
                }

                //DailyRateArray 비율 적용
                if ((!Isbool) &&
                    (dBC_ShopGoods.DailyRateArray != null) &&
                    (dBC_ShopGoods.DailyRateArray.Length > DOW))
                {
                    RateAmount += dBC_ShopGoods.DailyRateArray[DOW];
                }
            }

            for (int i = 0; i < removeGoodsList.Count; i++)
            {
                DBC_ShopGoods dBC_ShopGoods = removeGoodsList[i];

                tempGoodsList.Remove(dBC_ShopGoods);
            }

            // Appointed slots do not count against SHOPNPC_MAX_GOODS_COUNT here: with 2 appointed
            // goods, 4 others and a maximum of 5, all six get slots.
            if (tempGoodsList.Count <= RsServerConstants.Get.SHOPNPC_MAX_GOODS_COUNT)
            {
                for (int i = 0; i < tempGoodsList.Count; i++)
                {
                    DBC_ShopGoods dBC_ShopGoods = tempGoodsList[i];
                    if (!m_ShopNpcItems.ContainsKey(Key))
                    {
                        m_ShopNpcItems.Add(Key, new RsDBShopNpcItem(dBC_ShopGoods.ShopID, eShopNpcItemState.AvailablePurchase));
                        Key++;
                    }
                }
            }
            else
            {
                // In this branch Key already counts the appointed slots, so drawing stops once the
                // total reaches the maximum or the pooled rate runs out. Each drawn goods leaves
                // the pool and its rate leaves RateAmount, so no goods is picked twice.
                while ((Key < RsServerConstants.Get.SHOPNPC_MAX_GOODS_COUNT) && (RateAmount > 0))
                {
                    int RateSum = 0;
                    int random = RsNetRandom.CreateRandomNumber(0, RateAmount);
                    DBC_ShopGoods removeGoods = null;

                    for (int i = 0; i < tempGoodsList.Count; i++)
                    {
                        DBC_ShopGoods dBC_ShopGoods = tempGoodsList[i];

                        if ((dBC_ShopGoods.DailyRateArray != null) &&
                            (dBC_ShopGoods.DailyRateArray.Length > DOW))
                        {
                            RateSum += dBC_ShopGoods.DailyRateArray[DOW];

                            if (random < RateSum)
                            {
                                m_ShopNpcItems.Add(Key, new RsDBShopNpcItem(dBC_ShopGoods.ShopID, eShopNpcItemState.AvailablePurchase));
                                Key++;
                                RateAmount -= dBC_ShopGoods.DailyRateArray[DOW];
                                //리스트 제거를 할수 없기에 foreach를 빠져 나간 다음 지워준다.
                                removeGoods = dBC_ShopGoods;
                                break;
                            }
                        }
                    }

                    if (removeGoods != null)
                    {
                        // 한번 추가된 상품은 추가되지 않는다.
                        tempGoodsList.Remove(removeGoods);
                    }
                    else
                    {
                        // A draw that selects no goods ends the filling early.
                        break;
                    }
                }
            }

            // KST 일일 최초 접속시 갯신
            if (!IsForceUpdate)
            {
                // A forced rebuild keeps the existing UpdateTime, so the regular daily rebuild
                // still happens at the scheduled reset.
                UpdateTime = RsUtil.GetNextDailyResetTime(eStandardTime.Kst);
            }
        }

        //만들어진 상점 NPC 아이템을 상점만의 로직으로 필터링해서 돌려줍니다.
        public bool IsPossibleAddGoods(RsDBUser dbUser, DBC_ShopGoods dbcShopGoods)
        {
            // A goods already in a slot is rejected; otherwise it needs item data, its open
            // conditions must hold for the user, and dbUser.IsEnoughLimitCount must pass for its
            // item id and ItemValue.
            foreach (var item in m_ShopNpcItems)
            {
                if (item.Value.ShopGoodsID == dbcShopGoods.ShopID)
                {
                    return false;
                }
            }

            var dbcItemData = DBC_ItemData.GetData(dbcShopGoods.ItemId);

            if (dbcItemData == null)
            {
                return false;
            }

            bool success = RsNetFunction.IsCheckOpenCondition(dbUser, dbcItemData.OpenDataIdArray, dbcItemData.OpenValueArray);
            bool IsEnoughLimitCount = dbUser.IsEnoughLimitCount(dbcShopGoods.ItemId, dbcShopGoods.ItemValue);

            if (success && IsEnoughLimitCount)
            {
                return true;
            }

            return false;
        }
    }
}
