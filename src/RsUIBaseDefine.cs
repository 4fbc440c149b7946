/*
 * UI-layer enums: window types, window groups, window sub-states, sound cues, tween presets, and
 * flag sets for locks, tooltip options and walkable kinds. Most are plain sequential enums, so
 * each member's integer is its position in the list, and inserting or reordering members shifts
 * every later value. The three [Flags] enums give each member its own bit so members can be
 * combined with bitwise OR.
 */
using UnityEngine;

/// <summary>
/// TOP is 0 and BOTTOM is 1, so a default-initialized field is TOP.
/// </summary>
public enum iAdGravity
{
	TOP,
	BOTTOM
}

/// <summary>
/// Each member is its own bit, so several can be set at once. EditMode | LowSpec is 0x21, and value
/// &amp; ~EditMode clears one bit and leaves the others. None (0) means no bit is set.
/// </summary>
[System.Flags]
public enum eRsWanderingLock
{
    None            = 0x0,
    EditMode        = 0x1,
    ShopMain        = 0x2,
    ShopEdit        = 0x4,
    FlatMode        = 0x8,
    UIPerformance   = 0x10,
    LowSpec         = 0x20,
}

/// <summary>
/// The values run in order from None = 0 and Default = 1 up to UI_Seashell_MultiSlot_Start = 39,
/// which makes 40 sounds. For example, Btn_Normal_01 is 2 and Show_Normal_01 is 8.
/// </summary>
public enum eRsUISound
{
	None,	
	Default,
	
	Btn_Normal_01,	
	Btn_Light_01,	
	Btn_Check_01,	
	Btn_Check_02,	
	Btn_Slide_01,	
	Btn_Tab_01,
	
	Show_Normal_01,		
	Hide_Normal_01,
	Show_Shop_01,	
	Show_Tooltip_01,
	Show_Alarm_01,	
	Show_Alarm_02,	
	Show_Craft_Result,
	Show_Dye_Result,
	Show_Quest_Result,	
	Show_ZoneOpen_Result,	
	Show_Achieve_Result,	
	Show_Achieve_Ready,
	Show_ChrLV_UP_Result,	
	Show_ObjLV_UP_Result,	
	Show_Inventory,	
	Show_Harvest_Bonus,
	Show_Chr_Change_01,
	Show_Chr_Change_02,
	Show_Chr_Change_03,
	Show_Gacha_Wait_01,
	Show_Gacha_Open_01,
	Show_Gacha_Open_02,
	Show_Gacha_Open_03,
	/// <summary>
	/// Show_Gacha_Wait_02 comes after the three open cues, so it is 31 and does not sit next to
	/// Show_Gacha_Wait_01, which is 27.
	/// </summary>
	Show_Gacha_Wait_02,
	
	Show_Gacha_List,
	Show_Book_List,
	Show_Book_Popup_Open,
	
	Eff_PetEvo_01,
	Eff_PetEvo_02,
	Eff_PetEvo_03,
	
	UI_Mine_MultiSlot_Start,
	UI_Seashell_MultiSlot_Start,
}

/// <summary>
/// None = 0 is both the no-window value and the default of an unset field. Shop_Main is 1,
/// popup_color_info is 2, and each later entry is one higher.
/// </summary>
public enum eRsWindowType
{
    None,   
    Shop_Main,
    popup_color_info,	
    Room_Hud_Top,	
    Room_Hud_Quest,	
    Room_Timer_Hold,
    Room_Hud_BottomEdit,	
    Inventory_main,
    invenroty_popup_expand,
    invenroty_popup_info,
    popup_CheatConsole,
    Room_object_flip,	
    Room_inven_NoSpace,
    Craft_Select,	
    Craft_Ready,	
    Craft_Result,	
    Craft_Loading,
    Item_Upgrade_popup,
    Item_Upgrade_Result_popup,
    Friends_main,   
    Friends_Add,
    Tooltip_open_Condition,
    Room_Hud_ViewMode,
    Dressroom_main,
    Room_Hud_Menu,
    Room_Menu_Focus_Edit,
    Room_Slot_Skin,    
    Farming_Bottom_List,
    Ampoule_Bottom_List,	
    Postbox_main,
    Farming_Progress,
    Farming_Info,
    Farming_OpenCondition,
    Farming_GatherTool,
    Farming_DragGuide,
    Dye_Main,
    Dye_Ready,
    Dye_Result,	
    DressRoom_invenroty_popup_expand,
    ToolTip_String,
    ToolTip_DyeColor,
    Shop_Edit_Bottom,
    Menu_Focus_Edit_4B,
    Shop_Npc,
    Shop_Cash,
    popup_Purchase,
    Shop_SetItem_Purchase,
    ZoneOpen_ready,
    ZoneOpen_result,
    Request_main,   
    Quest_main,
    Quest_Result,   
    Cut_Scene_main,
    Shop_SetItem_Preview,   
    Request_Info,   
    Request_Ready,   
    Request_Select,
    TimeLine_main,
    Market_Main,	
    Market_Ready,	
    Market_Select,
    Market_Info,
    Market_Sale_Info,   
    Market_Friend,
    popup_Market_Sale_Info,
    Popup_NPC_Talk,   
    invenroty_popup_sell,
    Friend_home_main,	
    Profile_Edit,
    Profile_Friend,
    Profile_Main,
    Profile_Message,
    Profile_Select,
    Profile_Photo_Preview,
    Console_Log,
    Account_Create, 
    TimeLine_Activity,
    TimeLine_SympathyList,   
    TimeLine_Setting,
    TimeLine_Write,
    TimeLine_HashTagList,
    TimeLine_HashTagResult,
    TimeLine_post,
    Timeline_Capture_preview,
    Timeline_Popup_Item,
    Timeline_Popup_HashTag,
    Setting_main,		
    Setting_block_list,
    Achievement_main,
    Achievement_result,
    Achievement_obtain,	
    Guestbook_main,
    Guestbook_Activity,
    Guestbook_user_write,
    Guestbook_friend_write,
    CHR_LevelUP_Result,	
    Quest_Step_ShortCut,
    Inventory_Info_Preview,	
    Screenshot_main,
    Room_Hud_RightTop,
    Popup_Event_sale,
    LoginBonus_Result,
    LoginBonus_Weekly,
    Popup_NPC_Comment,
    Tutorial_Result,
    Profile_Main_Tutorial,
    Achievement_main_Tutorial_01,
    Achievement_main_Tutorial_02,
    /// <summary>
    /// Friends_main_Tutorial (108) is an entry of its own, apart from Friends_main (19). No fixed
    /// offset links a tutorial window to its base window.
    /// </summary>
    Friends_main_Tutorial,
    Friends_Add_Tutorial_01,
    Friends_Add_Tutorial_02,
    Friend_home_main_Tutorial,
    Guestbook_main_Tutorial,
    Guestbook_user_write_Tutorial,
    Guestbook_friend_write_Tutorial,
    Guestbook_Setting,
    Market_Main_Tutorial_01,
    Market_Main_Tutorial_02,
    Market_Ready_Tutorial,
    Market_Sale_Info_Tutorial,
    Profile_Friend_Tutorial,
    Request_main_Tutorial,
    Request_Ready_Tutorial,
    Shop_NPC_Tutorial,
    Timeline_Main_Tutorial,
    Timeline_write_Tutorial,
    Inventory_Tutorial,
    Dressroom_Tutorial,	
    Room_Hud_ToolTip_Deco,
    Synopsis_main,
    Synopsis_frame,
    Friend_home_top,
    Credit_main,
    Profile_ImageCrop,
    Dye_Tutorial,
    Inventory_Expand_Result,
    Room_Edit_Deco_Penalty,
    LuckyBox_MainList,	
	LuckyBox_Popup_Info,
	LuckyBox_Progress_Loading,
	LuckyBox_Progress_Open,
	LuckyBox_Result,
    LuckyBox_Show,
    Popup_Kakao_Share,
    Shop_Gift,
    Setting_gift_list,
    Shop_EventSale_Main,
    Gift_Write,
    invenroty_popup_recipe,
    Profile_name_edit,
    Room_Hud_LeftTop,
    Daily_Mission_Main,
    Daily_Mission_Result,
    Channel_Popup_info,
    Channel_Popup_change,
    Square_chat_List,
    Square_Chat_Emoji,
    Square_Hud_Group_RT,
    LoginBonus_Monthly,
    ExchangeMachine_Main,
    ExchangeMachine_Select,
    ExchangeMachine_Result,
    Book_Main,
    Book_NPC_Lock_Info,
    Profile_Greeting,
    Book_Info,
    Ampoule_Info,
    Perfume_Change,
    Perfume_Remove,
    Profile_Tooltip_Buff,
    Food_Empty_List,
    Food_Eat_FriendList,
    Square_Menu_Focus_Char,
    Square_Menu_Focus_Char_4B,
    Food_Password_Keypad,
    Food_Password_Unlock,
    SubRoom_Edit_Menu,
    Buy_Room_Main,
    SubRoom_Popup_Room_Upgrade,
    SubRoom_Popup_Room_Name_Edit,
    ZoneEdit_Zone_icon,
    ZoneEdit_Bottom_List,
    SubRoom_Edit_Exchange,
    SubRoom_Result,
    Popup_Luckybox_Purchase,
    Pet_House,
    Pet_House_Tooltip,
    Pet_Evolution_Ready,
    Pet_Evolution_Result,
    Pet_Taming_Fail,
    Pet_Taming_Success,
    Pet_Care,
    Pet_popup_info,
    Pet_Ready,
    Pet_Action,
    Pet_Send,
    Pet_TamBG,
    Pet_Guide, // 테이밍 인게임 가이드
    Avatar_Preset,
    Cheat_Chr_Viewer, // 캐릭터 파츠 변경
    LuckyBox_MPoint,
    LuckyBox_popup_Change,
    Farming_S_Bottom_List,
    Dye_Preview,
    Treasurebox,
    Treasurebox_Select,
    Shop_SeasonItem_Purchase,
    Popup_Treasurebox_Select,
    Pet_Item_Progress,
    Mine_MultiSlot,
    Mine_Progress,
    Request_HotTime_Tooltip,
    HotAirBalloon_Main,
    Mission_Event_Main,
    Popup_coupon_input,
    /// <summary>
    /// Popup_ad_promotion is 215, so this enum has 216 values starting at None = 0, and there is no
    /// Max member that counts them.
    /// </summary>
    Popup_ad_promotion
}

/// <summary>
/// eRsUIManager 게임화면 설정별 UI 컨테이너
/// </summary>
public enum eRsWindowGroup
{
    /// <summary>
    /// None = 0 is the default of an unset group, and the groups count up to Event = 36.
    /// </summary>
    None,
    Room,
    Craft,
    /// <summary>
    /// Shop is 3 here, while eRsWindowType.Shop_Main is 1. The two enums have separate numbering,
    /// so casting one to the other gives an unrelated member.
    /// </summary>
    Shop,
    Popup,
    Farming,
    Dye,
    ZoneOpen,
    Request,
    Quest,
    TimeLine,
    Market,
    Friend,
    Friend_home,
    Profile,
    Profile_Friend,
    Login,
    Achievement,
    Guestbook,
    Tutorial,
    LuckyBox,
    Shop_EventSale,
	Inventory,
	RoomEdit,
    Dressroom,
    Synopsis,
    Setting,
    LoginBonus,
    Mission,
    Square,
    ExchangeMachine,
    Book,
    Perfume,
    SubRoom,
    Pet,
    HotAirBalloon,
    Event
}

/// <summary>
/// 윈도우 서브상태
/// </summary>
public enum eRsUISubState
{
    /// <summary>
    /// The section comments do not break the numbering. Achievement_Normal follows
    /// Inventory_Object_preview as 29, and the list ends at MineSlot_List_Show_5 = 104.
    /// </summary>
    None,
    Window_Show,
    Window_Hide,
    Show_Position_Info,
    Reward_Info,
    DialogEnd,
    NormalMode,
    CarpetMode,
    FlatMode,
    BottomMenuOn,
    FocusEdit,
    SkinEdit,
    ChrEdit,
    QuestOpen,
    LayoutOverlay_Show,
    LayoutOverlay_Hide,
    Friends_List_Show,
	CreateAccount_SelectStar,
	CreateAccount_InputName,
	Guestbook_Activity_show,	
	Guestbook_Reply_Show,	
	Guestbook_Friend,
	AchievementOpen,	
	Login_Logo,
	Login_Kakao,
	Login_Welvevio,
	Login_Input,
	Inventory_Avatar_preview,
	Inventory_Object_preview,

	//도전과제 상태
	Achievement_Normal,
	Achievement_Hidden,
	Achievement_Limited,
	Achievement_Complete,

	//보석함 상태
	Slot_Empty,
	Slot_Price,
	Slot_Item,

	// 출석체크 상태
	LoginBonus_Normal,
	LoginBonus_Receive,
	LoginBonus_Complete,

	//상세 리워드 리스트
	Reward_List_Show,

	// 닫기
	QuestClose,
	
	//Toggle
	Toggle_On,
	Toggle_Off,

	//HotAirBalloon
	Balloon_Crafting_Normal,
	Balloon_Crafting_Upgrade,
	Balloon_Crafting_Progress,
	Balloon_Crafting_Complete,

	//환경설정 새로운 버튼 설정
	Setting_Local,
    Setting_Server,
	//대화창
	Dialog_Normal,
	Dialog_Visitor,	
	Friends_Shortcut_Show,	
	Friends_Shortcut_Hide,	
	Social_Submenu_Show,	
	Social_Submenu_Hide,	
	Menu_Inven_Tooltip_Show,	
	Menu_Inven_Tooltip_Hide,	
    Hud_Top_Disable,

    Shop_NPC_Delivery_On,
    Shop_NPC_Delivery_Off,

    LuckyBox_Goods_Gold,
    LuckyBox_Goods_Heart,
    LuckyBox_Goods_Cash,
    LuckyBox_Goods_Free,
    LuckyBox_Goods_Item,

    //미션
    Daily_Mission_Normal,
    Daily_Mission_Reward,
    /// <summary>
    /// Daily_Mission_Complete (67) and Daily_Mission_Completed (79) are different members. The same
    /// holds for Montly_Loginbonus_receive (71) and Monthly_Loginbonus_received (80).
    /// </summary>
    Daily_Mission_Complete,

    Setting_Local_AOS,
    Setting_Server_AOS,

    //월간 출석보상
    Montly_Loginbonus_normal,
    Montly_Loginbonus_receive,
    Montly_Loginbonus_complete,
    Exchange_Loading_On,
    Exchange_Loading_Off,
    Book_NPC_Open,
    Book_NPC_Lock,
    NPC_List_Open,
    NPC_List_Hide,
    Daily_Mission_Completed,
    Monthly_Loginbonus_received,
    Book_Collection_Complete,

    Book_Reward_Open,
    Book_Reward_Lock,
    Book_Reward_Complete,

    Book_Info_NPC,
    Book_Info_Collection,
    Craft_Progressbar_Touch,
    Dialog_Emotion,
    Password_Keypad_Inven_Info,
    Password_Keypad_Editmode,
    Password_Keypad_Friend_Home,
    
    ViewField_Icon_Nomal,
    ViewField_Icon_Select,
    ZoneEdit_ExpandInven,
    /// <summary>
    /// This has the same name as eRsWindowType.Avatar_Preset but a different value: 95 here and 198
    /// there.
    /// </summary>
    Avatar_Preset,

    MineSlot_Ready,
    MineSlot_Production,
    MineSlot_Complete,
    MineSlot_Empty,
    MineSlot_Open,

    /// <summary>
    /// These four values are contiguous, 101 to 104, so MineSlot_List_Show_n equals 99 + n for n
    /// from 2 to 5.
    /// </summary>
    MineSlot_List_Show_2,
    MineSlot_List_Show_3,
    MineSlot_List_Show_4,
    MineSlot_List_Show_5,
}


/// <summary>
/// Default Ngui control animation
/// </summary>
public enum eRsUITweenWidget
{
    /// <summary>
    /// Each of the three tween enums starts with None = 0 and Default = 1. A zeroed field therefore
    /// means no tween, not the default tween.
    /// </summary>
    None,	
    Default,
    HUD_Top,
    HUD_Bottom,
    HUD_Shadow,
    SCREEN_Dark,
    Hold_Timer,
    Bottom_Inven,
    Balloon_01,
    Tooltip_Scale_01,
}

/// <summary>
/// Default Ngui control animation
/// </summary>
public enum eRsUITweenButton
{
    None,	
    Default,
    Normal_L_Out,
    Normal_L_Cover,
    Normal_S_Out,
    Normal_S_Cover,
    Round_L_Scale,
    Round_L_offset,
    Square_L_Out,
    Square_L_Cover,
    Default_ScaleUP,
}

/// <summary>
/// Default Ngui control animation
/// </summary>
public enum eRsUITweenSelf
{
    None,	
    Default,
    TooltipDown,
    Bottom_inven_toggle,
    Bottom_button,
    Flicker,
}

/// <summary>
/// Follow | RestrictInCamera is 0x09. To test a single option use (value &amp; Follow) != 0,
/// because an equality check fails once another bit is also set.
/// </summary>
[System.Flags]
public enum eRsUITooltipOption
{
    None = 0x00,
    Follow = 0x01,
    TouchHider = 0x02,
    Pivot = 0x04,
    RestrictInCamera = 0x08,
}

/// <summary>
/// Only the low three bits are used, and setting all three kinds gives 0x0007.
/// </summary>
[System.Flags]
public enum eRsWalkableKind
{
    None = 0x0000,
    CharObject     = 0x0001, // eRsIntObjLayerType.BackLayer
    FieldObject    = 0x0002, // eRsIntObjLayerType.FieldLayer
    FieldObject2   = 0x0004, // eRsIntObjLayerType.FieldLayer 2 
}
