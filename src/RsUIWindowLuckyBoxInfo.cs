/*
 * Detail window for a single lucky box: shows its goods list and free-box timer and sends buy
 * actions to RsLuckyBoxMgr. ShowLuckyBoxIfno stores the box and registers its icon atlas before
 * showing. Before showing, the window pushes the box into the CDLuckyBoxInfo context. After
 * showing, it clears the layout, requests the box's daily reward count and refreshes tags in the
 * main list window. While a free-box countdown is visible, Update recomputes the remaining time
 * every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using Valrinor;

[ContextLink(typeof(CDLuckyBoxInfo))]
public class RsUIWindowLuckyBoxInfo : RsUIWindow
{

    public RsUILayoutScrollView ShopItemLayout;
    /// <summary>
    /// The box this window describes; every button and the timer read it.
    /// </summary>
    RsLuckyBoxData m_lbData;

    List<RsUILayoutItem> m_items = new List<RsUILayoutItem>();

    /// <summary>
    /// True while the free-box remaining time is displayed; Update refreshes the timer only then.
    /// </summary>
    bool m_bNeedUpdate = false;

    /// <summary>
    /// A null box leaves the window hidden and registers no atlas.
    /// </summary>
    public void ShowLuckyBoxIfno(RsLuckyBoxData lbData)
    {
        m_lbData = lbData;

        if(m_lbData != null)
        {
            RsLuckyBoxMgr.Get.RegisterUsingIconAtlas(m_lbData);
            ShowWindow();
        }
    }

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
        // Binds the window to the shared context singleton that OnShowBefore and SetRemainTime
        // write into.
        SetContext(CDLuckyBoxInfo.Get);
    }

    protected override void OnShowBefore()
    {
        base.OnShowBefore();
        CDLuckyBoxInfo.Get.UpdateLuckyBoxInfo(m_lbData);
        SetRemainTime();
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        if (null != ShopItemLayout)
            ShopItemLayout.ClearLayout();

        if (m_lbData != null)
        {
            RsTask.Get.Request(RsRequest._Daily_LuckyBoxRewardCount(m_lbData.LBId));
        }
        RsUIWindowLuckyBox window = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowLuckyBox>(eRsWindowType.LuckyBox_MainList);
        if(null != window)
        {
            window.UpdateLayoutTagInfo();
        }
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        // While a lucky box result is being shown, the icon atlas stays registered.
        if(!RsLuckyBoxMgr.IsShowLBResult)
            RsLuckyBoxMgr.Get.UnRegisterUsingIconAtlas();

        m_items.Clear();
        if (null != ShopItemLayout)
            ShopItemLayout.ClearLayout();
    }

    public void UpdateLayoutScroll()
    {
        if (null == ShopItemLayout) return;

        if (m_lbData == null)
        {
            m_items.Clear();
            ShopItemLayout.ClearLayout();
            return;
        }


        // Goods are sorted by ascending SortIndex; e.g. indices 3, 1, 2 lay out as 1, 2, 3.
        List<DBC_LBGoods> lbList = RsLuckyBoxMgr.Get.GetLBGoodsList( m_lbData.LBId );

        if (lbList != null)
        {
            lbList.Sort(
                delegate(DBC_LBGoods lhs, DBC_LBGoods rhs)
                {

                    return lhs.SortIndex.CompareTo(rhs.SortIndex);
                }
            );

            List<RsUILayoutItem.DrawData> listLvData = new List<RsUILayoutItem.DrawData>();
            for (int i = 0; i < lbList.Count; i++)
            {
                DBC_LBGoods lvData = lbList[i];
                listLvData.Add(new RsUILayoutLuckyBoxItemSlot.ItemSlotData(lvData));
            }

            m_items = ShopItemLayout.AutoSettingLayout( false, listLvData.Count, listLvData);
        }
        else
        {
            m_items.Clear();
            ShopItemLayout.ClearLayout();
        }
    }

    #region Button Fuction

    /// <summary>
    /// The bool selects the ten-box purchase; false buys a single box.
    /// </summary>
    public void OnButton_Buy_1()
    {
        RsLuckyBoxMgr.Get.BuyLuckyBox(m_lbData, false);
    }

    public void OnButton_Buy_10()
    {
        RsLuckyBoxMgr.Get.BuyLuckyBox(m_lbData, true);
    }

    public void OnButton_Buy_Ticket()
    {
        if(CDLuckyBoxInfo.Get.HasTicket == true)
        {
            // Ticket holders pick a quantity in the ticket window only when more than one box can
            // be opened; otherwise this is a single buy.
            if(CDLuckyBoxInfo.Get.TicketLBMaxCount > 1)
            {
                RsUIMode.WindowLuckyboxTicket.ShowLuckyBoxTicket(m_lbData);
            }
            else
            {
                RsLuckyBoxMgr.Get.BuyLuckyBox(m_lbData, false);    
            }
            
        }
        else
        {
            RsLuckyBoxMgr.Get.BuyLuckyBox(m_lbData, false);            
        }
    }

    public void OnButton_Buy_Free()
    {
        RsLuckyBoxMgr.Get.BuyLuckyBox(m_lbData, false);
    }

    public void OnButton_UseMPoint()
    {
       RsUIMode.WindowLuckyBoxMPointInfo.ShowMPointInfo(m_lbData);
    }

    #endregion
    void SetRemainTime()
    {
        if(m_lbData == null)
        {
            return;
        }

        // Without free counts left, or for a box whose price type isn't FREE, the timer is hidden
        // and only availability is updated.
        if (m_lbData.freeCount <= 0 || m_lbData.priceType != Type_LBBuyPriceType.FREE)
        {
            CDLuckyBoxInfo.Get.ShowFreeLBRemainTime = false;
            CDLuckyBoxInfo.Get.FreeLBAvailable = m_lbData.IsAvailableFree;
            return;
        }
 

        // Compares before and after so EventExecuteUpdateInfo fires only when the countdown
        // appears or disappears.
        bool bOldNeedUpdate = m_bNeedUpdate;

        if(m_lbData.IsShowRemainTime)
        {
            m_bNeedUpdate = true;
            CDLuckyBoxInfo.Get.FreeLBRemainTime = m_lbData.freeRemainDateString;
        }
        else
        {
            m_bNeedUpdate = false;
        }

        CDLuckyBoxInfo.Get.FreeLBAvailable = m_lbData.IsAvailableFree;
        CDLuckyBoxInfo.Get.ShowFreeLBRemainTime = m_lbData.IsShowRemainTime;

        if(bOldNeedUpdate != m_bNeedUpdate)
        {
            //갯수가 0이 되면 아이콘이 바뀌어야되니 갱신
            EventExecuteUpdateInfo();
        }
    }

    /// <summary>
    /// Runs every frame but does work only while the countdown is shown.
    /// </summary>
    void Update()
    {
        if(m_bNeedUpdate == false)
        {
            return;
        }

        SetRemainTime();
    }
}
