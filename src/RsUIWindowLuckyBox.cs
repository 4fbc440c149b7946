/*
 * Lucky box list window that fills a scroll layout and can highlight one box. Showing queues an
 * RsTask_LuckyBoxList task rather than building the list directly. UpdateLayoutScroll rebuilds the
 * layout from RsLuckyBoxMgr and then applies any pending focus request. A request made by
 * FocusIndicatorByLuckyBoxID is consumed by the next rebuild, which marks and centres the matching
 * slot.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenteDex.GameData;
using Valrinor;

public class RsUIWindowLuckyBox : RsUIWindow
{
    public RsUILayoutScrollView ShopItemLayout;

    /// <summary>
    /// Zero means no pending focus; SettingIndicator resets it after every rebuild.
    /// </summary>
    int FocusIndicatorId = 0;
    eRsIndicatorOption FocusIndicatorOption = 0;

    List<RsUILayoutItem> m_items = new List<RsUILayoutItem>();

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
        // The list is not built here; the queued task is added at the next task position.
        RsTask.Get.AddTaskAtNext(new RsTask_LuckyBoxList());
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();
        m_items.Clear();
        if(null != ShopItemLayout)
            ShopItemLayout.ClearLayout();
    }

    public void FocusIndicatorByLuckyBoxID( int LuckyBoxId, eRsIndicatorOption option )
    {
        // Only stored; nothing is highlighted until UpdateLayoutScroll next runs.
        FocusIndicatorId = LuckyBoxId;
        FocusIndicatorOption = option;
    }

    public void UpdateLayoutScroll()
    {
        if( null == ShopItemLayout)     return;

        List<RsUILayoutItem.DrawData> listLvData = RsLuckyBoxMgr.Get.GetLayoutScrollList();
        if (listLvData != null)
        {
            m_items = ShopItemLayout.AutoSettingLayout( false, listLvData.Count, listLvData);

            SettingIndicator();

        }
        else
        {
            // A null list from the manager leaves the layout empty.
            ShopItemLayout.ClearLayout();
        }
    }

    void SettingIndicator()
    {
        if (m_items != null)
        {
            if (FocusIndicatorId != 0)
            {
                RsUILayoutItem focusItem = null;
                // Slots are reset to None only until the first match; the loop breaks there, so
                // slots after it keep their earlier indicator option.
                for (int i = 0; i < m_items.Count; i++)
                {
                    RsUILayoutItem item = m_items[i];

                    RsUILayoutLuckyBoxSlot.ItemSlotData itemSlotData =
                        item.GetDrawData<RsUILayoutLuckyBoxSlot.ItemSlotData>();
                    if (itemSlotData != null)
                    {
                        itemSlotData.IndicatorOption = eRsIndicatorOption.None;
                        if (itemSlotData.IsEqualLBId(FocusIndicatorId) == true)
                        {
                            itemSlotData.IndicatorOption = FocusIndicatorOption;
                            focusItem = item;
                            break;
                        }
                    }
                }

                if (focusItem != null)
                {
                    ShopItemLayout.FocusLayoutRect(focusItem, eRsLayoutAlign.Center);
                }

                // Redraws the indicator on every laid-out slot, even when no slot matched.
                List<RsUILayoutItem> items = ShopItemLayout.GetLayoutItems();
                for (int i = 0; i < items.Count; i++)
                {
                    RsUILayoutItem item = items[i];
                    RsUILayoutLuckyBoxSlot layout = item.GetDrawItem<RsUILayoutLuckyBoxSlot>();
                    if (layout != null)
                        layout.UpdateIndicator();
                }
            }
        }

        // Cleared even when no match was found or m_items is null, so a focus request is used for
        // one rebuild only.
        FocusIndicatorId = 0;
    }

    public void UpdateLayoutTagInfo()
    {
        if (null == ShopItemLayout) return;
        // Asks every lucky box slot in the layout to refresh its tag info; the box info window
        // calls this when it appears.
        List<RsUILayoutLuckyBoxSlot> slotList = ShopItemLayout.FindDrawItems<RsUILayoutLuckyBoxSlot>();        
        if(slotList != null)
        {
            for(int i = 0; i < slotList.Count; ++i)
            {
                RsUILayoutLuckyBoxSlot currentSlot = slotList[i];
                if(null != currentSlot){
                    currentSlot.UpdateTagInfo();
                }
            }
        }
    }

    public void OnButton_ItemGuide()
    {
        RsPlatformMgr.Get.ShowWebPage(ZenteDex.GameContext.CDLoading.Get.LuckyBoxGuideUrl);
    }
}
