/*
 * Fills a popup scroll list with item slots from one of three sources: content entries, goods ids
 * or network rewards. Each SetItemList overload turns its input into slot draw data clipped by
 * ClippingRect, keeping input order, and passes the list to UpdateLayoutScrollView, which lays it
 * out and raises the update event.
 */
using ZenteDex.GameData;
using System.Collections.Generic;

/// <summary>
/// 타임라인 선물, 보상 물품 팝업
/// </summary>
public class RsUIWindowTimelinePopupItem : RsUIWindow 
{
    public RsUILayoutScrollView ItemScrollView = null;
    public UIRect ClippingRect = null;

    public void SetItemList(List<ContentInfo> Contents)
    {
        // An empty input gives an empty draw list, which is still passed on and laid out.
        List<RsUILayoutItem.DrawData> drawItemDatas = new List<RsUILayoutItem.DrawData>();
        for (int i = 0; i < Contents.Count; i++)
        {
            ContentInfo GiftItemInfo = Contents[i];

            // Zone-open and farm contents get zone and farm icons; every other content type is
            // drawn as an item icon.
            if (GiftItemInfo.Type == Ref_OpenContentType.ZONEOPEN)
                drawItemDatas.Add(new RsUILayoutTimelinePopupItemSlot.ItemSlotData(GiftItemInfo.ID, Ref_IconDataType.ZONE, ClippingRect));
            else if (GiftItemInfo.Type == Ref_OpenContentType.FARM)
                drawItemDatas.Add(new RsUILayoutTimelinePopupItemSlot.ItemSlotData(GiftItemInfo.ID, Ref_IconDataType.FARM, ClippingRect));
            else
                drawItemDatas.Add(new RsUILayoutTimelinePopupItemSlot.ItemSlotData(GiftItemInfo.ID, Ref_IconDataType.ITEM, ClippingRect));
        }
        UpdateLayoutScrollView(drawItemDatas);
    }

    public void SetItemList(List<int> LBGoodsIDs)
    {
        List<RsUILayoutItem.DrawData> drawItemDatas = new List<RsUILayoutItem.DrawData>();
        for (int i = 0; i < LBGoodsIDs.Count; i++)
        {
            int LBGoodsID = LBGoodsIDs[i];
            drawItemDatas.Add(new RsUILayoutTimelinePopupItemSlot.ItemSlotData(LBGoodsID, ClippingRect));
        }
        UpdateLayoutScrollView(drawItemDatas);
    }

    public void SetItemList(List<ZenteDex.Network.Reward> Rewards)
    {
        List<RsUILayoutItem.DrawData> drawItemDatas = new List<RsUILayoutItem.DrawData>();
        for (int i = 0; i < Rewards.Count; i++)
        {
            ZenteDex.Network.Reward Reward = Rewards[i];
            drawItemDatas.Add(new RsUILayoutTimelinePopupItemSlot.ItemSlotData(Reward, ClippingRect));
        }
        UpdateLayoutScrollView(drawItemDatas);
    }

    void UpdateLayoutScrollView(List<RsUILayoutItem.DrawData> ItemDatas)
    {
        // Without a scroll view the layout step is skipped, but the update event still fires.
        if (ItemScrollView != null)
            ItemScrollView.AutoSettingLayout(false, ItemDatas.Count, ItemDatas);

        EventExecuteUpdateInfo();
    }
}
