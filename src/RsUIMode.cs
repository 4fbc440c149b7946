/*
 * Keeps the active UI mode on a stack of eRsUIMode values and turns each mode change into a batch
 * of show and hide calls on RsUIGlobalWindowMgr. Begin pushes a mode, first unwinding the stack
 * when that mode is already inside it; End pops only the top mode. Both go through SetMode, which
 * runs SetModeImmediate at once or queues it on RsTask. When a mode is pushed, the visibility of
 * the windows of the mode beneath it is recorded, so ending the new mode can show those same
 * windows again. BeginList, EndList and SecondMode wrap several changes in one named batch, and
 * the static properties fetch window instances by window type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

///--------------------------------------------------------------------------------
/// <summary>
/// RSUI 모드, 
/// 모드의 현재 계층을 스택에 저장하고 현재 모드를 가져오는 방식으로 동작한다.
/// 특정 모드를 등록하면 해당 모드의 데이터 설정에 따라 윈도우 표시
/// </summary>
///--------------------------------------------------------------------------------
public static class RsUIMode
{
    ///--------------------------------------------------------------------------------
    /// <summary>
    /// 모드 파라메터 옵션
    /// </summary>
    ///--------------------------------------------------------------------------------
    [Flags]
    public enum eOption
    {
        /// <summary>
        /// With no bits set, SetMode runs SetModeImmediate at once, and every
        /// EndShowHideBatchProcessing call reached from that change gets false as its last
        /// argument.
        /// </summary>
        None          = 0,
        useModeTask   = 1 << 0,     // 모드 변경시 윈도우 작업으로 추가
        useWindowTask = 1 << 1,     // 모드 변경후 윈도우 바뀜 이벤트를 뿌림
        /// <summary>
        /// Sets both bits: the switch is queued on RsTask and the batch end gets true. BeginList
        /// and EndList strip useModeTask before each single Begin or End, so inside a list only
        /// useWindowTask still has an effect on each step.
        /// </summary>
        useAllTask    = useModeTask | useWindowTask,
    }

    /// <summary>
    /// The top entry is Current. Stack&lt;T&gt;.ToArray returns entries in pop order, so index 0 is
    /// the current mode and index 1 is the mode under it. Begin removes an existing entry before
    /// pushing the same mode again, so each mode appears on the stack at most once.
    /// </summary>
    private static Stack<eRsUIMode> m_ModeStack     = new Stack<eRsUIMode>();
    /// <summary>
    /// Set only by Init and None until then. End never pops it when it is the last entry, and it is
    /// the mode shown when the stack empties. Init does not push it, so it is on the stack only
    /// after some Begin puts it there.
    /// </summary>
    private static eRsUIMode        m_DefaultMode   = eRsUIMode.None;

    /// <summary>
    /// Shared by EndList to build its batch key without allocating a new builder on each call. It
    /// is emptied at the start of every use, so nothing from an earlier list leaks into the next
    /// key.
    /// </summary>
    private static StringBuilder    msTempBuilder   = new StringBuilder(); 

    /// <summary>
    /// Written by End with the mode it was asked to end whenever that mode was current. This
    /// includes the case where a lone default mode is kept and nothing is popped. A call for a mode
    /// that is not on top leaves the previous value.
    /// </summary>
    public static eRsUIMode         EndMode;

    
    public delegate void OnEvent_UClearLayoutScrollView();
    /// <summary>
    /// ui모드 초기화시
    /// </summary>
    public static event Action<eRsUIMode> OnEvent_UIModeInit;

    //------------------------------------------
    // 윈도우 타입 쉽게 불러오기
    //------------------------------------------
    public static RsUIWindowRoomTop             WindowRoomTop
    {
        // Each shortcut in this block asks the global manager for the window on every access,
        // using one window type and one window class. Nothing is cached in this class, so code
        // that uses a window many times in a row can keep the returned reference instead of going
        // through the lookup again.
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowRoomTop>(eRsWindowType.Room_Hud_Top); }
    }
    public static RsUIWindowMainMenu            WindowMainMenu
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowMainMenu>(eRsWindowType.Room_Hud_Menu); }
    }
    public static RsUIWindowInventory            WindowInventory
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowInventory>(eRsWindowType.Inventory_main); }
    }
    public static RsUIWindowInvenExpandResult WindowInventoryExpandResult
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowInvenExpandResult>(eRsWindowType.Inventory_Expand_Result); }
    }
    public static RsUIWindowPopupExtend WindowPopupExtend
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPopupExtend>(eRsWindowType.invenroty_popup_expand); }
    }
    public static RsUIWindowCraftingDetail      WindowCraftingDetail
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowCraftingDetail>(eRsWindowType.Craft_Select); }
    }
    public static RsUIWindowCraftingMake        WindowCraftingMake
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowCraftingMake>(eRsWindowType.Craft_Ready); }
    }
    public static RsUIWindowCraftingResult WindowCraftingResult
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowCraftingResult>(eRsWindowType.Craft_Result); }
    }
    public static RsUIWindowCraftingLoading WindowCraftingLoading
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowCraftingLoading>(eRsWindowType.Craft_Loading); }
    }
    public static RsUIWindowRecipeInfo WindowRecipeInfo
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowRecipeInfo>(eRsWindowType.invenroty_popup_recipe); }
    }
    public static RsUIWindowItemUpgrade         WindowItemUpgrade
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowItemUpgrade>(eRsWindowType.Item_Upgrade_popup); }
    }
    public static RsUIWindowItemUpgradeResult   WindowItemUpgradeResult
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowItemUpgradeResult>(eRsWindowType.Item_Upgrade_Result_popup); }
    }
    public static RsUIWindowShop                WindowShop
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowShop>(eRsWindowType.Shop_Main); }
    }
    public static RsUIWindowShopNpc             WindowShopNpc
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowShopNpc>(eRsWindowType.Shop_Npc); }
    }
    public static RsUIWindowShopCash            WindowShopCash
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowShopCash>(eRsWindowType.Shop_Cash); }
    }
    public static RsUIWindowShopSetBuyInfo      WindowShopSetBuyInfo
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowShopSetBuyInfo>(eRsWindowType.Shop_SetItem_Purchase); }
    }
    public static RsUIWindowShopSetPreview      WindowShopSetPreview
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowShopSetPreview>(eRsWindowType.Shop_SetItem_Preview); }
    }
    public static RsUIWindowShopEditCircle      WindowShopEditCircle
    {
        // This shop window is looked up with Menu_Focus_Edit_4B, not with a Shop-prefixed type.
        // Changing that enum value or its registration changes what this property returns.
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowShopEditCircle>(eRsWindowType.Menu_Focus_Edit_4B); }
    }
     public static RsUIWindowShopEditBottom     WindowShopEditBottom
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowShopEditBottom>(eRsWindowType.Shop_Edit_Bottom); }
    }
    public static RsUIWindowShopSeasonOffInfo   WindowShopSeasonOffInfo
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowShopSeasonOffInfo>(eRsWindowType.Shop_SeasonItem_Purchase); }
    }


    public static RsUIWindowRequest             WindowRequestMain
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowRequest>(eRsWindowType.Request_main); }
    }
    public static RsUIWindowRequestInfo         WindowRequestInfo
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowRequestInfo>(eRsWindowType.Request_Info); }
    }
    public static RsUIWindowRequestSelect       WindowRequestSelect
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowRequestSelect>(eRsWindowType.Request_Select); }
    }
    public static RsUIWindowRequestReady        WindowRequestReady
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowRequestReady>(eRsWindowType.Request_Ready); }
    }
    public static RsUIWindowRequestEventTooltip WindowRequestEventTooltip
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowRequestEventTooltip>(eRsWindowType.Request_HotTime_Tooltip); }
    }

    public static RsUIWindowMarket              WindowMarketMain
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowMarket>(eRsWindowType.Market_Main); }
    }
    public static RsUIWindowMarketSelect        WindowMarketSelect
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowMarketSelect>(eRsWindowType.Market_Select); }
    }
    public static RsUIWindowMarketReady         WindowMarketReady
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowMarketReady>(eRsWindowType.Market_Ready); }
    }
    public static RsUIWindowMarketProductDetail WindowMarketProductDetail
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowMarketProductDetail>(eRsWindowType.Market_Info); }
    }
    public static RsUIWindowMarketSearch        WindowMarketSearch
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowMarketSearch>(eRsWindowType.Market_Sale_Info); }
    }
    public static RsUIWindowMarketSearchDetail  WindowMarketSearchDetail
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowMarketSearchDetail>(eRsWindowType.popup_Market_Sale_Info); }
    }
    public static RsUIWindowMarketFriend        WindowMarketFriend
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowMarketFriend>(eRsWindowType.Market_Friend); }
    }
    public static RsUIWindowLevelUpResult       WindowLevelUpResult
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowLevelUpResult>(eRsWindowType.CHR_LevelUP_Result); }
    }
    public static RsUIWindowItemPreview         WindowItemPreview
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowItemPreview>(eRsWindowType.Inventory_Info_Preview); }
    }

    public static RsUIWindowFriend              WindowFriend
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowFriend>(eRsWindowType.Friends_main); }
    }
    public static RsUIWindowFriendAdd           WindowFriendAdd
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowFriendAdd>(eRsWindowType.Friends_Add); }
    }

    public static RsUIWindowBlockFriend WindowBlockFriend
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowBlockFriend>(eRsWindowType.Setting_block_list); }
    }

    public static RsUIWindowPopupProfile        WindowProfile
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPopupProfile>(eRsWindowType.Profile_Main); }
    }
    public static RsUIWindowPopupEdit           WindowProfileEdit
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPopupEdit>(eRsWindowType.Profile_Edit); }
    }
    public static RsUIWindowPopupEditMessage    WindowProfileEditMessage
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPopupEditMessage>(eRsWindowType.Profile_Message); }
    }
    public static RsUIWindowPopupPhotoSelect    WindowPhotoSelect
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPopupPhotoSelect>(eRsWindowType.Profile_Select); }
    }
    public static RsUIWindowPopupImageCrop      WindowImageCrop
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPopupImageCrop>(eRsWindowType.Profile_ImageCrop); }
    }
    public static RsUIWindowPopupPhotoPreview    WindowPhotoPreview
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPopupPhotoPreview>(eRsWindowType.Profile_Photo_Preview); }
    }
    public static RsUIWindowPopupFriendProfile  WindowFriendProfile
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPopupFriendProfile>(eRsWindowType.Profile_Friend); }
    }
   
    public static RsUIWindowKakaoShare          WindowKakaoShare
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowKakaoShare>(eRsWindowType.Popup_Kakao_Share); }
    }

    public static RsUIWindowFriendRoomTop       WindowFriendRoomTop
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowFriendRoomTop>(eRsWindowType.Friend_home_main); }
    }
    public static RsUIWindowPopupColorInfo      WindowColorInfo
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPopupColorInfo>(eRsWindowType.popup_color_info); }
    }
    public static RsUIWindowItemInfo            WindowItemInfo
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowItemInfo>(eRsWindowType.invenroty_popup_info); }
    }
    public static RsUIWindowPopupItemSell    WindowItemSell
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPopupItemSell>(eRsWindowType.invenroty_popup_sell); }
    }
    public static RsUIWindowTimerHold           WindowTimerHold
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTimerHold>(eRsWindowType.Room_Timer_Hold); }
    }
    public static RsUIWindowObjectCircleUI      WindowCircleUI
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowObjectCircleUI>(eRsWindowType.Room_Menu_Focus_Edit); }
    }
    public static RsUIWindowRoomBottomEdit      WindowRoomBottomEdit
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowRoomBottomEdit>(eRsWindowType.Room_Hud_BottomEdit); }
    }
    public static RsUIWindowZoneEdit            WindowZoneEdit
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowZoneEdit>(eRsWindowType.ZoneEdit_Bottom_List); }
    }
    public static RsUIWindowOpenCondition WindowOpenCondition
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowOpenCondition>(eRsWindowType.Tooltip_open_Condition); }
    }
    public static RsUIWindowCheatConsole        WindowCheatConsole
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowCheatConsole>(eRsWindowType.popup_CheatConsole); }
    }
    public static RsUIWindowConsoleLog          WindowConsoleLog
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowConsoleLog>(eRsWindowType.Console_Log); }
    }

    public static RsUIWindowDressRoom WindowDressRoom
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowDressRoom>(eRsWindowType.Dressroom_main); }
    }

    public static RsUIWindowDyeMain WindowDyeMain
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowDyeMain>(eRsWindowType.Dye_Main); }
    }
    public static RsUIWindowDyeReady WindowDyeReady
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowDyeReady>(eRsWindowType.Dye_Ready); }
    }
    public static RsUIWindowDyeResult WindowDyeResult
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowDyeResult>(eRsWindowType.Dye_Result); }
    }

    public static RsUIWindowPostBox WindowPostBox
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPostBox>(eRsWindowType.Postbox_main); }
    }
    public static RsUIWindowTimelineMain WindowTimelineMain
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTimelineMain>(eRsWindowType.TimeLine_main); }
    }
    public static RsUIWindowTimelineWrite WindowTimelineWrite
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTimelineWrite>(eRsWindowType.TimeLine_Write); }
    }
    public static RsUIWindowTimelinePopupHashTag WindowTimelinePopupHashTag
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTimelinePopupHashTag>(eRsWindowType.Timeline_Popup_HashTag); }
    }
    public static RsUIWindowTimelinePopupItem WindowTimelinePopupItem
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTimelinePopupItem>(eRsWindowType.Timeline_Popup_Item); }
    }
    public static RsUIWindowTimelineSetting WindowTimelineSetting
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTimelineSetting>(eRsWindowType.TimeLine_Setting); }
    }
    public static RsUIWindowTimelinePost WindowTimelinePost
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTimelinePost>(eRsWindowType.TimeLine_post); }
    }

    public static RsUIWindowTimelineHashTagList WindowTimelineHashTagList
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTimelineHashTagList>(eRsWindowType.TimeLine_HashTagList); }
    }
    public static RsUIWindowTimelineHashTagResult WindowTimelineHashTagResult
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTimelineHashTagResult>(eRsWindowType.TimeLine_HashTagResult); }
    }
    public static RsUIWindowTimelineSympathyList WindowTimelineSympathyList
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTimelineSympathyList>(eRsWindowType.TimeLine_SympathyList); }
    }
    public static RsUIWindowTimelineActivity WindowTimelineActivity
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTimelineActivity>(eRsWindowType.TimeLine_Activity); }
    }
    /// <summary>
    /// Returns the same class as WindowShopSetPreview but under the Timeline_Capture_preview type,
    /// so the two properties reach two window entries of one class. A change to
    /// RsUIWindowShopSetPreview affects both of them.
    /// </summary>
    public static RsUIWindowShopSetPreview WindowTimelineCapturePreview
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowShopSetPreview>(eRsWindowType.Timeline_Capture_preview); }
    }

    public static RsUIWindowGuestBookMain WindowGuestBookMain
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowGuestBookMain>(eRsWindowType.Guestbook_main); }
    }
    public static RsUIWindowGuestBookWrite WindowGuestBookWrite
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowGuestBookWrite>(eRsWindowType.Guestbook_user_write); }
    }
    public static RsUIWindowGuestBookFriendWrite WindowGuestBookFriendWrite
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowGuestBookFriendWrite>(eRsWindowType.Guestbook_friend_write); }
    }
    public static RsUIWindowGuestBookActivity WindowGuestBookActivity
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowGuestBookActivity>(eRsWindowType.Guestbook_Activity); }
    }

    public static RsUIWindowGuestBookSetting WindowGuestBookSetting
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowGuestBookSetting>(eRsWindowType.Guestbook_Setting); }
    }

    public static RsUIWindowRoomQuest WindowRoomQuest
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowRoomQuest>(eRsWindowType.Room_Hud_Quest); }
    }
    public static RsUIWindowQuestMain           WindowQuestMain
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowQuestMain>(eRsWindowType.Quest_main); }
    }
    public static RsUIWindowQuestResult         WindowQuestResult
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowQuestResult>(eRsWindowType.Quest_Result); }
    }
    public static RsUIWindowQuestCutScene       WindowQuestCutScene
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowQuestCutScene>(eRsWindowType.Cut_Scene_main); }
    }

    public static RsUIWindowQuestStepShortcut   WindowQuestStepShortcut
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowQuestStepShortcut>(eRsWindowType.Quest_Step_ShortCut); }
    }

    public static RsUIWindowPopupPurchase       WindowPopupPurchase
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPopupPurchase>(eRsWindowType.popup_Purchase); }
    }

    public static RsUIWindowFarmingProgress     WindowFarmingProgress
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowFarmingProgress>(eRsWindowType.Farming_Progress); }
    }
    public static RsUIWindowFarmingBottomList   WindowFarmingBottomList
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowFarmingBottomList>(eRsWindowType.Farming_Bottom_List); }
    }
    public static RsUIWindowFarmingInfo         WindowFarmingInfo
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowFarmingInfo>(eRsWindowType.Farming_Info); }
    }
    public static RsUIWindowFarmingOpenCondition WindowFarmingOpenCondition
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowFarmingOpenCondition>(eRsWindowType.Farming_OpenCondition); }
    }
    public static RsUIWindowFarmingDragGuide    WindowFarmingDragGuide
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowFarmingDragGuide>(eRsWindowType.Farming_DragGuide); }
    }

    public static RsUIWindowTooltipString       WindowTooltipString
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTooltipString>(eRsWindowType.ToolTip_String); }
    }
    public static RsUIWindowTooltipDyeColor     WindowTooltipDyeColor
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTooltipDyeColor>(eRsWindowType.ToolTip_DyeColor); }
    }
    public static RsUIWindowZoneOpenReady       WindowZoneOpenReady
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowZoneOpenReady>(eRsWindowType.ZoneOpen_ready); }
    }
    public static RsUIWindowZoneOpenResult      WindowZoneOpenResult
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowZoneOpenResult>(eRsWindowType.ZoneOpen_result); }
    }
    public static RsUIWindowNPCTalk             WindowPopupNPCTalk
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowNPCTalk>(eRsWindowType.Popup_NPC_Talk); }
    }

    public static RsUIWindowAccountCreate        WindowAccountCreate
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowAccountCreate>(eRsWindowType.Account_Create); }
    }
    public static RsUIWindowAchievement WindowAchievementMain
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowAchievement>(eRsWindowType.Achievement_main); }
    }
    public static RsUIWindowAchieveCompletePopup WindowAchievementResult
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowAchieveCompletePopup>(eRsWindowType.Achievement_result); }
    }

    public static RsUIWindowAchieveObtainPopup WindowAchieveObtainPopup
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowAchieveObtainPopup>(eRsWindowType.Achievement_obtain); }
    }
    

    public static RsUIWindowGameOption WindowGameOption
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowGameOption>(eRsWindowType.Setting_main); }
    }

    public static RsUIWindowMenuGatherTool WindowMenuGatherTool
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowMenuGatherTool>(eRsWindowType.Farming_GatherTool); }
    }

    public static RsUIWindowTutorialComment WindowTutorialComment
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTutorialComment>(eRsWindowType.Popup_NPC_Comment); }
    }
    public static RsUIWindowTutorialReward WindowTutorialReward
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTutorialReward>(eRsWindowType.Tutorial_Result); }
    }


    public static RsUIWindowAmpouleBottomList WindowAmpouleBottomList
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowAmpouleBottomList>(eRsWindowType.Ampoule_Bottom_List); }
    }
    public static RsUIWindowAmpouleInfo WindowAmpouleInfo
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowAmpouleInfo>(eRsWindowType.Ampoule_Info); }
    }

    public static RsUIWindowPerfumeChange WindowPerfumeChange
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPerfumeChange>(eRsWindowType.Perfume_Change); }
    }
    public static RsUIWindowPerfumeRemove WindowPerfumeRemove
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPerfumeRemove>(eRsWindowType.Perfume_Remove); }
    }
    public static RsUIWindowPopupProfileBuffTooltip WindowProfileBuffTooltip
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPopupProfileBuffTooltip>(eRsWindowType.Profile_Tooltip_Buff); }
    }

    public static RsUIWindowPetHouse WindowPetHouse
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPetHouse>(eRsWindowType.Pet_House); }
    }

    public static RsUIWindowPetHouseTooltip WindowPetHouseTooltip
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPetHouseTooltip>(eRsWindowType.Pet_House_Tooltip); }
    }

    public static RsUIWindowPetCare WindowPetCare
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPetCare>(eRsWindowType.Pet_Care); }
    }

    public static RsUIWindowPetPopupInfo WindowPetPopupInfo
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPetPopupInfo>(eRsWindowType.Pet_popup_info); }
    }

    public static RsUIWindowPetEvolutionReady WindowPetEvolutionReady
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPetEvolutionReady>(eRsWindowType.Pet_Evolution_Ready); }
    }

    public static RsUIWindowPetEvolutionResult WindowPetEvolutionResult
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPetEvolutionResult>(eRsWindowType.Pet_Evolution_Result); }
    }


    public static RsUIWindowLoginBonusWeekly WindowLoginBonusWeekly
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowLoginBonusWeekly>(eRsWindowType.LoginBonus_Weekly); }
    }

    public static RsUIWindowLoginBonusMonthly WindowLoginBonusMonthly
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowLoginBonusMonthly>(eRsWindowType.LoginBonus_Monthly); }
    }

    public static RsUIWindowRoomEditDecoPenalty WindowRoomEditDecoPenalty
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowRoomEditDecoPenalty>(eRsWindowType.Room_Edit_Deco_Penalty); }
    }

    public static RsUIWindowGiftShop            WindowGiftShop
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowGiftShop>(eRsWindowType.Shop_Gift); }
    }

    public static RsUIWindowGiftHistory WindowGiftHistory
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowGiftHistory>(eRsWindowType.Setting_gift_list); }
    }

    public static RsUIWindowPopupGiftWrite      WindowPopupGiftWrite
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPopupGiftWrite>(eRsWindowType.Gift_Write); }
    }

    public static RsUIWindowNickNameChange      WindowNickNameChange
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowNickNameChange>(eRsWindowType.Profile_name_edit); }
    }
    public static RsUIWindowChannelInfo         WindowChannelInfo
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowChannelInfo>(eRsWindowType.Channel_Popup_info); }
    }
    public static RsUIWindowChannelChange       WindowChannelChange
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowChannelChange>(eRsWindowType.Channel_Popup_change); }
    }
    public static RsUIWindowSquareChat          WindowSquareChatlist
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowSquareChat>(eRsWindowType.Square_chat_List); }
    }
    public static RsUIWindowSquareChatEmoji     WindowSquareChatEmoji
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowSquareChatEmoji>(eRsWindowType.Square_Chat_Emoji); }
    }

    public static RsUIWindowSquarehudGroupRT    WindowSquarehudGroupRT
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowSquarehudGroupRT>(eRsWindowType.Square_Hud_Group_RT); }
    }

    public static RsUIWindowSquareMenuFocusChar WindowSquareMenuFocusChar
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowSquareMenuFocusChar>(eRsWindowType.Square_Menu_Focus_Char); }
    }
    /// <summary>
    /// Same class as WindowSquareMenuFocusChar, looked up under the separate
    /// Square_Menu_Focus_Char_4B type, so the two properties may return two different instances of
    /// that class.
    /// </summary>
    public static RsUIWindowSquareMenuFocusChar  WindowSquareMenuFocusCharObject
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowSquareMenuFocusChar>(eRsWindowType.Square_Menu_Focus_Char_4B); }
    }

    public static RsUIWindowDailyMission        WindowDailyMissionMain
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowDailyMission>(eRsWindowType.Daily_Mission_Main); }
    }
    public static RsUIWindowDailyMissionResult  WindowDailyMissionResult
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowDailyMissionResult>(eRsWindowType.Daily_Mission_Result); }
    }

    public static RsUIWindowLuckyBox             WindowLuckyBoxMain
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowLuckyBox>(eRsWindowType.LuckyBox_MainList); }
    }

    public static RsUIWindowGuideBookMain WindowGuideBookMain
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowGuideBookMain>(eRsWindowType.Book_Main); }
    }
    public static RsUIWindowGuideBookLockInfo WindowGuideBookLockInfo
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowGuideBookLockInfo>(eRsWindowType.Book_NPC_Lock_Info); }
    }
    public static RsUIWindowGuideBookDetail WindowGuideBookDetail
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowGuideBookDetail>(eRsWindowType.Book_Info); }
    }

    public static RsUIWindowFoodEmptyList WindowFoodEmptyList
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowFoodEmptyList>(eRsWindowType.Food_Empty_List); }
    }
    public static RsUIWindowFoodEatFriendList WindowFoodEatFriendList
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowFoodEatFriendList>(eRsWindowType.Food_Eat_FriendList); }
    }
    public static RsUIWindowFoodPasswordKeypad WindowFoodPasswordKeypad
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowFoodPasswordKeypad>(eRsWindowType.Food_Password_Keypad); }
    }
    public static RsUIWindowFoodPasswordUnlock WindowFoodPasswordUnlock
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowFoodPasswordUnlock>(eRsWindowType.Food_Password_Unlock); }
    }

    public static RsUIWindowRoomMenu WindowRoomMenu
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowRoomMenu>(eRsWindowType.SubRoom_Edit_Menu); }
    }

    public static RsUIWindowRoomList WindowRoomList
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowRoomList>(eRsWindowType.Buy_Room_Main); }
    }

    public static RsUIWindowRoomUpgrade WindowRoomUpgrade
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowRoomUpgrade>(eRsWindowType.SubRoom_Popup_Room_Upgrade); }
    }

    public static RsUIWindowRoomSwap WindowRoomSwap
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowRoomSwap>(eRsWindowType.SubRoom_Result); }
    }

    public static RsUIWindowRoomSwapLoading WindowRoomSwapLoading
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowRoomSwapLoading>(eRsWindowType.SubRoom_Edit_Exchange); }
    }

    public static RsUIWindowRoomNameEdit WindowRoomNameEdit
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowRoomNameEdit>(eRsWindowType.SubRoom_Popup_Room_Name_Edit); }
    }

    public static RsUIWindowLuckyBoxTicket       WindowLuckyboxTicket
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowLuckyBoxTicket>(eRsWindowType.Popup_Luckybox_Purchase); }
    }
    public static RsUIWindowPetReady            WindowPetReady
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPetReady>(eRsWindowType.Pet_Ready); }
    }
    public static RsUIWindowPetTamBg            WindowPetTamBg
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPetTamBg>(eRsWindowType.Pet_TamBG); }
    }
    public static RsUIWindowPetAction           WindowPetAction
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPetAction>(eRsWindowType.Pet_Action); }
    }
    public static RsUIWindowPetCatchFail        WindowPetFail
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPetCatchFail>(eRsWindowType.Pet_Taming_Fail); }
    }
    public static RsUIWindowPetCatchSuccess     WindowPetCatchSuccess
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPetCatchSuccess>(eRsWindowType.Pet_Taming_Success); }
    }
    public static RsUIWindowPetSend             WindowPetSend
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPetSend>(eRsWindowType.Pet_Send); }
    }
    public static RsUIWindowPetProgress         WindowPetProgress
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPetProgress>(eRsWindowType.Pet_Item_Progress); }
    }
    public static RsUIWindowAvatarPreset WindowAvatarPreset
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowAvatarPreset>(eRsWindowType.Avatar_Preset); }
    }
    public static RsUIWindowItemFarmingBottomList WindowItemFarmingBottomList
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowItemFarmingBottomList>(eRsWindowType.Farming_S_Bottom_List); }
    }


    public static RsUIWindowLuckyBoxMPointInfo WindowLuckyBoxMPointInfo
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowLuckyBoxMPointInfo>(eRsWindowType.LuckyBox_MPoint); }
    }

    public static RsUIWindowLuckyBoxMPointChange WindowLuckyBoxMPointChange
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowLuckyBoxMPointChange>(eRsWindowType.LuckyBox_popup_Change); }
    }

    public static RsUIWindowTreasureBox         WindowTreaseurBox
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTreasureBox>(eRsWindowType.Treasurebox); }
    }

    public static RsUIWindowTreasureBoxSelect   WindowTreaseurSelectBox
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTreasureBoxSelect>(eRsWindowType.Treasurebox_Select); }
    }
    public static RsUIWindowTreasureBoxSelectConfirm WindowTreaseurSelectConfirm
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTreasureBoxSelectConfirm>(eRsWindowType.Popup_Treasurebox_Select); }
    }

    public static RsUIWindowDyePreview          WindowDyePreview
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowDyePreview>(eRsWindowType.Dye_Preview); }
    }
    
    public static RsUIWindowMineMultiSlot       WindowMineMultiSlot
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowMineMultiSlot>(eRsWindowType.Mine_MultiSlot); }
    }

    public static RsUIWindowReserveFarmingProgress WindowReserveFarmingProgress
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowReserveFarmingProgress>(eRsWindowType.Mine_Progress); }
    }
    public static RsUIWindowCredits Windowredit
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowCredits>(eRsWindowType.Credit_main); }
    }

    public static RsUIWindowPopupCouponInput     WindowPopupCouponInput
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPopupCouponInput>(eRsWindowType.Popup_coupon_input); }
    }

    public static RsUIWindowAdPromotion WindowPopupAdPromotion
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowAdPromotion>(eRsWindowType.Popup_ad_promotion); }
    }

    ///--------------------------------------------------------------------------------
    /// <summary>
    /// 현재 모드 얻기
    /// </summary>
    ///--------------------------------------------------------------------------------
    public static eRsUIMode Current
    {
        get
        {
            // Checking Count avoids the exception Peek throws on an empty stack, so an empty stack
            // reads as None. After Init the stack is empty, so Current stays None until the first
            // Begin, even though a default mode has been set.
            if (m_ModeStack.Count > 0)
                return m_ModeStack.Peek();
            return eRsUIMode.None;
        }
    }

    ///--------------------------------------------------------------------------------
    /// <summary>
    /// 현재 기본 모드 얻기
    /// </summary>
    ///--------------------------------------------------------------------------------
    public static eRsUIMode Default
    {
        get { return m_DefaultMode; }
    }

    ///--------------------------------------------------------------------------------
    /// <summary>
    /// 모드 배열
    /// </summary>
    ///--------------------------------------------------------------------------------
    public static eRsUIMode[] Array
    {
        // Gives a new array in pop order. For example, with Default pushed and then Shop pushed,
        // the result is {Shop, Default}. Writing into the array does not change the stack.
        get { return m_ModeStack.ToArray(); }
    }

    ///--------------------------------------------------------------------------------
    /// <summary>
    /// 초기화
    /// </summary>
    ///--------------------------------------------------------------------------------
    public static void Init(eRsUIMode defaultMode)
    {
        // The null check skips the call when no handler is attached, because invoking an event
        // with no subscribers would throw.
        if(OnEvent_UIModeInit != null)
        {
            OnEvent_UIModeInit(defaultMode);
        }

        m_DefaultMode = defaultMode;

        // Clears the stack directly, without End or Remove. No SetMode runs, and the per-window
        // flags recorded earlier with SetPrevModeShow are left as they were.
        m_ModeStack.Clear();

        RsUIGlobalWindowMgr global = RsUIGlobalWindowMgr.Get;
        // Hides windows with true, outside any BeginShowHideBatchProcessing pair, while
        // SetModeImmediate hides with false inside a batch. The default mode's windows are not
        // shown here, so a Begin or End is needed before any mode's windows appear.
        global.HideWindows(true);
    }

    ///--------------------------------------------------------------------------------
    /// <summary>
    /// 문자열로 모드 얻기
    /// </summary>
    ///--------------------------------------------------------------------------------
    public static eRsUIMode NameToMode(string keyName)
    {
        eRsUIMode mode = eRsUIMode.None;
        try {
            // Enum.Parse is case-sensitive in this overload. A null, empty or unknown name throws
            // and the catch returns None, which Begin rejects. End acts on None only when the
            // stack is empty, where it shows the default mode. A numeric string such as "3" parses
            // to the value 3 even when no member has that value.
            mode = (eRsUIMode)Enum.Parse(typeof(eRsUIMode), keyName);
        } catch {
            mode = eRsUIMode.None;
        }
        return mode;
    }

    ///--------------------------------------------------------------------------------
    /// <summary>
    /// 해당 모드로 변경가능하지 체크(이미 변경중 혹은 예약된것이 있는지 체크)
    /// </summary>
    ///------------------------------------------------------------------------------
    public static bool IsCanBegin(eRsUIMode mode)
    {
        RsUIGlobalWindowMgr global = RsUIGlobalWindowMgr.Get;

        // Returns the inverse of the manager's limit check. It differs from the check inside Begin
        // only by passing false as the second argument. It does not look at the stack, so it can
        // return true for the mode that is already current, which Begin treats as a no-op.
        if(true == global.IsCheckLimitOption(mode, false))
        {
            RsUIModeData modeData = global.GetModeData(mode);

            return false;
        }

        return true;
    }

    ///--------------------------------------------------------------------------------
    /// <summary>
    /// 해당 모드로 진입
    /// </summary>
    ///--------------------------------------------------------------------------------
    public static bool Begin(string modeName, eOption option = eOption.useWindowTask)
    {
        return Begin(NameToMode(modeName), option);
    }
    public static bool Begin(eRsUIMode mode, eOption option = eOption.useWindowTask)
    {
        // None is never pushed, so the stack never holds None. Current returns None only for an
        // empty stack.
        if (mode == eRsUIMode.None)
            return false;

        // Entering the mode that is already on top returns true with no stack change, no SetMode
        // and no window refresh. Windows changed by hand since then are not reset.
        if (Current == mode)
            return true;
        
        RsUIGlobalWindowMgr global = RsUIGlobalWindowMgr.Get;
        // A mode the manager blocks is refused before any change to the stack, so a false result
        // leaves both the stack and the windows as they were.
        if(true == global.IsCheckLimitOption(mode, true))
        {
            RsUIModeData modeData = global.GetModeData(mode);

            return false;
        }

        // Taken before any change. stacks[0] is the current mode and stacks[1] is the mode under
        // it. The copy stays stable while Remove pops the real stack in the loop below.
        eRsUIMode[] stacks = m_ModeStack.ToArray();

        // Short-circuit evaluation keeps stacks[1] from being read when fewer than two modes are
        // stacked. The else branch handles going back exactly one level. Example: stack Default,
        // Shop, ShopNpc, with ShopNpc on top, and Begin(Shop): stacks is {ShopNpc, Shop, Default},
        // stacks[1] is Shop, so ShopNpc is ended and nothing is pushed.
        if ((false == (m_ModeStack.Count >= 2)) || (false == (stacks[1] == mode)))
        {
            bool customReturn = false;

            // Finds the mode deeper in the stack. Index 0 cannot match, because Current == mode
            // already returned true above.
            for (int i = 0; i < stacks.Length; ++i)
            {
                if (stacks[i] == mode)
                {
                    customReturn = true;
                    break;
                }
            }

            if(true == customReturn)
            {
                // Unwinds from the top down to and including the target. Example: stack Default,
                // A, B, C and Begin(Default) gives stacks {C, B, A, Default}. Remove pops C, B, A
                // and Default in turn; each pops because it is current at that moment. Remove does
                // not call SetMode while entries remain, so the modes in between never show
                // windows. Only the single SetMode after the push decides what is visible.
                for (int i = 0; i < stacks.Length; ++i)
                {
                    Remove(stacks[i], option);

                    if (stacks[i] == mode)
                        break;
                }
            }
        }
        else
        {
            // 현재 모드에서 다른모드를 열고 바로 그모드로 넘어가는데 현재모드를 닫지 않고 넘어가려는 경우
            // 닫아주고 다음으로 트랙잭션으로 넘어가도록 해준다.
            End(stacks[0], option);
            // Returns true without pushing. The target is now Current because End popped the old
            // top. End could have kept a lone default, but this branch needs at least two entries,
            // so the pop always happens.
            return true;
        }

        // Captured after any unwind, so it is the mode the new one sits on. On an empty stack it
        // stays None, and SetModeImmediate then records nothing.
        eRsUIMode prevMode = eRsUIMode.None;
        if (m_ModeStack.Count > 0)
            prevMode = m_ModeStack.Peek();
        
        m_ModeStack.Push(mode);

        // endMode None makes SetModeImmediate show the new mode's default-show windows. prevMode,
        // passed as the save mode, records which of the lower mode's windows were visible, keyed
        // by the new mode, so a later End of the new mode can show them again.
        SetMode(mode, eRsUIMode.None, prevMode, option);
        return true;
    }

    ///--------------------------------------------------------------------------------
    /// <summary>
    /// 해당 모드 리스트로 열기
    /// </summary>
    ///--------------------------------------------------------------------------------
    public static bool BeginList(eOption option, params eRsUIMode[] modes)
    {
        // A null or empty list returns false before any batch is opened, so the manager sees no
        // Begin without a matching End.
        if (modes == null || modes.Length <= 0)
            return false;

        RsUIGlobalWindowMgr global = RsUIGlobalWindowMgr.Get;

        string batchProcessKeyStr = string.Format("RsUIMode.EndList<");
        for (int i = 0; i < modes.Length; ++i)
        {
            // Every mode is checked before any Begin runs. A blocked mode anywhere in the list
            // returns false with the stack and windows unchanged, rather than leaving the list
            // half applied.
            if(true == global.IsCheckLimitOption(modes[i], true))
            {
                RsUIModeData modeData = global.GetModeData(modes[i]);

                return false;
            }

            // Builds the batch key from the mode names given by RsUIUtils. For modes {A, B} the
            // key is "RsUIMode.EndList<" + name(A) + "," + name(B) + ">". EndList builds the same
            // key for the same modes.
            batchProcessKeyStr += RsUIUtils.eRsUIMode_GetName(modes[i]);
            if (i < (modes.Length - 1))
                batchProcessKeyStr += ",";
            else
                batchProcessKeyStr += ">";
        }

        eRsUIMode endMode = eRsUIMode.None;
        // The outer batch is opened before the single Begins, so each Begin's own named batch in
        // SetModeImmediate runs inside it. The same key string closes it at the end.
        global.BeginShowHideBatchProcessing(batchProcessKeyStr);
        for (int i = 0; i < modes.Length; ++i)
        {
            // useModeTask is removed so each switch runs immediately inside the open batch instead
            // of being queued to run after the batch has closed. Begin's result is ignored: a mode
            // it skips because it is already current still becomes endMode.
            Begin(modes[i], option & ~eOption.useModeTask);
            endMode = modes[i];
        }
        // The args name the last listed mode as current and None as ended. The flag is true only
        // when the caller's option has useWindowTask. The method returns true even when a Begin
        // inside the loop returned false.
        global.EndShowHideBatchProcessing(batchProcessKeyStr, new RsUIModeArgs(endMode, eRsUIMode.None), (option & eOption.useWindowTask) != 0 ? true : false);
        return true;
    }

    ///--------------------------------------------------------------------------------
    /// <summary>
    /// 기본 모드 위에 추가로 켜기
    /// </summary>
    ///--------------------------------------------------------------------------------
    public static bool SecondMode(eRsUIMode mode, eOption option = eOption.useWindowTask)
    {
        // Ensures the default mode is entered before the given mode. Example: default Room, empty
        // stack, SecondMode(Shop): Begin(Room) pushes Room, then Begin(Shop) pushes Shop and
        // records Room's visible windows. If Room is already current, the first Begin does
        // nothing. If Room is deeper in the stack, the modes above it are unwound first.
        eRsUIMode[] modes = new eRsUIMode[] { m_DefaultMode, mode };
        return BeginList(option, modes);
    }

    ///--------------------------------------------------------------------------------
    /// <summary>
    /// 현재 모드 끝내기
    /// </summary>
    ///--------------------------------------------------------------------------------
    public static void ForceEnd()
    {
        // Ends whatever is on top, using End's default option useWindowTask. On an empty stack
        // Current is None, so End shows the default mode's windows. A lone default mode stays
        // where it is.
        End(Current);
    }

    ///--------------------------------------------------------------------------------
    /// <summary>
    /// 해당 모드 끝내기
    /// </summary>
    ///--------------------------------------------------------------------------------
    public static void End(string modeName, eOption option = eOption.useWindowTask)
    {
        // An unknown name becomes None through NameToMode, so this overload acts only on an empty
        // stack.
        End(NameToMode(modeName), option);
    }
    public static void End(eRsUIMode mode, eOption option = eOption.useWindowTask)
    {
        eRsUIMode curMode = Current;
        // Only the top mode can be ended. A call for any other mode returns silently, with no
        // window change, and leaves EndMode unchanged.
        if (curMode != mode)
            return;
        
        if (m_ModeStack.Count > 0)
        {
            // 디폴트 모드를 지우려고 하는경우 지우지 않는다.
            if (false == (m_ModeStack.Count == 1 && m_ModeStack.Peek() == m_DefaultMode))
            {
                // After the pop, the new top is shown with endMode set to the ended mode. Its
                // windows come back from the flags recorded when the ended mode was pushed over
                // it, with the sub state CustomSubStateByEndMode.
                m_ModeStack.Pop();
                // When the pop empties the stack, the default mode's windows are drawn instead,
                // but the default is not pushed. Current then reads None until the next Begin.
                if (m_ModeStack.Count > 0)
                    SetMode(m_ModeStack.Peek(), mode, eRsUIMode.None, option);
                else
                    SetMode(m_DefaultMode, mode, eRsUIMode.None, option);
            }
        }
        else
        {
            // Reached only when the stack is empty and mode is None, since Current must equal mode
            // to get here. The default mode is redrawn with its default-show windows, because
            // endMode is None.
            SetMode(m_DefaultMode, eRsUIMode.None, eRsUIMode.None, option);
        }

        EndMode = mode;
    }

    ///--------------------------------------------------------------------------------
    /// <summary>
    /// 해당 모드 닫기 리스트
    /// </summary>
    ///--------------------------------------------------------------------------------
    public static void EndList(eOption option, params eRsUIMode[] modes)
    {
        if (modes == null || modes.Length <= 0)
            return;

        if(RsDebug.IsDraw(eRsDebug.UIWindow))
        {
            string names = string.Empty;

            for(int i = 0; i < modes.Length; ++i)
            {
                if (names.Length > 0)
                    names += ",";

                names += modes[i].ToString();
            }
        }

        RsUIGlobalWindowMgr global = RsUIGlobalWindowMgr.Get;

        // Empties the shared builder before the key is built, so an earlier list's key does not
        // prefix this one.
        msTempBuilder.Remove(0, msTempBuilder.Length);
        msTempBuilder.Append("RsUIMode.EndList<");
        for (int i = 0; i < modes.Length; ++i)
        {
            msTempBuilder.Append(RsUIUtils.eRsUIMode_GetName(modes[i]));
            if (i < (modes.Length - 1))
                msTempBuilder.Append(",");
            else
                msTempBuilder.Append(">");
        }

        eRsUIMode endMode = eRsUIMode.None;
        // The outer batch is opened before the single Ends, as in BeginList. Its key is the
        // builder's text, which is rebuilt as the same string when the batch is closed below.
        global.BeginShowHideBatchProcessing(msTempBuilder.ToString());
        for (int i = 0; i < modes.Length; ++i)
        {
            // End acts only on the current mode, so the list must go from top to bottom. Example:
            // stack Default, A, B. EndList(opt, B, A) ends both. EndList(opt, A, B) skips A,
            // because it is not on top yet, then ends B and leaves A in place.
            End(modes[i], option & ~eOption.useModeTask);
            endMode = modes[i];
        }
        // The args carry the mode that is current after all the Ends and the last listed mode as
        // the ended one, whether or not each End acted. The flag follows useWindowTask in the
        // caller's option.
        global.EndShowHideBatchProcessing(msTempBuilder.ToString(), new RsUIModeArgs(Current, endMode), (option & eOption.useWindowTask) != 0 ? true : false);
    }

    ///--------------------------------------------------------------------------------
    /// <summary>
    /// 해당 모드 제거
    /// </summary>
    ///--------------------------------------------------------------------------------
    private static bool Remove(eRsUIMode mode, eOption option)
    {
        eRsUIMode curMode = Current;
        // Like End, Remove acts only on the top mode. Begin relies on this by removing the stacked
        // modes in top-first order, so each call finds its mode on top.
        if (curMode != mode)
            return false;
        
        if (m_ModeStack.Count > 0)
        {
            // Pops without calling SetMode, so no window is shown or hidden here. Begin runs a
            // single SetMode after it has finished unwinding.
            m_ModeStack.Pop();


            //현재 모드에서 다른 모드를 로딩할 수 있다.
            //그렇기 때문에 Remove된 모드에 설정된 윈도우를 체크해서 이전 모드에서 표시
            //여부를 초기화 해 줘야 표시가 잘나온다.

            RsUIGlobalWindowMgr global = RsUIGlobalWindowMgr.Get;
            RsUIModeData modeData = global.GetModeData(mode);
            
            // Clears the visibility flags on the removed mode's window entries. Otherwise a record
            // left from an earlier push over this mode could bring those windows back when the
            // mode is begun and later returned to.
            if(null != modeData && true == modeData.HaveWindowType)
            {
                for(int i = 0; i < modeData.ShowWindowInfos.Count; ++i)
                {
                    RsUIModeWindowInfo modeWindowInfo = modeData.ShowWindowInfos[i];

                    if(modeWindowInfo.WindowType == eRsWindowType.None)
                        continue;

                    modeWindowInfo.ClearPrevModeShow();
                }
            }
        }
        else
        {
            // Reached only when mode is None and the stack is empty. Begin never calls Remove that
            // way, because it removes only modes it found on the stack.
            SetMode(m_DefaultMode, eRsUIMode.None, eRsUIMode.None, option);
        }
        return true;
    }

    //###################################################
    // 모드로 현재 상태를 바꾸는 시점 처리
    //###################################################
    ///--------------------------------------------------------------------------------
    /// <summary>
    /// 해당 모드로 변경
    /// </summary>
    ///--------------------------------------------------------------------------------
    private static void SetMode(eRsUIMode curMode, eRsUIMode endMode, eRsUIMode saveMode, eOption option)
    {
        // The stack has already changed when this runs, so with useModeTask Current shows the new
        // mode at once while the windows change later, when RsTask runs the queued enumerator.
        if ((option & eOption.useModeTask) != 0)
            RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(_SetMode(curMode, endMode, saveMode, option)));
        else
            SetModeImmediate(curMode, endMode, saveMode, option);
    }
    /// <summary>
    /// Wraps the immediate switch for RsTask: the switch runs on the enumerator's first step, which
    /// then yields once.
    /// </summary>
    private static IEnumerator _SetMode(eRsUIMode curMode, eRsUIMode endMode, eRsUIMode saveMode, eOption option)
    {
        SetModeImmediate(curMode, endMode, saveMode, option);
        yield return null;
    }
    private static void SetModeImmediate(eRsUIMode curMode, eRsUIMode endMode, eRsUIMode saveMode, eOption option)
    {
        RsUIGlobalWindowMgr global = RsUIGlobalWindowMgr.Get;

        // The mode's name is the key for the batch this switch opens and closes below.
        string modeName = RsUIUtils.eRsUIMode_GetName(curMode);

        //-------------------------------------------
        // save mode data
        //-------------------------------------------
        RsUIModeData modeData = null;

        // Runs only when a mode is pushed over an existing one. Begin passes the previous top
        // here, while End and Remove pass None.
        if (saveMode != eRsUIMode.None)
        {
            modeData = global.GetModeData(saveMode);
            
            //저장모드 에 설정된 윈도우 타입 개수만큼 순회
            //현재모드로 변경되고 난 후 이전 모드에 설정된 윈도우를 체크하기때문에
            //Show 유무를 체크해야한다.

            if(null != modeData)
            {
                for(int i = 0; i < modeData.ShowWindowInfos.Count; ++i)
                {
                    RsUIModeWindowInfo modeWindowInfo = modeData.ShowWindowInfos[i];

                    if(modeWindowInfo.WindowType == eRsWindowType.None)
                        continue;

                    // Default-show windows are recorded as shown whether or not they are visible
                    // now. Other windows record the manager's visibility, taking any pending batch
                    // changes into account. Example: Room has Top, which is default-show, a
                    // visible Quest and a hidden Menu. Begin(Shop) records Top and Quest as true
                    // and Menu as false under the key Shop. End(Shop) later shows Top and Quest.
                    if(true == modeWindowInfo.IsDefaultShow)
                    {
                        modeWindowInfo.SetPrevModeShow(curMode, true);
                    }
                    else
                    {
                        // Flags are keyed by curMode, so every mode pushed over the save mode gets
                        // its own record, and returning from different modes can restore different
                        // window sets.
                        modeWindowInfo.SetPrevModeShow(curMode, global.IsShowWindowWithBatchProcessing(modeWindowInfo.WindowType));
                    }
                }
            }
        }
        //-------------------------------------------
        // current mode
        //-------------------------------------------
        modeData = global.GetModeData(curMode);

        // Null mode data means the manager has no settings for this mode. That case falls to the
        // hide-all branch below.
        if (modeData != null)
        {
            //9월 3번째 버젼에서 퀘스트 내용변경
            //중간에 퀘스트 이벤트 종료 시킬경우
            //퀘스트 이벤트 윈도우 -> 퀘스트 메인
            //->Show End -> EventWindow Main -> Show, End -> Event Window Main -> hide -> EventWindow Main -> Show -> RsUIModeArgs에 의한 Show
            //ReqModeAndWindowType에서 공유하기 때문에 종료시에는 작동을 하지 않도록 함.

            List<eRsWindowType> listShowWindowType = new List<eRsWindowType>();
            // Kept parallel to the list of window types: entry i here is the sub state name for
            // window type i, so both arrays passed to ShowWindowsByUIMode have the same length and
            // order.
            List<string> listShowWindowSubStateName = new List<string>();

            if (modeData.HaveWindowType)
            {
                for (int i = 0; i < modeData.ShowWindowInfos.Count; ++i)
                {
                    RsUIModeWindowInfo modeWindowInfo = modeData.ShowWindowInfos[i];

                    if (modeWindowInfo.WindowType == eRsWindowType.None)
                        continue;
                    
                    // When returning from an ended mode, a window is shown only if its record for
                    // that mode says it was visible, and it uses the end-mode sub state. Otherwise
                    // a window is shown only if it is default-show, with its normal sub state.
                    if(endMode != eRsUIMode.None)
                    {
                        if(true == modeWindowInfo.IsPrevModeShow(endMode))
                        {
                            listShowWindowType.Add(modeWindowInfo.WindowType);
                            listShowWindowSubStateName.Add(modeWindowInfo.CustomSubStateByEndMode);
                        }
                    }
                    else
                    {
                        if(true == modeWindowInfo.IsDefaultShow)
                        {
                            listShowWindowType.Add(modeWindowInfo.WindowType);
                            listShowWindowSubStateName.Add(modeWindowInfo.CustomSubState);
                        }
                    }
                }
            }

            // Only windows to show are passed. The batch end gets RsUIModeArgs naming the mode
            // shown and the mode ended, plus true only when useWindowTask is set.
            global.BeginShowHideBatchProcessing(modeName);
            global.ShowWindowsByUIMode(listShowWindowType.ToArray(), listShowWindowSubStateName.ToArray());
            global.EndShowHideBatchProcessing(modeName, new RsUIModeArgs(curMode, endMode), (option & eOption.useWindowTask) != 0 ? true : false);
        }
        else
        {
            //-------------------------------------------
            // set default mode
            //-------------------------------------------
            if (curMode == eRsUIMode.None)
                m_ModeStack.Clear();

            global.BeginShowHideBatchProcessing(modeName);
            // With no mode data, windows are hidden with false inside a batch named after the
            // mode, so the batch end still receives the mode args.
            global.HideWindows(false);
            global.EndShowHideBatchProcessing(modeName, new RsUIModeArgs(curMode, endMode), (option & eOption.useWindowTask) != 0 ? true : false);
        }
    }
}
