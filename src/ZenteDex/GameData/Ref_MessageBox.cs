using ZenteDex;
using UnityEngine;

namespace ZenteDex.GameData
{
	/// <summary>
	/// Message codes are explicit from 7000 to 7243. Entries after that take no number and count up
	/// implicitly from the previous one.
	/// </summary>
	public enum Ref_MessageBox 
	{
        Room_EditMode_Revert = 7000,
        Item_Storage_Failed_Inventory_Is_Full = 7001,
        Item_Sell_Ask = 7002,
        Item_Change_Failed_Inventory_IsFull = 7003,
        TakeWall_Move_Failed = 7004,        /// 벽지 움직이기 실패
        Minigame_Pause_Quit = 7005,         /// 미니게임 정지 popup    
        NotEnough_Energy = 7006,            /// 에너지 부족
        NotEnough_Cash = 7007,              /// 현금 부족
        NotEnough_Gold = 7008,              /// 골드 부족
        NotEnough_Heart = 7009,             /// 하트 부족
        Cash_Pay_Ask = 7010,                /// 현금사용 확인
        Item_Storage_Ask_Buff_Start = 7011, /// 버프아이템 창고 보관 
        Help_Finish = 7012,
        Open_Crafting_Category = 7013,      /// 제작 카테고리 열면서 포커스 이동    
        Open_World_Map = 7014,              /// 월드맵 열면서 포커스 이동     
        Item_Make_Failed_Possession_Limit = 7015,  /// 제작 실패 - 제작물 소유 한도 초과    
        Item_Get_Failed_Locked = 7016,      /// 아이템 획득 실패 - 제작 잠김
        NotEnough_GameMoney = 7017,         /// 통합 부족메시지
        Sell_Room_Sent_Inventory_All = 7018,/// 판매 성공 - 전체 메일함으로 보냄
        Sell_Room_Sent_MessageBox_Part = 7019,/// 판매 선택 실패 - 일부 선택 됨
        Sell_Room_Sent_MessageBox_All = 7020,/// 판매 선택 실패 - 시스템 침대만있음
        Item_Use_Ask = 7021,                /// 아이템 사용 
        Game_Quit_Ask = 7022,               /// 게임종료 확인
        Item_Make_Failed_Locked = 7023,     /// 제작실패 - 제작이 진행 중일 때 제작 시도
        Item_Change_Success = 7024,         /// 아이템 변경 완료
        Item_Change_Storage_Success = 7025, /// 아이템 창고로 보냄
        Item_Change_Sell_Success = 7026,    /// 아이템 정리됨
        Item_No_Skin = 7027,                /// 스킨 없음   
        SkinItem_Change_Failed_Inventory_IsFull = 7028,     /// 스킨아이템 소지 가능 개수 초과
        SkinItem_Change_Failed_BodyType_NG = 7029,          /// 체형 불가(차후 체형에 따른 대응이 필요할 경우)
        Esthetic_Change_Success = 7030,                     /// 변경 완료
        SkinItem_Change_Success = 7031,                     /// id 아이템 변경 완료
        SkinItem_Reset_Success = 7032,                      /// 원래 모습으로 돌아감
        ItemUpgrade_Failed = 7033,                          /// 아이템 업그레이드 실패
        Shop_Set_Timeover = 7034,           /// 상점목록 갱신 실패
        Shop_Buy_Inven_Success = 7035,      /// 상점아이템 구매 성공 후 인벤으로
        Shop_Buy_Edit_Deco_Failed = 7036,   /// 장식포인트 부족
        Shop_Buy_Edit_Limit_Failed = 7037,  /// 배치 수량 제한
        Shop_Buy_Failed = 7038,             /// 구매 실패
        Shop_Cash_Buy_Failed = 7039,        /// 현금 구매 실패
        Shop_Money_Buy_Success = 7040,      /// 상점아이템 구매 성공 인벤으로
        Farming_Ample_Use_Failed = 7041,    /// 파밍용 아이템 사용 불가
        Farming_Edit_Store_Ask = 7042,      /// 파밍기구 창고로
        Farming_Edit_Sell_Ask = 7043,       /// 파밍기구 정리
        Dressroom_Revert = 7044,            /// 드레스룸 변경 되돌리기
        Dressroom_Exit_Confirm = 7045,      /// 드레스룸 종료 확인
        Dressroom_Change_Exit_Confirm = 7046,/// 드레스룸 변경모드 종료 확인
        Craft_Failed_No_Space = 7047,       /// 제작 실패 - 자리 부족(사방에 둘 곳 없음)
        Store_Failed_Add_Space = 7048,      /// 창고 보관 실패 - 인벤토리 칸 부족
        Farming_Failed_No_Space = 7049,     /// 파밍실패 - 특정 기구 앞 자리 부족 (제작에도 쓰미나, 파밍만 우선 대응)
        MailBox_Failed_Possession_Limit = 7050,  /// 메일함 전체수령 실패 - 제작물 소유 한도를 넘으면 제작에 쓰이는 아이템 못 받으니, 결국 전체 수령 실패
        MailBox_Failed_No_Space = 7051,     /// 메일함 전체수령 실패 - 인벤 자리 부족 또는 배치할 곳 없음
        MailBox_ConfirmAll_Failed = 7052,   /// 선택해서 받기 없는데 전체수령 시도할 때 
        MailBox_Get_New = 7053,             /// 새로운 우편 도착
        Store_Failed_SendTo_Mailbox = 7054, /// 일부 아이템 인벤 -> 창고로 실패
        Request_Cancel_Ask = 7055,          /// 부탁 중지 확인    
        Request_GiveUp_Ask = 7056,          /// 부탁 포기 확인    
        Request_Failed_Possession_Limit = 7057,     ///  부탁 실패. 부탁으로 받을  아이템을 소지 할 수 없음. 제한.
        Request_Failed_Already_Done = 7058, /// 부탁 실패. 상대측에서 채우고 넘겨서 받을 아이템이 없음.
        Zone_Open_Failed = 7059,            /// 광장 오픈 실패    
        ItemLink_Cannot_Trade = 7060,
        ItemLink_Cannot_Trade_UniqueItem = 7061,
        ItemLink_Cannot_Trade_Farming_Full = 7062,           /// 파밍시 요요꺼 산다함 - 소몰이 
        Shop_Cannot_Pass = 7063,            /// 상점 지나갈 수 없다    
        ItemUpgrade_Max = 7064,             /// 아이템 업그레이드 최대
        Guestbook_Delete_Ask = 7065,                    /// 방명록 삭제
        Guestbook_Delete_Include_Reply_Ask = 7066,      /// 답글이 있는 방명록 삭제
        Guestbook_Delete_Confirm = 7067,                /// 방명록 삭제 완료
        Guestbook_Report_Ask = 7068,                    /// 방명록 신고
        Guestbook_Hide_Ask = 7069,                      /// 방명록 숨기기
        Guestbook_Hide_Confirm = 7070,                  /// 방명록 숨기기 완료
        Guestbook_Reply_Failed = 7071,                  /// 상대방이 넘으면 달기 불가
        Guestbook_Close_Ask = 7072,                     /// 방명록 비공개
        Guestbook_Notice_Ask = 7073,                    /// 친구만 접속시 방명록 쓰기
        Guestbook_Notice_Change_Ask = 7074,             /// 방명록 보여주기 설정 바꾸기
        Guestbook_Write_Success = 7075,                 /// 방명록 쓰기 성공
        Guestbook_Write_Failed = 7076,                  /// 방명록 빈칸
        Item_Store_Success = 7077,          /// 아이템 보관 성공    
        Timeline_Close_Ask = 7078,                 /// 타임라인 비공개
        Timeline_Write_Success = 7079,             /// 타임라인 쓰기 성공
        Timeline_Write_Failed = 7080,              /// 타임라인 빈칸
        Timeline_Reply_Failed = 7081,              /// 타임라인 상대방이 넘으면 달기 불가
        Timeline_Delete_Ask = 7082,                /// 타임라인 삭제
        Timeline_Delete_Include_Reply_Ask = 7083,  /// 타임라인 답글이 있는 경우 삭제
        Timeline_Delete_Confirm = 7084,            /// 타임라인 삭제 완료
        Timeline_Report_Ask = 7085,                /// 타임라인 신고
        Timeline_Hide_After_Report_Ask = 7086,     /// 타임라인 신고 후 숨기기(판매글)
        Timeline_Hide_Confirm = 7087,              /// 타임라인 숨기기 완료
        Timeline_Hide_Ask = 7088,                  /// 타임라인 숨기기(판매글)
        Timeline_Hide_Today_Ask = 7089,            /// 타임라인 오늘 하루 숨기기
        Timeline_Hide_Today_Confirm = 7090,        /// 타임라인 숨기기 완료
        Item_Upgrade_Deco_Failed = 7091,           /// 아이템 업그레이드 실패 - 장식포인트 부족
        Item_Put_Deco_Failed = 7092,               /// 건물 배치 실패 - 장식 부족
        Market_Buy_Failed_Sold_Out = 7093,         /// 시세 구매 실패 - 이미 등록이 취소됨
        Food_Eat_Failed = 7094,                    /// 하트픽업 실패
        Make_Account_Confirm_Tree = 7095,          /// 가상계좌 확인
        Make_Account_Failed_Nick_Letter = 7096,
        Make_Account_Failed_Nick_Blank = 7097,
        Make_Account_Failed_Nick_Occupied = 7098,
        Make_Account_Failed_Nick_Equal = 7099,
        Make_Account_Failed_Nick_Included = 7100,
        Make_Account_Confirm_Nick = 7101,
        Make_Account_Failed_Error = 7102,
        Dressroom_Exit_Move_To_Dye = 7103,
        Profile_Image_Change = 7104,
        Profile_Image_Delete = 7105,
        Profile_Birthday_Error = 7106,
        Friend_Cannot_Visit = 7107,
        Friend_Unfollow_Ask = 7108,
        Friend_Unfollow_Success = 7109,
        Friend_Cannot_Follow = 7110,
        Friend_Cannot_Follow_Blocked = 7111,
        Friend_Unblock_And_Add_Ask = 7112,
        Friend_Follow_Success = 7113,
        Friend_Unfavorite_Success = 7114,
        Friend_Favorite_Success = 7115,
        Friend_Cannot_Block = 7116,
        Friend_Block_Ask = 7117,
        Friend_Block_Success = 7118,
        Request_Failed_Not_Enough = 7119,
        Move_To_Friend_Request = 7120,
        Move_To_Friend_Market = 7121,
        Guest_User_Level_Max = 7122,
        Guest_User_Cannot_Open = 7123,
        Guest_User_Login_Ask = 7124,
        Login_Agree_Download_Failed = 7125,
        Login_Agree_Not_All_Check = 7126,
        Login_Update_Must = 7127,
        Login_Update_Or_Not = 7128,
        Login_Download_Failed_Retry = 7129,
        Request_Add_Ask = 7130,
        Friend_Invite_Success = 7131,
        Friend_Invite_Failed_Waiting = 7132,
        Friend_Search_Failed_Short = 7133,
        Option_Logout_Ask = 7134,
        Option_Logout_Success = 7135,
        Option_Deactivate_Ask = 7136,
        Option_Deactivate_Success = 7137,
        Block_User_Visit_Failed = 7138,
        Blocked_User_Visit_Failed = 7139,
        Block_User_Profile_Failed = 7140,
        User_Profile_Cannot_Open = 7141,
        Blocked_User_Timeline_Reply_Failed = 7142,
        Blocked_User_Timeline_Reply_Like_Failed = 7143,
        Blocked_User_Guestbook_Reply_Failed = 7144,
        Blocked_User_Market_Failed = 7145,
        Block_User_Unblock_Ask = 7146,
        Block_User_Unblock_Success = 7147,
        Block_User_Unblock_Add_Friend_Failed = 7148,
        Request_Pass_Failed = 7149,
        Dressroom_Exit_Move_To_Dye_Failed = 7150,
        Friend_Invite_Failed_DailyLimit = 7151,
        Item_Sell_Success = 7152,
        Shortcut_Failed_No_Object = 7153,
        Guestbook_Delete_Reply_Ask = 7154,
        Friend_Cannot_Follow_Deactivated = 7155,
        Friend_Invite_Ask = 7156,
        Friend_Invite_Failed = 7157,
        Request_Daily_Reset = 7158,     /// 일일 의뢰를 새로고침 할 수 있습니다.
        Npc_Field_Visit_Ask = 7159,
        MailBox_Failed_Asset_Limit = 7160,
        Shortcut_Failed_No_Btn = 7161,
        Guestbook_Alram_Cannot_Read = 7162, // listitem=728 listitem=729
        Move_To_Friend_Eat = 7163,
        Guestuser_Kakao_Connect_Failed = 7164,     // listitem=734:ko listitem=735:ko
        Guestuser_Kakao_Connect_Success = 7165,     // listitem=54:ko
        Capture_Success = 7166, // listitem=739:ko
        Capture_Failure = 7167, // listitem=740:ko listitem=741:ko
        Profile_Upload_Failure = 7168, // listitem=742:ko
        Network_Unstable_Retry = 7169,  /// 네트워크 불안정. 재시도
        Farming_Failed_No_Dressroom = 7170,
        Friend_Search_Failed_Desc = 7171, // 친구 찾기 실패 - 해당하는 닉네임이 없음
        Timeline_Hide_After_Report = 7172, // 타임라인 숨기기 완료(신고 후 숨기기_신고 메일 여기에 삽입)
        Coupon_Success = 7173, //쿠폰 입력 성공
        Craft_Failed = 7174, //제작 실패. 부품 부족 또는 부품빠짐
        /// <summary>
        /// The value 7175 sits on the following line but still belongs to this entry.
        /// </summary>
        Request_Gamefeed_Faliled       //인게임 피드 게시 실패
 = 7175,
        Market_SellingGold_Receipt = 7176, //실시간 시세 영수증
        Profile_Message_Failure = 7177,  //프로필 인삿말 오류메시지
        Zone_Open_Failed_No_Item = 7178,  // 광장 오픈 실패. 요구 아이템 부족
    Room_Edit_Failed = 7179,    //창고모드 실패
    No_More_Eat_Food = 7180,    //먹을수 있는 하트가 없음
    No_More_Get_Heart = 7181,   /// 획득할수 있는 하트가 없음
    Cannot_Change = 7182,    /// 변경 할 수 없습니다
    Network_Unstable = 7183,    /// 네트워크가 불안정합니다.
    Kakao_Invite_Failed_OS = 7184,    /// 카카오톡 초대 실패 - 초대 가능한 버전이 아님
    Shop_Sale_Rate_Change = 7185,
    Back_To_Login = 7186,
    Login_Conflict = 7187,  // 다른 기기에서 로그인해, 게임을 종료합니다.
    PresentShop_Buy_Failed = 7188,
    PresentShop_Buy_Success = 7189,
    Device_Picture_Auth_Failed = 7190,  //기기 사진 첨부 허락 여부 반려시 
    CBT_Notice = 7191,  /// CBT 단계 안내
    Food_Clear_Ask = 7192,  /// 패스워드 입력 문장 내 다른 하트 모두 제거 확인
    CashPromotion_Close_Ask = 7193, /// 친절존 - 캐쉬구매 확인 팝업
    Npcshop_Refresh_Ask = 7194,
    MailBox_Failed_No_Dressroom = 7195,           /// 메일함 전체수령 실패 - 의상 공간부족
    Cannot_Write_Ngword = 7196,         // 지정된 단어는 방명록에 작성할 수 없습니다.
    Npcshop_Refresh_Failed = 7197,      /// 새로고침 실패
    Dye_Change_Clothes = 7198,          // 염색 분홍색 적용
    Option_IsLowFrame_True = 7199,      // 저사양 모드 켜기
    Option_IsLowFrame_False = 7200,     // 저사양 모드 끄기
    Craft_Autoclosemsg = 7201,          /// 10초후 자동끝 처리 안내
    Item_Put_Deco_Penalty_Failed = 7202,/// 패널티 발동으로 건물 배치 실패 - 다른 건물과 겹침
    Capture_ios_auth_failed = 7203,     /// 사진 찍기 권한 받지 못함(iOS)
    Login_Cut_CS = 7204,                ///CS로 넘어가는 경우
    Login_Conflict_CS = 7205,           ///  접속제한
    LuckyBox_Confirm = 7206,
    LuckyBox_UseTicket = 7207,
    LuckyBox_Error = 7208,
    Room_Edit_Finish_Failed = 7209,
    Option_Deactivate_Failed = 7210,
    Room_Edit_Finish_Failed_Revert = 7211,
    Shop_Stock_Time_Error = 7212,
    LuckyBox_UseFreeType = 7213,
    LuckyBox_EndFreeType = 7214,
    LuckyBox_WaitCoolTime = 7215,
    Kakao_Profile_Badge_Share_Success = 7216,  /// 카카오톡에 메달 공유  
    Kakao_Profile_Levelup_Feed_Share_Success = 7217,  /// 카카오톡 프로필 공유
    Kakao_Profile_Capture_Feed_Share_Success = 7218,  /// 카카오톡 프로필 공유
    Kakao_Profile_Share_Failed = 7219,
    Room_Edit_Revert_Craft = 7220,      // 창고모드 종료 되돌림 확인
    CashPromotion_Finished = 7221,      // 친절존 모든수량 받기 완료
    Room_Edit_Pos_Failed_Farming = 7222,// 창고모드 배치 실패 - 파밍기구
    Room_Edit_Pos_Failed_Crafting = 7223,// 창고모드 배치 실패 - 제작기구
    Room_Edit_Pos_Failed_Deco = 7224,   // 창고모드 배치 실패 - 인테리어
    Option_IsHighFrame_True = 7225,     // 고프레임 모드 켜기
    Option_IsHighFrame_False = 7226,    // 고프레임 모드 끄기
    Item_Use_Failed = 7227,
    Room_Edit_Pos_Failed_Food = 7228,   // 창고모드 배치 실패 - 밥자리
    Craft_Timeover = 7229,  /// 제작끝남    
    Option_IsHighTexture_True = 7230,     // 고화질 텍스쳐 적용
    Option_IsHighTexture_False = 7231,    // 고화질 텍스쳐 해제
    Acc_Equip_Failed_Same_Item = 7232,    /// 동일한 액세서리 2개 장착
    Acc_Equip_Failed_Same_Type = 7233,    /// 다른 슬롯에 동일한  액세서리 장착 불가
    ExchangeItem_Confirm = 7234,
    ExchangeItem_Inventory_Full = 7235,
    CashPromotion_Finished_Count = 7236, // 원기옥 모드 구매 완료 
    Expand_Failed = 7237,
    Friend_Wakeup_Failed = 7238,     //친구 깨우기 실패
    Friend_Wakeup_Failed_Waiting = 7239,     //대기중..
    Friend_Wakeup_Ask = 7240,
    Friend_Wakeup_Success = 7241,    //친구 깨우기 완료
    Friend_Wakeup_Send_Failed = 7242,//깨우기 메일 발송 실패
    CraftingExp_Limit_Alarm = 7243,  //제작 경험치 획득 초과 안내
    /// <summary>
    /// From here on, entries take their numbers implicitly, so Change_Nickname_Failed_Nick_Letter
    /// is 7244. Inserting or removing a line in this block shifts every code after it.
    /// </summary>
    Change_Nickname_Failed_Nick_Letter,
    Change_Nickname_Failed_Nick_Blank,
    Change_Nickname_Failed_Nick_Occupied,
    Change_Nickname_Failed_Nick_Equal,
    Change_Nickname_Failed_Nick_Included,
    Change_Nickname_Confirm,
    Change_Nickname_FinalCheck,
    Change_Nickname_Reboot,
    Change_Nickname_Suggest,
    Option_Google_Logout_Success, //구글 아이디 연결 끊기 성공
    CashPromotion_Buy_Success,          // 이전에 친절존 패키지 구매
    MissionBoard_GetRewFail_TimeOut,    // 미션 보드 공개의뢰 보상 타임오버
    Suqare01_Not_Enough_Level,          // 광장 입장 레벨 부족
    Suqare01_Not_Enough_Objects,        // 추가 오브젝트 필요
    Suqare01_Not_Enter_GuestUser,       // 게스트유저 입장 불가
    Suqare01_Not_Enter_UserFull,        // 최대 오브젝트 개수 초과
    /// 각 NPC 별 방식 상이, ID 가 다르며, 메시지에서 치환 되는 문자열이 다를 수 있음.
    InviteNpcFood_Pass_Confirm,    // '^ID' 를(을) 패스 하시겠습니까?
    InviteNpcFood_Invite_Confirm,  // '^KI' 하시겠습니까?
    InviteNpcFood_Invite_Failed,   // '^NM' 을(를) 부른 지 얼마 되지 않아 다른 곳에 가고 싶지 않아 합니다. '^NM' 을(를) 부르는 것을 포기 한 것! (daytime 제한 시간 체크함. 설정해보려면, 엑셀에서 daytime 0으로 설정할 것)
    Greeting_Close_Ask,            // 인삿말 비공개    
    InviteNpc_Inventory_Full,      // NPC가 짐이 많아! 짐을 3칸이 남도록 정리해줘.
    Square01_SameChannelNum,      // 이 채널에는 자원이 없나 봐. 입장 불가.
    Guestbook_Modify_Fail,
    Guestbook_Modify_Type,
    Kakao_Emoticon_Give_Error,
    QuestSelect_Confirm,    // 선택 완료 시 진행. 선택 스크롤 닫을 때는 진행 없음. 
    ExchangeItem_Failed_NotEnough_Gold,
    Guestbook_Modify_Ask,
    Guestbook_Report_Del_Confirm,
    Guestbook_DeleteAll_Ask,
    Guestbook_DeleteAllFinish,  /// 방명록 전체삭제가 완료되었습니다.
    UseItemUse_Noti,            /// 환경이 변했습니다.
    UseItemChange_Confirm,      /// 다른 아이템을 사용 중인 상태입니다.\n사용하시겠습니까?\n현재 사용하고 있던 아이템은 없어집니다.
    UseItemRemove_Confirm,      /// ox투시 아이템을 취소하시겠습니까?\n투자한 비용은 돌려받을 수 없습니다.
    UseItemTimeOut_Noti,        /// 환경 종료 안내
    EmptyFoodAllClear_OverHeartCnt, /// 패스워드문장 : 보유 하트 갯수 초과
    EmptyFoodAllClear_Pos_Fail,     /// 패스워드문장 : 1차 코드 처리
    EmptyFoodAllClear_InvenFull,    /// 패스워드문장 : 인벤 부족으로 1차 획득 실패
    EmptyFoodAllClear_ToMail,       /// 패스워드문장 : 획득 결과 메일함으로 연결
    FoodPassword_Confirm,                   /// 패스워드문장 : 해결 조건 확인    
    FoodPassword_Clear,                     /// 패스워드문장 : 문제 버리기 확인    
    FoodPassword_Correct,                   /// 패스워드문장 : 정답
    FoodPassword_Wrong,                     /// 패스워드문장 : 오답
    Collection_NPC_DontGet,                    /// 수집요청 변경 불가메세지
    Square01_LuckyBox_Notice2,              /// 쟈단의 상자 - 요구 아이템이 두 종류
    UseItemRemove_Noti,     /// 환경이 전부 사라져버렸다.
    BuyRoom_BuyConfirm,     /// 구매하시겠습니까? //집 구입 확인
    BuyRoom_DontBuyError,         /// 구입이 불가능합니다..
    BuyRoom_NomoreBuyError,        /// 더이상 구입하실 수 없습니다..
    BuyRoom_DontCraftingError,      /// 제작물을 사용중이어서 구입이 불가능합니다.
    BuyRoom_DontEditObjError,       /// 편집모드에서 오브젝트를 건드린 상태여서 구입이 불가능합니다.
    BuyRoom_ApplyConfirm,           /// /// 30000 : 해당 방을 적용하시겠습니까? 30001 : 프리뷰 모드를 종료하시겠습니까?(변경사항이 없을 시)
    BuyRoom_ApplyErrorByFood,       /// 밥 자리 수가 해당 수보다 적어서 조정하기 필요 함.
    BuyRoom_ApplyErrorByCrossFuniture,     /// 가구 배치 방식이 '중첩 금지' 인 가구가 1개 이상 중첩됨 => 조정이 필요함.
    BuyRoom_ApplyErrorByDecoPenalty,       /// 장식 부지를 벗어난 가구의 장식은 주의보, 해결 전까지는 실질 장식도 해당 장식점수로 인정해주고, 깔아진 가구의 status 만 장식 부지 오버로 표시 됨
    BuyRoom_ApplyErrorByPosFail,   /// 기존에 건설한 경우 집 부품의 장식 수치가 적용된 상태이므로, 중심 좌표로부터 어느 정도 떨어진 시설은 장식 부지 밖으로 간주되어, 집을 사용 할 수 없게 됨. 즉, 부품 옮기다가 부품끼리 겹쳐서 집을 못씀.
    Market_UseLimit,   /// 시세에 등록 할 수 없는 아이템입니다.
    Market_SearchValue_Failed,   /// 검색식을 다시 한 번 확인 후 입력 해주세요.
    Market_AlreadySoldout,   /// 이미 기간이 지나 등록 해지된 물건입니다.
    EditeMode_SelecetAll_ASK,
    EditeMode_SelecetAll_OK,
    EditeMode_SelecetAll_Fail,
    BuyRoom_Upgrade_NotEnoughMat,   /// 업그레이드 재료가 부족합니다.
    BuyRoom_ApplyErrorByCraftObj,   /// 방에 놓인 제작기구 수로 인해 장식 검사를 할 수 없습니다. 앉을 수 있는 부품에 배치된 제작 기구가 남지 않도록 조정해주세요.
    Market_GetPrice_Fail,       /// 시세 등록된 품목이 없습니다.
    BuyRoom_ChangeName_Failed_Blank,   /// 이름이 빈칸입니다.
    BuyRoom_ChangeName_Modify_Ask,   /// 이름을 
    BuyRoom_UseItem_Failed,   /// 환경이 변하지 않습니다.
    KakaoSPlusFriends_Confirm,   /// 되시겠습니까?
    KakaoSPlusFriends_Succ,
    KakaoSPlusFriends_Fail,
    KakaoSPlusFriends_Already_Done,
    Room_Edit_SameSkin,   /// 동일한 바닥이 이미 있습니다.
    AvatarInventory_Preset_Change,   /// 프리셋을 교체했습니다.
    AvatarInventory_Expand_Revert,   /// 보관함 확장을 취소합니다.
    AvatarInventory_Undress_Ask,   /// 의상을 완전히 벗겨 버거두시겠습니까?
    AvatarInventory_Undress_Fail,   /// 의상을 벗길 수 없습니다.
    AvatarInventory_Expand_Success,   /// 보관함이 확장되었습니다.
    PetCapture_Fail,   /// 포획에 실패해서.....
    Pet_FreeNameChangeConfirm,   /// 친구의 이름은 언제든지 변경할 수 있어!
    Pet_NameChangeConfirm,   /// 이름은 딱 한 번만 변경할 수 있어!
    Pet_HouseFull_NotMax,   /// (등급별 펫하우스 보관 개수 초과 + 등록된 펫 개수가 최대치가 아님)
    Pet_HouseFull_Max,   /// 최대치로 등록을 마쳤어!
    Pet_Levelup_Max,
    Pet_Mail_Noti,   /// 펫 업데이트 시 메일보내는 메세지
    Pet_NotEnough_EvoLv_Noti,   /// 재료로 등록된 펫이 진화 가능한 상태가 아님.
    Pet_empty,   /// 0 EMPTY
    Timeline_Search_No_ResultBox,   /// 검색어와 일치하는 결과가 없습니다.
    Inventory_Favorite_On,   /// 인벤토리 - 즐겨찾기 표시
    Inventory_Favorite_Off,   /// 인벤토리 - 즐겨찾기 해제
    Crafting_Favorite_On,   /// 제작 리스트 - 즐겨찾기 표시
    Crafting_Favorite_Off,   /// 제작 리스트 - 즐겨찾기 해제
    LuckyBox_MpointUse_PointShortage,   /// 엠포인트 부족.
    AvatarInventory_Undress_Success,   /// 모든 의상을 벗었습니다.
    CustomDying_CanNotApplyTooltip,   /// [#ffd239]한 재료 안에서 같은 색으로 염색하기[-]가 아닌 색의 조합
    Farming_SelectItem_Use_Failed,   /// 파밍에서 선별해서 획득할 수 없음. 파밍 기구 옆에 있는 프리셋에 넣어야 함.
    Make_Account_Failed_Nick_Occupied_Offer,   /// 0, 1=구글계정, 2=페이스북계정
    Pet_House_StoreConfirm,   /// ''당분간 하우스에 있어 줄 거야?''
    Farming_SelectItem_StockOut,   /// 재고 없음.
    Opening_Skip_Confirm,   /// 스킵하시겠습니까?
    SeasonShop_CheckBox_Failed,   /// 메달을 1개 이상 선택해 주세요.
    Box_Select_Fail,   /// 원하시는 아이템을 선택해 주세요
    /// <summary>
    /// Box_Inven_Fail also names an entry in Ref_MailBox. The two enums are separate types, so
    /// their values are unrelated.
    /// </summary>
    Box_Inven_Fail,   /// 인벤토리에 빈 공간이 없습니다
    Pet_House_TogetherConfirm,   /// 이제부터 보디가드와 함께하시겠습니까?
    Use_CustomGameData,   /// 커스텀 게임데이터 사용 알림
    Pet_House_LockOn,   /// 잠금이 설정되었습니다.
    Pet_House_LockOff,   /// 잠금이 해제되었습니다.
    Preview_Dyeing_Fail,   /// 염색에 실패했습니다.
    CraftFailed_MaxCntBuffEnd,   /// 최대제작횟수 초과로 제작 실패
    Dyeing_Part_Fail,   /// 효과가 없는 색입니다.
    Farm_Slot_Open,   /// 프리셋에 파밍 목록 추가함 (말풍선으로)
    Farm_Slot_Drag,   /// 프리셋에 파밍 목록 추가함 (알림메시지)
    Farm_Slot_Open_Failed,   /// 보유중인  아이템에서만 선택해 주세요 (알림메시지)
    Option_Sound_On,   /// 사운드가 on됨
    Option_Sound_Off,   /// 사운드가 off됨
    Option_BGM_On,   /// 음악이 on됨
    Option_BGM_Off,   /// 음악이 off됨
    Option_Push_On,   /// 푸시 알림이 on됨
    Option_Push_Off,   /// 푸시 알림이 off됨
    Option_NightPush_On,   /// 밤 시간 푸시 알림이 on됨
    Option_NightPush_Off,   /// 밤 시간 푸시 알림이 off됨
    Option_Name_On,   /// 주변 유저 닉네임 보이기가 on됨
    Option_Name_Off,   /// 주변 유저 닉네임 보이기가 off됨
    Option_Profile_On,   /// 주변 유저 프로필 보이기가 on됨
    Option_Profile_Off,   /// 주변 유저 프로필 보이기가 off됨
    Option_Indicator_On,   /// 알림 기능이 on됨
    Option_Indicator_Off,   /// 알림 기능이 off됨
    Farm_Slot_Fail,
    Message_Send_Failed,   /// 쪽지 : 전송 실패
    Request_Refusal_Ask,   /// 의뢰 : 거절 확인
    Request_Button_Failed,   /// 의뢰 : 처리 불가 상태에서 버튼 터치 시(현재 진행중, 알림 새로고침)
    Market_Search_Failed,   /// 시세 : 검색 실패
    Market_SellList_Failed,   /// 시세 : 판매 목록 등록 해제 실패
    Market_Full_Failed,   /// 시세 : 최대 등록 개수 초과로 등록 실패
    Pet_House_Move,   /// 펫 하우스 이동 확인
    Pet_House_Failed,   /// 펫 하우스 이용 보류 알림
    Item_Get_Failed_Limit,   /// 아이템 획득 실패 : 소지한도에 걸림.
    Data_different,   // 데이터 다름_캐쉬개수, 데이터다름_하트 패러미터 다르딳
    Call_Starpet_Failure,   /// 슬라임 소환 실패
    Option_Account_Setting_Success,   /// "계정설정이 변경됐습니다.\n친구가 아닌 사람이 하는 말은\n미리 확인해 줄 거니 안심해~"
        /// <summary>
        /// The coupon failure codes continue the implicit numbering. They are not pinned to fixed
        /// values.
        /// </summary>
        Coupon_Failure_Duplicated, // 이미 사용한 쿠폰입니다. listitem=748:ko
        Coupon_Failure_Reuse, // 동일 쿠폰을 사용할 수 없습니다. listitem=749:ko
        Coupon_Failure_Expired, // 기간이 만료되어 사용할 수 없습니다. listitem=750:ko
        Coupon_Failure_Invalid, // 사용할 수 없는 코드입니다. listitem=751:ko
        /// <summary>
        /// Max is set to 7388 explicitly, so it does not follow the implicit count. Check that no
        /// implicit entry reaches 7388, or Max will share a value with that entry.
        /// </summary>
        Max = 7388,
        // 작성 중 닫기 확인 (above Max, so Max stays the no-message value)
        Guestbook_Write_Cancel_AsK = 7389,
        Guestbook_Modify_Cancel_Ask = 7390,
        Close_Confirm_FriendGuestbook = 7391,
        Close_Confirm_FriendGuestbook_Modify = 7392,
    }
}
