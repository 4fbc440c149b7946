using ZenteDex.GameData;
using System;

namespace ZenteDex.Network
{
    //응답값 처리방식입ㄴㅣ다.
    public enum eCommonResponse
    {
        /// <summary>
        /// Value 0 is also the default of the enum, so an unset response reads as NextExecute.
        /// </summary>
        NextExecute = 0,						   //업데이트 통신으로 사용	
        PassThrough = 1,						   //결산, 로그인등으로 사용
    }

    public enum ePostSenderKind
    {
        None = 0,

        Notice = 1,
        User = 2,
        Npc = 3,
        Sysop = 4,

        Max = 5
    }

    /// <summary>
    /// Values of 100 and above are the failure results; the success values stay below 100.
    /// </summary>
    public enum eRsNetLoginResult
    {
        OK = 0,
        SUCCESS = 1,
        COMPLETE = 2,

        ERROR = 100,
        TIMEOUT = 101,
        EXPIRED = 102,
        FAIL = 103,
    }

    /// <summary>
    /// Bits can be OR-ed so that one update asks for several tables at once.
    /// </summary>
    [Flags]
    public enum eRsDBUpdate
    {
        CollectFarmList = (1 << 0),
        FarmingTime = (1 << 1),
        DecoPoint = (1 << 2),
        RequestList = (1 << 3),
        UpdateLoginTime = (1 << 4),
        DailyInit = (1 << 5),
        PerfumeTime = (1 << 6),
        PetTime = (1 << 7),

        /// <summary>
        /// int.MaxValue sets every bit below the sign bit, so it covers all eight flags and any
        /// later flag up to bit 30.
        /// </summary>
        All = int.MaxValue,
    }

    /// <summary>
    /// None is 0, so a test such as (state &amp; None) is always zero; compare it with == instead.
    /// </summary>
    [Flags]
    public enum eShopNpcItemState
    {
        None = 0x00,			//	이번에 구입할수 없다.
        AvailablePurchase = 0x01,			//	이번에 구입할수 있다.
        WaitStock = 0x02,			//	재고가 올라 갈 때까지 기다려야 한다.
    }

    public enum Goods_BuyPlaceType
    {
        NormalShop_Edit,	//일반 시장 => 편집에 바로 구매
        NormalShop_Inven,	//일반 시장 =>  인벤에 구매
        NpcShop_Edit,	//NPC 시장 => 편집에 바로 구매
        NpcShop_Inven,	//NPC 시장 =>  인벤에 구매
        CashShop,			//캐쉬 시장
        CashPromotion,	//Cash Promotion

    }


    [Flags]
    public enum eFieldObjectState
    {
        None = 0,		//	업그레이드 불가능
        UpgradeProgress = (1 << 0),		//	업그레이드 진행중
        UpgradeFinish = (1 << 1),		//	업그레이드 완료. 보상획득 가능.
        UpgradeReady = (1 << 2),		//	버튼을 눌러 업그레이드 작업을 해야 한다
        UpgradeMax = (1 << 3),		//	업그레이드 완료. 보상획득 불가능.
        /// <summary>
        /// (1 &lt;&lt; 4) - 1 = 15 masks the four upgrade bits above; a new upgrade bit at 1
        /// &lt;&lt; 4 needs this mask widened.
        /// </summary>
        UpgradeFlags = ((1 << 4) - 1),
    };
    [Flags]
    public enum eItemState
    {
        None = 0,
        IsUseItem = (1 << 0),                      //아이템 사용하기 (최초)위한 버튼액션상태
        IsCheckEndBuff = (1 << 1),                 //아이템 사용이 불가능한 (최초)아이템 버튼 액션상태
        IsEquip = (1 << 2),                        //장비를 장착중인 아이템
        IsWear = (1 << 3),                         //착용중인 아이템
        IsPost = (1 << 4),                         //우편버튼 눌러 진행중인 아이템
        IsGetItem = (1 << 5),                      //new 아이템 상태 botton
        IsFood = (1 << 6),                         //아이템의 Alone사용중 음식 구분값
        IsSoldOut_LuckyBox = (1 << 7),             //럭키박스 구매상점에서 소진된 아이템
    }



}

namespace ZenteDex.Network {

    /// <summary>
    /// Event callbacks with one or two arguments and no return value.
    /// </summary>
    public delegate void RsEvent<TEventArgs>(TEventArgs e);
    public delegate void RsEvent<T1, T2>(T1 e, T2 ee);

    /// <summary>
    /// Handles a request of type REQ and returns its RsCmdResult.
    /// </summary>
    public delegate RsCmdResult RsHandler<REQ>(REQ req);

    /// <summary>
    /// Both signatures take the same arguments; the pre hook returns an eCommonResponse that
    /// decides whether handling goes on, while the post hook returns nothing.
    /// </summary>
    public delegate eCommonResponse RsPreCommonResult(Type resType, Ref_CmdResult cmdesult, System.Collections.Generic.List<string> subParams, bool useRetry);
    public delegate void RsPostCommonResult(Type resType, Ref_CmdResult cmdesult, System.Collections.Generic.List<string> subParams, bool useRetry);

    /// <summary>
    /// Like RsPreCommonResult, the returned eCommonResponse tells the caller how to go on after
    /// this command's result.
    /// </summary>
    public delegate eCommonResponse RsCommandEvent<RES, RESArgs>(Ref_CmdResult cmdesult, RES e, RESArgs args);
    /// <summary>
    /// Same as RsCommandEvent, with the Res_ValrinorSubInfo of the response added.
    /// </summary>
    public delegate eCommonResponse RsValrinorEvent<RES, RESArgs>(Ref_CmdResult cmdesult, RES e, RESArgs args, Res_ValrinorSubInfo subInfo);
}
