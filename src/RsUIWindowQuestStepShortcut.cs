/*
 * Turns a quest step or a daily mission into a shortcut. It builds itemIdlist from the step type
 * and value, asks RsGetItemMgr which quick moves apply, and publishes those flags to the
 * CDQuestStepShortcut context. When the move is exactly one of the listed destinations, it jumps
 * there at once; None does nothing. Any other value, such as a combination of flags, shows this
 * window with the description, progress and step icon. isMissionShortCut, missionShortCutType,
 * mStepInfo and itemIdlist are left by the last Open call and are read later by GetShortCutType
 * and GetItemData.
 */
using System;
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;

[ContextLink(typeof(CDQuestStepShortcut))]
public class RsUIWindowQuestStepShortcut : RsUIWindow
{
    public RsUIItemIcon StepIcon;
    /// <summary>
    /// Set only by OpenStepShortCut, and read by GetShortCutType for non-mission shortcuts, so that
    /// lookup needs a prior OpenStepShortCut call.
    /// </summary>
    CDQuestStepInfo mStepInfo;

    // 바로가기 미션 관련
    bool isMissionShortCut = false;
    Type_ShortcutType missionShortCutType;
    /// <summary>
    /// Rebuilt by SetItemID on each Open call, and read through RsUIMode.WindowQuestStepShortcut by
    /// the quick-move calls.
    /// </summary>
    public List<int> itemIdlist = new List<int>();
    
    protected override void OnShowAfter() {
        base.OnShowAfter();
        SetContext(CDQuestStepShortcut.Get);
    }
    
    /// <summary>
    /// Mission shortcuts return the type passed to OpenStepShortCut_Mission. Quest steps look the
    /// type up through the step table and then the step-type table, using mStepInfo.
    /// </summary>
    public Type_ShortcutType GetShortCutType()
    {
        if (isMissionShortCut)
        {
            return missionShortCutType;
        }
        else
        {
            DBC_QuestStepTable questTable = DBC_QuestStepTable.GetData(mStepInfo.StepId, false);
            DBC_StepType stepType = DBC_StepType.GetData((Int32)questTable.StepType, true);
            return stepType.ShortcutType;
        }
    }
    

    public void OpenStepShortCut(CDQuestStepInfo StepInfo, CDQuestStep Step) {
        // Clears the mission flag so that GetShortCutType uses the step table for this step.
        isMissionShortCut = false;
        mStepInfo = StepInfo;

        DBC_QuestStepTable dbcStep = DBC_QuestStepTable.GetData(StepInfo.StepId, false);
        // IsGenderGirl picks Value1, otherwise Value6; this value drives both the item list and
        // the step icon.
        int value1 = IsGenderGirl(dbcStep) ? dbcStep.Value1 : dbcStep.Value6;
        
        SetItemID(dbcStep.StepType, value1);

        CDQuestStepShortcut.Get.IsShowNpcIcon = false;
     
        eQuickMove MoveType = RsGetItemMgr.GetQuestItemQuickMove(itemIdlist, dbcStep.StepType);

        // Each flag tests one bit, so several destinations can be true at once.
        CDQuestStepShortcut.Get.IsToInven = (MoveType & eQuickMove.Inven) == eQuickMove.Inven;
        CDQuestStepShortcut.Get.ToInvenParent = (MoveType & eQuickMove.InvenParent) == eQuickMove.InvenParent;
        CDQuestStepShortcut.Get.IsToFarming = (MoveType & eQuickMove.Farm) == eQuickMove.Farm;
        CDQuestStepShortcut.Get.IsToCrafting = (MoveType & eQuickMove.Crafting) == eQuickMove.Crafting;
        CDQuestStepShortcut.Get.IsToShop = (MoveType & eQuickMove.Shop) == eQuickMove.Shop;
        CDQuestStepShortcut.Get.IsToNpcShop = (MoveType & eQuickMove.ShopNpc) == eQuickMove.ShopNpc;
        CDQuestStepShortcut.Get.IsToMarket = (MoveType & eQuickMove.Market) == eQuickMove.Market;
        CDQuestStepShortcut.Get.IsToRequestBoard = (MoveType & eQuickMove.Request) == eQuickMove.Request;
        CDQuestStepShortcut.Get.IsToField = (MoveType & eQuickMove.FieldObject) == eQuickMove.FieldObject;
        CDQuestStepShortcut.Get.IsToDressroom = (MoveType & eQuickMove.Dressroom) == eQuickMove.Dressroom;
        // Farming steps show the farm-start option in place of the plain farming one.
        if (dbcStep.StepType == Ref_StepType.START_FARMING) {
            CDQuestStepShortcut.Get.IsToFarming = false;
            CDQuestStepShortcut.Get.IsFarmStart = (MoveType & eQuickMove.FarmStart) == eQuickMove.FarmStart;
        } else
            CDQuestStepShortcut.Get.IsFarmStart = false;

        // Only an exact single listed value jumps straight away. For example, Shop alone jumps,
        // while Shop combined with Farm falls to default and shows the window with both flags set.
        switch (MoveType) {
            case eQuickMove.Shop:
            case eQuickMove.Farm:
            case eQuickMove.Market:
            case eQuickMove.Request:
            case eQuickMove.Crafting:
            case eQuickMove.ShopNpc:
            case eQuickMove.FriendVisit:
            case eQuickMove.Inven:
            case eQuickMove.FarmStart:
            case eQuickMove.FieldObject:
            case eQuickMove.Dressroom:
            case eQuickMove.InvenParent:
            case eQuickMove.CashShop:
                // The quest NPC is dismissed before the jump.
                RsUIMode.WindowQuestMain.OutQuestNpc();
                // Upgrade shortcuts pass the whole list of lower-grade items. The others pass only
                // the first item's data, which is null when the list is empty.
                if (GetShortCutType() == Type_ShortcutType.UPGRADESHORTCUT)
                {
                    RsGetItemMgr.OnClickQuickMove(MoveType, RsUIMode.WindowQuestStepShortcut.itemIdlist);
                }
                else
                {
                    RsGetItemMgr.OnClickQuickMove(MoveType, RsUIMode.WindowQuestStepShortcut.GetItemData());
                }
                
                
                break;
            case eQuickMove.None:
                break;
            default:
                this.ShowWindow();
                CDQuestStepShortcut.Get.QuestTitle = CDQuestMain.Get.QuestTitle;

                CDQuestStepShortcut.Get.StepDesc = IsGenderGirl(dbcStep) ? dbcStep.StepDesc : dbcStep.StepDescMale;
                CDQuestStepShortcut.Get.ProgressValue = Step.ProgressValue;
                CDQuestStepShortcut.Get.ComplateValue = Step.ComplateValue;
                // The icon is set only when the list has ids, and it shows value1 itself rather
                // than an entry of the list.
                if (itemIdlist.Count != 0)
                {
                    switch (dbcStep.StepType)
                    {
                        case Ref_StepType.START_FARMING: StepIcon.SetItem(value1, Ref_IconDataType.FARM);
                            break;
                        default: StepIcon.SetItem(value1, Ref_IconDataType.ITEM);
                            break;
                    }
                }

                EventExecuteUpdateInfo();
                break;
        }
    }

    /// <summary>
    /// Always clears the list first. Farming adds the farm's ItemId when its item array is
    /// non-empty. Upgrade adds every other item in the base item's group with a lower grade: a
    /// grade-3 base, with group grades 1, 2, 3 and 4, adds the grade 1 and 2 items. An unknown
    /// upgrade base leaves the list empty, and any other type adds Value as is.
    /// </summary>
    void SetItemID(Ref_StepType StepType, int Value)
    {
        itemIdlist.Clear();
        switch (StepType) {
            case Ref_StepType.START_FARMING:
                DBC_FarmData dbcFarm = DBC_FarmData.GetData(Value, false);
                if (dbcFarm.GetItemIdArray.Length > 0)
                {
                    itemIdlist.Add(dbcFarm.ItemId);
                }

                break;
            case Ref_StepType.UPGRADE_ITEM:
                DBC_ItemData baseItem = DBC_ItemData.GetData(Value, true);
                if (baseItem != null)
                {
                    List<DBC_ItemData> allitem = DBC_ItemData.GetAll();
                    for (int i = 0; i < allitem.Count; i++)
                    {
                        DBC_ItemData itemdata = allitem[i];
                        if (baseItem.ItemId == itemdata.ItemId)
                        {
                            continue;
                        }
                        if (baseItem.ItemGroupId == itemdata.ItemGroupId)
                        {
                            if (baseItem.Grade > itemdata.Grade)
                            {
                                itemIdlist.Add(itemdata.ItemId);
                            }
                        }
                    }
                }
                break;
            default:
                itemIdlist.Add(Value);
                break;
        }
    }

    /// <summary>
    /// Returns the data of the first listed id, or null when the list is empty.
    /// </summary>
    public DBC_ItemData GetItemData()
    {
        if (itemIdlist.Count == 0)
        {
            return null;
        }
        DBC_ItemData itemData = DBC_ItemData.GetData(itemIdlist[0], true);
        
        return itemData;
    }

    /// <summary>
    /// Returns false only when the step has the gender check set and Char_ID is 200; callers then
    /// use Value6 or StepDescMale.
    /// </summary>
    bool IsGenderGirl(DBC_QuestStepTable dbcQuestStepTable) {
        if (dbcQuestStepTable.IsGenderCheck)
            if (RsGlobalUserMgr.Get.MyData.Char.Char_ID == 200)
                return false;
        return true;
    }

    // 일일 미션 바로가기
    public void OpenStepShortCut_Mission(DBC_DailyMissionInfoTable dbcQuestStepTable, Type_ShortcutType shortCutType, int ProgressValue, int CompleteValue)
    {
        // Mission variant of OpenStepShortCut. The shortcut type comes from the caller, the value
        // is always Value1 with no gender choice, progress comes from the arguments, and the quest
        // NPC is not dismissed before a jump.
        isMissionShortCut = true;
        missionShortCutType = shortCutType;
        int value1 = dbcQuestStepTable.Value1;
        
        SetItemID(dbcQuestStepTable.StepType, value1);

        CDQuestStepShortcut.Get.IsShowNpcIcon = false;
        
        eQuickMove MoveType = RsGetItemMgr.GetQuestItemQuickMove(itemIdlist, dbcQuestStepTable.StepType);

        CDQuestStepShortcut.Get.IsToInven = (MoveType & eQuickMove.Inven) == eQuickMove.Inven;
        CDQuestStepShortcut.Get.ToInvenParent = (MoveType & eQuickMove.InvenParent) == eQuickMove.InvenParent;
        CDQuestStepShortcut.Get.IsToFarming = (MoveType & eQuickMove.Farm) == eQuickMove.Farm;
        CDQuestStepShortcut.Get.IsToCrafting = (MoveType & eQuickMove.Crafting) == eQuickMove.Crafting;
        CDQuestStepShortcut.Get.IsToShop = (MoveType & eQuickMove.Shop) == eQuickMove.Shop;
        CDQuestStepShortcut.Get.IsToNpcShop = (MoveType & eQuickMove.ShopNpc) == eQuickMove.ShopNpc;
        CDQuestStepShortcut.Get.IsToMarket = (MoveType & eQuickMove.Market) == eQuickMove.Market;
        CDQuestStepShortcut.Get.IsToRequestBoard = (MoveType & eQuickMove.Request) == eQuickMove.Request;
        CDQuestStepShortcut.Get.IsToField = (MoveType & eQuickMove.FieldObject) == eQuickMove.FieldObject;
        CDQuestStepShortcut.Get.IsToDressroom = (MoveType & eQuickMove.Dressroom) == eQuickMove.Dressroom;
        if (dbcQuestStepTable.StepType == Ref_StepType.START_FARMING) {
            CDQuestStepShortcut.Get.IsToFarming = false;
            CDQuestStepShortcut.Get.IsFarmStart = (MoveType & eQuickMove.FarmStart) == eQuickMove.FarmStart;
        } else
            CDQuestStepShortcut.Get.IsFarmStart = false;

        switch (MoveType) {
            case eQuickMove.Shop:
            case eQuickMove.Farm:
            case eQuickMove.Market:
            case eQuickMove.Request:
            case eQuickMove.Crafting:
            case eQuickMove.ShopNpc:
            case eQuickMove.FriendVisit:
            case eQuickMove.Inven:
            case eQuickMove.FarmStart:
            case eQuickMove.FieldObject:
            case eQuickMove.Dressroom:
            case eQuickMove.InvenParent:
            case eQuickMove.CashShop:
                // Uses the caller's shortcut type directly rather than GetShortCutType.
                if (shortCutType == Type_ShortcutType.UPGRADESHORTCUT)
                {
                    RsGetItemMgr.OnClickQuickMove(MoveType, RsUIMode.WindowQuestStepShortcut.itemIdlist);
                }
                else
                {
                    RsGetItemMgr.OnClickQuickMove(MoveType, RsUIMode.WindowQuestStepShortcut.GetItemData());
                }
                
                break;
            case eQuickMove.None:
                break;
            default:
                this.ShowWindow();
                // The title field takes the mission's StepDesc.
                CDQuestStepShortcut.Get.QuestTitle = dbcQuestStepTable.StepDesc;
                
                // 우선 미션 설명을 보이게 하고, 없으면 과제의 설명을 보이게 한다
                CDQuestStepShortcut.Get.StepDesc = !dbcQuestStepTable.MissionDesc.Equals(string.Empty) ? dbcQuestStepTable.MissionDesc : dbcQuestStepTable.StepDesc;
                CDQuestStepShortcut.Get.ProgressValue = ProgressValue;
                CDQuestStepShortcut.Get.ComplateValue = CompleteValue;
                if (itemIdlist.Count != 0)
                {
                    switch (dbcQuestStepTable.StepType)
                    {
                        case Ref_StepType.START_FARMING: StepIcon.SetItem(value1, Ref_IconDataType.FARM);
                            break;
                        default: StepIcon.SetItem(value1, Ref_IconDataType.ITEM);
                            break;
                    }
                }

                EventExecuteUpdateInfo();
                break;
        }
    }
}
