/*
 * Window describing a box item from the inventory. ShowTreasureBox stores the item and box data
 * and fills the icon and labels. If the box allows a preview, it also lists the possible rewards,
 * sorted. Rewards are gathered from the box's select lists or its seven random lists, and random
 * rates are summed per item id for GetBoxItemRate. The open button hands SELECT boxes to the
 * select window and sends an open request for other types; selling is handled only in MyHome or
 * Room.
 */
using UnityEngine;
using System.Collections.Generic;

public class RsUIWindowTreasureBox : RsUIWindow
{
    public UISprite Sprite_Item_Icon;
    public UIWidget Widget_Box_Info;
    public UIWidget Widget_ItemList;
    public UIWidget Widget_Blind_Info;
    public UILabel Label_ItemName;
    public UILabel Label_ItemInfo;
    public UILabel Label_ItemTypeInfo;
    public RsUILayoutScrollView ItemListScrollView;
    public UIRect ItemListRect;
    /// <summary>
    /// Used by the open and sell buttons; set only by ShowTreasureBox.
    /// </summary>
    ZenteDex.GameContext.CDInventoryStackItem mCurrentStackItem;
    ZenteDex.GameData.DBC_BoxData mBoxData;

    int BoxId;
    int ItemID;
    string IconId;
    ZenteDex.GameData.Type_BoxItemType BoxType;

    [HideInInspector]
    public string BoxName;

    /// <summary>
    /// Total rate per reward item id across all lists; rebuilt only when a preview list is built.
    /// </summary>
    Dictionary<int,int> ItemRateDic = new Dictionary<int, int>();

    public void ShowTreasureBox(ZenteDex.GameContext.CDInventoryStackItem item, ZenteDex.GameData.DBC_BoxData BoxData)
    {
        // Null item or box data leaves the window closed and its stored state unchanged.
        if (item != null && BoxData != null)
        {
            mCurrentStackItem = item;
            mBoxData = BoxData;
            BoxId = BoxData.BoxId;
            BoxName = item.ItemData.Name;
            BoxType = (ZenteDex.GameData.Type_BoxItemType)BoxData.BoxType;
            IconId = item.ItemData.IconId;
            ItemID = item.ItemData.ItemId;
            RsUIAtlasManager.Get.SetSpriteInfo(Sprite_Item_Icon, item.ItemData.AtlasType, IconId);
            RsUtil.SetLabelText(Label_ItemName, item.ItemData.Name);
            RsUtil.SetLabelText(Label_ItemInfo, item.ItemData.Desc);

            // Without a preview only the blind info shows and no reward list is built.
            SetPreview(BoxData.IsPreview);
            if (BoxData.IsPreview)
            {                
                SetItemList(BoxData);
            }
            

            this.ShowWindow();
        }
    }

    public void SetPreview(bool isPreview)
    {
        RsUtil.SetActive(Widget_ItemList, isPreview);
        RsUtil.SetActive(Widget_Blind_Info, !isPreview);
    }

    public void SetItemList(ZenteDex.GameData.DBC_BoxData BoxData)
    {
        List<RsUILayoutItem.DrawData> ItemDataList = new List<RsUILayoutItem.DrawData>();
        List<TreasureItemData> ItemList = new List<TreasureItemData>();

        ItemRateDic.Clear();

        // Box type 2 lists its selectable rewards with no rates; every other type lists its random
        // groups.
        if (BoxData.BoxType == 2)
        {
            RsUtil.SetLabelText(Label_ItemTypeInfo, string.Format(RsString.Get( ZenteDex.GameData.Ref_GameString.Box_Select_Desc), BoxData.SelRewItemCnt));
            GetRewItemIds(BoxData.SelRewItemIdListArray, BoxData.SelRewCntListArray, null, ref ItemList);
        }
        else
        {
            // n1 counts non-empty random groups for the description: if groups 1, 3 and 4 are
            // non-empty, it is 3.
            int n1 = 0;
            if (BoxData.RanRew1ItemIdListArray.Length > 0) n1++;
            if (BoxData.RanRew2ItemIdListArray.Length > 0) n1++;
            if (BoxData.RanRew3ItemIdListArray.Length > 0) n1++;
            if (BoxData.RanRew4ItemIdListArray.Length > 0) n1++;
            if (BoxData.RanRew5ItemIdListArray.Length > 0) n1++;
            if (BoxData.RanRew6ItemIdListArray.Length > 0) n1++;
            if (BoxData.RanRew7ItemIdListArray.Length > 0) n1++;

            RsUtil.SetLabelText(Label_ItemTypeInfo, string.Format(RsString.Get(ZenteDex.GameData.Ref_GameString.Box_Random_Desc), n1));
            GetRewItemIds(BoxData.RanRew1ItemIdListArray, BoxData.RanRew1CntListArray, BoxData.RanRew1CntRateListArray, ref ItemList);
            GetRewItemIds(BoxData.RanRew2ItemIdListArray, BoxData.RanRew2CntListArray, BoxData.RanRew2CntRateListArray, ref ItemList);
            GetRewItemIds(BoxData.RanRew3ItemIdListArray, BoxData.RanRew3CntListArray, BoxData.RanRew3CntRateListArray, ref ItemList);
            GetRewItemIds(BoxData.RanRew4ItemIdListArray, BoxData.RanRew4CntListArray, BoxData.RanRew4CntRateListArray, ref ItemList);
            GetRewItemIds(BoxData.RanRew5ItemIdListArray, BoxData.RanRew5CntListArray, BoxData.RanRew5CntRateListArray, ref ItemList);
            GetRewItemIds(BoxData.RanRew6ItemIdListArray, BoxData.RanRew6CntListArray, BoxData.RanRew6CntRateListArray, ref ItemList);
            GetRewItemIds(BoxData.RanRew7ItemIdListArray, BoxData.RanRew7CntListArray, BoxData.RanRew7CntRateListArray, ref ItemList);
        }

        // Orders by rate, then item id, then count, using RsUtil.SortByIndex for each comparison.
        ItemList.Sort((TreasureItemData left, TreasureItemData right) =>
        {
            int ret = 0;
            int leftRate = left.ItemRate;
            int rightRate = right.ItemRate;

            int rateIndex = RsUtil.SortByIndex(leftRate, rightRate);
            if (0 == rateIndex)
            {
                int ItemIndex = RsUtil.SortByIndex(left.ItemId, right.ItemId);
                if (0 == ItemIndex)
                {
                    int CountIndex = RsUtil.SortByIndex(left.ItemCount, right.ItemCount);
                    ret = CountIndex;
                }
                else
                {
                    ret = ItemIndex;
                }
            }
            else
            {
                ret = rateIndex;
            }
            return ret;
        });
        for (int i = 0; i < ItemList.Count; i++)
        {
            // Each entry carries item id, count and the shared list rect; rates are not passed on.
            ItemDataList.Add(new RsUILayoutTreasureItemSlot.ItemData(ItemList[i].ItemId, ItemList[i].ItemCount,ItemListRect));
        }

        ItemListScrollView.AutoSettingLayout(false, ItemDataList.Count, ItemDataList);
    }

    /// <summary>
    /// Appends one entry per index from the parallel id, count and optional rate arrays, and adds
    /// each rate to the item's total. A null RateList gives rate 0.
    /// </summary>
    void GetRewItemIds(int[] list, int[] Countlist,int[] RateList, ref List<TreasureItemData> mItemList)
    {
        // If a count or rate array is shorter than the id array, the index exception lands in the
        // empty catch below, and entries added before it remain.
        try
        {
            for (int i = 0; i < list.Length; i++)
            {
                int n1 = list[i];
                int n2 = Countlist[i];
                int n3 = RateList != null ? RateList[i] : 0;

                TreasureItemData data = new TreasureItemData();
                data.ItemId = n1;
                data.ItemCount = n2;
                data.ItemRate = n3;

                // TreasureItemData does not override Equals, so Contains compares references and
                // every new entry is added, duplicates included.
                if (!mItemList.Contains(data))
                {
                    mItemList.Add(data);
                }
                if(ItemRateDic.ContainsKey(n1))
                {
                    // Rates for one id add up: id 5 at 30 in group 1 and 20 in group 4 gives 50.
                    ItemRateDic[n1] += n3;
                }
                else
                {
                    ItemRateDic.Add(n1,n3);
                }
            }
        }
        catch (System.Exception)
        {

        }
    }

    public void OnClick_Open()
    {
        // SELECT boxes open the select window with the same stack item; other types request a
        // random open by the stack's item id.
        if(BoxType == ZenteDex.GameData.Type_BoxItemType.SELECT)
        {
            RsUIMode.WindowTreaseurSelectBox.ShowTreasureSelectBox(mCurrentStackItem, mBoxData);
        }
        else
        {
            RsTask.Get.Request(RsRequest.OpenRandomBox(mCurrentStackItem.Item_ID));
        }
    }

    public void OnClick_Sell()
    {
        // Outside MyHome and Room fields the click does nothing.
        if (ObjectManager.instance.CurFieldType != FieldType.MyHome && ObjectManager.instance.CurFieldType != FieldType.Room)
            return;

        ZenteDex.GameContext.CDInventoryStackItem item = mCurrentStackItem;
        int id = 0;
        int count = 1;
        // With no stored item the sell window gets id 0 and count 1.
        if (item != null)
        {
            id = item.Item_ID;
            count = item.Item_Count;
        }

        RsUIMode.WindowItemInfo.SetCurrentStackItem(item);
        RsUIMode.WindowItemSell.ShowItemSellWindow(id, count);
    }
    public int GetBoxId()
    {
        return BoxId;
    }

    public int GetItemId()
    {
        return ItemID;
    }
    public string GetItemIconId()
    {
        return IconId;
    }
    /// <summary>
    /// Returns the summed rate from the last built preview, or 0 for an id not in it.
    /// </summary>
    public int GetBoxItemRate(int itemId)
    {
        int rate = 0;
        ItemRateDic.TryGetValue(itemId, out rate);
        
        return rate;
    }
    public void Close()
    {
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

/// <summary>
/// Reward entry for sorting and building the preview list; as a class with no Equals override,
/// instances compare by reference.
/// </summary>
internal class TreasureItemData
{
    public int ItemId;
    public int ItemCount;
    public int ItemRate;
}
