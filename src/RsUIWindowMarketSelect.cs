/*
 * Lists inventory items the user can pick for a market registration, filtered by item-type tab.
 * Tab handlers call back into UpdateMarketSelectTabByType, which rebuilds the list only when the
 * tab actually changes. ShowMarketSelectWindow resets to the start tab, fills the list and enters
 * the select UI mode, and OnShowAfter then switches on the matching toggle.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using System.Collections.Generic;
using UnityEngine;

public class RsUIWindowMarketSelect : RsUIWindow
{
    public RsUILayoutScrollView MarketSelectLayoutScrollView;

    private Ref_ItemType m_CurrentTabType;
    /// <summary>
    /// The tab that each opening of the window starts on.
    /// </summary>
    private Ref_ItemType StartTabType;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        // 최초 클릭 탭 처리
        UIToggle[] selectTabToggles = GetComponentsInChildren<UIToggle>();
        foreach (var toggle in selectTabToggles)
        {
            RsUISelectTabHandler openTabHanlder = toggle.GetComponent<RsUISelectTabHandler>();
            if (openTabHanlder != null)
            {
                // Every tab handler gets the same callback, so a tab click rebuilds the list for
                // that tab's type.
                openTabHanlder.SetUpdateFunc(UpdateMarketSelectTabByType);
            }
        }
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        // 최초 클릭 탭 처리
        UIToggle[] selectTabToggles = GetComponentsInChildren<UIToggle>();
        foreach (var toggle in selectTabToggles)
        {
            RsUISelectTabHandler openTabHanlder = toggle.GetComponent<RsUISelectTabHandler>();
            if (openTabHanlder != null)
            {
                // The toggle matching StartTabType is turned on and the others off; toggles
                // without a handler are left unchanged.
                if (StartTabType == openTabHanlder.m_TabType)
                {
                    toggle.value = true;
                }
                else
                {
                    toggle.value = false;
                }
            }
        }
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        if (MarketSelectLayoutScrollView != null)
        {
            MarketSelectLayoutScrollView.ClearLayout(false);
        }
    }

    public void ShowMarketSelectWindow()
    {
        m_CurrentTabType = StartTabType;

        UpdateLayoutScrollView();

        RsUIMode.Begin(eRsUIMode.Market_Select, RsUIMode.eOption.useWindowTask);
    }

    public void UpdateMarketSelectTabByType(Ref_ItemType ItemType)
    {
        // Selecting the tab that is already current does nothing, which avoids rebuilding an
        // identical list.
        if(m_CurrentTabType == ItemType)
        {
            return;
        }

        m_CurrentTabType = ItemType;
        UpdateLayoutScrollView();
    }

    public void UpdateLayoutScrollView()
    {
        if (MarketSelectLayoutScrollView != null)
        {
            List<CDInventoryItem> InvenList = RsGlobalUserMgr.Get.MyData.GetInventoryItemByItemType(m_CurrentTabType);
            List<RsUILayoutItem.DrawData> DatasList = new List<RsUILayoutItem.DrawData>();

            for (int i = 0; i < InvenList.Count; i++)
            {
                CDInventoryItem item = InvenList[i];
                // The cloth tab lists only unique items that are not equipped; non-unique entries
                // under that type are skipped.
                if (m_CurrentTabType == Ref_ItemType.CLOTHITEM)
                {
                    CDInventoryUniqItem uniqItem = item as CDInventoryUniqItem;
                    if (uniqItem != null && uniqItem.IsEquipItem == false)
                        DatasList.Add(new RsUILayoutMarketSelectSlot.MarketSelectSlotData(item));
                }
                else
                {
                    DatasList.Add(new RsUILayoutMarketSelectSlot.MarketSelectSlotData(item));
                }
            }

            MarketSelectLayoutScrollView.AutoSettingLayout(false, DatasList.Count, DatasList);
        }
    }

    /// <summary>
    /// Close ends both the select and the market modes, while Back ends only the select mode and
    /// first marks the main market as open.
    /// </summary>
    public void OnButton_Close()
    {
        RsUIMode.EndList(RsUIMode.eOption.None,
            eRsUIMode.Market_Select,
            eRsUIMode.Market);
    }

    public void OnButton_Back()
    {
        RsUIMode.WindowMarketMain.IsOpenMarket = true;
        RsUIMode.EndList(RsUIMode.eOption.None,
            eRsUIMode.Market_Select);
    }
}
