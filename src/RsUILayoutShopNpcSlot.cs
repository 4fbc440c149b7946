/*
 * Shows one NPC-shop entry, including its restock wait and the actions to buy it or skip the wait.
 * ItemSlotData ties a CDShopNpcItem to its item row and shop-goods row and passes the item's icon
 * dimensions to SetLengthCount. On spawn, the slot resizes and fills the shared slot widget and
 * may spawn a field-object preview. While the entry waits for stock, it registers FuncEndStockTime
 * as the stock-end callback. Update then drives the progress bar and remaining-time label each
 * frame and calls the same method once the wait runs out. Clicks branch on open, buyable and stock
 * state into a skip-wait payment, a purchase UI or a condition tooltip.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

public class RsUILayoutShopNpcSlot : RsUILayoutDrawItem
{
    /// <summary>
    /// Draw data for one NPC-shop slot; the NPC item is kept even when its item row is missing.
    /// </summary>
    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        #region Private
        CDShopNpcItem m_ShopNpcItem;
        DBC_ItemData m_ItemData;
        DBC_ShopGoods m_ShopGoodsData;

        eRsIndicatorOption m_IndicatorOption;
        #endregion
        #region Public
        /// <summary>
        /// wMax and hMax are passed to SetLengthCount together with the item's icon width and
        /// height.
        /// </summary>
        public ItemSlotData(CDShopNpcItem ShopNpcItem, int wMax, int hMax)
        {
            m_ShopNpcItem = ShopNpcItem;

            DBC_ItemData TempItemInfo = DBC_ItemData.GetData(ShopNpcItem.Item_ID);

            // With no item row the slot keeps null ItemData and ShopGoodsData and keeps its
            // default size; the draw code below checks ItemData for null.
            if (TempItemInfo == null)
            {
                return;
            }

            m_ItemData = TempItemInfo;
            // The shop-goods row comes from the NPC item itself rather than from a separate table
            // lookup.
            m_ShopGoodsData = ShopNpcItem.GetShopGoodsData();

            int wCount = TempItemInfo.IconWidth;
            int hCount = TempItemInfo.IconHeight;

            SetLengthCount(wCount, hCount, wMax, hMax);
        }
        public CDShopNpcItem ShopNpcItem
        {
            get { return m_ShopNpcItem; }
        }
        public DBC_ItemData ItemData
        {
            get { return m_ItemData; }
        }
        public DBC_ShopGoods ShopGoodsData
        {
            get { return m_ShopGoodsData; }
        }
        /// <summary>
        /// Read by UpdateIndicator, which resets it to None after showing an option that carries
        /// DespawnByTouch.
        /// </summary>
        public eRsIndicatorOption IndicatorOption
        {
            get { return m_IndicatorOption; }
            set { m_IndicatorOption = value; }
        }
        #endregion
    }

    #region Inspector
    public RsUIShopSlotInfo m_ShopSlotInfo;
    /// <summary>
    /// Spawns a field-object preview inside the slot for placeable items.
    /// </summary>
    public RsObjectHandler m_ObjectHandler;
    /// <summary>
    /// Made visible only while the NPC item is in the WaitStock state.
    /// </summary>
    public UIProgressBar m_StockProgressBar;
    public UILabel m_StockRemainLabel;
    /// <summary>
    /// Re-anchored after the slot widget is resized so that widgets anchored to it follow the new
    /// size.
    /// </summary>
    public UIWidget m_TransformTargetWidget;
    public RsUICustomColorInfo m_CustomColor;
    #endregion

    bool isShowIndicator = false;
    #region Draw Item
    /// <summary>
    /// Order matters here. The slot widget is resized and the anchor target updated before the
    /// goods data is applied. CheckGoodsState is called before the state is read, so the stock bar
    /// and the price display use whatever state it leaves.
    /// </summary>
    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        if (owner.mDrawData != null)
        {
            if (owner.mDrawData.GetType() == typeof(ItemSlotData))
            {
                ItemSlotData TempDrawData = owner.mDrawData as ItemSlotData;

                if (m_ShopSlotInfo != null)
                {
                    m_ShopSlotInfo.SetParentWidgetSize(TempDrawData.wCount, TempDrawData.hCount);

                    if (m_TransformTargetWidget != null)
                    {
                        m_TransformTargetWidget.UpdateAnchors();
                    }

                    m_ShopSlotInfo.SetShopSlot(TempDrawData.ShopGoodsData);

                    if (m_ObjectHandler != null)
                    {
                        // A preview is spawned only for place items whose place type is NONE or
                        // PRODUCETYPE. Any other entry despawns whatever object the handler still
                        // holds from an earlier entry.
                        if (TempDrawData.ItemData != null && TempDrawData.ItemData.ItemType == Ref_ItemType.PLACEITEM && (TempDrawData.ItemData.PlaceType == Type_ItemPlaceType.NONE || TempDrawData.ItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE))
                        {
                            //필드오브젝트 - Bg에 적용하기 위함
                            RsUISortingOrderSetting TempSorting = m_ObjectHandler.GetComponent<RsUISortingOrderSetting>();

                            if (TempSorting != null)
                            {
                                // The sorting component takes the slot's item background sprite as
                                // its reference widget.
                                TempSorting.m_Widget = m_ShopSlotInfo.m_ItemBGSprite;
                            }

                            // Clipping uses the UIRect on the layout's parent transform, so the
                            // preview is cut by that rect.
                            m_ObjectHandler.ClippingRectFirst = owner.mLayout.transform.parent.GetComponent<UIRect>();
                            m_ObjectHandler.SpawnFieldObjectInUI(TempDrawData.ItemData.ItemId, 0L, eNGUIRectKind.Large);

							m_ObjectHandler.ItemId_IndicatorCheck = TempDrawData.ItemData.ItemId;
                        }
                        else
                        {
                            m_ObjectHandler.DespawnObject();
                        }
                    }
                }

                if (TempDrawData.ItemData != null)
                    RsUtil.SetCustomColor(m_CustomColor, TempDrawData.ItemData.SkinColorAId, TempDrawData.ItemData.SkinColorBId);

                TempDrawData.ShopNpcItem.CheckGoodsState();

                RsUtil.SetActive(m_StockProgressBar, TempDrawData.ShopNpcItem.ShopNpcItemState == eShopNpcItemState.WaitStock);

                if (TempDrawData.ShopNpcItem.ShopNpcItemState == eShopNpcItemState.WaitStock)
                {
                    // Registers FuncEndStockTime with the NPC item. Update also calls it when
                    // RemainSeconds reaches zero while the bar is still active.
                    TempDrawData.ShopNpcItem.SetFuncStockEndTime(FuncEndStockTime);

                    // Goods that allow skipping the wait show the current pass price in the pass
                    // currency; other goods hide the price while waiting.
                    if (TempDrawData.ShopNpcItem.GetShopGoodsData() != null && TempDrawData.ShopNpcItem.GetShopGoodsData().IsPass)
                    {
                        if (m_ShopSlotInfo != null)
                        {
                            m_ShopSlotInfo.SetPricePassGoodsStockTime((Ref_PriceType)TempDrawData.ShopNpcItem.GetShopGoodsData().PassPriceType, TempDrawData.ShopNpcItem.CurrentPassPrice);
                        }
                    }
                    else
                    {
                        if (m_ShopSlotInfo != null)
                        {
                            m_ShopSlotInfo.HidePriceInfo();
                        }
                    }
                }
            }
        }

        return eRsLayoutSpawnResult.None;
    }
    /// <summary>
    /// Removes any preview object when the slot leaves the layout.
    /// </summary>
    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

        if (m_ObjectHandler != null)
        {
            m_ObjectHandler.DespawnObject();
        }
    }

    public override void OnUpdateDrawItem(RsUILayoutItem owner)
    {
        base.OnUpdateDrawItem(owner);
    }
    #endregion

    #region Unity Framework
    /// <summary>
    /// Per-frame refresh while waiting for stock: updates the progress value, the remaining-time
    /// text and the pass price. When RemainSeconds is 0 or below and the stock bar is still active,
    /// FuncEndStockTime switches the entry to AvailablePurchase and hides the bar. The WaitStock
    /// check then fails on later frames, so this fires once.
    /// </summary>
    void Update()
    {
        if (OwnerDrawData != null)
        {
            if (OwnerDrawData.GetType() == typeof(ItemSlotData))
            {
                ItemSlotData TempDrawData = OwnerDrawData as ItemSlotData;

                if (TempDrawData.ShopNpcItem.ShopNpcItemState == eShopNpcItemState.WaitStock)//물품 재고 채우는 시간 체크
                {
                    if (m_StockProgressBar != null)
                    {
                        m_StockProgressBar.value = TempDrawData.ShopNpcItem.StockEndTimeProgressValue;
                    }
                    RsUtil.SetLabelText(m_StockRemainLabel, TempDrawData.ShopNpcItem.RemainTimeText);

                    if (m_ShopSlotInfo != null && TempDrawData.ShopNpcItem.GetShopGoodsData() != null && TempDrawData.ShopNpcItem.GetShopGoodsData().IsPass)
                    {
                        m_ShopSlotInfo.SetPricePassGoodsStockTime((Ref_PriceType)TempDrawData.ShopNpcItem.GetShopGoodsData().PassPriceType, TempDrawData.ShopNpcItem.CurrentPassPrice);
                    }
                    if (TempDrawData.ShopNpcItem != null && TempDrawData.ShopNpcItem.RemainSeconds <= 0)
                    {
                        // When the ByIxvatec flag is set in ForceDrawMask, the state change is
                        // written to the local XML log. The entry holds the item name and ID,
                        // remaining seconds, previous buy time and shop goods ID.
                        if((RsDebug.ForceDrawMask & eRsDebug.ByIxvatec) != eRsDebug.NONE)
                        {
                            DBC_ItemData TempItemData = TempDrawData.ShopNpcItem.GetShopGoodsData() != null ? DBC_ItemData.GetData(TempDrawData.ShopNpcItem.GetShopGoodsData().ItemId) : null;
                            string ItemNameWthId = TempItemData != null ? TempItemData.Name + TempDrawData.ShopNpcItem.GetShopGoodsData().ItemId.ToString() : TempDrawData.ShopNpcItem.GetShopGoodsData().ItemId.ToString();
                            System.DateTime TempPrevBuyTime = RsUtil.UnixTimeStampToDateTime(TempDrawData.ShopNpcItem.prevBuyTime);
                            string TempStr = string.Format("Update ChangedState WaitStock -> AvailablePurchase {0} RemainSeconds:{1} PrevBuyTime:{2} ShopGoodsId:{3}",
                                ItemNameWthId, TempDrawData.ShopNpcItem.RemainSeconds, TempPrevBuyTime, TempDrawData.ShopNpcItem.ShopGoodsID);
                            RsGlobalLocalDBMgr.Get.WriteXmlLog(TempStr);
                        }
                        if (m_StockProgressBar != null && m_StockProgressBar.gameObject != null && m_StockProgressBar.gameObject.activeSelf == true)
                        {
                            FuncEndStockTime();
                        }
                    }
                }
            }
        }
    }
    #endregion

    #region Callback Function
    /// <summary>
    /// Ends the wait locally with no server request. It marks the NPC item purchasable, clears
    /// prevBuyTime, refills the slot widget from the goods row and hides the stock bar.
    /// </summary>
    private void FuncEndStockTime()
    {
        if (OwnerDrawData != null)
        {
            if (OwnerDrawData.GetType() == typeof(ItemSlotData))
            {
                ItemSlotData TempDrawData = OwnerDrawData as ItemSlotData;

                if (TempDrawData != null)
                {
                    if (TempDrawData.ShopNpcItem != null)
                    {
                        TempDrawData.ShopNpcItem.ShopNpcItemState = eShopNpcItemState.AvailablePurchase;
                        TempDrawData.ShopNpcItem.prevBuyTime = 0;


                        if (m_ShopSlotInfo != null)
                        {
                            m_ShopSlotInfo.SetShopSlot(TempDrawData.ShopGoodsData);
                        }
                    }

                    RsUtil.SetActive(m_StockProgressBar, false);
                }
            }
        }
    }

    /// <summary>
    /// The click checks, in order, whether the slot is both open and buyable, then whether it is
    /// open, then whether it is buyable. For an open, buyable slot that is not yet purchasable,
    /// only pass-enabled goods can skip the wait, after a payment check and confirmation; other
    /// goods show a cannot-pass message. Purchasable goods open the edit circle UI for buy method
    /// NONE or the item info window for BUYINVENADD, and other buy methods do nothing.
    /// </summary>
    public void OnDrawItemClick()
    {
        if (OwnerDrawData != null)
        {
            if (OwnerDrawData.GetType() == typeof(ItemSlotData))
            {
                ItemSlotData TempDrawData = OwnerDrawData as ItemSlotData;

                if (m_ShopSlotInfo != null)
                {
                    if (m_ShopSlotInfo.IsOpen == true && m_ShopSlotInfo.IsPossileBuying == true)
                    {
                        if (TempDrawData.ShopNpcItem.ShopNpcItemState != eShopNpcItemState.AvailablePurchase)
                        {
                            if (TempDrawData.ShopNpcItem.GetShopGoodsData() != null && TempDrawData.ShopNpcItem.GetShopGoodsData().IsPass)
                            {
                                DBC_PriceType TempData = DBC_PriceType.GetData(TempDrawData.ShopNpcItem.GetShopGoodsData().PassPriceType);

                                if (TempData == null) return;

                                // Affordability uses the price type stored in the pass price-type
                                // row's Value, checked against CurrentPassPrice. The confirmation
                                // shows that same amount.
                                if (RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice((Ref_PriceType)TempData.Value, TempDrawData.ShopNpcItem.CurrentPassPrice))
                                    RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask, Res_PassStockEndTime, TempDrawData.ShopNpcItem.CurrentPassPrice, TempData.Name);
                                else
                                    RsUtil.ShowNotEnoughValueMsgBox((Ref_PriceType)TempData.Value);
                            }
                            else
                            {
                                RsString.MsgBox(Ref_MessageBox.Shop_Cannot_Pass, null);
                            }
                        }
                        else
                        {
                            if (TempDrawData.ShopGoodsData != null && TempDrawData.ShopGoodsData.BuyMethodType == Type_BuyMethodType.NONE)
                            {
                                RsUIMode.WindowShopEditCircle.ShowCircleUI(TempDrawData.ShopGoodsData, ZenteDex.Network.Goods_BuyPlaceType.NpcShop_Edit);
                            }
                            else if (TempDrawData.ShopGoodsData != null && TempDrawData.ShopGoodsData.BuyMethodType == Type_BuyMethodType.BUYINVENADD)
                            {
                                // With the same debug flag set, the state, timing values from both
                                // server and client, and the stock time are logged just before
                                // buying.
                                if ((RsDebug.ForceDrawMask & eRsDebug.ByIxvatec) != eRsDebug.NONE)
                                {
                                    DBC_ItemData TempItemData = TempDrawData.ShopGoodsData != null ? DBC_ItemData.GetData(TempDrawData.ShopGoodsData.ItemId) : null;
                                    string ItemNameWthId = TempItemData != null ? TempItemData.Name + TempDrawData.ShopGoodsData.ItemId.ToString() : TempDrawData.ShopGoodsData.ItemId.ToString();
                                    System.DateTime TempPrevBuyTime = RsUtil.UnixTimeStampToDateTime(TempDrawData.ShopNpcItem.prevBuyTime);
                                    int TempStockTime = TempDrawData.ShopGoodsData != null ? TempDrawData.ShopGoodsData.StockTime : 0;
                                    string TempStr = string.Format("구매전 {0}: State:{1} RemainSecond:{2} BuyTime:{3} ServerTime:{4} ClientTime:{5} StockTime:{6} ShopGoodsId:{7}", 
                                        ItemNameWthId, TempDrawData.ShopNpcItem.ShopNpcItemState, TempDrawData.ShopNpcItem.RemainSeconds, TempPrevBuyTime, 
                                        RsNetwork.PacketRecvServerTime, RsNetwork.PacketRecvClientTime, TempStockTime, TempDrawData.ShopNpcItem.ShopGoodsID);
                                    RsGlobalLocalDBMgr.Get.WriteXmlLog(TempStr);
                                }

                                // The buy place type is set on CDItemInfo before the item window
                                // opens, and the window receives the goods quantity and shop ID.
                                CDItemInfo.Get.CurrentBuyPlaceType = Goods_BuyPlaceType.NpcShop_Inven;
                                RsUIMode.WindowItemInfo.SetShowItemInfo(TempDrawData.ShopGoodsData.ItemId, eItemState.None, false, false, TempDrawData.ShopGoodsData.ItemValue, default(System.DateTime), TempDrawData.ShopGoodsData.ShopID);
                            }
                        }
                    }
                    else if (m_ShopSlotInfo.IsOpen == false)
                    {
                        // Closed slot: the open-condition tooltip is built from the slot widget's
                        // condition arrays and shown at this slot's position.
                        CDUIOpenConditionRoot TempOpenCondition = new CDUIOpenConditionRoot();

                        ContextUtills.IsCheckOpenCondition(m_ShopSlotInfo.OpenDataIdArray, m_ShopSlotInfo.OpenValueArray, TempOpenCondition);

                        RsUIMode.WindowOpenCondition.SetOpenCondition(transform.position, TempOpenCondition, Ref_OpenTooltipType.OPENCONDITION);
                    }
                    else if (m_ShopSlotInfo.IsPossileBuying == false)
                    {
                        // Open but not buyable: the owned count, requested quantity, level-based
                        // limit and required deco point are gathered for the buy-condition
                        // tooltip.
                        int UserCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(m_ShopSlotInfo.ItemData.ItemId, false, false, false);
                        int reqCount = m_ShopSlotInfo.ItemValue;
                        int UserLimit = RsGlobalUserMgr.Get.MyData.GetItemLimitCount(m_ShopSlotInfo.ItemData.LimitCntLevelArray, m_ShopSlotInfo.ItemData.LimitCntArray);
                        int reqPoint = m_ShopSlotInfo.ItemData.DecoPoint;

                        CDUIOpenConditionRoot TempOpenCondition = new CDUIOpenConditionRoot();

                        ContextUtills.IsCheckBuyCondition(m_ShopSlotInfo.ItemData, UserCount, reqCount, UserLimit, reqPoint, m_ShopSlotInfo.BuyMethodType, TempOpenCondition);

                        RsUIMode.WindowOpenCondition.SetOpenCondition(transform.position, TempOpenCondition, Ref_OpenTooltipType.BUYCONDITION);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Confirmation callback for skipping the wait. It acts only on OK and only when both the NPC
    /// item and the goods row exist, and then queues a pass request with the shop ID.
    /// </summary>
    void Res_PassStockEndTime(RsUIMessageBox msgBox, Type_MessageBoxResult result)
    {
        if (result != Type_MessageBoxResult.OK) return;

        if (OwnerDrawData != null)
        {
            if (OwnerDrawData.GetType() == typeof(ItemSlotData))
            {
                ItemSlotData TempDrawData = OwnerDrawData as ItemSlotData;

                if (TempDrawData != null)
                {
                    if (TempDrawData.ShopNpcItem != null && TempDrawData.ShopGoodsData != null)
                    {
                        RsTask.Get.Request(RsRequest._ShopNpc_GoodsPassStockTime(TempDrawData.ShopGoodsData.ShopID));
                    }
                }
            }
        }
    }
    /// <summary>
    /// Does nothing when the slot widget is missing. Otherwise a non-None option spawns the
    /// indicator, and an option carrying DespawnByTouch is reset to None so it shows once. A
    /// missing owner or missing draw data despawns the indicator.
    /// </summary>
    public void UpdateIndicator()
    {
        if (m_ShopSlotInfo != null)
        {
            if (OwnerItem != null)
            {
                ItemSlotData drawItemSlot = OwnerItem.GetDrawData<ItemSlotData>();

                if (drawItemSlot != null)
                {
                    if (drawItemSlot.IndicatorOption != eRsIndicatorOption.None)
                    {
                        m_ShopSlotInfo.SpawnIndicator(drawItemSlot.IndicatorOption, null);
                        isShowIndicator = true;

                        if ((drawItemSlot.IndicatorOption & eRsIndicatorOption.DespawnByTouch) == eRsIndicatorOption.DespawnByTouch)
                        {
                            drawItemSlot.IndicatorOption = eRsIndicatorOption.None;
                        }
                    }
                    else
                    {
                        isShowIndicator = false;
                        m_ShopSlotInfo.DespawnIndicator();
                    }
                }
                else
                {
                    isShowIndicator = false;
                    m_ShopSlotInfo.DespawnIndicator();
                }
            }
            else
            {
                isShowIndicator = false;
                m_ShopSlotInfo.DespawnIndicator();
            }
        }
    }
    #endregion
}
