/*
 * Drives an item exchange screen through one shared instance whose bindable properties hold the
 * current selection, quantity, price and rewards. CaculateInventoryExchangeItemList builds
 * m_ExchangeList from the player's stack and unique inventory items that have exchange rewards.
 * SetItem loads one entry's exchange table row, fills the normal and rare reward lists and sets
 * the count range, and then SetItemCount prices the chosen quantity. SetResult turns an exchange
 * response into a merged, sorted m_ResultList and keeps the response, and SetForceUpdateResult
 * later applies its money and inventory changes to the user data once. SetEmpty resets the
 * selection whenever the input or inventory leaves nothing to exchange.
 */
using UnityEngine;
using System.Collections.Generic;
using EZData;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
    public class CDExchangeItem : Context
    {
        /// <summary>
        /// Upper bound on how many of one stack item can be picked for one exchange; SetItem uses
        /// the smaller of this and the owned count, so owning 25 gives a maximum of 10 and owning 4
        /// gives 4.
        /// </summary>
        public const int EXCHANGE_MAX_COUNT = 10;

        /// <summary>
        /// Entry currently selected; set by SetItem, cleared by SetEmpty, and read by SetSameItem
        /// to reapply the selection.
        /// </summary>
        private RsExchangeData m_data = null;
        /// <summary>
        /// Exchange table row for m_data's item; SetItemCount does nothing while it is null, so it
        /// must be loaded before any count is applied.
        /// </summary>
        private DBC_ExchangeItemData m_dbcData = null;

        /// <summary>
        /// Normal rewards for the selection; SetRewardList updates these objects in place and
        /// SetItemCount scales their values by the chosen count.
        /// </summary>
        public List<CDExchangeReward> m_RewardList = new List<CDExchangeReward>();
        /// <summary>
        /// Set by SetResult when the response carried any rare entries, even ones later dropped for
        /// lacking item data.
        /// </summary>
        public bool m_hasRareResult = false;
        /// <summary>
        /// Rare rewards, kept only where the table's UI show flag is set; its count drives
        /// HasRareReward and it is never scaled by count.
        /// </summary>
        public List<CDExchangeReward> m_RareRewardList = new List<CDExchangeReward>();

        /// <summary>
        /// Last exchange response, held until SetForceUpdateResult applies it to the user data.
        /// </summary>
        public ExchangeItemRes m_result = null;
        /// <summary>
        /// Exchangeable inventory entries built by CaculateInventoryExchangeItemList and sorted by
        /// item sort index.
        /// </summary>
        public List<RsExchangeData> m_ExchangeList = new List<RsExchangeData>();
        /// <summary>
        /// Merged reward lines from the last response, rare lines first.
        /// </summary>
        public List<RsExchangeResultData> m_ResultList = new List<RsExchangeResultData>();
        /// <summary>
        /// False from a SetResult with a response until SetForceUpdateResult runs, which keeps one
        /// response from being applied twice.
        /// </summary>
        public bool IsFinishResultDisplay = true;

        public CDExchangeItem() : base() { }

        static private CDExchangeItem m_instance = null;
        /// <summary>
        /// Shared instance created on first access; the constructor is public, but SetEmpty,
        /// SetItem and CaculateInventoryExchangeItemList work through this shared instance.
        /// </summary>
        static public CDExchangeItem Get {
            get {
                if (m_instance == null) {
                    m_instance = new CDExchangeItem();
                }
                return m_instance;
            }
        }

        /// <summary>
        /// Each value below is stored in its EZData property object, which is exposed for binding;
        /// the plain accessor reads and writes through that same object.
        /// </summary>
        public PropertyBool IsSelectedItemProperty { get { return _privateIsSelectedItemProperty; } }
        readonly PropertyBool _privateIsSelectedItemProperty = new PropertyBool();
        public bool IsSelectedItem {
            get { return this.IsSelectedItemProperty.GetValue(); }
            set { this.IsSelectedItemProperty.SetValue(value); }
        }

        public PropertyInt ExchangeItemIdProperty { get { return _privateExchangeItemIdProperty; } }
        readonly PropertyInt _privateExchangeItemIdProperty = new PropertyInt();
        public int ExchangeItemId {
            get { return this.ExchangeItemIdProperty.GetValue(); }
            set { this.ExchangeItemIdProperty.SetValue(value); }
        }

        public PropertyBool HasRareRewardProperty { get { return _privateHasRareRewardProperty; } }
        readonly PropertyBool _privateHasRareRewardProperty = new PropertyBool();
        public bool HasRareReward {
            get { return this.HasRareRewardProperty.GetValue(); }
            set { this.HasRareRewardProperty.SetValue(value); }
        }

        public PropertyBool HasGoodsRewardProperty { get { return _privateHasGoodsRewardProperty; } }
        readonly PropertyBool _privateHasGoodsRewardProperty = new PropertyBool();
        public bool HasGoodsReward {
            get { return this.HasGoodsRewardProperty.GetValue(); }
            set { this.HasGoodsRewardProperty.SetValue(value); }
        }

        public PropertyString PriceIconNameProperty { get { return _privatePriceIconNameProperty; } }
        readonly PropertyString _privatePriceIconNameProperty = new PropertyString();
        public string PriceIconName {
            get { return this.PriceIconNameProperty.GetValue(); }
            set { this.PriceIconNameProperty.SetValue(value); }
        }

        public PropertyInt TotalPriceValueProperty { get { return _privateTotalPriceValueProperty; } }
        readonly PropertyInt _privateTotalPriceValueProperty = new PropertyInt();
        public int TotalPriceValue {
            get { return this.TotalPriceValueProperty.GetValue(); }
            set { this.TotalPriceValueProperty.SetValue(value); }
        }

        public PropertyBool IsEnoughPriceProperty { get { return _privateIsEnoughPriceProperty; } }
        readonly PropertyBool _privateIsEnoughPriceProperty = new PropertyBool();
        public bool IsEnoughPrice {
            get { return this.IsEnoughPriceProperty.GetValue(); }
            set { this.IsEnoughPriceProperty.SetValue(value); }
        }

        public PropertyString RewardGoodsIconNameProperty { get { return _privateRewardGoodsIconNameProperty; } }
        readonly PropertyString _privateRewardGoodsIconNameProperty = new PropertyString();
        public string RewardGoodsIconName {
            get { return this.RewardGoodsIconNameProperty.GetValue(); }
            set { this.RewardGoodsIconNameProperty.SetValue(value); }
        }

        public PropertyInt RewardGoodsValueProperty { get { return _privateRewardGoodsValueProperty; } }
        readonly PropertyInt _privateRewardGoodsValueProperty = new PropertyInt();
        public int RewardGoodsValue {
            get { return this.RewardGoodsValueProperty.GetValue(); }
            set { this.RewardGoodsValueProperty.SetValue(value); }
        }

        public PropertyInt MinItemCountProperty { get { return _privateMinItemCountProperty; } }
        readonly PropertyInt _privateMinItemCountProperty = new PropertyInt();
        public int MinItemCount {
            get { return this.MinItemCountProperty.GetValue(); }
            set { this.MinItemCountProperty.SetValue(value); }
        }

        public PropertyInt MaxItemCountProperty { get { return _privateMaxItemCountProperty; } }
        readonly PropertyInt _privateMaxItemCountProperty = new PropertyInt();
        public int MaxItemCount {
            get { return this.MaxItemCountProperty.GetValue(); }
            set { this.MaxItemCountProperty.SetValue(value); }
        }

        public PropertyInt SelectedItemCountProperty { get { return _privateSelectedItemCountProperty; } }
        readonly PropertyInt _privateSelectedItemCountProperty = new PropertyInt();
        public int SelectedItemCount {
            get { return this.SelectedItemCountProperty.GetValue(); }
            set { this.SelectedItemCountProperty.SetValue(value); }
        }

        public PropertyBool IsMinCountProperty { get { return _privateIsMinCountProperty; } }
        readonly PropertyBool _privateIsMinCountProperty = new PropertyBool();
        public bool IsMinCount {
            get { return this.IsMinCountProperty.GetValue(); }
            set { this.IsMinCountProperty.SetValue(value); }
        }

        public PropertyBool IsMaxCountProperty { get { return _privateIsMaxCountProperty; } }
        readonly PropertyBool _privateIsMaxCountProperty = new PropertyBool();
        public bool IsMaxCount {
            get { return this.IsMaxCountProperty.GetValue(); }
            set { this.IsMaxCountProperty.SetValue(value); }
        }

        /// <summary>
        /// UpdateButtonEnable reads this, and setting it does not refresh EnableExchangeButton by
        /// itself.
        /// </summary>
        public PropertyBool IsExchangeLoadingProperty { get { return _privateIsExchangeLoadingProperty; } }
        readonly PropertyBool _privateIsExchangeLoadingProperty = new PropertyBool();
        public bool IsExchangeLoading {
            get { return this.IsExchangeLoadingProperty.GetValue(); }
            set { this.IsExchangeLoadingProperty.SetValue(value); }
        }

        public PropertyFloat ExchangeLoadingRateProperty { get { return _privateExchangeLoadingRateProperty; } }
        readonly PropertyFloat _privateExchangeLoadingRateProperty = new PropertyFloat();
        public float ExchangeLoadingRate {
            get { return this.ExchangeLoadingRateProperty.GetValue(); }
            set { this.ExchangeLoadingRateProperty.SetValue(value); }
        }

        public PropertyString SelectedItemNameProperty { get { return _privateSelectedItemNameProperty; } }
        readonly PropertyString _privateSelectedItemNameProperty = new PropertyString();
        public string SelectedItemName {
            get { return this.SelectedItemNameProperty.GetValue(); }
            set { this.SelectedItemNameProperty.SetValue(value); }
        }

        /// <summary>
        /// Recomputed by UpdateButtonEnable from the selection and loading state.
        /// </summary>
        public PropertyBool EnableExchangeButtonProperty { get { return _privateEnableExchangeButtonProperty; } }
        readonly PropertyBool _privateEnableExchangeButtonProperty = new PropertyBool();
        public bool EnableExchangeButton {
            get { return this.EnableExchangeButtonProperty.GetValue(); }
            set { this.EnableExchangeButtonProperty.SetValue(value); }
        }

        public PropertyBool IsActiveSelectEffectProperty { get { return _privateIsActiveSelectEffectProperty; } }
        readonly PropertyBool _privateIsActiveSelectEffectProperty = new PropertyBool();
        public bool IsActiveSelectEffect {
            get { return this.IsActiveSelectEffectProperty.GetValue(); }
            set { this.IsActiveSelectEffectProperty.SetValue(value); }
        }

        /// <summary>
        /// Exposes m_data; null while nothing is selected.
        /// </summary>
        public RsExchangeData SelectedExchangeData {
            get { return m_data; }
        }

        /// <summary>
        /// True only with an item selected and no exchange loading; the bound setters do not
        /// trigger this, so call it after changing IsSelectedItem or IsExchangeLoading.
        /// </summary>
        public void UpdateButtonEnable()
        {
            this.EnableExchangeButton = this.IsSelectedItem && !this.IsExchangeLoading;
        }

        /// <summary>
        /// Clears the selection, both reward lists and also m_ExchangeList; both count flags are
        /// set true so the step controls read as at their limits, while m_ResultList and
        /// IsFinishResultDisplay are left as they were.
        /// </summary>
        public void SetEmpty()
        {
            m_result = null;
            m_data = null;
            m_dbcData = null;
            this.IsSelectedItem = false;
            this.IsExchangeLoading = false;
            this.HasRareReward = false;
            this.HasGoodsReward = false;
            this.ExchangeItemId = 0;
            this.SelectedItemCount = 0;
            this.MinItemCount = 0;
            this.MaxItemCount = 0;
            this.IsMinCount = true;
            this.IsMaxCount = true;
            this.IsActiveSelectEffect = false;
            this.m_RewardList.Clear();
            this.m_RareRewardList.Clear();
            this.m_ExchangeList.Clear();
            Get.UpdateButtonEnable();
        }

        /// <summary>
        /// Reapplies the selection after the inventory changes: a stack entry (unique key zero) is
        /// reloaded so its owned count and range are recomputed, while an entry with a nonzero
        /// unique key or no selection resets to empty.
        /// </summary>
        public void SetSameItem()
        {
            if (m_data == null) {
                this.SetEmpty();
            }
            else if (m_data.m_UniqueKey != 0) {
                this.SetEmpty();
            }
            else {
                this.SetItem(m_data);
            }
        }

        /// <summary>
        /// Selects one exchange entry and fills every bound value for it; a null entry, a missing
        /// exchange row or a stack item no longer owned ends in SetEmpty.
        /// </summary>
        public void SetItem(RsExchangeData exchangedata)
        {
            if (exchangedata == null) {
                this.SetEmpty();
            }
            else {
                m_data = exchangedata;
                m_dbcData = DBC_ExchangeItemData.GetData(m_data.m_itemId, true);
                if (m_dbcData == null) {
                    this.SetEmpty();
                }
                else {
                    // 交換物品選択個数計算
                    if (m_data.m_UniqueKey == 0) {
                        // CaculateInventoryExchangeItemList gives stack entries a unique key of
                        // zero, and such entries take their range from the owned count, so owning
                        // 3 gives 1..3.
                        int myItemCount = RsGlobalUserMgr.Get.MyData.Inventory.GetItemCount(m_data.m_itemId);
                        // Owning none leaves nothing to exchange; SetEmpty also clears m_data, so
                        // a later SetSameItem stays empty.
                        if (myItemCount <= 0) {
                            this.SetEmpty();
                            return;
                        }
                        this.MinItemCount = 1;
                        this.MaxItemCount = System.Math.Min(myItemCount, EXCHANGE_MAX_COUNT);
                    }
                    else {
                        // Entries with a unique key are exchanged one at a time.
                        this.MinItemCount = 1;
                        this.MaxItemCount = 1;
                    }
                    this.IsSelectedItem = true;
                    this.IsActiveSelectEffect = true;
                    this.ExchangeItemId = m_data.m_itemId;
                    // The reward lists must be filled before SetItemCount below, which scales the
                    // objects already in m_RewardList; called first, it would leave new rewards
                    // without a scaled value.
                    this.SetRewardList(ref m_RewardList, m_dbcData.RewItemIdArray, m_dbcData.RewItemValueArray);
                    this.SetRewardList(ref m_RareRewardList, m_dbcData.RareItemIdArray, m_dbcData.RareItemValueArray, m_dbcData.RareItemUIShowArray);
                    this.HasRareReward = 0 < m_RareRewardList.Count;
                    this.PriceIconName = RsUtil.GetPriceIconName(m_dbcData.ExchangePriceType, true);
                    // Starts at the minimum, so a fresh selection shows a count of 1 and the price
                    // of one unit.
                    this.SetItemCount(MinItemCount);

                    DBC_ItemData dbcItem = DBC_ItemData.GetData(m_data.m_itemId, true);
                    // Missing item data gives an empty name instead of failing the selection.
                    this.SelectedItemName = (dbcItem != null) ? dbcItem.Name : string.Empty;
                    Get.UpdateButtonEnable();
                }
            }
        }

        /// <summary>
        /// nCnt is not clamped here. With a unit price of 100, a range of 1..3 and nCnt 3,
        /// TotalPriceValue is 300, IsMinCount is false and IsMaxCount is true, and a reward of 5
        /// per unit shows 15.
        /// </summary>
        public void SetItemCount(int nCnt)
        {
            if (m_dbcData == null) return;

            this.TotalPriceValue = m_dbcData.ExchangePriceValue * nCnt;
            this.SelectedItemCount = nCnt;
            this.IsMinCount = (nCnt <= this.MinItemCount);
            this.IsMaxCount = (this.MaxItemCount <= nCnt);
            for (int i = 0; i < m_RewardList.Count; ++i) {
                m_RewardList[i].SetItemCount(nCnt);
            }
            // Takes the result of PaymentPrice for the new total, so IsEnoughPrice follows every
            // count change.
            this.IsEnoughPrice = RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(m_dbcData.ExchangePriceType, this.TotalPriceValue, true);
        }

        /// <summary>
        /// Builds m_ResultList from a response; a null response only clears the previous results
        /// and leaves IsFinishResultDisplay as it was.
        /// </summary>
        public void SetResult(ExchangeItemRes res)
        {
            m_ResultList.Clear();
            m_hasRareResult = false;
            m_result = res;

            if (res == null) return;

            this.IsFinishResultDisplay = false;

            // Keyed by item id, so repeated ids merge into one line by summing counts.
            Dictionary<int, RsExchangeResultData> itemMap = new Dictionary<int, RsExchangeResultData>();
            var itEntry = res.rewardItems.itemEntryMap.GetEnumerator();
            while (itEntry.MoveNext()) {
                var entry = itEntry.Current;
                RsExchangeResultData data = null;
                bool isSuccess = itemMap.TryGetValue(entry.Key, out data);
                if (!isSuccess) {
                    data = new RsExchangeResultData();
                    data.m_itemId = entry.Key;
                    data.m_count = 0;
                    data.m_isRare = false;
                    itemMap.Add(entry.Key, data);
                }
                data.m_count += entry.Value;
            }

            // レアリティアイテムは上書きする
            var itRareEntry = res.rareRewardItems.itemEntryMap.GetEnumerator();
            // An item in both maps becomes one rare line with the summed count: regular {5:2} and
            // rare {5:1, 7:1} give item 5 x3 rare and item 7 x1 rare.
            while (itRareEntry.MoveNext()) {
                var entry = itRareEntry.Current;
                RsExchangeResultData data = null;
                bool isSuccess = itemMap.TryGetValue(entry.Key, out data);
                if (!isSuccess) {
                    data = new RsExchangeResultData();
                    data.m_itemId = entry.Key;
                    data.m_count = 0;
                    itemMap.Add(entry.Key, data);
                }
                data.m_isRare = true;
                data.m_count += entry.Value;
            }
            // Read from the raw rare map, before items without data are dropped below.
            m_hasRareResult = 0 < res.rareRewardItems.itemEntryMap.Count;

            var itList = itemMap.GetEnumerator();
            while (itList.MoveNext()) {
                var pair = itList.Current;
                // Items with no item data are left out, which also keeps the sort below from
                // reading a null item's SortIndex.
                pair.Value.m_ItemData = DBC_ItemData.GetData(pair.Key, true);
                if (pair.Value.m_ItemData == null) continue;

                // Rareは先に
                m_ResultList.Add(pair.Value);
            }

            // Comparing rhs to lhs on the rare flag puts true first, because false orders below
            // true; ties fall back to ascending SortIndex.
            m_ResultList.Sort((lhs, rhs) => {
                int i = rhs.m_isRare.CompareTo(lhs.m_isRare);
                if (i == 0) {
                    return lhs.m_ItemData.SortIndex.CompareTo(rhs.m_ItemData.SortIndex);
                }
                return i;
            });
        }

        /// <summary>
        /// Applies the stored response's money, stack item and dressroom item changes to the user
        /// data, then refreshes derived info and unique slot counts; the flag turns repeat calls
        /// into no-ops until the next SetResult.
        /// </summary>
        public void SetForceUpdateResult()
        {
            if (this.IsFinishResultDisplay) return;
            if (m_result != null) {
                RsGlobalUserMgr.Get.MyData.Profile.SetByDB(m_result.resultMoney);
                RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(m_result.stackItemInfo);
                RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(m_result.dressroomItemInfo, RsGlobalUserMgr.Get.MyData.Char.EquipItems);
                RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
                RsGlobalUserMgr.Get.MyData.Inventory.UpdateUniqueSlotCountInfo(RsGlobalUserMgr.Get.MyData.Char.EquipItems);
            }
            // Set even when no response is stored, so the guard also closes when nothing was
            // applied.
            this.IsFinishResultDisplay = true;
        }

        /// <summary>
        /// Ref_ItemType.Max means no tab filter; otherwise an item without data never matches.
        /// </summary>
        private bool IsSameTabType(Ref_ItemType tabType, DBC_ItemData dbcItem)
        {
            if (tabType == Ref_ItemType.Max) return true;
            if (dbcItem != null) {
                return (dbcItem.ItemType == tabType);
            }
            return false;
        }

        /// <summary>
        /// True when at least one index has a nonzero reward id and a positive value at the same
        /// index: ids [0, 12] with values [3, 0] give false, and ids [12] with values [2] give
        /// true.
        /// </summary>
        private bool HasRewardData(DBC_ExchangeItemData dbcExchange)
        {
            if (dbcExchange == null) return false;
            if ((dbcExchange.RewItemIdArray.Length <= 0) || (dbcExchange.RewItemValueArray.Length <= 0)) return false;
            bool isSuccess = false;
            for (int i = 0; i < dbcExchange.RewItemIdArray.Length; ++i) {
                if ((dbcExchange.RewItemIdArray[i] != 0) && (i < dbcExchange.RewItemValueArray.Length) && (0 < dbcExchange.RewItemValueArray[i])) {
                    isSuccess = true;
                    break;
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Rebuilds m_ExchangeList for the given tab and returns one slot draw entry per element,
        /// in sort order.
        /// </summary>
        public List<RsUILayoutItem.DrawData> CaculateInventoryExchangeItemList(Ref_ItemType tabType = Ref_ItemType.Max)
        {
            this.m_ExchangeList.Clear();

            Dictionary<int, RsExchangeData> itemMap = new Dictionary<int, RsExchangeData>();

            // スタックアイテム
            List<CDInventoryStackItem> stackList = RsGlobalUserMgr.Get.MyData.Inventory.StackItemList;
            // Stacks of the same item merge into one entry with their total count, so stacks of 40
            // and 20 show as 60; only stack entries go through the table's show check.
            for (int i = 0; i < stackList.Count; ++i) {
                CDInventoryStackItem data = stackList[i];
                DBC_ExchangeItemData dbcExchange = DBC_ExchangeItemData.GetData(data.Item_ID, false);
                if (dbcExchange == null) continue;
                if (!RsUtil.IsDBCShow(dbcExchange.IsShow, dbcExchange.IsTestData)) continue;
                if (!IsSameTabType(tabType, data.ItemData)) continue;
                if (!HasRewardData(dbcExchange)) continue;

                RsExchangeData exchangeData = null;
                if (!itemMap.TryGetValue(data.Item_ID, out exchangeData)) {
                    exchangeData = new RsExchangeData();
                    exchangeData.m_itemId = data.Item_ID;
                    exchangeData.m_sort = data.ItemData.SortIndex;
                    exchangeData.m_UniqueKey = 0L;
                    itemMap.Add(data.Item_ID, exchangeData);
                }
                exchangeData.m_count += data.Item_Count;
            }

            // Stack entries are added before unique ones, but the sort below reorders them all.
            var itList = itemMap.GetEnumerator();
            while (itList.MoveNext()) {
                var pair = itList.Current;
                this.m_ExchangeList.Add(pair.Value);
            }

            // ユニークアイテム
            List<CDInventoryUniqItem> uniqList = RsGlobalUserMgr.Get.MyData.Inventory.UniqueItemList;
            // Each unique item stays its own entry with its unique key and colors; equipped ones
            // are skipped.
            for (int i = 0; i < uniqList.Count; ++i) {
                CDInventoryUniqItem data = uniqList[i];
                DBC_ExchangeItemData dbcExchange = DBC_ExchangeItemData.GetData(data.Item_ID, false);
                if (dbcExchange == null) continue;
                if (!IsSameTabType(tabType, data.ItemData)) continue;
                if (data.IsEquipItem) continue;
                if (!HasRewardData(dbcExchange)) continue;

                RsExchangeData exchangeData = new RsExchangeData();
                exchangeData.m_itemId = data.Item_ID;
                exchangeData.m_count = data.Item_Count;
                exchangeData.m_UniqueKey = data.Item_UniqueKey;
                exchangeData.m_colorA = data.SkinColorIdA;
                exchangeData.m_colorB = data.SkinColorIdB;
                exchangeData.m_sort = data.ItemData.SortIndex;
                this.m_ExchangeList.Add(exchangeData);
            }

            // Orders by item sort index; List.Sort is not stable, so entries with equal indices
            // have no fixed order.
            this.m_ExchangeList.Sort((lhs, rhs) => {
                return lhs.m_sort.CompareTo(rhs.m_sort);
            });

            List<RsUILayoutItem.DrawData> dataItemList = new List<RsUILayoutItem.DrawData>();
            for (int i = 0; i < CDExchangeItem.Get.m_ExchangeList.Count; ++i) {
                dataItemList.Add(new RsUILayoutExchangeItemSlot.ItemSlotData(CDExchangeItem.Get.m_ExchangeList[i]));
            }
            return dataItemList;
        }

        /// <summary>
        /// Writes the table's rewards into rewardList by reusing existing objects in place, adding
        /// new ones as needed and trimming the surplus, so bound objects survive reselection. Zero
        /// ids are skipped, and when isRareArray is given, so are entries flagged false.
        /// </summary>
        void SetRewardList(ref List<CDExchangeReward> rewardList, int[] idArray, int[] valueArray, bool[] isRareArray = null)
        {
            if (idArray == null) return;
            if (valueArray == null) return;
            if (rewardList == null) rewardList = new List<CDExchangeReward>();
            int nSameIndex = 0;
            for (int i = 0; i < idArray.Length; ++i) {
                if (idArray[i] == 0) continue;
                if ((isRareArray != null) && (isRareArray[i] == false)) continue;

                CDExchangeReward reward = null;
                // nSameIndex counts rewards written so far and is the slot to write next.
                if (rewardList.Count <= nSameIndex) {
                    reward = new CDExchangeReward();
                    rewardList.Add(reward);
                }
                else {
                    reward = rewardList[nSameIndex];
                }
                reward.SetItem(idArray[i], valueArray[i]);
                ++nSameIndex;
            }
            // Ids [3, 0, 8] on a list of 4 write two rewards, then the last two objects are
            // removed.
            if (nSameIndex < rewardList.Count) {
                int nEraseNum = (rewardList.Count - nSameIndex);
                for (int i = 0; i < nEraseNum; ++i) {
                    rewardList.RemoveAt(rewardList.Count -1);
                }
            }
        }

    }

}
