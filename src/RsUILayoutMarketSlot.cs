/*
 * Draws one slot of the player's own market stall; its look depends on eMarketSlotState. A slot
 * can be an empty SignUp slot, a Normal slot with an item on sale, an IsAlreadySell slot whose
 * reward can be collected, or an AddSlot slot offering more space. MarketSlotData carries the
 * state plus either a UserMarketSale on Valrinor or a CDMarketItem on other networks.
 * OnSpawnedDrawItem first switches the five state widgets on or off, then branches on network kind
 * and state to fill icons, counts, prices and the buyer's profile. Two RsObjectHandler fields hold
 * the spawned icon for the on-sale and sold layouts; each branch despawns the one it does not
 * show, so an icon left from the slot's previous state is cleared. OnDrawItemClick maps the same
 * states to the register, detail and expand windows or to a reward claim.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;


public class RsUILayoutMarketSlot : RsUILayoutDrawItem
{
    public RsObjectHandler m_ObjectHandler;
    // 아이템 아이콘 오브젝트 Static
    public UISprite m_ItemIconSprite;
    public UISprite m_SkinColorBGLayerA;
    public UISprite m_SkinColorBGLayerB;
    // 표시들
    public UIWidget m_SignUpWidget;
    public UIWidget m_NormalWidget;
    public UIWidget m_ProductWidget;
    public UIWidget m_RewardWidget;
    public UIWidget m_AddSlotWidget;
    // 가격
    public UILabel m_PriceLabel;
    // 수량
    public UILabel m_CountLabel;

    public UILabel m_PurchaseUserNickNameLabel;
    // 슬롯 추가 가격 아이콘 스프라이트
    public UISprite m_AddSlotPriceIconSprite;
    // 슬롯 추가 가격
    public UILabel m_AddSlotPriceLabel;

    public RsUIUrlImageLoader m_UrlLoader;
    public UISprite m_DefaultProfileSprite;
    public UISprite m_NpcProfileSprite;

    // 판매 완료시 Slot

    // 아이템 아이콘 오브젝트 Static
    public RsObjectHandler m_AlreadySellObjectHandler;
    public UISprite m_AlreadySellItemIconSprite;
    // 아이템의 배경 (출시 되지 않은 기능)
    public UISprite m_AlreadySellSkinColorBGLayerA;
    public UISprite m_AlreadySellSkinColorBGLayerB;
    public UILabel m_AlreadySellCountLabel;
    public RsUISortingOrderSetting m_RewordEffOrder;

    /// <summary>
    /// Set again on every spawn from the layout's parent. Both icon handlers use it as their
    /// clipping rect.
    /// </summary>
    UIRect ParentRect;

    /// <summary>
    /// Slot draw data. A slot built only from a state has no item, which the SignUp and AddSlot
    /// branches do not need.
    /// </summary>
    public class MarketSlotData : RsUILayoutItem.DrawData
    {
        public eMarketSlotState MarketSlotState;

        public CDMarketItem cdMarketItem;
        DBC_ItemData m_ItemData;
        public UserMarketSale userMarketSale;

        public DBC_ItemData ItemData
        {
            get
            {
                if (m_ItemData == null)
                {
                    // Prefers userMarketSale, falls back to cdMarketItem, and otherwise looks up
                    // id 0. The result is cached after the first non-null lookup.
                    int itemId = 0;
                    if (userMarketSale != null)
                        itemId = userMarketSale.itemId;
                    else if (cdMarketItem != null)
                        itemId = cdMarketItem.ItemId;

                    m_ItemData = DBC_ItemData.GetData(itemId);
                }
                return m_ItemData;
            }
        }

        public MarketSlotData(eMarketSlotState MarketSlotState)
        {
            this.MarketSlotState = MarketSlotState;
        }

        public MarketSlotData(CDMarketItem cdMarketItem)
        {
            this.cdMarketItem = cdMarketItem;
            // Non-Valrinor slots take their state straight from the market item.
            this.MarketSlotState = cdMarketItem.MarketSlotState;
        }

        public MarketSlotData(UserMarketSale userMarketSale)
        {
            this.userMarketSale = userMarketSale;

            // Maps the server's state code: 1 gives Normal, 2 gives IsAlreadySell, and any other
            // value gives None. None hides all five widgets below and matches no case in either
            // switch, so the slot shows nothing.
            switch (userMarketSale.state)
            {
                case 1: // 판매 중
                    MarketSlotState = eMarketSlotState.Normal;
                    break;
                case 2: // 판매 완료
                    MarketSlotState = eMarketSlotState.IsAlreadySell;
                    break;
                default:
                    MarketSlotState = eMarketSlotState.None;
                    break;
            }

        }


    }

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);
        // Stored before the draw data is checked, so the switch cases below can use it as a
        // clipping rect.
        ParentRect = owner.mLayout.transform.parent.GetComponent<UIRect>();

        // Item setting
        if (owner.mDrawData != null)
        {
            MarketSlotData data = owner.mDrawData as MarketSlotData;
            if (data != null)
            {
                // Normal and IsAlreadySell share m_NormalWidget and differ only in the product or
                // reward widget. For example, IsAlreadySell turns on m_NormalWidget and
                // m_RewardWidget and turns off the other three.
                RsUtil.SetActive(m_SignUpWidget, data.MarketSlotState == eMarketSlotState.SignUp);
                RsUtil.SetActive(m_NormalWidget, data.MarketSlotState == eMarketSlotState.Normal || data.MarketSlotState == eMarketSlotState.IsAlreadySell);
                RsUtil.SetActive(m_ProductWidget, data.MarketSlotState == eMarketSlotState.Normal);
                RsUtil.SetActive(m_RewardWidget, data.MarketSlotState == eMarketSlotState.IsAlreadySell);
                RsUtil.SetActive(m_AddSlotWidget, data.MarketSlotState == eMarketSlotState.AddSlot);

                // 지니 버전
                if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
                {
                    switch (data.MarketSlotState)
                    {
                        case eMarketSlotState.SignUp:
                            if (m_ObjectHandler != null)
                            {
                                m_ObjectHandler.DespawnObject();
                            }

                            if (m_AlreadySellObjectHandler != null)
                            {
                                m_AlreadySellObjectHandler.DespawnObject();
                            }
                            break;
                        case eMarketSlotState.Normal:
                            if (m_AlreadySellObjectHandler != null)
                            {
                                m_AlreadySellObjectHandler.DespawnObject();
                            }

                            // Returning here also skips EventExecuteUpdateInfo at the end of the
                            // method. The same applies to the other early returns below.
                            if (data.userMarketSale == null)
                                return eRsLayoutSpawnResult.None;

                            // Fills the total price and the counts on both layouts before the icon
                            // is spawned.
                            SetMarketSlotItemInfo(data);

                            if (m_ObjectHandler != null)
                            {
                                bool isSkinApplied = false;

                                if (m_ItemIconSprite != null)
                                {
                                    m_ItemIconSprite.UpdateAnchors();
                                    m_ObjectHandler.ClippingRectFirst = ParentRect;
                                    RsUtil.SetTk2dSprite(m_ObjectHandler, data.ItemData, m_ItemIconSprite, out isSkinApplied);
                                }
                            }

                            // 아이템 배경 색 변경
                            if (m_SkinColorBGLayerA != null && m_SkinColorBGLayerB != null && data.userMarketSale != null)
                            {
                                // Skin colour ids come from the sale record itself rather than
                                // from an inventory item.
                                RsUtil.SetIconSkinColorBGLayer(data.ItemData, m_SkinColorBGLayerA, m_SkinColorBGLayerB, data.userMarketSale.skinColorIdA, data.userMarketSale.skinColorIdB);
                            }

                            break;
                        case eMarketSlotState.IsAlreadySell:
                            if (m_ObjectHandler != null)
                            {
                                m_ObjectHandler.DespawnObject();
                            }

                            if (data.userMarketSale == null)
                                return eRsLayoutSpawnResult.None;

                            if (m_AlreadySellObjectHandler != null)
                            {
                                bool isSkinApplied = false;

                                if (m_AlreadySellItemIconSprite != null)
                                {
                                    m_AlreadySellItemIconSprite.UpdateAnchors();
                                    m_AlreadySellObjectHandler.ClippingRectFirst = ParentRect;
                                    RsUtil.SetTk2dSprite(m_AlreadySellObjectHandler, data.ItemData, m_AlreadySellItemIconSprite, out isSkinApplied);
                                }
                            }

                            // 아이템 배경 색 변경
                            if (m_AlreadySellSkinColorBGLayerA != null && m_AlreadySellSkinColorBGLayerB != null && data.userMarketSale != null)
                            {
                                RsUtil.SetIconSkinColorBGLayer(data.ItemData, m_AlreadySellSkinColorBGLayerA, m_AlreadySellSkinColorBGLayerB, data.userMarketSale.skinColorIdA, data.userMarketSale.skinColorIdB);
                            }

                            // 판매 완료된 슬롯은 세팅 값이 다르기 때문에 분리
                            SetMarketSlotItemInfo(data);

                            if (m_RewordEffOrder != null)
                            {
                                m_RewordEffOrder.m_Panel = owner.mLayout.transform.parent.GetComponent<UIPanel>();
                            }

                            // The cast applies to itemPrice before multiplying by itemCount. For
                            // example, price 250 with count 4 gives 1000, which is shown as
                            // "[fff002FF]1,000[-]" inside an NGUI colour tag.
                            int reward = (int)data.userMarketSale.itemPrice * data.userMarketSale.itemCount;
                            // 지급
                            RsUtil.SetLabelText(m_PriceLabel, string.Format("{1}{0:#,0}[-]", reward, "[fff002FF]"));

                            // The buyer's image URL and nickname are looked up in CDMarket by
                            // buyerId.
                            string userProfileUrl = CDMarket.Get.GetSellerProfileUrl(data.userMarketSale.buyerId);
                            string userNickName = CDMarket.Get.GetSellerNickName(data.userMarketSale.buyerId);

                            // 차단 유저 또는 유저의 정보가 없을 경우 NPC 정보로 표시하도록 수정
                            if (CDFriend.Get.IsBlockValrinorFriend(data.userMarketSale.buyerId) || userNickName == string.Empty)
                            {
                                // Runs when the buyer is blocked or the looked-up nickname is
                                // empty. The URL image and default sprite are hidden, the NPC
                                // sprite is shown, and the name comes from the default NPC name
                                // string.
                                RsUtil.SetActive(m_UrlLoader, false);
                                RsUtil.SetActive(m_DefaultProfileSprite, false);
                                RsUtil.SetActive(m_NpcProfileSprite, true);

                                RsUtil.SetLabelText(m_PurchaseUserNickNameLabel, string.Format("{0}", RsString.Get(Ref_GameString.Default_Npc_Name)));
                            }
                            else
                            {
                                // Both image widgets are switched back on explicitly, because a
                                // reused slot may have been showing the NPC picture.
                                RsUtil.SetActive(m_UrlLoader, true);
                                RsUtil.SetActive(m_DefaultProfileSprite, true);
                                RsUtil.SetActive(m_NpcProfileSprite, false);

                                RsUtil.SetLabelText(m_PurchaseUserNickNameLabel, string.Format("{0}", userNickName));
                                RsUtil.SetProfileImage(userProfileUrl, m_UrlLoader, m_DefaultProfileSprite);
                            }
                            break;
                        case eMarketSlotState.AddSlot:
                            if (m_ObjectHandler != null)
                            {
                                m_ObjectHandler.DespawnObject();
                            }
                            SetMarketAddSlotInfo(data);

                            break;
                    }
                }
                else
                {
                    // Mirrors the Valrinor branch but reads CDMarketItem, whose skin ids and
                    // totals come stored on the item.
                    switch (data.MarketSlotState)
                    {
                        case eMarketSlotState.SignUp:
                            if (m_ObjectHandler != null)
                            {
                                m_ObjectHandler.DespawnObject();
                            }

                            if (m_AlreadySellObjectHandler != null)
                            {
                                m_AlreadySellObjectHandler.DespawnObject();
                            }
                            break;
                        case eMarketSlotState.Normal:
                            if (m_AlreadySellObjectHandler != null)
                            {
                                m_AlreadySellObjectHandler.DespawnObject();
                            }

                            if (data.cdMarketItem == null)
                                return eRsLayoutSpawnResult.None;

                            SetMarketSlotItemInfo(data);

                            if (m_ObjectHandler != null)
                            {
                                bool isSkinApplied = false;

                                if (m_ItemIconSprite != null)
                                {
                                    m_ItemIconSprite.UpdateAnchors();
                                    m_ObjectHandler.ClippingRectFirst = ParentRect;
                                    RsUtil.SetTk2dSprite(m_ObjectHandler, data.ItemData, m_ItemIconSprite, out isSkinApplied);
                                }
                            }

                            // 아이템 배경 색 변경
                            if (m_SkinColorBGLayerA != null && m_SkinColorBGLayerB != null)
                            {
                                // cdMarketItem cannot be null here because of the early return
                                // above, so its skin ids are read without a check.
                                RsUtil.SetIconSkinColorBGLayer(data.ItemData, m_SkinColorBGLayerA, m_SkinColorBGLayerB, data.cdMarketItem.SkinColorIdA, data.cdMarketItem.SkinColorIdB);
                            }

                            break;
                        case eMarketSlotState.IsAlreadySell:
                            if (m_ObjectHandler != null)
                            {
                                m_ObjectHandler.DespawnObject();
                            }

                            if (data.cdMarketItem == null)
                                return eRsLayoutSpawnResult.None;


                            if (m_AlreadySellObjectHandler != null)
                            {
                                bool isSkinApplied = false;

                                if (m_AlreadySellItemIconSprite != null)
                                {
                                    m_AlreadySellItemIconSprite.UpdateAnchors();
                                    m_AlreadySellObjectHandler.ClippingRectFirst = ParentRect;
                                    RsUtil.SetTk2dSprite(m_AlreadySellObjectHandler, data.ItemData, m_AlreadySellItemIconSprite, out isSkinApplied);
                                }
                            }

                            // 아이템 배경 색 변경
                            if (m_AlreadySellSkinColorBGLayerA != null && m_AlreadySellSkinColorBGLayerB != null)
                            {
                                RsUtil.SetIconSkinColorBGLayer(data.ItemData, m_AlreadySellSkinColorBGLayerA, m_AlreadySellSkinColorBGLayerB, data.cdMarketItem.SkinColorIdA, data.cdMarketItem.SkinColorIdB);
                            }

                            // 판매 완료된 슬롯은 세팅 값이 다르기 때문에 분리
                            SetMarketSlotItemInfo(data);

                            // Replaces the plain total that SetMarketSlotItemInfo just wrote, so
                            // this must run after that call. RewardAllValue is wrapped in the same
                            // colour tag as on Valrinor.
                            RsUtil.SetLabelText(m_PriceLabel, string.Format("{1}{0:#,0}[-]", data.cdMarketItem.RewardAllValue, "[fff002FF]"));
                            // This branch has no block or NPC check; the buyer's name and image
                            // are taken straight from the market item.
                            RsUtil.SetLabelText(m_PurchaseUserNickNameLabel, string.Format("{0}", data.cdMarketItem.PurchaseUserNickName));
                            // 프로필
                            RsUtil.SetProfileImage(data.cdMarketItem.PurchaseUserProfileUrl, m_UrlLoader, m_DefaultProfileSprite);

                            break;
                        case eMarketSlotState.AddSlot:
                            if (m_ObjectHandler != null)
                            {
                                m_ObjectHandler.DespawnObject();
                            }
                            SetMarketAddSlotInfo(data);

                            break;
                    }
                }
            }
        }
        // Reached only when no branch returned early above.
        EventExecuteUpdateInfo();


        return eRsLayoutSpawnResult.None;
    }

    // 판매 슬롯의 수량 표시 및 가격
    void SetMarketSlotItemInfo(MarketSlotData Data)
    {
        // When both sources are set, userMarketSale wins and its total is computed here. For
        // example, itemPrice 1200 with count 5 shows "6,000" and "x5". The count goes to both the
        // on-sale and sold count labels.
        if (Data != null && Data.userMarketSale != null)
        {
            // 총 가격으로 표시진행
            RsUtil.SetLabelText(m_PriceLabel, string.Format("{0:#,0}", Data.userMarketSale.itemPrice * Data.userMarketSale.itemCount));
            RsUtil.SetLabelText(m_CountLabel, string.Format("x{0}", Data.userMarketSale.itemCount));

            RsUtil.SetLabelText(m_AlreadySellCountLabel, string.Format("x{0}", Data.userMarketSale.itemCount));
        }
        else if (Data != null && Data.cdMarketItem != null)
        {
            // Non-Valrinor slots show the stored RewardAllValue instead of price times count.
            RsUtil.SetLabelText(m_PriceLabel, string.Format("{0:#,0}", Data.cdMarketItem.RewardAllValue));
            RsUtil.SetLabelText(m_CountLabel, string.Format("x{0}", Data.cdMarketItem.ItemCount));

            RsUtil.SetLabelText(m_AlreadySellCountLabel, string.Format("x{0}", Data.cdMarketItem.ItemCount));
        }
    }

    void SetMarketAddSlotInfo(MarketSlotData Data)
    {
        // With no next expansion data, the price label and icon keep whatever they showed before.
        if (CDMarket.Get.NextMarketExpandData == null)
            return;

        // Written without a grouping format, so 1500 is shown as "1500".
        RsUtil.SetLabelText(m_AddSlotPriceLabel, string.Format("{0}", CDMarket.Get.NextMarketExpandData.BuyPriceValue));
        // The price type enum is cast to int to find its table row; if no row is found, the icon
        // sprite is left unchanged.
        DBC_PriceType PriceType = DBC_PriceType.GetData((int)CDMarket.Get.NextMarketExpandData.BuyPriceType);

        if (PriceType == null)
            return;

        RsUIAtlasManager.Get.SetSpriteInfo(m_AddSlotPriceIconSprite, PriceType.AtlasType, PriceType.SmallIcon);
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

        if (m_ObjectHandler != null)
        {
            // Releases the on-sale icon before the slot is reused.
            m_ObjectHandler.DespawnObject();
        }
    }

    public void OnDrawItemClick()
    {
        if (OwnerDrawData != null)
        {
            MarketSlotData data = OwnerDrawData as MarketSlotData;
            if (data != null)
            {
                switch (data.MarketSlotState)
                {
                    case eMarketSlotState.SignUp:
                        RsUIMode.WindowMarketSelect.ShowMarketSelectWindow();
                        break;
                    case eMarketSlotState.Normal:
                        // 지니
                        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
                        {
                            RsUIMode.WindowMarketProductDetail.ShowMarketProductDetailWindow(data.userMarketSale);
                        }
                        else
                        {
                            RsUIMode.WindowMarketProductDetail.ShowMarketProductDetailWindow(data.cdMarketItem);
                        }
                        break;
                    case eMarketSlotState.IsAlreadySell:
                        // Stores this slot's world position on the market main window before the
                        // claim request goes out.
                        RsUIMode.WindowMarketMain.RewardGoldPosition = gameObject.transform.position;

                        // 지니
                        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
                        {
                            if (data.userMarketSale != null)
                            {
                                // Valrinor claims by saleId, the other network by UniqueKey.
                                RsTask.Get.Request(RsRequest._Valrinor_Market_Receive_Reward(data.userMarketSale.saleId));
                            }
                        }
                        else
                        {
                            if (data.cdMarketItem != null)
                            {
                                RsTask.Get.Request(RsRequest._Market_Receive_Reward(data.cdMarketItem.UniqueKey));
                            }
                        }
                        break;
                    case eMarketSlotState.AddSlot:
                        // Expansion does not depend on network kind, so both kinds open the same
                        // window.
                        RsUIMode.WindowPopupExtend.ShowMarketExtendWindow();

                        break;
                }
            }
        }
    }
}
