/*
 * Holds one user's inventory as two dictionaries: stack items keyed by item ID, each entry
 * carrying a stack count, and unique items keyed by a 64-bit unique key. Slot limits come from
 * expand-table rows. Adding goes through AddItemToInventory, which first lets AddMoneyByItemID
 * turn currency and experience items into profile, level or GF changes, then makes one entry per
 * unit for unique items and merges stack items into the existing entry. The capacity-checked
 * overload asks IsAddItemToInventory and mails what does not fit when the user has a PostBox.
 * Every mutation also appends itself to ModifiedInfo while that object is set, so changes made
 * during that time can be read back from it.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using ZenteDex.GameData;
using System.Linq;

namespace ZenteDex.Network
{
    [Version(1)]
    public class RsDBInventory : RsDBVersion, System.ICloneable
    {
        /// <summary>
        /// Not serialized. When non-null, each add, remove and stack change in this class appends
        /// to its lists; when null the changes still happen but are not recorded. A clone made by
        /// Clone shares this same instance.
        /// </summary>
        [System.NonSerialized]
        public RsPacketInventoryModifiedInfo ModifiedInfo = null;

        SafeInt m_InventorySlotExpandID = new SafeInt();
        public int InventorySlotExpandID
        {
            get { return m_InventorySlotExpandID.Get(); }
            set
            {
                m_InventorySlotExpandID.Set(value);

                ZenteDex.GameData.DBC_InventoryExpandData invenData
                    = ZenteDex.GameData.DBC_InventoryExpandData.GetData(value, false);

                // With no matching row the slot count keeps its previous value, unlike
                // DressRoomExpandDataID, which falls back to zero.
                if (invenData != null)
                {
                    InventorySlotCount = invenData.MaxCnt;
                }
            }
        }

        SafeInt m_InventorySlotCount = new SafeInt();
        /// <summary>
        /// Number of slots stack items may occupy; IsAddItemToInventory compares it against
        /// GetStackItemTotalSlotCount. It can only be set from this class or a subclass, here
        /// through InventorySlotExpandID and InitByServer.
        /// </summary>
        public int InventorySlotCount
        {
            get { return m_InventorySlotCount.Get(); }
            protected set { m_InventorySlotCount.Set(value); }
        }

        SafeInt m_DressRoomSlotCount = new SafeInt();
        /// <summary>
        /// Capacity for unequipped unique items, as checked in IsAddItemToInventory; it is set
        /// through DressRoomExpandDataID.
        /// </summary>
        public int DressRoomSlotCount
        {
            get { return m_DressRoomSlotCount.Get(); }
            protected set { m_DressRoomSlotCount.Set(value); }
        }

        SafeInt m_DressRoomExpandDataID = new SafeInt();
        public int DressRoomExpandDataID
        {
            get { return m_DressRoomExpandDataID.Get(); }
            set
            {
                m_DressRoomExpandDataID.Set(value);
                ZenteDex.GameData.DBC_DressroomExpandData data
                           = ZenteDex.GameData.DBC_DressroomExpandData.GetData(value, false);

                if (data != null)
                {
                    DressRoomSlotCount = data.MaxCnt;
                }
                else
                {
                    // An ID with no DBC_DressroomExpandData row leaves a capacity of zero rather
                    // than the previous value.
                    DressRoomSlotCount = 0;
                }
            }
        }

        public object Clone()
        {
            // MemberwiseClone copies field references, so both dictionaries are reassigned from
            // RsNetFunction.DeepCopyDictionary instead of being shared with the original.
            // ModifiedInfo is not reassigned and stays shared.
            RsDBInventory clone
                = (RsDBInventory)this.MemberwiseClone();

            clone.m_InventoryItemDict = RsNetFunction.DeepCopyDictionary(m_InventoryItemDict, null);
            clone.m_InventoryBuffItemDict = RsNetFunction.DeepCopyDictionary(m_InventoryBuffItemDict, null);

            return clone;
        }

        /// <summary>
        /// Stack items are keyed by item ID, so one entry per ID holds the whole count, however
        /// many slots that count spans.
        /// </summary>
        public Dictionary<int, RsDBItem> m_InventoryItemDict = new Dictionary<int, RsDBItem>();
        /// <summary>
        /// Unique items are keyed by Item_UniqueKey, and several entries may share one item ID.
        /// Counting them by ID therefore needs a full scan, as in RemoveUniqItem(int, int) and
        /// IsEnoughItemCount.
        /// </summary>
        public Dictionary<long, RsDBUniqItem> m_InventoryBuffItemDict = new Dictionary<long, RsDBUniqItem>();
        public Dictionary<int, RsDBItem> InventoryItemDict
        {
            get { return m_InventoryItemDict; }
        }

        public Dictionary<long, RsDBUniqItem> InventoryUniqItemDict
        {
            get { return m_InventoryBuffItemDict; }
        }

        /// <summary>
        /// 최초 서버에 유저 정보 요청했을때만 호출됨.
        /// </summary>
        /// <param name="userid"></param>
        public void InitByServer(string userid, RsDBUser dbUser)
        {
            // Clearing first makes a repeated call rebuild the inventory from the preset table
            // rather than add on top of what is already there.
            m_InventoryItemDict.Clear();
            m_InventoryBuffItemDict.Clear();

            var invenExpandList = ZenteDex.GameData.DBC_InventoryExpandData.GetAll();
            // Takes the first expand row, in table order, whose BuyPriceType is DEFAULT. A missing
            // list or no such row leaves the slot count unchanged.
            if (invenExpandList != null)
            {
                for (int i = 0; i < invenExpandList.Count; i++)
                {
                    ZenteDex.GameData.DBC_InventoryExpandData data = invenExpandList[i];
                    if (data.BuyPriceType == ZenteDex.GameData.Ref_PriceType.DEFAULT)
                    {
                        this.InventorySlotExpandID = data.InvenId;
                        this.InventorySlotCount = data.MaxCnt;

                        break;
                    }
                }
            }

            // The dressroom capacity follows the same rule: first DEFAULT-priced row, otherwise
            // the current ID and count stay as they are.
            var dressroomExpandList = ZenteDex.GameData.DBC_DressroomExpandData.GetAll();
            if (dressroomExpandList != null)
            {
                for (int i = 0; i < dressroomExpandList.Count; i++)
                {
                    ZenteDex.GameData.DBC_DressroomExpandData data = dressroomExpandList[i];
                    if (data.BuyPriceType == ZenteDex.GameData.Ref_PriceType.DEFAULT)
                    {
                        this.DressRoomExpandDataID = data.DressroomId;
                        this.DressRoomSlotCount = data.MaxCnt;

                        break;
                    }
                }
            }

            var presetData = ZenteDex.GameData.DBC_InvenPreset.GetAll();
            for (int i = 0; i < presetData.Count; ++i)
            {
                var preset = presetData[i];
                var itemData = ZenteDex.GameData.DBC_ItemData.GetData(preset.ItemId, true);

                if (itemData != null)
                {
                    // Clothing presets apply only where CharId matches the user's character. Each
                    // of the ItemValue units becomes its own unique item with a fresh key, added
                    // straight to the dictionary without a capacity check, and equipped when
                    // IsEquip is set. For example, ItemValue 2 with IsEquip gives two keys, both
                    // equipped.
                    if (itemData.ItemType == ZenteDex.GameData.Ref_ItemType.CLOTHITEM)
                    {
                        if (dbUser.Char.Char_ID == preset.CharId)
                        {
                            for (int j = 0; j < preset.ItemValue; ++j)
                            {
                                var dbUniqItem = new RsDBUniqItem(RsKeyGenerator.Instance.NewKey(userid, "DBC_InvenPreset"), preset.ItemId);
                                AddUniqItem(dbUniqItem);

                                if (preset.IsEquip)
                                {
                                    dbUser.Char.AddEquipItem(dbUniqItem);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Other presets use the overload without a capacity check. Currency-type
                        // presets go to the profile, and the rest are stored regardless of
                        // InventorySlotCount.
                        AddItemToInventory(userid, "DBC_InvenPreset", preset.ItemId, preset.ItemValue, ref dbUser, null);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the stored entry itself, so a caller that changes ItemStackCount changes the
        /// inventory directly; returns null when the ID is absent.
        /// </summary>
        public RsDBItem FindItem(int ItemID)
        {
            if (InventoryItemDict.ContainsKey(ItemID))
            {
                return InventoryItemDict[ItemID];
            }

            return null;
        }

        public RsDBUniqItem FindUniqItem(long ItemUniqueKey)
        {
            if (InventoryUniqItemDict.ContainsKey(ItemUniqueKey))
            {
                return InventoryUniqItemDict[ItemUniqueKey];
            }

            return null;
        }

        /// <summary>
        /// Stack 아이템 감소와 유니크 아이템 제거 처리
        /// </summary>
        /// <param name="ItemID"></param>
        /// <param name="Count"></param>
        /// <returns></returns>
        public bool SubtractItem(int ItemID, int Count = 1)
        {
            // Unique items are removed as whole entries, Count of them, through
            // RemoveUniqItem(int, int).
            if (IsUniqueItem(ItemID))
            {
                return RemoveUniqItem(ItemID, Count);
            }

            //이하 Stack 아이템 처리
            RsDBItem item = FindItem(ItemID);

            if (item != null)
            {
                // Succeeds only when the stack holds at least Count; otherwise nothing changes and
                // false is returned. Example: with a stack of 5, Count 5 removes the entry and
                // logs its ID in RemoveItemList, while Count 3 leaves 2 and logs the change from 5
                // to 2.
                if (item.ItemStackCount >= Count)
                {
                    if (item.ItemStackCount == Count)
                    {
                        InventoryItemDict.Remove(ItemID);
                        if (ModifiedInfo != null)
                            ModifiedInfo.RemoveItemList.Add(ItemID);
                    }
                    else
                    {
                        // Logged before the subtraction so the old count is still available to
                        // AddUpdateStackList.
                        if (ModifiedInfo != null)
                            ModifiedInfo.AddUpdateStackList(item.Item_ID, item.ItemStackCount, item.ItemStackCount - Count);

                        item.ItemStackCount -= Count;
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// UUID로 기물을 인벤에서 제거.
        /// </summary>
        /// <param name="ItemUniqueKey"></param>
        public bool RemoveUniqItem(long ItemUniqueKey)
        {
            RsDBUniqItem item = FindUniqItem(ItemUniqueKey);

            if (item != null)
            {
                if (InventoryUniqItemDict.Remove(ItemUniqueKey))
                {
                    if (ModifiedInfo != null)
                        ModifiedInfo.RemoveUniqItemList.Add(ItemUniqueKey);

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 입력한 ItemID 기물을 입력한 Count의 수 만큼 인벤에서 제거. 찾지 못하면 false
        /// </summary>
        public bool RemoveUniqItem(int ItemID, int Count)
        {
            // Keys are gathered first and removed after the loop, because removing from a
            // Dictionary while enumerating it invalidates the enumerator.
            List<long> UUIDList = new List<long>();

            var itor = InventoryUniqItemDict.GetEnumerator();
            while (itor.MoveNext())
            {
                RsDBUniqItem itemData = itor.Current.Value;

                if (itemData.Item_ID == ItemID)
                {
                    UUIDList.Add(itor.Current.Key);
                }
            }

            // All or nothing: with fewer matching entries than Count, nothing is removed. Which
            // entries go follows the dictionary's enumeration order; with three matches and Count
            // 2, the first two keys found are removed.
            if (UUIDList.Count < Count)
                return false;

            for (int i = 0; i < Count; ++i)
            {
                RemoveUniqItem(UUIDList[i]);
            }

            return true;
        }

        /// <summary>
        /// Stack 아이템을 팔아서 돈을 지급 받는다. 
        /// </summary>
        public bool SellStackItem(int ItemID, int Count, ref RsDBProfile profile)
        {
            // Rejected here because SubtractItem accepts any Count the stack covers, and a
            // negative Count would raise the stack.
            if (Count <= 0)
                return false;

            if (SubtractItem(ItemID, Count))
            {
                var itemData = ZenteDex.GameData.DBC_ItemData.GetData(ItemID, true);
                if (itemData != null)
                {
                    // Pays SellPriceValue times Count in the SellPriceType currency, only after
                    // the items were removed. Example: 4 items priced 25 pay 100.
                    if (RsNetFunction.AddMoney(profile, itemData.SellPriceType, itemData.SellPriceValue * Count) == false)
                    {
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 기물 팔기
        /// </summary>
        public bool SellUniqItem(long ItemUniqueKey, ref RsDBProfile profile)
        {
            // A unique item sells singly for one SellPriceValue in its SellPriceType currency,
            // looked up from its Item_ID after the entry is removed.
            RsDBUniqItem item = FindUniqItem(ItemUniqueKey);

            if (item != null)
            {
                if (InventoryUniqItemDict.Remove(ItemUniqueKey))
                {
                    var itemData
                        = ZenteDex.GameData.DBC_ItemData.GetData(item.Item_ID, true);

                    if (itemData != null)
                    {
                        if (RsNetFunction.AddMoney(profile, itemData.SellPriceType, itemData.SellPriceValue) == false)
                        {
                        }
                    }

                    if (ModifiedInfo != null)
                        ModifiedInfo.RemoveUniqItemList.Add(ItemUniqueKey);

                    return true;
                }
            }


            return false;
        }

        /// <summary>
        /// 기물 넣어줌
        /// </summary>
        public RsDBUniqItem AddUniqItem(RsDBUniqItem Item)
        {
            // A duplicate key leaves the existing entry untouched and returns null, so callers can
            // tell the item was not stored.
            if (InventoryUniqItemDict.ContainsKey(Item.Item_UniqueKey))
            {
                return null;
            }
            else
            {
                InventoryUniqItemDict.Add(Item.Item_UniqueKey, Item);

                if (ModifiedInfo != null)
                    ModifiedInfo.AddUniqItemList.Add(Item);

                return Item;
            }
        }

        /// <summary>
        /// Stack 아이템 넣어줌
        /// </summary>
        public RsDBItem AddItem(RsDBItem Item, ref RsDBUser dbUser, ResLevelUpInfo levelUpInfo)
        {
            // Currency and experience items are applied to the user and never stored; null is
            // returned in that case.
            if (AddMoneyByItemID(Item.Item_ID, Item.ItemStackCount, ref dbUser, levelUpInfo))
                return null;

            // When a stack already exists, the passed Item only supplies its count and is not
            // stored; the existing entry is returned instead.
            RsDBItem dbitem = FindItem(Item.Item_ID);
            if (dbitem != null)
            {
                if (ModifiedInfo != null)
                    ModifiedInfo.AddUpdateStackList(dbitem.Item_ID, dbitem.ItemStackCount, dbitem.ItemStackCount + Item.ItemStackCount);

                dbitem.ItemStackCount += Item.ItemStackCount;

                return dbitem;
            }
            else
            {
                // Otherwise the passed object itself becomes the inventory entry. ModifiedInfo
                // receives a separate RsDBItem, so later changes to the stored entry's count do
                // not alter the recorded addition.
                InventoryItemDict.Add(Item.Item_ID, Item);

                if (ModifiedInfo != null)
                {
                    RsDBItem newitem = new RsDBItem(Item.Item_ID, Item.ItemStackCount);
                    this.ModifiedInfo.AddItemList.Add(newitem);
                }

                return Item;
            }
        }

        /// <summary>
        /// 인벤토리에 추가하면 안되는 아이템 걸러내고 인벤토리에 넣어줌.
        /// </summary>
        public void AddItemByFieldObject(string userid, RsDBFieldObject dbfieldObject, bool ignoreMaxCheck, ref RsDBUser dbUser)
        {
            // Field-object pickups use the capacity-checked overload with a count of one. Unless
            // ignoreMaxCheck is set, they are mailed when the inventory is full and a PostBox
            // exists.
            AddItemToInventory(userid, "AddItemByFieldObject", dbfieldObject.Item_ID, 1, ignoreMaxCheck, ref dbUser, null);
        }

        /// <summary>
        /// 조각 획득했을 때 아이템 지급해주는 부분
        /// </summary>
        public void AddItemBySkinItem(string userid, RsDBSkinItem skinItem, bool ignoreMaxCheck, ref RsDBUser dbUser)
        {
            // No colors are passed, so a unique result takes SkinColorAId and SkinColorBId from
            // the item table.
            AddItemToInventory(userid, "AddItemBySkinItem", skinItem.Item_ID, 1, ignoreMaxCheck, ref dbUser, null);
        }

        /// <summary>
        /// 머니 지급 또는 경험치 지급 등.
        /// </summary>
        public bool AddMoneyByItemID(int itemID, int Count, ref RsDBUser dbUser, ResLevelUpInfo levelUpInfo)
        {
            ZenteDex.GameData.DBC_ItemData itemData
                = ZenteDex.GameData.DBC_ItemData.GetData(itemID, true);

            if (itemData != null)
            {
                // A true result means the item was consumed as currency or experience, and callers
                // then skip storing it. MONEYITEM multiplies each table value by Count, while the
                // GET types add Count itself. Example: MONEYITEM with GetGoldValue 100 and Count 3
                // adds 300 gold, whereas GETGOLDITEM with Count 3 adds 3 gold.
                switch (itemData.ItemType)
                {
                    case ZenteDex.GameData.Ref_ItemType.MONEYITEM:
                        {
                            dbUser.Profile.AddGold(itemData.GetGoldValue * Count);
                            dbUser.Profile.AddCash(itemData.GetPayCashValue * Count);
                            dbUser.Profile.AddCashfree(itemData.GetFreeCashValue * Count);
                            dbUser.Profile.AddHeart(itemData.GetHeartValue * Count);
                        }
                        break;
                    case ZenteDex.GameData.Ref_ItemType.GETGOLDITEM:
                        {
                            dbUser.Profile.AddGold(Count);
                        }
                        break;
                    case ZenteDex.GameData.Ref_ItemType.GETCASHITEM: //p시리즈
                        {
                            dbUser.Profile.AddCashfree(Count);
                        }
                        break;
                    case ZenteDex.GameData.Ref_ItemType.GETHEARTITEM:
                        {
                            dbUser.Profile.AddHeart(Count);
                        }
                        break;
                    case ZenteDex.GameData.Ref_ItemType.GETEXPITEM:
                        {
                            dbUser.LevelInfo.AddUserExp(Count, ref dbUser.Home, levelUpInfo);
                        }
                        break;
                    case ZenteDex.GameData.Ref_ItemType.GETGFITEM:
                        {
                            dbUser.GFInfo.AddGFExp(itemData.GFTargetNpcId, Count);
                        }
                        break;
                    default:
                        // Any other item type returns false so the caller stores it as a real
                        // item.
                        return false;
                }

                return true;
            }

            return true;
        }

        /// <summary>
        /// 아이템 관리대장 및 아이템 지급 기록대장 시스템의 추가 대상 메서드.
        /// Count가 1 이상이면 Stack 아이템만 추가시키고 Count가 1이면 Unique 아이템만 추가시키는 것이 아님.
        /// </summary>
        public void AddItemToInventory(string userid, string comment, int ItemID, int Count, ref RsDBUser dbUser, ResLevelUpInfo levelUpInfo)
        {
            // This overload never checks capacity, so everything that is not currency or
            // experience is stored.
            if (AddMoneyByItemID(ItemID, Count, ref dbUser, levelUpInfo))
                return;

            if (IsUniqueItem(ItemID))
            {
                //Stack형 Count가 Unique형에도 영향을 줄 수 있으므로 for문을 추가
                for (int i = 0; i < Count; ++i)
                {
                    // Each unit gets a separate key, so Count 3 yields three dictionary entries
                    // sharing one Item_ID.
                    var uniqItem = new RsDBUniqItem(RsKeyGenerator.Instance.NewKey(userid, comment), ItemID);
                    AddUniqItem(uniqItem);
                }
            }
            else
            {
                RsDBItem dbItem = FindItem(ItemID);
                if (dbItem != null)
                {
                    // The old and new counts are logged before the increment, matching how
                    // SubtractItem records changes.
                    if (ModifiedInfo != null)
                        ModifiedInfo.AddUpdateStackList(dbItem.Item_ID, dbItem.ItemStackCount, dbItem.ItemStackCount + Count);

                    dbItem.ItemStackCount += Count;
                }
                else
                {
                    var item = new RsDBItem(ItemID, Count);
                    // AddItem repeats the currency check, which has already returned false above,
                    // and then inserts the new stack.
                    AddItem(item, ref dbUser, levelUpInfo);
                }
            }
        }


        public void AddItemToInventory(string userid, string comment, int ItemID, int Count, bool ignoreMaxCheck, ref RsDBUser dbUser, ResLevelUpInfo levelUpInfo, int SkinColorIdA = 0, int SkinColorIdB = 0)
        {
            if (AddMoneyByItemID(ItemID, Count, ref dbUser, levelUpInfo))
                return;

            if (IsUniqueItem(ItemID))
            {
                //Stack형 Count가 Unique형에도 영향을 줄 수 있으므로 for문을 추가
                for (int i = 0; i < Count; ++i)
                {
                    var uniqItem = new RsDBUniqItem(RsKeyGenerator.Instance.NewKey(userid, comment), ItemID, SkinColorIdA, SkinColorIdB);
                    // Capacity is checked per unit, so a partial grant is possible. With room for
                    // one more unique item and Count 3, one item is stored and two are mailed
                    // through Mailbox_Dressroom_Fail.
                    if (ignoreMaxCheck || IsAddItemToInventory(ItemID, 1, ref dbUser))
                    {
                        AddUniqItem(uniqItem);
                    }
                    else if (dbUser.PostBox != null)//메시지 전송 기능이 없는 클래스에서는 처리를 못하므로 PostBox가 없으면 추가하지 않음
                    {
                        dbUser.PostBox.AddPost(Ref_MailBox.Mailbox_Dressroom_Fail, uniqItem);

                        if (this.ModifiedInfo != null)
                            this.ModifiedInfo.IsAddPost = true;
                    }
                }
            }
            else
            {
                // Stack items are all or nothing: either the whole Count fits according to
                // IsAddItemToInventory and is merged, or the whole Count goes into one
                // Mailbox_Inven_Fail post.
                if (ignoreMaxCheck || IsAddItemToInventory(ItemID, Count, ref dbUser))
                {
                    RsDBItem dbItem = FindItem(ItemID);
                    if (dbItem != null)
                    {
                        if (ModifiedInfo != null)
                            ModifiedInfo.AddUpdateStackList(dbItem.Item_ID, dbItem.ItemStackCount, dbItem.ItemStackCount + Count);

                        dbItem.ItemStackCount += Count;
                    }
                    else
                    {
                        var item = new RsDBItem(ItemID, Count);
                        AddItem(item, ref dbUser, levelUpInfo);
                    }
                }
                else if (dbUser.PostBox != null)//메시지 전송 기능이 없는 클래스에서는 처리를 못하므로 PostBox가 없으면 추가하지 않음
                {
                    var item = new RsDBItem(ItemID, Count);
                    dbUser.PostBox.AddPost(Ref_MailBox.Mailbox_Inven_Fail, item, Count);

                    if (this.ModifiedInfo != null)
                        this.ModifiedInfo.IsAddPost = true;
                }
            }
        }

        /// <summary>
        /// 인벤토리에 추가 가능한지 판단.
        /// </summary>
        public bool IsAddItemToInventory(int ItemID, int Count, ref RsDBUser dbUser)
        {
            // Currency-type items return false here; the add paths apply them through
            // AddMoneyByItemID before ever reaching this check.
            if (IsMoneyItem(ItemID))
                return false;

            if (IsUniqueItem(ItemID))
            {
                // Equipped items do not take dressroom slots, so capacity is compared with stored
                // minus equipped. Example: 30 slots, 35 stored and 6 equipped gives 29 in use, so
                // one more fits.
                if (DressRoomSlotCount > (InventoryUniqItemDict.Count - dbUser.Char.EquipItemDic.Count))
                    return true;
            }
            else
            {
                RsDBItem item = FindItem(ItemID);

                var itemData = ZenteDex.GameData.DBC_ItemData.GetData(ItemID, true);

                if (itemData == null)
                    return false;

                // Items that use no slot always fit. Items with IsLimit are bounded by their
                // ownership limit rather than by slot arithmetic.
                if (itemData.UseSlot == false)
                    return true;

                if (itemData.IsLimit)
                {
                    if (IsEnoughLimitCount(ItemID, Count, ref dbUser, true))
                        return true;
                    else
                        return false;
                }
                else
                {
                    int MaxStack = RsUtil.GetItemMaxStack(itemData);

                    if (item != null)
                    {
                        // subStackCount is how full the last stack is, with a full last stack
                        // counted as MaxStack. Example: with MaxStack 10, holding 13 gives 3 and
                        // holding 20 gives 10.
                        int subStackCount = item.ItemStackCount % MaxStack;
                        if (subStackCount == 0 && item.ItemStackCount > 0)
                            subStackCount = MaxStack;

                        // When the addition fits inside the last stack, no new slot is needed and
                        // the slot total is not consulted.
                        if (subStackCount + Count > MaxStack)
                        {
                            // left is the number of extra slots needed beyond the last stack. With
                            // MaxStack 10 and 3 in the last stack, Count 9 gives 12, so left is 1
                            // and the remainder of 2 keeps it at 1. Count 17 gives 20, so left is
                            // 2, and the zero remainder lowers it to 1 because the new stack is
                            // exactly filled.
                            int left = (subStackCount + Count) / MaxStack;

                            left = left - (((subStackCount + Count) % MaxStack) == 0 ? 1 : 0);

                            //남는 Slot이 충분한지.
                            if (this.InventorySlotCount >= (GetStackItemTotalSlotCount() + left))
                                return true;
                            else
                                return false;
                        }
                        else
                            return true;
                    }
                    else
                    {
                        // With no existing stack, Count 10 and MaxStack 10 needs 1 slot under
                        // this formula, Count 11 needs 2.
                        int left = (Count) / MaxStack;

                        left = left + (((Count) % MaxStack) == 0 ? 0 : 1);

                        //남는 Slot이 충분한지.
                        if (this.InventorySlotCount >= (GetStackItemTotalSlotCount() + left))
                            return true;
                        else
                            return false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 충분한 아이템이 있는지
        /// </summary>
        public bool IsEnoughItemCount(int ItemID, int Count = 1)
        {
            // Unlike GetItemCount, this counts equipped unique items too; currency-type items
            // always give false.
            if (IsMoneyItem(ItemID))
                return false;

            if (IsUniqueItem(ItemID))
            {
                int count = 0;

                var itor = InventoryUniqItemDict.GetEnumerator();
                while (itor.MoveNext())
                {
                    if (itor.Current.Value.Item_ID == ItemID)
                    {
                        count++;
                    }
                }

                return (count >= Count);
            }
            else
            {
                RsDBItem item = FindItem(ItemID);

                if (item == null)
                    return false;

                return item.ItemStackCount >= Count;
            }
        }

        /// <summary>
        /// Missing item data fails and items without IsLimit always pass. Otherwise the current
        /// count from dbUser plus AddCount must not exceed the level-based limit. Example: with a
        /// limit of 5 and 3 held, adding 2 passes and adding 3 fails. IsOnlyInventory is forwarded
        /// to GetItemCurrentCount.
        /// </summary>
        public bool IsEnoughLimitCount(int ItemId, int AddCount, ref RsDBUser dbUser, bool IsOnlyInventory = false)
        {
            var itemData = ZenteDex.GameData.DBC_ItemData.GetData(ItemId, true);

            if (itemData == null)
                return false;

            if (itemData.IsLimit == false)
                return true;

            int LimitCount = dbUser.GetItemLimitCount(itemData.LimitCntLevelArray, itemData.LimitCntArray);
            int CurCount = dbUser.GetItemCurrentCount(ItemId, IsOnlyInventory);

            if (CurCount + AddCount > LimitCount)
                return false;

            return true;
        }

        /// <summary>
        /// 아이템의 종류를 slot이라고 하는데 아이템들을 최대수로 Stack하였을 경우 차지하는 Slot수
        /// 예 : 
        /// 10개 중 3개만 차지하고 있는 A 아이템 : 1
        /// Stack 최대수가 10개인 A 아이템 20개를 보유한 경우 : 2
        /// </summary>
        /// <returns></returns>
        public int GetStackItemTotalSlotCount()
        {
            // Each stack contributes the ceiling of its count over MaxStack, so a count of 0 adds
            // nothing; entries without item data are skipped.
            int SlotCount = 0;

            var itor = InventoryItemDict.GetEnumerator();
            while (itor.MoveNext())
            {
                RsDBItem item = itor.Current.Value;
                if (item != null)
                {
                    var itemData = item.GetDBCItemData();

                    if (itemData != null)
                    {
                        int MaxStack = RsUtil.GetItemMaxStack(itemData);

                        SlotCount += (item.ItemStackCount / MaxStack);

                        if ((item.ItemStackCount % MaxStack) > 0)
                        {
                            SlotCount += 1;
                        }
                    }
                }
            }

            return SlotCount;
        }

        /// <summary>
        /// Unknown item IDs are treated as stack items.
        /// </summary>
        public bool IsUniqueItem(int ItemID)
        {
            var itemData = ZenteDex.GameData.DBC_ItemData.GetData(ItemID, true);

            if (itemData == null)
                return false;

            if (itemData.IsUnique)
                return true;

            return false;
        }

        /// <summary>
        /// This type list matches the cases AddMoneyByItemID handles, so a change to one belongs in
        /// the other.
        /// </summary>
        public bool IsMoneyItem(int ItemID)
        {
            var itemData = ZenteDex.GameData.DBC_ItemData.GetData(ItemID, true);

            if (itemData == null)
                return false;

            if (itemData.ItemType == ZenteDex.GameData.Ref_ItemType.MONEYITEM
                || itemData.ItemType == ZenteDex.GameData.Ref_ItemType.GETGOLDITEM
                || itemData.ItemType == ZenteDex.GameData.Ref_ItemType.GETCASHITEM
                || itemData.ItemType == ZenteDex.GameData.Ref_ItemType.GETHEARTITEM
                || itemData.ItemType == ZenteDex.GameData.Ref_ItemType.GETEXPITEM
                || itemData.ItemType == ZenteDex.GameData.Ref_ItemType.GETGFITEM)
                return true;

            return false;
        }

        /// <summary>
        /// Unique items equipped on dbUser.Char are skipped, so the result is the unequipped count.
        /// Stack items return the whole stack, or 0 when absent.
        /// </summary>
        public int GetItemCount(int ItemID, RsDBUser dbUser)
        {
            int ItemCount = 0;

            if (IsUniqueItem(ItemID))
            {
                var itor = InventoryUniqItemDict.GetEnumerator();
                while (itor.MoveNext())
                {
                    var data = itor.Current;

                    if (dbUser.Char.IsEquipItem(data.Key))
                        continue;

                    if (data.Value.Item_ID == ItemID)
                    {
                        ItemCount++;
                    }
                }
            }
            else
            {
                RsDBItem item = FindItem(ItemID);
                if (item != null)
                {
                    ItemCount = item.ItemStackCount;
                }
            }

            return ItemCount;
        }



        /// <summary>
        /// Reads only the group table, not this inventory. It returns, in table order, every ItemId
        /// whose row has this GroupID and a Grade of at least Grade, duplicates included.
        /// </summary>
        public List<int> GetGroupItemID(int GroupID, int Grade = 1)
        {
            List<int> itemIdList = new List<int>();

            List<ZenteDex.GameData.DBC_GroupItemData> DataList = ZenteDex.GameData.DBC_GroupItemData.GetAll();

            for (int i = 0; i < DataList.Count; ++i)
            {
                if (DataList[i].ItemGroupId == GroupID)
                {
                    if (DataList[i].Grade >= Grade)
                    {
                        itemIdList.Add(DataList[i].ItemId);
                    }
                }
            }

            return itemIdList;
        }

        /// <summary>
        /// Only values change, not the dictionary's keys, so clearing AvatarId during enumeration
        /// is allowed. No ModifiedInfo entry is written.
        /// </summary>
        public void UnequipByAvatarId(int avatarId)
        {
            var itor = InventoryUniqItemDict.GetEnumerator();
            while (itor.MoveNext())
            {
                RsDBUniqItem item = itor.Current.Value;
                if (item != null)
                {
                    if (item.AvatarId == avatarId)
                    {
                        item.AvatarId = 0;
                    }
                }
            }
        }
    }
}
