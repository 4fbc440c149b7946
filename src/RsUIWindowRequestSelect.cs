/*
 * Runs the item search used when starting a request. The player types a name, matching items from
 * the product list fill a scroll view, and each query that finds at least one item is remembered
 * as a keyword shown in a row of reusable slots. ShowRequestSelectWindow resets input and results,
 * marks the search ready and starts the UI mode. OnButton_SearchProduct then marks success or
 * failure and refills ItemDatas, which UpdateLayoutScrollView hands to the scroll view.
 * OnShowAfter can also arrive from the main request window with an item already chosen, opening
 * the ready window for it and searching its name.
 */
using ZenteDex;
using UnityEngine;
using System;
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using LitJson;
using System.Linq;

/// <summary>
/// Item search window for requests; results and recent keywords come from the server context when
/// RsNetwork.Kind is Valrinor, otherwise from the local DB.
/// </summary>
[ContextLink(typeof(CDRequestSelect))]
public class RsUIWindowRequestSelect : RsUIWindow
{
    public RsUILayoutScrollView RequestSelectLayoutScrollView;
    public UIInput m_SearchInput;
    public UILabel m_SearchLabel;
    /// <summary>
    /// Rows for the scroll view; filled only by a search and emptied by ClearSearchList.
    /// </summary>
    private List<RsUILayoutItem.DrawData> ItemDatas = new List<RsUILayoutItem.DrawData>();
    /// <summary>
    /// Fixed set of keyword slots; SettingKeywordList shows one slot per stored keyword and hides
    /// the rest.
    /// </summary>
    public List<RsUIMarketKeywordHandler>   m_KeywordList = new List<RsUIMarketKeywordHandler>();

    /// <summary>
    /// Last query read from the search input by OnButton_SearchProduct.
    /// </summary>
    private string CurrentSearchValue = string.Empty;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        if (m_SearchInput != null)
        {
            m_SearchInput.defaultText = RsString.Get(Ref_GameString.Market_BuyList_Keyword);
        }
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        // Flag set by the main request window to jump to a given item; cleared here so later shows
        // do not repeat it.
        if (RsUIMode.WindowRequestMain.IsOpenGetItem == true)
        {
            // The ready window opens only when the limit check passes, but the name search below
            // still runs whenever item data exists.
            if (RsUIGlobalWindowMgr.Get.IsCheckLimitOption(eRsWindowType.Request_Ready, false) == false)
            {
                RsUIMode.WindowRequestReady.ShowRequestReadyWindow(RsUIMode.WindowRequestMain.GetItemData);
            }
            RsUIMode.WindowRequestMain.IsOpenGetItem = false;
            if (RsUIMode.WindowRequestMain.GetItemData != null)
            {
                if (m_SearchInput != null)
                {
                    m_SearchInput.value = RsUIMode.WindowRequestMain.GetItemData.Name;
                }

                OnButton_SearchProduct();
            }
        }
    }

    protected override void OnShowActionFinish()
    {
        base.OnShowActionFinish();
        EventExecuteUpdateInfo();
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        // Results are dropped on hide, so the next show starts from an empty list.
        if(RequestSelectLayoutScrollView != null)
        {
            RequestSelectLayoutScrollView.ClearLayout();
        }
    }
    #region 신청하기 셀렉트
    public void ShowRequestSelectWindow()
    {
        if (m_SearchInput != null)
        {
            m_SearchInput.value = string.Empty;
        }
        ClearSearchList();

        // True lets the keyword widget appear, if keywords exist, since no results are listed yet.
        UpdateLayoutScrollView(true);
        // Context 정의하기
        CDRequestSelect.Get.SetSearchInfo(eSearchInfoState.SearchReady);
        SetContext(CDRequestSelect.Get);

        RsUIMode.Begin(eRsUIMode.Request_Select, RsUIMode.eOption.useWindowTask);

        EventExecuteUpdateInfo();
    }

    public void UpdateLayoutScrollView(bool IsShowKeyword =  false)
    {
        SettingKeywordList(IsShowKeyword);

        if (RequestSelectLayoutScrollView != null)
        { 
            RequestSelectLayoutScrollView.AutoSettingLayout(false, ItemDatas.Count, ItemDatas);
        }
    }

    #endregion
    #region 검색

    // 물품 검색하기
    public void OnButton_SearchProduct()
    {
        if (m_SearchInput != null)
        {
            int MAX_ITEM_COUNT = RsServerConstants.Get.MARKET_ITEM_LIMIT;
            CurrentSearchValue = m_SearchInput.value;

            // An empty query clears the input and leaves the current results and search state
            // unchanged.
            if (string.IsNullOrEmpty(CurrentSearchValue) == true)
            {
                m_SearchInput.value = string.Empty;
                return;
            }

            List<DBC_ItemData> SearchProductItemData = new List<DBC_ItemData>();
            List<DBC_ItemData> ProductItemData = RsNetGameData.Get.GetProductItemDataList();
            for (int i = 0; i < ProductItemData.Count; i++)
            {
                DBC_ItemData ItemData = ProductItemData[i];

                string NameBlank = ItemData.Name.Replace(" ", string.Empty);
                // Queries of two or more characters match anywhere in the name, with or without
                // its spaces, so "RedApple" also finds "Red Apple".
                if (CurrentSearchValue.Length > 1)
                {
                    // Results stop at MARKET_ITEM_LIMIT in product-list order; the SortIndex sort
                    // happens afterwards, so it only reorders the items already kept.
                    if ((ItemData.Name.Contains(CurrentSearchValue) || NameBlank.Contains(CurrentSearchValue)) && (SearchProductItemData.Count < MAX_ITEM_COUNT))
                    {
                        SearchProductItemData.Add(ItemData);
                        if (SearchProductItemData.Count >= MAX_ITEM_COUNT)
                            break;
                    }
                }
                else
                {
                    if (ItemData.Name.Contains(CurrentSearchValue))                     // 한글자만 체크할 때 이름이 안맞으면 리턴 
                    {
                        // Only the first occurrence is examined. The item is kept when that
                        // occurrence starts the name, or is preceded by a space and not followed
                        // by one. For "B", "Bob" and "Apple Box" are kept but "ABC" is not; a
                        // match in the last position after index 0 is dropped too.
                        int index = ItemData.Name.IndexOf(CurrentSearchValue);

                        int Period = 0;
                        if (index == ItemData.Name.Length - 1 || index == 0)
                            Period = 0;
                        else
                            Period = 1;

                        if (ItemData.Name[index + Period].CompareTo(' ') == 0 && index != 0)
                            continue;

                        if (ItemData.Name[index - Period].CompareTo(' ') != 0 && index != 0)
                            continue;

                        if (SearchProductItemData.Count < MAX_ITEM_COUNT)
                        {
                            SearchProductItemData.Add(ItemData);
                            if (SearchProductItemData.Count >= MAX_ITEM_COUNT)
                                break;
                        }
                    }
                }
            }

            if (SearchProductItemData.Count > 0)
            {
                // For Valrinor the keyword is added in the context and the whole list is sent to
                // the server with '|'; otherwise the local store is saved only when AddKeyword
                // reports a change.
                if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
                {
                    CDRequestSelect.Get.AddKeyword(CurrentSearchValue);
                    RsNetworkEtcData.Get.RequestSetEtcData(eEtcDataType.RequestKeyword, RsNetwork.Get.UserID, RsUtil.GetSplitStringByList(CDRequestSelect.Get.RequestKeywordList, '|'));
                }
                else
				{
                    if (!string.IsNullOrEmpty(CurrentSearchValue) && RsGlobalLocalDBMgr.Get.RequestKeywordLocal != null && RsGlobalLocalDBMgr.Get.RequestKeywordLocal.AddKeyword(CurrentSearchValue) == true)
                    {
                        RsGlobalLocalDBMgr.Get.SaveRequestKeywordLocalInfo();
                    }
                }

                SearchProductItemData.Sort((left, right) => left.SortIndex.CompareTo(right.SortIndex));

                // Results replace the keyword widget.
                CDRequestSelect.Get.IsShowKeywordWidget = false;
                CDRequestSelect.Get.SetSearchInfo(eSearchInfoState.SearchSuccess);
                ClearSearchList();
                for (int i = 0; i < SearchProductItemData.Count; i++)
                {
                    DBC_ItemData ItemData = SearchProductItemData[i];
                    ItemDatas.Add(new RsUILayoutSearchItemSlot.ItemData(ItemData.ItemId, RsUILayoutSearchItemSlot.ItemData.eSearchUIType.RequestSelect));
                }
                UpdateLayoutScrollView();
            }
            else
            {
                // With no matches the list is emptied, and since UpdateLayoutScrollView gets no
                // true here, the keyword widget is hidden as well.
                CDRequestSelect.Get.SetSearchInfo(eSearchInfoState.SearchFail);
                ClearSearchList();
                UpdateLayoutScrollView();
            }
        }
    }

    public void SettingKeywordList(bool IsShowKeyword =  false)
    {
        int count = 0;

        // Keyword source follows the same server/local split as the search.
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            count = CDRequestSelect.Get.RequestKeywordList.Count;
        }
        else
        {
            count = RsGlobalLocalDBMgr.Get.RequestKeywordLocal.CurrentKeywordList.Count;
        }

        // The widget shows only when requested and at least one keyword exists.
        CDRequestSelect.Get.IsShowKeywordWidget = IsShowKeyword && count > 0;

        if (m_KeywordList != null)
        {
            List<string> KeywordList = null;

            if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
            {
                KeywordList = CDRequestSelect.Get.RequestKeywordList;
            }
            else
            {
                KeywordList = RsGlobalLocalDBMgr.Get.RequestKeywordLocal.CurrentKeywordList;
            }

            if (KeywordList != null)
            {
                for (int i = 0; i < KeywordList.Count; i++)
                {
                    // Keywords beyond the number of slots are not displayed.
                    if (m_KeywordList.Count > i && m_KeywordList[i] != null)
                    {
                        RsUtil.SetActive(m_KeywordList[i], true);
                        if (m_KeywordList[i].KeywordLabel != null)
                        {
                            m_KeywordList[i].KeywordLabel.text = KeywordList[i];
                        }
                    }
                }

                // Leftover slots are hidden so labels from an earlier, longer list do not stay
                // visible.
                if (m_KeywordList.Count > KeywordList.Count)
                {
                    for (int i = KeywordList.Count; i < m_KeywordList.Count; i++)
                    {
                        RsUtil.SetActive(m_KeywordList[i], false);
                    }
                }
            }

            EventExecuteUpdateInfo();
        }
    }
    #endregion
    #region Input

    public void ClearSearchList()
    {
        if (ItemDatas != null)
        {
            ItemDatas.Clear();
        }
    }
    // 단어 검색하기
    public void SearchRequestItemByKeyword(string keyword)
    {
        if (m_SearchInput != null)
        {
            // Reusing the normal search means a chosen keyword is stored again and results follow
            // the same rules as typed text.
            m_SearchInput.value = keyword;
            OnButton_SearchProduct();
        }
    }

    public void OnButton_ShowKeywordWidget()
    {
        // Drops current results and brings the keyword widget back.
        ClearSearchList();
        UpdateLayoutScrollView(true);
    }

    // 창닫기
    public void OnButton_Close()
    {
        // Ends this mode and the main request mode together.
        RsUIMode.EndList(RsUIMode.eOption.useAllTask, eRsUIMode.Request_Select, eRsUIMode.Request);
    }
    #endregion
}
