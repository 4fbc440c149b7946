/*
 * Shows the rewards chosen in the selection window, then sends the request to open the box with
 * them. ShowTreasureBox takes the picked items and the box item ID, sets the box icon, rebuilds
 * the distinct ID list used by the request and lists one slot per pick. OnClick_Open sends the
 * stored ID and list. Close resets the selection window through its init before closing this one.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using System.Collections.Generic;

public class RsUIWindowTreasureBoxSelectConfirm : RsUIWindow
{
    public UISprite Sprite_Item_Icon;
    public RsUILayoutScrollView ItemListScrollView;
    public UIRect ItemListRect;


    public delegate bool _OnButtonOpen(long itemClientKey);
    public delegate bool _OnButtonSell(long itemClientKey);

    private CDInventoryStackItem mCurrentStackItem;
    private int mItemId;

    /// <summary>
    /// Distinct reward IDs sent with the open request; each ShowTreasureBox call rebuilds the list.
    /// </summary>
    private List<int> SelectItemList = new List<int>();


    //선택한 보물상자 정보 셋팅
    public void ShowTreasureBox(List<SelectTreasureItem> itemIdList, int itemId)
    {
        if (itemIdList != null)
        {
            mItemId = itemId;
            //선택된 보물상자의 이미지 셋팅
            DBC_ItemData data = DBC_ItemData.GetData(itemId, true);
            // If no item data exists for the ID, the icon is left as it was.
            if (data != null)
            {
                RsUIAtlasManager.Get.SetSpriteInfo(Sprite_Item_Icon, data.AtlasType, data.IconId);
            }

            //선택된 보물상자 아이템 리스트 셋팅
            SelectItemList.Clear();

            List<RsUILayoutItem.DrawData> drawItems = new List<RsUILayoutItem.DrawData>();
            for (int i = 0; i < itemIdList.Count; i++)
            {
                int itemID = itemIdList[i].ItemID;
                // A repeated ID is sent only once, but each pick still gets its own slot.
                if (!SelectItemList.Contains(itemID))
                {
                    SelectItemList.Add(itemID);
                }
                drawItems.Add(new RsUILayoutTreasureItemSlot.ItemData(itemID, itemIdList[i].ItemCount, ItemListRect));
            }

            ItemListScrollView.AutoSettingLayout(false, drawItems.Count, drawItems);

            ShowWindow();
        }
    }

    //보물상자 개봉 요청
    public void OnClick_Open()
    {
        // Uses the box ID and ID list stored by the last ShowTreasureBox call.
        RsTask.Get.Request(RsRequest.OpenSelectBox(mItemId, SelectItemList), false, null, 100, 0);
    }

    //창 닫기
    public void Close()
    {
        // Resetting the selection window first means that closing here returns the player to an
        // empty selection with its open button disabled.
        RsUIMode.WindowTreaseurSelectBox.init();
        CloseWindow();
    }



    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
    }

    protected override void OnShowBefore()
    {
        base.OnShowBefore();
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();
    }

    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();
    }
}
