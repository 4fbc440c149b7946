/*
 * Keeps the player's cash promotions in a singleton that survives scene loads, fills them from a
 * login response or from server popup lists, and runs the promotion popups and purchases. Each
 * load rebuilds or extends m_PromotionList and m_ShowList, sorts both by m_SortNum, finds the
 * soonest-expiring entry again and reports the new count through the registered callback.
 * m_PromotionList holds the promotions on offer and m_ShowList the queue of popups to open.
 * _ShowCashPromotion empties m_ShowList one popup at a time. PurchasePromotion stores the chosen
 * promotion in m_PurhcaseData so the later confirmation and success handlers act on it, and
 * RefreshPromotionList then drops expired or sold-out entries.
 */
using UnityEngine;
using ZenteDex.Network;
using ZenteDex.GameData;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 캐시 프로모션 중앙 관리자
/// </summary>
public class RsCashPromotionMgr : MonoBehaviour
{
    private static RsCashPromotionMgr m_instance = null;

    public static bool IsInstancing { get { return m_Instancing; } }
    private static bool m_Instancing = false;

    /// <summary>
    /// Creates the GameObject and component on first access and marks them DontDestroyOnLoad so
    /// they survive scene loads. Once m_Instancing is set, later calls only return the stored
    /// instance. OnDestroy of that same instance clears both, so the next access after destruction
    /// builds a new one.
    /// </summary>
    public static RsCashPromotionMgr Get
    {
        get
        {
            if (null == m_instance && m_Instancing == false)
            {
                GameObject o = new GameObject("RsCashPromotionMgr");
                GameObject.DontDestroyOnLoad(o);
                m_instance = o.AddComponent<RsCashPromotionMgr>();
                m_Instancing = true;
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Receives the promotion count after each load and refresh, and when it is registered; null
    /// means nobody is notified.
    /// </summary>
    Action<int> m_OnUpdatePromotionCount = null;

    /// <summary>
    /// Queue of promotions still to be opened as popups; _ShowCashPromotion takes entries from the
    /// front.
    /// </summary>
    List<RsCashPromotionData> m_ShowList = new List<RsCashPromotionData>();
    List<RsCashPromotionData> m_PromotionList = new List<RsCashPromotionData>();
    /// <summary>
    /// Index in m_PromotionList of the earliest-expiring entry among those using an expiry, or -1
    /// when there is none. It must be found again after any sort or removal, because both shift the
    /// indices.
    /// </summary>
    int m_MinExpireDateIndex = -1;

    /// <summary>
    /// Promotion chosen in the last PurchasePromotion call; the confirmation and success handlers
    /// read it later.
    /// </summary>
    RsCashPromotionData m_PurhcaseData = null;

    /// <summary>
    /// Replaces any earlier callback and calls the new one at once with the current count, so a
    /// listener registered after loading still gets the number.
    /// </summary>
    public void SetUpdatePromotionCallback(Action<int> fn)
    {
        m_OnUpdatePromotionCount = fn;

        if (null != m_OnUpdatePromotionCount)
        {
            m_OnUpdatePromotionCount(promotionCount);
        }
    }

	/// <summary>
	/// Only the registered singleton clears the static state, so destroying a stray duplicate
	/// component leaves the registered instance in place.
	/// </summary>
	void OnDestroy()
	{
		if (m_instance == this) {
			m_instance = null;
			m_Instancing = false;
		}
	}

	public int promotionCount{
		get{
			return m_PromotionList.Count;
		}
	}

    /// <summary>
    /// False when no promotion expires or the index is out of range; otherwise true while server
    /// time is still before the earliest expiry.
    /// </summary>
    public bool hasExpireDate
    {
        get
        {
            if (0 > m_MinExpireDateIndex || m_PromotionList.Count <= m_MinExpireDateIndex)
            {
                return false;
            }
            return RsNetwork.CalculateServerUtcNow < m_PromotionList[m_MinExpireDateIndex].m_ExpireDate;
        }
    }

    /// <summary>
    /// Falls back to the current server time when no promotion expires, so the difference from now
    /// is zero.
    /// </summary>
    public DateTime minExpireDate
    {
        get
        {
            if (0 > m_MinExpireDateIndex || m_PromotionList.Count <= m_MinExpireDateIndex)
            {
                return RsNetwork.CalculateServerUtcNow;
            }
            return m_PromotionList[m_MinExpireDateIndex].m_ExpireDate;
        }
    }

    /// <summary>
    /// Linear scan that keeps the first index with the smallest m_ExpireDate among entries with
    /// m_UseExpireDate; the strict comparison keeps the earlier index on ties. Example: entries
    /// with no expiry, 10:00 and 09:00 give index 2.
    /// </summary>
    void CalculateMinExpireDate()
    {
        m_MinExpireDateIndex = -1;
        for (int i = 0; i < m_PromotionList.Count; ++i)
        {
            if (!m_PromotionList[i].m_UseExpireDate || i == m_MinExpireDateIndex)
            {
                continue;
            }
            if (0 > m_MinExpireDateIndex)
            {
                m_MinExpireDateIndex = i;
            }
            else if (m_PromotionList[i].m_ExpireDate < m_PromotionList[m_MinExpireDateIndex].m_ExpireDate)
            {
                m_MinExpireDateIndex = i;
            }
        }
    }

    /// <summary>
    /// Rebuilds both lists from a login response. Unlike SetByValrinor, it does not skip expired or
    /// sold-out entries.
    /// </summary>
    public void SetLogin_Client(RES_CASHPROMOTION_LOGIN res)
    {
        m_MinExpireDateIndex = -1;
        m_ShowList.Clear();
        m_PromotionList.Clear();

        for (int i = 0; i < res.m_PromotionList.Count; ++i)
        {
            RsCashPromotionData data = new RsCashPromotionData(res.m_PromotionList[i]);
            m_PromotionList.Add(data);

            // Random.Range with int bounds returns 0 to 99, so ShowRate works as a percentage. 30
            // passes for 30 of the 100 values, 0 never passes and 100 or more always does.
            if (data.m_type == eCashPromotionShowType.Login && UnityEngine.Random.Range(0, 100) < res.m_PromotionList[i].ShowRate)
            {
                m_ShowList.Add(data);
            }
        }

        // List.Sort is not stable, so entries with the same m_SortNum may come out in any order.
        m_PromotionList.Sort((lhs, rhs) => { return lhs.m_SortNum.CompareTo(rhs.m_SortNum); });
        m_ShowList.Sort((lhs, rhs) => { return lhs.m_SortNum.CompareTo(rhs.m_SortNum); });

        // The expiry index is found after sorting because the sort moves entries.
        CalculateMinExpireDate();

        if (null != m_OnUpdatePromotionCount)
        {
            m_OnUpdatePromotionCount(promotionCount);
        }
    }

    public void SetLvUp_Client(RES_CASHPROMOTION_LVUP res)
    {
    }

    public void SetLogin_Valrinor(List<UserPopupPromotion> list)
    {
        m_MinExpireDateIndex = -1;
        m_ShowList.Clear();
        m_PromotionList.Clear();
        // The login path clears both lists first, while SetPromotion_Valrinor appends to what is
        // already there.
        SetByValrinor(list, true);
    }

    /// <summary>
    /// Adds one purchase to the first promotion with that id and changes nothing else. A promotion
    /// that reaches its limit stays listed until RefreshPromotionList runs.
    /// </summary>
    public void SetPurhcaseCashPromotion(int promotionid)
    {
        for (int i = 0; i < m_PromotionList.Count; ++i)
        {
            if (promotionid == m_PromotionList[i].m_PromotionId)
            {
                m_PromotionList[i].m_BuyCount += 1;
                break;
            }
        }
    }

    /// <summary>
    /// Appends to the current lists without clearing them and without checking for ids already
    /// present.
    /// </summary>
    public void SetPromotion_Valrinor(List<UserPopupPromotion> list)
    {
        SetByValrinor(list, false);
    }



    /// <summary>
    /// A null list leaves both lists unchanged but still reports the count.
    /// </summary>
    protected void SetByValrinor(List<UserPopupPromotion> list, bool bLogin)
    {
        if (null == list)
        {
			if (null != m_OnUpdatePromotionCount)
			{
				m_OnUpdatePromotionCount(promotionCount);
			}
			return;
        }

        for (int i = 0; i < list.Count; ++i)
        {
            RsCashPromotionData data = new RsCashPromotionData(list[i]);
            // Expired and sold-out entries are dropped before they reach either list.
            if (data.m_UseExpireDate && data.m_ExpireDate <= RsNetwork.CalculateServerUtcNow)
            {
                continue;
            }
            if (data.m_UseBuyCount && data.m_BuyMaxCount <= data.m_BuyCount)
            {
                continue;
            }

            m_PromotionList.Add(data);
            // In the login path, only non-LinkUrl entries of type Login enter m_ShowList, each
            // through a percentage roll on criteriaRate. Outside login, every kept entry is
            // queued, LinkUrl or not.
            if (data.m_PurchaseType != eCashPromotionPurchaseType.LinkUrl)
            {
                if (bLogin)
                {
                    if (data.m_type == eCashPromotionShowType.Login && UnityEngine.Random.Range(0, 100) < list[i].criteriaRate)
                    {
                        m_ShowList.Add(data);
                    }
                }
                else
                {
                    m_ShowList.Add(data);
                }
            }
            else if(!bLogin)
            {
                m_ShowList.Add(data);
            }
        }

        m_PromotionList.Sort((lhs, rhs) => { return lhs.m_SortNum.CompareTo(rhs.m_SortNum); });
		m_ShowList.Sort((lhs, rhs) => { return lhs.m_SortNum.CompareTo(rhs.m_SortNum); });

        CalculateMinExpireDate();

        if (null != m_OnUpdatePromotionCount)
        {
            m_OnUpdatePromotionCount(promotionCount);
        }
    }

    /// <summary>
    /// 남은 프로모션 목록 갱신
    /// </summary>
    public void RefreshPromotionList()
    {
        // RemoveAt(i--) keeps i on the element that slid into the removed slot. Only
        // m_PromotionList is pruned; entries already queued in m_ShowList stay.
        for (int i = 0; i < m_PromotionList.Count; ++i)
        {
            if (m_PromotionList[i].m_UseExpireDate && m_PromotionList[i].m_ExpireDate <= RsNetwork.CalculateServerUtcNow)
            {
                m_PromotionList.RemoveAt(i--);
                continue;
            }
            if (m_PromotionList[i].m_UseBuyCount && m_PromotionList[i].m_BuyMaxCount <= m_PromotionList[i].m_BuyCount)
            {
                m_PromotionList.RemoveAt(i--);
                continue;
            }
        }

        CalculateMinExpireDate();

        if (null != m_OnUpdatePromotionCount)
        {
            m_OnUpdatePromotionCount(m_PromotionList.Count);
        }
    }

    /// <summary>
    /// 현재 남은 캐시 프로모션 목록 보여주기
    /// </summary>
    public void ShowWindowCashPromotionList()
    {
        // Opens the full promotion list window.
        RsUIWindowCashPromotionList window = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowCashPromotionList>(eRsWindowType.Shop_EventSale_Main);
        RsUIWindow.ShowWindow(window);
    }

    /// <summary>
    /// 하나의 캐시 프로모션 바로 보여주기
    /// </summary>
    public void ShowWindowCashPromotion(RsCashPromotionData data)
    {
        // Replaces any queued popups with this single promotion before starting the show
        // coroutine; null is ignored and leaves the queue as it was.
        if (null == data)
        {
            return;
        }
        m_ShowList.Clear();
        m_ShowList.Add(data);
        StartCoroutine(_ShowCashPromotion());

    }

    /// <summary>
    /// 캐시 프로모션 윈도우 하나 보여주고 캐시 프로모션 목록 윈도우 오픈
    /// </summary>
    public IEnumerator _ShowCashPromotion()
    {
        // Remembers whether the list window was open, so it can be reopened once all popups are
        // done.
        bool bShowWindowList = false;
        // 캐시 프로모션 목록 윈도우가 열려 있으면 일단 닫는다
        {
            RsUIWindowCashPromotionList windowList = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowCashPromotionList>(eRsWindowType.Shop_EventSale_Main);
            if (null != windowList && windowList.IsShowWindow)
            {
                RsUIWindow.CloseWindow(windowList);
                // Waits frame by frame until the list window reaches Hide, so the popup does not
                // open while the list is still closing.
                while (windowList.CurUIState != RsUIWindow.UIState.Hide)
                {
                    yield return true;
                }
                bShowWindowList = true;
            }
        }
        RsUIWindowCashPromotion window = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowCashPromotion>(eRsWindowType.Popup_Event_sale);
        // Without the popup window, the queue is left untouched and only the tooltip is shown; a
        // list window closed above is not reopened.
        if (null == window)
        {
            RsUIMode.WindowMainMenu.ShowFriendEventTooltip();
            yield break;
        }
        bool isShowWindow = false;
        // The lambdas capture isShowWindow, so the window's show and hide events tell the loop
        // when the current popup opens and when it has closed.
        EventDelegate.Callback fnShow = () =>
        {
            isShowWindow = true;
        };
        EventDelegate.Callback fnHide = () =>
        {
            isShowWindow = false;
        };
        EventDelegate.Add(window.eventShowBefore, fnShow);
        EventDelegate.Add(window.eventHideAfter, fnHide);
        // Count is read on each pass, so entries added to m_ShowList while a popup is open are
        // shown in the same run.
        while (0 < m_ShowList.Count)
        {
            RsCashPromotionData promotionData = m_ShowList[0];
            m_ShowList.RemoveAt(0);

            // Reset before each popup so that, if the window never raises its show event, the loop
            // moves on instead of waiting forever.
            isShowWindow = false;
            yield return StartCoroutine(window.ShowCashPromotion(promotionData));
            while (isShowWindow)
            {
                // 대기.
                yield return true;
            }
        }
        // The handlers are detached so later uses of the window no longer write to this finished
        // coroutine's flag.
        EventDelegate.Remove(window.eventShowBefore, fnShow);
        EventDelegate.Remove(window.eventHideAfter, fnHide);

        if (bShowWindowList)
        {
            // 캐시 프로모션 목록 윈도우 열기
            RsUIWindowCashPromotionList windowList = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowCashPromotionList>(eRsWindowType.Shop_EventSale_Main);
            RsUIWindow.ShowWindow(windowList);
        }
        else
        {
            RsUIMode.WindowMainMenu.ShowFriendEventTooltip();
            // 한프레임 대기
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Builds one slot per non-null promotion and pads with null-data slots up to three in all.
    /// Example: one promotion gives one filled and two empty slots; three or more give no padding.
    /// </summary>
    public List<RsUILayoutItem.DrawData> GetLayoutScrollList()
    {
		List<RsUILayoutItem.DrawData> list = new List<RsUILayoutItem.DrawData>();
		for (int i = 0; i < m_PromotionList.Count; ++i)
		{
			RsCashPromotionData data = m_PromotionList[i];
			if (null != data )
			{
				list.Add(
							new RsUILayoutCashPromotion.ItemSlotData(data)
						);
			}
		}
		int emptyCounter = 3 - (m_PromotionList.Count);
		if(0<emptyCounter){
			for (int i = 0; i < emptyCounter; ++i){
				list.Add(
					new RsUILayoutCashPromotion.ItemSlotData(null)
				);
			}
		}

		return list;
    }

    public void PurchasePromotion(RsCashPromotionData data)
    {

        // Stored before the null check, so a null call also clears the remembered purchase.
        m_PurhcaseData = data;

        if (null == data)
        {
            return;
        }

        // These checks match the filters in SetByValrinor and RefreshPromotionList, with a message
        // shown for each refusal.
        if (data.m_UseExpireDate && data.m_ExpireDate <= RsNetwork.CalculateServerUtcNow)
        {
            RsString.MsgBox(Ref_MessageBox.CashPromotion_Finished, null);
            return;
        }
        if (data.m_UseBuyCount && data.m_BuyMaxCount <= data.m_BuyCount)
        {
            RsString.MsgBox(Ref_MessageBox.CashPromotion_Finished_Count, null);
            return;
        }

        DBC_ItemData dbcData = DBC_ItemData.GetData(data.m_Itemid);
        if (null == dbcData)
        {
            return;
        }

        // Real-money items go through the billing manager, tagged with the promotion id, and
        // report back through OnPurchase_RealCash. Other price types are paid inside the game.
        if (dbcData.BuyPriceType == Ref_PriceType.REALCASH)
        {
            RsBillingMgr.Get.SetPurchaseType(eBillingPurhcaseType.CashPromotion, data.m_PromotionId);
            RsBillingMgr.Get.PurchaseProduct(data.m_Itemid, OnPurchase_RealCash);
        }
        else
        {
            // When PaymentPrice returns false, a not-enough message for that price type is shown
            // instead.
            if (RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(dbcData.BuyPriceType, dbcData.BuyPriceValue, true))
            {
                // CASH asks for confirmation first, showing the price and the price type name, and
                // only OnMsgbox_Purchase_Goods sends the buy request. Without a DBC_PriceType row,
                // nothing is shown or sent. Other price types request one item at once.
                if (dbcData.BuyPriceType == Ref_PriceType.CASH)
                {
                    DBC_PriceType eData = DBC_PriceType.GetData((int)(dbcData.BuyPriceType));
                    if(null != eData)
                    {
                        RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask, OnMsgbox_Purchase_Goods
                        , dbcData.BuyPriceValue, eData.Name);
                    }
                }
                else
                {
                    StartCoroutine(RsRequest._Item_Buying(Goods_BuyPlaceType.CashPromotion, 0, data.m_Itemid, 1, 0, data.m_PromotionId));
                }
            }
            else
            {
                RsUtil.ShowNotEnoughValueMsgBox(dbcData.BuyPriceType);
            }
        }
    }

    /// <summary>
    /// Any result other than SUCCESS is ignored, so the buy count stays as it was.
    /// </summary>
    void OnPurchase_RealCash(PurhcaseResultType result)
    {
        if (result == PurhcaseResultType.SUCCESS)
        {
            OnPurhcaseSuccess();
        }
    }

    /// <summary>
    /// Shows the result message, counts one purchase against m_PurhcaseData and updates the open
    /// popup's count. It then prunes the list, which removes the promotion once it reaches its
    /// limit. m_PurhcaseData is not cleared, so another call counts again against the same
    /// promotion.
    /// </summary>
    public void OnPurhcaseSuccess(Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null)
    {
        if (null != m_PurhcaseData)
        {

			ShowPurchaseResultMsgBox(m_PurhcaseData.m_Itemid, ReceiveFun);
            if (m_PurhcaseData.m_UseBuyCount)
            {
                m_PurhcaseData.m_BuyCount += 1;

                RsUIWindowCashPromotion a = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowCashPromotion>(eRsWindowType.Popup_Event_sale);
				if (null != a)
				{
					a.RefreshBuyCount();
				}
				
            }
        }

        RefreshPromotionList();
    }

    
    /// <summary>
    /// Reads m_PurhcaseData when OK is pressed, so a PurchasePromotion call made before that
    /// changes which item is bought.
    /// </summary>
    void OnMsgbox_Purchase_Goods(RsUIMessageBox msgBox, Type_MessageBoxResult result)
    {
        if (Type_MessageBoxResult.OK == result)
        {
            if (null != m_PurhcaseData)
            {
                StartCoroutine(RsRequest._Item_Buying(Goods_BuyPlaceType.CashPromotion, 0, m_PurhcaseData.m_Itemid, 1, 0, m_PurhcaseData.m_PromotionId));
            }
        }
    }

    /// <summary>
    /// Only non-REALCASH items get a message. For real-money items or an unknown item id,
    /// ReceiveFun is never called.
    /// </summary>
    void ShowPurchaseResultMsgBox(int itemid, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null)
    {
        DBC_ItemData data = DBC_ItemData.GetData(itemid);
        if (null != data)
        {
			if (data.BuyPriceType != Ref_PriceType.REALCASH) {
				RsString.MsgBoxOk(RsString.Get (Ref_MessageBox.CashPromotion_Buy_Success, data.Name),ReceiveFun);
			}
        }
    }
}

/// <summary>
/// Ascending int order, shared through the static Instance.
/// </summary>
public class Int_Comparer : IComparer<int>
{
    internal static readonly Int_Comparer Instance = new Int_Comparer();

    public int Compare(int x, int y)
    {
        return x.CompareTo(y);
    }
}

/// <summary>
/// Negating CompareTo gives descending order. This is fine because int CompareTo returns only -1, 0
/// or 1.
/// </summary>
public class Int_Reverse_Comparer : IComparer<int>
{
    internal static readonly Int_Reverse_Comparer Instance = new Int_Reverse_Comparer();

    public int Compare(int x, int y)
    {
        return -x.CompareTo(y);
    }
}
