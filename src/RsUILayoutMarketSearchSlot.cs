/*
 * Fills one row of a market search result list and handles its taps. OnSpawnedDrawItem reads the
 * owner's MarketSlotData and, depending on RsNetwork.Kind, fills the nickname, unit price, count,
 * total price and seller image. On Valrinor these come from a UserMarketSale plus a passed-in
 * nickname and URL; on other networks they come from a CDProfile and CDMarketItem pair.
 * OnDrawItemClick opens the product detail, and OnButton_ShowProfilePopup asks the server for the
 * seller's profile. Each branch reads only the fields that one constructor fills, so the data must
 * be built with the constructor that matches the current network kind.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

public class RsUILayoutMarketSearchSlot : RsUILayoutDrawItem
{
    // 닉네임 라벨
    public UILabel m_NickNameValueLabel;
    // 개당 가격
    public UILabel m_UnitPriceValueLabel;
    // 수량
    public UILabel m_CountValueLabel;
    // 총 가격
    public UILabel m_AllPriceValueLabel;

    // 프로필 이미지
    public RsUIUrlImageLoader m_UrlLoader;
    // 프로필이 없을시 이미지
    public UISprite m_DefaultProfileSprite;

    /// <summary>
    /// Draw data for one search row. The two constructors fill separate field sets, and every field
    /// the chosen constructor does not set stays null.
    /// </summary>
    public class MarketSlotData : RsUILayoutItem.DrawData
    {
        public UserMarketSale userMarketSale;

        public CDProfile cdProfile;
        public CDMarketItem cdMarketItem;
        DBC_ItemData m_ItemData;
        public string userNickName;
        public string userProfileUrl;
        public DBC_ItemData ItemData
        {
            get
            {
                // Looks up the item table row on the first read and caches it in m_ItemData so
                // later reads skip GetData. A null lookup result is not cached, so it is retried
                // on every read.
                if (m_ItemData == null)
                {
                    m_ItemData = DBC_ItemData.GetData(cdMarketItem.ItemId);
                }
                return m_ItemData;
            }
        }
        public MarketSlotData(CDProfile cdProfile, CDMarketItem cdMarketItem) 
        {
            this.cdProfile = cdProfile;
            this.cdMarketItem = cdMarketItem;
        }
        // 지니
        public MarketSlotData(UserMarketSale userMarketSale, string NickName, string ProfileUrl)
        {
            this.userMarketSale = userMarketSale;
            userNickName = NickName;
            userProfileUrl = ProfileUrl;
        }
    }

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        // Item setting
        if (owner.mDrawData != null)
        {
            // The as cast yields null for draw data of another type; the row then stays unfilled,
            // but EventExecuteUpdateInfo still runs below.
            MarketSlotData data = owner.mDrawData as MarketSlotData;
            if (data != null)
            {

                if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
                {
                    // Prices use the {0:#,0} format, which groups thousands and prints zero as
                    // "0". For example, itemPrice 1500 with itemCount 3 shows "1,500", "X 3" and a
                    // total of "4,500" computed here.
                    if (data != null && data.userMarketSale != null)
                    {
                        // 개당 금액
                        RsUtil.SetLabelText(m_UnitPriceValueLabel, string.Format("{0:#,0}", data.userMarketSale.itemPrice));
                        // 수량
                        RsUtil.SetLabelText(m_CountValueLabel, string.Format("X {0}", data.userMarketSale.itemCount));
                        // 총 금액
                        RsUtil.SetLabelText(m_AllPriceValueLabel, string.Format("{0:#,0}", data.userMarketSale.itemCount * data.userMarketSale.itemPrice));
                        // 판매자 프로필
                        RsUtil.SetProfileImage(data.userProfileUrl, m_UrlLoader, m_DefaultProfileSprite);

                        // The nickname comes from the constructor argument, because UserMarketSale
                        // itself is not read for a name here.
                        RsUtil.SetLabelText(m_NickNameValueLabel, data.userNickName);
                    }
                }
                else
                {
                    // Unlike the Valrinor branch, the total is not computed here; it is read from
                    // RewardAllValue as stored on the item.
                    if (data != null && data.cdMarketItem != null)
                    {
                        // cdProfile is used without a null check, so the non-Valrinor constructor
                        // needs a profile.
                        RsUtil.SetLabelText(m_NickNameValueLabel, data.cdProfile.NickName);

                        // 개당 금액
                        RsUtil.SetLabelText(m_UnitPriceValueLabel, string.Format("{0:#,0}", data.cdMarketItem.RewardUnitValue));
                        // 수량
                        RsUtil.SetLabelText(m_CountValueLabel, string.Format("X {0}", data.cdMarketItem.ItemCount));
                        // 총 금액
                        RsUtil.SetLabelText(m_AllPriceValueLabel, string.Format("{0:#,0}", data.cdMarketItem.RewardAllValue));
                        // 판매자 프로필
                        RsUtil.SetProfileImage(data.cdMarketItem.PurchaseUserProfileUrl, m_UrlLoader, m_DefaultProfileSprite);
                    }
                }
            }
        }
        // Runs whether or not any labels were filled, including when the draw data is null or of
        // another type.
        EventExecuteUpdateInfo();
        return eRsLayoutSpawnResult.None;
    }

    public void OnDrawItemClick()
    {
        if (OwnerDrawData != null)
        {
            MarketSlotData data = OwnerDrawData as MarketSlotData;
            if (data != null)
            {
                // 지니 버전
                if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
                {
                    // On Valrinor the detail comes from a server request instead of opening the
                    // window straight from local data.
                    RsTask.Get.Request(RsRequest._Valrinor_Market_ProductDetail(data.userMarketSale));
                }
                else
                {
                    // The profile name and URL come from cdProfile, so this path needs data built
                    // with the CDProfile constructor.
                    RsUIMode.WindowMarketSearchDetail.ShowMarketSearchDetailWindow(data.cdProfile.NickName, data.cdProfile.ProfileUrl, data.cdMarketItem);
                }
            }
        }
    }

    // 판매자 정보 요청
    public void OnButton_ShowProfilePopup()
    {
        if(OwnerDrawData != null)
        {
            MarketSlotData data = OwnerDrawData as MarketSlotData;
            if(data != null)
            {
                // Only Valrinor sales carry a sellerId, so this does nothing for slots built from
                // CDMarketItem.
                if(data.userMarketSale != null)
                {
                    // Only sellerId is sent; the second argument is passed as null.
                    RsTask.Get.Request(RsRequest._GetUserProfile(data.userMarketSale.sellerId, null));
                }
            }
        }
    }
}
