/*
 * Gathers the player's own state into one object made of part contexts that are created once in
 * the constructor, and keeps those parts consistent with each other. Login data arrives through
 * one of the SetByDB overloads. Each fills the parts in an order where the character's worn items
 * exist before the inventory needs them, marks the object initialized and ends with
 * LateUpdateInfo. Responses that touch money, items, level and the home together come through the
 * UpdateBy family: each applies its non-null pieces through the small Apply helpers and then calls
 * LateUpdateInfo, so derived slot counts and open conditions follow the latest data. The count,
 * limit, slot, recipe and deco queries read across the parts, and the deco helpers also write
 * their results onto the profile.
 */
using System;
using System.Collections.Generic;
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
    /// <summary>
    /// The player's own data: one context per part (profile, inventory, home, character, pets,
    /// level, quests, ...), filled from the login data and kept up to date by the responses that
    /// change more than one part. LateUpdateInfo recomputes what is derived from several parts.
    /// </summary>
    public class CDUser : Context
    {
        /// <summary>
        /// What IsEnoughItemSlotCount finds: no flag means every item fits.
        /// </summary>
        [Flags]
        public enum eEnoughItemSlotResult
        {
            None = 0,
            /// <summary>
            /// Success is an alias of None, so comparing against either means every item fits; each
            /// expand flag is set only together with its matching over flag.
            /// </summary>
            Success = None,
            StackItemOver = 1 << 0,
            UniqueItemOver = 1 << 1,
            IsCanInventoryExpand = 1 << 2,
            IsCanDressroomExpand = 1 << 3,
        }

        /// <summary>
        /// Every part is created here and never replaced, because the setters are private and only
        /// the constructor assigns them. Tutorial and Achievement come from their Get accessor
        /// instead of a new instance.
        /// </summary>
        public CDUser()
        {
            Profile = new CDProfile();
            Inventory = new CDInventory();
            Home = new CDHome();
            Char = new CDChar();
            PetHouse = new CDPetHouse();
            LevelInfo = new CDLevelInfo();
            Tutorial = CDTutorial.Get;
            PostBox = new CDPostBox();
            Perfume = new CDPerfume();
            GFInfo = new CDGFInfo();
            Greeting = new CDProfileGreeting();
            Achievement = CDAchievement.Get;
            Quest = new CDQuest();
            Avatar = new CDAvatar();
            LoginBonus = new CDLoginBonus();
            LoginBonusMonthly = new CDLoginBonusMonthly();
        }

        public CDProfile Profile { get; private set; }
        public CDInventory Inventory { get; private set; }
        public CDHome Home { get; private set; }
        public CDChar Char { get; private set; }
        public CDPetHouse PetHouse { get; private set; }
        public CDLevelInfo LevelInfo { get; private set; }
        public CDTutorial Tutorial { get; private set; }
        public CDPostBox PostBox { get; private set; }
        public CDPerfume Perfume { get; private set; }
        public CDGFInfo GFInfo { get; private set; }
        public CDProfileGreeting Greeting { get; private set; }
        public CDAchievement Achievement { get; private set; }
        public CDQuest Quest { get; private set; }
        public CDAvatar Avatar { get; private set; }
        public CDLoginBonus LoginBonus { get; private set; }
        public CDLoginBonusMonthly LoginBonusMonthly { get; private set; }

        /// <summary>True once the login data has been set.</summary>
        public bool IsInit { get; private set; }

        /// <summary>The name of the place the player is in, as the top bar shows it.</summary>
        public string CurrentPosName = string.Empty;

        /// <summary>The time the player last read the social feed; sent back with social requests.</summary>
        public long SocialReadTime;

        //-- daily mission and guide book badges --
        private readonly PropertyInt _privateDailyMissionCountProperty = new PropertyInt();
        /// <summary>
        /// Badge values for the daily mission and the guide book, kept in EZData properties so the
        /// UI binds to the Property accessors while code sets the plain ones. CheckCollectionStatus
        /// is the only code in this class that turns GuideBookNewIconShow on.
        /// </summary>
        public PropertyInt DailyMissionCountProperty { get { return _privateDailyMissionCountProperty; } }
        public int DailyMissionCount { get { return DailyMissionCountProperty.GetValue(); } set { DailyMissionCountProperty.SetValue(value); } }

        private readonly PropertyBool _privateDailyMissionCountShowProperty = new PropertyBool();
        public PropertyBool DailyMissionCountShowProperty { get { return _privateDailyMissionCountShowProperty; } }
        public bool DailyMissionCountShow { get { return DailyMissionCountShowProperty.GetValue(); } set { DailyMissionCountShowProperty.SetValue(value); } }

        private readonly PropertyBool _privateDailyMissionIconShowProperty = new PropertyBool();
        public PropertyBool DailyMissionIconShowProperty { get { return _privateDailyMissionIconShowProperty; } }
        public bool DailyMissionIconShow { get { return DailyMissionIconShowProperty.GetValue(); } set { DailyMissionIconShowProperty.SetValue(value); } }

        private readonly PropertyBool _privateDailyMissionCompleteIconShowProperty = new PropertyBool();
        public PropertyBool DailyMissionCompleteIconShowProperty { get { return _privateDailyMissionCompleteIconShowProperty; } }
        public bool DailyMissionCompleteIconShow { get { return DailyMissionCompleteIconShowProperty.GetValue(); } set { DailyMissionCompleteIconShowProperty.SetValue(value); } }

        private readonly PropertyBool _privateGuideBookNewIconShowProperty = new PropertyBool();
        public PropertyBool GuideBookNewIconShowProperty { get { return _privateGuideBookNewIconShowProperty; } }
        public bool GuideBookNewIconShow { get { return GuideBookNewIconShowProperty.GetValue(); } set { GuideBookNewIconShowProperty.SetValue(value); } }

        //===================================================================================================
        // Login data
        //===================================================================================================

        /// <summary>From the local (client) database.</summary>
        public void SetByDB(RsDBUser dbUser)
        {
            // A null row changes nothing and leaves IsInit false, so no derived data is
            // recomputed.
            if (dbUser == null)
                return;

            // Order matters: Char is filled before Inventory because the inventory is given
            // Char.EquipItems, so it receives the worn items of this load.
            Profile.SetByDB(dbUser.Profile);
            LevelInfo.SetByDB(dbUser.LevelInfo);
            Char.SetByDB(dbUser.Char);
            Inventory.SetByDB(dbUser.Inventory, Char.EquipItems);
            Home.SetByDB(dbUser.Home);
            PostBox.SetByDB(dbUser.PostBox);
            Quest.SetByDB(dbUser.Quest);
            GFInfo.SetByDB(dbUser.GFInfo);
            Achievement.SetByDB(dbUser.Achievement);
            Tutorial.SetByDB(dbUser.Tutorial);
            Perfume.SetByDB(dbUser.Perfume);
            PetHouse.SetByDB(dbUser.PetHouse);

            // IsInit is raised before LateUpdateInfo, so the recompute runs with the object
            // already marked as initialized.
            IsInit = true;
            LateUpdateInfo();
        }

        /// <summary>From the server's login answer.</summary>
        public void SetByDB(UserInfo userInfo, UserFieldData userFieldData)
        {
            // Same early exit as the local-database overload. userFieldData may be null on its
            // own, and then the home is left as it was.
            if (userInfo == null)
                return;

            Profile.SetByDB(userInfo);
            LevelInfo.SetByDB(userInfo.gameData);
            // Char is set from the profile and the worn dressroom items before Inventory reads
            // Char.EquipItems.
            Char.SetByDB(userInfo.profile, userInfo.equipedDressroomItems);
            Avatar.SetByDB(userInfo.userAvatar);
            Inventory.SetByDB(userInfo.stackItemInventory, userInfo.dressroomItems, userInfo.gameData, Char.EquipItems);
            if (userFieldData != null)
                Home.SetByDB(userFieldData, null, false);
            Profile.SetDecoPoint(userInfo.decoInfo);
            Quest.SetByDB(userInfo.quests);
            GFInfo.SetByValrinor(userInfo.npcGoodFeelExps);
            Tutorial.SetByValrinor(userInfo);
            Perfume.SetByDB(userInfo.itemConsumingBuffs);
            PetHouse.SetByDB(userInfo, userInfo.gameData);
            Greeting.SetByDB(userInfo);
            // Collection data is replaced only when the answer carries it. A null map keeps the
            // previous collection, because calling SetUserCollectionItemData would clear it.
            if (userInfo.userCollectionBookItems != null)
                SetUserCollectionItemData(userInfo.userCollectionBookItems);

            IsInit = true;
            LateUpdateInfo();
        }

        public void SetInventoryByDB(RsDBInventory dbInventory)
        {
            // Replacing only the inventory still needs the worn items and the recompute, so it
            // takes the same steps as a full load.
            Inventory.SetByDB(dbInventory, Char.EquipItems);
            LateUpdateInfo();
        }

        /// <summary>
        /// Recomputes what depends on several parts after a change: level gauge, slot counts and the
        /// open conditions of the home's zones and objects.
        /// </summary>
        public void LateUpdateInfo()
        {
            // Slot counts are recomputed first from the current stack list and expand id, then the
            // unique slots against the worn clothes, and the home's open conditions last.
            LevelInfo.LateUpdateLevelInfo();
            Inventory.SetSlotCountInfo(Inventory.StackItemList, Inventory.InventorySlotExpandID);
            Inventory.UpdateUniqueSlotCountInfo(Char.EquipItems);
            Home.LateUpdateOpenCondition();
        }

        /// <summary>Shows the effects of the worn clothes and perfumes on the player's character.</summary>
        public void LateUpdateEffectBuff()
        {
            // Clothes and perfumes add their ids to one list. The character is updated only when
            // the room currently has the player's own character; otherwise the list is dropped.
            List<int> effectBuffItemIds = new List<int>();
            Char.GetEffectBuffItemIDList(ref effectBuffItemIds);
            Perfume.GetEffectBuffItemIDList(ref effectBuffItemIds);

            RsObjectHandler myChar = RsObjectHandler.GetUniqueRoomChar(RsObjectHandler.eDisplay.MyChar);
            if (myChar != null)
                myChar.UpdateEffectBuff(effectBuffItemIds);
        }

        //===================================================================================================
        // Items
        //===================================================================================================

        /// <summary>
        /// The buff of the worn clothes and the perfumes together.
        /// </summary>
        public int GetBuffValue(Ref_BuffDesc buffDesc)
        {
            // For example, clothes giving 5 and a perfume giving 3 for the same buff return 8.
            return Char.GetBuffValue(buffDesc) + Perfume.GetBuffValue(buffDesc);
        }

        /// <summary>
        /// How many the player owns: what the inventory holds (stacks or unique items); with
        /// isTotalCount also the worn clothes; with includePlaced also the copies placed in the
        /// home's fields. With checkCashOwn, an item that stands for a currency (gold, cash, heart)
        /// counts as the amount of that currency the player holds.
        /// </summary>
        public int GetItemCurrentCount(int itemId, bool isTotalCount = true, bool checkCashOwn = false, bool includePlaced = true)
        {
            // An id missing from the item table skips every option and returns only the inventory
            // count.
            DBC_ItemData itemData = DBC_ItemData.GetData(itemId, false);
            if (itemData == null)
                return Inventory.GetItemCount(itemId);

            if (checkCashOwn)
            {
                switch (itemData.ItemType)
                {
                    case Ref_ItemType.GETGOLDITEM:
                        // Gold and cash are capped at int.MaxValue before the cast, and heart is
                        // returned as it is. Item types other than these three fall through to
                        // normal counting.
                        return (int)Math.Min(Profile.Gold, int.MaxValue);
                    case Ref_ItemType.GETCASHITEM:
                        return (int)Math.Min(Profile.Cash, int.MaxValue);
                    case Ref_ItemType.GETHEARTITEM:
                        return Profile.Heart;
                }
            }

            int count = Inventory.GetItemCount(itemId);

            // Worn clothes count one per matching slot. For example, a cloth with 2 in the
            // inventory, 1 worn and 1 placed in a field gives 4 with the defaults, and 2 with
            // isTotalCount and includePlaced both false.
            if (isTotalCount && itemData.ItemType == Ref_ItemType.CLOTHITEM)
            {
                foreach (KeyValuePair<RsDBChar.eEquip, CDEquipItem> pair in Char.EquipItems)
                {
                    if (pair.Value != null && pair.Value.Item_ID == itemId)
                        ++count;
                }
            }

            if (includePlaced && (itemData.ItemType == Ref_ItemType.PLACEITEM || itemData.ItemType == Ref_ItemType.CLOTHITEM))
            {
                // Placed copies are summed over every field the home returns, for placeable items
                // and for clothes.
                foreach (CDField field in Home.GetFieldList())
                    count += field.GetFieldObjectsByItemId(itemId).Count;
            }

            return count;
        }

        /// <summary>
        /// The holding limit at the player's level: the limit of the last level threshold reached, or
        /// the last limit when none is reached or it is 0.
        /// </summary>
        public int GetItemLimitCount(int[] limitCntLevelArray, int[] limitCntArray)
        {
            // Thresholds are walked in order, and the walk stops at the first level not yet
            // reached, so the arrays are read as rising levels. For example, levels {1, 10, 20}
            // with limits {5, 10, 15} give 10 at level 12. At level 0 no limit is taken, limitCnt
            // stays 0 and the fallback returns 15.
            int userLevel = LevelInfo.UserLevel;
            int limitCnt = 0;
            for (int i = 0; i < limitCntLevelArray.Length && i < limitCntArray.Length; i++)
            {
                if (userLevel < limitCntLevelArray[i])
                    break;
                limitCnt = limitCntArray[i];
            }
            // The fallback also fires when the limit reached is itself 0; empty limits return 0.
            if (limitCnt == 0 && limitCntArray.Length > 0)
                limitCnt = limitCntArray[limitCntArray.Length - 1];
            return limitCnt;
        }

        /// <summary>
        /// False when owning addCount more (one by default) would pass the item's holding limit.
        /// </summary>
        public bool IsEnoughLimitCount(int itemId, int addCount = 1)
        {
            // An unknown item is treated as not fitting, while an item without a limit always
            // fits.
            DBC_ItemData itemData = DBC_ItemData.GetData(itemId, false);
            if (itemData == null)
                return false;
            if (!itemData.IsLimit)
                return true;

            int limitCnt = GetItemLimitCount(itemData.LimitCntLevelArray, itemData.LimitCntArray);
            // The count includes worn and placed copies. For example, with limit 10 and 9 owned,
            // addCount 1 gives 10 <= 10 and passes, while addCount 2 fails.
            return GetItemCurrentCount(itemId) + addCount <= limitCnt;
        }

        /// <summary>True when the inventory holds at least count of the item.</summary>
        public bool IsEnoughItem(int itemId, int count, bool isRequestCount = false)
        {
            // Only the inventory is counted, so worn or placed copies do not meet the need. With
            // isRequestCount, count goes through RsUtil.CheckRequestItemValue before the
            // comparison.
            if (isRequestCount)
                count = RsUtil.CheckRequestItemValue(count);
            return Inventory.GetItemCount(itemId) >= count;
        }

        /// <summary>Items of this kind become money, exp or friendship when received.</summary>
        public bool IsItemTypeGET(Ref_ItemType itemType)
        {
            // The types listed here are left out of slot counting and out of inventory adds
            // elsewhere in this class.
            switch (itemType)
            {
                case Ref_ItemType.GETGOLDITEM:
                case Ref_ItemType.GETCASHITEM:
                case Ref_ItemType.GETHEARTITEM:
                case Ref_ItemType.GETEXPITEM:
                case Ref_ItemType.GETGFITEM:
                case Ref_ItemType.GETMPOINTITEM:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>The inventory's items (stacks, then unique items) of the given kind.</summary>
        public List<CDInventoryItem> GetInventoryItemByItemType(Ref_ItemType itemType)
        {
            // Items whose ItemData is missing are skipped. The result is a new list, so callers
            // can change it without touching the inventory's lists.
            List<CDInventoryItem> items = new List<CDInventoryItem>();
            foreach (CDInventoryStackItem item in Inventory.StackItemList)
            {
                if (item.ItemData != null && item.ItemData.ItemType == itemType)
                    items.Add(item);
            }
            foreach (CDInventoryUniqItem item in Inventory.UniqueItemList)
            {
                if (item.ItemData != null && item.ItemData.ItemType == itemType)
                    items.Add(item);
            }
            return items;
        }

        /// <summary>
        /// The count the player owns, and with a limit "owned/limit"; addCount is counted as owned.
        /// </summary>
        public string GetItemCountText(DBC_ItemData itemData, int addCount = 0)
        {
            // A null item gives an empty string. For example, 3 owned, addCount 1 and limit 10
            // give "4/10"; without a limit the text is "4".
            if (itemData == null)
                return string.Empty;

            int count = GetItemCurrentCount(itemData.ItemId) + addCount;
            if (itemData.IsLimit)
                return string.Format("{0}/{1}", count, GetItemLimitCount(itemData.LimitCntLevelArray, itemData.LimitCntArray));
            return count.ToString();
        }

        /// <summary>
        /// "owned/needed" in NGUI colour tags: owned in enoughColor when there are enough, in
        /// lackColor when some are missing and in noneColor when there are none; the needed part in
        /// needColor. isRequestCount applies the request event's count buff to the needed count.
        /// </summary>
        public string GetItemCountTextApplyColor(int itemId, int needCount, string enoughColor, string lackColor, string noneColor, string needColor,
            bool showNeedCount, bool onlyInventory, bool isRequestCount)
        {
            if (isRequestCount)
                needCount = RsUtil.CheckRequestItemValue(needCount);

            int owned = onlyInventory ? Inventory.GetItemCount(itemId) : GetItemCurrentCount(itemId);
            // Enough is checked first, so a need of 0 shows enoughColor even when none are owned.
            // For example, need 5 and 3 owned pick lackColor, and each colour part is closed with
            // [-].
            string ownedColor = (owned >= needCount) ? enoughColor : ((owned > 0) ? lackColor : noneColor);

            if (showNeedCount)
                return string.Format("{0}{1}[-]{2}/{3}[-]", ownedColor, owned, needColor, needCount);
            return string.Format("{0}{1}[-]", ownedColor, owned);
        }

        /// <summary>
        /// Whether the items fit: stack items by the slots they would add, unique items by the free
        /// dressroom slots. usedStackSlot and usedUniqueSlot receive the slots they would take.
        /// </summary>
        public eEnoughItemSlotResult IsEnoughItemSlotCount(int[] itemIds, int[] itemCounts, ref int usedStackSlot, ref int usedUniqueSlot)
        {
            // Both outputs are reset first, so any values passed in are discarded.
            usedStackSlot = 0;
            usedUniqueSlot = 0;

            for (int i = 0; i < itemIds.Length && i < itemCounts.Length; ++i)
            {
                DBC_ItemData itemData = DBC_ItemData.GetData(itemIds[i], false);
                // Unknown items, the GET types and MONEYITEM take no slot and are skipped; pairs
                // beyond the shorter array are ignored.
                if (itemData == null || IsItemTypeGET(itemData.ItemType) || itemData.ItemType == Ref_ItemType.MONEYITEM)
                    continue;

                // A unique item takes one slot per count. A stack item adds what
                // Inventory.GetCurrentCountAfterAddItem returns for its id and count, and an item
                // that is neither unique nor UseSlot adds nothing.
                if (itemData.IsUnique)
                    usedUniqueSlot += itemCounts[i];
                else if (itemData.UseSlot)
                    usedStackSlot += Inventory.GetCurrentCountAfterAddItem(itemIds[i], itemCounts[i]);
            }

            eEnoughItemSlotResult result = eEnoughItemSlotResult.None;
            // The check is strict, so using exactly the remaining slots fits. For example, 3 stack
            // slots needed with 2 remaining sets StackItemOver, plus IsCanInventoryExpand when the
            // inventory can still be expanded.
            if (usedStackSlot > Inventory.RemainInventorySlotCount)
            {
                result |= eEnoughItemSlotResult.StackItemOver;
                if (Inventory.IsInventorySlotExpand)
                    result |= eEnoughItemSlotResult.IsCanInventoryExpand;
            }
            if (usedUniqueSlot > Inventory.RemainUniqueSlotCount)
            {
                result |= eEnoughItemSlotResult.UniqueItemOver;
                if (Inventory.IsDressRoomInvenExpand)
                    result |= eEnoughItemSlotResult.IsCanDressroomExpand;
            }
            return result;
        }

        public bool IsEnoughInventorySlotCount(int itemId, int addCount)
        {
            int usedStack = 0, usedUnique = 0;
            // The item fits only when the result is None, meaning neither over flag is set.
            return IsEnoughItemSlotCount(new int[] { itemId }, new int[] { addCount }, ref usedStack, ref usedUnique) == eEnoughItemSlotResult.None;
        }

        /// <summary>
        /// Whether addCount of the item fits once the required items (spent by the same action) are
        /// gone: stacks that would empty free their slots.
        /// </summary>
        public bool IsEnoughInventorySlotCount(Ref_ItemType itemType, int addCount, int[] reqItemIds, int[] reqItemValues)
        {
            // Only material, use and place items are checked, and any other type reports that it
            // fits. addCount is compared directly with slots: for example, 1 slot left, 2 freed by
            // the spent items and addCount 3 give 3 <= 3, which fits.
            if (itemType != Ref_ItemType.MATERIALITEM && itemType != Ref_ItemType.USEITEM && itemType != Ref_ItemType.PLACEITEM)
                return true;
            return addCount <= Inventory.RemainInventorySlotCount + FreedSlots(reqItemIds, reqItemValues);
        }

        public bool IsEnoughInventorySlotCount(int itemId, int addCount, int[] reqItemIds, int[] reqItemValues)
        {
            int usedStack = 0, usedUnique = 0;
            eEnoughItemSlotResult result = IsEnoughItemSlotCount(new int[] { itemId }, new int[] { addCount }, ref usedStack, ref usedUnique);
            // Too many unique items fail at once, since FreedSlots counts only stack slots. The
            // stack part ignores the StackItemOver flag and is compared against the remaining plus
            // freed slots instead.
            if ((result & eEnoughItemSlotResult.UniqueItemOver) == eEnoughItemSlotResult.UniqueItemOver)
                return false;
            return usedStack <= Inventory.RemainInventorySlotCount + FreedSlots(reqItemIds, reqItemValues);
        }

        private int FreedSlots(int[] reqItemIds, int[] reqItemValues)
        {
            int freed = 0;
            if (reqItemIds == null || reqItemValues == null)
                return freed;
            for (int i = 0; i < reqItemIds.Length && i < reqItemValues.Length; ++i)
            {
                // A required item frees its slots only when the action spends all of it: its whole
                // stack count must be at most the amount required, and then every stack it
                // occupies counts. For example, 40 held in 2 stacks with 40 required frees 2,
                // while 41 held frees none. Ids of 0 or less are skipped.
                if (reqItemIds[i] > 0 && Inventory.GetStackItemCount(reqItemIds[i]) <= reqItemValues[i])
                    freed += Inventory.GetStackItems(reqItemIds[i]).Count;
            }
            return freed;
        }

        /// <summary>
        /// How many times a recipe can be made: as often as the required items allow, and no more
        /// than the holding limits of the made items leave room for.
        /// </summary>
        public int GetMakePossibleCount(int[] getItemIds, int[] getItemValues, int[] reqItemIds, int[] reqItemValues)
        {
            // The count starts at int.MaxValue so the first valid requirement sets the bound;
            // entries with an id or amount of 0 or less are ignored.
            int possible = int.MaxValue;
            for (int i = 0; i < reqItemIds.Length && i < reqItemValues.Length; ++i)
            {
                if (reqItemIds[i] <= 0 || reqItemValues[i] <= 0)
                    continue;
                // Integer division rounds down. For example, a need of 2 with 7 held gives 3 and a
                // need of 1 with 5 held gives 5, so the recipe can run 3 times.
                possible = Math.Min(possible, Inventory.GetItemCount(reqItemIds[i]) / reqItemValues[i]);
            }
            // A recipe with no valid requirement returns 0 instead of int.MaxValue.
            if (possible == int.MaxValue)
                return 0;

            for (int i = 0; i < getItemIds.Length && i < getItemValues.Length; ++i)
            {
                if (getItemIds[i] <= 0 || getItemValues[i] <= 0)
                    continue;
                DBC_ItemData itemData = DBC_ItemData.GetData(getItemIds[i], false);
                if (itemData == null || !itemData.IsLimit)
                    continue;
                // The room left under each made item's limit caps the count. For example, limit
                // 10, 8 owned and 1 made per run give 2, so 3 becomes 2. An item already over its
                // limit gives a negative room, which clamps to 0.
                int room = GetItemLimitCount(itemData.LimitCntLevelArray, itemData.LimitCntArray) - GetItemCurrentCount(getItemIds[i]);
                possible = Math.Min(possible, Math.Max(0, room / getItemValues[i]));
            }
            return possible;
        }

        /// <summary>
        /// Whether one open condition of the table is met (level, rooms, items, zones, ...).
        /// </summary>
        public bool IsOpenCondition(int openDataId, int openValue)
        {
            // The single pair is wrapped in arrays for ContextUtills.IsCheckOpenCondition, with
            // null as the third argument.
            return ContextUtills.IsCheckOpenCondition(new int[] { openDataId }, new int[] { openValue }, null);
        }

        //===================================================================================================
        // Deco points
        //===================================================================================================

        /// <summary>
        /// The home's deco point once the item is added: positive points of the current field (with
        /// the wrong-position part taken off) plus its negative points plus the item's. With
        /// decoInfo, the profile first takes the server's figures.
        /// </summary>
        public int GetCalculateDecoPoint(int itemId, DecoInfo decoInfo = null, int[] ignoreFieldIDs = null, long[] ignoreFieldObjectClientKeys = null)
        {
            // Passing decoInfo overwrites the profile's figures as a side effect, although the
            // return value comes only from Home and the item.
            if (decoInfo != null)
                Profile.SetDecoPoint(decoInfo);

            int plus = 0, minus = 0, wrongPos = 0;
            Home.CalculateDecoPoint(ref plus, ref minus, ref wrongPos, ignoreFieldIDs, ignoreFieldObjectClientKeys);

            DBC_ItemData itemData = (itemId > 0) ? DBC_ItemData.GetData(itemId, false) : null;
            int itemDeco = (itemData != null) ? itemData.DecoPoint : 0;
            // minus is added as Home returns it and wrongPos is subtracted. For example, plus 100,
            // wrongPos 10, minus -20 and an item worth 5 give 75. An itemId of 0 or less, or an
            // unknown item, adds 0.
            return plus - wrongPos + minus + itemDeco;
        }

        /// <summary>
        /// The share of the square's tiles in use, with the item's tiles; with decoInfo the profile
        /// takes the server's figures first. The rate goes to the profile's DecoPenaltyRate.
        /// </summary>
        public float GetCalculateDecoPenalty(int itemId, DecoInfo decoInfo = null, int[] ignoreFieldIDs = null, long[] ignoreFieldObjectClientKeys = null)
        {
            if (decoInfo != null)
                Profile.SetDecoPoint(decoInfo);

            int currentTileCount = 0, totalTileCount = 0;
            Home.CalculateDecoPenalty(ref currentTileCount, ref totalTileCount, ignoreFieldIDs, ignoreFieldObjectClientKeys);

            DBC_ItemData itemData = (itemId > 0) ? DBC_ItemData.GetData(itemId, false) : null;
            if (itemData != null)
                currentTileCount += itemData.DecoPanaltyTileCnt;

            // For example, 30 tiles used, an item of 6 tiles and 48 in total give 36 / 48 = 0.75.
            // A total of 0 gives 0 instead of dividing by zero, and the rate is stored on the
            // profile in that case too.
            float rate = (totalTileCount > 0) ? currentTileCount / (float)totalTileCount : 0f;
            Profile.DecoPenaltyRate = rate;
            return rate;
        }

        /// <summary>True when placing the item would take the square past its full tile count.</summary>
        public bool IsCheckDecoPenalty(int itemId)
        {
            DBC_ItemData itemData = DBC_ItemData.GetData(itemId, false);
            if (itemData == null || itemData.DecoPanaltyTileCnt <= 0)
                return false;

            int currentTileCount = 0, totalTileCount = 0;
            Home.CalculateDecoPenalty(ref currentTileCount, ref totalTileCount, null, null);
            // Filling the square exactly is allowed; only going past it is reported. For example,
            // 40 of 48 used with an item of 8 tiles gives 48 and passes, while 9 tiles give 49 and
            // are reported.
            return currentTileCount + itemData.DecoPanaltyTileCnt > totalTileCount;
        }

        /// <summary>The points of objects standing where they may not, taken off the shown deco point.</summary>
        public void UpdateWrongPositionPenaltyPoint()
        {
            int plus = 0, minus = 0, wrongPos = 0;
            // Runs the full deco calculation with nothing ignored but keeps only the
            // wrong-position part.
            Home.CalculateDecoPoint(ref plus, ref minus, ref wrongPos, null, null);
            Profile.WrongPositionPenaltyPoint = wrongPos;
        }

        /// <summary>The profile shows the current room's deco figures.</summary>
        public void UpdateRoomDeconInfo()
        {
            Profile.SetRoomDecoPoint(Home.CurrentRoominfo);
        }

        //===================================================================================================
        // Collection book
        //===================================================================================================

        private Dictionary<int, UserCollectionBookItem> m_CollectionItems = new Dictionary<int, UserCollectionBookItem>();
        /// <summary>
        /// Collected items are kept by item id, next to the set of item ids that any collection
        /// book requires. CheckCollectionStatus adds to the first only for ids in the second, which
        /// stays empty until InitTotalCollectionItem fills it.
        /// </summary>
        private HashSet<int> m_TotalCollectionItems = new HashSet<int>();

        public void SetUserCollectionItemData(Dictionary<int, UserCollectionBookItem> items)
        {
            // The old map is cleared before the null check, so a null argument empties the
            // collection. Entries are keyed by each value's own itemId rather than the incoming
            // key, so when two entries share one item the later one is kept.
            m_CollectionItems.Clear();
            if (items == null)
                return;
            foreach (KeyValuePair<int, UserCollectionBookItem> pair in items)
            {
                if (pair.Value != null)
                    m_CollectionItems[pair.Value.itemId] = pair.Value;
            }
        }

        /// <summary>Gathers every item that some collection book asks for.</summary>
        public void InitTotalCollectionItem()
        {
            m_TotalCollectionItems.Clear();
            List<DBC_BookCollection> books = DBC_BookCollection.GetAll();
            if (books == null)
                return;
            // The set drops duplicates, so books sharing a required item add it once; a null table
            // leaves the set empty.
            for (int i = 0; i < books.Count; ++i)
                m_TotalCollectionItems.Add(books[i].ReqItemId);
        }

        public bool IsCollectedItem(int itemId)
        {
            return m_CollectionItems.ContainsKey(itemId);
        }

        /// <summary>
        /// An item the books ask for and the player had not collected yet: it counts as collected
        /// now, and the guide book shows its new badge.
        /// </summary>
        public void CheckCollectionStatus(int itemId)
        {
            // Nothing happens for an item no book asks for or one already in the map, so the badge
            // turns on only at an item's first collection.
            if (!m_TotalCollectionItems.Contains(itemId) || m_CollectionItems.ContainsKey(itemId))
                return;

            UserCollectionBookItem item = new UserCollectionBookItem();
            item.itemId = itemId;
            // The registration time is the Ticks of RsNetwork.CalculateServerUtcNow.
            item.regTime = RsNetwork.CalculateServerUtcNow.Ticks;
            m_CollectionItems[itemId] = item;
            GuideBookNewIconShow = true;
        }

        /// <summary>
        /// Marks the collection achievements as brought up to date: once they are, the server's
        /// achievement messages no longer ask for this check.
        /// </summary>
        public void CheckCollectionAchievement(bool isForCollection = false, bool isRefreshWindow = true)
        {
            // The required-item set is built on first use while it is still empty; the flag is
            // then set whatever the arguments are.
            if (m_TotalCollectionItems.Count == 0)
                InitTotalCollectionItem();
            Constants.Success_Update_Collection_Achieve = true;
        }

        //===================================================================================================
        // Responses that change several parts
        //===================================================================================================

        private void ApplyMoney(UserMoney money)
        {
            // The Apply helpers skip null pieces, so a response without money, profile or items
            // keeps those parts as they are.
            if (money != null)
                Profile.SetByDB(money);
        }

        private void ApplyProfile(RsDBProfile profile)
        {
            if (profile != null)
                Profile.SetByDB(profile);
        }

        private void ApplyItems(ModifiedInfo<int, UserStackItem> stackItems, ModifiedInfo<long, UserDressroomItem> dressroomItems)
        {
            if (stackItems != null)
                Inventory.SetByModifiedInfo(stackItems);
            // Dressroom changes pass Char.EquipItems along, and the packet form below also passes
            // PostBox.
            if (dressroomItems != null)
                Inventory.SetByModifiedInfo(dressroomItems, Char.EquipItems);
        }

        private void ApplyItems(RsPacketInventoryModifiedInfo modifiedInfo)
        {
            if (modifiedInfo != null)
                Inventory.SetByModifiedInfo(modifiedInfo, PostBox, Char.EquipItems);
        }

        /// <summary>What a reward gave: money, exp and friendship, or items.</summary>
        public void SetByReward_Valrinor(GivenReward givenReward)
        {
            // A missing reward or item result returns before anything else, LateUpdateInfo
            // included.
            if (givenReward == null || givenReward.addingUserItemResult == null)
                return;

            AddingUserItemResult result = givenReward.addingUserItemResult;
            ResourceResult resource = result.resourceResult;
            if (resource != null)
            {
                if (resource.changingMoneyInfoMap != null)
                {
                    foreach (KeyValuePair<Ref_PriceType, ChangingMoneyInfo> pair in resource.changingMoneyInfoMap)
                    {
                        // A null money entry counts as a change of 0. Cash and heart deltas are
                        // cast to int while gold is passed whole, and price types other than these
                        // three are ignored.
                        long delta = (pair.Value != null) ? pair.Value.delta : 0;
                        switch (pair.Key)
                        {
                            case Ref_PriceType.GOLD: Profile.AddGold(delta); break;
                            case Ref_PriceType.CASH: Profile.AddCashFree((int)delta); break;
                            case Ref_PriceType.HEART: Profile.AddHeart((int)delta); break;
                        }
                    }
                }
                // Exp and friendship are applied only when their delta is not 0, the friendship to
                // resource.npcId.
                if (resource.deltaExp != 0)
                    LevelInfo.AddUserExp(resource.deltaExp);
                if (resource.deltaNpcGF != 0)
                    GFInfo.AddGFExp(resource.npcId, resource.deltaNpcGF);
            }

            DBC_ItemData itemData = DBC_ItemData.GetData(result.itemId, false);
            if (itemData != null && !IsItemTypeGET(itemData.ItemType) && itemData.ItemType != Ref_ItemType.MONEYITEM)
            {
                // GET types, MONEYITEM and unknown ids are not added to the inventory. Stack items
                // are added by count. Unique items build one dressroom item per server id, with
                // only id and itemId set, and a null id list adds none.
                if (!itemData.IsUnique)
                {
                    Inventory.AddStackItem(result.itemId, result.itemCnt);
                }
                else if (result.ids != null)
                {
                    for (int i = 0; i < result.ids.Count; ++i)
                    {
                        UserDressroomItem item = new UserDressroomItem();
                        item.id = result.ids[i];
                        item.itemId = result.itemId;
                        Inventory.SetByModifiedInfo(item, Char.EquipItems);
                    }
                }
            }
            // LateUpdateInfo runs once, after money, exp and items have all been applied.
            LateUpdateInfo();
        }

        /// <summary>
        /// The UpdateBy methods come in pairs. The RES_ packet forms take a whole profile and a
        /// packet of inventory changes; the other forms take money, modified stack and dressroom
        /// items, and deco info. Every one ends with LateUpdateInfo.
        /// </summary>
        public void UpdateByFarmingHarvest(RES_FARMING_HARVEST res)
        {
            ApplyProfile(res.Profile);
            if (res.LevelInfo != null)
                LevelInfo.SetByDB(res.LevelInfo);
            ApplyItems(res.InventoryModifiedInfo);
            Home.UpdateByFarmingHarvest(res);
            LateUpdateInfo();
        }

        public void UpdateByFarmingHarvest(HarvestFarmedObjectRes res)
        {
            // Level and exp are always set from the response, and the deco info goes to the
            // profile as it is; field objects are applied only when present.
            LevelInfo.SetByDB(res.userLevel, res.userExp);
            ApplyItems(res.stackItemInventory, null);
            Profile.SetDecoPoint(res.decoInfo);
            if (res.fieldObjects != null)
                Home.SetByModifiedInfo(res.fieldObjects);
            LateUpdateInfo();
        }

        public void UpdateByFarmingSelect(RES_FARMING_SELECT res)
        {
            ApplyProfile(res.Profile);
            ApplyItems(res.InventoryModifiedInfo);
            Home.UpdateByFarmingSelect(res);
            LateUpdateInfo();
        }

        public void UpdateByFarmingSelect(SelectFarmObjectRes res)
        {
            ApplyMoney(res.money);
            ApplyItems(res.modifiedStackItems, res.modifiedDressroomItems);
            // Home.SetByModifiedInfo gets only the updated field objects, with null in the other
            // two positions.
            if (res.updatedUserFieldObjects != null)
                Home.SetByModifiedInfo(null, res.updatedUserFieldObjects, null);
            LateUpdateInfo();
        }

        public void UpdateByFarmingComplete(RES_FARMING_COMPLETE res)
        {
            ApplyProfile(res.Profile);
            Home.UpdateByFarmingComplete(res);
            LateUpdateInfo();
        }

        public void UpdateByFarmingComplete(CompleteFarmingObjectRes res)
        {
            ApplyMoney(res.money);
            Home.UpdateByFarmingComplete(res);
            LateUpdateInfo();
        }

        public void UpdateUseAmpoule(RES_USE_AMPOULE res)
        {
            ApplyProfile(res.Profile);
            ApplyItems(res.InventoryModifiedInfo);
            Home.UpdateUseAmpoule(res);
            LateUpdateInfo();
        }

        public void UpdateUseAmpoule(UseAmpouleFarmObjectRes res)
        {
            ApplyItems(res.stackItemInfo, null);
            if (res.updatedUserFieldObjects != null)
                Home.SetByModifiedInfo(null, res.updatedUserFieldObjects, null);
            LateUpdateInfo();
        }

        public void UpdateByOpenZone(RES_OPEN_ZONE res)
        {
            ApplyProfile(res.Profile);
            ApplyItems(res.InventoryModifiedInfo);
            Home.UpdateByOpenZone(res);
            LateUpdateInfo();
        }

        public void UpdateByOpenZone(OpenZoneRes res)
        {
            // Money and items are applied before Home handles the opened zone, and the deco point
            // is also set from the response.
            ApplyMoney(res.money);
            ApplyItems(res.stackItemInventory, res.modifiedDressroomItems);
            Profile.SetDecoPoint(res.decoInfo);
            Home.UpdateByOpenZone(res);
            LateUpdateInfo();
        }

        public void UpdateRoomBuy(BuyFieldRes res)
        {
            ApplyMoney(res.userMoney);
            // Buying a room applies only the money and the home's new room.
            Home.AddRoomInfo(res);
            LateUpdateInfo();
        }

        public void UpdateRoomBuy(RES_ROOM_ADD res)
        {
            ApplyProfile(res.m_Profile);
            Home.AddRoomInfo(res.m_dbRoomInfo);
            LateUpdateInfo();
        }

        public void UpdateRoomSwap(SwapZoneRes res)
        {
            // A swap applies only the deco point and the home's swap.
            Profile.SetDecoPoint(res.decoInfo);
            Home.UpdateByRoomSwap(res);
            LateUpdateInfo();
        }

        public void UpdateRoomSwap(RES_ROOM_SWAP res)
        {
            ApplyProfile(res.Profile);
            Home.UpdateByRoomSwap(res);
            LateUpdateInfo();
        }

        public void UpdateRoomUpgrade(FieldUpgradeRes res)
        {
            ApplyMoney(res.money);
            ApplyItems(res.stackItemInventory, res.dressroomItemInventory);
            Profile.SetDecoPoint(res.decoInfo);
            Home.UpdateByRoomUpgrade(res);
            LateUpdateInfo();
        }

        public void UpdateRoomUpgrade(RES_ROOM_UPGRADE res)
        {
            ApplyProfile(res.Profile);
            ApplyItems(res.InventoryModifiedInfo);
            Home.UpdateByRoomUpgrade(res);
            LateUpdateInfo();
        }

        public void UpdateByItemUpgrade(BeginUpgradeFieldObjectRes res)
        {
            ApplyMoney(res.money);
            ApplyItems(res.modifiedStackItems, res.modifiedDressroomItems);
            // The single upgraded object goes through UpdateFieldObject, so Home receives it as a
            // one-entry map.
            if (res.updatedFieldObject != null)
                UpdateFieldObject(res.updatedFieldObject);
            LateUpdateInfo();
        }

        public void UpdateByItemUpgrade(RES_ITEM_UPGRADE res)
        {
            // The packet form of starting an upgrade applies only the profile and the items, not
            // the home.
            ApplyProfile(res.Profile);
            ApplyItems(res.InventoryModifiedInfo);
            LateUpdateInfo();
        }

        public void UpdateByItemUpgradeResult(CompleteUpgradeFieldObjectRes res)
        {
            ApplyMoney(res.money);
            Profile.SetDecoPoint(res.decoInfo);
            if (res.updatedFieldObject != null)
                UpdateFieldObject(res.updatedFieldObject);
            LateUpdateInfo();
        }

        public void UpdateByItemUpgradeResult(RES_ITEM_UPGRADE_RESULT res)
        {
            ApplyProfile(res.Profile);
            if (res.FieldModifiedInfo != null)
            {
                // The field is looked up by its unique key. When Home has no such field, the
                // change is skipped and only the profile is updated.
                CDField field = Home.GetFieldByUniqueKey(res.FieldModifiedInfo.Field_UniqueKey);
                if (field != null)
                    field.SetByModifiedInfo(res.FieldModifiedInfo);
            }
            LateUpdateInfo();
        }

        private void UpdateFieldObject(UserFieldObject fieldObject)
        {
            // Builds a one-entry map keyed by the object's id, the shape Home.SetByModifiedInfo
            // takes for updated objects.
            Dictionary<long, UserFieldObject> updated = new Dictionary<long, UserFieldObject>();
            updated[fieldObject.id] = fieldObject;
            Home.SetByModifiedInfo(null, updated, null);
        }

        public void UpdateByCraftingMakeItem_Valrinor(CraftItemRes res)
        {
            LevelInfo.SetByDB(res.userLevel, res.userExp);
            ApplyMoney(res.money);
            ApplyItems(res.modifiedStackItems, res.modifiedDressroomItems);
            LateUpdateInfo();
        }

        public void UpdateByCraftingMakeItem_Client(RES_CRAFTING_MAKEITEM res)
        {
            ApplyProfile(res.Profile);
            // LevelInfo is replaced only when the packet carries it.
            if (res.LevelInfo != null)
                LevelInfo.SetByDB(res.LevelInfo);
            ApplyItems(res.InventoryModifiedInfo);
            LateUpdateInfo();
        }

        public void UpdateByMarketSignUp(RES_MARKET_SIGNUP res)
        {
            // Signing up to the market only moves items; the profile is not updated here.
            ApplyItems(res.InventoryModifiedInfo);
            LateUpdateInfo();
        }

        public void UpdateByMarketCancel(RES_MARKET_CANCEL res)
        {
            ApplyProfile(res.Profile);
            ApplyItems(res.InventoryModifiedInfo);
            LateUpdateInfo();
        }

        public void UpdateByMarketPurchase(RES_MARKET_PURCHASE res)
        {
            ApplyProfile(res.Profile);
            ApplyItems(res.InventoryModifiedInfo);
            LateUpdateInfo();
        }

        public void UpdateByRequestAccept(RES_REQUEST_ACCEPT res)
        {
            ApplyProfile(res.Profile);
            if (res.LevelInfo != null)
                LevelInfo.SetByDB(res.LevelInfo);
            ApplyItems(res.InventoryModifiedInfo);
            // Friendship is set to the response's current value rather than added, and only for an
            // npc id above 0.
            if (res.NpcId > 0)
                GFInfo.SetGFExp(res.NpcId, res.CurrentNpcGFExp);
            LateUpdateInfo();
        }

        public void UpdateBySeasonGoodsBuy(RES_SEASONGOODS_BUY res)
        {
            ApplyItems(res.InventoryModifiedInfo);
            if (res.PriceDict != null)
            {
                // Each price in PriceDict is charged through Profile.PaymentPrice, one call per
                // price type.
                foreach (KeyValuePair<Ref_PriceType, int> pair in res.PriceDict)
                    Profile.PaymentPrice(pair.Key, pair.Value);
            }
            LateUpdateInfo();
        }

        public void UpdateBySeasonShopSetItems(BuySeasonShopSetItemsRes res)
        {
            ApplyMoney(res.money);
            if (res.userStackItems != null)
            {
                // Items arrive one at a time here, so each stack and dressroom item is applied on
                // its own; dressroom items still take the worn clothes.
                for (int i = 0; i < res.userStackItems.Count; ++i)
                    Inventory.SetByModifiedInfo(res.userStackItems[i]);
            }
            if (res.userDressroomItems != null)
            {
                for (int i = 0; i < res.userDressroomItems.Count; ++i)
                    Inventory.SetByModifiedInfo(res.userDressroomItems[i], Char.EquipItems);
            }
            LateUpdateInfo();
        }

        public void UpdateByLuckyboxFree_Valrinor(BuyFreeLuckyBoxRes res)
        {
            // The lucky box purchases below apply money and items the same way and differ only in
            // the response type.
            ApplyMoney(res.money);
            ApplyItems(res.stackItemInventory, res.dressroomItem);
            LateUpdateInfo();
        }

        public void UpdateByLuckyboxGoods_Valrinor(BuyLuckyBoxMoneyRes res)
        {
            ApplyMoney(res.money);
            ApplyItems(res.stackItemInventory, res.dressroomItem);
            LateUpdateInfo();
        }

        public void UpdateByLuckyboxTicket_Valrinor(BuyLuckyBoxTicketRes res)
        {
            ApplyMoney(res.money);
            ApplyItems(res.stackItemInventory, res.dressroomItem);
            LateUpdateInfo();
        }

        public void UpdateByBilling_Valrinor(IapConfirmRes res)
        {
            // A confirmed in-app purchase applies the user's money and the modified stack and
            // dressroom items.
            ApplyMoney(res.userMoney);
            ApplyItems(res.modifiedStackItems, res.modifiedDressroomItems);
            LateUpdateInfo();
        }

        public void UpdateByLuckyBoxMPoint_Valrinor(BuyLuckyBoxGoodsRes res)
        {
            ApplyMoney(res.money);
            ApplyItems(res.stackItemInventory, res.dressroomItem);
            LateUpdateInfo();
        }

        public void UpdateByPresentGoods_Valrinor(BuyPresentGoodsRes res)
        {
            // A present purchase updates only money; nothing from the response is applied to the
            // inventory here.
            ApplyMoney(res.userMoney);
            LateUpdateInfo();
        }
    }
}
