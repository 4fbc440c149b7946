/*
 * Lists the current promotions from the promotion manager in a scroll view. Showing the window
 * builds the layout and hiding tears it down: each slot's loaded texture is released, the manager
 * is asked to refresh its list, and the layout is cleared. RefreshLayouts updates the slots in
 * place without rebuilding them.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameData;


public class RsUIWindowCashPromotionList : RsUIWindow
{
    public RsUILayoutScrollView ShopItemLayout;
    List<RsUILayoutItem> m_items = new List<RsUILayoutItem>();
    /// <summary>
    /// False on the first show and after OnButton_Close; every UpdateLayoutScroll sets it to true,
    /// so later rebuilds keep the scroll position.
    /// </summary>
    bool m_bScrollPosSave;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
        UpdateLayoutScroll();
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();
        // Textures are released while the slots can still be found, before ClearLayout removes
        // them.
        ReleaseLoadedTexture_LayoutItems();
        RsCashPromotionMgr.Get.RefreshPromotionList();


        m_items.Clear();
        if (null != ShopItemLayout)
        {
            ShopItemLayout.ClearLayout();
        }
    }

    public void UpdateLayoutScroll()
    {
        if (null == ShopItemLayout)
            return;

        var datas = RsCashPromotionMgr.Get.GetLayoutScrollList();
        if (null != datas)
        {
            m_items = ShopItemLayout.AutoSettingLayout(m_bScrollPosSave, datas.Count, datas);
        }
        else
        {
            ShopItemLayout.ClearLayout();
        }

        m_bScrollPosSave = true;
    }

    public void RefreshLayouts()
    {
        if (null == ShopItemLayout)
            return;

        var layouts = ShopItemLayout.FindDrawItems<RsUILayoutCashPromotion>();
        if(null != layouts)
        {
            for (int i = 0; i < layouts.Count; i++)
            {
                var item = layouts[i];
                if (null != item)
                {
                    item.UpdateSlotInfo();
                }
            }
        }

    }


    public void OnButton_Close()
    {
        CloseWindow(this);
        // Resetting the flag makes the next show start from the top of the list.
        m_bScrollPosSave = false;
    }

    void ReleaseLoadedTexture_LayoutItems()
    {
        if (null != ShopItemLayout)
        {
            var layouts = ShopItemLayout.FindDrawItems<RsUILayoutCashPromotion>();
            if (null != layouts)
            {
                for (int i = 0; i < layouts.Count; i++)
                {
                    var item = layouts[i];
                    if (null != item)
                    {
                        if (null != item.m_UrlImageLoader)
                        {
                            item.m_UrlImageLoader.ReleaseLoadedTexture();
                        }
                    }
                }
            }
        }
    }
}
