using UnityEngine;
using System;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameData;


/// <summary>
/// One lucky box: static table data plus server overrides for sort, visibility, discount, period
/// and today's free draws.
/// </summary>
public class RsLuckyBoxData
{
    #region [ members ]
    private DBC_LuckyBoxInfo m_dbcData;
    private DBC_PriceType m_dbcPrice;

    private int m_DiscountRate = 0;
    private int m_DiscountPrice_01 = 0;
    private int m_DiscountPrice_10 = 0;
    private int m_FreeBuyCountOnToday = 0;
    private DateTime m_FreeRemainDate;
    private Ref_IconTagType m_IconTagType = Ref_IconTagType.None;

    private bool m_useDate = true;
    private DateTime m_begin;
    private DateTime m_end;
    private int m_sort;
    private bool m_show = true;

    #endregion

    #region [ property ]
    /// <summary>
    /// 루키박스 데이터 할인 여부
    /// </summary>
    public bool hasDiscount { get { return 0 < m_DiscountRate; } }
    /// <summary>
	/// 루키박스 식별자 반환
	/// </summary>
	public int LBId { get { return (null != m_dbcData) ? m_dbcData.LBId : 0; } }
    /// <summary>
    /// 루키박스 타이틀 반환
    /// </summary>
    public string title { get { return (null != m_dbcData) ? m_dbcData.LBName : string.Empty; } }
    /// <summary>
    /// 루키박스 설명 반환
    /// </summary>
    public string desc { get { return (null != m_dbcData) ? m_dbcData.LBDesc : string.Empty; } }
	/// <summary>
	/// 1회 가격 반환
	/// </summary>
	public int priceValue_1 { get { return (null != m_dbcData) ? m_dbcData.LBBuyPriceValue_1 : 0; } }
	/// <summary>
	/// 10회 가격 반환
	/// </summary>
	public int priceValue_10 { get { return (null != m_dbcData) ? m_dbcData.LBBuyPriceValue_10 : 0; } }
    /// <summary>
    /// 루키박스 할인율 반환
    /// </summary>
	public float discountRate { get { return m_DiscountRate; } }
    /// <summary>
    /// 할인적용된 가격 1회당
    /// </summary>
    public int discountValue_1
    {
        // Without a positive rate the table price is used, so the cached discount prices only
        // matter when hasDiscount is true.
        get { return hasDiscount ? m_DiscountPrice_01 : priceValue_1; }
    }
    /// <summary>
    /// 할인적용된 가격 10회당
    /// </summary>
    public int discountValue_10
    {
        get { return hasDiscount ? m_DiscountPrice_10 : priceValue_10; }
    }
	/// <summary>
	/// 티켓 아이템 식별자 반환
	/// </summary>
    public int ticketId { get { return (null != m_dbcData) ? m_dbcData.LBTicketItemId : 0; } }
    /// <summary>
    /// 티켓 아이템 개수 반환
    /// </summary>
	public int ticketAmount { get { return (null != m_dbcData) ? m_dbcData.LBTicketItemCnt : 0; } }
    /// <summary>
    /// 재화타임에 따른 상태값 반환
    /// </summary>
    public eRsUISubState substate
    {
        get
        {
            if (null != m_dbcData)
            {
                switch (m_dbcData.LBBuyPriceType)
                {
                    case Type_LBBuyPriceType.GOLD: return eRsUISubState.LuckyBox_Goods_Gold;
                    case Type_LBBuyPriceType.HEART: return eRsUISubState.LuckyBox_Goods_Heart;
                    case Type_LBBuyPriceType.CASH: return eRsUISubState.LuckyBox_Goods_Cash;
                    case Type_LBBuyPriceType.FREE: return eRsUISubState.LuckyBox_Goods_Free;
                    case Type_LBBuyPriceType.MATERIAL: return eRsUISubState.LuckyBox_Goods_Item;
                }
                // Any price type not listed falls back to the gold substate; None is returned only
                // when the table row is missing.
                return eRsUISubState.LuckyBox_Goods_Gold;
            }
            return eRsUISubState.None;
        }
    }
    /// <summary>
    /// 재화 타입 반환
    /// </summary>
    public Type_LBBuyPriceType priceType { get { return (null != m_dbcData) ? m_dbcData.LBBuyPriceType : Type_LBBuyPriceType.DEFAULT; } }
    
	/// <summary>
	/// 아이콘 이미지 반환
	/// </summary>
	public string LBIcon { get { return (null != m_dbcData) ? m_dbcData.LBIcon : string.Empty; } }
    /// <summary>
    /// 아틀라스 타입 반환
    /// </summary>
    public Type_AtlasType LBIconAtlasType { get { return (null != m_dbcData) ? m_dbcData.LBIconAtlasType : Type_AtlasType.UIATLAS; } }
    
    /// <summary>
    /// 정렬 번호 반환
    /// </summary>
    public int sortNum { get { return m_sort; } }
    /// <summary>
    /// 무료 횟수 반환
    /// </summary>
    public int freeCount { get { var curCount = (freeMaxCount - m_FreeBuyCountOnToday); return (0 < curCount) ? curCount : 0; } }
    /// <summary>
    /// 최대 무료 횟수 반환
    /// </summary>
    public int freeMaxCount { get { return (null != m_dbcData) ? m_dbcData.LBFreeCnt : 0; } }
    /// <summary>
    /// 남은시간 문자열 반환
    /// </summary>
    public string freeRemainDateString { get { return RsUtil.GetRemainTime(m_FreeRemainDate); } }
    /// <summary>
    /// 종료시간 문자열 반환
    /// </summary>
    public string endDateString
    {
        get
        {
            string month = RsString.Get(Ref_GameString.Time_Month);
            string day = RsString.Get(Ref_GameString.Time_Day);
            var localTime = m_end.ToLocalTime();

            return string.Format("{0}{1}{2}{3}", localTime.Month, month, localTime.Day, day);
        }
    }
    /// <summary>
    /// 구매 가능 날짜
    /// </summary>
    public DateTime freeRemainDate { get { return m_FreeRemainDate; } }
    /// <summary>
    /// 리필비용별 구매 가능 여부 확인
    /// </summary>
    public bool IsAvailableFree { get { return 0 < freeCount && m_FreeRemainDate <= RsNetwork.CalculateServerUtcNow; } }
    /// <summary>
    /// 구매 가능 시간을 표시해야 하는지 확인
    /// </summary>
    public bool IsShowRemainTime { get { return RsNetwork.CalculateServerUtcNow < m_FreeRemainDate; } }
    /// <summary>
    /// 가격 재화 아틀라스 반환
    /// </summary>
    public Type_AtlasType priceIconAtlas
    {
        // The price-type row is looked up lazily and cached on first access.
        get { UpdatePriceType(); return (null != m_dbcPrice) ? m_dbcPrice.AtlasType : Type_AtlasType.UIATLAS; }
    }
    /// <summary>
    /// 가격 재화 아이콘 이미지 반환
    /// </summary>
    public string priceIconName
    {
        get { UpdatePriceType(); return (null != m_dbcPrice) ? m_dbcPrice.SmallIcon : string.Empty; }
    }
    /// <summary>
    /// 티켓 아틀라스 반환
    /// </summary>
    public Type_AtlasType ticketIconAtlas
    {
        get { return (null != m_dbcData) ? m_dbcData.LBTicketAtlasType : Type_AtlasType.UIATLAS; }
    }
    /// <summary>
    /// 티켓 아이콘 이미지 반환
    /// </summary>
    public string ticketIconName
    {
        get { return (null != m_dbcData) ? m_dbcData.LBTicketSmallIcon : string.Empty; }
    }
    /// <summary>
    /// 노출 아이콘 타입 반환
    /// </summary>
    public Ref_IconTagType iconTagType
    {
        get { return m_IconTagType; }
    }
    /// <summary>
    /// 연차 발송 필수아이템 개수
    /// </summary>
    public int mustItemCnt
    {
        get { return (null != m_dbcData) ? m_dbcData.LBMustItemCnt : 0; }
    }
    /// <summary>
    /// 무료 횟수 있는 경우 쿨타임
    /// </summary>
	public int freeCoolTime
    {
        get { return (null != m_dbcData) ? m_dbcData.LBFreeCoolTime : 0; }
    }
    /// <summary>
    /// 기간 사용 여부
    /// </summary>
    public bool useDate
    {
        get { return m_useDate; }
    }
    /// <summary>
    /// 교환팁 표시 여부
    /// </summary>
    public bool useExchangeTip
    {
        get { return (null != m_dbcData) ? m_dbcData.ShowExchangeHelp : false; }
    }
    /// <summary>
    /// 보여지는지 확인하는 예약어
    /// </summary>
    public bool isShow
    {
        get
        {
            if (m_show == false) return false;
            if (null == m_dbcData) return false;
            if (RsUtil.IsDBCShow(m_dbcData.IsShow, m_dbcData.IsTestData) == false) return false;
            // A Client network kind skips the date window and shows any box passing the table
            // checks.
            if (RsNetwork.Kind == eRsNetworkKind.Client) return true;
            // The window is half-open: visible from m_begin inclusive up to m_end exclusive.
            return m_begin <= RsNetwork.CalculateServerUtcNow && RsNetwork.CalculateServerUtcNow < m_end;
        }
    }
    /// <summary>
    /// 노출 시간 종료를 확인하는 예약어
    /// </summary>
    public bool isExpired
    {
        // Client kind compares with the device clock, other kinds with server UTC.
        get { if (RsNetwork.Kind == eRsNetworkKind.Client) return m_end <= DateTime.UtcNow; return m_end <= RsNetwork.CalculateServerUtcNow; }
    }
    /// <summary>
    /// MPoint 존재 유무
    /// </summary>
    public bool isUseMPoint { get { return (null != m_dbcData) ? m_dbcData.MPointUse : false; } }
    /// <summary>
    /// MPoint를 통해 획득 가능한 재화를 획득해는 예약어 : 1회
    /// </summary>
    public int MPointValue_1 { get { return (null != m_dbcData) ? m_dbcData.GetMPointValue_1 : 0; } }
    /// <summary>
    /// MPoint를 통해 획득 가능한 재화를 획득해는 예약어 : 10회
    /// </summary>
    public int MPointValue_10 { get { return (null != m_dbcData) ? m_dbcData.GetMPointValue : 0; } }
    /// <summary>
    /// 등급별 MPoint 값 획득
    /// </summary>
    /// <param name="grade"> 등급 </param>
    public int GetItemMPointValueByGrade(Ref_LBCapsuleType grade)
    {
        int value = 0;
        // Grades past the array's end give 0 instead of throwing.
        if (null != m_dbcData && m_dbcData.MPointGradeValueArray.Length > (int)grade)
        {
            value = m_dbcData.MPointGradeValueArray[(int)grade];
        }
        return value;
    }
    #endregion

    #region [ public ]
    /// <summary>
    /// RsLuckyBoxData 생성자
    /// </summary>
    public RsLuckyBoxData(int id)
    {
        m_dbcData = DBC_LuckyBoxInfo.GetData(id, true);
        // With no table row every field keeps its default and the getters return zero or empty
        // values.
        if (null == m_dbcData) return;

        m_DiscountRate = m_dbcData.SaleRate;
        m_DiscountPrice_01 = RsUtil.GetPriceValue(m_dbcData.LBBuyPriceValue_1, m_DiscountRate);
        m_DiscountPrice_10 = RsUtil.GetPriceValue(m_dbcData.LBBuyPriceValue_10, m_DiscountRate);

        m_sort = m_dbcData.SortIndex;
        m_IconTagType = m_dbcData.IconTag;
        m_useDate = m_dbcData.UseDate;

        // Free-priced boxes start with no draws used and a cooldown at Unix epoch zero, so a draw
        // is immediately available.
        if (priceType == Type_LBBuyPriceType.FREE)
            SetFreeData(0, 0);

        // A bad date string is swallowed; m_begin or m_end then stays DateTime.MinValue, and an
        // unparsed m_end makes isShow false outside Client kind.
        try
        {
            // DateTime.Parse uses the current culture, so the table dates must match it.
            m_begin = DateTime.Parse(m_dbcData.StartDate);
            m_end = DateTime.Parse(m_dbcData.EndDate);
        }
        catch (Exception) { }
    }
    /// <summary>
    /// 서버 데이터로 세팅
    /// </summary>
    public void SetByValrinor(LuckyBox lb)
    {
        if (lb == null) return;

        m_sort = lb.sortIndex;
        m_show = lb.show;
        m_IconTagType = (Ref_IconTagType)lb.iconTag;
        // Server data replaces the table discount, so the discounted prices are recomputed from
        // the table base prices.
        m_DiscountRate = lb.saleRate;

        if (m_dbcData != null)
        {
            m_DiscountPrice_01 = RsUtil.GetPriceValue(m_dbcData.LBBuyPriceValue_1, m_DiscountRate);
            m_DiscountPrice_10 = RsUtil.GetPriceValue(m_dbcData.LBBuyPriceValue_10, m_DiscountRate);
        }
        m_useDate = lb.useDate;
        m_begin = RsUtil.UnixTimeStampToDateTime(lb.startTime);
        m_end = RsUtil.UnixTimeStampToDateTime(lb.endTime);
    }
    /// <summary>
    /// 무료 정보 데이터 세팅
    /// </summary>
	public void SetFreeData(int freeBuyCountOnToday, long releaseCoolTime)
    {
        m_FreeBuyCountOnToday = freeBuyCountOnToday;
        // The release time is a Unix timestamp; 0 maps to the epoch, which is always in the past.
        m_FreeRemainDate = RsUtil.UnixTimeStampToDateTime(releaseCoolTime);
    }
    #endregion

    #region [ private ]
    private void UpdatePriceType()
    {
        // Once set, the cached row is never refreshed even if the price type changes.
        if (null != m_dbcPrice) return;

        switch (this.priceType)
        {
            // FREE and MATERIAL get no row here, so the icon getters return the atlas default and
            // an empty name for them.
            case Type_LBBuyPriceType.GOLD: m_dbcPrice = DBC_PriceType.GetData(0, true); break;
            case Type_LBBuyPriceType.HEART: m_dbcPrice = DBC_PriceType.GetData(2, true); break;
            case Type_LBBuyPriceType.CASH: m_dbcPrice = DBC_PriceType.GetData(1, true); break;
        }
    }
    #endregion
}
