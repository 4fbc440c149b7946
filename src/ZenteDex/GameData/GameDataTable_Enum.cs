
namespace ZenteDex.GameData
{
	/// <summary>
	/// Keys for on-screen text, stored as int ids in the data tables. Values are explicit and must
	/// not be renumbered, since data rows refer to these numbers and not to the names. Two ranges
	/// are used: 1000 to 1575 for buttons, titles, descriptions and tutorial lines, and 2000 up for
	/// screen titles and popups added later. Gaps exist (1049, 1144, 1333, 1334, 1477), so code
	/// must not assume every int between the first and Max maps to a named member.
	/// </summary>
	public enum Ref_UIString
	{
		Btn_Item_Use = 1000,/// 버튼_ 아이템_ 사용
		Btn_Item_Place = 1001,/// 버튼_ 아이템_ 설치
		Btn_Item_Sell = 1002,/// 버튼_ 아이템_ 판매
		Btn_Inven_Expand = 1003,/// 버튼_ 인벤토리_ 확장
		State_Locked = 1004,/// 상태_ 아이템잠김
		State_Open_Now = 1005,/// 조건_ 진행확인용
		State_Locked_short = 1006,/// 상태_ 잠김
		Btn_open = 1007,/// 버튼_ 열기
		Btn_Select = 1008,/// 버튼_ 선택
		State_Open_Short = 1009,/// 상태_ 개방됨
		Title_Size = 1010,/// 타이틀_ 크기
		Title_Material = 1011,/// 타이틀_ 필요 재료
		Title_Buff = 1012,/// 타이틀_ 효과
		Title_Buff_info = 1013,/// 설명_ 남은 버프시간
		Title_Craft_Count = 1014,/// 타이틀_ 제작개수
		Title_Count = 1015,/// 타이틀_ 개수
		Btn_Craft_Start = 1016,/// 버튼_ 제작시작
		Tab_All = 1017,/// 탭_ 모두
		Tab_Available = 1018,/// 탭_ 가능
		Title_Collect_Material = 1019,/// 타이틀_ 획득 재화
		Title_Inven_storage = 1020,/// 타이틀_ 보관함
		Btn_Confirm = 1021,/// 버튼_ 확인
		Title_Game_GetItem = 1022,/// 타이틀_ 얻은재료
		Btn_Game_Help = 1023,/// 버튼_ 도움말
		Btn_Start = 1024,/// 버튼_ Start
		Title_Open_Condition = 1025,/// 타이틀_ 개방 조건
		Title_Score = 1026,/// 타이틀_ 점수
		Title_Time_Count = 1027,/// 타이틀_ 초 남음
		Title_BGM = 1028,/// 타이틀_ 배경음 설정
		Title_Sound = 1029,/// 타이틀_ 효과음 설정
		State_ON = 1030,/// 상태_ ON
		State_OFF = 1031,/// 상태_ OFF
		Btn_Back = 1032,/// 버튼_ 돌아가기
		Btn_Continue = 1033,/// 버튼_ 계속하기
		Btn_Restart = 1034,/// 버튼_ 재시도
		Title_Game_Grade = 1035,/// 타이틀_ 등급
		Title_Game_Getscore = 1036,/// 타이틀_ 획득포인트
		Title_Reward = 1037,/// 타이틀_ 보상
		Title_Random_Reward = 1038,/// 타이틀_ 추가 랜덤보상
		Title_Notice = 1039,/// 타이틀_ 알림
		/// <summary>
		/// The three Titler_Reward keys are spelled "Titler" in the name. Lookups by member name
		/// must use this exact spelling.
		/// </summary>
		Titler_Reward_1 = 1040,/// 타이틀_ 재수
		Titler_Reward_2 = 1041,/// 타이틀_ 도전
		Titler_Reward_3 = 1042,/// 타이틀_ 결단
		Title_Ready = 1043,/// 타이틀_ 준비
		Btn_Cancel = 1044,/// 버튼_ 취소
		Btn_Revert = 1045,/// 버튼_ 되돌리기
		Btn_Edit_Finish = 1046,/// 버튼_ 편집끝
		Title_space = 1047,/// 타이틀_ 가구 배치 가능한 구역
		Title_NPC = 1048,/// 타이틀_ NPC
		/// <summary>
		/// 1049 is skipped. A cast of 1049 to this type gives an unnamed value, and any lookup for
		/// it will not find a row.
		/// </summary>
		Title_EXP = 1050,/// 타이틀_ 경험치
		Title_EXP_Full = 1051,/// 타이틀_ 경험치 달성도
		Title_nomal_view = 1052,/// 타이틀_ 일반전경
		Title_carpet_view = 1053,/// 타이틀_ 특별전경
		Title_flat_view = 1054,/// 타이틀_ 바닥뷰
		Title_floor = 1055,/// 타이틀_ 바닥
		Title_wall = 1056,/// 타이틀_ 벽지
		Title_ground = 1057,/// 타이틀_ 지면
		Btn_Item_Keep = 1058,/// 버튼_ 보관하기
		Title_color = 1059,/// 타이틀_ 염색된 색상
		Title_dye_parts_1 = 1060,/// 타이틀_ 염색 부위 상의
		Title_dye_parts_2 = 1061,/// 타이틀_ 염색 부위 하의
		Title_dye_color = 1062,/// 타이틀_ 염색 색상
		Title_color_info = 1063,/// 설명_ 기본 색상 코드
		Btn_Item_Equip = 1064,/// 버튼_ 장착하기
		Btn_Item_Dye = 1065,/// 버튼_ 염색하기
		Btn_Item_Takeoff = 1066,/// 버튼_ 해제하기
		Btn_Item_Get = 1067,/// 버튼_ 가져오기
		Title_Level_short_01 = 1068,/// 타이틀_ 레벨
		Title_Level_full = 1069,/// 타이틀_ 레벨
		Title_Gold_full = 1070,/// 타이틀_ 초코볼
		Title_Heart_full = 1071,/// 타이틀_ 마음 
		Title_Gem_full = 1072,/// 타이틀_ 보석
		Title_Category_All = 1073,/// 타이틀_ 카테고리_ 모두
		Title_Category_Production = 1074,/// 타이틀_ 카테고리_ 생산
		Title_Category_Furniture = 1075,/// 타이틀_ 카테고리_ 가구
		Title_Category_Material = 1076,/// 타이틀_ 카테고리_ 재료
		Title_Category_Consume = 1077,/// 타이틀_ 카테고리_ 소비
		Title_Category_Tree = 1078,/// 타이틀_ 카테고리_ 나무
		Title_Category_Animal = 1079,/// 타이틀_ 카테고리_ 동물
		Title_Category_Set = 1080,/// 타이틀_ 카테고리_ 세트
		Title_Category_Clothes = 1081,/// 타이틀_ 카테고리_ 의상
		Title_Category_Hair = 1082,/// 타이틀_ 카테고리_ 헤어
		Title_Category_Lens = 1083,/// 타이틀_ 카테고리_ 눈
		Btn_Character_Edit = 1084,/// 버튼_ 캐릭터 편집
		Btn_Equipment_Edit = 1085,/// 버튼_ 장비 편집
		Btn_Apply = 1086,/// 버튼_ 적용
		Dsc_NoBuff = 1087,/// 설명_ 효과 없음
		Dsc_Chr_Edit = 1088,/// 설명_ 캐릭터 편집
		Dsc_Select_dye_Target = 1089,/// 설명_ 교체할 염료 선택
		Dsc_dye_Random = 1090,/// 설명_ 염색 미리보기결과
		Dsc_dye_progress = 1091,/// 설명_ 염색 확정
		Btn_Receive_all = 1092,/// 버튼_ 모두 수령하기
		Btn_Edit_skin = 1093,/// 버튼_ 피부편집
		Title_Set_price = 1094,/// 타이틀_ 세트 가격
		Btn_Buy_set = 1095,/// 버튼_ 세트 모두 사기
		Btn_Buy_apiece = 1096,/// 버튼_ 개별구매
		Btn_Buy = 1097,/// 버튼_ 구매하기
		Dsc_zoom = 1098,/// 설명_ 확대해서 볼 수 있어요
		Title_Requst_Progress = 1099,/// 타이틀_ 요청 진행도
		Dsc_Select_Request_item = 1100,/// 설명_ 요청 아이템 선택
		Title_Quantity = 1101,/// 타이틀_ 요청 개수
		Title_Price = 1102,/// 타이틀_ 공개 가격
		Title_Unit = 1103,/// 타이틀_ 단위
		Title_Request_reward = 1104,/// 타이틀_ 요청 보상
		Title_Commission = 1105,/// 타이틀_ 수수료
		Dsc_Rquest_cancel_cost = 1106,/// 설명_ 포기시 비용
		Title_Cost = 1107,/// 타이틀_ 비용
		Btn_Rquest_confirm = 1108,/// 버튼_ 완료하기
		Btn_Giveup = 1109,/// 버튼_ 포기하기
		Btn_Accept = 1110,/// 버튼_ 수락하기
		Btn_Share = 1111,/// 버튼_ 공유하기
		Title_Request_commission = 1112,/// 타이틀_ 개인 수수료
		Btn_Skip = 1113,/// 버튼_ 건너뛰기
		Btn_Replay = 1114,/// 버튼_ 다시보기
		Title_Complete_reward = 1115,/// 타이틀_ 완료 보상
		Btn_Receive_reward = 1116,/// 버튼_ 보상받기
		Title_Quest_success = 1117,/// 타이틀_ 퀘스트 진행 성공
		Title_Dye_success = 1118,/// 타이틀_ 성공 염색
		Title_Craft_success = 1119,/// 타이틀_ 성공 제작
		Title_Reward_item = 1120,/// 타이틀_ 획득 아이템
		Title_Inven_storage_short = 1121,/// 타이틀_ 보관
		Title_SALE = 1122,/// 타이틀_ 할인
		Title_Object_upgrade = 1123,/// 타이틀_ 가구 개량
		Title_Upgrade_cost = 1124,/// 타이틀_ 필요 비용
		Btn_Upgrade = 1125,/// 버튼_ 개량하기
		Title_Upgrade_success = 1126,/// 타이틀_ 결과_ 가구 개량
		Title_Open_item = 1127,/// 타이틀_ 오픈
		Title_New = 1128,/// 타이틀_ 신상
		Title_Buy_Long = 1129,/// 타이틀_ 구입하기
		Dsc_NoNew_message = 1130,/// 설명_ 새로운 우편 없음
		Dsc_Postbox_Space_warning = 1131,/// 설명_ 안내_ 우편함 공간 부족
		Title_Quantity_status = 1132,/// 타이틀_ 현재 보유수량
		Btn_open_Long = 1133,/// 버튼_ 보관함 개방하기
		Btn_toggle_heart = 1134,/// 버튼_ 오늘의 마음 토글
		Btn_toggle_social = 1135,/// 버튼_ 지인 거래소 보기 토글
		Btn_toggle_search = 1136,/// 버튼_ 검색창 토글
		Btn_follow = 1137,/// 버튼_ 팔로우
		Btn_Followed = 1138,/// 버튼_ 맞팔로우
		Btn_Invite = 1139,/// 버튼_ 초대하기
		Dsc_friend_search = 1140,/// 설명_ 닉네임으로 검색
		Btn_unfollow = 1141,/// 버튼_ 언팔로우
		Btn_search = 1142,/// 버튼_ 검색
		Dsc_friend_none_message = 1143,/// 설명_ 친구가 없어요.
		/// <summary>
		/// 1144 is skipped, so Dsc_friend_none_message and Dsc_friend_recommend are not adjacent
		/// numbers.
		/// </summary>
		Dsc_friend_recommend = 1145,/// 설명_ 추천 친구
		Btn_friend_add = 1146,/// 버튼_ 친구추가
		Title_Quantity_unit_01 = 1147,/// 타이틀_  개
		Title_Price_SELL = 1148,/// 타이틀_ 판매가격
		Dsc_Item_Sell_Progress = 1149,/// 설명_ 판매 확정
		Btn_Favorit = 1150,/// 버튼_ 사장님 픽
		Title_my_visitors = 1151,/// 타이틀_ 최근 방문한 친구들
		Btn_home = 1152,/// 버튼_ 내 방으로
		Btn_max = 1153,/// 버튼_ 최대
		Dsc_friend_none = 1154,/// 설명_ 친구가 없어요
		Title_age = 1155,/// 타이틀_ 마녀 나이
		Title_Follower = 1156,/// 타이틀_ 맞친구
		Title_following = 1157,/// 타이틀_ 팔로잉
		Title_visitor = 1158,/// 타이틀_ 방문자
		Btn_friend_delete = 1159,/// 버튼_ 친구끊기
		Btn_block = 1160,/// 버튼_ 차단
		Btn_unblock = 1161,/// 버튼_ 차단해제
		Btn_visiter = 1162,/// 버튼_ 방문하기
		Btn_camera = 1163,/// 버튼_ 카메라
		Btn_album = 1164,/// 버튼_ 앨범
		Btn_my_profile_photo = 1165,/// 버튼_ 내 프로필 사진
		Btn_photo_change = 1166,/// 버튼_ 프로필 사진 변경
		Btn_photo_delete = 1167,/// 버튼_ 사진 삭제
		Title_gender = 1168,/// 타이틀_ 마녀 성별
		Title_birth = 1169,/// 타이틀_ 마녀 생일
		Btn_none = 1170,/// 버튼_ 없음
		Dsc_today_message = 1171,/// 설명_ 오늘의 마음 메시지
		Btn_register = 1172,/// 버튼_ 등록
		Dsc_search = 1173,/// 설명_ 키워드 검색
		Title_food_empty_bonus = 1174,/// 타이틀_ 밥 비우기 보너스
		Title_food_friend_list = 1175,/// 타이틀_ 밥주는 목록
		Btn_food_empty = 1176,/// 버튼_ 밥비우기
		Btn_food_remove = 1177,/// 버튼_ 알밥삭제
		Btn_food_gamefeed = 1178,/// 버튼_ 밥 원터치로 비우기
		Btn_write_reply = 1179,/// 버튼_ 댓글 쓰기
		Btn_toggle_sympathy = 1180,/// 버튼_ 공감 토글
		Btn_cancel_sympathy = 1181,/// 버튼_ 공감취소
		Btn_reply = 1182,/// 버튼_ 댓글
		Btn_sympathy = 1183,/// 버튼_ 공감
		Btn_all_post = 1184,/// 버튼_ 모든 타임라인
		Btn_my_post = 1185,/// 버튼_ 내타임라인
		Btn_more = 1186,/// 버튼_ 더보기
		Btn_more_reply = 1187,/// 버튼_ 댓글 더보기
		Dsc_write_reply = 1188,/// 설명_ 댓글 입력하기
		Btn_send = 1189,/// 버튼_ 전송
		Btn_follower_only = 1190,/// 버튼_ 인기글 숨김
		Dsc_post_search = 1191,/// 설명_ 검색어를 입력하면 해시태그만 검색돼요.
		Dsc_search_none = 1192,/// 설명_ 검색결과가 없어요.
		Btn_post_share = 1193,/// 버튼_ 공유하기
		Btn_report = 1194,/// 버튼_ 신고
		Btn_hide = 1195,/// 버튼_ 숨기기
		Btn_delete = 1196,/// 버튼_ 삭제
		Dsc_avatar_none = 1197,/// 설명_ 작성한 아바타가 없어요
		Dsc_post_none = 1198,/// 설명_ 작성한 타임라인이 없어요
		Btn_release = 1199,/// 버튼_ 숨김해제
		Title_PushAlarm = 1200,/// 타이틀_ 푸쉬알림
		Title_PushAlarm_Night = 1201,/// 타이틀_ 야간 푸쉬 알림
		Title_achievement_title = 1202,/// 타이틀_ 대표타이틀
		Title_User_UID = 1203,/// 타이틀_ 유저 번호
		Title_Version_Current = 1204,/// 타이틀_ 현재 버전
		Title_Version_Latest = 1205,/// 타이틀_ 최신 버전
		Btn_BlockList_manage = 1206,/// 버튼_ 차단 목록 관리
		Btn_notice = 1207,/// 버튼_ 공지사항
		Btn_coupon = 1208,/// 버튼_ 코드입력
		Btn_CallCenter = 1209,/// 버튼_ 고객센터
		Btn_logout = 1210,/// 버튼_ 로그아웃
		Btn_Account_Revoke = 1211,/// 버튼_ 계정 탈퇴
		Dsc_BlockList_Empty = 1212,/// 설명_ 차단된 친구가 없어요
		Title_Achievement_Progress = 1213,/// 타이틀_ 진행중
		Title_Achievement_Complete = 1214,/// 타이틀_ 완료
		Dsc_Achievement_CompEmpty = 1215,/// 설명_ 완료한 업적이 없어요
		Btn_Item_unuse = 1216,/// 버튼_ 사용해제
		Title_Achievement_Obtain = 1217,/// 타이틀_ 획득
		Title_Achievement_Success = 1218,/// 타이틀_ 업적 달성
		Title_Activity = 1219,/// 타이틀_ 활동 현황
		Dsc_ActivityList_none = 1220,/// 설명_ 활동이 없어요
		Dsc_Guestbook_none = 1221,/// 설명_ 방명록이 없어요
		Btn_Secret_select = 1222,/// 버튼_ 선택하지 않고 비밀로
		Btn_Notice_select = 1223,/// 버튼_ 선택하기 앞으로도 볼게요
		Btn_Random_Select = 1224,/// 버튼_ 랜덤 선택
		Btn_Next = 1225,/// 버튼_ 다음으로
		Btn_Prev = 1226,/// 버튼_ 이전으로
		Btn_ChrCreate_Confirm = 1227,/// 버튼_ 이렇게 모습으로 할게요
		Dsc_Select_apearance = 1228,/// 설명_ 외모 선택
		Dsc_Select_StarTree = 1229,/// 설명_ 나의 별나무 선택
		Dsc_Input_MyName = 1230,/// 설명_ 내 이름 입력하기
		Dsc_ChrName_Rule = 1231,/// 설명_ 이름 규칙
		Title_Item_Shortcut = 1232,/// 타이틀_ 이동 단축 버튼
		Btn_Shortcut_toInven = 1233,/// 버튼_ 단축 대화_ 가구를 만나러가요
		Btn_Shortcut_Farm = 1234,/// 버튼_단축 대화_ 식물과 농작물을 만나러가요
		Btn_Shortcut_Craft = 1235,/// 버튼_ 단축 대화_ 제작대를 만나러가요
		Btn_Shortcut_Shop = 1236,/// 버튼_ 단축 대화_ 초코볼로 살수 있는 재화를
		Btn_Shortcut_ShopNPC = 1237,/// 버튼_ 단축 대화_ 초코볼 상인 보러가요
		Btn_Shortcut_Market = 1238,/// 버튼_ 단축 대화_ 재화거래소도 볼래요?
		Btn_Shortcut_Request = 1239,/// 버튼_ 단축 대화_ 요청 의뢰서를 작성해 재료를 획득해요
		Btn_Shortcut_Friends = 1240,/// 버튼_ 단축 대화_ 지인 거래소 둘러봐요
		Dsc_Congrat_Levelup = 1241,/// 설명_ 레벨업 축하
		Dsc_Available_use = 1242,/// 설명_ 사용 가능한 기능
		Title_Levelup_Reward = 1243,/// 타이틀_ 레벨보상
		Title_Achievement_Hidden = 1244,/// 타이틀_ 비밀
		Btn_Info = 1245,/// 버튼_ 오브젝트 정보보기
		Btn_Screenshot = 1246,/// 버튼_ 스크린샷 저장하기
		Btn_Screenshot_Panorama = 1247,/// 버튼_ 파노라마 버튼
		Btn_Screenshot_UI_Off = 1248,/// 버튼_ 화면 UI끄기
		Btn_Screenshot_UI_ON = 1249,/// 버튼_ 화면 UI켜기
		Btn_Timeline_Share = 1250,/// 버튼_ 타임라인 공유하기
		Title_Price_SELL_Total = 1251,/// 타이틀_ 판매 도달 가능액
		Btn_Register_cancel = 1252,/// 버튼_ 등록 취소
		Dsc_Market_cancel_cost = 1253,/// 설명_ 취소시 비용
		Btn_Dressroom_Share = 1254,/// 버튼_ 드레스룸 공유하기
		Btn_Shortcut_toField = 1255,/// 버튼_ 단축 대화_ 나의 마법의 숲으로 돌아가요
		Btn_Shortcut_toDressroom = 1256,/// 버튼_ 단축 대화_ 드레스룸으로 돌아가요
		Title_my_friend = 1257,/// 타이틀_ 내 맞친구
		Title_Event = 1258,/// 타이틀_ 초대 이벤트
		Dsc_LoginBonus_Postbox = 1259,/// 설명_ 우편으로 보냄
		Title_Invite_Event = 1260,/// 타이틀_ 초대 이벤트
		Title_HeadCount_Unit = 1261,/// 타이틀_ 명
		Btn_Close = 1262,/// 버튼_ 닫기
		Dsc_Inven_Empty = 1263,/// 설명 : 보유 가구가 없어요.
		Dsc_Market_Notice = 1264,/// 주의 1 : “재화는 초코볼 상인이 구입해요!\n구입목록에서 초코볼로 교환할 수 있어요.” 
		Btn_Market_AddItem = 1265,/// 버튼 : 재화 추가하기 
		Btn_Market_Tab_Buy = 1266,/// “재화 구매” 필터 선택시 버튼. 
		Btn_Market_Tab_Sell = 1267,/// “재화 판매” 필터 선택시 버튼
		Dsc_Market_AddItem = 1268,/// 재화 추가 팝업 : 설명 
		Dsc_Market_AddItem_Notice = 1269,/// 재화 추가 팝업 : 주의2
		Btn_Market_AddItem_Confirm = 1270,/// 버튼 : 확인
		/// <summary>
		/// The tutorial keys from here on have no description. Their text comes only from the data
		/// rows with the same numbers.
		/// </summary>
		Tutorial_Request_Main_01 = 1271,
		Tutorial_Request_Main_02 = 1272,
		Tutorial_Request_Ready_01 = 1273,
		Tutorial_Request_Ready_02 = 1274,
		Tutorial_Market_Sell_01 = 1275,
		Tutorial_Market_Sell_02 = 1276,
		Tutorial_Market_Buy_01 = 1277,
		Tutorial_Market_Buy_02 = 1278,
		Tutorial_Market_Ready_01 = 1279,
		Tutorial_Market_Ready_02 = 1280,
		Tutorial_Market_Info_01 = 1281,
		Tutorial_Market_Info_02 = 1282,
		Tutorial_Achievement_01 = 1283,
		Tutorial_Achievement_02 = 1284,
		Tutorial_Title_01 = 1285,
		Tutorial_Title_02 = 1286,
		Tutorial_Shop_NPC_01 = 1287,
		Tutorial_Timeline_main_01 = 1288,
		Tutorial_Timeline_main_02 = 1289,
		Tutorial_Timeline_main_03 = 1290,
		Tutorial_Timeline_write_01 = 1291,
		Tutorial_Timeline_write_02 = 1292,
		Tutorial_Guestbook_main_01 = 1293,
		Tutorial_Guestbook_main_02 = 1294,
		Tutorial_Guestbook_write_01 = 1295,
		Tutorial_Guestbook_write_02 = 1296,
		Tutorial_Guestbook_write_03 = 1297,
		Tutorial_Friend_main_01 = 1298,
		Tutorial_Friend_main_02 = 1299,
		Tutorial_Friend_main_03 = 1300,
		Tutorial_Friend_add_01 = 1301,
		Tutorial_Friend_add_02 = 1302,
		Tutorial_Friend_add_03 = 1303,
		Tutorial_Friend_add_04 = 1304,
		Tutorial_Profile_main_01 = 1305,
		Tutorial_Profile_main_02 = 1306,
		Tutorial_Profile_main_03 = 1307,
		Tutorial_Profile_main_04 = 1308,
		Tutorial_Profile_Friend_01 = 1309,
		Tutorial_Profile_Friend_02 = 1310,
		Tutorial_Profile_Friend_03 = 1311,
		Tutorial_Friend_hud_01 = 1312,
		Tutorial_Friend_hud_02 = 1313,
		Tutorial_Friend_hud_03 = 1314,
		Tutorial_Friend_hud_04 = 1315,
		Title_Tutorial_Complete = 1316,/// 튜토리얼 완료 타이틀
		Dsc_InviteFriendReward_Postbox = 1317,/// 초대이벤트 우편으로 보냄
		Dsc_friend_empty = 1318,/// 최근 방문 친구가 없을때
		Dsc_friend_sns_empty = 1319,/// SNS 추천 친구가 없을때
		Title_Deco_Tooltip = 1320,/// 장식 특별 Tooltip title
		Dsc_Deco_Tooltip_01 = 1321,/// 장식 특별 Tooltip 설명01
		Dsc_Deco_Tooltip_02 = 1322,/// 장식 특별 Tooltip 설명02
		Title_UserName_Show = 1323,/// 공개범위 설정 노출 되는 이름
		Btn_Delivery = 1324,/// 택배주문 버튼
		Btn_Prepare = 1325,/// 준비중 버튼
		Title_LoginBonus_reward = 1326,/// 타이틀_ 출석 보상 조각
		Dsc_Select_Craft = 1327,/// 설명_ 만든 제품을 선택하세요
		Deco_Tooltip_Lucky = 1328,/// 럭키 툴팁
		Deco_Tooltip_Bonus = 1329,/// 보너스 툴팁
		Dsc_Deco_Tooltip_03 = 1330,/// 보너스_ 설명3
		Btn_Creators = 1331,/// 버튼_ 제작진 보러가기
		Tutorial_Shop_NPC = 1332,
		/// <summary>
		/// 1333 and 1334 are skipped.
		/// </summary>
		Title_Guestbook_Reply = 1335,/// 타이틀_ 방명록답장
		Btn_Rquest_Cancel = 1336,/// 버튼_ 위탁 취소
		Title_Tutorial_Inventory = 1337,
		Title_Tutorial_Dressroom_01 = 1338,
		Title_Tutorial_Dressroom_02 = 1339,
		Btn_Survey = 1340,/// 버튼_ 설문 조사하기
		Title_Today = 1341,/// 타이틀_ 오늘
		Dsc_Timeline_share_title = 1342,/// 설명_ 타임라인 공유하기
		Dsc_Timeline_share_none = 1343,/// 설명_ 타임라인 공유하기-NONE
		Btn_Rotation = 1344,/// 설명_ 회전하기 버튼
		Dsc_Account_ChrCustom = 1345,/// 설명_ 계정 외형설정
		Dsc_Account_TreeSelect = 1346,/// 설명_ 계정 별나무설정
		Tutorial_Dye_01 = 1347,
		Tutorial_Dye_02 = 1348,
		Tutorial_Dye_03 = 1349,
		Tutorial_Dye_04 = 1350,
		Tutorial_Dye_05 = 1351,
		Tutorial_Dye_06 = 1352,
		Tutorial_Dye_07 = 1353,
		Tutorial_Friend_hud_05 = 1354,
		Tutorial_Friend_hud_06 = 1355,
		Timeline_capture_none = 1356,/// 캡쳐사진이 없음.
		Dsc_Inven_Tooltip = 1357,/// 인벤토리 툴팁
		Dsc_Shortage_01 = 1358,/// 재화 부족 메세지
		Title_viewmode_alarm = 1359,/// 잠긴 전경에 대한 메시지
		Dsc_normal_view = 1360,/// 일반 전경설명
		Dsc_carpet_view = 1361,/// 특별 전경 설명
		Dsc_flat_view = 1362,/// 바닥뷰 설명
		Btn_Inven_Expand_Short = 1363,
		Dsc_edit_view = 1364,/// 설명_ 마법의 숲 편집 중에 전경을 바꾸는 경우
		Dsc_skin_edit_view = 1365,/// 설명_ 복장실 편집 중에 전경을 바꾸는 경우
		Dsc_Farming_DragGuide = 1366,/// 농장으로 드래그 안내 문구
		Dsc_Dye_Select = 1367,/// 염료를 귀속할 부위 선택
		Dsc_Dye_Equip = 1368,/// 장비 선택
		Dsc_Dye_Lock = 1369,/// 잠금
		Title_Deco_Require = 1370,/// 장식 특별 Tooltip 타이틀
		Title_LowFrame = 1371,/// 현재 프레임 낮음 타이틀
		Title_mode_alarm = 1372,/// 잠긴 편집 모드에 대한 메시지
		/// <summary>
		/// The '#' in this text is a placeholder, swapped for a row or column word at display time.
		/// Text for this key must keep it.
		/// </summary>
		Title_Expand_Complete = 1373,/// 인벤토리와 같이 # 에 의해서 행/열 바꿔야 되는 타이틀
		Dsc_Expand_Space = 1374,/// 저장 공간 확장 메시지
		Dsc_Dye_Available = 1375,/// 염료 제한수량 초과
		Dsc_Request_unable = 1376,/// 의뢰서 선택 불가
		Dsc_NPC_Shop_Stock = 1377,/// 재고수량 초과
		Title_Craft_List_Back = 1378,/// 제작대 뒤로가기
		Dsc_Deco_Tooltip_04 = 1379,/// 행운의 럭키박스 타이틀
		Deco_Tooltip_Penalty = 1380,/// 차감 보너스 툴팁 타이틀
		Title_Market_SearchResultList = 1381,
		Title_Craft_ShortcutList = 1382,
		Dsc_Terms_Service = 1383,/// 설명_ 이용동의
		Btn_Terms_Service = 1384,/// 버튼_ 이용동의
		Title_Category_Acc = 1385,
		Dsc_Screen_TouchGuide = 1386,/// 설명_ 화면 터치 유도
		Dsc_SetItem_Loading = 1387,/// 설명_ 설정 로딩화면
		Title_Value_Left = 1388,
		Btn_Luckybox_Rate = 1389,/// 버튼_ 확률표 보기
		Title_Price_Free = 1390,/// 타이틀_ 무료
		Btn_Luckybox_Spin_01 = 1391,/// 버튼_ 1번 뽑기
		Btn_Luckybox_Spin_10 = 1392,/// 버튼_ 10번 뽑기
		Dsc_Luckybox_RandomRule = 1393,/// 설명_ 상품 무작위 지급
		Dsc_Luckybox_Fix_Value = 1394,/// 설명_ 고정 보상지급
		Dsc_Luckybox_Cooltime = 1395,/// 설명_ 무료뽑기 대기시간
		Dsc_Luckybox_Reset_time = 1396,/// 설명_ 상품 변경 대기시간
		Title_Luckybox_Result = 1397,/// 타이틀_ 획득한 상품 정보
		Dsc_Luckybox_Result = 1398,/// 설명_ 획득한 상품 정보
		Dsc_Luckybox_Soldout = 1399,/// 설명_ 매진
		Title_Luckybox_Capsule_Count = 1400,/// 타이틀_ 캡슐 개수
		Dsc_Luckybox_Limited_Until = 1401,/// 설명_ 한정판매 기간
		Title_Gift_Accept = 1402,/// 타이틀_ 선물 수락 여부
		Btn_Gift_Accept = 1403,/// 버튼_ 수락하기
		Btn_Gift_Follower_Accept = 1404,/// 버튼_ 친구 맺고 바로 받기 
		Btn_Gift_Block = 1405,/// 버튼_ 키워드 선물 수신 차단 관리
		Dsc_Gift_none_message = 1406,/// 설명_ 받은 선물이 없어요
		Dsc_Gift_none_message_IOS = 1407,/// 설명_ 받은 선물이 없어요 : iOS
		Btn_Gift_Shop = 1408,/// 버튼_ 선물샵 보러가기 
		Btn_Gift_Send = 1409,/// 버튼_ 마녀한테 선물하러 갈래요
		Dsc_Gift_Send_Message = 1410,/// 설명_ 친구 맺고 바로 받을 수 있어요.
		Title_EventSale_Purchase_Count = 1411,/// 타이틀_ 구입 수량 제한
		Dsc_EventSale_Empty = 1412,/// 설명_ 현재 구매가능한 판매중 상품이 없어요
		Dsc_Ampule_Tooltip_Guide = 1413,/// 설명_ 앰플 사용 튜토리얼
		Dsc_Inven_Free = 1414,/// 설명_ 인벤 잠금해제 누적개수
		Dsc_Dressroom_Free = 1415,/// 설명_ 드레스룸 잠금해제 누적개수
		Title_Edit_Inven_Space = 1416,/// 타이틀_ 저장 공간
		Btn_Toggle_SpaceFree_Info = 1417,/// 타이틀_ 더보기/감추기 버튼
		Btn_Skip_Long = 1418,/// 버튼_ 장황한 건너 뛰기 버튼 
		Title_Option_Sound = 1419,/// 타이틀_ 옵션 소리
		Title_Option_Pushalarm = 1420,/// 타이틀_ 옵션 푸쉬알림
		Title_Option_Performance = 1421,/// 타이틀_ 옵션 성능
		Title_Option_Etc = 1422,/// 타이틀_ 옵션 기타
		Title_High_Definition = 1423,/// 타이틀_ 고해상도
		Title_RareItem = 1424,/// 타이틀_ 희귀템
		Title_Questtype_Main = 1425,/// 타이틀_ 퀘스트 메인
		Title_SetShop_Reward = 1426,/// 타이틀_ 마녀템 세트상점 할인 보상
		Dsc_SetShop_Reward = 1427,/// 설명_ 마녀템 세트상점 할인 보상 설명
		Title_SetItem_List = 1428,/// 타이틀_ 구입한 마녀템 리스트
		Btn_Wakeup = 1429,
		Dsc_Input_NewName = 1430,/// 타이틀_ 설명_ 새로운 이름 입력
		Btn_Name_Change = 1431,/// 타이틀_ 이름 변경 버튼
		Title_Todo_List_Complete = 1432,/// 타이틀_ 오늘할일 완료!
		Title_Todo_List_Reward = 1433,/// 타이틀_ 오늘 해야 할 일 목록 보상
		Title_Todo_List_Reward_01 = 1434,/// 타이틀_ 목록1 보상
		Dsc_NewName = 1435,/// 설명_ 새 이름
		Title_Channel = 1436,/// 타이틀_ 채널
		Title_Channel_Info = 1437,/// 타이틀_ 활성 채널수/전체 수용 채널수
		Title_Square_Friends = 1438,/// 타이틀_ 지인 리스트
		Dsc_Channel_Change = 1439,/// 설명_ 사람 수가 많아 채널 이동이 원할하지 않아요. 이동하자마자 다시 채널을 옮기면 신고 대상이 될 수 있습니다.
		Dsc_Square_Chat_Guide = 1440,/// 설명_ 월드 톡 사용 제한 시간 기능 튜토리얼
		Dsc_Channel_Title = 1441,/// 설명_ 채널 명
		Title_Channel_Change = 1442,/// 타이틀_ 채널 변경
		Title_Monthly_Reward = 1443,/// 타이틀_ 월말보상
		Title_Month = 1444,/// 타이틀_ 월말보상 지급월
		Dsc_ExchangeMachine_Select = 1445,
		Title_ExchangeMachine_Result = 1446,
		Dsc_ExchangeMachine_Item = 1447,/// 설명_ 갯수 정보
		Dsc_ExchangeMachine_none_message = 1448,/// 설명_ 조각 정보가 없을 때 들어가는 설명
		Btn_Change = 1449,/// 버튼_ 교환하기 버튼
		Title_Book_NpcBook = 1450,/// 분류 타이틀_ NPC 도감
		Title_Book_ColloctionBook = 1451,/// 분류 타이틀_ 모음 도감
		Dsc_Book_ColloctionBook = 1452,/// 타이틀_ 모음 도감 세트 아이템 정보 
		Title_Book_NPC_Lock = 1453,/// 설명_ NPC도감 잠금 
		Dsc_ExchangeMachine_Select_01 = 1454,/// 설명_ 교환할 NPC를 선택해주세요
		Btn_edit = 1455,/// 버튼_ 편집
		Title_Greeting_Heart = 1456,/// 타이틀_ 마음형 인사
		Title_Greeting_Eat = 1457,/// 타이틀_ 식사형 인사
		Title_Food_NPC = 1458,/// 타이틀_ NPC 보유 개수
		Dsc_Greeting_none_message = 1459,/// 설명_ 마음 개수 정보가 없을 때 들어가는 설명
		Title_Book_Reward_Collection = 1460,/// 타이틀_ 도감 보상 _ 수집
		Title_Book_Reward_Like = 1461,/// 타이틀_ 도감 보상 _ 호감도
		Title_Book_Collection = 1462,/// 타이틀_ 수집
		Title_Perfume_Change = 1463,/// 타이틀_ 향수 바꾸기
		Title_Perfume_Change_Notice = 1464,/// 타이틀_ 향수 바꾸기 알림
		Btn_Remove = 1465,
		Dsc_Perfume_End = 1466,/// 설명_ 향수를 바꾸려면 사라져 보이는 중이어야 해요.
		Btn_Food_Empty_All = 1467,/// 버튼_ 모두수락하기
		Btn_food_friend_list = 1468,/// 버튼_ 선물받는 목록
		Btn_food_empty_01 = 1469,/// 버튼_ 선물함에서 받기
		Title_Profile_Image = 1470,/// 타이틀_ 이미지 수정
		Dsc_Food_Empty_Message = 1471,/// 설명_ 선물 내 받은 친구가 없음
		Dsc_Market_LastSellPrice = 1472,/// 설명_ 최저판매가격 비슷/낮은거래소
		Dsc_Market_UseLimit = 1473,/// 설명_ 오늘 구매 제한 수량 보기
		Market_UseLimitCnt = 1474,/// 설명_ 오늘 구매 제한 수량
		Btn_Password = 1475,/// 비밀번호 표시,숨김 버튼
		Dsc_Food_Password = 1476,/// 설명_ 선물 비우기 비밀번호 입력
		/// <summary>
		/// 1477 is skipped.
		/// </summary>
		Dsc_Food_Unlock = 1478,/// 설명_ 선물 잠금해제 비밀번호 확인
		Btn_Food_Lock_01 = 1479,/// 버튼_ 다시 잠그기
		Btn_Food_Unlock = 1480,/// 버튼_ 모두 잠금해제
		Btn_ViewField_All = 1481,/// 버튼_ 전체
		Btn_ViewField_Close = 1482,/// 버튼_ 없음
		Btn_ViewField = 1483,/// 버튼_ 친구 방 보기
		Btn_MyRoom = 1484,/// 버튼_ 내방보기
		Btn_Room_Apply_02 = 1485,/// 버튼_ 모두 공개하기
		Title_Room_Setting = 1486,/// 타이틀_ 세팅 
		Btn_Room_Edit = 1487,/// 버튼_ 공개 허용 친구 방 설정
		Btn_Room_Apply_01 = 1488,/// 버튼_ 적용하기
		Dsc_Room_none = 1489,/// 설명_ 작성한 타임라인이 없어요
		Title_Room_Name = 1490,/// 타이틀_ 방 이름
		Dsc_Room_New_Name = 1491,/// 설명_ 방 이름을 입력해주세요.
		Title_Room_Upgrade = 1492,/// 타이틀_ 방 확장 조건
		Dsc_Room_Max_Deco = 1493,
		Dsc_Room_Main_Deco = 1494,/// 설명_ 메인 가구 선택 안내
		Btn_Room_Lock = 1495,/// 버튼_ 방 잠그기
		Dsc_Quantity_Select = 1496,/// 설명_ 수량 선택
		Dsc_Market_price = 1497,/// 설명_ 마오 장가시세 정보
		Dsc_Collection_Count = 1498,
		Btn_RoomEdit_Food = 1499,/// 버튼_ 주인장 선물함
		Btn_RoomEdit_Deco = 1500,/// 버튼_ 방 열었을 때 노출 정보
		Btn_RoomEdit_Size = 1501,/// 버튼_ 방 세팅 정보
		Btn_RoomEdit_Indoor = 1502,/// 버튼_ 가구 배치 가능 공간(실내)
		Btn_RoomEdit_Outdoor = 1503,/// 버튼_ 가구 배치 가능 공간(실외)
		Btn_RoomEdit_wall = 1504,/// 버튼_ 가구 배치 가능 공간(벽)
		Dsc_BuyRoom = 1505,/// 설명_ 방 구입 필요 안내
		Dsc_SubRoom_Exchange = 1506,/// 설명_ 보조방 교체
		Dsc_Room_Apply = 1507,/// 설명_ 방 설정 적용 문구
		Btn_Room_Location = 1508,
		Btn_Kakao_PlusFriends = 1509,/// 버튼_ 카카오톡 친구
		Dsc_Luckybox_Ticket_Notice = 1510,/// 설명_ 이용권 사용시 유의사항
		Title_Quantity_Ticket = 1511,/// 타이틀_ 이용권 수량
		Title_PetTaming_Fail = 1512,///  펫 길들이기 실패 타이틀
		Dsc_PetTaming_Fail = 1513,/// 펫 길들이기 실패 설명
		Title_Evolution_success = 1514,/// 타이틀_ 진화에 성공했어요.
		Btn_Pet_Taming = 1515,/// 버튼_ 길들이기
		Btn_Pet = 1516,/// 버튼_ 펫 편집
		Title_Pet_Food_List = 1517,/// 타이틀_ 펫 밥그릇 목록(내가 밥준 반가운 애들)
		Dsc_Pet_Evolution = 1518,/// 설명_ 진화를 위한 수집 현황
		Title_Evolution_Material = 1519,/// 타이틀_ 진화 재료
		Btn_Evolution = 1520,/// 버튼_ 진화하기
		Title_Together_Pet = 1521,/// 타이틀_ 펫하우스 데려간 펫 개수.
		Dsc_Pet_None_Message = 1522,/// 설명_ 펫이 없을 때 메시지
		Btn_Together = 1523,/// 버튼_ 넓히기 -> 펫 데려갈래요
		Dsc_Pet_House_Expand = 1524,/// 설명_ 펫에게 선물 줄 때 펫료를 누구로부터 얻었는지 여부
		Title_Pet_Like = 1525,/// 타이틀_ 펫 애착 게이지
		Title_Pet_Buff = 1526,/// 타이틀_ 펫 버프 조건
		Title_Pet_Taming = 1527,/// 타이틀_ 길들이기에 필요한 필수조건
		Dsc_Pet_Food_DragGuide = 1528,
		Dsc_Pet_Send = 1529,/// 설명_ 펫에게 펫료 보내기
		Dsc_Item_Postbox = 1530,/// 설명_ 갯수 정보
		Title_Taming_Success = 1531,/// 타이틀_ 길들이기 성공
		Dsc_Pet_Food_None = 1532,/// 설명_ 펫료 정보가 없을 때 들어가는 설명
		Dsc_Together_Pet_Free = 1533,/// 설명_ 펫 데려가기 비용 무료인 경우
		Btn_Info_01 = 1534,/// 버튼_ 닫기
		Title_Category_Dye = 1535,/// 타이틀_ 염료 아이템으로 씀
		Title_Category_Perfumeampoule = 1536,/// 타이틀_ 작동용 앰플 개수
		Btn_Pet_Send = 1537,/// 버튼_ 펫에게 펫료 주기
		Btn_Ready = 1538,/// 버튼_ 준비
		Btn_All_Takeoff = 1539,/// 버튼_ 전체 해제
		Btn_Avatar_Preset = 1540,///  착용마녀템 세트 버튼 노출
		Dsc_Use_Lock = 1541,/// 오픈 전용 SY 상품이나 이벤트 기간이 종료된 상품
		Dsc_Apply_Lock = 1542,/// 다른탭에서 착용중인 경우(이 탭에서 착용변경이 불가한 경우)
		Dsc_Dye_Filter = 1543,/// 상점이나 캡슐에서 염색이 불가능한 상품(사용불가 상품으로
		Btn_In_Use = 1544,/// 버튼_ 사용 중
		Dsc_Pet_Send_01 = 1545,/// 설명_ 펫에게 펫료 주기(펫 이름 포함)
		Dsc_Avatar_Preset = 1546,/// 설명_ 착용마녀템에 대한 안내사항
		Dsc_Luckybox_ItemChange = 1547,/// 설명_ 상품 전환 시 대기시간
		Title_Quantity_Mpoint = 1548,/// 타이틀_ 보유 엠포인트
		Btn_MPoint_Use = 1549,/// 버튼_ M포인트 사용
		Dsc_Mpoint_Item_Select = 1550,/// 설명_ 아이템 교환하기
		Btn_Item_Change = 1551,/// 버튼_ 바꾸기
		Dsc_Mpoint_Item_Change = 1552,/// 설명_ 교환할 아이템을 선택해주세요
		Title_MPoint_Use = 1553,/// 타이틀_ M포인트 사용하기
		Title_GetItem = 1554,/// 타이틀_ 획득
		Btn_Inven_Search_on = 1555,/// 버튼_ 검색창열기
		Btn_Inven_Search_off = 1556,/// 버튼_ 검색창닫기
		Title_Category_SeasonShop = 1557,/// 타이틀_ 시즌뽑기 
		Btn_List_All_Select = 1558,/// 버튼_ 리스트 모두 선택
		Title_Select_Item_Price_01 = 1559,/// 타이틀_ 상자까지 가격
		Title_Select_Item_Price_02 = 1560,/// 타이틀_ 남은 수량
		Dsc_Pet_LV_Evolution = 1561,/// 설명_ 펫_레벨 top진화
		Dsc_Treasurebox_select = 1562,/// 설명_ 보물상자_조건을 일치시키기
		Dsc_Treasurebox_blind = 1563,/// 설명_ 보물상자_보물을 획득하세요
		Title_Select_Item_possible = 1564,/// 타이틀_ 보물상자_
		Btn_Treasurebox_open = 1565,/// 버튼_ 보물상자_바수기
		Btn_Preview_dye = 1566,/// 버튼_ 염색 미리보기
		Title_Indicator = 1567,/// 타이틀_ 인디케이터
		Btn_Request_Rejection = 1568,
		Dsc_Request_HotTime = 1569,/// 설명_ 핫타임
		Btn_Rejection = 1570,/// 버튼_ 위탁 반환
		Btn_Goods_confirm = 1571,/// 버튼_ 상품 확인
		Btn_Goods_registration = 1572,/// 버튼_ 상품 등록
		Dsc_PetBuff_Crafting = 1573,/// 설명_ 펫능력 점수 변동
		Title_SetShop_HairAcc = 1574,/// 타이틀_ 마녀템 세트상점 리뉴얼_ 구입한 상품
		Title_SetShop_HairAcc_Dye = 1575,/// 타이틀_ 마녀템 세트상점
		/// <summary>
		/// Screen and popup titles start at 2000, leaving a gap after 1575. New keys in the first
		/// group must stay below 2000 or they will clash with this range.
		/// </summary>
		Title_Craft = 2000,/// Craft UI 타이틀
		Title_Inventory = 2001,/// 인벤토리 UI 타이틀
		Title_Pause = 2002,/// 일시정지창 UI 타이틀
		Title_Game_Result = 2003,/// GameResult UI 타이틀
		Title_Room_Edit = 2004,/// 상점세부설정
		Title_Worldmap = 2005,/// 월드맵
		Title_Room_trans = 2006,/// 장소 이동 연출
		Title_User_Profile = 2007,/// UserProfile UI 타이틀
		Title_Quest = 2008,/// Quest UI 타이틀
		Title_Chat = 2009,/// Chat UI 타이틀
		Title_Friends_list = 2010,/// my friend UI 타이틀
		Title_Dressroom = 2011,/// Dressroom UI 타이틀
		Title_Setting = 2012,/// Setting UI 타이틀
		Title_Menu = 2013,/// Menu UI 타이틀
		Title_Guestbook_Other = 2014,/// Guestbook(other) UI 타이틀
		Title_Guestbook_Me = 2015,/// Guestbook(me) UI 타이틀
		Title_Timeline = 2016,/// Timeline UI 타이틀
		Title_Timeline_Search = 2017,/// 타임라인 검색
		Title_Shop_main = 2018,/// Shop UI 타이틀(기본)
		Title_Shop_npc = 2019,/// Shop UI 타이틀(상인NPC)
		Title_Shop_cash = 2020,/// Shop UI 타이틀(초코볼로 살수 있는 재화)
		Title_Achievement = 2021,/// Achievement UI 타이틀
		Title_Postbox = 2022,/// Postbox UI 타이틀
		Title_Request_board = 2023,/// Request_board UI 타이틀
		Btn_Request_add = 2024,/// 버튼_ 의뢰서 추가
		Title_Dye = 2025,/// 타이틀_ 염색
		Title_Dressroom_Expand = 2026,/// 타이틀_ 드레스룸 저장공간 
		Title_Inventory_Expand = 2027,/// 타이틀_ 인벤토리 저장공간
		Title_Zone_Open = 2028,/// 지역 열기(타이틀)
		Title_Timeline_Write = 2029,
		Title_Friends_add = 2030,/// 친구 추가 팝업
		Title_Market_Expand = 2031,/// 재화거래소 슬롯확장 팝업
		Title_Guestbook = 2032,/// Guestbook UI 타이틀
		Title_Profile_Edit = 2033,/// 내 프로필 편집
		Title_Today_Message = 2034,/// 오늘의 마음 메시지
		Title_Search = 2035,/// 검색 타이틀
		Title_Block_list = 2036,/// 차단 카테고리 타이틀
		Dsc_Timeline_Gamefeed_Avartar = 2037,/// 아바타 사진으로 보내시겠어요?
		Dsc_Timeline_Gamefeed_Capture = 2038,/// 스크린샷 사진으로 보내시겠어요?
		Title_LoginBonus = 2039,/// 출석 보상 타이틀
		Title_Market = 2040,/// 재화에 대한 거래소
		Title_Market_AddItem = 2041,/// 재화 추가 팝업 : 타이틀
		Title_Social = 2042,/// 타이틀_ 친구실
		Title_Community = 2043,/// 타이틀_ 커뮤니티
		Dsc_Object_upgrade_Notice = 2044,/// 설명_ 가구 개량에 대한 주의사항 공지
		Title_Luckybox = 2045,/// Luckybox UI 타이틀
		Title_Gift_List = 2046,/// 타이틀_ 내가 받은 선물 목록
		Title_Gift_Shop = 2047,/// 타이틀_ 선물 상점
		Tittle_Shop_EventSale = 2048,/// 타이틀_ 한정 판매
		Title_Popup_EditName = 2049,/// 깜짝 도우미 이름 바꾸기 팝업창
		Title_Todo_List = 2050,/// Todolist UI 타이틀
		Title_ExchangMachine = 2051,
		Title_Book = 2052,
		Title_Greeting = 2053,
		Title_BuyRoom = 2054,
		Title_Pet_House = 2055,/// 타이틀_ 펫하우스(펫을 데려갔던 곳이에요)
		Title_Avatar_Preset = 2056,/// 타이틀_ 착용마녀템(사용하는 마녀템을 세트로 저장해서 만들래요)
		Title_Collection_special = 2057,/// 특별한 컬렉션 타이틀
		Title_Book_Mission = 2058,/// 도감 미션 타이틀
		Title_Mission_Event = 2059,/// 미션 이벤트 타이틀
		Btn_Account_Setting = 2060,/// 버튼_ 설정 버튼
		Title_Square = 2061,/// 타이틀_ 광장
		Dsc_Friends_Tooltip = 2062,/// 타이틀_ 맞친구 만들기 툴팁
		Title_Book_Search = 2063,
		InputBox_Search_Item = 2064,/// InputBox_ 아이템을 입력하세요
		Dsc_Luckybox_Purchase_01 = 2065,/// 주의_ 1회 구입
		Dsc_Luckybox_Purchase_10 = 2066,/// 주의_ 10회 구입
		Dsc_Luckybox_Available = 2067,/// 설명_ 사용 가능한 시간 표시
		Dsc_ExchangeMachine_Irreversible = 2068,/// 설명_ 교환하기
		Title_Pet_Guide = 2069,/// 타이틀_ 펫 가이드
		Dsc_Pet_Guide_Npc_Talk = 2070,/// 설명_ 펫 가이드 
		Btn_Storage = 2071,/// 버튼_ 보관소
		Dsc_Timeline_share_title_0 = 2072,/// 설명_ 타임라인 공유하기 모닥불 
		Dsc_Timeline_share_title_2 = 2073,/// 설명_ 타임라인 공유하기 
		Dsc_Timeline_share_info = 2074,/// 설명_ NPC 이미지 위치 조정
		Title_Pet_Progress = 2075,/// 타이틀_ 펫_지인 도우미
		Time_Expired = 2076,// "만료"
		Title_Coupon_Input = 2077,
		Dsc_Coupon_Input = 2078,
		Dsc_Coupon_Rule = 2079,
		Dsc_Pet_Tooltip = 2080,
		Btn_No_Longer_Show_Today = 2081,// 오늘 그만 보기 버튼
		Dsc_Craft_Tooltip_Exp = 2082,// 제작경험치
		/// <summary>
		/// Max is one past the last value, 2082 + 1, and works as an end marker rather than a real
		/// string key. Because of the gaps, Max - 1000 is larger than the number of named keys, and
		/// arrays sized from it will have empty slots.
		/// </summary>
		Max = 2083,// Max
	};
	
	/// <summary>
	/// Targets for shortcut buttons that jump to another screen. NONE = 0 means no link, so a
	/// default-initialised field gives no jump. Values run 0 to 17 with no gaps, which lets Max =
	/// 18 size an array indexed by value.
	/// </summary>
	public enum Ref_UiLinkType
	{
		NONE = 0,
		MAILBOX = 1,
		REQUESTBOARD = 2,
		WARDROBE = 3,
		MARKET = 4,
		NPCSHOP = 5,
		INVENTORY = 6,
		FRIEND = 7,
		PROFILE = 8,
		TIMELINE = 9,
		ROOMEDIT = 10,
		ZONEOPEN = 11,
		SCREENSHOT = 12,
		CASHSHOP = 13,
		SHOP = 14,
		FRIENDSADD = 15,
		LUCKYBOX = 16,
		BOOK = 17,
		Max = 18,// Max
	};
	
	/// <summary>
	/// Emotion ids start at 1, so 0 is not a named member and a default value is unnamed. NOTHING
	/// sits at 100, apart from the 1 to 8 run, so Max = 101 is not a count. Code that loops up to
	/// Max visits 92 unnamed values between 9 and 99.
	/// </summary>
	public enum Ref_UserEmotion
	{
		HAPPY = 1,
		ANGRY = 2,
		SAD = 3,
		SHY = 4,
		SHOCK = 5,
		THINK = 6,
		HI = 7,
		EXCITING = 8,
		NOTHING = 100,
		Max = 101,// Max
	};
	
	/// <summary>
	/// Gender ids start at 1, so 0 means unset. NONE = 3 is a real choice, hiding the gender, and
	/// is not the same as unset.
	/// </summary>
	public enum Ref_UserGender
	{
		FEMALE = 1, // 여자
		MALE = 2, // 남자
		NONE = 3, // 공개안함
		Max = 4,// Max
	};
	
	/// <summary>
	/// Sets how a number from the data is turned into display text.
	/// </summary>
	public enum Ref_ValueFormatType
	{
		NONE = 0,
		TIME = 1,
		PERCENT = 2,
		COUNT = 3,
		ITEMNAME = 4,
		/// <summary>
		/// TIME100 holds seconds times 100. For example, a stored 350 means 3.5 seconds, and must
		/// be divided by 100 before it is shown as a TIME value.
		/// </summary>
		TIME100 = 5, // sec * 100
		Max = 6,// Max
	};
	
	/// <summary>
	/// Icon ids for map zones, named by number only. The values run 1 to 24 with no gaps, so 0 is
	/// unnamed and Max = 25 is one past the last icon.
	/// </summary>
	public enum Ref_ZoneIconType
	{
		ZONEICON01 = 1,
		ZONEICON02 = 2,
		ZONEICON03 = 3,
		ZONEICON04 = 4,
		ZONEICON05 = 5,
		ZONEICON06 = 6,
		ZONEICON07 = 7,
		ZONEICON08 = 8,
		ZONEICON09 = 9,
		ZONEICON10 = 10,
		ZONEICON11 = 11,
		ZONEICON12 = 12,
		ZONEICON13 = 13,
		ZONEICON14 = 14,
		ZONEICON15 = 15,
		ZONEICON16 = 16,
		ZONEICON17 = 17,
		ZONEICON18 = 18,
		ZONEICON19 = 19,
		ZONEICON20 = 20,
		ZONEICON21 = 21,
		ZONEICON22 = 22,
		ZONEICON23 = 23,
		ZONEICON24 = 24,
		Max = 25,// Max
	};
}
