/*
 * Tracks one quest step's progress against its quest step table row, loaded lazily by StepId and
 * cached in mDbcQuestStepData. The constructor seeds the step from the user's current state for
 * step types that measure state rather than count events. Game events then go through
 * UpdateStepInfo, which changes ProgressValue or IsComplete and reports whether anything changed.
 * GetPassPrice turns the remaining progress into a price. StepId must be set before
 * dbcQuestStepData is read, because the property loads the row that matches it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    [Version(1)]
    public class RsDBQuestStepInfo : RsDBVersion, ICloneable
    {
        /// <summary>
        /// Key for the table row; once it changes, the next read of dbcQuestStepData loads the
        /// matching row again.
        /// </summary>
        public int StepId = 0;

        /// <summary>
        /// Either a running count of events or a snapshot of user state, depending on StepType;
        /// UpdateStepInfo compares it to Value2, or to an expansion MaxCnt for the expand types.
        /// </summary>
        public int ProgressValue = 0;

        public bool IsComplete = false;

        /// <summary>
        /// Cached row, checked against StepId on each read; a clone shares this reference.
        /// </summary>
        protected DBC_QuestStepTable mDbcQuestStepData = null;

        public RsDBQuestStepInfo()
        {

        }
        /// <summary>
        /// Snapshot step types call UpdateStepInfo with ID 0, which skips the item match so
        /// progress is read straight from dbUser; a new step can therefore begin already complete.
        /// </summary>
        public RsDBQuestStepInfo(int id, RsDBUser dbUser)
        {
            StepId = id;
            ProgressValue = 0;
            IsComplete = false;

            // Reading dbcQuestStepData here loads the row for the StepId set just above, so the
            // assignment must come first.
            switch (dbcQuestStepData.StepType)
            {
                case Ref_StepType.LEVELUP:
                case Ref_StepType.DECOPOINT:
                case Ref_StepType.EXPAND_ZONE:
                case Ref_StepType.EXPAND_INVENTORY:
                case Ref_StepType.EXPAND_DRESSROOM:
                case Ref_StepType.PUT_ITEM:
                case Ref_StepType.HAVE_ITEM:
                case Ref_StepType.GIVE_ITEM:
                case Ref_StepType.TOTALDECOPOINT:
                case Ref_StepType.FINISH_QUEST:
                    UpdateStepInfo(0, 0, dbUser);
                    break;
                case Ref_StepType.UPGRADE_ITEM:
                    // Passing Value1 as ID lets the item check succeed when the selected table
                    // item is Value1, and the UPGRADE_ITEM branch then compares that item's group
                    // with itself.
                    UpdateStepInfo(dbcQuestStepData.Value1, 0, dbUser);
                    break;
                case Ref_StepType.WARE_ITEM:
                    {
                        // Walks the equipped items: Char_ID 100 matches Value1 and Char_ID 200
                        // matches Value6. The first match sends a count of 1, and break leaves
                        // only the while loop.
                        IDictionaryEnumerator equipEnumerator = ((IDictionary)dbUser.Char.EquipItemDic).GetEnumerator();
                        while (equipEnumerator.MoveNext())
                        {
                            RsDBEquipItem equipItem = equipEnumerator.Value as RsDBEquipItem;
                            if (dbUser.Char.Char_ID == 100)
                            {
                                if (equipItem.Item_ID == dbcQuestStepData.Value1)
                                {
                                    UpdateStepInfo(equipItem.Item_ID, 1, dbUser);
                                    break;
                                }
                            }
                            else if (dbUser.Char.Char_ID == 200 && equipItem.Item_ID == dbcQuestStepData.Value6)
                            {
                                UpdateStepInfo(equipItem.Item_ID, 1, dbUser);
                                break;
                            }
                        }
                    }
                    break;
            };
        }

        public DBC_QuestStepTable dbcQuestStepData
        {
            get
            {
                // Reloads when nothing is cached or StepId has changed since the last load.
                if (mDbcQuestStepData == null || mDbcQuestStepData.StepId != StepId)
                {
                    mDbcQuestStepData = DBC_QuestStepTable.GetData(StepId, true);
                }
                return mDbcQuestStepData;
            }
        }

        public object Clone()
        {
            // A shallow copy is enough because every field is a value type or the shared cached
            // table row.
            RsDBQuestStepInfo cloneDBQuestStepInfo = (RsDBQuestStepInfo)MemberwiseClone();

            return cloneDBQuestStepInfo;
        }

        // 진행사항 체크
        public bool UpdateStepInfo(int ID, int Value, RsDBUser dbUser)
        {
            // Item 비교.
            int dbTableItem = dbcQuestStepData.IsGenderCheck && dbUser.Char.Char_ID == 200 ? dbcQuestStepData.Value6 : dbcQuestStepData.Value1;
            // With ID 0 or Value1 0 the item check is skipped. Otherwise the event's ID must equal
            // dbTableItem, which is Value6 under IsGenderCheck with Char_ID 200 and Value1
            // otherwise. A mismatch returns false and leaves all state unchanged.
            if ((dbcQuestStepData.Value1 != 0) && ID != 0) {
                if (dbTableItem != ID) {
                    return false;
                }
            }
            
            // Saved to detect below whether this event changed progress.
            int curProgressValue = ProgressValue;

            // The target defaults to Value2; the expand cases replace it.
            int checkProgressValue = dbcQuestStepData.Value2;
            switch (dbcQuestStepData.StepType) {
                case Ref_StepType.BUY_NPC_ITEM:
                case Ref_StepType.CHANGE_CHAR:
                case Ref_StepType.REQUEST_FINISH:
                case Ref_StepType.REQUEST_FINISH_FRIEND:
                case Ref_StepType.REQUEST_ASK:
                    // These types count one per event and ignore Value.
                    ProgressValue += 1;
                    break;
                case Ref_StepType.MOVE_ITEM:
                case Ref_StepType.STORE_ITEM:
                case Ref_StepType.GET_ITEM_FROM_FARMING:
                case Ref_StepType.GET_ITEM_FROM_CRAFTING:
                case Ref_StepType.SELL_ITEM:
                case Ref_StepType.USE_ITEM:
                case Ref_StepType.WARE_ITEM:
                case Ref_StepType.BUY_ITEM:
                case Ref_StepType.REQUEST_FINISH_NPC:
                case Ref_StepType.REQUEST_ASK_ITEM:
                case Ref_StepType.GET_ITEM_FROM_LIST:
                case Ref_StepType.START_FARMING:
                    // These types add the event's amount, e.g. progress 2 plus Value 3 gives 5.
                    ProgressValue += Value;
                    break;
                case Ref_StepType.PUT_ITEM:
                    // Snapshot types overwrite progress with current user state instead of
                    // accumulating.
                    ProgressValue = dbUser.Home.GetFieldItemCount(dbTableItem);
                    break;
                case Ref_StepType.EXPAND_ZONE:
                    // Sets completion directly and leaves ProgressValue untouched, so this type
                    // never goes through the threshold test below.
                    IsComplete = dbUser.Home.IsCheckZoneOpen(dbTableItem);
                    break;
                case Ref_StepType.HAVE_ITEM:
                case Ref_StepType.GIVE_ITEM:
                    ProgressValue = dbUser.Inventory.GetItemCount(dbTableItem, dbUser);
                    break;
                case Ref_StepType.FINISH_QUEST:
                    IsComplete = true;
                    break;
                case Ref_StepType.LEVELUP:
                    ProgressValue = dbUser.LevelInfo.UserLevel;
                    break;
                case Ref_StepType.DECOPOINT:
                    ProgressValue = dbUser.Profile.DecoPoint;
                    break;
                case Ref_StepType.EXPAND_INVENTORY:
                    ProgressValue = dbUser.Inventory.InventorySlotCount;
                    // The target becomes the MaxCnt of the expansion row keyed by the table item,
                    // not Value2.
                    checkProgressValue = DBC_InventoryExpandData.GetData(dbTableItem, true).MaxCnt;
                    break;
                case Ref_StepType.EXPAND_DRESSROOM:
                    ProgressValue = dbUser.Inventory.DressRoomSlotCount;
                    checkProgressValue = DBC_DressroomExpandData.GetData(dbTableItem, true).MaxCnt;
                    break;
                case Ref_StepType.TOTALDECOPOINT:
                    ProgressValue = dbUser.Profile.PlusDecoPoint;
                    break;
                case Ref_StepType.UPGRADE_ITEM:
                    DBC_ItemData invenItemTable = DBC_ItemData.GetData(dbTableItem, true);
                    // Runs only when the event item's group equals the table item's group. It then
                    // totals field and inventory counts for every item of that group and grade,
                    // and one item is enough to complete the step.
                    if (invenItemTable.ItemGroupId == DBC_ItemData.GetData(ID, true).ItemGroupId) {
                        DBC_ItemData itemData = DBC_ItemData.GetData(dbTableItem, true);
                        List<int> ItemList = new List<int>();
                        // 퀘스트 해당 묶음의 모든 ID
                        ItemList = dbUser.Inventory.GetGroupItemID(itemData.ItemGroupId, itemData.Grade);
                        // 필드/인벤에서 확인하여 하나라도 있으면 QUEST 완료 처리
                        int itemCnt = 0;
                        for (int i = 0; i < ItemList.Count; i++) {
                            itemCnt += dbUser.Home.GetFieldItemCount(ItemList[i]);
                            itemCnt += dbUser.Inventory.GetItemCount(ItemList[i], dbUser);
                        }
                        IsComplete = itemCnt > 0;
                    }
                    break;
            }
            
            // Returns true when the step is complete, including already complete before this call,
            // or when progress changed. On a change, reaching the target completes the step,
            // except for GIVE_ITEM. For example, target 5, progress 4, BUY_ITEM with Value 2 gives
            // 6, which completes and returns true.
            if (IsComplete) {
                return true;
            } else if (curProgressValue != ProgressValue) {
                if (ProgressValue >= checkProgressValue && dbcQuestStepData.StepType != Ref_StepType.GIVE_ITEM) {
                    IsComplete = true;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// A fixed price is used as is. Either way the result is rounded up, so 70.2 becomes 71.
        /// </summary>
        public int GetPassPrice()
        {
            float passValue = 0f;

            if (dbcQuestStepData.PassValueFixed)
            {
                passValue = dbcQuestStepData.PassPriceValue;
            }
            else
            {
                // Scales the price by the unfinished share of Value2, e.g. price 100, progress 3
                // of 10 gives 70. Progress at or above Value2, or a zero Value2, gives 0.
                float remainValue = dbcQuestStepData.Value2 == 0 ? 0f : 1.0f - (ProgressValue / (float)dbcQuestStepData.Value2);
                remainValue = Math.Max(0f, remainValue);
                passValue = dbcQuestStepData.PassPriceValue * remainValue;
            }

            return (int)Math.Ceiling(passValue);
        }
    }
}
