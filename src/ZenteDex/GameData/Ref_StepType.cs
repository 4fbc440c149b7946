using ZenteDex;
using UnityEngine;

namespace ZenteDex.GameData
{
	/// <summary>
	/// Step kinds start at 0 and are numbered in order, so HAVE_ITEM is 5 and LEVELUP is 12. The
	/// data tables store these numbers, so entries must not be inserted or reordered. Add new kinds
	/// only just before Max.
	/// </summary>
	public enum Ref_StepType 
	{
		MOVE_ITEM = 0,					/// 이동
		STORE_ITEM,						/// 창고로
		PUT_ITEM,						/// 세팅
		GET_ITEM_FROM_FARMING,	/// 파밍으로 획득
		GET_ITEM_FROM_CRAFTING,	/// 제작으로 획득
		HAVE_ITEM,						/// 아이템 갯수로 확인
		SELL_ITEM,						/// 아이템 판매(제거)
		USE_ITEM,						/// 개인용 아이템 사용 데이터가 생길 때 활용
		WARE_ITEM,						/// 창고에서 아이템 가져오기
		BUY_ITEM,						/// 아이템 구매
		BUY_CURRENCY_ITEM,			/// 재화 아이템 구매
		BUY_NPC_ITEM,					/// NPC 구매
		LEVELUP,						/// 레벨업	
		DECOPOINT,						/// 이벤트 보상 설비 보유 도전 과제 목표=장식포인트 달성(구조물 1개당 중첩 불가, 한집은 최대 1개, 파밍 조건은 30대로, 설비는 제각작각
		UPGRADE_ITEM,					/// 설비 업그레이드
		EXPAND_ZONE,					/// 광장 확장
		EXPAND_INVENTORY,				/// 인벤토리 확장
		EXPAND_DRESSROOM,				/// 드레스룸 확장
		CHANGE_CHAR,					/// 캐릭터 변경(캐릭터는 하나만 가능함)
		/// <summary>
		/// Several kinds carry the same description. REQUEST_FINISH here is separate from
		/// QUEST_FINISH further down, and USE_LUKCYBOX is separate from USE_LUKCYBOX_COUNT. Each
		/// has its own value, so pick the exact one the data uses.
		/// </summary>
		REQUEST_FINISH,					/// 퀘스트 완료
		REQUEST_FINISH_NPC,				/// 광장에서 완료
		REQUEST_FINISH_FRIEND,			/// 친구 집 방문하여 완료
		REQUEST_ASK,					/// 퀘스트 수령
		REQUEST_ASK_ITEM,				/// 퀘스트 수령 - 아이템
		MARKET_BUY,						/// 구매 완료
		MARKET_BUY_ITEM,				/// 특정 아이템 구매 완료
		MARKET_SELL,					/// 판매 등록
		MARKET_SELL_ITEM,				/// 특정 아이템 판매 등록
		NPC_VISIT,						/// NPC 초대 완료시
		FINISH_QUEST,					/// 메인 퀘스트 완료
		SHOW_CUTSCENE,					/// 인상 깊은 장면 보기
		OPEN_LINK,						/// 링크 열기
		ADD_FRIEND,						/// 친구 추가한 수
		VISIT_FRIEND,					/// 특정 친구 방문
		GET_HEART,						/// 하트 픽업
		GET_ITEM_FROM_LIST,				/// 목록에서 아이템 선택
		GET_ITEM_FROM_FRIEND,			/// 친구로 부터 아이템 획득
        WRITE_TIMELINE,					/// 타임라인 작성		
        CHANGE_PHOTO,					/// 거주지 사진 변경
        CHANGE_GREETING,				/// 인삿말 변경
        START_FARMING,					/// 파밍 시작
        WRITE_GUESTBOOK,				/// 방명록 작성
        FARMINGTYPE_COUNT,				/// 파밍 종류 획득 카운팅
        GET_RAREITEM_FROM_FARMING,		/// 파밍으로 특정 아이템 획득
        CRAFTINGTYPE_COUNT,				/// 제작 종류 획득 카운팅
        CRAFTING_COUNT,					/// 제작을 통해 특정 아이템 획득
        UPGRADE_COUNT,					/// 장비 업그레이드 레벨 카운팅
        REQUEST_ASK_FINISH,				/// 퀘스트 요구사항 완료 시점
        MARKET_SELL_FINISH,				/// 시세 판매 완료
        GOLD_SAVE,						/// 골드 보유
        FRIEND_COUNT,					/// 친구 수
        FOLLOWER_COUNT,					/// 팔로워 수
        GFPOINT,						/// 친밀도
        QUEST_FINISH,					/// 퀘스트 완료
        ACHIEVE_FINISH,					/// 업적 완료
        EAT_FOOD,						/// 하트 먹기
        /// <summary>
        /// Clean_FOOD uses mixed case unlike its neighbours. Lookups by name must match it exactly
        /// as written.
        /// </summary>
        Clean_FOOD,						/// 광장 하트 먹기
        WRITE_TIMELINE_GAMEFEED,		/// 타임라인 게임피드
        GIVE_ITEM,						/// 아이템 주기
        TOTALDECOPOINT,					/// 장식점수 합계
        USE_LUKCYBOX,                   /// 럭키박스 열기
        USE_LUKCYBOX_COUNT,             /// 럭키박스 열기
        USE_ITEMEXCHANGE_COUNT,         /// 재료 상자 교환창 열기
        GET_RAREITEM_FROM_ITEMEXCHANGE, /// 재료 상자에서 아이템 획득
        MISSIONBOARD_COMP_COUNT,        /// 미션보드 완료 임무 개수
        COLLECT_PROGRESS,                           /// 각 완료한 임무 개수
        COLLECT_FINISH,                             /// 수집임무 완료
        MEET_NPC,                                   /// NPC만나기
        INVITE_NPC,                                 /// 일반 NPC 초대
        INVITE_SPECIAL_NPC,                         /// Special NPC 초대
        PET_CATCH,                                  /// 펫 포획
        PET_CATCH_BY_GRADE,                         /// 등급별 펫 포획
        PET_FOOD_COUNT,                             /// 펫 광장 먹기
        USE_ITEMEXCHANGE_ITEM_COUNT,                /// 재료 상자 교환 개수
        Max,
        GET_VALRINOR = UPGRADE_ITEM,
        OPEN_RAID = EXPAND_ZONE,
        OUTFIT_FACTION = CHANGE_CHAR,
        SUBMIT_GALLERY = CHANGE_PHOTO,
	}
}
