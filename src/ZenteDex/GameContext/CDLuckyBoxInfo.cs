/*
 * Holds the display state of the lucky box purchase panel as EZData bindable properties on one
 * lazily created shared instance, and fills them from an RsLuckyBoxData record. Each value lives
 * in a private Property wrapper. The wrapper is exposed for UI binding and mirrored by a plain
 * property carrying a MessagePack Key, so the same state can be bound and serialized.
 * UpdateLuckyBoxInfo reads the record's price type and compares the discounted costs with the
 * current user's gold, cash or heart balance. It also counts held tickets, then writes the flags,
 * numbers and strings the panel shows. Several fields are assigned only on some branches, so on
 * the shared instance they otherwise keep the values from an earlier call.
 */
using System;
using System.Linq;
using EZData;
using MessagePack;
using ZenteDex.GameData;
using UnityEngine;

namespace ZenteDex.GameContext
{
    /// <summary>
    /// MessagePack serializes the Key properties by their integer keys, numbered 0 to 41 here
    /// without gaps, and skips the [IgnoreMember] wrapper accessors; renumbering or reusing a key
    /// changes the serialized layout.
    /// </summary>
    [MessagePackObject]
    public class CDLuckyBoxInfo : Context
    {
        //제목
        private readonly PropertyString _privateTitleNameProperty = new PropertyString();

        /// <summary>
        /// Every member below follows the same pattern: a private readonly wrapper that holds the
        /// value, an [IgnoreMember] accessor that returns it for binding, and a Key property whose
        /// getter and setter go straight to that wrapper.
        /// </summary>
        [IgnoreMember]
        public PropertyString TitleNameProperty
        {
            get { return _privateTitleNameProperty; }
        }

        [Key(0)]
        public string TitleName
        {
            get { return TitleNameProperty.GetValue(); }
            set { TitleNameProperty.SetValue(value); }
        }


        //할인 여부
        private readonly PropertyBool _privateHasDiscountProperty = new PropertyBool();

        [IgnoreMember]
        public PropertyBool HasDiscountProperty
        {
            get { return _privateHasDiscountProperty; }
        }

        /// <summary>
        /// Copied from data.hasDiscount for every price type except FREE, where it is forced false;
        /// HasGoodsDiscount_1 and HasGoodsDiscount_10 read it back after it is written.
        /// </summary>
        [Key(1)]
        public bool HasDiscount
        {
            get { return HasDiscountProperty.GetValue(); }
            set { HasDiscountProperty.SetValue(value); }
        }

        //할인
        private readonly PropertyFloat _privateDiscountRateProperty = new PropertyFloat();

        [IgnoreMember]
        public PropertyFloat DiscountRateProperty
        {
            get { return _privateDiscountRateProperty; }
        }

        /// <summary>
        /// Taken from data.discountRate, except for FREE boxes, where it is set to 0.
        /// </summary>
        [Key(2)]
        public float DiscountRate
        {
            get { return DiscountRateProperty.GetValue(); }
            set { DiscountRateProperty.SetValue(value); }
        }

        //티켓 보유
        private readonly PropertyBool _privateHasTicketProperty = new PropertyBool();

        [IgnoreMember]
        public PropertyBool HasTicketProperty
        {
            get { return _privateHasTicketProperty; }
        }

        /// <summary>
        /// True only for GOLD, CASH or HEART boxes when the user holds more than zero of the ticket
        /// item and at least data.ticketAmount of it; every other price type writes false.
        /// </summary>
        [Key(3)]
        public bool HasTicket
        {
            get { return HasTicketProperty.GetValue(); }
            set { HasTicketProperty.SetValue(value); }
        }


        //개별 활성/비활성
        //1회
        private readonly PropertyBool _privateGoods_1TimeProperty = new PropertyBool();

        [IgnoreMember]
        public PropertyBool Goods_1TimeProperty
        {
            get { return _privateGoods_1TimeProperty; }
        }

        /// <summary>
        /// Single purchase is offered only for a GOLD, CASH or HEART box with no usable ticket,
        /// while Goods_10Time is true for every one of those three types whether or not a ticket is
        /// usable.
        /// </summary>
        [Key(4)]
        public bool Goods_1Time
        {
            get { return Goods_1TimeProperty.GetValue(); }
            set { Goods_1TimeProperty.SetValue(value); }
        }

        //10회
        private readonly PropertyBool _privateGoods_10TimeProperty = new PropertyBool();

        [IgnoreMember]
        public PropertyBool Goods_10TimeProperty
        {
            get { return _privateGoods_10TimeProperty; }
        }

        [Key(5)]
        public bool Goods_10Time
        {
            get { return Goods_10TimeProperty.GetValue(); }
            set { Goods_10TimeProperty.SetValue(value); }
        }

        //무료 횟수
        private readonly PropertyBool _privateFreeLuckyboxProperty = new PropertyBool();

        [IgnoreMember]
        public PropertyBool FreeLuckyboxProperty
        {
            get { return _privateFreeLuckyboxProperty; }
        }

        /// <summary>
        /// True exactly when the price type is FREE.
        /// </summary>
        [Key(6)]
        public bool FreeLuckybox
        {
            get { return FreeLuckyboxProperty.GetValue(); }
            set { FreeLuckyboxProperty.SetValue(value); }
        }

        //보유재료 기준 1회
        private readonly PropertyBool _privateMaterial_1TimeProperty = new PropertyBool();

        [IgnoreMember]
        public PropertyBool Material_1TimeProperty
        {
            get { return _privateMaterial_1TimeProperty; }
        }

        /// <summary>
        /// Material_1Time and Material_10Time are both set from the same test, so they are true
        /// together exactly when the price type is MATERIAL.
        /// </summary>
        [Key(7)]
        public bool Material_1Time
        {
            get { return Material_1TimeProperty.GetValue(); }
            set { Material_1TimeProperty.SetValue(value); }
        }


        //보유재료 기준 10회
        private readonly PropertyBool _privateMaterial_10TimeProperty = new PropertyBool();

        [IgnoreMember]
        public PropertyBool Material_10TimeProperty
        {
            get { return _privateMaterial_10TimeProperty; }
        }

        [Key(8)]
        public bool Material_10Time
        {
            get { return Material_10TimeProperty.GetValue(); }
            set { Material_10TimeProperty.SetValue(value); }
        }

        //비용이 충분환지(1회)
        private readonly PropertyBool _privateEnoughPrice_1Property = new PropertyBool();

        [IgnoreMember]
        public PropertyBool EnoughPrice_1Property
        {
            get { return _privateEnoughPrice_1Property; }
        }

        /// <summary>
        /// True when data.discountValue_1 is at most the balance matching the price type; for any
        /// price type other than GOLD, CASH and HEART it is written as false.
        /// </summary>
        [Key(9)]
        public bool EnoughPrice_1
        {
            get { return EnoughPrice_1Property.GetValue(); }
            set { EnoughPrice_1Property.SetValue(value); }
        }

        //비용이 충분환지(10회)
        private readonly PropertyBool _privateEnoughPrice_10Property = new PropertyBool();
        [IgnoreMember]
        public PropertyBool EnoughPrice_10Property
        {
            get { return _privateEnoughPrice_10Property; }
        }

        /// <summary>
        /// Same test as EnoughPrice_1 but against data.discountValue_10, so a user can afford one
        /// draw and not ten.
        /// </summary>
        [Key(10)]
        public bool EnoughPrice_10
        {
            get { return EnoughPrice_10Property.GetValue(); }
            set { EnoughPrice_10Property.SetValue(value); }
        }

        //비용 할인(1회)
        private readonly PropertyBool _privateHasGoodsDiscount_1Property = new PropertyBool();

        [IgnoreMember]
        public PropertyBool HasGoodsDiscount_1Property
        {
            get { return _privateHasGoodsDiscount_1Property; }
        }

        /// <summary>
        /// HasDiscount combined with EnoughPrice_1, so it is false whenever the user cannot cover
        /// the discounted single price, even if a discount exists.
        /// </summary>
        [Key(11)]
        public bool HasGoodsDiscount_1
        {
            get { return HasGoodsDiscount_1Property.GetValue(); }
            set { HasGoodsDiscount_1Property.SetValue(value); }
        }

        //비용 할인(10회)
        private readonly PropertyBool _privateHasGoodsDiscount_10Property = new PropertyBool();

        [IgnoreMember]
        public PropertyBool HasGoodsDiscount_10Property
        {
            get { return _privateHasGoodsDiscount_10Property; }
        }

        [Key(12)]
        public bool HasGoodsDiscount_10
        {
            get { return HasGoodsDiscount_10Property.GetValue(); }
            set { HasGoodsDiscount_10Property.SetValue(value); }
        }

        //구매 비용(1회)
        private readonly PropertyInt _privatePriceNum_1Property = new PropertyInt();

        [IgnoreMember]
        public PropertyInt PriceNum_1Property
        {
            get { return _privatePriceNum_1Property; }
        }

        /// <summary>
        /// Price numbers are written only for GOLD, CASH or HEART boxes; for FREE or MATERIAL boxes
        /// they keep whatever the shared instance held before.
        /// </summary>
        [Key(13)]
        public int PriceNum_1
        {
            get { return PriceNum_1Property.GetValue(); }
            set { PriceNum_1Property.SetValue(value); }
        }

        //구매 비용(10회)
        private readonly PropertyInt _privatePriceNum_10Property = new PropertyInt();

        [IgnoreMember]
        public PropertyInt PriceNum_10Property
        {
            get { return _privatePriceNum_10Property; }
        }

        [Key(14)]
        public int PriceNum_10
        {
            get { return PriceNum_10Property.GetValue(); }
            set { PriceNum_10Property.SetValue(value); }
        }

        //할인된 구매 비용(1회)
        private readonly PropertyInt _privatePriceDiscountNum_1Property = new PropertyInt();

        [IgnoreMember]
        public PropertyInt PriceDiscountNum_1Property
        {
            get { return _privatePriceDiscountNum_1Property; }
        }

        /// <summary>
        /// Holds data.discountValue_1, the value EnoughPrice_1 is checked against; PriceNum_1 is
        /// not used in that check.
        /// </summary>
        [Key(15)]
        public int PriceDiscountNum_1
        {
            get { return PriceDiscountNum_1Property.GetValue(); }
            set { PriceDiscountNum_1Property.SetValue(value); }
        }

        //할인된 구매 비용(10회)
        private readonly PropertyInt _privatePriceDiscountNum_10Property = new PropertyInt();

        [IgnoreMember]
        public PropertyInt PriceDiscountNum_10Property
        {
            get { return _privatePriceDiscountNum_10Property; }
        }

        [Key(16)]
        public int PriceDiscountNum_10
        {
            get { return PriceDiscountNum_10Property.GetValue(); }
            set { PriceDiscountNum_10Property.SetValue(value); }
        }

        //구매 비용 아틀라스 타입
        private readonly Property<Type_AtlasType> _privatePriceIconAtlasProperty = new Property<Type_AtlasType>();

        [IgnoreMember]
        public Property<Type_AtlasType> PriceIconAtlasProperty
        {
            get { return _privatePriceIconAtlasProperty; }
        }

        /// <summary>
        /// Price icon atlas and sprite name are set for every cost price type, whether or not a
        /// ticket is usable.
        /// </summary>
        [Key(17)]
        public Type_AtlasType PriceIconAtlas
        {
            get { return PriceIconAtlasProperty.GetValue(); }
            set { PriceIconAtlasProperty.SetValue(value); }
        }

        //구매 비용 스프라이트 이름
        private readonly PropertyString _privatePriceIconNameProperty = new PropertyString();

        [IgnoreMember]
        public PropertyString PriceIconNameProperty
        {
            get { return _privatePriceIconNameProperty; }
        }

        [Key(18)]
        public string PriceIconName
        {
            get { return PriceIconNameProperty.GetValue(); }
            set { PriceIconNameProperty.SetValue(value); }
        }

        //무료럭키박스 가능 여부
        private readonly PropertyBool _privateFreeLBAvailableProperty = new PropertyBool();

        [IgnoreMember]
        public PropertyBool FreeLBAvailableProperty
        {
            get { return _privateFreeLBAvailableProperty; }
        }

        [Key(19)]
        public bool FreeLBAvailable
        {
            get { return FreeLBAvailableProperty.GetValue(); }
            set { FreeLBAvailableProperty.SetValue(value); }
        }

        //무료럭키박스 플레이 시간 픽스된 텍스트인지
        private readonly PropertyBool _privateShowFreeLBRemainTimeProperty = new PropertyBool();

        [IgnoreMember]
        public PropertyBool ShowFreeLBRemainTimeProperty
        {
            get { return _privateShowFreeLBRemainTimeProperty; }
        }

        [Key(20)]
        public bool ShowFreeLBRemainTime
        {
            get { return ShowFreeLBRemainTimeProperty.GetValue(); }
            set { ShowFreeLBRemainTimeProperty.SetValue(value); }
        }

        //무료럭키박스 남은 플레이 시간
        private readonly PropertyString _privateFreeLBRemainTimeProperty = new PropertyString();

        [IgnoreMember]
        public PropertyString FreeLBRemainTimeProperty
        {
            get { return _privateFreeLBRemainTimeProperty; }
        }

        [Key(21)]
        public string FreeLBRemainTime
        {
            get { return FreeLBRemainTimeProperty.GetValue(); }
            set { FreeLBRemainTimeProperty.SetValue(value); }
        }

        //무료럭키박스 남은 플레이 횟수
        private readonly PropertyInt _privateFreeLBRemainCountProperty = new PropertyInt();

        [IgnoreMember]
        public PropertyInt FreeLBRemainCountProperty
        {
            get { return _privateFreeLBRemainCountProperty; }
        }

        /// <summary>
        /// Set from data.freeCount only for FREE boxes.
        /// </summary>
        [Key(22)]
        public int FreeLBRemainCount
        {
            get { return FreeLBRemainCountProperty.GetValue(); }
            set { FreeLBRemainCountProperty.SetValue(value); }
        }

        //무료럭키박스 남은 플레이 횟수(string)
        private readonly PropertyString _privateFreeLBRemainStringProperty = new PropertyString();

        [IgnoreMember]
        public PropertyString FreeLBRemainStringProperty
        {
            get { return _privateFreeLBRemainStringProperty; }
        }

        /// <summary>
        /// Formatted as count/max, e.g. freeCount 2 and freeMaxCount 3 give "2/3"; set only for
        /// FREE boxes.
        /// </summary>
        [Key(23)]
        public string FreeLBRemainString
        {
            get { return FreeLBRemainStringProperty.GetValue(); }
            set { FreeLBRemainStringProperty.SetValue(value); }
        }

        //티켓 필요 갯수(1회)
        private readonly PropertyInt _privateTicketNumProperty = new PropertyInt();

        [IgnoreMember]
        public PropertyInt TicketNumProperty
        {
            get { return _privateTicketNumProperty; }
        }

        /// <summary>
        /// Tickets per single draw, equal to data.ticketAmount; written only when a usable ticket
        /// is found.
        /// </summary>
        [Key(24)]
        public int TicketNum
        {
            get { return TicketNumProperty.GetValue(); }
            set { TicketNumProperty.SetValue(value); }
        }


        //티켓 필요 갯수(10회)
        private readonly PropertyInt _privateTicketNum_10Property = new PropertyInt();

        [IgnoreMember]
        public PropertyInt TicketNum_10Property
        {
            get { return _privateTicketNum_10Property; }
        }

        /// <summary>
        /// ticketAmount times TicketLBMaxCount, so holding 25 tickets at 3 per draw gives 3 × 8 =
        /// 24, not 30; written only when a usable ticket is found.
        /// </summary>
        [Key(25)]
        public int TicketNum_10
        {
            get { return TicketNum_10Property.GetValue(); }
            set { TicketNum_10Property.SetValue(value); }
        }

        //티켓 구매 비용 아틀라스 타입
        private readonly Property<Type_AtlasType> _privateTicketIconAtlasProperty = new Property<Type_AtlasType>();

        [IgnoreMember]
        public Property<Type_AtlasType> TicketIconAtlasProperty
        {
            get { return _privateTicketIconAtlasProperty; }
        }

        [Key(26)]
        public Type_AtlasType TicketIconAtlas
        {
            get { return TicketIconAtlasProperty.GetValue(); }
            set { TicketIconAtlasProperty.SetValue(value); }
        }

        //티켓 구매 비용 스프라이트 이름
        private readonly PropertyString _privateTicketIconNameProperty = new PropertyString();

        [IgnoreMember]
        public PropertyString TicketIconNameProperty
        {
            get { return _privateTicketIconNameProperty; }
        }

        [Key(27)]
        public string TicketIconName
        {
            get { return TicketIconNameProperty.GetValue(); }
            set { TicketIconNameProperty.SetValue(value); }
        }

        //티켓 비용 표기 여부
        private readonly PropertyBool _privateUseBaseTipProperty = new PropertyBool();

        [IgnoreMember]
        public PropertyBool UseBaseTipProperty
        {
            get { return _privateUseBaseTipProperty; }
        }

        /// <summary>
        /// True for non-FREE boxes whose mustItemCnt is above zero.
        /// </summary>
        [Key(28)]
        public bool UseBaseTip
        {
            get { return UseBaseTipProperty.GetValue(); }
            set { UseBaseTipProperty.SetValue(value); }
        }

        //무료 구매 날짜 표기 여부
        private readonly PropertyBool _privateUseFreeLBTipProperty = new PropertyBool();

        [IgnoreMember]
        public PropertyBool UseFreeLBTipProperty
        {
            get { return _privateUseFreeLBTipProperty; }
        }

        /// <summary>
        /// For FREE boxes exactly one of UseFreeLBTip and UseFreeLBDisableTip is true, chosen by
        /// whether freeCount is above zero; for every other price type both are false.
        /// </summary>
        [Key(29)]
        public bool UseFreeLBTip
        {
            get { return UseFreeLBTipProperty.GetValue(); }
            set { UseFreeLBTipProperty.SetValue(value); }
        }

        //무료 구매 기간이 아닐 때 날짜 표기
        private readonly PropertyBool _privateUseFreeLBDisableTipProperty = new PropertyBool();

        [IgnoreMember]
        public PropertyBool UseFreeLBDisableTipProperty
        {
            get { return _privateUseFreeLBDisableTipProperty; }
        }

        [Key(30)]
        public bool UseFreeLBDisableTip
        {
            get { return UseFreeLBDisableTipProperty.GetValue(); }
            set { UseFreeLBDisableTipProperty.SetValue(value); }
        }
        
        //교환 재료가 표시 여부
        private readonly PropertyBool _privateUseExchangeTipProperty = new PropertyBool();

        [IgnoreMember]
        public PropertyBool UseExchangeTipProperty
        {
            get { return _privateUseExchangeTipProperty; }
        }
        
        /// <summary>
        /// Copied straight from data.useExchangeTip for every box.
        /// </summary>
        [Key(31)]
        public bool UseExchangeTip
        {
            get { return UseExchangeTipProperty.GetValue(); }
            set { UseExchangeTipProperty.SetValue(value); }
        }
        
        //럭키박스 아이콘
        private readonly PropertyString _privateProductSpriteNameProperty = new PropertyString();

        [IgnoreMember]
        public PropertyString ProductSpriteNameProperty
        {
            get { return _privateProductSpriteNameProperty; }
        }

        /// <summary>
        /// ProductSpriteName and ProductAtlasType come from data.LBIcon and data.LBIconAtlasType on
        /// every update, before any price logic runs.
        /// </summary>
        [Key(32)]
        public string ProductSpriteName
        {
            get { return ProductSpriteNameProperty.GetValue(); }
            set { ProductSpriteNameProperty.SetValue(value); }
        }

        private readonly Property<Type_AtlasType> _privateProductAtlasTypeProperty = new Property<Type_AtlasType>();

        [IgnoreMember]
        public Property<Type_AtlasType> ProductAtlasTypeProperty
        {
            get { return _privateProductAtlasTypeProperty; }
        }

        [Key(33)]
        public Type_AtlasType ProductAtlasType
        {
            get { return ProductAtlasTypeProperty.GetValue(); }
            set { ProductAtlasTypeProperty.SetValue(value); }
        }

        //기본 티켓 비용 표시(string)
        private readonly PropertyString _privateBaseTipStringProperty = new PropertyString();

        [IgnoreMember]
        public PropertyString BaseTipStringProperty
        {
            get { return _privateBaseTipStringProperty; }
        }

        /// <summary>
        /// Formatted from mustItemCnt on every update, even when UseBaseTip is false.
        /// </summary>
        [Key(34)]
        public string BaseTipString
        {
            get { return BaseTipStringProperty.GetValue(); }
            set { BaseTipStringProperty.SetValue(value); }
        }

        //무료 기본 티켓 비용 표시(string)
        private readonly PropertyString _privateFreeLBTipStringProperty = new PropertyString();

        [IgnoreMember]
        public PropertyString FreeLBTipStringProperty
        {
            get { return _privateFreeLBTipStringProperty; }
        }

        [Key(35)]
        public string FreeLBTipString
        {
            get { return FreeLBTipStringProperty.GetValue(); }
            set { FreeLBTipStringProperty.SetValue(value); }
        }

        //보유 티켓
        private readonly PropertyInt _privateTicketHavCountProperty = new PropertyInt();

        [IgnoreMember]
        public PropertyInt TicketHavCountProperty
        {
            get { return _privateTicketHavCountProperty; }
        }

        /// <summary>
        /// Held-ticket count for data.ticketId, read only for GOLD, CASH or HEART boxes; HasTicket,
        /// TicketLBMaxCount and TicketNum_10 are derived from it.
        /// </summary>
        [Key(36)]
        public int TicketHavCount
        {
            get { return TicketHavCountProperty.GetValue(); }
            set { TicketHavCountProperty.SetValue(value); }
        }

        //럭키박스 최대 구매 횟수
        private readonly PropertyInt _privateTicketLBMaxCountProperty = new PropertyInt();

        [IgnoreMember]
        public PropertyInt TicketLBMaxCountProperty
        {
            get { return _privateTicketLBMaxCountProperty; }
        }

        /// <summary>
        /// How many draws the held tickets pay for, capped at 10; written only when a usable ticket
        /// is found.
        /// </summary>
        [Key(37)]
        public int TicketLBMaxCount
        {
            get { return TicketLBMaxCountProperty.GetValue(); }
            set { TicketLBMaxCountProperty.SetValue(value); }
        }

        //티켓으로 구매할 때 몇장 필요한지 정보
        private readonly PropertyString _privateTicketLBBuyDescProperty = new PropertyString();
        
        [IgnoreMember]
        public PropertyString TicketLBBuyDescProperty
        {
            get { return _privateTicketLBBuyDescProperty; }
        }
        
        /// <summary>
        /// Built from the ticket item's name through a message format; an empty name is used when
        /// the item lookup returns null.
        /// </summary>
        [Key(38)]
        public string TicketLBBuyDesc
        {
            get { return TicketLBBuyDescProperty.GetValue(); }
            set { TicketLBBuyDescProperty.SetValue(value); }
        }
        
        //mPoint 표기 여부
        private readonly PropertyBool _privateUseMPointProperty = new PropertyBool();

        [IgnoreMember]
        public PropertyBool UseMPointProperty
        {
            get { return _privateUseMPointProperty; }
        }

        /// <summary>
        /// Copied from data.isUseMPoint; UserMPoint and PresentMPointValueDesc are refreshed only
        /// while it is true and keep earlier values otherwise.
        /// </summary>
        [Key(39)]
        public bool UseMPoint
        {
            get { return UseMPointProperty.GetValue(); }
            set { UseMPointProperty.SetValue(value); }
        }
        
        //보유중인 mPoint 냥포인트
        private readonly PropertyInt64 _privateUserMPointProperty = new PropertyInt64();

        [IgnoreMember]
        public PropertyInt64 UserMPointProperty
        {
            get { return _privateUserMPointProperty; }
        }

        /// <summary>
        /// Stored as a 64-bit value taken from the profile's MPoint.
        /// </summary>
        [Key(40)]
        public long UserMPoint
        {
            get { return UserMPointProperty.GetValue(); }
            set { UserMPointProperty.SetValue(value); }
        }
        
        //이번 구매에서 받을 수 있는 mPoint 정보
        private readonly PropertyString _privatePresentMPointValueDescProperty = new PropertyString();

        [IgnoreMember]
        public PropertyString PresentMPointValueDescProperty
        {
            get { return _privatePresentMPointValueDescProperty; }
        }

        [Key(41)]
        public string PresentMPointValueDesc
        {
            get { return PresentMPointValueDescProperty.GetValue(); }
            set { PresentMPointValueDescProperty.SetValue(value); }
        }
        //this part was generated by Property Generator]
        private static CDLuckyBoxInfo m_instance = null;

        /// <summary>
        /// Created on first access and returned on every later access, so all callers read and
        /// write the one instance that UpdateLuckyBoxInfo fills.
        /// </summary>
        public static CDLuckyBoxInfo Get
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new CDLuckyBoxInfo();
                }
                return m_instance;
            }
        }

        // ==================================================
        // UI에서 사용할 정보 세팅
        public void UpdateLuckyBoxInfo(RsLuckyBoxData data)
        {
            // A null record leaves every property as it was.
            if (data == null)
                return;

            TitleName = data.title;

            ProductAtlasType = data.LBIconAtlasType;
            ProductSpriteName = data.LBIcon;

            // 티켓 유무
            bool bCost = Type_LBBuyPriceType.GOLD == data.priceType
                         || Type_LBBuyPriceType.CASH == data.priceType
                         || Type_LBBuyPriceType.HEART == data.priceType
                ;

            // 비용 부족 여부
            bool bEnoughPrice = false;

            // 비용 부족 여부
            bool bEnoughPrice_10 = false;

            // 티켓 보유 여부
            bool bHasTicket = false;

            // Only GOLD, CASH and HEART are compared, each against its own profile balance, and
            // bCost is true for exactly these three. For FREE, MATERIAL or any other type, both
            // affordability flags stay false. With gold 900, discountValue_1 100 and
            // discountValue_10 1000, one draw is affordable and ten are not.
            switch (data.priceType)
            {
                case Type_LBBuyPriceType.GOLD:
                    bEnoughPrice = data.discountValue_1 <= RsGlobalUserMgr.Get.MyData.Profile.Gold;
                    bEnoughPrice_10 = data.discountValue_10 <= RsGlobalUserMgr.Get.MyData.Profile.Gold;
                    break;

                case Type_LBBuyPriceType.CASH:
                    bEnoughPrice = data.discountValue_1 <= RsGlobalUserMgr.Get.MyData.Profile.Cash;
                    bEnoughPrice_10 = data.discountValue_10 <= RsGlobalUserMgr.Get.MyData.Profile.Cash;
                    break;

                case Type_LBBuyPriceType.HEART:
                    bEnoughPrice = data.discountValue_1 <= RsGlobalUserMgr.Get.MyData.Profile.Heart;
                    bEnoughPrice_10 = data.discountValue_10 <= RsGlobalUserMgr.Get.MyData.Profile.Heart;
                    break;
            }

            // 럭키 박스의 경우 결제 시 티켓이 사용되면 결제 비용 대신 티켓 정보를 나타낸다
            if (bCost)
            {
                // Tickets are counted only for cost types. Whether a ticket is usable is decided
                // here and later removes the single-purchase option through Goods_1Time.
                TicketHavCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(data.ticketId, true, false, false);

                // 티켓이 있냐? 있으면 가격이랑 일치하냐
                bHasTicket = 0 < TicketHavCount && data.ticketAmount <= TicketHavCount;

                PriceIconAtlas = data.priceIconAtlas;
                PriceIconName = data.priceIconName;

                if (bHasTicket)
                {
                    // Integer division gives the number of draws the tickets cover, capped at 10.
                    // Holding 25 at 3 each gives 25 / 3 = 8. Holding 40 at 2 each gives 20, capped
                    // to 10, so TicketNum_10 becomes 20.
                    TicketLBMaxCount = Math.Min(10, TicketHavCount / data.ticketAmount);
                    TicketNum = data.ticketAmount;
                    TicketNum_10 = data.ticketAmount * TicketLBMaxCount;

                    TicketIconAtlas = data.ticketIconAtlas;
                    TicketIconName = data.ticketIconName;
                    
                    DBC_ItemData itemData = DBC_ItemData.GetData(data.ticketId, true);
                    var ticketName = itemData != null ? itemData.Name : string.Empty;
                    TicketLBBuyDesc = RsString.Get(Ref_MessageBox.LuckyBox_UseTicket, new object[] {ticketName});
                }

                // The undiscounted and discounted prices are both stored for cost types, whether
                // or not a ticket is usable.
                PriceNum_1 = data.priceValue_1;
                PriceNum_10 = data.priceValue_10;
                PriceDiscountNum_1 = data.discountValue_1;
                PriceDiscountNum_10 = data.discountValue_10;
            }
            else if (data.priceType == Type_LBBuyPriceType.FREE)
            {
                // The FREE branch writes only the remaining-count fields; price and ticket fields
                // are left untouched.
                FreeLBRemainCount = data.freeCount;
                FreeLBRemainString = string.Format("{0}/{1}", data.freeCount, data.freeMaxCount);
            }

            // 티켓이 우선임
            HasTicket = bHasTicket;
            // Written after the branches so every price type sets HasTicket and both affordability
            // flags, which default to false outside GOLD, CASH and HEART.
            EnoughPrice_1 = bEnoughPrice;
            EnoughPrice_10 = bEnoughPrice_10;

            // 비용이 있으면서 티켓이 없을 때만 1회 구매를 가능하게 한다
            Goods_1Time = bCost && !bHasTicket;
            // The ten-draw option is offered for every cost type, even when a ticket is usable.
            Goods_10Time = bCost;

            // Free and material flags depend only on the price type, not on balances or tickets.
            FreeLuckybox = Type_LBBuyPriceType.FREE == data.priceType;
            Material_1Time = Type_LBBuyPriceType.MATERIAL == data.priceType;
            Material_10Time = Type_LBBuyPriceType.MATERIAL == data.priceType;

            // FREE boxes never report a discount, whatever the record says.
            if (data.priceType != Type_LBBuyPriceType.FREE)
            {
                HasDiscount = data.hasDiscount;
                DiscountRate = data.discountRate;
            }
            else
            {
                HasDiscount = false;
                DiscountRate = 0f;
            }

            // Reads HasDiscount and the EnoughPrice flags back from the properties, so these lines
            // must stay after both are assigned. For example, HasDiscount true, EnoughPrice_1 true
            // and EnoughPrice_10 false set only the single-draw discount flag.
            HasGoodsDiscount_1 = HasDiscount && EnoughPrice_1;
            HasGoodsDiscount_10 = HasDiscount && EnoughPrice_10;

            // UI용 정보
            bool freeAvailable = 0 < data.freeCount;
            // mustItemCnt above zero turns on the base tip, and freeCount above zero chooses
            // between the two free tips below.
            bool useTip = 0 < data.mustItemCnt;

            UseBaseTip = (data.priceType != Type_LBBuyPriceType.FREE) && (useTip ? true : false);
            UseFreeLBTip = (data.priceType == Type_LBBuyPriceType.FREE) && (freeAvailable ? true : false);
            UseFreeLBDisableTip = (data.priceType == Type_LBBuyPriceType.FREE) && (freeAvailable ? false : true);
            UseExchangeTip = data.useExchangeTip;
			// Both tip strings are formatted on every call regardless of the Use flags;
			// freeCoolTime is divided by 3600 before it goes into the cooldown string.
			BaseTipString = RsString.Get(Ref_GameString.Luckybox_Fix_Value, data.mustItemCnt);
            FreeLBTipString = RsString.Get(Ref_GameString.Luckybox_Cooltime, data.freeCoolTime / 3600);

            UseMPoint = data.isUseMPoint;
            if (UseMPoint)
            {
                UserMPoint = RsGlobalUserMgr.Get.MyData.Profile.MPoint;
                // MPointValue_10 is passed as the first format argument and MPointValue_1 as the
                // second.
                PresentMPointValueDesc = RsString.Get(Ref_GameString.LuckyBox_MPoint_Desc, data.MPointValue_10, data.MPointValue_1);
            }
        }
    }
}
