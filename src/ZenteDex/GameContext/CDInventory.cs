/*
 * Keeps the client-side model of a player's inventory: a list of stackable items split into capped
 * stacks and a list of unique dressroom items, plus slot-usage figures derived from both. Full
 * loads (SetByDB) and partial server deltas (the SetByModifiedInfo overloads, UpdateRemoveItems,
 * UpdateUseItems) rebuild or edit StackItemList and UniqueItemList, then end by calling
 * SetSlotCountInfo and/or SetUniqueSlotCountInfo to recompute counts, capacity, progress and the
 * enough/lack flag. Capacity comes from expand-data table rows keyed by the stored expand IDs, and
 * setting those IDs refreshes the "can expand further" flags. Display and lookup helpers filter
 * and sort the same lists, and the inventory gauge on an optional HUD is pushed whenever the slot
 * counts change.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenteDex.Network;
using ZenteDex.GameData;
using EZData;

namespace ZenteDex.GameContext
{
    /// <summary>
    /// Most observable values are held in property objects, each with a plain accessor that reads
    /// and writes through it; setters of the expand IDs and slot counts have side effects on other
    /// fields and the HUD.
    /// </summary>
    public class CDInventory : EZData.Context
    {
        /// <summary>
        /// Free stack slots, recomputed by SetSlotCountInfo as capacity minus used slots and
        /// clamped to zero.
        /// </summary>
        public int RemainInventorySlotCount;
        /// <summary>
        /// Free dressroom slots, recomputed by SetUniqueSlotCountInfo; it is not clamped, so it is
        /// negative whenever the used count exceeds MaxUniqueSlotCount.
        /// </summary>
        public int RemainUniqueSlotCount;
        public int CurrentInventoryExpandDataID;

        /// <summary>
        /// Backing property for InventorySlotExpandID; the int accessor below reads and writes
        /// through it.
        /// </summary>
        private readonly PropertySafeInt _privateInventorySlotExpandIDProperty = new PropertySafeInt();
        public int InventorySlotExpandID
        {
            get
            {
                return InventorySlotExpandIDProperty.GetValue();
            }
            set
            {
                InventorySlotExpandIDProperty.SetValue(value);
                // The flag is true only when an expand-data row exists for the next ID, e.g. ID 3
                // gives true only if row 4 is defined.
                IsInventorySlotExpand = (DBC_InventoryExpandData.GetData(value + 1, false) != null) ? true : false;
            }
        }
        public PropertySafeInt InventorySlotExpandIDProperty
        {
            get { return _privateInventorySlotExpandIDProperty; }
        }

        private readonly PropertyBool _privateIsInventorySlotExpandProperty = new PropertyBool();

        public bool IsInventorySlotExpand
        {
            get { return IsInventorySlotExpandProperty.GetValue(); }
            set { IsInventorySlotExpandProperty.SetValue(value); }
        }
        public PropertyBool IsInventorySlotExpandProperty
        {
            get { return _privateIsInventorySlotExpandProperty; }
        }

        private readonly PropertySafeInt _privateCurrentInventorySlotCountProperty = new PropertySafeInt();

        public int CurrentInventorySlotCount
        {
            get { return CurrentInventorySlotCountProperty.GetValue(); }
            set 
            {
                CurrentInventorySlotCountProperty.SetValue(value);

                // HudDisplay is held weakly, so the gauge is skipped when no HUD was set or it has
                // been collected.
                if (HudDisplay != null)
                    HudDisplay.InventoryGageInfo.SetValue(value);
            }
        }
        public PropertySafeInt CurrentInventorySlotCountProperty
        {
            get { return _privateCurrentInventorySlotCountProperty; }
        }

        private readonly PropertySafeInt _privateInventorySlotCountProperty = new PropertySafeInt();

        public int InventorySlotCount
        {
            get { return InventorySlotCountProperty.GetValue(); }
            set 
            {
                InventorySlotCountProperty.SetValue(value);

                // The gauge is given the used count, not this capacity value; SetSlotCountInfo
                // sets the used count first, so the gauge sees the fresh figure.
                if (HudDisplay != null)
                    HudDisplay.InventoryGageInfo.SetValue(CurrentInventorySlotCount);
            }
        }
        public PropertySafeInt InventorySlotCountProperty
        {
            get { return _privateInventorySlotCountProperty; }
        }

        /// <summary>
        /// Constructed with false and not written anywhere in this class; the item data lives in
        /// StackItemList and UniqueItemList instead.
        /// </summary>
        private readonly EZData.Collection<CDOutGameItemSlot> _privateItemSlotCollection = new EZData.Collection<CDOutGameItemSlot>(false);
        public EZData.Collection<CDOutGameItemSlot> ItemSlotCollection
        {
            get { return _privateItemSlotCollection; }
        }

        /// <summary>
        /// One entry per stack: an item ID held beyond its max stack size appears as several
        /// entries, and each entry with UseSlot counts as one slot.
        /// </summary>
        public List<CDInventoryStackItem> StackItemList = new List<CDInventoryStackItem>();

        /// <summary>
        /// One entry per unique item, each with Item_Count 1 and identified by Item_UniqueKey.
        /// </summary>
        public List<CDInventoryUniqItem> UniqueItemList = new List<CDInventoryUniqItem>();

        private readonly PropertySafeInt _privateCurrentUniqueSlotCountProperty = new PropertySafeInt();

        public int CurrentUniqueSlotCount
        {
            get { return CurrentUniqueSlotCountProperty.GetValue(); }
            set { CurrentUniqueSlotCountProperty.SetValue(value); }
        }
        public PropertySafeInt CurrentUniqueSlotCountProperty
        {
            get { return _privateCurrentUniqueSlotCountProperty; }
        }

        private readonly PropertySafeInt _privateMaxUniqueSlotCountProperty = new PropertySafeInt();

        public int MaxUniqueSlotCount
        {
            get { return MaxUniqueSlotCountProperty.GetValue(); }
            set { MaxUniqueSlotCountProperty.SetValue(value); }
        }
        public PropertySafeInt MaxUniqueSlotCountProperty
        {
            get { return _privateMaxUniqueSlotCountProperty; }
        }

        private readonly PropertyBool _privateIsDressRoomInvenFullProperty = new PropertyBool();
        private readonly PropertyBool _privateIsDressRoomInvenExpandProperty = new PropertyBool();

        public bool IsDressRoomInvenFull
        {
            get { return IsDressRoomInvenFullProperty.GetValue(); }
            set { IsDressRoomInvenFullProperty.SetValue(value); }
        }

        public bool IsDressRoomInvenExpand
        {
            get { return IsDressRoomInvenExpandProperty.GetValue(); }
            set { IsDressRoomInvenExpandProperty.SetValue(value); }
        }

        public PropertyBool IsDressRoomInvenFullProperty
        {
            get { return _privateIsDressRoomInvenFullProperty; }
        }

        public PropertyBool IsDressRoomInvenExpandProperty
        {
            get { return _privateIsDressRoomInvenExpandProperty; }
        }

        /// <summary>
        /// Reused buffer that SortByIndex clears and refills; callers get this same instance back,
        /// so a later sort changes the list an earlier caller holds.
        /// </summary>
        public List<CDInventoryStackItem> DisPlayInventoryCollection = new List<CDInventoryStackItem>();

        private readonly EZData.Property<Type_EnoughInventory>  _privateEnoughtInventoryTypeProperty = new EZData.Property<Type_EnoughInventory>();

        public Type_EnoughInventory EnoughtInventoryType
        { 
            get { return EnoughtInventoryTypeProperty.GetValue(); }
            set { EnoughtInventoryTypeProperty.SetValue(value); }
        }
        public EZData.Property<Type_EnoughInventory> EnoughtInventoryTypeProperty
        {
            get { return _privateEnoughtInventoryTypeProperty; }
        }

        private readonly PropertyFloat _privateInventoryProgressValueProperty = new PropertyFloat();

        public float InventoryProgressValue
        {
            get { return InventoryProgressValueProperty.GetValue(); }
            set { InventoryProgressValueProperty.SetValue(value); }
        }
        public PropertyFloat InventoryProgressValueProperty
        {
            get { return _privateInventoryProgressValueProperty; }
        }

        /// <summary>
        /// Not read or written anywhere else in this class.
        /// </summary>
        public CDEnumItemType SortByItemType = new CDEnumItemType();

        /// <summary>
        /// Backing value for DressRoomExpandDataID; its setter derives the dressroom capacity and
        /// the full/expand flags.
        /// </summary>
        private SafeInt m_DressRoomExpandDataID = new SafeInt();
        public int DressRoomExpandDataID
        {
            get { return m_DressRoomExpandDataID.Get(); }
            set 
            {
                m_DressRoomExpandDataID.Set(value);

                // Same look-ahead rule as the stack inventory: the flag is true only if the next
                // expand row exists.
                IsDressRoomInvenExpand = (DBC_DressroomExpandData.GetData(value + 1, false) != null) ? true : false;

                // Assumes a row exists for the current ID, since MaxCnt is read from the lookup
                // result without a null check.
                MaxUniqueSlotCount = DBC_DressroomExpandData.GetData(value).MaxCnt;
                // Uses whatever CurrentUniqueSlotCount holds at this moment, which is why
                // SetUniqueSlotCountInfo stores the count before setting this ID.
                IsDressRoomInvenFull = (CurrentUniqueSlotCount >= MaxUniqueSlotCount) ? true : false;
            }
        }

        /// <summary>
        /// A weak reference lets this context point at the HUD without keeping it alive; the getter
        /// yields null once the HUD has been collected.
        /// </summary>
        protected WeakReference mWeakHudDisplay = null;
        protected CDHudDisplay HudDisplay
        {
            get
            {
                if (mWeakHudDisplay != null && mWeakHudDisplay.Target != null)
                    return mWeakHudDisplay.Target as CDHudDisplay;
                else
                    return null;
            }
            set
            {
                if (value != null)
                {
                    // A new weak reference is made only when none exists or it points at a
                    // different object, so repeated sets of the same HUD reuse the existing one.
                    if (mWeakHudDisplay == null || mWeakHudDisplay.Target != value)
                    { 
                        mWeakHudDisplay = new WeakReference(value);
                    }
                    else
                    {
                        CDHudDisplay display = mWeakHudDisplay.Target as CDHudDisplay;
                        if (display != value)
                        {
                            mWeakHudDisplay = new WeakReference(value);
                        }
                    }
                }
                else
                    mWeakHudDisplay = null;
            }
        }
        public void SetHudDisplay(CDHudDisplay display)
        {
            HudDisplay = display;
        }

        /// <summary>
        /// Empties only the item lists and the display buffer; slot counts, capacities and expand
        /// IDs keep their values until a SetSlotCountInfo or SetUniqueSlotCountInfo call.
        /// </summary>
        public virtual void Clear()
        {
            StackItemList.Clear();
            UniqueItemList.Clear();

            if (DisPlayInventoryCollection != null)
            {
                DisPlayInventoryCollection.Clear();
            }
        }

        /// <summary>
        /// Full load from an RsDBInventory; a null argument leaves everything unchanged. The expand
        /// ID is stored first so SetSlotCountInfo can read its capacity row after the lists are
        /// rebuilt.
        /// </summary>
        public void SetByDB(RsDBInventory dbInventory, System.Collections.Generic.Dictionary<RsDBChar.eEquip, CDEquipItem> EquipItems)
        {
            if (dbInventory != null)
            {
                InventorySlotExpandID = dbInventory.InventorySlotExpandID;
                SetItemToInventoryList(dbInventory);
                SetSlotCountInfo(StackItemList, InventorySlotExpandID);
                // SetUniqueSlotCountInfo already assigns DressRoomExpandDataID, so its capacity
                // and full flag are in place after this call; the next line assigns the same ID
                // again.
                SetUniqueSlotCountInfo(UniqueItemList, dbInventory.DressRoomExpandDataID, EquipItems);
                DressRoomExpandDataID = dbInventory.DressRoomExpandDataID;
            }
        }

        /// <summary>
        /// Flattens the server dictionaries into lists, keeping null as null, and hands off to the
        /// list overload.
        /// </summary>
        public void SetByDB(Dictionary<int, UserStackItem> stackItemInventory, Dictionary<long, UserDressroomItem> dressroomItems, UserGameData userGameData, System.Collections.Generic.Dictionary<RsDBChar.eEquip, CDEquipItem> EquipItems)
        {
            SetByDB(( null != stackItemInventory ) ? stackItemInventory.Values.ToList() : null, ( null != dressroomItems ) ? dressroomItems.Values.ToList() : null, userGameData, EquipItems);
        }

        /// <summary>
        /// Rebuilds both lists from scratch. Slot and dressroom figures are recomputed only when
        /// userGameData is present; with null they keep their previous values even though the lists
        /// changed.
        /// </summary>
        public void SetByDB(List<UserStackItem> stackItemList, List<UserDressroomItem> uniqItemList, UserGameData userGameData, System.Collections.Generic.Dictionary<RsDBChar.eEquip, CDEquipItem> EquipItems)
        {
            StackItemList.Clear();
            UniqueItemList.Clear();
            if (stackItemList != null)
            {
                for (int i = 0; i < stackItemList.Count; i++)
                {
                    UserStackItem item = stackItemList[i];
                    // Each entry is split into stacks of at most the item's max stack size;
                    // entries with a non-positive count or unknown item data add nothing.
                    AddCDInventoryItem(item);
                }
            }
            if (uniqItemList != null)
            {
                for (int i = 0; i < uniqItemList.Count; i++)
                {
                    UserDressroomItem item = uniqItemList[i];
                    AddCDInventoryUniqItem(item);
                }
            }

            if (userGameData != null)
            {
                SetSlotCountInfo(StackItemList, userGameData.inventoryId);
                SetUniqueSlotCountInfo(UniqueItemList, userGameData.dressroomId, EquipItems);
                DressRoomExpandDataID = userGameData.dressroomId;
            }
        }

        /// <summary>
        /// Recounts dressroom slots with the stored expand ID, for callers that changed unique
        /// items directly, e.g. through SetUniqItemAvatarId, which does not recount.
        /// </summary>
        public void UpdateUniqueSlotCountInfo(System.Collections.Generic.Dictionary<RsDBChar.eEquip, CDEquipItem> EquipItems)
        {
            SetUniqueSlotCountInfo(UniqueItemList, DressRoomExpandDataID, EquipItems);
        }

        /// <summary>
        /// Applies one server delta packet in a fixed order: whole-item adds, unique adds, whole-ID
        /// stack removals, unique removals by key, then per-item stack changes, and finally slot
        /// recounts. PostBox is dereferenced only when the packet flags a new post.
        /// </summary>
        public void SetByModifiedInfo(RsPacketInventoryModifiedInfo modifiedInfo, CDPostBox PostBox, System.Collections.Generic.Dictionary<RsDBChar.eEquip, CDEquipItem> EquipItems)
        {
            if (modifiedInfo == null)
                return;

            for (int i = 0; i < modifiedInfo.AddItemList.Count; i++)
            {
                RsDBItem dbItem = modifiedInfo.AddItemList[i];
                
                AddCDInventoryItem(dbItem);
            }

            for (int i = 0; i < modifiedInfo.AddUniqItemList.Count; i++)
            {
                RsDBUniqItem dbItem = modifiedInfo.AddUniqItemList[i];
                AddCDInventoryUniqItem(dbItem);
            }

            // Every stack entry of each listed item ID is removed, whatever its count.
            for (int i = 0; i < modifiedInfo.RemoveItemList.Count; i++)
            {
                int itemID = modifiedInfo.RemoveItemList[i];
                List<CDInventoryStackItem> removeItemList = GetStackItems(itemID);
                for (int j = 0; j < removeItemList.Count; j++)
                {
                    CDInventoryStackItem removeItem = removeItemList[j];
                    StackItemList.Remove(removeItem);
                }
            }

            for (int i = 0; i < modifiedInfo.RemoveUniqItemList.Count; i++)
            {
                long itemUniqueKey = modifiedInfo.RemoveUniqItemList[i];
                CDInventoryUniqItem removeItem = GetUniqItemByUniqueKey(itemUniqueKey);
                if (removeItem != null)
                {
                    UniqueItemList.Remove(removeItem);
                }
            }

            // Each UpdateStackList value carries the previous and new totals, and only the
            // difference is applied. Example: PrevStack 8, NewStack 3 gives count -5, recorded as
            // 5 to remove; PrevStack 3, NewStack 8 gives 5 to add.
            Dictionary<int, int> addItemCountDict = new Dictionary<int, int>();
            Dictionary<int, int> removeItemCountDict = new Dictionary<int, int>();

            int count = 0;
            for (var etr = modifiedInfo.UpdateStackList.GetEnumerator(); etr.MoveNext(); )
            {
                var curKeyVal = etr.Current;

                count = curKeyVal.Value.NewStack - curKeyVal.Value.PrevStack;

                if (0 < count)
                {
                    addItemCountDict.Add(curKeyVal.Key, count);
                }
                else
                {
                    removeItemCountDict.Add(curKeyVal.Key, count*-1);
                }
            }

            // AddStackItem recomputes slot info and checks collection status after each item; the
            // recount below covers the removals as well.
            AddStackItems(addItemCountDict);
            RemoveStackItems(removeItemCountDict);

            SetSlotCountInfo(StackItemList, InventorySlotExpandID);
            SetUniqueSlotCountInfo(UniqueItemList, DressRoomExpandDataID, EquipItems);

            if(modifiedInfo.IsAddPost)
            {
                PostBox.SetNewPostState(true);
            }
        }

        /// <summary>
        /// The count in userStackItem is taken as the new absolute total, not a delta. Example:
        /// holding 7 and receiving count 12 adds 5; receiving 4 removes 3.
        /// </summary>
        public void SetByModifiedInfo(UserStackItem userStackItem)
        {
            if(userStackItem == null)
            {
                return;
            }

            // GetItemCount returns 0 for an unknown item ID, so the whole received count is then
            // treated as an addition.
            var count = GetItemCount(userStackItem.itemId);

            int addCount = userStackItem.count - count;

            if(addCount > 0)
            {
                AddStackItem(userStackItem.itemId, addCount);
            }
            else
            {
                RemoveStackItem(userStackItem.itemId, Math.Abs(addCount));
            }

            SetSlotCountInfo(StackItemList, InventorySlotExpandID);
        }

        /// <summary>
        /// Unwraps a keyed change set into its added, updated and removed parts; null does nothing.
        /// </summary>
        public void SetByModifiedInfo(ModifiedInfo<int, UserStackItem> modifiedInfo)
        {
            if(modifiedInfo != null)
            {
                SetByModifiedInfo(modifiedInfo.added, modifiedInfo.updated, modifiedInfo.removed);
            }           
        }

        /// <summary>
        /// Added entries are merged as extra counts on top of what is held, updated entries are set
        /// to their absolute totals, and removed IDs drop every stack of that ID. Slot info is
        /// recomputed once at the end even when all three inputs are null.
        /// </summary>
        public void SetByModifiedInfo(Dictionary<int, UserStackItem> added, Dictionary<int, UserStackItem> updated, List<int> removed)
        {
            if(added != null)
            {
                var enumerator = added.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var userStackItem = enumerator.Current.Value;
                    // AddStackItem tops up the smallest existing stack before creating new ones,
                    // so an added item that is already held merges with it.
                    AddStackItem(userStackItem.itemId, userStackItem.count);
                }
            }

            if(updated != null)
            {
                var enumerator = updated.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    SetByModifiedInfo(enumerator.Current.Value);
                }
            }

            if(removed != null)
            {
                for (int i = 0; i < removed.Count; i++)
                {
                    int itemID = removed[i];
                    RemoveStackItemByItemID(itemID);
                }
            }

            SetSlotCountInfo(StackItemList, InventorySlotExpandID);
        }

        /// <summary>
        /// Upserts one dressroom item by its unique key: an existing entry is refreshed in place,
        /// otherwise a new entry is built and appended. A null item changes nothing and skips the
        /// recount.
        /// </summary>
        public void SetByModifiedInfo(UserDressroomItem userDressroomItem, System.Collections.Generic.Dictionary<RsDBChar.eEquip, CDEquipItem> EquipItems)
        {
            if (userDressroomItem != null)
            {
                var uniqCDInvenItem = GetUniqItemByUniqueKey(userDressroomItem.id);
                if(uniqCDInvenItem != null)
                {
                    uniqCDInvenItem.SetByDB(userDressroomItem);
                }
                else
                {
                    AddCDInventoryUniqItem(userDressroomItem);
                }

                SetUniqueSlotCountInfo(UniqueItemList, DressRoomExpandDataID, EquipItems);
            }            
        }

        public void SetByModifiedInfo(ModifiedInfo<long, UserDressroomItem> modifiedInfo, System.Collections.Generic.Dictionary<RsDBChar.eEquip, CDEquipItem> EquipItems)
        {
            if(modifiedInfo != null)
            {
                SetByModifiedInfo(modifiedInfo.added, modifiedInfo.updated, modifiedInfo.removed, EquipItems);
            }
        }

        /// <summary>
        /// Converts the change dictionaries to lists, keeping null as null; removals are already
        /// keyed by unique key.
        /// </summary>
        public void SetByModifiedInfo(Dictionary<long, UserDressroomItem> addedDic, Dictionary<long, UserDressroomItem> updatedDic, List<long> removed, System.Collections.Generic.Dictionary<RsDBChar.eEquip, CDEquipItem> EquipItems)
        {
            List<UserDressroomItem> added = (null != addedDic ) ? addedDic.Values.ToList() : null;
            List<UserDressroomItem> updated = (null != updatedDic ) ? updatedDic.Values.ToList() : null;

            SetByModifiedInfo(added, updated, removed, EquipItems);
        }

        /// <summary>
        /// Added and updated items go through the same upsert, so an "added" item that is already
        /// present is refreshed rather than duplicated. Stack slot info is recomputed here too.
        /// </summary>
        public void SetByModifiedInfo(List<UserDressroomItem> added, List<UserDressroomItem> updated, List<long> removed, System.Collections.Generic.Dictionary<RsDBChar.eEquip, CDEquipItem> EquipItems)
        {
            if(added != null)
            {
                for (int i = 0; i < added.Count; i++)
                {
                    UserDressroomItem userDressroomItem = added[i];
                    if (userDressroomItem != null)
                    {
                        SetByModifiedInfo(userDressroomItem, EquipItems);
                    }
                }
            }

            if (updated != null)
            {
                for (int i = 0; i < updated.Count; i++)
                {
                    UserDressroomItem userDressroomItem = updated[i];
                    if (userDressroomItem != null)
                    {
                        SetByModifiedInfo(userDressroomItem, EquipItems);
                    }
                }
            }

            if(removed != null)
            {
                for (int i = 0; i < removed.Count; i++)
                {
                    long itemUniqueKey = removed[i];
                    // Keys not present in the list are ignored.
                    RemoveUniqItemByUniqueKey(itemUniqueKey);
                }
            }

            SetSlotCountInfo(StackItemList, InventorySlotExpandID);
            SetUniqueSlotCountInfo(UniqueItemList, DressRoomExpandDataID, EquipItems);
        }

        /// <summary>
        /// dbInventory must be non-null because its dictionaries are read directly. Both lists are
        /// cleared first, so the result reflects only this snapshot.
        /// </summary>
        public void SetItemToInventoryList(RsDBInventory dbInventory)
        {
            Dictionary<int, RsDBItem> inventoryItem = dbInventory.InventoryItemDict;
            Dictionary<long, RsDBUniqItem> inventoryUniqueItem = dbInventory.InventoryUniqItemDict;
            StackItemList.Clear();
            UniqueItemList.Clear();
            
            foreach (KeyValuePair<int, RsDBItem> dbItem in inventoryItem)
            {
                AddCDInventoryItem(dbItem.Value);
            }
            foreach (KeyValuePair<long, RsDBUniqItem> dbItem in inventoryUniqueItem)
            {
                AddCDInventoryUniqItem(dbItem.Value);
            }
        }

        /// <summary>
        /// Returns the shared display buffer filtered to the tab and sorted with favourites first.
        /// </summary>
        public List<CDInventoryStackItem> UpdateInventoryByITemType(Type_InvenTapType tabType)
        {
            return SortByIndex(StackItemList, true, tabType);
        }
        /// <summary>
        /// Returns a new list in StackItemList order, unsorted, with one entry per stack, so an
        /// item split over several stacks appears several times.
        /// </summary>
        public List<CDInventoryStackItem> UpdateInventoryByItemUseAloneType(Type_ItemUseAloneType ItemUseAloneType)
        {
            List<CDInventoryStackItem> resultList = new List<CDInventoryStackItem>();

            for(int i = 0; i < StackItemList.Count; ++i)
            {
                CDInventoryStackItem tmpItem = StackItemList[i];
                if(tmpItem.ItemData.UseAloneType == ItemUseAloneType)
                {
                    resultList.Add(tmpItem);
                }
            }

            return resultList;
        }

        /// <summary>
        /// Collects distinct item data rather than stacks: an item spread over three stacks is
        /// added once, thanks to the Contains check.
        /// </summary>
        public List<DBC_ItemData> GetItemIDInventoryByItemUseAloneType(Type_ItemUseAloneType itemUseAloneType)
        {
            List<DBC_ItemData> resultList = new List<DBC_ItemData>();
            for (int i = 0; i < StackItemList.Count; i++)
            {
                CDInventoryStackItem tmpItem = StackItemList[i];
                if (tmpItem.ItemData.UseAloneType == itemUseAloneType && (!resultList.Contains(tmpItem.ItemData)))
                {
                    resultList.Add(tmpItem.ItemData);
                }
            }

            return resultList;
        }

        /// <summary>
        /// Splits one server item into stack entries of at most nMaxStack each. Example with max 5
        /// and count 12: the loop runs for i = 0..2 and creates stacks of 5, 5 and 2. Returns false
        /// only when item data is missing.
        /// </summary>
        private bool AddCDInventoryItem(RsDBItem dbItem)
        {
            int nAddCnt = dbItem.ItemStackCount;
            if (nAddCnt > 0)
            {
                DBC_ItemData itemData = DBC_ItemData.GetData(dbItem.Item_ID);
                if (itemData == null)
                    return false;
                int nMaxStack = RsUtil.GetItemMaxStack(itemData);
                // With count 10 and max 5 the loop runs three times, but nAddCnt reaches 0 after
                // two stacks, so the third pass adds nothing.
                for (int i = 0; i <= dbItem.ItemStackCount / nMaxStack; i++)
                {
                    if (nAddCnt > 0)
                    {
                        CDInventoryStackItem newItem = GetCDInventoryItem(dbItem);
                        if (newItem == null)
                            continue;
                        newItem.Item_Count = (nAddCnt >= nMaxStack) ? nMaxStack : nAddCnt;
                        StackItemList.Add(newItem);
                        // The remainder stack leaves nAddCnt unchanged, but it is always the last
                        // stack the loop can make, so the loop ends without adding it twice.
                        nAddCnt -= (nAddCnt >= nMaxStack) ? nMaxStack : 0;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Builds stacks for an ID and count without a server record, used when adding to the
        /// inventory locally. The number of stacks is the count divided by max, rounded up: count
        /// 12 with max 5 gives quot 2, rem 2, so three stacks of 5, 5 and 2.
        /// </summary>
        private bool AddCDInventoryItem(int Item_ID, int Item_Count, eItemState ItemState)
        {
            int nAddCnt = Item_Count;
            if (nAddCnt > 0)
            {
                DBC_ItemData itemData = DBC_ItemData.GetData(Item_ID);
                if (itemData == null)
                    return false;
                int nMaxStack = RsUtil.GetItemMaxStack(itemData);
                int quot = Item_Count / nMaxStack;
                int rem = Item_Count % nMaxStack;
                if (rem > 0)
                {
                    quot++;
                }
                for (int i = 0; i < quot; i++)
                {
                    if (nAddCnt > 0)
                    {
                        CDInventoryStackItem newItem = GetCDInventoryItem(Item_ID, ItemState);
                        if (newItem == null)
                            continue;
                        // Uses a strict comparison, so an exact remainder equal to nMaxStack is
                        // written as the final full stack. With 10 and max 5, the second pass sets
                        // 5 and the loop then ends.
                        newItem.Item_Count = (nAddCnt > nMaxStack) ? nMaxStack : nAddCnt;
                        StackItemList.Add(newItem);
                        nAddCnt -= (nAddCnt > nMaxStack) ? nMaxStack : 0;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Same splitting rule as the RsDBItem overload, with the fields of each stack filled from
        /// the server value object.
        /// </summary>
        private bool AddCDInventoryItem(UserStackItem stackItemVO)
        {
            int nAddCnt = stackItemVO.count;
            if (nAddCnt > 0)
            {
                DBC_ItemData itemData = DBC_ItemData.GetData(stackItemVO.itemId);
                if (itemData == null)
                    return false;
                int nMaxStack = RsUtil.GetItemMaxStack(itemData);

                for (int i = 0; i <= stackItemVO.count / nMaxStack; i++)
                {
                    if (nAddCnt > 0)
                    {
                        CDInventoryStackItem newItem = GetCDInventoryItem(stackItemVO);
                        if (newItem == null)
                            continue;
                        newItem.Item_Count = (nAddCnt >= nMaxStack) ? nMaxStack : nAddCnt;
                        StackItemList.Add(newItem);
                        nAddCnt -= (nAddCnt >= nMaxStack) ? nMaxStack : 0;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Builds and appends one unique entry with count 1. Unlike the other two overloads, this
        /// one does not call CheckCollectionStatus.
        /// </summary>
        private CDInventoryUniqItem AddCDInventoryUniqItem(RsDBUniqItem dbItem)
        {
            CDInventoryUniqItem newItem = GetCDInventoryUniqItem(dbItem);
            if (newItem != null)
            {
                newItem.Item_Count = 1;
                UniqueItemList.Add(newItem);
            }
            return newItem;
        }

        /// <summary>
        /// Appends a unique entry built from a key and item ID, then updates collection status for
        /// that item ID. Duplicates are not checked here; AddUniqItem does that.
        /// </summary>
        private CDInventoryUniqItem AddCDInventoryUniqItem(long Item_UniqueKey, int ItemID)
        {
            CDInventoryUniqItem newItem = GetCDInventoryUniqItem(Item_UniqueKey, ItemID);
            if (newItem != null)
            {
                newItem.Item_Count = 1;
                UniqueItemList.Add(newItem);

                CheckCollectionStatus(ItemID);
            }
            return newItem;
        }

        private CDInventoryUniqItem AddCDInventoryUniqItem(UserDressroomItem dressRoomVO)
        {
            CDInventoryUniqItem newItem = GetCDInventoryUniqItem(dressRoomVO);
            if(newItem != null)
            {
                newItem.Item_Count = 1;
                UniqueItemList.Add(newItem);

                CheckCollectionStatus(newItem.Item_ID);
            }
            
            return newItem;
        }

        /// <summary>
        /// Returns null unless both the item data row and its item type row exist. Each call draws
        /// a fresh Item_ClientKey, so every stack entry gets its own client key even when several
        /// share an item ID.
        /// </summary>
        private CDInventoryStackItem GetCDInventoryItem(RsDBItem dbItem)
        {
            DBC_ItemData itemData = DBC_ItemData.GetData(dbItem.Item_ID);
            if (itemData == null)
                return null;

            DBC_ItemType itemType = DBC_ItemType.GetData((int)itemData.ItemType);
            if (itemType == null)
                return null;

            CDInventoryStackItem newItem = new CDInventoryStackItem();

            RsNetFunction.CopyTo(newItem, dbItem);
            newItem.Item_ClientKey = RsKeyGenerator.Instance.NewKey(RsNetwork.Get.UserID, "Item_ClientKey");
            // The type and item sort indices are copied onto the entry because SortByIndex
            // compares these fields directly.
            newItem.Item_TypeSortIndex = itemType.SortIndex;
            newItem.Item_SortIndex = itemData.SortIndex;
            newItem.IsEmpty = false;

            return newItem;
        }

        /// <summary>
        /// Same checks as the RsDBItem overload, but the entry is built from only the ID and state,
        /// with no other server fields.
        /// </summary>
        private CDInventoryStackItem GetCDInventoryItem(int Item_ID, eItemState ItemState)
        {
            DBC_ItemData itemData = DBC_ItemData.GetData(Item_ID);
            if (itemData == null)
                return null;

            DBC_ItemType itemType = DBC_ItemType.GetData((int)itemData.ItemType);
            if (itemType == null)
                return null;

            CDInventoryStackItem newItem = new CDInventoryStackItem()
            {
                Item_ClientKey = RsKeyGenerator.Instance.NewKey(RsNetwork.Get.UserID, "Item_ClientKey"),
                Item_ID = Item_ID,
                ItemState = ItemState,
                Item_TypeSortIndex = itemType.SortIndex,
                Item_SortIndex = itemData.SortIndex,
                IsEmpty = false,
            };

            return newItem;
        }

        private CDInventoryStackItem GetCDInventoryItem(UserStackItem stackItemVO)
        {
            DBC_ItemData itemData = DBC_ItemData.GetData(stackItemVO.itemId);
            if (itemData == null)
                return null;

            DBC_ItemType itemType = DBC_ItemType.GetData((int)itemData.ItemType);
            if (itemType == null)
                return null;

            CDInventoryStackItem newItem = new CDInventoryStackItem();
            newItem.SetByDB(stackItemVO);
            newItem.Item_ClientKey = RsKeyGenerator.Instance.NewKey(RsNetwork.Get.UserID, "Item_ClientKey");
            newItem.Item_TypeSortIndex = itemType.SortIndex;
            newItem.Item_SortIndex = itemData.SortIndex;
            newItem.IsEmpty = false;

            return newItem;
        }

        /// <summary>
        /// Unique entries get a client key but no sort indices; SortByIndexUniqItems reads the sort
        /// order from item data instead.
        /// </summary>
        private CDInventoryUniqItem GetCDInventoryUniqItem(RsDBUniqItem dbUniqItem)
        {
            DBC_ItemData itemData = DBC_ItemData.GetData(dbUniqItem.Item_ID);
            if (itemData == null)
                return null;

            DBC_ItemType itemType = DBC_ItemType.GetData((int)itemData.ItemType);
            if (itemType == null)
                return null;

            CDInventoryUniqItem newItem = new CDInventoryUniqItem();

            RsNetFunction.CopyTo(newItem, dbUniqItem);
            newItem.Item_ClientKey = RsKeyGenerator.Instance.NewKey(RsNetwork.Get.UserID, "Item_ClientKey");
            newItem.IsEmpty = false;

            return newItem;
        }

        /// <summary>
        /// The item type row is required here even though none of its fields are copied, so an item
        /// without a type row cannot be added.
        /// </summary>
        private CDInventoryUniqItem GetCDInventoryUniqItem(long Item_UniqueKey, int ItemID)
        {
            DBC_ItemData itemData = DBC_ItemData.GetData(ItemID);
            if (itemData == null)
                return null;

            DBC_ItemType itemType = DBC_ItemType.GetData((int)itemData.ItemType);
            if (itemType == null)
                return null;

            CDInventoryUniqItem newItem = new CDInventoryUniqItem()
            {
                Item_UniqueKey = Item_UniqueKey,
                Item_ID = ItemID,
                Item_ClientKey = RsKeyGenerator.Instance.NewKey(RsNetwork.Get.UserID, "Item_ClientKey"),
                IsEmpty = false,
            };

            return newItem;
        }

        private CDInventoryUniqItem GetCDInventoryUniqItem(UserDressroomItem dressRoomVO)
        {
            DBC_ItemData itemData = DBC_ItemData.GetData(dressRoomVO.itemId);
            if (itemData == null)
                return null;

            DBC_ItemType itemType = DBC_ItemType.GetData((int)itemData.ItemType);
            if (itemType == null)
                return null;

            CDInventoryUniqItem newItem = new CDInventoryUniqItem();
            newItem.SetByDB(dressRoomVO);
            newItem.Item_ClientKey = RsKeyGenerator.Instance.NewKey(RsNetwork.Get.UserID, "Item_ClientKey");
            newItem.IsEmpty = false;

            return newItem;
        }

        /// <summary>
        /// Filters InventorySlotInfoList into the shared display buffer and sorts it. Tab Max keeps
        /// every tab except cloth items; any other tab keeps only items of that tab. The same list
        /// instance is returned each time.
        /// </summary>
        public List<CDInventoryStackItem> SortByIndex(List<CDInventoryStackItem> InventorySlotInfoList, bool IsCheckFavorite = false, Type_InvenTapType tabType = Type_InvenTapType.Max, bool IsReverseSort = false)
        {
            // IsReverseSort flips the favourite, type, index and count keys, but not the
            // empty-slot key, so empty entries stay last either way.
            int sortDataValue = IsReverseSort ? - 1 : 1;

            if (DisPlayInventoryCollection == null)
            {
                DisPlayInventoryCollection = new List<CDInventoryStackItem>();
            }

            DisPlayInventoryCollection.Clear();

            for (int i = 0; i < InventorySlotInfoList.Count; ++i)
            {
                var item = InventorySlotInfoList[i];

                if(tabType == Type_InvenTapType.Max )
                {
                    // 모든 인벤토리의 경우 캐릭터 의상 제외( 캐릭터 인벤토리쪽에서만 표시 )
                    if (item.ItemData.ItemType != Ref_ItemType.CLOTHITEM)
                        DisPlayInventoryCollection.Add(item);
                }
                else if(tabType == item.ItemData.InvenTapType)
                {
                    DisPlayInventoryCollection.Add(item);
                }
            }

            DisPlayInventoryCollection.Sort((left, right) =>
            {
                // false orders before true, so non-empty entries come before empty ones.
                int orderBy = left.IsEmpty.CompareTo(right.IsEmpty);
                if(orderBy == 0 && IsCheckFavorite)
                {
                    bool isLeftFavorite = RsNetworkEtcData.Get.HasLoadedValue(eEtcDataType.FavoriteItem, left.ItemData.ItemId.ToString());
                    bool isRightFavorite = RsNetworkEtcData.Get.HasLoadedValue(eEtcDataType.FavoriteItem, right.ItemData.ItemId.ToString());

                    // With a favourite on the left only, CompareTo gives 1 and the -1 factor makes
                    // it -1, putting favourites first; IsReverseSort turns that back into 1 and
                    // puts them last.
                    orderBy = isLeftFavorite.CompareTo(isRightFavorite) * sortDataValue * -1;
                }
                if(orderBy == 0 && tabType != Type_InvenTapType.Max)
                {
                    if (left.ItemData.InvenTapType == tabType && right.ItemData.InvenTapType == tabType)
                    {
                        orderBy = 0;
                    }
                    else if (left.ItemData.InvenTapType == tabType)
                    {
                        orderBy = -1;
                    }
                    else if (right.ItemData.InvenTapType == tabType)
                    {
                        orderBy = 1;
                    }
                    else
                    {
                        orderBy = 0;
                    }
                }
                // Next come the item-type sort index, then the item's own sort index, both
                // ascending unless reversed.
                if (orderBy == 0)
                    orderBy = left.Item_TypeSortIndex.CompareTo(right.Item_TypeSortIndex) * sortDataValue;
                if (orderBy == 0)
                    orderBy = left.Item_SortIndex.CompareTo(right.Item_SortIndex) * sortDataValue;
                // The final key puts larger stacks first, e.g. a stack of 10 before a stack of 3
                // of the same item. List.Sort is not stable, so entries that tie on every key may
                // come out in any order.
                if (orderBy == 0)
                    orderBy = left.Item_Count.CompareTo(right.Item_Count) * sortDataValue * -1;
                return orderBy;
            });


            return DisPlayInventoryCollection;
        }

        /// <summary>
        /// Returns the live list, not a copy; changes made by the caller change the inventory
        /// itself.
        /// </summary>
        public List<CDInventoryUniqItem> UniqItems()
        {
            return UniqueItemList;
        }

        /// <summary>
        /// Assumes every unique entry has item data, because ItemGroupId is read without a null
        /// check.
        /// </summary>
        public List<CDInventoryUniqItem> GetUniqItemsbyItemGroupId(int ItemGroupId)
        {
            List<CDInventoryUniqItem> list = new List<CDInventoryUniqItem>();
            for (int i = 0; i < UniqueItemList.Count; ++i)
            {
                var item = UniqueItemList[i];
                if (item.ItemData.ItemGroupId == ItemGroupId)
                {
                    list.Add(item);
                }
            }

            return list;
        }

        /// <summary>
        /// Sorts UniqueItemList itself in place, so indices used with GetUniqItemByIndex change
        /// afterwards. Entries without item data sort last; items whose ReqBodyTypeArray contains
        /// Char_ID come first, then ascending SortIndex, with ItemId breaking ties.
        /// </summary>
        public List<CDInventoryUniqItem> SortByIndexUniqItems(int Char_ID)
        {
            UniqueItemList.Sort((left, right) =>
            {
                DBC_ItemData leftItem = DBC_ItemData.GetData(left.Item_ID);
                DBC_ItemData rightItem = DBC_ItemData.GetData(right.Item_ID);
                if (leftItem == null)
                    return 1;
                if (rightItem == null)
                    return -1;

                bool leftIsCharID = false;
                foreach (Ref_CharData id in leftItem.ReqBodyTypeArray)
                {
                    if (id == (Ref_CharData)Char_ID)
                    {
                        leftIsCharID = true;
                        break;
                    }
                }
                bool rightIsCharID = false;
                foreach (Ref_CharData id in rightItem.ReqBodyTypeArray)
                {
                    if (id == (Ref_CharData)Char_ID)
                    {
                        rightIsCharID = true;
                        break;
                    }
                }
                // When both or neither item fits the character, the tie goes to the table sort
                // index and then the item ID, so entries with the same item ID stay adjacent.
                if ((leftIsCharID && rightIsCharID) || (!leftIsCharID && !rightIsCharID))
                {
                    if (leftItem.SortIndex == rightItem.SortIndex)
                        return leftItem.ItemId.CompareTo(rightItem.ItemId);
                    return leftItem.SortIndex.CompareTo(rightItem.SortIndex);
                }
                else if (leftIsCharID && !rightIsCharID)
                    return -1;
                else if (!leftIsCharID && rightIsCharID)
                    return 1;
                else
                    return -1;
            });
            return UniqueItemList;
        }

        /// <summary>
        /// Linear scan; returns the first match, or null when the key is absent.
        /// </summary>
        public CDInventoryUniqItem GetUniqItemByUniqueKey(long Item_UniqueKey)
        {
            for (int i = 0; i < UniqueItemList.Count; ++i)
            {
                var item = UniqueItemList[i];
                if (item.Item_UniqueKey == Item_UniqueKey)
                    return item;
            }
            return null;
        }

        public CDInventoryUniqItem GetUniqItemByClientKey(long Item_ClientKey)
        {
            for (int i = 0; i < UniqueItemList.Count; ++i)
            {
                var item = UniqueItemList[i];
                if (item.Item_ClientKey == Item_ClientKey)
                    return item;
            }
            return null;
        }

        public List<CDInventoryUniqItem> GetUniqItemByItemID(int itemID)
        {
            List<CDInventoryUniqItem> resultList = new List<CDInventoryUniqItem>();
            for (int i = 0; i < UniqueItemList.Count; ++i)
            {
                var item = UniqueItemList[i];
                if (item.Item_ID == itemID)
                {
                    resultList.Add(item);
                }
            }

            return resultList;
        }

        /// <summary>
        /// Client keys are looked up among stacks first and unique items second, so a key present
        /// in both lists resolves to the stack.
        /// </summary>
        public CDInventoryItem GetItem(long Item_ClientKey)
        {
            var stackItem = GetStackItem(Item_ClientKey);
            if (stackItem != null)
                return stackItem;
            var uniqueItem = GetUniqItemByClientKey(Item_ClientKey);
            if (uniqueItem != null)
                return uniqueItem;
            return null;
        }

        public CDInventoryStackItem GetStackItem(long Item_ClientKey)
        {
            for (int i = 0; i < StackItemList.Count; ++i)
            {
                var item = StackItemList[i];
                if (Item_ClientKey == item.Item_ClientKey)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Returns the first stack of the ID in list order, which need not be the smallest or the
        /// fullest; GetStackItems returns all of them.
        /// </summary>
        public CDInventoryStackItem GetStackItem(int Item_ID)
        {
            for (int i = 0; i < StackItemList.Count; ++i)
            {
                var item = StackItemList[i];
                if (Item_ID == item.Item_ID)
                    return item;
            }
            return null;
        }

        public CDInventoryStackItem GetStackItemByIndex(int index)
        {
            if (0 <= index &&
                index < StackItemList.Count)
            {
                return StackItemList[index];
            }
            return null;
        }

        /// <summary>
        /// The result is sorted by ascending count, so index 0 is the smallest stack. AddStackItem
        /// tops up that stack and RemoveStackItem drains stacks from there.
        /// </summary>
        public List<CDInventoryStackItem> GetStackItems(int Item_ID)
        {
            List<CDInventoryStackItem> list = new List<CDInventoryStackItem>();
            for (int i = 0; i < StackItemList.Count; ++i)
            {
                var item = StackItemList[i];
                if (Item_ID == item.Item_ID)
                {
                    list.Add(item);
                }
            }

            list.Sort((left, right) =>
            {
                return left.Item_Count.CompareTo(right.Item_Count);
            });

            return list;
        }

        /// <summary>
        /// Client keys come from one key generator per entry, so this list is expected to hold at
        /// most one stack; it keeps the list shape of the ID overload.
        /// </summary>
        public List<CDInventoryStackItem> GetStackItems(long Item_ClientKey)
        {
            List<CDInventoryStackItem> list = new List<CDInventoryStackItem>();
            for (int i = 0; i < StackItemList.Count; ++i)
            {
                var item = StackItemList[i];
                if (Item_ClientKey == item.Item_ClientKey)
                {
                    list.Add(item);
                }
            }

            list.Sort((left, right) =>
            {
                return left.Item_Count.CompareTo(right.Item_Count);
            });

            return list;
        }

        /// <summary>
        /// Unknown IDs give 0. Unique items are counted as entries; stackable items are counted as
        /// the sum of their stacks.
        /// </summary>
        public int GetItemCount(int Item_ID)
        {
            DBC_ItemData itemData = DBC_ItemData.GetData(Item_ID, false);
            if (itemData != null)
            {
                if (itemData.IsUnique == true)
                {
                    return GetHaveUniqItemCount(Item_ID);
                }
                else
                {
                    return GetStackItemCount(Item_ID);
                }
            }

            return 0;
        }

        public int GetStackItemCount(int Item_ID)
        {
            int count = 0;
            List<CDInventoryStackItem> list = GetStackItems(Item_ID);
            for (int i = 0; i < list.Count; i++)
            {
                CDInventoryStackItem stackItem = list[i];
                count += stackItem.Item_Count;
            }
            return count;
        }

        public bool IsHaveUniqItem(int Item_ID)
        {
            for (int i = 0; i < UniqueItemList.Count; ++i)
            {
                var item = UniqueItemList[i];
                if (Item_ID == item.Item_ID)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns 0 when the item data row is missing, even if entries with that ID are in the
        /// list.
        /// </summary>
        public int GetHaveUniqItemCount(int Item_ID)
        {
            int count = 0;
            DBC_ItemData itemData = DBC_ItemData.GetData(Item_ID);
            if (itemData == null)
                return 0;
            for (int i = 0; i < UniqueItemList.Count; i++)
            {
                CDInventoryUniqItem dressItem = UniqueItemList[i];
                if (Item_ID == dressItem.Item_ID)
                {
                    count++;
                }
            }
            return count;
        }

        public List<CDInventoryStackItem> GetStackItemList()
        {
            return StackItemList;
        }
        public List<CDInventoryUniqItem> GetUniqItemList()
        {
            return UniqueItemList;
        }

        /// <summary>
        /// Builds a new dictionary keyed by client key; if two entries share a key, the later one
        /// in list order wins.
        /// </summary>
        public Dictionary<long, CDInventoryUniqItem> GetUniqItemClientKeyDic()
        {
            Dictionary<long, CDInventoryUniqItem> uniqClientItemDic = new Dictionary<long, CDInventoryUniqItem>();
            foreach (var dressItem in UniqueItemList)
            {
                uniqClientItemDic[dressItem.Item_ClientKey] = dressItem;
            }
            return uniqClientItemDic;
        }

        /// <summary>
        /// Indexes the live list, whose order changes after SortByIndexUniqItems; out-of-range
        /// indices give null.
        /// </summary>
        public CDInventoryUniqItem GetUniqItemByIndex(int index)
        {
            if (0 <= index &&
                index < UniqueItemList.Count)
            {
                return UniqueItemList[index];
            }
            return null;
        }

        /// <summary>
        /// Applies item removals and then recounts both slot figures. Stack entries map an item ID
        /// to a count to remove; unique entries map a unique key to the item ID it must match.
        /// </summary>
        public void UpdateRemoveItems(Dictionary<int, int> RemoveItemDict, Dictionary<long, int> RemoveUniqItemDict, System.Collections.Generic.Dictionary<RsDBChar.eEquip, CDEquipItem> EquipItems)
        {
            RemoveStackItems(RemoveItemDict);
            RemoveUniqItems(RemoveUniqItemDict);

            SetSlotCountInfo(StackItemList, InventorySlotExpandID);
            SetUniqueSlotCountInfo(UniqueItemList, DressRoomExpandDataID, EquipItems);
        }

        /// <summary>
        /// A null dictionary returns before the recount, so slot info is left as it was.
        /// </summary>
        public void UpateRemoveStackItems(Dictionary<int, int> RemoveItemDict)
        {
            if (RemoveItemDict == null)
                return;

            RemoveStackItems(RemoveItemDict);

            SetSlotCountInfo(StackItemList, InventorySlotExpandID);
        }

        public void UpateRemoveUniqueItems(List<long> uniqueKeys, System.Collections.Generic.Dictionary<RsDBChar.eEquip, CDEquipItem> EquipItems)
        {
            if (uniqueKeys == null)
                return;

            for(int i = 0; i < uniqueKeys.Count; ++i)
            {
                long itemUniqueKey = uniqueKeys[i];
                RemoveUniqItemByUniqueKey(itemUniqueKey);
            }

            SetUniqueSlotCountInfo(UniqueItemList, DressRoomExpandDataID, EquipItems);
        }

        /// <summary>
        /// Each AddStackItem call recomputes slot info on its own, so the counts are current after
        /// every item.
        /// </summary>
        public void AddStackItems(Dictionary<int, int> addItemCountDict)
        {
            foreach(var pair in addItemCountDict)
            {
                AddStackItem(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Adds addStack items of an ID, topping up the smallest stack first. Example with max 10,
        /// stacks [4, 10] and 9 to add: the 4 takes 6 to reach 10, and the leftover 3 becomes a new
        /// stack.
        /// </summary>
        public void AddStackItem(int itemID, int addStack)
        {
            List<CDInventoryStackItem> stackList = GetStackItems(itemID);
            DBC_ItemData itemData = DBC_ItemData.GetData(itemID);
            if (itemData == null)
                return;
            int nMaxStack = RsUtil.GetItemMaxStack(itemData);
            // Since the list is sorted by ascending count, a full smallest stack means every stack
            // is full, so the whole amount goes into new stacks.
            if ((stackList.Count == 0) || ((itemData != null) && (stackList[0].Item_Count == nMaxStack)))
            {
                AddCDInventoryItem(itemID, addStack, eItemState.None);
            }
            else
            {
                int nAddStack = ((addStack + stackList[0].Item_Count) > nMaxStack) ? (nMaxStack - stackList[0].Item_Count) : addStack;
                stackList[0].Item_Count += nAddStack;
                if (nAddStack != addStack)
                {
                    AddCDInventoryItem(itemID, addStack - nAddStack, eItemState.None);
                }
            }
            SetSlotCountInfo(StackItemList, InventorySlotExpandID);
            CheckCollectionStatus(itemID);
        }

        /// <summary>
        /// Returns how many new stack entries, i.e. slots, AddStackItem would create, without
        /// changing anything. With the example above (max 10, [4, 10], add 9) it returns 1; adding
        /// 5 to [4] returns 0 because the existing stack absorbs it.
        /// </summary>
        public int GetCurrentCountAfterAddItem(int itemID, int addStack)
        {
            int resultCnt = 0;
            List<CDInventoryStackItem> stackList = GetStackItems(itemID);
            DBC_ItemData itemData = DBC_ItemData.GetData(itemID);
            if (itemData != null)
            {
                int nMaxStack = RsUtil.GetItemMaxStack(itemData);
                if ((stackList.Count == 0) || ((itemData != null) && (stackList[0].Item_Count == nMaxStack)))
                {
                    resultCnt = addStack / nMaxStack;
                    if ((addStack % nMaxStack) > 0)
                    {
                        resultCnt++;
                    }
                }
                else
                {
                    int nAddStack = ((addStack + stackList[0].Item_Count) > nMaxStack) ? (nMaxStack - stackList[0].Item_Count) : addStack;

                    if (nAddStack != addStack)
                    {
                        resultCnt = ((addStack - nAddStack) / nMaxStack);

                        if (((addStack - nAddStack) % nMaxStack) > 0)
                        {
                            resultCnt++;
                        }
                    }
                }
            }

            // An unknown item ID leaves the result at 0.
            return Math.Max(resultCnt, 0);
        }

        /// <summary>
        /// Refuses to add a second entry with the same unique key and returns false in that case.
        /// </summary>
        protected bool AddUniqItem(long Item_UniqueKey, int ItemID)
        {
            CDInventoryUniqItem inventoryItem = GetUniqItemByUniqueKey(Item_UniqueKey);
            if (inventoryItem != null)
                return false;

            AddCDInventoryUniqItem(Item_UniqueKey, ItemID);

            return true;
        }

        private void RemoveStackItems(Dictionary<int, int> RemoveItemDict)
        {
            if (RemoveItemDict == null)
                return;

            foreach(var pair in RemoveItemDict)
            {
                RemoveStackItem(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Drains stacks from smallest to largest. Example: stacks [2, 5, 10] and 6 to remove; the
        /// 2 is removed, leaving 4, and the 5 drops to 1, giving [1, 10]. Requests larger than the
        /// total remove every stack, and the excess is ignored.
        /// </summary>
        protected void RemoveStackItem(int itemID, int removeStack)
        {
            List<CDInventoryStackItem> stackList = GetStackItems(itemID);
            List<CDInventoryStackItem> removeList = new List<CDInventoryStackItem>();
            int remainedSource = removeStack;
            for (int i = 0; i < stackList.Count; ++i)
            {
                var stackItem = stackList[i];
                if (stackItem.Item_Count <= remainedSource)
                {
                    remainedSource -= stackItem.Item_Count;
                    removeList.Add(stackItem);
                }
                else
                {
                    stackItem.Item_Count -= remainedSource;
                    break;
                }
            }
            // Removals are collected first and applied after the loop, so the loop never walks a
            // list it is changing.
            for (int i = 0; i < removeList.Count; ++i)
            {
                var removeItem = removeList[i];
                StackItemList.Remove(removeItem);
            }
        }

        /// <summary>
        /// Removes every stack of the ID whatever its count; slot info is not recomputed here.
        /// </summary>
        protected void RemoveStackItemByItemID(int itemID)
        {
            List<CDInventoryStackItem> stackList = GetStackItems(itemID);
            for (int i = 0; i < stackList.Count; ++i)
            {
                var stackItem = stackList[i];
                StackItemList.Remove(stackItem);
            }
        }

        /// <summary>
        /// The dictionary value is an item ID, not a count: an entry is removed only when the key
        /// exists and its item ID matches.
        /// </summary>
        private void RemoveUniqItems(Dictionary<long, int> RemoveUniqItemDict)
        {
            if (RemoveUniqItemDict == null)
                return;

            foreach (var pair in RemoveUniqItemDict)
            {
                CDInventoryUniqItem removeItem = GetUniqItemByUniqueKey(pair.Key);
                if (removeItem != null && removeItem.Item_ID == pair.Value)
                {
                    UniqueItemList.Remove(removeItem);
                }
            }
        }

        protected bool RemoveUniqItemByUniqueKey(long itemUniquekey)
        {
            CDInventoryUniqItem removeItem = GetUniqItemByUniqueKey(itemUniquekey);
            if (removeItem != null)
            {
                return UniqueItemList.Remove(removeItem);
            }

            return false;
        }

        protected bool RemoveUniqItemByUniqueKey(long itemUniquekey, int itemID)
        {
            CDInventoryUniqItem removeItem = GetUniqItemByUniqueKey(itemUniquekey);
            if (removeItem != null && removeItem.Item_ID == itemID)
            {
                return UniqueItemList.Remove(removeItem);
            }
            return false;
        }

        /// <summary>
        /// Used stack items are consumed by count; used unique items stay in the list and only gain
        /// the IsUseItem state bit, so they still count toward dressroom slots if they meet its
        /// other conditions.
        /// </summary>
        public void UpdateUseItems(Dictionary<int, int> UseItemDict, Dictionary<long, int> UseUniqItemDict, System.Collections.Generic.Dictionary<RsDBChar.eEquip, CDEquipItem> EquipItems)
        {
            if (UseItemDict != null)
            {
                RemoveStackItems(UseItemDict);
            }
            if (UseUniqItemDict != null)
            {
                foreach (var pair in UseUniqItemDict)
                {
                    CDInventoryUniqItem useItem = GetUniqItemByUniqueKey(pair.Key);
                    if (useItem != null)
                    {
                        useItem.ItemState |= eItemState.IsUseItem;
                    }
                }
            }

            SetSlotCountInfo(StackItemList, InventorySlotExpandID);
            SetUniqueSlotCountInfo(UniqueItemList, DressRoomExpandDataID, EquipItems);
        }


        /// <summary>
        /// Recomputes stack slot usage: each entry whose item data has UseSlot takes one slot.
        /// Capacity comes from the expand row for slotExpandID; without a row, capacity equals
        /// current use, so no slots remain.
        /// </summary>
        public void SetSlotCountInfo(List<CDInventoryStackItem> CurrentStackItemList, int slotExpandID)
        {
            int nCurrentSlotCount = 0;

            if (CurrentStackItemList != null)
            {
                for (int i = 0; i < CurrentStackItemList.Count; ++i)
                {
                    var item = CurrentStackItemList[i];
                    if (item.ItemData.UseSlot)
                    {
                        ++nCurrentSlotCount;
                    }
                }
            }

            // Writing the ID also refreshes IsInventorySlotExpand through its setter, even when
            // the value is unchanged.
            InventorySlotExpandID = slotExpandID;

            // Values are written only when they change, so the HUD gauge is pushed only on real
            // changes.
            if (CurrentInventorySlotCount != nCurrentSlotCount)
            {
                CurrentInventorySlotCount = nCurrentSlotCount;
            }

            var expandData = DBC_InventoryExpandData.GetData(slotExpandID);
            if (expandData != null)
            {
                if (InventorySlotCount != expandData.MaxCnt)
                {
                    InventorySlotCount = expandData.MaxCnt;
                }
            }
            else if (InventorySlotCount != nCurrentSlotCount)
            {
                InventorySlotCount = nCurrentSlotCount;
            }

            // Clamped at zero, so an inventory over capacity reports 0 free slots.
            RemainInventorySlotCount = InventorySlotCount - CurrentInventorySlotCount;

            if (RemainInventorySlotCount < 0)
                RemainInventorySlotCount = 0;


            // The fill ratio, e.g. 96 used of 100 gives 0.96.
            InventoryProgressValue = (float)(CurrentInventorySlotCount / (float)InventorySlotCount);

            // More than five free slots counts as enough. Example: capacity 100 with 96 used
            // leaves 4, which is LackInventory; 94 used leaves 6, which is EnoughInventory.
            EnoughtInventoryType = (RemainInventorySlotCount > 5) ? Type_EnoughInventory.EnoughInventory : Type_EnoughInventory.LackInventory;
        }                


        public void UpdateSlotCountInfo()
        {
            SetSlotCountInfo(StackItemList, InventorySlotExpandID);
        }

        /// <summary>
        /// Counts dressroom slots: only entries with item data, UseSlot, and AvatarId 0 count, so
        /// items assigned to an avatar free their slot. The count is stored before the expand ID,
        /// so the full flag computed in the ID's setter uses the new count.
        /// </summary>
        public void SetUniqueSlotCountInfo(List<CDInventoryUniqItem> CurrentUniqItemList, int ExpandDataID, System.Collections.Generic.Dictionary<RsDBChar.eEquip, CDEquipItem> EquipItems = null)
        {
            int nCurrentSlotCount = 0;
            if (CurrentUniqItemList != null)
            {
                for (int i = 0; i < CurrentUniqItemList.Count; ++i)
                {
                    var item = CurrentUniqItemList[i];
                    if (item.ItemData != null && item.ItemData.UseSlot && item.AvatarId == 0)
                    {
                        ++nCurrentSlotCount;
                    }
                }
            }
            CurrentUniqueSlotCount = nCurrentSlotCount;

            DressRoomExpandDataID = ExpandDataID;

            // MaxUniqueSlotCount has just been refreshed by the DressRoomExpandDataID setter, so
            // this difference uses the current capacity.
            RemainUniqueSlotCount = MaxUniqueSlotCount - CurrentUniqueSlotCount;
        }
        /// <summary>
        /// Returns the first stack of the ID in list order that still has room below the max, or
        /// null when all are full or the item data is missing.
        /// </summary>
        public CDInventoryStackItem GetAddEnableStackItem(int Item_ID)
        {
            DBC_ItemData itemData = DBC_ItemData.GetData(Item_ID);
            if (itemData == null)
                return null;

            int nMaxStack = RsUtil.GetItemMaxStack(itemData);

            for (int i = 0; i < StackItemList.Count; ++i)
            {
                var tmpItem = StackItemList[i];

                if (Item_ID == tmpItem.Item_ID && nMaxStack > tmpItem.Item_Count)
                {
                    return tmpItem;
                }
            }
            return null;
        }

        public void CheckCollectionStatus(int itemId)
        {
            // Collection checks run only when the object manager exists and is not in edit mode;
            // otherwise the call does nothing.
            if(ObjectManager.instance != null && false == ObjectManager.instance.isEditMode)
            {
                RsGlobalUserMgr.Get.MyData.CheckCollectionStatus(itemId);
            }
        }

        /// <summary>
        /// Changes only the avatar assignment; the dressroom slot count, which excludes assigned
        /// items, stays as it was until UpdateUniqueSlotCountInfo or another recount runs.
        /// </summary>
        public void SetUniqItemAvatarId(long itemUniqueKey, int avatarId)
        {
            var uniqItem = GetUniqItemByUniqueKey(itemUniqueKey);
            if(uniqItem != null)
            {
                uniqItem.AvatarId = avatarId;
            }
        }
    }
}
