/*
 * Holds one step of a crafting sequence: the product slot, the crafting workbench object, and how
 * many of the product the step needs. Progress is read live from user data, or from quest progress
 * when the first step is a quest step. The crafting table data supplies how much each craft
 * consumes and produces.
 */
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using UnityEngine;

public class RsCraftingStepInfo
{
    public CDCraftingDetailSlot CraftingTarget; //제작 대상
    public CDFieldObject CraftingObject;        //제작 하는 제작대의 CDFieldObject 정보
    public bool IsRecipeCrafting = false;       //Recipe를 통해서 제작하는 것인지?

    public int StepIdx;
    /// <summary>
    /// Product id: the first entry of the target's GetItemIdArray, or 0 when any link in that chain
    /// is null or the array is empty.
    /// </summary>
    public int ItemId;
    /// <summary>
    /// The constructor does not set this; while it is 0, IsDone holds for any non-negative
    /// CurrentCount.
    /// </summary>
    public int RequireCount;
    /// <summary>
    /// Cached item table row, loaded on the first ItemName read.
    /// </summary>
    DBC_ItemData ItemData;

    public RsCraftingStepInfo(int StepIdx, CDCraftingDetailSlot CraftingTarget, CDFieldObject CraftingObject, bool IsRecipeCrafting)
    {
        this.StepIdx = StepIdx;
        this.CraftingTarget = CraftingTarget;
        this.CraftingObject = CraftingObject;
        this.IsRecipeCrafting = IsRecipeCrafting;

        this.ItemId = CraftingTarget != null && CraftingTarget.dbcCraftingData != null && CraftingTarget.dbcCraftingData.GetItemIdArray != null && CraftingTarget.dbcCraftingData.GetItemIdArray.Length > 0 ? CraftingTarget.dbcCraftingData.GetItemIdArray[0] : 0;
        this.ItemData = null;
    }

    public string ItemName
    {
        get
        {
            // An id of 0 never triggers a load, so ItemName is empty for a step without a product.
            if (ItemData == null && ItemId != 0)
            {
                ItemData = ZenteDex.GameData.DBC_ItemData.GetData(ItemId);
            }

            if (ItemData != null)
                return ItemData.Name;
            else
                return string.Empty;
        }
    }

    public int CurrentCount
    {
        get
        {
            // The first step reports quest shortcut progress instead of an item count when
            // RsCraftingStepMgr says a quest step is active; a null shortcut counts as 0.
            if (StepIdx == 0)
            {
                if (RsCraftingStepMgr.Get.IsQuestStep())
                {
                    CDQuestStepInfo StepInfo = RsGlobalUserMgr.Get.MyData.Quest.GetShortCutInfo();
                    if (StepInfo != null)
                        return StepInfo.ProgressValue;
                    else
                        return 0;
                }
            }

            if (ItemId != 0)
            {
                // Otherwise the count comes from user data for ItemId, and is 0 when there is no
                // product id.
                return RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(ItemId, true, true);
            }
            else
            {
                return 0;
            }
        }
    }

    public bool IsDone
    {
        get
        {
            return CurrentCount >= RequireCount;
        }
    }

    /// <summary>
    /// Scans ReqItemIdArray for the given id (the parameter hides the field) and returns the
    /// matching ReqItemValueArray entry, the amount of that input one craft uses; returns 0 when
    /// the id is absent.
    /// </summary>
    public int GetCraftingCountPerUnit(int ItemId)
    {
        int RequireItemCount = 0;

        if (CraftingTarget != null && CraftingTarget.dbcCraftingData != null && CraftingTarget.dbcCraftingData.ReqItemIdArray != null)
        {
            for (int i = 0; i < CraftingTarget.dbcCraftingData.ReqItemIdArray.Length; i++)
            {
                if (ItemId == CraftingTarget.dbcCraftingData.ReqItemIdArray[i])
                {
                    return CraftingTarget.dbcCraftingData.ReqItemValueArray[i];
                }
            }
        }

        return RequireItemCount;
    }

    /// <summary>
    /// Output of one craft, taken from the first GetItemValueArray entry; 1 when the table gives
    /// none.
    /// </summary>
    public int GetItemValuePerCraftOnce()
    {
        int Count = 1;

        if (CraftingTarget != null && CraftingTarget.dbcCraftingData != null && CraftingTarget.dbcCraftingData.GetItemValueArray != null && CraftingTarget.dbcCraftingData.GetItemValueArray.Length > 0)
        {
            Count = CraftingTarget.dbcCraftingData.GetItemValueArray[0];
        }

        return Count;
    }
}
