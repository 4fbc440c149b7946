using UnityEngine;

//[네이밍 룰]
//kind : 큰 로직에서의 구분
//type : 실제 패킷전송 될 때의 실사용 구분
//status : 현재의 상태별 구분

//----------------------------------------------------------------------

/// <summary>
/// UI Z값 정렬 순서
/// </summary>
public enum eRsSortingLayer
{
    Default,
    Background,
    CarpetShadow,
    Carpet,
    Shadow,
    FieldFlat,
    Field,
    FieldOver,
    Balloon,
    UI,
}



//----------------------------------------------------------------------
public enum SceneType : byte
{
    None,
    Intro,
    LoadingPage,
    InGame,
    MapSetup,
}

public enum SceneState : byte
{
    None,
    Init,
    Load,
    Start,
    End,
}

public enum StateStep : byte
{
    None,
    Start,
    Progress,
    Exception,
    End,
}

public enum eRsMemory
{
    None = 0,
    Low,
    Mid,
    High,
}

[System.Flags]
public enum eRsDebug : ulong
{
    NONE = 0,

    //Debug level
    UnDefine = 1u << 0,
    Normal = 1u << 1,
    Warning = 1u << 2,
    Error = 1u << 3,
    Critical = 1u << 4,

    // Debug.Log를 하지 않고 팝업을 보여 답을 얻어야 하는경우
    PopUp = 1u << 5,

    Editor = 1u << 6,
    UILayout = 1u << 7,
    Singleton = 1u << 8,
    UIWindow = 1u << 9,
    Task = 1u << 10,
    ByKyle = 1u << 11,
    Network = 1u << 12,
    GameData = 1u << 13,
    Field = 1u << 14,
    AnimObject = 1u << 15,
    Billing = 1u << 16,
    ByTorin = 1u << 17,
    Binding = 1u << 18,
    ContextData = 1u << 19,
    UI = 1u << 20,
    PathFinder = 1u << 21,
    RoomDepth = 1u << 22,
    FieldMgr = 1u << 23,
    FieldObject = 1u << 24,
    Patch = 1u << 25,
    ByTeltavik = 1u << 26,
    LitJson = 1u << 27,
    Valrinor = 1u << 28,
	Tutorial = 1u << 29,
	AWS = 1u << 30,
    ByToy = 1u << 31,
    SpriteCollection = 1ul << 32,
    Memory = 1ul << 33,
    Appsflyer = 1ul << 34,
    AtlasMaterial = 1ul << 35,
    ByRudy = 1ul << 36,
    ByLouie = 1ul << 37,
    ByGodstone = 1ul << 38,
    Room = 1ul << 39,
    FieldLoading = 1ul << 40,
    ByIxvatec = 1ul << 41,

    /// <summary>
    /// Bits 41 to 44 are left unassigned. A new channel can take them without moving GameDesign.
    /// </summary>
    GameDesign = 1ul << 45,

    /// <summary>
    /// All 64 bits are set, so Max includes every channel, including any added later, rather than
    /// being one more channel.
    /// </summary>
    Max = ulong.MaxValue
}

public enum eRsLayoutAlign
{
    TopLeft,
    Top,
    TopRight,
    Left,
    Center,
    Right,
    BottomLeft,
    Bottom,
    BottomRight,

    Middle = Center,
    MiddleCenter = Center,
    IsCenter = Center,
    MiddleLeft = Left,
    IsEastAxis = Left,
    Big = Left,
}

public enum eRsUIMode
{
    None = 0,

    Room,
    RoomEdit,
    ZoneEdit,
    Farming,
    Inventory,
    Shop_Main,
    Craft_Select,
    Craft_Loading,
    Craft_Result,
    Temp_Shop,
    Room_Dress,
    Farming_Ampoule,
    Dye,
    Shop_Edit,
    Shop_NPC,
    ZoneOpen,
    Request,
    Request_Select,
    Quest,
    Cut_Scene,
    TimeLine,
    Market,
    Market_Select,
    Market_Friend,
    Friend,
    Friend_home,
    Login,
    AccountCreate,
    Achievement,
    Guestbook,
    Screenshot,
    Tutorial,
    Craft_Ready,
    Upgrade_Ready,
    Upgrade_Result,
    Friend_Guestbook,
    HideAll,
    Credit,
    ZoneOpen_Result,
    Dye_Result,
    Post_main,
    Shop_Cash,
    Setting_main,
    LuckyBox_Main,
    LuckyBox_Result,
    Shop_Gift,
    Daily_Mission_Result,
    Square,
    ExchangeMachine,
    ExchangeMachine_Result,
    Book,
    Daily_Mission_Main,
    SubRoom_List,
    SubRoom_Edit_Menu,
    Perfume_Change,
    Pet,
    Pet_Taming,
    Pet_Evolution_Ready,
    Pet_Evolution_Result,
    Pet_Care,
    Pet_Send,

	Cheat_Chr_Viewer,
	Farming_Select_type,
	
	HotAirBalloon_Main,
	Event_Mission_Main,
}

[System.Flags]
public enum eRsUILimitOption
{
    None = 0,
    _None = None,
    /// <summary>
    /// The two platform bits and the environment bits are independent, so a single value can
    /// restrict by platform and environment at once. Example: IOS|Live = 1|128 = 129.
    /// </summary>
    IOS = 1 << 0,
    AOS = 1 << 1,
    Local = 1 << 2,
    Dev = 1 << 3,
    Alpha = 1 << 4,
    QA = 1 << 5,
    Beta = 1 << 6,
    Live = 1 << 7,
    LoginDevice = 1 << 8,
    LoginKakao = 1 << 9,
}

[System.Flags]
public enum eRsUIPetTooltipOption
{
    /// <summary>
    /// Tooltip_Equip is zero, so it is the case where neither House nor Send is set.
    /// HasFlag(Tooltip_Equip) is true for every value.
    /// </summary>
    Tooltip_Equip = 0,
    Tooltip_House = 1 << 0,
    Tooltip_Send  = 1 << 1,
}

public enum eRsLayoutOverlayPos
{
    Top,
    Left,
    Right,
    Bottom
}

public enum eRsLayoutClippingKind
{
    None,
    Clipping,
    ConstrainButDontClip
}

public enum eRsLayoutDespawnKind
{
    None,
    ClippingOut
}

public enum eRsLayoutSpawnResult
{
    None,
    UpdateRect
}

public enum eRsLayoutDir
{
    Vertical,
    Horizontal
}

public enum eRsLayoutEvent {

    SpawnDrawItem,
    DespawnDrawItem,
    ClickDrawItem,

    DraggingStart,
    DraggingClipRectIn,
    DraggingClipRectOut,
    DraggingEnd,
    DraggingOriginalRectIn,
    DraggingOriginalRectOut,

    // 화면(창)이 레이아웃을 다룰 때 쓰는 단계
    OnRefresh,
    RefreshItem,
    OnRenderAfter,
    AppearingItem,
    AddItemBefore,
    Layout_SelectItemFinish,
    Item_Created,
    DrawEnd,
    BindData,
    OnHideListRenderer,
}

[System.Flags]
public enum eRsIndicatorOption
{
    None = 0,
    NONE = None,
    Normal = 1 << 0,
    DespawnByTouch = 1 << 1,
    DespawnByTargetInActive = 1 << 2,
    IgnorePanelClipping = 1 << 3,
    Hide = 1 << 4,
    Tradeable = 1 << 5,
}


public enum eRsFieldZValue : int
{
    Original,
    Zero,
    Object
}

[System.Serializable]
public enum eRsNPCAItype {
    None,

    NPCSpwan,
    MoveToPoints,
    MoveToTarget,
    Talking,
    Patrol,
}

public enum eRsFrontSide
{
    LEFT,
    RIGHT,
}


public enum eRsSpawnType
{
    None,
    Pool,
    Field,
    UI
}

public enum eRsFarmState
{
    None,
    Producing,
    Complete,
}

public enum eRsHudStatus
{
    ForceUpdate,
    None = ForceUpdate,
    WaitResultObj,
    Wait = WaitResultObj,
    HaveResultObj,
    ZeroResultObj,
}

public enum eRsInputEvent
{
    OnDown_Ground,
    OnDown_FieldDepthChecker,
    OnDownUp_Ground,
    OnDownUp_FieldDepthChecker,
    OnDragMove,

    OnDown,
    OnDown_None,
    OnClick,
    OnPress,
    OnMouseMove,
    OnDown_FurnitureRoot,
    ESCAPE,
    ON_DRAG,
    RsInput_SingleTap,
}

public enum eNetworkConnection
{
    Disconnected,
    Wifi,
    Data,
}

public enum eRsLock
{
    CheckOnce = 0,

     NZGetKaKaoFriendInfos,
     KaKaoInviteSendMessage,
     KaKaoFriendsWaitProcess,
     RequestAccept,
     ShopNpcUpdateStockProcess,
     OnShareKakaoFeedProcess,

     _CheckInviteFriendPromotion,
     _PostBadge,
     _PostFeed,

     _EndingPromotion,
     _Item_Buying_Edit,

     _BillingInit,
     _PurchaseBilling,

     _Show_LuckyBoxInfo,
     _CashPromotion,
     _LoginBonus,
     _CashPromotionTextureDownload,
     PostProfileImageHttpPut,

     HttpPutImage,

     PostDelete,
     PostLoadMessages,

     _RsCaptureManager,

     _VersionCheck,
     _GetLoadingImage,

     _DoAccountConnect,

     _PlatformStart,
     _PlatformLogin,

     _ShowCouponPopup,
     _ShowNoticeView,

     _DoLogout,

     _Resume,
     _GetLastLoginInfo,

     _StartingPromotion,

     _Leave,
     _GoogleLogin,
     _GoogleLogout,
     _CheckPermission,
     _GetBrifeUserProfile,
     _CheckKakaoSharePromotionReward,
     RsTask_PacketWait,
	 
	_MakeFieldCaptureTexture,

	_GetFoodInfos,
	_Room_Edit,
	_Eat_Food,
	_Harvest_Reqeust,
	
	_User_Visit,
	
	_HeartAcquire_One,
	
	_PutAway_Plate,
	_PutAwayEmptyPlateList,
	
	_GetShopNpcGoods,
	_Field_Change,
	_Exchange_Loading,
	
	_Exchange_Req,
	
	_ShowWebPage,
	_GetPresentHistoryReq,
	_BuyPresentGoodsReq,
	_SyncLocationReq,
	_ChannelJoinReq,
	_ChannelLeaveReq,
	_SendActionReq,
	_GetChannelInfoReq,
	_SendMessageReq,
	_ChangeNickName,
	_ForceUnLoadAll,
	_ForceReLoadingAll,
	
	_Etc_FriendInvite,
	_Etc_FriendWakeup,
	_Etc_MarketKeyword,
	_Etc_RequestKeyword,
	
	_TodayKakaoSharePromotion,
	_Wait_LoadingUI,
	
	_Etc_GameOption,
	_Etc_All,
	
	_Greeting,
	
	_InviteNPCFood,
	_BuyInviteNPCFood,

	_SetFoodPassword,
	_ReleaseFoodPassword,

	_RoomSwap,

	_RoomBuy,

	_PutPetFood,
	_CatchPet,
	_SendToPetInventory,
	_SendToStarPetCenter,

	_GetSaleGroup,

	_GetLuckyBox,

	_SetFavorite,

	_GetSeasonOffInfoGoods,
	_BuySeasonOffInfoGoods,
	
	_MineSlotExtend,
	
	_ImmediateFarming,
	_UseAmpouleFarming,
}
public enum eRsGameStatus
{
    None = 0,

    Splash,

    LoadingLogin,
    Login,                  // 로그인 대기

    Login_Kakao,            // 카카오 간편 로그인
    Login_Welvevio,             // Welvevio 로그인
    Login_Device,           // 기기 로그인

    Login_Failed,           // 로그인 실패

    VersionCheck,           // 버전 체크

    InitGame,               // 초기화(WWWTextFileWrite, Singleton Ready)
    GameServerConnect,      // 게임서버 연결    
    LoadingPrologue,
    Prologue,               // 튜토리얼
    Prologue_AfterCreateAccount,          // 튜토리얼

    LoadingHome,
    PlayingStart,           // 로딩 이후 게임 시작 직전 단계
    PlayingTutorial,        // 튜토리얼
    Playing,                // 게임 참여 중

    // 추가적인 상태 변경 상태 ==========
    LogOut,
    ReLogin,                // 로그아웃과 로그인(로비) 사이의 상태
    ReConnect,              // 재게임 서버 접속 상태

    Leave,                  // 게임 종료 시 상태
}


public enum eRsSceneType
{
    None,
    MainPrologue,   // 이벤트 씬
    MainLogin,      // 게임 씬 로그인
    MainRoom,       // 게임 씬 이동 후 게 
}


[System.Flags]
public enum eRsPlaceOption
{
    None = 0,
    IsFloor = (1 << 0),
    IsWall = (1 << 1),
    IsGround = (1 << 2),
    IsBeach = (1 << 3),
    IsFishery = (1 << 4),
    IsCanMove = (1 << 5),
    IsStair = (1 << 6),
    IsForest = (1 << 7),
    IsCarpet = (1 << 8),
    IgnoreCheckMove = (1 << 9),
}

[System.Flags]
public enum eRsUIResultTargetKind : int
{
    RT_NONE   = 0,
    Exp       = 1 << 0 ,
    Gold      = 1 << 1,
    Cash      = 1 << 2,
    Heart     = 1 << 3,
    Item      = 1 << 4
}

public enum eRsPutonAreaKind
{
    None = 0,

    Floor,
    Wall,
    Child,
}

public enum eRsPlacementAnimState
{
    None = 0,

    UI_Inventory,
    UI_Shop,

    Produce_Normal_Ready,
    Produce_Select_Ready,
    Produce_Start,
    Produce_Walk,
    Produce_Normal_Doing1,
    Produce_Normal_Doing2,
    Produce_Normal_Complete,
    Produce_Select_Doing1,
    Produce_Select_Doing2,
    Produce_Select_Complete,
    Produce_Select_Remove,

    Char_Farming_Start,
    Char_Farming_Select,
    Char_Farming_Complete,

    Char_Eat_Food
}

public enum eRsRayCastKind
{
    Normal,
    FarmingSelect,
    FarmingAmplue,
    FarmingHarvest
}

// Room에서 사용됨.
[System.Flags]
public enum eRsSettingFieldOption
{
    CharIsShow       = 1 << 0,
    ToNoEditMode     = CharIsShow,  // 편집 모드가 아닐 때 시작 옵션: 캐릭터를 보인다 (편집 모드는 옵션 없이 시작)
    CharIsFirstSet   = 1 << 1,
    CharSetStandAni  = 1 << 2,

    UsePrevCoord     = 1 << 3,
    IsEditMode       = 1 << 4,
    FriendVisit      = 1 << 5,
    DynamicIsFirstSet= 1 << 6,
    CallGC           = 1 << 7,
    FriendAvatarInit = 1 << 8,
    SquareVisit      = 1 << 9,
    DestroyAllCommonMesh = 1 << 10,
    DestoryAllDespawned = 1 << 11,

    DestroyAllDespawnedBalloon = 1 << 12,
    IsNpcFriendVisit  = 1 << 13,
}


[System.Flags]
public enum eRsLoadingOption
{
    LoadLevel       = 1 << 0,
    MainLoadingWindow            = 1 << 1,
    MinSeconds      = 1 << 2,
    FadeInOut       = 1 << 3,
    Tip_Priority    = 1 << 4,
    Tip_Random      = 1 << 5
}

public enum eNGUIRectKind
{
    Small,
    Large,
    Preview,
    /// <summary>
    /// Max is fixed at 100, apart from the sequential kinds, so adding kinds before it does not
    /// change its value.
    /// </summary>
    Max = 100,
}

[System.Flags]
public enum eModifiedOption
{
    None = 0,
    IgnoreFoodRemainCount = (1<<0),
}

[System.Flags]
public enum eRsPlacementOption
{
    None = 0,
    IgnorePerformenceOption     = (1 << 0),
    IngameVisibleColorIsWhite   = (1 << 1),

    UIDirISFlip                 = (1 << 2),

    ForceFurnitureCarpetLayer   = (1 << 3),

}

public enum eRsCharKind
{
    Player,
    Npc,
    Animal,
    FieldObject,
    Pet
};

public enum eRsFieldAreaKind
{
    /// <summary>
    /// Values are explicit and skip 6, 7 and 12, so they are not to be renumbered to fill the gaps.
    /// </summary>
    Floor = 0,          // floor
    Wall = 1,           // wall
    Door = 2,           // nonmove
    Stair = 3,          // nonmove
    Fishery = 4,        // nonmove
    PlaceableNot = 5,   // placeable 체크에서 예외로 처리하는 value
    OutSideWall = 8,    // 외벽
    RegionFloor = 9,    // 고객 shop edit 시에 floor 등록 구간 체크
    RegionWall = 10,    // 고객 shop edit 시에 wall 등록 구간 체크
    BeachFloor = 11,
    UnUsableFloor = 13,
    UnUsableWall = 14,
    MovableNot = 15,		// 이동 불가
    ForestFloor = 16,	// 숲
}


public enum eCalculateType
{
    // X Y Z XY YZ XZ XYZ
    X = 1 << 0,
    Y = 1 << 1,
    Z = 1 << 2,

    /// <summary>
    /// The combined members are unions of the single axes. Example: XZ = 1|4 = 5 and XYZ = 7, so
    /// one axis can be tested with a bitwise AND.
    /// </summary>
    XY = (X | Y),
    YZ = (Y | Z),
    XZ = (X | Z),
    XYZ = (X | Y | Z),

};

[System.Flags]            // 추가되는 Type은 Enum의 맨끝에 추가 할 것
public enum eRsTileStatus
{
    Walkable = 1 << 0,
    RoomFloor = 1 << 1,
    RoomFloorSide = 1 << 2,
    RoomWallLeft = 1 << 3,
    RoomWallRight = 1 << 4,
    RoomWallLeftSide = 1 << 5,
    RoomWallRightSide = 1 << 6,
    Door = 1 << 7,
    Stair = 1 << 8,
    Fishery = 1 << 9,
    PlaceableNot = 1 << 10,
    Mine = 1 << 11,
    OutsideWall = 1 << 13,
    Beach = 1 << 14,
    UnUsable = 1 << 15,
    LockByZone = 1 << 16,
    MovableNot = 1 << 17,
    Forest = 1 << 18,

    Carpet = 1 << 19,

    LockByZoneLeft = 1 << 20,
    LockByZoneRight = 1 << 21,

    /// <summary>
    /// 1 &lt;&lt; 31 in an int-backed enum is the sign bit, so OutOfRange is negative
    /// (int.MinValue). Combined masks that include it are negative too. Bit 12 is left unassigned.
    /// </summary>
    OutOfLimit = 1 << 30,
    OutOfRange = 1 << 31,
}

// 추가되는 Type은 Enum의 맨끝에 추가 할 것
public enum eRsEditorPopup
{
    None = 0,
    dbcItemData,
    dbcFieldList,
    dbcZoneList,
    dbcItemData_FurnitureCarpet,
    dbcItemData_FurnitureFloor,
    dbcItemData_FurnitureWall,
    dbcItemData_ProduceStatic,
    dbcItemData_ProduceDynamic,
    dbcNpcData,
    dbcAnimationList,
    dbcPlacementObject,
    dbcFarmingObject_ItemId,
    dbcFarmingObject_FarmId,
    dbcCraftingObject_CraftId,
    dbcColorListData,
    dbcCharPartBodyColor,
    dbcLuckyboxGroup,
	dbcPetData,
}



#region global mail system

public enum eGSMExecuteKind
{
    /// <summary>
    /// Immediate is zero and so is the default for an uninitialized field.
    /// </summary>
    Immediate = 0,  // 즉시 실행 (true, false체크)

    SaveValue
}
#endregion

public enum eFriendAddTabType
{
    None = 0,
    SocialFriend = 1,
    SeachFriend = 2,
}

public enum eOtherRequestState // 추가 요청 상태
{
    None = 0,           // 빈 리스트
    Wait = 1,           // 아직 요청 받지 않음
    Normal = 2,         // 요청 내역이 1개 이상 있음
    AlreadyDone = 3,    // 이미 다른 곳에서 요청했음
    /// <summary>
    /// Max is one past the last real state (4), usable as a count of the states 0 to 3.
    /// </summary>
    Max = 4
}

public enum eCashPromotionPurchaseType
{
    None = 0,
    Sale = 1,        // 할인
    FirstBuy = 2,    // 첫구매
    Period = 3,      // 기간한정
    LinkUrl = 4,     // url 페이지 열기
    DisplayBanner = 5,      // 지정된 배너로 페이지 열기
};

public enum eCashPromotionShowType
{
    None = 0,
    Login = 1,      // Login 시 
    LvUp = 2,       // 레벨업...
    UserType = 3,    // 유저 타입 설정...(이벤트 메시지를 받았을 때, 패킷으로 받은 type값으로 연출 방식변경)
};

// 아래 모든 항목은 서버쪽에 연계가 되어있음.

public enum eEtcDataType
{
    None = 0,
    CashPromo_FirstBuy = 1,
    FriendInvite = 2,
    FriendWakeUp = 3,

    MarketKeyword = 4,
    RequestKeyword = 5,
    ShopNewTag = 6,
    ShopNormalNewTagItems = 7,
    ShopCashNewTagItems = 8,
    ShopSetNewTagItems = 9,
    ShopNpcItems = 10,
    LuckyBoxTagInfo = 11,
    NPCBookTagInfo = 12,
    FavoriteItem = 13,
    FavoriteCraft = 14,
    GameOption = 15,
};

[System.Flags]
public enum eLoginExtraKind
{
    WaitExtraKind = 1 << 0,
    FriendInfos = 1 << 1,
    BlockingIds = 1 << 2,
    UserRequestResult = 1 << 3,
    UserMarketSales = 1 << 4,
    FoodInfos = 1 << 5,
    UserAchievementInfo = 1 << 6,
    UserTutorials = 1 << 7,
    
    /// <summary>
    /// All covers only FriendInfos, BlockingIds, UserRequestResult and UserMarketSales.
    /// WaitExtraKind, FoodInfos, UserAchievementInfo and UserTutorials are not part of it. Example:
    /// All is 2|4|8|16 = 30.
    /// </summary>
    All = FriendInfos | BlockingIds | UserRequestResult | UserMarketSales,
}

public enum eGreetingMessageType
{
    Today = 0,
    Heart = 1,
    Food = 2,
}

public enum eMarketTabType
{
    ProductSell = 0,
    ProductPurchase = 1,
};

public enum eMarketItemState
{
    None = 0,
    Normal = 1,
    IsAlreadySell = 2,
}

public enum eMarketSlotState
{
    None = 0,
    Normal = 1,
    IsAlreadySell = 2,  
    SignUp = 3,         // 회원가입
    AddSlot = 4,        // 슬롯확장
}

public enum eKakaoShareType
{
    None = 0,
    Title_Badge = 1,        // 배지기준
    LevelUp_Feed = 2,       // 레벨업 기준
    Room_Feed = 3,          // 꾸미기 기준
}

public enum eBillingPurhcaseType
{
    /// <summary>
    /// The numbers are explicit and not contiguous (0, 2, 40), so casting an arbitrary int here can
    /// yield an unnamed value.
    /// </summary>
    CashPromotion   = 0,	// [0] WebProtocol 캐시 프로모션
    Cash            = 2,	// [2] WebProtocol 캐시 구매
    Present         = 40,   // [40] WebProtocol 선물
    LimitedTime     = CashPromotion,
}

public enum PurhcaseResultType
{
    Success,
    SUCCESS = Success,
    Cancel,
    Fail,
    Fail_DataNotFound,
    Fail_SaleGroup,
}

public enum eRequestType
{
    None    = 0,
    Me      = 1,
    Friend  = 2,
    Npc     = 3,
    /// <summary>
    /// Max is one past Npc, giving a count of 4 including None.
    /// </summary>
    Max     = 4,
}

public enum eRoomListTabType
{
    None   = 0,
    Buy    = 1,       // 구매탭
    Manage = 2,       // 관리탭
}

/// <summary>
/// Loading 에서만 체크되므로 Login에 포함되도록
/// </summary>
public enum ePatchVersionPath
{
    /// <summary>
    /// Only Dev is pinned to zero. The others follow in listed order, so Dev_Qa is 2 and Qa is 4.
    /// </summary>
    Dev = 0,             // 개발
    Alpha,          // 알파
    Dev_Qa,           // QA
    Qa2,              // QA2
    Qa,               // QA
}

public enum ePatchFailKind
{
    /// <summary>
    /// C# has no octal literals, so a leading zero changes nothing: 010 is ten and 011 is eleven.
    /// The tens digit groups a stage and the ones digit a step within it.
    /// </summary>
    CDNIndexFileDownLoad = 010,       // CDN에 접속해 Index 파일 다운로드 시 발생하는 Error
    CDNIndexFileRead = 011,       // CDN에서 다운로드한 Index 파일을 읽을 때 발생하는 Error

    CDNPatchXmlDownload = 020,       // CDN에 접속해 PATCH XML 파일 다운로드 시 발생하는 Error
    CDNPatchXmlRead = 021,         // CDN에서 다운로드한 PATCH XML 파일을 읽을 때 발생하는 Error

    LzmaFileDownload = 030,        // lzma.txt 파일 받아올 때 발생하는 Error
    LzmaDecompress = 031,        // lzma.txt 압축을 풀 어올 때 발생하는  Error

    PatchFileWrite = 040,          // download 된 파일을 기록하는 과정에서의 Error

    PatchInfo_ReSetting1 = 050,    // patchinfo 1번째 리셋
    PatchInfo_ReSetting2 = 051,    // patchinfo 2번째 리셋

    /// <summary>
    /// The last two are written without a leading zero but follow the same tens-per-stage pattern,
    /// so 60 and 70 continue after 50 and 51.
    /// </summary>
    AssetBundleManifestObjectIsNull = 60,
    CustomBytesDownLoad = 70,

}
public enum eBuildType
{
    FULL,               // Full Build
    PATCH,              // 패치
    ASSETBUNDLE,        // 에셋번들
}

public enum eAssetBuldleLoadType
{
	Ftp_Bundle,
	
	Local_Bundle,

    Resources_Prefab,
    NotUse,
}

[System.Serializable]
public enum eBundleNameType
{
    None = 0,
    UI,
    Field,
    Character,
    furnitures,
    FarmingObjs,
    Etc,
    Sound,
    Sprites_nonAtlas,
    effect,
    AudioClip,
    BGM,
    Singleton_GameData,
    Singleton_PrefabPool,
    Singleton_SoundMgr,
    Singleton_UIAtlas,
    Singleton_UISound,
    Singleton_UITweenAnim,
    Singleton_Collection,
    Singleton_Prologue,
    Singleton_EffectPool,
    Singleton_AvatarVisit,
    Singleton_NPCManager,
    Singleton_TutorialManager,
    Singleton_RoomBGCamera,
    Shader,

    sp_furniture,
    sp_npc,
    sp_objs,
    sp_girl01,
    sp_boy01,
    sp_ui,
    sp_Opening,
    sp_room,
    sp_com01,
    sp_Pet,

	raw_com01,
    raw_girl01,
    raw_boy01,
    raw_objs,
    raw_npc,
    raw_funiture,
    raw_roomskin,
    raw_room02,
    raw_Pet,
	raw_square01, 

    raw_icon,

    raw_Atlas,

    font,

    skins_girl01_front,
    skins_girl01_back,
    skins_boy01_front,
    skins_boy01_back,
}

public enum eBundleQuality
{
    None = 0,
    High = 1 << 0,
    /// <summary>
    /// Values are powers of two but the enum has no Flags attribute, so combinations print as
    /// numbers rather than names.
    /// </summary>
    Low  = 1 << 1,
}    

public enum ePathType
{
    Folder,
    File,
    SkeletonDataAsset,
    MaterialDataAsset
};

public enum eRsNetworkKind
{
    None,

    Client, // 기존 Client 핸들러
    Http,   // 기존 http 핸들러
    Valrinor,  // 새로 만든 udp 핸들러
};

public interface UIAtlasMaterialUser
{
    int GetInstanceID();
    string GetMaterialResourcesPath();
    string GetMaterialAssetBundleName();
}

//-------------------------------------------------------
// Animation
//-------------------------------------------------------
public enum SA_EaseType
{
    easeInQuad = 0,
    easeOutQuad = 1,
    easeInOutQuad = 2,
    easeInCubic = 3,
    easeOutCubic = 4,
    easeInOutCubic = 5,
    easeInQuart = 6,
    easeOutQuart = 7,
    easeInOutQuart = 8,
    easeInQuint = 9,
    easeOutQuint = 10,
    easeInOutQuint = 11,
    easeInSine = 12,
    easeOutSine = 13,
    easeInOutSine = 14,
    easeInExpo = 15,
    easeOutExpo = 16,
    easeInOutExpo = 17,
    easeInCirc = 18,
    easeOutCirc = 19,
    easeInOutCirc = 20,
    linear = 21,
    spring = 22,
    easeInBounce = 23,
    easeOutBounce = 24,
    easeInOutBounce = 25,
    easeInBack = 26,
    easeOutBack = 27,
    easeInOutBack = 28,
    easeInElastic = 29,
    easeOutElastic = 30,
    easeInOutElastic = 31,
    punch = 32,
};

public enum eRsCommonEffect
{
    HarvestRareGet,
    HarvestRare_Get = HarvestRareGet,
}
public enum eRsInstanceState
{
    Null,
    Loading,
    Complete,
    Failed
};

#region Edit0.2
public enum Type_EnoughMaterial
{
    EnoughMaterial,
    LackMaterial,
    Possible = EnoughMaterial,
    Exchangeable,
};
public enum Type_EnoughInventory
{
    EnoughInventory,
    LackInventory
};
#endregion

[System.Serializable]
public enum ObjectType
{
    NONE = 0,
    DEFAULT = NONE,
    TILE,       // 타일
    FURNITURE,  // 가구
    STUFF,      // 장식품
    BG_TILE,    // 타일(집 배경)
}

[System.Serializable]
public enum PoolType
{
    // 인스턴스 단위로 관리 되는 타입(인스턴스 할 때마다 다른)
    CLONE_OBJECT = 0,
    // 싱글톤 단위로 관리 되는 타입(인스턴스 할 때마다 똑같은)
    SINGLE_OBJECT,
}

[System.Serializable]
public enum RoomViewModeButtonType
{
    NORMAL,
    CARPET,
    FLAT,
}

public enum ViewModeType
{
    NORMAL,
    CARPET,
    FLAT,
}

public enum ViewType
{
    Normal,
    Flat,
}

public enum TileDirection : byte
{
    Up = 0,
    Right,
    Down,
    Left,
    RightUp,
    RightDown,
    LeftDown,
    LeftUp,
    /// <summary>
    /// COUNT equals the number of directions (8) because values run from 0 without gaps. New
    /// directions must go before it to keep it a valid array size.
    /// </summary>
    COUNT
}

public enum OuterSide
{
    None,
    TOP,
    LEFT,
    RIGHT,
    BOTTOM,
}

public enum TileType { WALL_LEFT, WALL_RIGHT, FLOOR, PUT_ON };

public enum ZoomMaxType
{
    EDIT_SKIN,
    CAPTURE,
    SKIN = EDIT_SKIN,
}

public enum SELL_TYPE
{
    SELL_INVEN,
    ITEM = SELL_INVEN,
    SELL_ROOM,
    SELL_TEMP,
    SELL_SKIN 
}

public enum SkinDataType
{
    INVENtoZONE,
    ZONEtoINVEN,
    ZONEtoSELL,
}

public enum SendMessageType
{
    Message,
    Emotion,
    Notice
}

public enum SendActionType
{
    Move,
    CheckIn,
    CheckOut,
    Emotion
}

public enum Type_AccessorySlot
{
    NONE,
    ACC_SLOT_1,
    ACC_SLOT_2,
    ACC_SLOT_3,
    ACC_SLOT_4,
}

public enum SA_EditorNotificationType
{
    Message,
    Achievement,
    Leaderboards,
    Error
}

public enum SK_CloudServiceCapability
{
    None = 0,
    /// <summary>
    /// The capability values are explicit and not sequential (1 and 256), so they are not to be
    /// renumbered.
    /// </summary>
    MusicCatalogPlayback = 1,
    AddToCloudMusicLibrary = 256
}

public enum SK_CloudServiceAuthorizationStatus
{
    NotDetermine,
    Denied,
    Restricted,
    Authorized
}

public enum RsObjectType
{
    FARMING,
    CRAFTING,
    FOOD,
    DECO,
    FURNITURE,
    /// <summary>
    /// MAX follows the five types with value 5, usable as their count.
    /// </summary>
    MAX,
}

public enum Ref_OpenContentType
{
    ITEM,
    FARM,
    CRAFTING,
    ZONEOPEN,
    UPGRADE,
}

public enum Ref_IconDataType
{
    ITEM,
    ZONE,
    FARM,
}

public enum ShopTag : byte
{
    None = 0,
    New = 1,
    Sale = 2,
    Hot = 3,
}

public enum RewardType : int
{
    /// <summary>
    /// Starts at 1, so a default zero does not name any reward.
    /// </summary>
    Gold = 1,
    Heart = 2,
    Cash = 3,
    Item = 4
}

public enum ETC_DATA_TYPE
{
    ETC_DATA_CASHPROMO_FIRST_BUY_CNT,      // 캐쉬프로모션 처음 구매시 노출 최대 횟수 쿼리전용으로 사용

    ETC_DATA_FRIEND_INVITE,                // 친구 초대 정보 쿼리 전용
    ETC_DATA_FRIEND_SOCIAL_WAKEUP_INFO,    // 친구 초대 방문 팝업 쿼리전용 

    ETC_DATA_GIFT_MARKET_SEARCH_KEYWORD,   // 구매대행 의뢰 DB 쿼리 전용
    ETC_DATA_GIFT_REQUEST_SEARCH_KEYWORD,  // 선물요청 DB 쿼리 전용

    ETC_DATA_CHAR_EXTEND_USER_TYPE,    // 캐릭터 슬롯 확장 유저 타입 매칭용

    /// <summary>
    /// MAX equals the number of data types (6) as long as entries stay implicit and in order.
    /// </summary>
    MAX
}


public enum eScaleCheckWindowType
{
    Develop,
    Alpha,
    Alpha_Test,
    QA,
    Beta_Develop,
    Beta,
    Live
}

public enum ePetFoodUseType
{
    Default,
    OnlyCatch,
    OnlyFood,
}

public enum TFollowTargetType
{
    /// <summary>
    /// Starts at 1. Zero is not a named target and marks an unset value.
    /// </summary>
    AVARTAR = 1,    // 아바타 캐릭터
    NPC = 2,    // NPC 캐릭터
    FIELD_OBJECT = 3,   // 가구,아이템
    OBEJCT_NAME = 4,    // 오브젝트 이름찾기(resources에서 Instantiate 해오는경우)
    MOVE_TILE_COORD = 5,    // 타일좌표로 이동
}

public enum TTargetType
{
    MY_CHAR = 0,
    NPC = 1,
    AVATAR = MY_CHAR,
    USER_CHARACTER = MY_CHAR,
}

public enum TArrowType
{
    /// <summary>
    /// Numbering starts at 1, so zero is never a valid arrow type.
    /// </summary>
    TAP = 1,    // 상호작용(플레이어 화살표 연출)
    HOLD = 2,   // press(HUD, UltimateJoystick) 화살표 연출
    ARROW = 3,   // 화살표
    UI_DEFAULT = 4, // UI 클릭(화살표,캐릭터 연출없음)
}

public enum TArrowDirection
{
    /// <summary>
    /// Starts at 1, so a zero direction is unnamed.
    /// </summary>
    LEFT = 1,   // 왼쪽
    RIGHT = 2,  // 오른쪽
}

public enum TArrowTargetType
{ 
    /// <summary>
    /// Starts at 1, so an uninitialized field holds no named target.
    /// </summary>
    FIELD_COORD = 1,
    FIELD_OBJECT = 2,
    UI_BUTTON_NAME = 3, // 버튼 Panel
    UI_ITEM = 4,    // 인벤토리
    UI_FARMING = 5, // 농장
    UI_CRAFTING = 6,    // 제작
    UI_ICON = 7,    // 아이콘
}

public enum eRsUIType
{
    None = 0,
    Base_Root,
    Base_Panel,
    Base_Collider,
    Chain_Sprite,
    Chain_Panel,
    Sprite,
    Label,
    Panel,
    Collider,
    Particle,
    Line,

    /// <summary>
    /// MAX is the count of UI types including None.
    /// </summary>
    MAX
}

public enum TUIType
{
    None = 0,
    UIMODE = 1,     // UIRoot
    UIWINDOW = 2,   // 단일 Window(ex.롤링 배너...)
}


public enum TCompleteType
{
    NONE = -1,
    TOUCH_OBJECT = 0,    // 오브젝트 터치시
    LONG_TOUCH = 1,     // 롱터치시
    MOVE_CHAR = 2,      //  캐릭터 이동시
    MOVE_OBJECT = 3,    // 오브젝트 이동시
    BUY_ITEM = 4,    // 상점에서 구매
    SELL_ITEM = 5, //판매시
    PLANT_CROPS = 6, //심기
    HARVEST = 7, //이동후 수확
    HARVEST_NOW = 8, //즉시 수확
    CRAFTING_SLIDER_AMOUNT = 9, //제작 수량조절,
    UI_OPEN = 10, // UI 창 열기
    UI_CLOSE = 11, // UI 창 닫기
    BUY_FARM = 12, //농장 구매
    CHAR_SEAT = 13, // 캐릭터 의자에 앉히기
    BUTTON_CLICK = 14, // 버튼 클릭시
    TOUCH_FIELD_COORD = 15, // 필드 좌표 터치시
    DROP_ITEM = 16, // 아이템 드롭시
    DROP_CLOTH = 17, // 옷 드롭시
    INVEN_SELL_SLIDER_AMOUNT = 18, // 인벤토리 판매 수량조절.

    /// <summary>
    /// None is placed last with value 19 rather than 0, so a default-initialized field of this type
    /// reads as TOUCH_OBJECT, not None.
    /// </summary>
    None = 19,
}

public enum TFadeType
{
    FADE_IN = 0,    // 연하게
    FADE_OUT = 1,   // 진하게
}

public enum TCheckConditionType
{
    None = 0,
    CHECK_FIELD = 1,
    CHECK_INVENTORY = 2,
}

public enum TChechResType
{
    None = 0,
    BUY_ITEM = 1,
    EDIT_COMPLETE = 2,
    REWARD_ITEM = 3,
    CRAFT_COMPLETE = 4,
    SELL_ITEM = 5,
}

public enum TUIShowType
{
    Normal = 0,
    Craft_Select = 1,
    Farming_Bottom_List = 2,
}

public enum TDragGuideUIType
{
    ITEM = 0,
    WITH_ITEM_SPRITE = 0,   // 아이템 스프라이트와 함께
    ONLY_FINGER = 1,        // 손가락만
}

public enum TDragPostionType
{
    Coord = 0,          // 좌표값
    COORD = Coord,
    Position= 1,        // 3D 개체 Position 형식
    ItemId= 2,          // 아이템 테이블 ID 검색식
    UIButtonName= 3,    // 버튼 Object 명을 검색식 ( Contains )
    UISpriteName= 4,    // 스프라이트0 명을 검색식 ( Contains )
}

public enum TTalkType
{
    TalkBallon = 0,     // 말풍선 타입
    NPC = TalkBallon,
    UI_Ballon = 1,      // UI 말풍선 타입
}

public enum TOpenCondition
{
    None = 0,       // 조건없음
    OPEN_SCENE = 1, // 씬 오픈
    OPEN_UI = 2,    // UI 오픈
}

public enum TMoveType
{
    FIXED_COORD = 0,
    TO_COORD = 0,   // 좌표로 이동
    TO_OBJECT = 1,  // 오브젝트 위치로 이동
}

public enum TSaveType
{
    SAVE_NORMAL = 0,    // 다음 block으로 이동
    SAVE_FINISH = 1,    // tutorial의 마지막 line으로 이동.
}

public enum TGrowthTimeType
{
    /// <summary>
    /// Starts at 1. Zero is not a named growth-time type.
    /// </summary>
    STOP_NOW = 1,   // 지금 보유한 CASH로 완료
    STOP_COUNTDOWN = 2, // 남은 시간 카운트로 완료
}

public enum TSpawnType
{
    SPAWN = 0,
    DESPAWN = 1,
}


#region Global Mail System

[System.Flags]
public enum eQuickMove
{
    /// <summary>
    /// 0 &lt;&lt; 0 is just zero, so None is the empty set and cannot be tested as a bit with
    /// HasFlag.
    /// </summary>
    None = (0 << 0),
    Shop = (1 << 0),
    Farm = (1 << 1),
    Market = (1 << 2),
    Request = (1 << 3),
    Crafting = (1 << 4),
    ShopNpc = (1 << 5),
    FriendVisit = (1 << 6),
    Inven = (1 << 7),
    FarmStart = (1 << 8),
    FieldObject = (1 << 9),
    Dressroom = (1 << 10),
    InvenParent = (1 << 11),
    CashShop = (1 << 12),

    LuckyBox = (1 << 13),
    FarmAmpoule = (1 << 14),

    /// <summary>
    /// int.MaxValue sets bits 0 to 30, so All matches every move above and any later one up to bit
    /// 30.
    /// </summary>
    All = int.MaxValue
};

[System.Flags]
public enum eRsPerformanceOption
{
    None = 0,
    FULL = None,
    BackgroundHide = (1 << 0),
    FieldObjectHide = (1 << 1),
    SkeletonUpdateStop = (1 << 2),
    ObjectMoveStop = (1 << 3),
    MaterialRemove = (1 << 4),
}

#endregion


#region [Navigation Bar Enum]

public enum MainSceneStateInfo
{
    /// <summary>
    /// Bit values without a Flags attribute: combining them works with bitwise operators, but
    /// ToString will not list names.
    /// </summary>
    NONE = 0,
    GROUND_TAP = 1 << 0,
    OBJECT_TAP = 1 << 1,
    PC_CHAR_TAP = 1 << 2,
    NPC_CHAR_TAP = 1 << 3,
}

public enum eScreenListDirection
{
    All = 0,
    Left_Bottom = 1,
    Right_Bottom = 2,
    Bottom_Full = 3,
    Top_Left = 4,
    Top_Right = 5,
    Top_Full = 6,
    LeftRight_Full = 7,
    LeftRightTopBottom_Full = 8,
    LeftRightBottom_Full = 9,
    Right_Top = 10,
    Left_Top_Bottom_Full = 11,
    Left_Right_Top = 12,
    Left_Top = 13,
    Right_Bottom_Fill = 14,
    Left_Right_Top_Fill = 15,
    Left_Bottom_Right_Fill = 16,
    Top_Bottom_Fill = 17,

    LeftTopRightBottom_Fill = 18,

    LeftRightTopBottom = 19,
    LeftBottom = 20,
    Bottom = 21,

}


#endregion
