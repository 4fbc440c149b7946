/*
 * Draws one stall of a friend's market and opens the item detail window on click. MarketSlotData
 * takes its state and values from one source: a UserMarketSale record or a CDMarketItem.
 * SetMarketSlotItemInfo and OnDrawItemClick choose between them by whether RsNetwork.Kind is
 * Valrinor. On spawn the widgets are toggled by state. For items it then fills the price, count,
 * icon object and skin color layers. Despawning releases any object the handler spawned.
 */
using System;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using UnityEngine;
using ZenteDex.Network;
/// <summary>
/// Market stall slot on a friend's farm: empty, for sale, or sold out, with price and count taken
/// from either the Valrinor sale record or the internal market item.
/// </summary>
public class RsUILayoutMarketFriendSlot : RsUILayoutDrawItem
{
    public RsObjectHandler m_ObjectHandler;
    public UISprite m_ItemIconSprite;
    public UISprite m_SkinColorBGLayerA;
    public UISprite m_SkinColorBGLayerB;
    public UIWidget m_EmptyWidget;
    public UIWidget m_NormalWidget;
    public UIWidget m_NormalBGWidget;
    public UIWidget m_SoldOutWidget;
    public UILabel m_PriceLabel;
    public UILabel m_CountLabel;

    /// <summary>
    /// Parent UIRect of the layout, cached on each spawn and used as the first clipping rect for
    /// the spawned icon object.
    /// </summary>
    private UIRect ParentRect;
    #region Override Func
    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);
        ParentRect = owner.mLayout.transform.parent.GetComponent<UIRect>();
        // 데이터 정보 가져오기
        if (owner.mDrawData != null)
        {
            MarketSlotData slotData = owner.mDrawData as MarketSlotData;           
            if(slotData != null)
            {
                // None shows only the empty widget; Normal shows the normal widget with its
                // background; IsAlreadySell keeps the normal widget, drops the background and adds
                // the sold-out widget.
                RsUtil.SetActive(m_EmptyWidget, slotData.MarketSlotState == eMarketSlotState.None);
                RsUtil.SetActive(m_NormalWidget, slotData.MarketSlotState == eMarketSlotState.Normal || slotData.MarketSlotState == eMarketSlotState.IsAlreadySell);
                RsUtil.SetActive(m_NormalBGWidget, slotData.MarketSlotState == eMarketSlotState.Normal);
                RsUtil.SetActive(m_SoldOutWidget, slotData.MarketSlotState == eMarketSlotState.IsAlreadySell);

                switch (slotData.MarketSlotState)
                {
                    case eMarketSlotState.None:
                        if(m_ObjectHandler != null)
                        {
                            // An empty slot releases any object still spawned on the handler.
                            m_ObjectHandler.DespawnObject(false);
                        }
                        break;
                    case eMarketSlotState.Normal:                    
                    case eMarketSlotState.IsAlreadySell:
                        SetMarketSlotItemInfo(slotData);
                        if(m_ObjectHandler != null)
                        {
                            bool isLargTexture = false;
                            if(m_ItemIconSprite != null)
                            {
                                // Anchors are updated before SetTk2dSprite reads the icon sprite.
                                m_ItemIconSprite.UpdateAnchors();
                                m_ObjectHandler.ClippingRectFirst = ParentRect;
                                RsUtil.SetTk2dSprite(m_ObjectHandler, slotData.ItemData, m_ItemIconSprite, out isLargTexture);
                            }                           
                        }
                        // Skin color layers are set only when both layer sprites exist.
                        if (m_SkinColorBGLayerA != null && m_SkinColorBGLayerB != null)
                        {
                            RsUtil.SetIconSkinColorBGLayer(slotData.ItemData, m_SkinColorBGLayerA, m_SkinColorBGLayerB, slotData.SkinColorIdA, slotData.SkinColorIdB);
                        }
                        break;                  
                }
            }            
        }

        EventExecuteUpdateInfo();
        return eRsLayoutSpawnResult.None;
    }
    private void SetMarketSlotItemInfo(MarketSlotData Data)
    {
        // Reads the sale record under Valrinor and the internal market item otherwise; if the
        // record for the active kind is missing, the price and count labels are left as they were.
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            // Valrinor
            if (Data.userMarketSale == null)
            {
                return;
            }
            // Once sold, the price is hidden while the count stays visible.
            RsUtil.SetActive(m_PriceLabel, Data.MarketSlotState != eMarketSlotState.IsAlreadySell);
            // The Valrinor price shown is the total, count times unit price, e.g. 3 at 1200 reads
            // "3,600".
            RsUtil.SetLabelText(m_PriceLabel, string.Format("{0:#,0}", Data.userMarketSale.itemCount * Data.userMarketSale.itemPrice));
            RsUtil.SetLabelText(m_CountLabel, string.Format("x{0}", Data.userMarketSale.itemCount));
        }
        else
        {
            // 내부 데이터
            if (Data.cdMarketItem == null)
            {
                return;
            }
            RsUtil.SetActive(m_PriceLabel, Data.MarketSlotState != eMarketSlotState.IsAlreadySell);
            // The internal path shows RewardAllValue directly, with no multiplication by count.
            RsUtil.SetLabelText(m_PriceLabel, string.Format("{0:#,0}", Data.cdMarketItem.RewardAllValue));
            RsUtil.SetLabelText(m_CountLabel, string.Format("x{0}", Data.cdMarketItem.ItemCount));
        }
    }
    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
        if (m_ObjectHandler != null)
            m_ObjectHandler.DespawnObject(false);
    }
    #endregion

    #region Func
    public void OnDrawItemClick()
    {
        if (base.OwnerDrawData != null)
        {
            MarketSlotData slotData = base.OwnerDrawData as MarketSlotData;
            if(slotData != null)
            {
                // Only a Normal slot opens the detail window; empty and sold-out slots ignore the
                // click.
                switch (slotData.MarketSlotState)
                {
                    case eMarketSlotState.Normal:
                        //적용한 아이템 상세 정보 표시
                        if(RsGlobalUserMgr.Get.FriendData !=null && RsGlobalUserMgr.Get.FriendData.Profile !=null)
                        {
                            // Valrinor uses the main profile URL, the internal path the plain
                            // profile URL.
                            if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
                            {
                                //Valrinor
                            RsUIMode.WindowMarketSearchDetail.ShowMarketSearchDetailWindow(RsGlobalUserMgr.Get.FriendData.Profile.NickName, RsGlobalUserMgr.Get.FriendData.Profile.MainProfileUrl, slotData.userMarketSale);
                        }
                            else
                            {
                                RsUIMode.WindowMarketSearchDetail.ShowMarketSearchDetailWindow(RsGlobalUserMgr.Get.FriendData.Profile.NickName, RsGlobalUserMgr.Get.FriendData.Profile.ProfileUrl, slotData.cdMarketItem);
                            }
                        }                     
                        break;
                    default:
                        break;
                }             
            }            
        }
    }
    #endregion

    #region Other Class
    /// <summary>
    /// Each constructor sets one source: the state alone for an empty stall, a CDMarketItem, or a
    /// UserMarketSale.
    /// </summary>
    public class MarketSlotData : RsUILayoutItem.DrawData
    {     
        public eMarketSlotState MarketSlotState;
        public CDMarketItem cdMarketItem;     
        private DBC_ItemData m_ItemData;
        public UserMarketSale userMarketSale;
        public MarketSlotData(eMarketSlotState MarketSlotState)
        {         
            this.MarketSlotState = MarketSlotState;
        }     
        /// <summary>
        /// cdMarketItem must not be null, because its state is read here.
        /// </summary>
        public MarketSlotData(CDMarketItem cdMarketItem)
        {         
            this.cdMarketItem = cdMarketItem;
            MarketSlotState = cdMarketItem.MarketSlotState;
        }
        public MarketSlotData(UserMarketSale userMarketSale)
        {
            this.userMarketSale = userMarketSale;
            // Sale state 1 maps to Normal, 2 to IsAlreadySell, and any other value to an empty
            // slot.
            switch (userMarketSale.state)
            {
                case 1:
                    MarketSlotState = eMarketSlotState.Normal;
                    break;
                case 2:
                    MarketSlotState = eMarketSlotState.IsAlreadySell;
                    break;
                default:
                    MarketSlotState = eMarketSlotState.None;
                    break;

            }
        }

        /// <summary>
        /// Resolved on first read and cached. The sale record takes precedence over the market
        /// item, and with neither the lookup uses id 0. A null result is looked up again on the
        /// next read.
        /// </summary>
        public DBC_ItemData ItemData
        {
            get {
                if (m_ItemData == null)
                {
                    int ItemId = 0;
                    if (userMarketSale != null)
                    {
                        ItemId = userMarketSale.itemId;
                    }
                    else if (cdMarketItem != null)
                    {
                        ItemId = cdMarketItem.ItemId;
                    }

                    m_ItemData = DBC_ItemData.GetData(ItemId);
                }
                return m_ItemData;
            }
        }
        /// <summary>
        /// Same precedence as ItemData: sale record, then market item, else 0.
        /// </summary>
        public int SkinColorIdA
        {
            get
            {
                if (userMarketSale != null)
                {
                    return userMarketSale.skinColorIdA;
                }
                else if (cdMarketItem != null)
                {
                    return cdMarketItem.SkinColorIdA;
                }
                return 0;
            }
        }
        public int SkinColorIdB
        {
            get
            {
                if (userMarketSale != null)
                {
                    return userMarketSale.skinColorIdB;
                }
                else if (cdMarketItem != null)
                {
                    return cdMarketItem.SkinColorIdB;
                }
                return 0;
            }
        }

    }
    #endregion
}
