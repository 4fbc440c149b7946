/*
 * Holds one cash-shop promotion entry. It is built from either of two network record types by
 * copying their fields and deriving the purchase-limit and expiry flags.
 */
using System;

public class RsCashPromotionData
{
//=============================================================
//	<< 변수 >>
//-------------------------------------------------------------
    public eCashPromotionShowType   m_type;                 //보여주는 타입
    public eCashPromotionPurchaseType   m_PurchaseType;     //eCashPromotionPurchaseType 구매타입
    public int                      m_PromotionId;          //PromotionId
    public int                      m_Itemid;               //아이템 아이디 캐시,인벤토리
    public string                   m_ImageUrl;             //URL
    public string                   m_BannerUrl;            //URL
    public string                   m_LinkUrl;              //URL
    public int                      m_BuyCount;             //구매누적 수
    public int                      m_BuyMaxCount;          //최대 구매가능 수
    public bool                     m_UseBuyCount;          //구매횟수 사용여부
    public int                      m_SortNum;              //정렬 우선순위 높을수록 낮은값
    public DateTime                 m_ExpireDate;           //만료일 기간
    public bool                     m_UseExpireDate;        //만료일 사용여부
    public RsCashPromotionData( ZenteDex.Network.UserPopupPromotion data )
    {        
        // These casts do not validate, so an unlisted number becomes an enum value with no named
        // member.
        m_type = (eCashPromotionShowType)data.viewPoint;
        m_PurchaseType = (eCashPromotionPurchaseType)data.purchaseType;
        
        m_PromotionId = data.id;
        m_SortNum = data.orderNum;
        m_Itemid = data.productItemId;
        m_ImageUrl = data.imageUrl;
        m_BannerUrl = data.bannerUrl;
        m_LinkUrl = data.linkUrl;
        m_BuyCount = data.buyCount;
        m_BuyMaxCount = data.maxBuyCount;
        // Only a positive maximum turns on the limit: a maxBuyCount of 5 sets the flag, while 0 or
        // below leaves it false.
        m_UseBuyCount = (0 < data.maxBuyCount) ? true:false;
        m_ExpireDate = RsUtil.UnixTimeStampToDateTime(data.endTime);
        // The date is converted even when endTime is 0 or below, so check m_UseExpireDate before
        // relying on m_ExpireDate.
        m_UseExpireDate = (0 < data.endTime) ? true:false;
    }   
    public RsCashPromotionData( ZenteDex.Network.RsDBCashPromotionInfo data )
    {        
        m_type = (eCashPromotionShowType)data.ShowType;
        m_PurchaseType = (eCashPromotionPurchaseType)data.PurchaseType;
        
        m_PromotionId = data.PromotionId;
        m_SortNum = data.SortNum;
        m_Itemid = data.ItemId;
        m_ImageUrl = data.ImageUrl;
        m_BannerUrl = data.BannerUrl;
        // The database record has no link, so the URL is set to empty rather than left null.
        m_LinkUrl = string.Empty;
        m_BuyCount = data.BuyCount;
        m_BuyMaxCount = data.BuyCountMax;
        // Same rule as the popup constructor: a positive BuyCountMax or EndDate turns on the
        // matching flag.
        m_UseBuyCount = (0 < data.BuyCountMax) ? true:false;
        m_ExpireDate = RsUtil.UnixTimeStampToDateTime(data.EndDate); 
        m_UseExpireDate = (0 < data.EndDate) ? true:false;
    }
}
