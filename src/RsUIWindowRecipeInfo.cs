/*
 * Shows a recipe item from the inventory in a window. ShowRecipeInfo treats the item's
 * UseAloneValue as a crafting id, looks up the crafting data, takes its first result item, fills
 * both icons, loads the shared CDRecipeInfo.Get context and shows the window. The window stays
 * hidden if any lookup fails. The button handlers then reuse the inventory item, crafting data and
 * result id that the last ShowRecipeInfo call stored.
 */
using UnityEngine;

using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

// 클래스명: RsUIWindowRecipeInfo

[ContextLink(typeof(CDRecipeInfo))]                                  // ##.UI정보클래스객체링크
public class RsUIWindowRecipeInfo : RsUIWindow
{
    public RsUIItemIcon m_RecipeIcon;
    public RsUIItemIcon m_GetItemIcon;

    CDInventoryStackItem m_InventoryItem;

    /// <summary>
    /// A value of 0 means there is no result item, and OnButton_ShowItemInfo then does nothing.
    /// </summary>
    int GetItemId = 0;
    public int CraftId;

    DBC_CraftingData dbcCraftingData;

    public RsUIWindowRecipeInfo()
    {
    }

    // ##.객체초기화
    protected override void OnAwakeUI()                                 // ##.객체초기화
    {
        base.OnAwakeUI();
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
    }

    public void ShowRecipeInfo(CDInventoryStackItem inventoryItem)
    {
        // Reset first so that a failed lookup leaves no result id from an earlier recipe.
        GetItemId = 0;

        m_InventoryItem = inventoryItem;

        CraftId = m_InventoryItem.ItemData.UseAloneValue;

        if (m_RecipeIcon != null)
        {
            m_RecipeIcon.SetItem(m_InventoryItem.ItemData, 0, 0, null);
        }

        dbcCraftingData = DBC_CraftingData.GetData(CraftId);
        if (dbcCraftingData != null)
        {
            // Only the first result id is used; an empty array leaves the window unshown.
            if (dbcCraftingData.GetItemIdArray.Length > 0)
            {
                GetItemId = dbcCraftingData.GetItemIdArray[0];

                DBC_ItemData itemData = DBC_ItemData.GetData(GetItemId);
                if (itemData != null)
                {
                    if (m_GetItemIcon != null)
                    {
                        m_GetItemIcon.SetItem(itemData, 0, 0, null);
                    }

                    // Sets the shared singleton context before linking and showing the window, so
                    // the window shows this recipe's data.
                    CDRecipeInfo.Get.SetRecipeInfo(m_InventoryItem.ItemData, dbcCraftingData, itemData);

                    //상태데이터 링크                    
                    SetContext(CDRecipeInfo.Get);

                    ShowWindow();
                }
            }
        }
    }

    // 클릭: 레시피 사용 
    public void OnButton_UseRecipe()
    {
        // Using a recipe is refused while in a room, and a message box is shown instead.
        if (ObjectManager.instance.InRoom)
        {
            RsString.MsgBox(Ref_MessageBox.BuyRoom_UseItem_Failed);
            return;
        }

        CDCraftingDetailSlot craftingSlot = new CDCraftingDetailSlot(dbcCraftingData);
        RsUIMode.WindowCraftingMake.SetRecipeCraftingMakeWindow(craftingSlot);
    }

    // 클릭: 여는 컨텐츠 보기 
    public void OnButton_OpenContents()
    {
        if (dbcCraftingData != null)
        {
            CDUIOpenConditionRoot openConditionRoot = new CDUIOpenConditionRoot();
            // Fills openConditionRoot from the paired OpenDataIdArray and OpenValueArray before
            // the condition window shows it.
            ContextUtills.IsCheckOpenCondition(dbcCraftingData.OpenDataIdArray, dbcCraftingData.OpenValueArray, openConditionRoot);
            RsUIMode.WindowOpenCondition.SetOpenCondition(transform.position, openConditionRoot);
        }
    }

    // 클릭: 판매하기 
    public void OnButton_ItemSell()
    {
        if (m_InventoryItem != null)
        {
            RsUIMode.WindowItemInfo.SetCurrentStackItem(m_InventoryItem);
            // Offers the whole stack count for sale.
            RsUIMode.WindowItemSell.ShowItemSellWindow(m_InventoryItem.Item_ID, m_InventoryItem.Item_Count);
        }
    }

    // 클릭: 얻는 아이템 정보 보기 
    public void OnButton_ShowItemInfo()
    {
        if (GetItemId != 0)
        {
            RsUIMode.WindowItemInfo.SetShowItemInfo(GetItemId);
        }
    }

    // 클릭: 닫기 
    public void OnButton_CloseWindow()
    {
        CloseWindow();
    }
}
